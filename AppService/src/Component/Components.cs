/*
 * Gives static shortcuts to shared services: each access asks IoC again and yields null when that
 * service is unregistered, while Messenger is always the library's default instance.
 */
using AppService.Core;
using TS.MvvmLight.Messaging;

namespace AppService.Component
{
    public static class Components
    {
        public static AppConfig AppConfig => IoC.Get<AppConfig>();

        public static ILanguageService LanSer => IoC.Get<ILanguageService>();

        public static ILog Logger => IoC.Get<ILog>();

        public static IBugSplat BugSplat => IoC.Get<IBugSplat>();

        public static VVM.INavigation Navigation => IoC.Get<VVM.INavigation>();

        public static IMessenger Messenger => TS.MvvmLight.Messaging.Messenger.Default;
    }
}
