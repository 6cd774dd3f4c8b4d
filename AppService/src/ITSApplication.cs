/*
 * Application hooks for a custom config, IoC type registration and a check for modified files.
 */
using TS.MvvmLight.Ioc;

namespace AppService
{
    public interface ITSApplication
    {
        AppConfig InitCustomConfig();
        void RegisterRequiredTypes(ISimpleIoc ioc);
        void OnCheckFilesBeModified();
    }
}
