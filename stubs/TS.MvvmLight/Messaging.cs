// Stand-in for TS.MvvmLight.Messaging: hands on to GalaSoft.MvvmLight.Messaging of NuGet
// MvvmLightLibsStd10.
namespace TS.MvvmLight.Messaging
{
    /// <summary>
    /// The messenger contract.
    /// </summary>
    public interface IMessenger : GalaSoft.MvvmLight.Messaging.IMessenger
    {
    }

    /// <summary>
    /// MVVM Light's messenger.
    /// </summary>
    public class Messenger : GalaSoft.MvvmLight.Messaging.Messenger, IMessenger
    {
        /// <summary>
        /// The shared messenger.
        /// </summary>
        public static new Messenger Default { get; } = new Messenger();
    }
}
