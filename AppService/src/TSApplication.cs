/*
 * Application base class that sets up framework services and shared configuration in its
 * constructor and finishes startup in OnStartup. The constructor registers default service
 * implementations, fills Components.AppConfig from the entry assembly's configurator attributes
 * and version, then starts BugSplat. OnStartup does more only for subclasses that also implement
 * ITSApplication: it lets them replace the configuration, react to modified files and register
 * their own types. It then enforces a single running instance before wiring the logger, the
 * language key and the dispatcher.
 */
using System;
using System.Reflection;
using System.Windows;
using AppService.VVM;
using TS.MvvmLight.Ioc;
using TS.MvvmLight.Messaging;
using TS.Common.Helper;
using System.Threading;
using AppService.Component;
using AppService.Core;
using System.Globalization;
using SecurityLaunchCLR;

namespace AppService
{
    /// <summary>
    /// 应用程序Application基类
    /// </summary>
    public class TSApplication : Application
    {
        /// <summary>
        /// Static so the single-instance lock stays held for the whole process until
        /// ReleaseSingleMutex disposes it.
        /// </summary>
        static Mutex _mutex;
        protected ILog Logger;

        public TSApplication()
        {
            try
            {
                //Register types of framework
                SimpleIoc.Default.Register<AppConfig>(true);
                SimpleIoc.Default.Register<ILanguageService, LanguageService>(true);
                SimpleIoc.Default.Register<INavigation, DefaultNavigation>();
                SimpleIoc.Default.Register<IMessenger, Messenger>(true);
                SimpleIoc.Default.Register<IBugSplat, DefaultBugSplat>();

                //Prepare some required properties
                AppConfiguratorAttribute appConfigurator =
                  Attribute.GetCustomAttribute(Assembly.GetEntryAssembly(),
                    typeof(AppConfiguratorAttribute)) as AppConfiguratorAttribute;

                // Each GetCustomAttribute call creates the attribute, which runs its constructor
                // and writes its arguments into Components.AppConfig; an attribute absent from the
                // entry assembly leaves those fields unchanged.
                BugsplatConfiguratorAttribute bugsplatConfigurator =
                    Attribute.GetCustomAttribute(Assembly.GetEntryAssembly(),
                    typeof(BugsplatConfiguratorAttribute)) as BugsplatConfiguratorAttribute;

                GAConfiguratorAttribute gaConfigurator =
                    Attribute.GetCustomAttribute(Assembly.GetEntryAssembly(),
                    typeof(GAConfiguratorAttribute)) as GAConfiguratorAttribute;

                LanguageConfiguratorAttribute languageConfigurator =
                    Attribute.GetCustomAttribute(Assembly.GetEntryAssembly(),
                    typeof(LanguageConfiguratorAttribute)) as LanguageConfiguratorAttribute;


                // BuildTime records when this constructor ran, formatted with the invariant
                // culture.
                Component.Components.AppConfig.BuildTime = DateTime.Now.ToString(CultureInfo.InvariantCulture);
                Component.Components.AppConfig.Version = Assembly.GetEntryAssembly()?.GetName().Version;

                Component.Components.BugSplat.InitBugSplat();

                //Notes: All other required external services will be initialized when the app startup event has been called.
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 程式重複執行時，引發此事件
        /// </summary>
        /// <returns>是否關閉原執行之程式</returns>
        protected virtual bool OnMultProcessOpen()
        {
            // Returning true makes OnStartup exit the second process after handing off to the
            // running instance, while returning false lets it keep running.
            return true;
        }
          

        protected override void OnStartup(StartupEventArgs e)
        {
            try
            {
                ITSApplication tsApp = this as ITSApplication;

                if (tsApp != null)
                {
                    AppConfig config = tsApp.InitCustomConfig();

                    // Every listed field of the custom config overwrites the attribute values,
                    // null or empty ones included, but the two Bugsplat flags are not copied.
                    if (config != null)
                    {
                        Component.Components.AppConfig.Brand = config.Brand;
                        Component.Components.AppConfig.Bugsplat_DataBase = config.Bugsplat_DataBase;
                        Component.Components.AppConfig.Bugsplat_loggerFolder = config.Bugsplat_loggerFolder;
                        Component.Components.AppConfig.Bugsplat_Name = config.Bugsplat_Name;
                        Component.Components.AppConfig.BuildTime = config.BuildTime;
                        Component.Components.AppConfig.GA_Id = config.GA_Id;
                        Component.Components.AppConfig.Language_Register = config.Language_Register;
                        Component.Components.AppConfig.Name = config.Name;
                        Component.Components.AppConfig.Site = config.Site;
                        Component.Components.AppConfig.Version = config.Version;
                    }

                    if (SecurityLaunch.Instance().CheckFilesBeModified())
                    {
                        tsApp.OnCheckFilesBeModified();
                    }

                    // Registration happens before the ILog lookup below, so an ILog registered
                    // here becomes Logger; otherwise Logger stays null.
                    tsApp.RegisterRequiredTypes(SimpleIoc.Default);

                    // The name joins Site and the entry module name, e.g. Site "Demo" with module
                    // "App.exe" gives "Demo_App.exe", so two processes share the lock only when
                    // both parts match.
                    _mutex = new Mutex(true, Component.Components.AppConfig.Site + "_" + Assembly.GetEntryAssembly().ManifestModule.Name);
                    if (!_mutex.WaitOne(0, false))
                    {
                        MultProcessHelper.HandleRunningInstance(MultProcessHelper.RunningInstance());
                        if (OnMultProcessOpen())
                        {
                            Environment.Exit(0);
                        }
                    }

                    if (SimpleIoc.Default.IsRegistered<ILog>())
                    {
                        Logger = SimpleIoc.Default.GetInstance<ILog>();
                    }

                    // This runs after the custom config is applied, so that config's
                    // Language_Register takes effect.
                    Component.Components.LanSer.SetLanguageRegisterKey(Component.Components.AppConfig.Language_Register);
                    Execute.InitializeWithDispatcher();
                }

            }
            catch (Exception ex)
            {
                // A startup failure is only logged, and base.OnStartup still runs so the Startup
                // event is raised.
                Component.Components.Logger?.Error(ex);
            }
            base.OnStartup(e);
        }


        /// <summary>
        /// 释放运行锁
        /// </summary>
        protected void ReleaseSingleMutex()
        {
            if (_mutex != null)
            {
                _mutex.Dispose();
                _mutex = null;
            }
        }
    }



}
