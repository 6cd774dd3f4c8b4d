using AppService;
using AppService.Component;
using AppService.Core;
using DllWrapper.Register;
using Hardcodet.Wpf.TaskbarNotification;
using Microsoft.Win32;
using ScreenshotOCR.Dialog;
using ScreenshotOCR.Enum;
using ScreenshotOCR.Heplers;
using ScreenshotOCR.Model;
using ScreenshotOCR.Models;
using ScreenshotOCR.ViewModels;
using ScreenshotOCRCommon;
using ScreenshotOCRCommon.Controls.ScreenShot;
using ScreenshotOCRCommon.Enum;
using ScreenshotOCRCommon.Heplers;
using ScreenshotOCRCommon.Manager;
using ScreenshotOCRCommon.Message;
using ScreenshotOCRCommon.ViewModels;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Management;
using System.Net.NetworkInformation;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using System.Windows;
using System.Windows.Media;
using ToastNotifications;
using ToastNotifications.Lifetime.Clear;
using TS.Common.Helper;
using TS.Downloader;
using TS.MvvmLight.Ioc;
using TS.MvvmLight.Messaging;
using TS.UI;
using TSCommon;
using TSMonitorCLR;
using UpdateCom.Helpers;
using UpdaterCLR;
using WindowsInput;
using WindowsInput.Events;
using WindowsInput.Events.Sources;

namespace ScreenshotOCR
{
    /// <summary>
    /// App.xaml 的交互逻辑
    /// </summary>
    public partial class App : TSApplication, ITSApplication
    {
        /// <summary>
        /// Logger handed to the OCR common library's resource helper in OnStartup.
        /// </summary>
        OCRCommonLogerImpl _OCRcommonLoger = new OCRCommonLogerImpl();
        /// <summary>
        /// Logger handed to the shared registration library's resource helper in OnStartup, before
        /// InitRegister later replaces it with a Loger instance.
        /// </summary>
        CommonLogerImpl _commonLoger = new CommonLogerImpl();

        /// <summary>
        /// Purchase state sent in the monitor string built in SetAllEnvironment: starts as
        /// "Normal", the logon-success callback sets "Unpurchased" and the permission callback sets
        /// "Purchased" for an unexpired entry.
        /// </summary>
        private string _strPurchasedFlag = "Normal";

        /// <summary>
        /// Operating system caption and architecture read from WMI by SendPCInfo's background task;
        /// only the caption is reported.
        /// </summary>
        private string sysOS = string.Empty;
        private string osArchitecture = string.Empty;

        #region fields

        /// <summary>
        /// Static so the crash handler, the duplicate-instance path and OnExit can dispose the tray
        /// icon; it is null until SetAllEnvironment loads the "Taskbar" resource.
        /// </summary>
        public static TaskbarIcon _taskbar;
        /// <summary>
        /// Set by the permission and logout callbacks alongside _IsMember.
        /// </summary>
        public static bool _isbuy = false;
        public static bool _islogon;
        /// <summary>
        /// Permission re-check timer, created on each successful logon of a registered user and
        /// disabled on logout.
        /// </summary>
        private System.Timers.Timer _time;

        /// <summary>
        /// 是否超出机器数
        /// </summary>
        private bool _overstep;
        private AbnormalDialog _abnormalDialog;
        private AppConfigHelper _appConfigHelper;

        /// <summary>
        /// Value of the "HideForm" setting, read on each completed capture in the non-batch path
        /// and used later by MainOCRSuccess to decide on the "copied" notice.
        /// </summary>
        private bool _hideForm;

        /// <summary>
        /// Last window reported through MainWindow.CloseCurrentWindow.
        /// </summary>
        public static Window CurrentWindow = null;

        /// <summary>
        /// Key codes of the screenshot hotkey, filled once by GetConfig; the batch and import lists
        /// below hold the other two hotkeys.
        /// </summary>
        private List<KeyCode> keyCodes = new List<KeyCode>();

        private List<KeyCode> batchkeyCodes = new List<KeyCode>();

        private List<KeyCode> importImagekeyCodes = new List<KeyCode>();

        /// <summary>
        /// Screenshot hotkey text, such as "Ctrl+Alt+A", as stored in the JSON settings.
        /// </summary>
        string HotKey;
        private bool _isOCRCopy;
        private bool _isPowerBoot;

        private bool _isShow;
        /// <summary>
        /// Static so the download-completed handler can close the modal dialog that CheckLib
        /// opened; closing it is what lets startup continue.
        /// </summary>
        public static DownlibDialog _downlibDialog;
        /// <summary>
        /// Folder for batch-mode capture images, set on each batch capture in ScreenShotFunction.
        /// </summary>
        private static string screenShotOCRImagePath = null;
        private OntrialDialog _ontrialDialog;
        /// <summary>
        /// True between the download-started event and the completed or cancelled event.
        /// </summary>
        public static bool _isDownLib = false;
        public DownloadManager _downloadMgr;
        private DowningCloseDialog _downingCloseDialogNetworkEX;

        /// <summary>
        ///  是否有新的库
        /// </summary>
        private static bool _isHaveLib = false;
        /// <summary>
        /// 一天的毫秒数
        /// </summary>
        private const double Inspectiontime = 86400000;

        /// <summary>
        /// Current UI language name, set at the end of OnStartup and saved in upper case to the
        /// JSON settings.
        /// </summary>
        public static string CurrentLan;

        /// <summary>
        /// When false, batch-mode captures add their image without the "Screenshot added" toast.
        /// </summary>
        public static bool iSShowscreenshotToast = true;

        /// <summary>
        /// Held for the lifetime of the process; a second instance fails to create it as new and
        /// shuts down.
        /// </summary>
        private Mutex mutex;

        #endregion

        #region OnStartup
        /// <summary>
        /// Returns null; the base class decides what a null configuration means.
        /// </summary>
        public AppConfig InitCustomConfig()
        {
            return null;
        }
        /// <summary>
        /// Shows the modified-files warning modally, then opens the product download link once the
        /// user closes it.
        /// </summary>
        public void OnCheckFilesBeModified()
        {
            CheckFilesBeModifiedDialog checkFilesBeModifiedDialog = new CheckFilesBeModifiedDialog();
            checkFilesBeModifiedDialog.Topmost = true;
            checkFilesBeModifiedDialog.ShowInTaskbar = false;
            checkFilesBeModifiedDialog.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;
            checkFilesBeModifiedDialog.ShowDialog();
            TSCommon.ProductHepler.Instance().JumpLink(ProductLinkType.download, string.Empty);
        }
        protected override bool OnMultProcessOpen()
        {
            return false;
        }

        /// <summary>
        /// Startup sequence; all failures here are caught and logged, so a broken step leaves the
        /// process running with whatever was set up before it.
        /// </summary>
        protected override void OnStartup(StartupEventArgs e)
        {
            try
            {
                // Makes relative paths resolve to the executable's folder: Loger's "log.txt" and
                // the download save path both rely on it.
                Environment.CurrentDirectory = System.IO.Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);
                base.OnStartup(e);
                // The app lives in the tray, so closing windows must not end it; only an explicit
                // Shutdown or OnExit does.
                ShutdownMode = System.Windows.ShutdownMode.OnExplicitShutdown;
                Logger.Info("OnStartup");
                Logger.Info("=====================================================================");
                //初始化公共库日志
                OCRResourceDictionaryHelper.InitLogger(_OCRcommonLoger, false);
                CommonRegister.Helpers.ResourceDictionaryHelper.InitLogger(_commonLoger, false);
                GAHelper.AsynSendGAReport("CrashRate", "Start", "");
                // The shared keyboard hook must exist before GetConfig, because every chord
                // listener it creates is built on GlobalVariable.Keyboard.
                GlobalVariable.Keyboard = Global.KeyboardAsync(true);
                GetConfig();         
                // The settings UI sends (newHotKey, oldHotKey) tuples under these tokens; each
                // callback swaps the matching listener set.
                Messenger.Default.Register<(string, string)>(this, "HotKeyCallBack", new Action<(string, string)>(HotKeyCallBack), true);
                Messenger.Default.Register<(string, string)>(this, "BatchHotKeyCallBack", new Action<(string, string)>(BatchHotKeyCallBack), true);
                Messenger.Default.Register<(string, string)>(this, "ImportImageHotKeyCallBack", new Action<(string, string)>(ImportImageHotKeyCallBack), true);
                AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;

                List<Uri> dicts = new List<Uri>
                {
                    new Uri("/ScreenshotOCR;component/Languages/zhcn.xaml", UriKind.RelativeOrAbsolute),
                    new Uri("/ScreenshotOCR;component/Languages/de.xaml", UriKind.RelativeOrAbsolute),
                    new Uri("/ScreenshotOCR;component/Languages/en.xaml", UriKind.RelativeOrAbsolute),
                    new Uri("/ScreenshotOCR;component/Languages/es.xaml", UriKind.RelativeOrAbsolute),
                    new Uri("/ScreenshotOCR;component/Languages/fr.xaml", UriKind.RelativeOrAbsolute),
                    new Uri("/ScreenshotOCR;component/Languages/ja.xaml", UriKind.RelativeOrAbsolute),
                    new Uri("/ScreenshotOCR;component/Languages/pt.xaml", UriKind.RelativeOrAbsolute),
                    new Uri("/ScreenshotOCR;component/Languages/it.xaml", UriKind.RelativeOrAbsolute),
                    new Uri("/ScreenshotOCR;component/Languages/ko.xaml", UriKind.RelativeOrAbsolute),
                    new Uri("/ScreenshotOCR;component/Languages/zhtw.xaml", UriKind.RelativeOrAbsolute),
                };
                // Config file beside the executable that stores the last OCR and translate reset
                // times used by the start handlers.
                string configPath = AppDomain.CurrentDomain.BaseDirectory + "App.config";
                _appConfigHelper = new AppConfigHelper(configPath);
                // The language service has to be initialised before CheckApplicationMutex, which
                // reads localized strings for its start-up notices.
                Components.LanSer.Init(dicts);
                TSCommon.ProductHepler.Instance().ChangedLanguage(Components.LanSer.CurrentInfo.Culture);
                Thread.CurrentThread.CurrentUICulture = Components.LanSer.CurrentInfo.Culture;
                // A false result means another instance already holds the mutex; that path has
                // already queued the shutdown, so startup just stops here.
                if (!CheckApplicationMutex())
                {
                    return;
                }
                // Without the required CPU instruction set the app reports it, shows a modal
                // notice and shuts down before any library or window work.
                if (!CheckLibHepler.IsHaveInstructionSet())
                {
                    GAHelper.AsynSendGAReport("Start", "Unsupported", "");
                    InstructionSetDialog instructionSetDialog = new InstructionSetDialog(Enum.DialogType.InstructionSet);
                    instructionSetDialog.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;
                    instructionSetDialog.Topmost = true;
                    instructionSetDialog.ShowDialog();
                    Shutdown();
                    return;
                }
                // May block on a modal dialog until the runtime download ends; OpenMainWin runs
                // only after that dialog closes.
                CheckLib();
                OpenMainWin();
                CurrentLan = Components.LanSer.CurrentInfo.Name;
                JsonHepler.ChangeJson("CurrentLan", CurrentLan.ToUpper());
            }
            catch (Exception ex)
            {
                Logger.Error("OnStartup=====" + ex.Message + ex);
            }
        }
        #endregion
        #region 程序环境配置
        /// <summary>
        /// 程序环境配置
        /// </summary>
        private void SetAllEnvironment()
        {
            // Tray icon declared as a resource in App.xaml; it gets the application resources so
            // its menus use the current language and theme.
            _taskbar = (TaskbarIcon)FindResource("Taskbar");
            _taskbar.Resources = Application.Current.Resources;
            // The same models folder ScreenShot_CloseWindow sets, so batch OCR before any capture
            // finds its models.
            var ocrBasePath = AppDomain.CurrentDomain.BaseDirectory.Substring(0, System.Windows.Forms.Application.StartupPath.IndexOf(':')) + @":\";
            // Example: a startup path of "D:\Apps\Tool" gives IndexOf(':') = 1, so the base is
            // "D:\" and the OCR resources are looked up under D:\ProgramData\ and the app's folder
            // name.
            FunctionHepler.ChangeOCRResourcesBasePath(Path.Combine(ocrBasePath, "ProgramData", "ZendeLioImageTranslator"));

            // Shared helpers raise these events; each handler below runs in this class, so they
            // must be subscribed before any capture or OCR call.
            ToastHepler.ShowWait += ShowWaitToast;
            ToastHepler.ShowWarn += ShowWarnToast;
            ToastHepler.ShowSuccess += ShowSuccessToast;
            ToastHepler.Dispose += DisposeToast;
            ScreenshotView.CloseWindow += ScreenShot_CloseWindow;
            ScreenshotOCRCommon.MainWindow.CloseCurrentWindow += CloseWindow;
            FunctionHepler.IsOCRavailable += IsOCRavailable;
            FunctionHepler.IsTravailable += FunctionHepler_IsTravailable;
            FunctionHepler.OCRsuccess += MainOCRSuccess;
            FunctionHepler.Translatesuccess += TranslateSuccess;
            FunctionHepler.OCRstart += FunctionHepler_OCRstart;
            FunctionHepler.Translatestart += FunctionHepler_Translatestart;
            FunctionHepler.OCRTimes += FunctionHepler_OCRTimes;
            CommonAction.LogonAction += CommonAction_LogonAction;
            CommonAction.RegisterAction += CommonAction_RegisterAction;
            CommonRegister.Helpers.CommonUrlAction.GACollectAction = (category, action, label) =>
            {
                GAHelper.AsynSendGAReport(category, action, label);
            };
            CommonAction.GACollectAction = (category, action, label) =>
            {
                GAHelper.AsynSendGAReport(category, action, label);
            };
            // Shared language data and the OCR and translate language lists must be loaded for the
            // current UI language before the register setup uses them.
            CommomData.initData(Components.LanSer.CurrentInfo.Name);
            UpdateConfiguration();
            // InitRegister ends with an automatic logon, whose callbacks may change
            // _strPurchasedFlag before the monitor string below is built.
            InitRegister();
            InitUpdateEvent();
            CheckWebPage();
            StartCheckUpdate();
            var appconfig = Components.AppConfig;
            string str = Assembly.GetExecutingAssembly().GetName().Version.ToString();
            var culture = Components.LanSer.CurrentInfo.Culture;
            // Builds a query-string style suffix: assembly version, purchase flag, configured site
            // and UI culture.
            string strMonitorVersion = string.Format("&cd1={0}&cd2={1}&cd3={2}&cd4={3}", str, _strPurchasedFlag, appconfig.Site, culture);
            TSMonitorCLR.MonitorHelper.StartMonitorExe(Components.AppConfig.GA_Id,
                                             Components.AppConfig.Name,
                                             Components.AppConfig.Version.ToString(),
                                             strMonitorVersion);

            // Crash events from the IoC-registered crash reporter go to
            // Bugsple_HappendBugSplateEvent, which shows the collapse dialog.
            var bugSplat = IoC.Get<IBugSplat>();
            bugSplat.HappendBugSplateEvent += Bugsple_HappendBugSplateEvent;

            // Batch OCR asks the same trial check as the single-capture path before recognizing.
            BatchOCRVM.Instance.IsOCRavailable += IsOCRavailable;
            //程序启动，开启监听鼠标
            MouseHook.Initialization();
        }
        #endregion

        /// <summary>
        /// Counts a use only while the batch view is open; the single-capture path counts in
        /// MainOCRSuccess instead.
        /// </summary>
        private void FunctionHepler_OCRTimes()
        {
            if (BatchOCRVM.Instance.isViewOpen)
            {
                limitHelper.Instance.IncreaseUseCount();
            }
        }

        /// <summary>
        /// Decides whether the native runtime must be fetched: if present, the environment is set
        /// up at once; otherwise a reachable network starts the download and a modal progress
        /// dialog, and an unreachable one shows only the network-error dialog, leaving the
        /// environment unset.
        /// </summary>
        public void CheckLib()
        {
            //前台检查是否有对应的库文件  不存在的话就下载
            if (!CheckLibHepler.IsHavelib())
            {
                // Reachability is judged by pinging a well-known public host before any download
                // is tried.
                if (!TS.Common.Helper.WebSiteHelper.NetworkPing("cn.bing.com"))
                {
                    _downingCloseDialogNetworkEX = new DowningCloseDialog(Enum.DialogType.NetworkEX);
                    _downingCloseDialogNetworkEX.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;
                    _downingCloseDialogNetworkEX.Topmost = true;
                    _downingCloseDialogNetworkEX.ShowDialog();
                }
                else
                {
                    GAHelper.AsynSendGAReport("Start", "DownLoading", "");
                    var path = Environment.CurrentDirectory;
                    var url = "https://aka.ms/vs/17/release/vc_redist.x64.exe";
                    // The installer is saved to the working directory, which the completed handler
                    // searches for the downloaded file.
                    DownloadParamesMgr.Instance.LocalSavePath = Environment.CurrentDirectory;
                    DownloadParamesMgr.Instance.DownloadUrl = url;
                    // Download starts before the modal dialog opens, because ShowDialog blocks
                    // this thread until the completed handler closes it.
                    StartDownload();
                    _downlibDialog = new DownlibDialog();
                    _downlibDialog.ShowInTaskbar = true;
                    _downlibDialog.Topmost = true;
                    _downlibDialog.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;
                    _downlibDialog.ShowDialog();
                }
            }
            else
            {
                SetAllEnvironment();
            }
        }

        /// <summary>
        /// Daily reset of the translation trial count: the first call after install replaces the
        /// sentinel timestamp with now; later calls reset the registry counter once 24 or more
        /// whole hours have passed since the stored time, then store the new time.
        /// </summary>
        private void FunctionHepler_Translatestart(string trNowdatetime)
        {
            // The stored value equals this fixed sentinel string until the first translation
            // writes a real timestamp.
            if (_appConfigHelper.ReadConfig("GetTrtime") == "2022-4-22 11:10:57")
            {
                var testAppsetting = new KeyValuePair<string, string>("GetTrtime", trNowdatetime);
                _appConfigHelper.WriteConfig(testAppsetting);
            }
            else
            {
                string GettimeStr = _appConfigHelper.ReadConfig("GetTrtime");
                // Example: stored time 09:00 on one day and now 10:30 the next gives 25 whole
                // hours, so the counter resets; an unparsable stored value yields 0 and no reset.
                long timeResuslt = App.GetIntervalOf2DateTime(trNowdatetime, GettimeStr, "h");
                if (timeResuslt >= 24)
                {
                    var testAppsetting = new KeyValuePair<string, string>("GetTrtime", trNowdatetime);
                    _appConfigHelper.WriteConfig(testAppsetting);
                    limitHelper.Instance.SetRegistryTrData();
                }
            }
        }

        /// <summary>
        /// Same daily reset as the translate handler, but for the OCR trial count, using the
        /// "Gettime" key and SetRegistryData.
        /// </summary>
        private void FunctionHepler_OCRstart(string Nowdatetime)
        {
            if (_appConfigHelper.ReadConfig("Gettime") == "2022-4-22 11:10:57")
            {
                var testAppsetting = new KeyValuePair<string, string>("Gettime", Nowdatetime);
                _appConfigHelper.WriteConfig(testAppsetting);
            }
            else
            {
                string GettimeStr = _appConfigHelper.ReadConfig("Gettime");
                long timeResuslt = App.GetIntervalOf2DateTime(Nowdatetime, GettimeStr, "h");
                if (timeResuslt >= 24)
                {
                    var testAppsetting = new KeyValuePair<string, string>("Gettime", Nowdatetime);
                    _appConfigHelper.WriteConfig(testAppsetting);
                    limitHelper.Instance.SetRegistryData();
                }
            }
        }

        /// <summary>
        /// 计算两个日期相差的秒数、分钟数、小时数或天数
        /// </summary>
        /// <param name="dt1">第一个日期</param>
        /// <param name="dt2">第二个日期</param>
        /// <param name="dateformat">要计算的类型 s秒 m分 h时 d天 M月 y年</param>
        public static long GetIntervalOf2DateTime(string dt1, string dt2, string dateformat)
        {
            try
            {
                DateTime d1 = Convert.ToDateTime(dt1);
                DateTime d2 = Convert.ToDateTime(dt2);
                var ticks = d1.Ticks - d2.Ticks;
                switch (dateformat)
                {
                    case "s":
                        ticks = ticks / 10000000;//10000000为秒数
                        break;
                    case "m":
                        ticks = ticks / 600000000;//600000000为每分钟数
                        break;
                    case "h":
                        // A tick is 100 ns, so one hour is 36,000,000,000 ticks; 23 h 59 min
                        // divides to 23.
                        ticks = ticks / 36000000000;//36000000000为每小时数
                        break;
                    case "d":
                        ticks = ticks / 864000000000;//864000000000为每天数
                        break;
                    case "M":
                        //一个较小的日期加上一些月后与较大的日期比较 
                        DateTime tmpDayM = d1.CompareTo(d2) < 0 ? d1 : d2;//tmpDay是较小的日期 
                        DateTime EndDayM = d1.CompareTo(d2) >= 0 ? d1 : d2;//EndDay是较大的日期 
                        // Starts at -1 because the loop also counts the step that first passes the
                        // later date: from the 15th of one month to the 10th two months on, the
                        // loop runs twice and leaves 1 full month.
                        ticks = -1;
                        //每加一个月，ticks加1，相当于计算两个日期相差了几个月。 
                        while (EndDayM.CompareTo(tmpDayM) >= 0)
                        {
                            tmpDayM = tmpDayM.AddMonths(1);
                            ticks = ticks + 1;
                        }
                        break;
                    case "y":
                        //一个较小的日期加上一些年后与较大的日期比较 
                        DateTime tmpDayY = d1.CompareTo(d2) < 0 ? d1 : d2;//tmpday是较小的日期 
                        DateTime EndDayY = d1.CompareTo(d2) >= 0 ? d1 : d2;//EndDay是较大的日期 
                        ticks = -1;
                        //每加一个月，ticks加1，相当于计算两个日期相差了几个月。 
                        while (EndDayY.CompareTo(tmpDayY) >= 0)
                        {
                            // Years are counted as whole months and then divided by 12, so 23
                            // months gives 1 year.
                            tmpDayY = tmpDayY.AddMonths(1);
                            ticks = ticks + 1;
                        }
                        ticks = ticks / 12; //12个月算一年。 
                        break;
                }
                return ticks;
            }
            catch
            {
                return 0;
            }
        }
        /// <summary>
        /// Crash path: reports, removes the tray icon, logs, releases the single-instance mutex,
        /// then blocks on the collapse dialog until the user dismisses it.
        /// </summary>
        private void Bugsple_HappendBugSplateEvent(object sender, Exception e)
        {

            GAHelper.AsynSendGAReport("CrashRate", "CrashToast", "");
            if (_taskbar != null)
            {
                _taskbar.Dispose();
            }
            Logger.Error(e);
            ReleaseSingleMutex();
            CollapseDialog bugSplatDialog = new CollapseDialog();
            bugSplatDialog.Topmost = true;
            bugSplatDialog.ShowInTaskbar = false;
            bugSplatDialog.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;
            bugSplatDialog.ShowDialog();
        }
        /// <summary>
        /// Title-bar buy button: reports the click and opens the purchase page.
        /// </summary>
        private void CommonAction_RegisterAction()
        {
            GAHelper.AsynSendGAReport("Register", "TitleBuy", "");
            TSCommon.ProductHepler.Instance().JumpLink(TSCommon.ProductLinkType.buy, string.Empty);
        }

        /// <summary>
        /// Title-bar logon button: reports the click and opens the register dialog.
        /// </summary>
        private void CommonAction_LogonAction()
        {
            GAHelper.AsynSendGAReport("Register", "TitleLog", "");
            CommonRegister.Helpers.RegisterWithoutWrapperHelper.ShowRegister();
        }
        private void StartCheckUpdate()
        {
            // Queued on the UI thread without waiting, so startup continues while the update check
            // is scheduled.
            Execute.UIThreadBeginInvoke(() =>
            {
                MenuCommands.AutoCheckUpdate();
            });
        }
        protected void InitUpdateEvent()
        {
            // Uses the blocking report call, as OnExit does, since the updater is about to
            // relaunch the process.
            TSCommon.ProductHepler.Instance().UpdaterInstallWillRelanchHandler += (p, q) =>
            {
                GAHelper.SendGAReport("CrashRate", "Close", "");
            };
        }

        /// <summary>
        /// 检查是否启动程序
        /// </summary>
        /// <returns></returns>
        private bool CheckApplicationMutex()
        {
            Thread.Sleep(200);
            // initiallyOwned is true, so createNew tells whether this process now owns it.
            mutex = new Mutex(true, "ScreenshotOCR", out bool createNew);

            if (!createNew)
            {
                try
                {
                    // Locating the running instance's window by assembly title may fail; that
                    // failure is ignored so the duplicate still shuts down.
                    var hWnd = WinApiHelper.FindWindow(AssemblyinfoHelper.Title);
                    WinApiHelper.ShowWindow(hWnd, 9);
                    WinApiHelper.SetForegroundWindow(hWnd);
                }
                catch
                {
                }
                if (_taskbar != null)
                {
                    _taskbar.Dispose();
                }
                Task.Run(() =>
                {
                    NotifierHepler.Notifier.ShowError(Components.LanSer.GetString("ZendeLio_Image_Translator_started"), false, false);
                    Thread.Sleep(2000);
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        Application.Current.Shutdown();
                    });
                });
            }
            else
            {
                // First-run flag from the JSON settings; it stays true in the file until the
                // ChangeJson call below, which Automatically relies on when it re-reads it.
                _firstStart = Convert.ToBoolean(JsonHepler.GetJsonValue().Where(q => q.Key == "FirstStart").FirstOrDefault().Value);
                if (_firstStart)
                {
                    GetPCVersionInfo();
                    string strCultureName = CultureInfo.CurrentCulture.EnglishName;
                    // Keeps the part of the English culture name before the parenthesis, for
                    // example the language word of "Chinese (Simplified, China)".
                    strCultureName = strCultureName.Substring(0, strCultureName.IndexOf('('));
                    SendPCInfo();
                    GAHelper.AsynSendGAReport("PCInfo", "SysLanguage", strCultureName);
                    GAHelper.AsynSendGAReport("Start", "NewOpen", AppDomain.CurrentDomain.BaseDirectory.ToString());
                    _firstStart = false;
                    // Must run before FirstStart is written back as false, since Automatically
                    // re-reads the flag from the file and only then adds the desktop shortcut.
                    Automatically();
                    Window firstStartDialog = new FirstInstallationAboutDialog();
                    firstStartDialog.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;
                    firstStartDialog.Topmost = true;
                    firstStartDialog.ShowDialog();
                    JsonHepler.ChangeJson("FirstStart", _firstStart.ToString());
                }
                else
                {
                    Task.Run(() =>
                    {
                        NotifierHepler.Notifier.ShowSuccess(Components.LanSer.GetString("ZendeLio_Image_Translator_started"), false, false);
                        GAHelper.AsynSendGAReport("Start", "NormalOpen", "");
                    });
                }
            }
            return createNew;
        }
        /// <summary>
        /// Runs on a background task: reads the first Win32_OperatingSystem object's caption and
        /// architecture, then reports the caption with the version string; any failure ends the
        /// task without a report.
        /// </summary>
        private void SendPCInfo()
        {
            Task.Factory.StartNew(() =>
            {
                try
                {
                    bool is64BitOS = Environment.Is64BitOperatingSystem;
                    Version version = Environment.OSVersion.Version;
                    int major = version.Major;
                    int minor = version.Minor;
                    using (var searcher = new ManagementObjectSearcher("select * from Win32_OperatingSystem"))
                    {
                        foreach (var os in searcher.Get())
                        {
                            sysOS = os["Caption"].ToString();
                            osArchitecture = os["OSArchitecture"].ToString();
                            break;
                        }
                    }
                    string strOSVersion = GetPCVersionInfo();
                    GAHelper.AsynSendGAReport("PCInfo", "SysOS", sysOS.ToString() + "_" + strOSVersion);
                }
                catch (Exception ex)
                {
                    string msg = string.Format("SendPCInfo {0}", ex.Message);
                }
            });
        }
        /// <summary>
        /// Returns the WMI OS version followed by "X64" or "X86" from the process's view of the OS
        /// bitness, or "Null" when the query fails.
        /// </summary>
        private static string GetPCVersionInfo()
        {
            string strVersion = string.Empty;
            try
            {
                object answer;
                using (ManagementObjectSearcher wmi = new ManagementObjectSearcher("SELECT Version FROM Win32_OperatingSystem"))
                using (ManagementObjectCollection results = wmi.Get())
                {
                    var wmiGet = results.Cast<ManagementObject>();
                    answer = (from x in wmiGet select x.GetPropertyValue("Version")).FirstOrDefault();
                }
                string strOSArchitecture = Environment.Is64BitOperatingSystem ? "X64" : "X86";
                strVersion = string.Format("{0} {1}", answer, strOSArchitecture);
            }
            catch
            {
                strVersion = "Null";
            }
            return strVersion;
        }
        /// <summary>
        /// Translation gate: with no trial translations left and no membership, it blocks on the
        /// trial dialog on the UI thread and refuses; otherwise it allows.
        /// </summary>
        private bool FunctionHepler_IsTravailable()
        {

            if (limitHelper.Instance.SurplusTryTrCount() < 1 && !_IsMember)
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    Window trDialog = new OntrialDialog(false);
                    trDialog.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;
                    trDialog.Topmost = true;
                    trDialog.ShowDialog();
                });
                return false;
            }
            return true;
        }
        /// <summary>
        /// OCR gate: with no trial OCR uses left and no membership it shows the trial dialog
        /// non-modally and refuses, so the caller returns at once while the dialog stays open.
        /// </summary>
        private bool IsOCRavailable()
        {

            if (limitHelper.Instance.SurplusTryCount() < 1 && !_IsMember)
            {
                GAHelper.AsynSendGAReport("ScreenShotOCR", "BuyRemind", "");
                Application.Current.Dispatcher.Invoke(() =>
                {
                    _ontrialDialog = new OntrialDialog(true);
                    _ontrialDialog.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;
                    _ontrialDialog.Topmost = true;
                    _ontrialDialog.Show();
                });
                return false;
            }
            return true;
        }
        /// <summary>
        /// Counts a translation use, then copies the result to the clipboard on the UI thread when
        /// the "CopyTrResults" setting is on and the text is not null.
        /// </summary>
        private void TranslateSuccess(string md5Code, string TranslatestateResText)
        {
            limitHelper.Instance.IncreaseTrUseCount();
            bool copyTrRes = Convert.ToBoolean(JsonHepler.GetJsonValue().Where(q => q.Key == "CopyTrResults").FirstOrDefault().Value.ToString());
            Application.Current.Dispatcher.Invoke(() =>
            {
                if (TranslatestateResText != null & copyTrRes == true)
                {
                    Clipboard.SetDataObject(TranslatestateResText);
                }
            });
        }

        /// <summary>
        /// Clears the "scanning" toast, counts an OCR use, and copies the text when "CopyResults"
        /// is on; the clipboard is only touched on the UI thread.
        /// </summary>
        private void MainOCRSuccess(string OCRResText)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                NotifierHepler.WaitNotifier.ClearMessages(new ClearAll());
            });
            limitHelper.Instance.IncreaseUseCount();
            _isOCRCopy = Convert.ToBoolean(JsonHepler.GetJsonValue().Where(q => q.Key == "CopyResults").FirstOrDefault().Value);
            if (_isOCRCopy)
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    if (OCRResText != null)
                    {
                        Clipboard.SetDataObject(OCRResText);
                    }
                });
            }
            // _hideForm is the value last read in ScreenShot_CloseWindow, not a fresh read of the
            // setting; the notice tells of a copy, so it shows only when one was made.
            if (_hideForm && _isOCRCopy)
            {
                NotifierHepler.Notifier.ShowSuccess(Components.LanSer.GetString("Recognition_results_copied"), false, false);
            }
        }
        /// <summary>
        /// Records the window that MainWindow reports through CloseCurrentWindow.
        /// </summary>
        private void CloseWindow(Window currentWindow)
        {
            CurrentWindow = currentWindow;
        }
        /// <summary>
        /// Called when the capture overlay closes; only a completed capture starts recognition, on
        /// a background task.
        /// </summary>
        private void ScreenShot_CloseWindow(bool IsScreenShotComplete)
        {
            try
            {
                if (IsScreenShotComplete)
                {
                    Task.Factory.StartNew(() =>
                    {
                        var basePath = AppDomain.CurrentDomain.BaseDirectory.Substring(0, System.Windows.Forms.Application.StartupPath.IndexOf(':')) + @":\";
                        // Re-set on every capture so the OCR engine reads its models from the same
                        // folder SetAllEnvironment chose.
                        FunctionHepler.ChangeOCRResourcesBasePath(Path.Combine(basePath, "ProgramData", "ZendeLioImageTranslator"));
                        var lan = IoC.Get<ILanguageService>();
                        string ocrFlag = JsonHepler.GetJsonValue().Where(q => q.Key == "OCRSelectlanguage").FirstOrDefault().Value.ToString();
                        Logger.Info("ocrFlag===========>" + ocrFlag);
                        // The settings store the OCR language "en1", which the recognizer receives
                        // as "en".
                        if (ocrFlag == "en1")
                            ocrFlag = "en";
                        // In batch mode ScreenShotFunction has already queued the image, so only
                        // the optional toast remains to do here.
                        if (BatchOCRVM.Instance.isViewOpen)
                        {
                            if (iSShowscreenshotToast)
                            {
                                Task.Run(() =>
                                {
                                    NotifierHepler.Screenshotnotifier.ShowSuccess(Components.LanSer.GetString("Screenshot_added"), true, true);
                                });
                            }
                        }
                        else
                        {
                            GAHelper.AsynSendGAReport("Main", "ScreenShot", "");
                            _hideForm = Convert.ToBoolean(JsonHepler.GetJsonValue().Where(q => q.Key == "HideForm").FirstOrDefault().Value.ToString());
                            // With the main form hidden, progress is shown as a wait toast and the
                            // call omits the UI culture and label that the visible-form call
                            // passes.
                            if (_hideForm)
                            {
                                NotifierHepler.WaitNotifier.ShowWait(Components.LanSer.GetString("Scanning__"), true, false);
                                FunctionHepler.MainDoRecognition(ocrFlag, FunctionHepler.ScreenShotimgPath);
                            }
                            else
                            {
                                FunctionHepler.MainDoRecognition(ocrFlag, FunctionHepler.ScreenShotimgPath, lan.CurrentInfo.Culture, "截图OCR");
                            }
                        }
                    });
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex.Message + ex);
            }
        }
        /// <summary>
        /// Shows a success toast attached to the given window through a new notifier; failures are
        /// swallowed so a toast never breaks the caller.
        /// </summary>
        private void ShowSuccessToast(Window window, string languagestr)
        {
            try
            {
                NotifierHepler notifierHepler = new NotifierHepler();
                notifierHepler.SetWindwo(window);
                notifierHepler.WindowNotifier.ShowSuccess(languagestr, false, false);
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Reports the scan error and removes any waiting toast before the warning, so the two are
        /// not shown together.
        /// </summary>
        private void ShowWarnToast(Window window, string languagestr)
        {
            GAHelper.AsynSendGAReport("ScreenShotOCR", "ScanningError", "");
            Application.Current.Dispatcher.Invoke(() =>
            {
                NotifierHepler.WaitNotifier?.ClearMessages(new ClearAll());
            });
            NotifierHepler.Notifier.ShowWarn(languagestr, false, false);
        }

        /// <summary>
        /// Reports the start of loading and shows the app-wide waiting toast.
        /// </summary>
        private void ShowWaitToast(Window window, string languagestr)
        {
            GAHelper.AsynSendGAReport("ScreenShotOCR", "Loading", "");
            NotifierHepler.WaitNotifier.ShowWait(languagestr, true, false);
        }
        /// <summary>
        /// Removes toasts attached to the given window through a new notifier.
        /// </summary>
        private void DisposeToast(Window window)
        {
            NotifierHepler notifierHepler = new NotifierHepler();
            notifierHepler.DisposeToast(window);
        }

        private void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            var ss = e.ToString();
        }

        /// <summary>
        /// Releases the tray icon and the mutex, sends the close report synchronously, then ends
        /// the process with exit code 0.
        /// </summary>
        protected override void OnExit(ExitEventArgs e)
        {
            _taskbar?.Dispose();
            ReleaseSingleMutex();
            GAHelper.SendGAReport("CrashRate", "Close", "");
            Environment.Exit(0);
        }

        /// <summary>
        /// 截图
        /// </summary>
        /// <param name="keyboard"></param>
        /// <param name="x"></param>
        /// <param name="y"></param>
        public void Listener_Triggered(IKeyboardEventSource keyboard, object x, KeyChordEventArgs y)
        {
            Logger.Info($"Listener_Triggered=====ScreenStart");
            if (BatchOCRVM.Instance.isViewOpen)
                GAHelper.AsynSendGAReport("BatchOCR", "ScreenStart", y.Chord.ToString());
            else
                GAHelper.AsynSendGAReport("ScreenShotOCR", "ScreenStart", y.Chord.ToString());

            ScreenShotFunction();
            Logger.Info($"Listener_Triggered=====Screenend");
        }
        /// <summary>
        /// 批量
        /// </summary>
        /// <param name="keyboard"></param>
        /// <param name="x"></param>
        /// <param name="y"></param>
        public void BatchListener_Triggered(IKeyboardEventSource keyboard, object x, KeyChordEventArgs y)
        {
            Logger.Info($"Listener_Triggered=====ScreenStart");

            GAHelper.AsynSendGAReport("BatchOCR", "Batch", y.Chord.ToString());
            MenuCommands.OpenBatchOCR();
            Logger.Info($"Listener_Triggered=====Screenend");
        }
        /// <summary>
        /// 导入图片
        /// </summary>
        /// <param name="keyboard"></param>
        /// <param name="x"></param>
        /// <param name="y"></param>
        public void ImportImageListener_Triggered(IKeyboardEventSource keyboard, object x, KeyChordEventArgs y)
        {
            Logger.Info($"Listener_Triggered=====ScreenStart");
            GAHelper.AsynSendGAReport("BatchOCR", "Import", y.Chord.ToString());
            MenuCommands.OpenFileCommand.Execute(null);
            Logger.Info($"Listener_Triggered=====Screenend");
        }
        #region 截图OCR
        /// <summary>
        /// 截图OCR
        /// </summary>
        public static void ScreenShotFunction()
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                try
                {
                    MinmizedMainWin();
                    var nowDateTimeStr = DateTime.Now.ToString();
                    var dateTimeStr = DateTime.Now.ToShortDateString().ToString();
                    
                    // Daily-retention report: the sentinel value means no report has been made
                    // yet, so the current day and time are stored and reported.
                    if (limitHelper.Instance.SurplusTryDayKeepTime() == "2022-4-22 11:10:57")
                    {
                        limitHelper.Instance.SetRegistDayKeep(dateTimeStr);
                        limitHelper.Instance.SetRegistDayKeepTime(nowDateTimeStr);
                        GAHelper.AsynSendGAReport("ScreenShotOCR", "DayKeep", dateTimeStr);
                    }
                    else
                    {
                        string temptimestr = limitHelper.Instance.SurplusTryDayKeepTime();
                        long timeResuslt = App.GetIntervalOf2DateTime(nowDateTimeStr, temptimestr, "h");
                        // After 24 or more whole hours the stored day is reported and the time is
                        // renewed; the stored day itself is kept.
                        if (timeResuslt >= 24)
                        {
                            GAHelper.AsynSendGAReport("ScreenShotOCR", "DayKeep", limitHelper.Instance.SurplusTryDayKeep());
                            limitHelper.Instance.SetRegistDayKeepTime(nowDateTimeStr);
                        }
                    }

                    //批量的方式打开
                    var basePath = AppDomain.CurrentDomain.BaseDirectory.Substring(0, System.Windows.Forms.Application.StartupPath.IndexOf(':')) + @":\";
                    if (BatchOCRVM.Instance.isViewOpen)
                    {
                        screenShotOCRImagePath = Path.Combine(basePath, "ProgramData", "ZendeLioImageTranslator", "ScreenShotOCRImage");
                        if (!Directory.Exists(screenShotOCRImagePath))
                        {
                            Directory.CreateDirectory(screenShotOCRImagePath);
                        }
                        // A new GUID per capture keeps batch images from overwriting each other.
                        var bigImagePath = Path.Combine(screenShotOCRImagePath, "OCRImage" + System.Guid.NewGuid() + ".JPG");
                        FunctionHepler.ScreenShot(bigImagePath);
                        BatchOCRVM.Instance.AddWaitOCRImageInfo(bigImagePath);
                        //在截取完截图后，如果批量识别窗口是最小化的话，需要激活批量窗口，不激活的效果是：第一次截图是激活，后面的截图是闪烁而已
                        if (MenuCommands.batchOCRView != null)
                        {
                            MenuCommands.batchOCRView.Activate();
                            MenuCommands.batchOCRView.WindowState = WindowState.Normal;
                        }
                        //异步检查当前截图文件夹，大于100个则需要清除较早N张照片
                        Task.Factory.StartNew(() =>
                        {
                            // Only one file is removed per capture, so a folder at 103 files drops
                            // to 102, not to 100.
                            if (Directory.GetFiles(screenShotOCRImagePath).Length > 100)
                            {
                                DeletFirstImage(screenShotOCRImagePath);
                            }
                        });
                    }
                    else//主界面方式打开
                    {
                        FunctionHepler.ScreenShot(Path.Combine(basePath, "ProgramData", "ZendeLioImageTranslator", "OCRImage.JPG"));
                    }
                }
                catch (Exception ex)
                {
                    new Logger().Error(ex.Message + ex);
                }
            });
        }
        #endregion
        /// <summary>
        /// Deletes the file with the earliest creation time in the folder; an empty folder makes
        /// First throw, which is caught and logged like any other error.
        /// </summary>
        private static void DeletFirstImage(string dir)
        {
            try
            {
                List<FileInfo> fileInfos = new List<FileInfo>();
                DirectoryInfo directoryInfo = new DirectoryInfo(dir);

                foreach (var fileinfo in directoryInfo.GetFiles())
                {
                    var tempFileInfo = new FileInfo(fileinfo.FullName);
                    tempFileInfo.CreationTime = fileinfo.CreationTime;
                    fileInfos.Add(tempFileInfo);
                }
                File.Delete(fileInfos.OrderBy(ss => ss.CreationTime).ToList().First().FullName);
            }
            catch (Exception ex)
            {
                new Logger().Error("DeletFirstImageFail======>" + ex.Message + ex);
            }
            
        }

        /// <summary>
        /// 截图
        /// </summary>
        /// <param name="HotKey"></param>
        void HotKeyCallBack((string newHotKey, string oldHotKey) HotKey)
        {
            Logger.Info($"Listener_Triggered=====HotKeyCallBackStart");
            if (GlobalVariable.Listener.ContainsKey(HotKey.oldHotKey))
            {
                GlobalVariable.Listener[HotKey.oldHotKey].Enabled = false;
            }
            if (GlobalVariable.Listener.ContainsKey(HotKey.newHotKey))
            {
                GlobalVariable.Listener[HotKey.newHotKey].Enabled = true;
            }
            else
            {
                // Example: "Ctrl+Alt+A" splits into three parts, each turned into a KeyCode for
                // the chord.
                var keys = HotKey.newHotKey.Split('+');
                List<KeyCode> keyCodes = new List<KeyCode>();
                foreach (var key in keys)
                {
                    var keyCode = key.ToKeyCode();
                    keyCodes.Add(keyCode);
                }

                KeyChordEventSource listener = new KeyChordEventSource(GlobalVariable.Keyboard, new ChordClick(keyCodes));

                listener.Triggered += (x, y) =>
                {
                    Listener_Triggered(GlobalVariable.Keyboard, x, y);
                };

                listener.Reset_On_Parent_EnabledChanged = false;
                listener.Enabled = true;
                GlobalVariable.Listener.Add(HotKey.newHotKey, listener);
            }
            Logger.Info($"Listener_Triggered=====HotKeyCallBackEnd");
        }
        /// <summary>
        /// 批量
        /// </summary>
        /// <param name="HotKey"></param>
        void BatchHotKeyCallBack((string newHotKey, string oldHotKey) HotKey)
        {
            Logger.Info($"Listener_Triggered=====HotKeyCallBackStart");
            if (GlobalVariable.BatchListener.ContainsKey(HotKey.oldHotKey))
            {
                GlobalVariable.BatchListener[HotKey.oldHotKey].Enabled = false;
            }
            if (GlobalVariable.BatchListener.ContainsKey(HotKey.newHotKey))
            {
                GlobalVariable.BatchListener[HotKey.newHotKey].Enabled = true;
            }
            else
            {
                var keys = HotKey.newHotKey.Split('+');
                List<KeyCode> keyCodes = new List<KeyCode>();
                foreach (var key in keys)
                {
                    var keyCode = key.ToKeyCode();
                    keyCodes.Add(keyCode);
                }

                KeyChordEventSource listener = new KeyChordEventSource(GlobalVariable.Keyboard, new ChordClick(keyCodes));

                listener.Triggered += (x, y) =>
                {
                    BatchListener_Triggered(GlobalVariable.Keyboard, x, y);
                };

                listener.Reset_On_Parent_EnabledChanged = false;
                listener.Enabled = true;
                GlobalVariable.BatchListener.Add(HotKey.newHotKey, listener);
            }
            Logger.Info($"Listener_Triggered=====HotKeyCallBackEnd");
        }
        /// <summary>
        /// 导入图片
        /// </summary>
        /// <param name="HotKey"></param>
        void ImportImageHotKeyCallBack((string newHotKey, string oldHotKey) HotKey)
        {
            Logger.Info($"Listener_Triggered=====HotKeyCallBackStart");
            if (GlobalVariable.ImportImageListener.ContainsKey(HotKey.oldHotKey))
            {
                GlobalVariable.ImportImageListener[HotKey.oldHotKey].Enabled = false;
            }
            if (GlobalVariable.ImportImageListener.ContainsKey(HotKey.newHotKey))
            {
                GlobalVariable.ImportImageListener[HotKey.newHotKey].Enabled = true;
            }
            else
            {
                var keys = HotKey.newHotKey.Split('+');
                List<KeyCode> keyCodes = new List<KeyCode>();
                foreach (var key in keys)
                {
                    var keyCode = key.ToKeyCode();
                    keyCodes.Add(keyCode);
                }

                KeyChordEventSource listener = new KeyChordEventSource(GlobalVariable.Keyboard, new ChordClick(keyCodes));

                listener.Triggered += (x, y) =>
                {
                    ImportImageListener_Triggered(GlobalVariable.Keyboard, x, y);
                };

                listener.Reset_On_Parent_EnabledChanged = false;
                listener.Enabled = true;
                GlobalVariable.ImportImageListener.Add(HotKey.newHotKey, listener);
            }
            Logger.Info($"Listener_Triggered=====HotKeyCallBackEnd");
        }
        /// <summary>
        /// Maps the UI language name to LanguageType; names not listed fall back to English.
        /// </summary>
        private static LanguageType GetLanguageType()
        {
            switch (Components.LanSer.CurrentInfo.Name)
            {
                case "zhcn":
                    return LanguageType.ZhCn;
                case "ar":
                    return LanguageType.Ar;
                case "zhtw":
                    return LanguageType.ZhTw;
                case "en":
                    return LanguageType.English;
                case "fr":
                    return LanguageType.Fr;
                case "de":
                    return LanguageType.German;
                case "it":
                    return LanguageType.It;
                case "ja":
                    return LanguageType.Ja;
                case "pt":
                    return LanguageType.Pt;
                case "ru":
                    return LanguageType.Ru;
                case "es":
                    return LanguageType.Spanish;
                case "ko":
                    return LanguageType.Ko;
                default:
                    return LanguageType.English;
            }
        }

        /// <summary>
        /// Configures the shared register component with product info, colors, icons and language,
        /// subscribes to its account callbacks, and only then starts automatic logon so no callback
        /// fires before it is handled.
        /// </summary>
        public void InitRegister()
        {
            var productinfo = new CommonRegister.Models.ProductInfo
            {

                ProductID = TSCommon.ProductHepler.Instance().GetPID(),
                Product = "ZendeLioImageTranslator",
                ProductName = "ZendeLio Image Translator",
                Brand = "ZendeLio"
            };
            CommonRegister.Helpers.ResourceDictionaryHelper.InitProductInfo(productinfo);
            CommonRegister.Helpers.ResourceDictionaryHelper.InitRegisterType(CommonRegister.Helpers.EnumRegisterType.Domestic);
            CommonRegister.Helpers.ResourceDictionaryHelper.InitLogger(new Loger(), true);
            CommonRegister.Helpers.ResourceDictionaryHelper.SetFocusBorderBrush(new SolidColorBrush(Color.FromRgb(139, 208, 107)));
            CommonRegister.Helpers.ResourceDictionaryHelper.SetLinkBrush(new SolidColorBrush(Color.FromRgb(139, 208, 107)));
            CommonRegister.Helpers.ResourceDictionaryHelper.SetTextBrush(new SolidColorBrush(Color.FromRgb(23, 43, 13)));
            CommonRegister.Helpers.ResourceDictionaryHelper.SetBuyButtonBrush(new SolidColorBrush(Color.FromRgb(253, 146, 68)));
            CommonRegister.Helpers.ResourceDictionaryHelper.SetIconPath(@"/ScreenshotOCR;component/Themes/Images/register_logo.png");
            CommonRegister.Helpers.ResourceDictionaryHelper.SetFontSize(14);
            CommonRegister.Helpers.ResourceDictionaryHelper.SetErrorBrush(Brushes.Red);
            CommonRegister.Helpers.ResourceDictionaryHelper.InitLanguageResource(Components.LanSer.CurrentInfo.Culture);
            CommonRegister.Helpers.ResourceDictionaryHelper.SetFailedImagePath(@"/ScreenshotOCR;component/Resources/wrong.png");
            CommonRegister.Helpers.ResourceDictionaryHelper.SetSmallErrorImagePath(@"/ScreenshotOCR;component/Resources/warn.png");
            CommonRegister.Helpers.ResourceDictionaryHelper.SetSuccessImagePath(@"/ScreenshotOCR;component/Resources/right.png");

            CommonRegister.Helpers.CommonUrlAction.LogonSuccessAction += CommonUrlAction_LogonSuccessAction;
            CommonRegister.Helpers.CommonUrlAction.LogonOutDoneAction += CommonUrlAction_LogonOutAction;
            CommonRegister.Helpers.CommonUrlAction.LogonOutFunc += CommonUrlAction_LogonOutFunc;
            CommonRegister.Helpers.CommonUrlAction.CheckPCNumberAction += CommonUrlAction_CheckPCNumberAction;
            CommonRegister.Helpers.CommonUrlAction.GetPermissionsAction += CommonUrlAction_GetPermissionsAction;
            CommonRegister.Helpers.CommonUrlAction.LinkJumpAction += CommonUrlAction_LinkJumpAction;
            CommonRegister.Helpers.RegisterWithoutWrapperHelper.AutoLogon();
        }

        /// <summary>
        /// Maps register-dialog link kinds to product pages; the three device-management kinds
        /// share the same account page.
        /// </summary>
        private void CommonUrlAction_LinkJumpAction(CommonRegister.Helpers.EnumLinkType obj)
        {

            switch (obj)
            {
                case CommonRegister.Helpers.EnumLinkType.GetPcCount:
                    TSCommon.ProductHepler.Instance().JumpLink(TSCommon.ProductLinkType.buypccount, string.Empty);
                    break;
                case CommonRegister.Helpers.EnumLinkType.HelpCenter:
                    TSCommon.ProductHepler.Instance().JumpLink(TSCommon.ProductLinkType.HelpCenter, string.Empty);
                    break;
                case CommonRegister.Helpers.EnumLinkType.Purchase:
                    TSCommon.ProductHepler.Instance().JumpLink(TSCommon.ProductLinkType.buy, string.Empty);
                    break;
                case CommonRegister.Helpers.EnumLinkType.Support:
                    TSCommon.ProductHepler.Instance().JumpLink(TSCommon.ProductLinkType.contact, string.Empty);
                    break;
                case CommonRegister.Helpers.EnumLinkType.ManageDev:
                case CommonRegister.Helpers.EnumLinkType.TransferDev:
                case CommonRegister.Helpers.EnumLinkType.BindDev:
                    TSCommon.ProductHepler.Instance().JumpLink(TSCommon.ProductLinkType.personalrenter, string.Empty);
                    break;
                default:
                    break;
            }
        }

        private bool CommonUrlAction_LogonOutFunc()
        {
            return true;
        }

        /// <summary>
        /// A value of 0 clears the over-limit flag; any other value sets it and logs the user out.
        /// </summary>
        private void CommonUrlAction_CheckPCNumberAction(int obj)
        {
            Logger.Info("CommonUrlAction_CheckPCNumberActionStart=====");
            if (obj != 0)
            {
                _overstep = true;
                CommonRegister.Helpers.RegisterWithoutWrapperHelper.LogOut();
            }
            else
            {
                _overstep = false;
            }
            Logger.Info("CommonUrlAction_CheckPCNumberActionEnd=====" + _overstep.ToString());
            // 0 表示机器数未超出 1 表示超出
        }

        /// <summary>
        /// Only the first permission entry is checked: unexpired means member, expired means logged
        /// in but shown the buy option, and an empty list shows both the logon and buy options.
        /// </summary>
        private void CommonUrlAction_GetPermissionsAction(List<CommonRegister.Models.HttpJsons.ZendeLioPermissionsDataJson> obj)
        {

            if (obj.Count != 0 && !obj[0].IsExpired)
            {
                _isbuy = true;
                _IsMember = true;
                MainWindowVM.Instance.IsBuy = false;
                MainWindowVM.Instance.IsLogOn = false;
                _strPurchasedFlag = "Purchased";
            }
            else if (obj.Count != 0)
            {
                _isbuy = false;
                _IsMember = false;
                MainWindowVM.Instance.IsLogOn = false;
                MainWindowVM.Instance.IsBuy = true;
            }
            else
            {
                _isbuy = false;
                _IsMember = false;
                MainWindowVM.Instance.IsLogOn = true;
                MainWindowVM.Instance.IsBuy = true;
            }

        }

        /// <summary>
        /// Resets the membership flags and UI to logged-out and stops the periodic permission
        /// check.
        /// </summary>
        private void CommonUrlAction_LogonOutAction()
        {
            MenusVM.Instance.SetLoginText(false);
            MainWindowVM.Instance.IsLogOn = true;
            MainWindowVM.Instance.IsBuy = true;
            _isbuy = false;
            if (_time != null)
            {
                _time.Enabled = false;
            }
            _IsMember = false;
        }

        /// <summary>
        /// Requests permissions, whose callback may then raise the flag to "Purchased", and for
        /// registered users starts the 24-hour re-check timer.
        /// </summary>
        private void CommonUrlAction_LogonSuccessAction()
        {
            CommonRegister.Helpers.RegisterWithoutWrapperHelper.GetPermission();
            _strPurchasedFlag = "Unpurchased";
            MenusVM.Instance.SetLoginText(true);
            MainWindowVM.Instance.IsLogOn = false;
            //登录成功定时器监听时长 24 小时
            if (CommonRegister.Helpers.RegisterWithoutWrapperHelper.IsRegisted)
            {
                // Inspectiontime is 24 × 60 × 60 × 1000 = 86,400,000 ms, so the timer fires once a
                // day.
                _time = new System.Timers.Timer(Inspectiontime);
                _time.Elapsed += Time_Elapsed;
                _time.Enabled = true;
            }
        }

        /// <summary>
        /// 更新配置
        /// </summary>

        private void UpdateConfiguration()
        {
            try
            {
                ConfigurationInfo.Instance.CurrentLanguage = Components.LanSer.CurrentInfo.DisplayName;
                CommomData.OCRList = GetResourceFileHelper.GetOCRLanInfo(Components.LanSer.CurrentInfo.Name);
                CommomData.TrList = GetResourceFileHelper.GetTranslateLanInfo(Components.LanSer.CurrentInfo.Name);
            }
            catch (Exception e)
            {
                Logger.Error("CommomData======>:" + e.ToString() + "========" + Components.LanSer.CurrentInfo.Name);

            }
        }

        /// <summary>
        /// Builds the screenshot chord listener at startup and stores it under the hotkey text that
        /// the change callback later looks up.
        /// </summary>
        public void ListenerTriggered(KeyCode[] keyCode, string keys)
        {
            Logger.Info($"Listener_Triggered=====ListenerTriggeredStart");
            //确定快捷键的组合源
            KeyChordEventSource listener = new KeyChordEventSource(GlobalVariable.Keyboard, new ChordClick(keyCode));
            listener.Triggered += (x, y) => Listener_Triggered(GlobalVariable.Keyboard, x, y);
            listener.Reset_On_Parent_EnabledChanged = false;
            listener.Enabled = true;
            GlobalVariable.Listener.Add(keys, listener);
            Logger.Info($"Listener_Triggered=====ListenerTriggeredEnd");
        }
        /// <summary>
        /// Startup listener for the batch hotkey, stored in the batch listener set.
        /// </summary>
        public void BatchListenerTriggered(KeyCode[] keyCode, string keys)
        {
            Logger.Info($"Listener_Triggered=====ListenerTriggeredStart");

            //确定快捷键的组合源
            KeyChordEventSource listener = new KeyChordEventSource(GlobalVariable.Keyboard, new ChordClick(keyCode));
            listener.Triggered += (x, y) => BatchListener_Triggered(GlobalVariable.Keyboard, x, y);
            listener.Reset_On_Parent_EnabledChanged = false;
            listener.Enabled = true;
            GlobalVariable.BatchListener.Add(keys, listener);
            Logger.Info($"Listener_Triggered=====ListenerTriggeredEnd");
        }
        /// <summary>
        /// Startup listener for the import-image hotkey, stored in the import listener set.
        /// </summary>
        public void ImportImageListenerTriggered(KeyCode[] keyCode, string keys)
        {
            Logger.Info($"Listener_Triggered=====ListenerTriggeredStart");

            //确定快捷键的组合源
            KeyChordEventSource listener = new KeyChordEventSource(GlobalVariable.Keyboard, new ChordClick(keyCode));
            listener.Triggered += (x, y) => ImportImageListener_Triggered(GlobalVariable.Keyboard, x, y);
            listener.Reset_On_Parent_EnabledChanged = false;
            listener.Enabled = true;
            GlobalVariable.ImportImageListener.Add(keys, listener);
            Logger.Info($"Listener_Triggered=====ListenerTriggeredEnd");
        }
        /// <summary>
        /// Reads the three hotkey strings from the JSON settings, publishes them to
        /// ConfigurationInfo, and builds one listener per hotkey.
        /// </summary>
        private void GetConfig()
        {
            HotKey = JsonHepler.GetJsonValue().Where(q => q.Key == "HotKey").FirstOrDefault().Value.ToString();
            string batchHotKey = JsonHepler.GetJsonValue().Where(q => q.Key == "BatchIdentification").FirstOrDefault().Value.ToString();
            string importImageHotKey = JsonHepler.GetJsonValue().Where(q => q.Key == "ImportPicture").FirstOrDefault().Value.ToString();
            ConfigurationInfo.Instance.HotKey = HotKey;
            ConfigurationInfo.Instance.BatchHotKey = batchHotKey;
            ConfigurationInfo.Instance.ImportPictureHotKey = importImageHotKey;
            string[] hkList = HotKey.Split('+');
            string[] batchHkList = batchHotKey.Split('+');
            string[] importImageHkList = importImageHotKey.Split('+');
            foreach (var item in hkList)
            {
                keyCodes.Add(item.ToKeyCode());
            }
            foreach (var item in batchHkList)
            {
                batchkeyCodes.Add(item.ToKeyCode());
            }
            foreach (var item in importImageHkList)
            {
                importImagekeyCodes.Add(item.ToKeyCode());
            }
            ListenerTriggered(keyCodes.ToArray(), HotKey);
            BatchListenerTriggered(batchkeyCodes.ToArray(), batchHotKey);
            ImportImageListenerTriggered(importImagekeyCodes.ToArray(), importImageHotKey);
        }

        /// <summary>
        /// Makes Logger the IoC implementation of the app's log interface.
        /// </summary>
        public void RegisterRequiredTypes(ISimpleIoc ioc)
        {
            ioc.Register<AppService.Component.ILog, Logger>();
        }
        /// <summary>
        /// Creates the desktop shortcut while the stored FirstStart flag is still true.
        /// </summary>
        private void Automatically()
        {
            bool firstStart = Convert.ToBoolean(JsonHepler.GetJsonValue().Where(q => q.Key == "FirstStart").FirstOrDefault().Value);
            if (firstStart)
            {
                //添加桌面快捷方式
                AutomaticallyHeplers.CreateDesktopShortcut(AppDomain.CurrentDomain.BaseDirectory + "ScreenshotOCR.exe");
            }
        }

        /// <summary>
        /// 检查打开网页
        /// </summary>
        protected void CheckWebPage()
        {
            // Opens a purchase or device page if the register component reports too few or too
            // many PCs at startup; errors are only logged.
            try
            {
                WebPage webPage = CommonRegister.Helpers.RegisterWithoutWrapperHelper.CheckWebPageUrlOnStart();
                if (webPage == WebPage.PcNumberInsufficient)
                {
                    TSCommon.ProductHepler.Instance().JumpLink(ProductLinkType.MachineCountExceedsLimit);
                }
                else if (webPage == WebPage.PcNumberExcessive)
                {
                    TSCommon.ProductHepler.Instance().JumpLink(ProductLinkType.buypccount);
                }
            }
            catch (Exception e)
            {
                Logger.Error("CheckWebPage======>:" + e.ToString());
            }

        }

        private void TSApplication_LoadCompleted(object sender, System.Windows.Navigation.NavigationEventArgs e)
        {

        }

        /// <summary>
        /// 开始下载
        /// </summary>
        private void StartDownload()
        {
            string localSavePath = DownloadParamesMgr.Instance.LocalSavePath;
            string downloadUrl = DownloadParamesMgr.Instance.DownloadUrl;

            DownloadManager downloadMgr = new DownloadManager();
            UpdateDownloadObj(downloadMgr);
            downloadMgr.StartDownload(localSavePath, downloadUrl);
        }
        /// <summary>
        /// 更新缓存的下载对象
        /// </summary>
        /// <param name="downloadMgr">下载管理器</param>
        public void UpdateDownloadObj(DownloadManager downloadMgr)
        {
            if (_downloadMgr != null)
            {
                _downloadMgr.DownloadStaredEvent -= OnDownloadStartedEventHandle;
                _downloadMgr.DownloadProgressEvent -= OnDownloadProgressChangedEventHandle;
                _downloadMgr.DownloadCompletedEvent -= OnDownloadCompletedEventHandle;
                _downloadMgr.DownloadCancelledEvent -= OnDownloadCancelledEventHandle;
            }

            _downloadMgr = downloadMgr;

            _downloadMgr.DownloadStaredEvent += OnDownloadStartedEventHandle;
            _downloadMgr.DownloadProgressEvent += OnDownloadProgressChangedEventHandle;
            _downloadMgr.DownloadCompletedEvent += OnDownloadCompletedEventHandle;
            _downloadMgr.DownloadCancelledEvent += OnDownloadCancelledEventHandle;
        }
        private static void OnDownloadCancelledEventHandle(object sender, EventArgs args)
        {
            _isDownLib = false;
        }

        /// <summary>
        /// Runs the install on the UI thread; a successful install closes the download dialog,
        /// which lets startup continue, and then calls SetAllEnvironment, while a failed install or
        /// download closes it with an error dialog instead.
        /// </summary>
        private void OnDownloadCompletedEventHandle(object sender, DownloadCompletedEventArgs args)
        {
            _isDownLib = false;
            try
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    if (args.IsSuccess)
                    {
                        // The installer lands in the working directory, which OnStartup set to the
                        // executable's folder.
                        var path = Directory.GetCurrentDirectory();
                        var filename = "VC_redist.x64.exe";
                        var libpath = Path.Combine(path, filename);

                        if (File.Exists(libpath))
                        {
                            Logger.Info("OnDownloadCompletedlibpath======>:" + libpath);
                            CheckLibHepler.InstallLib(libpath);
                            _isHaveLib = CheckLibHepler.InstallLibRes;
                            if (_isHaveLib)
                            {
                                GAHelper.AsynSendGAReport("Start", "DownLoadSuccess", "");
                                _downlibDialog.Close();
                                Window warnDialog = new InstructionSetDialog(Enum.DialogType.DowningSuccess);
                                warnDialog.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;
                                warnDialog.Topmost = true;
                                warnDialog.ShowDialog();
                                SetAllEnvironment();
                            }
                            else
                            {
                                _downlibDialog.Close();
                                GAHelper.AsynSendGAReport("Start", "InstallFail", "");
                                Window warnDialog = new InstructionSetDialog(Enum.DialogType.InstallationFailed);
                                warnDialog.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;
                                warnDialog.Topmost = true;
                                warnDialog.ShowDialog();
                            }
                        }
                    }
                    else
                    {
                        _downlibDialog.Close();
                        Window warnDialog = new DowningCloseDialog(Enum.DialogType.DowningFail);
                        warnDialog.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;
                        warnDialog.Topmost = true;
                        warnDialog.ShowDialog();
                    }
                });
            }
            catch (Exception e)
            {
                Logger.Error("DownLibError======>:" + e);
                // Startup waits on the modal download dialog, so it closes whatever failed.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    if (_downlibDialog.IsVisible)
                    {
                        _downlibDialog.Close();
                    }
                });
            }
        }

        /// <summary>
        /// 下载的进度更新
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        private static void OnDownloadProgressChangedEventHandle(object sender, DownloadProgressChangedEventArgs args)
        {
        }

        private static void OnDownloadStartedEventHandle(object sender, EventArgs args)
        {
            _isDownLib = true;
        }
        /// <summary>
        /// Marks as handled only a COMException with this exact error code; any other exception is
        /// left unhandled.
        /// </summary>
        private void Application_DispatcherUnhandledException(object sender, System.Windows.Threading.DispatcherUnhandledExceptionEventArgs e)
        {
            COMException comEx = e.Exception as COMException;
            if (comEx != null)
            {
                if (comEx.ErrorCode == -2147221040)
                {
                    e.Handled = true;
                }
            }
        }


        /// <summary>
        /// Runs on a timer thread, so the dialog is shown through the dispatcher; it re-requests
        /// permissions and shows the abnormal dialog while the over-limit flag is set.
        /// </summary>
        private void Time_Elapsed(object sender, ElapsedEventArgs e)
        {
            if (CommonRegister.Helpers.RegisterWithoutWrapperHelper.IsRegisted)
            {
                CommonRegister.Helpers.RegisterWithoutWrapperHelper.GetPermission();
                if (_overstep)
                {
                    GAHelper.AsynSendGAReport("Start", "Timeout", "");
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        _abnormalDialog = new AbnormalDialog();
                        _abnormalDialog.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;

                        _abnormalDialog.ShowDialog();
                    });
                }
            }

        }

        private bool _firstStart;

        private bool _IsMember;
        /// <summary>
        /// Opens the main window unless the "HideMainWin" setting is true.
        /// </summary>
        public static void OpenMainWin()
        {
            if (!Convert.ToBoolean(JsonHepler.GetJsonValue().Where(q => q.Key == "HideMainWin").FirstOrDefault().Value))
            {
                MainWinHelper.OpenMainWin();
            }
        }
        public static void MinmizedMainWin()
        {
            MainWinHelper.MinMainWin();
        }
        /// <summary>
        /// File logger for the register component, appending timestamped lines to log.txt in the
        /// working directory.
        /// </summary>
        public class Loger : CommonRegister.Helpers.ILog
        {
            private string logtxt = "log.txt";
            public void WriteExceptionLog(string exceptionTitle, Exception ex)
            {
                WriteLog("Exception:" + exceptionTitle + "——" + ex.Message);
            }

            /// <summary>
            /// Formats only when arguments are given, so a message with literal braces and no
            /// arguments is written as is; any write error is ignored.
            /// </summary>
            public void WriteLog(string format, params object[] args)
            {
                try
                {
                    string str = format;
                    if (args != null && args.Length > 0)
                    {
                        str = string.Format(format, args);
                    }
                    File.AppendAllText(logtxt, DateTime.Now.ToString("MM-dd HH:mm:ss.fff") + "   " + str + "\n");
                }
                catch (Exception e)
                {
                }
            }

            public void WriteLog(object obj)
            {
                WriteLog(obj.ToString());
            }
        }
    }
}
