/*
 * Exposes the view models to XAML bindings and, outside design mode, registers the navigation
 * service and maps the HomePage token to its XAML page once per process. MainWindow returns the
 * shared singleton, while each read of HomePage builds a new HomePageVM, which takes over the
 * static result events. LastMainWindow and LastHomePage return the ones handed out most recently
 * without creating more.
 */
using ScreenshotOCRCommon.Enum;
using System;
using System.Windows.Controls;

namespace ScreenshotOCRCommon.ViewModels
{
    /// <summary>
    /// This class contains static references to all the view model in the
    /// application and provides an entry point for the bindings.
    /// </summary>
    public class ViewModelLocator : TS.MvvmLight.BindBase
    {
        private HomePageVM _homePageVM;
        private MainWindowVM _mainWindowVM;
        static ViewModelLocator()
        {
            // Register has to come before ConfigPage, which resolves the service it registers.
            if (!TS.MvvmLight.ViewModelBase.IsInDesignModeStatic)
            {
                TS.MvvmLight.Ioc.SimpleIoc.Default.Register<TS.MvvmLight.Views.NavigationService<PageToken>>();
                ConfigPage();
            }

        }

        private static void ConfigPage()
        {
            //设置导航对照表 
            TS.MvvmLight.Ioc.SimpleIoc.Default.GetInstance<TS.MvvmLight.Views.NavigationService<PageToken>>().Configure(PageToken.HomePage, new Uri("pack://application:,,,/ScreenshotOCRCommon;Component/Views/HomePage.xaml", UriKind.Absolute));
        }
        /// <summary>
        /// Gets the Navigate VM.
        /// </summary>
        public TS.MvvmLight.Views.NavigationService<PageToken> Navigate
        {
          get
            {
                return TS.MvvmLight.Ioc.SimpleIoc.Default.GetInstance<TS.MvvmLight.Views.NavigationService<PageToken>>();
            }
        }

        /// <summary>
        /// Null until MainWindow has been read at least once.
        /// </summary>
        public MainWindowVM LastMainWindow
        {
            get
            {
                return _mainWindowVM;
            }
        }
        public HomePageVM LastHomePage
        {
            get
            {
                return _homePageVM;
            }
        }

        public MainWindowVM MainWindow
        {
            get
            {
                _mainWindowVM = MainWindowVM.Instance;
                return _mainWindowVM;
            }
        }
        /// <summary>
        /// Each read constructs a new HomePageVM, which starts its own background loading;
        /// LastHomePage stays null until this getter has been read.
        /// </summary>
        public HomePageVM HomePage
        {
            get
            {
                _homePageVM = new HomePageVM();
                return _homePageVM;
            }
        }
    }
}
