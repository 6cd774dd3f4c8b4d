    /*
     * Backs the home page: it holds the OCR and translation language lists, the chosen languages,
     * and the recognized and translated text that the page binds to. The constructor loads the
     * lists and saved choices on a background task, then subscribes to static FunctionHepler
     * events, through which recognition and translation results and states come back into the
     * bound properties. Picking an OCR language saves it to the JSON settings and then either runs
     * recognition at once, when that language's model folder exists, or downloads the model; the
     * download-completed handler unpacks it with 7-Zip and then runs recognition. Translation
     * pings a host first and, if it answers, hands the OCR text to FunctionHepler.MainDoTranslate
     * on a pool task.
     */
    using ScreenshotOCRCommon.Heplers;
    using ScreenshotOCRCommon.Manager;
    using ScreenshotOCRCommon.Views;
    using System;
    using System.CodeDom.Compiler;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using System.Runtime.CompilerServices;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Controls;
    using TS.Common.Helper; //webhelper ,
    using ScreenshotOCRCommon.Enum;
    using ScreenshotOCRCommon.Message;
    using TS.MvvmLight;
    using TS.MvvmLight.Command;

    namespace ScreenshotOCRCommon.ViewModels
    {
        /// <summary>
        /// Instances come from Instance or straight from the public constructor, as
        /// ViewModelLocator.HomePage does on every read. Each construction moves the static event
        /// handlers onto itself, so only the instance built last receives recognition and
        /// translation results.
        /// </summary>
        public class HomePageVM : VMBase
        {
        /// <summary>
        /// Starts at None, so no translation state shows until a ping fails or a
        /// ChangeTranslatestate event arrives.
        /// </summary>
        private TranslateState _translateState = TranslateState.None;

        /// <summary>
        /// Starts at Start, but the constructor's task replaces it with the main window's OCRState.
        /// </summary>
        private OCRState _ocrState = OCRState.Start;
        /// <summary>
        /// Rounded 4-unit bottom corners are the look while the translation panel is hidden;
        /// IsShowTranslate swaps this and the border thickness below.
        /// </summary>
        private CornerRadius _settingBarCornerRadius = new CornerRadius(0, 0, 4, 4);
        private Thickness _settingBarBorderThickness = new Thickness(0, 0, 0, 0);
        #region "个人实例"
        /// <summary>
        /// Built lazily by Instance under _lockObj, the same lock the constructor's task uses to
        /// swap the static event handlers.
        /// </summary>
        private static HomePageVM _instance;

        /// <summary>
        /// Double-checked creation: the outer null test skips the lock once an instance exists, and
        /// the inner test stops two threads that both passed the outer test from each building one.
        /// Each build also starts the constructor's background loading.
        /// </summary>
        public static HomePageVM Instance
        {
            get
            {
                if (_instance == null)
                {
                    lock (_lockObj)
                    {
                        if (_instance == null)
                        {
                            _instance = new HomePageVM();
                        }
                    }
                }

                return _instance;
            }
        }
        #endregion


        #region "变量属性"
        /// <summary>
        /// In the shown code it is only ever assigned false, when a download reports failure.
        /// </summary>
        protected bool _isDownloadSuccess;
        /// <summary>
        /// Keys are language flags and values are display names; a chosen flag is looked up here to
        /// get the name shown and saved.
        /// </summary>
        private Dictionary<string, string> _comboBoxOCRList;
        private Dictionary<string, string> _comboBoxTranslateList;
        private int _selectedTranslateIndex;
        /// <summary>
        /// The OCR language key. It also names the model folder under RecModel and the zip that is
        /// downloaded for it.
        /// </summary>
        private string _selectedOCRFlag;
        private string _selectedOCRValue;
        /// <summary>
        /// Display name for SelectedTrFlag, found in ComboBoxTranslateList; null when the flag is
        /// not a key there.
        /// </summary>
        private string _selectedTrValue;
        /// <summary>
        /// Translation language key passed to MainDoTranslate and saved as TranslateSelectlanguage.
        /// </summary>
        private string _selectedTrFlag;
        private bool _isShowTranslate;
        private string _translateResText;
        private string _oCRResText;
        private CallMethod _callMethod;
        private bool _isTranslate;
        /// <summary>
        /// Static and shared by all instances: set true and saved as isChangeLan each time an OCR
        /// language is picked; nothing here sets it back to false.
        /// </summary>
        public static bool IsChangeLan = false;
        /// <summary>
        /// Unlike the other setters, this one has no equality check and raises PropertyChanged on
        /// every assignment.
        /// </summary>
        public bool IsDownloadSuccess
        {
            get { return _isDownloadSuccess; }
            set
            {
                _isDownloadSuccess = value;
                RaisePropertyChanged("IsDownloadSuccess");
            }
        }

        public Dictionary<string, string> ComboBoxOCRList
        {
            get { return _comboBoxOCRList; }
            set
            {
                // Dictionaries are compared by reference, so a new dictionary with the same
                // contents still raises a change.
                if (_comboBoxOCRList != value)
                {
                    _comboBoxOCRList = value;
                    this.RaisePropertyChanged("ComboBoxOCRList");
                }
            }
        }
        public Dictionary<string, string> ComboBoxTranslateList
        {
            get { return _comboBoxTranslateList; }
            set
            {
                if (_comboBoxTranslateList != value)
                {
                    _comboBoxTranslateList = value;
                    this.RaisePropertyChanged("ComboBoxTranslateList");
                }
            }
        }

        public int SelectedTranslateIndex
        {
            get { return _selectedTranslateIndex; }
            set
            {
                if (_selectedTranslateIndex != value)
                {
                    _selectedTranslateIndex = value;
                    this.RaisePropertyChanged("SelectedTranslateIndex");
                }
            }
        }

        public string SelectedOCRFlag
        {

            get
            {
                return _selectedOCRFlag;
            }
            set
            {
                if (_selectedOCRFlag != value)
                {
                    _selectedOCRFlag = value;
                    this.RaisePropertyChanged("SelectedOCRFlag");
                }
            }

        }
        public string SelectedOCRValue
        {

            get
            {
                return _selectedOCRValue;
            }
            set
            {
                if (_selectedOCRValue != value)
                {
                    _selectedOCRValue = value;
                    this.RaisePropertyChanged("SelectedOCRValue");
                }
            }

        }

        public string SelectedTrValue
        {
            get
            {
                return _selectedTrValue;
            }

            set
            {
                if (_selectedTrValue != value)
                {
                    _selectedTrValue = value;
                    this.RaisePropertyChanged("SelectedTrValue");
                }
            }
        }
        public string SelectedTrFlag
        {
            get
            {
                return _selectedTrFlag;
            }

            set
            {
                if (_selectedTrFlag != value)
                {
                    _selectedTrFlag = value;
                    this.RaisePropertyChanged("SelectedTrFlag");
                }
            }
        }

        /// <summary>
        /// Besides the flag, it reshapes the settings bar: shown gives square corners and a 1-unit
        /// bottom border, hidden gives 4-unit bottom corners and no border. Setting the same value
        /// again returns early, so repeated clicks on translate change nothing here after the
        /// first.
        /// </summary>
        public bool IsShowTranslate
        {
            get { return _isShowTranslate; }
            set
            {
                if (_isShowTranslate != value)
                {
                    _isShowTranslate = value;
                    SettingBarCornerRadius = _isShowTranslate ? new CornerRadius(0d) : new CornerRadius(0,0,4,4);
                    SettingBarBorderThickness = _isShowTranslate ? new Thickness(0d, 0d, 0,1) : new Thickness(0);
                    this.RaisePropertyChanged("IsShowTranslate");
                }
            }
        }

        /// <summary>
        /// Set by ChangeTranslateState when FunctionHepler raises ChangeTranslatestate, or to
        /// NoConnection here when the ping fails.
        /// </summary>
        public TranslateState TranslateState
        {
            get
            {
                return _translateState;
            }
            set
            {
                if (_translateState != value)
                {
                    _translateState = value;
                    this.RaisePropertyChanged("TranslateState");
                }
            }
        }
        /// <summary>
        /// Set by the ChangeOCRstate event, and here to Start before a model download or
        /// NoConnection when the server ping, download or unpack fails.
        /// </summary>
        public OCRState OCRState
        {
            get
            {
                return _ocrState;
            }
            set
            {
                if (_ocrState != value)
                {
                    _ocrState = value;
                    this.RaisePropertyChanged("OCRState");
                }
            }
        }
        /// <summary>
        /// Replaced by each Translatesuccess event, whichever arrives last.
        /// </summary>
        public string TranslateResText
        {
            get
            {
                return _translateResText;
            }

            set
            {
                if (_translateResText != value)
                {
                    _translateResText = value;
                    this.RaisePropertyChanged("TranslateResText");
                }
            }
        }
        /// <summary>
        /// The text that translation sends; seeded from MainWindowVM at construction and then
        /// replaced by each OCRsuccess event.
        /// </summary>
        public string OCRResText
        {
            get
            {
                return _oCRResText;
            }

            set
            {
                if (_oCRResText != value)
                {
                    _oCRResText = value;
                    this.RaisePropertyChanged("OCRResText");
                }
            }
        }
        public CallMethod NowCallMethod
        {
            get
            {
                return _callMethod;
            }

            set
            {
                if (_callMethod != value)
                {
                    _callMethod = value;
                    this.RaisePropertyChanged("NowCallMethod");
                }
            }
        }


        #region "加载语言列表"
        /// <summary>
        /// Both lists are built for MainWindowVM.Instance.CurrentLanguage as it stands when the
        /// constructor's task runs; later changes to that language do not reload them here.
        /// </summary>
        private void LoadTranslateList()
        {
            this.ComboBoxTranslateList = GetResourceFileHelper.GetTranslateLanInfo(MainWindowVM.Instance.CurrentLanguage);
        }
        private void LoadOCRList()
        {
            this.ComboBoxOCRList = GetResourceFileHelper.GetOCRLanInfo(MainWindowVM.Instance.CurrentLanguage);
        }
        #endregion

        public CornerRadius SettingBarCornerRadius
        {
            get
            {
                return _settingBarCornerRadius;
            }

            set
            {
                if (_settingBarCornerRadius != value)
                {
                    _settingBarCornerRadius = value;
                    this.RaisePropertyChanged("SettingBarCornerRadius");
                }
            }
        }

        /// <summary>
        /// Read from the IsTranslate setting at construction. When true, startup and picking an OCR
        /// language whose model is already present both go on to translate.
        /// </summary>
        public bool IsTranslate
        {
            get
            {
                return _isTranslate;
            }

            set
            {
                if (_isTranslate != value)
                {
                    _isTranslate = value;
                    this.RaisePropertyChanged("IsTranslate");
                }
            }
        }

        public Thickness SettingBarBorderThickness
        {
            get
            {
                return _settingBarBorderThickness;
            }

            set
            {
                if (_settingBarBorderThickness != value)
                {
                    _settingBarBorderThickness = value;
                    this.RaisePropertyChanged("SettingBarBorderThickness");
                }
            }
        }
        #endregion

        /// <summary>
        /// All setup runs on a pool task, so the constructor returns before the lists, choices and
        /// subscriptions exist, and the page learns of them through property-change notifications.
        /// The lists load before UpdateConfiguration because it looks the saved flags up in them.
        /// </summary>
        public HomePageVM()
        {

            Task.Factory.StartNew(() =>
            {
                LoadOCRList();
                LoadTranslateList();
                UpdateConfiguration();

                // Copies the main window's last result and state so a newly built page shows what
                // was already recognized.
                OCRResText = MainWindowVM.Instance.OCRResText;
                OCRState = MainWindowVM.Instance.OCRState;
                // These are static events. Every HomePageVM that is constructed adds its own
                // handlers, so the handlers of the one built before it are removed first, under
                // the lock so that two pages loading at once cannot leave the older one's on.
                lock (_lockObj)
                {
                    if (_subscribed != null)
                    {
                        FunctionHepler.ChangeTranslatestate -= _subscribed.ChangeTranslateState;
                        FunctionHepler.Translatesuccess -= _subscribed.TranslateSuccess;
                        FunctionHepler.ChangeOCRstate -= _subscribed.ChangeOCRState;
                        FunctionHepler.OCRsuccess -= _subscribed.OCRSuccess;
                    }
                    // Recorded before the handlers are added, so the next instance knows whose
                    // handlers to take off.
                    _subscribed = this;
                    // Each of these handlers only copies its event argument into the matching
                    // bound property.
                    FunctionHepler.ChangeTranslatestate += new FunctionHepler.ChangeTranslateState(ChangeTranslateState);

                    FunctionHepler.Translatesuccess += new FunctionHepler.TranslateSuccess(TranslateSuccess);
                    FunctionHepler.ChangeOCRstate += new FunctionHepler.ChangeOCRState(ChangeOCRState);
                    FunctionHepler.OCRsuccess += new FunctionHepler.OCRSuccess(OCRSuccess);
                }

                // Convert.ToBoolean accepts "True" or "False" in any letter case and throws on
                // other text; an exception here ends the task after the subscriptions above are
                // already in place.
                bool istranslate = Convert.ToBoolean(JsonHepler.GetJsonValue("IsTranslate").ToString());
                IsTranslate = istranslate;
                if (istranslate)
                {
                    // Translates the OCR text copied from the main window above; ClicktranslateBtn
                    // pings and starts a further task of its own.
                    ClicktranslateBtn(null);
                }
            });
        }

        /// <summary>
        /// The guid argument is not used, so any translation result replaces the shown text.
        /// </summary>
        private void TranslateSuccess(string guid, string TranslatestateResText)
        {
            TranslateResText = TranslatestateResText;

        }

        private void ChangeTranslateState(TranslateState translateState)
        {
            TranslateState = translateState;
        }

        private void OCRSuccess(string OCRstateResText)
        {
            OCRResText = OCRstateResText;

        }

        private void ChangeOCRState(OCRState OCRState)
        {
            this.OCRState = OCRState;
        }

        #region "命令属性"
        /// <summary>
        /// Each read builds a new command around the same method; the binding keeps whichever one
        /// it got.
        /// </summary>
        public DelegateCommand<object> ClickTranslateBtn
        {
            get { return new DelegateCommand<object>(ClicktranslateBtn); }
        }


        public DelegateCommand<object> TranslatSelectItemChangedCommand
        {
            get { return new DelegateCommand<object>(TranslatItemChanged); }
        }


        public DelegateCommand<object> TranslatSelectItemClickCommand
        {
            get { return new DelegateCommand<object>(TranslatItemClickChanged); }
        }


        public DelegateCommand<object> OCRSelectItemClickCommand
        {
            get { return new DelegateCommand<object>(OCRSelectItemClickChanged); }
        }

        /// <summary>
        /// The chosen translation key arrives as flag. Its display name is looked up, both are
        /// saved to JSON, and after a successful ping MainDoTranslate runs on a pool task with the
        /// current OCR text. Any exception on this thread, such as from a null flag's ToString, is
        /// logged and not rethrown.
        /// </summary>
        private void TranslatItemClickChanged(object flag)
        {
            try
            {
                OCRLogHelper.WriteLog("TranslatItemClickChanged=======>Start");
                string sValue = null;
                // If flag is not a key in the list, sValue stays null and that null becomes
                // SelectedTrValue and the saved TrSelectlanguageValue.
                ComboBoxTranslateList.TryGetValue(flag.ToString(), out sValue);
                SelectedTrValue = sValue;
                SelectedTrFlag = flag.ToString();
                CommonAction.OnGACollect("Translate", "ChangeLanguage", SelectedTrFlag);

                // The choice is saved before the ping, so it is kept even when there is no
                // network.
                JsonHepler.ChangeJson("TranslateSelectlanguage", flag.ToString());

                JsonHepler.ChangeJson("TrSelectlanguageValue", sValue);
                //判断当前网络是否与互连网连接
                if (!WebSiteHelper.NetworkPing("www.iciba.com"))
                {
                    CommonAction.OnGACollect("Translate", "NetWorkError", "");
                    // No translation is started; only the state tells the page.
                    TranslateState = TranslateState.NoConnection;
                    return;
                }

                // Not awaited: the End log below can be written before translation starts, and the
                // result comes back only through the Translatesuccess event.
                Task.Factory.StartNew(() =>
                {
                    CommonAction.OnGACollect("Main", "Translate", "");
                    FunctionHepler.MainDoTranslate(flag.ToString(), OCRResText);

                });

                OCRLogHelper.WriteLog("TranslatItemClickChanged=======>End" + OCRResText.ToString());
            }
            catch (Exception ex)
            {
                OCRLogHelper.WriteErrorLog("TranslatItemClickChanged=======>" + ex);
            }
        }
        /// <summary>
        /// Everything runs on a pool task, so the End log below is written before the language
        /// change, any download or any recognition has finished.
        /// </summary>
        private void OCRSelectItemClickChanged(object flag)
        {
            Task.Factory.StartNew(() =>
            {
                IsChangeLan = true;
                JsonHepler.ChangeJson("isChangeLan", IsChangeLan.ToString());
                string sValue = null;
                // An unknown flag leaves sValue null, which is then shown and saved as the OCR
                // display name.
                ComboBoxOCRList.TryGetValue(flag.ToString(), out sValue);
                SelectedOCRValue = sValue;
                SelectedOCRFlag = flag.ToString();
                OCRLogHelper.WriteLog("OCRSelectItemClickChanged=======>start" + SelectedOCRValue);
                // Saved before the 'en1' mapping below, so the setting keeps the key exactly as
                // picked.
                JsonHepler.ChangeJson("OCRSelectlanguage", SelectedOCRFlag);

                JsonHepler.ChangeJson("OCRSelectlanguageValue", SelectedOCRValue);

                string curlan = JsonHepler.GetJsonValue("CurrentLan").ToString();
                // The label joins the upper-cased flag and the saved UI language with an
                // underscore, for example flag "fr" with CurrentLan "en" gives "FR_en".
                CommonAction.OnGACollect("ScreenShotOCR", "ChangeLanguage", SelectedOCRFlag.ToUpper() + "_" + curlan);

                //初始化语言对应的OCR模型
                if (SelectedOCRFlag == "en1")
                {
                    // The key "en1" uses the "en" model. The property itself is rewritten, so the
                    // folder test, the download and the page all see "en" from here on.
                    SelectedOCRFlag = "en";
                }
                string currentOcrFilePath = FunctionHepler.CurrentOCRFilePath;
                string fileName = "RecModel";
                // A model counts as installed when the folder CurrentOCRFilePath/RecModel/flag
                // exists; what is inside it is not checked.
                if (!Directory.Exists(Path.Combine(currentOcrFilePath, fileName, SelectedOCRFlag)))//不存在该模型
                {
                    // Resets the state before the ping and download so the page does not keep an
                    // earlier result state.
                    OCRState = OCRState.Start;
                    //判断当前网络是否与互连网连接
                    if (!WebSiteHelper.NetworkPing(JsonHepler.GetJsonValue("ServerUrl")))
                    {
                        CommonAction.OnGACollect("ScreenShotOCR", "NetWorkError", "");
                        OCRState = OCRState.NoConnection;
                        return;

                    }

                    //下载指定语言的OCR模型
                    string url = JsonHepler.GetJsonValue("ServerUrl") + "/downloads/RecModel/" + SelectedOCRFlag + ".zip"; ;
                    // The download goes to the RecModel folder; the completed handler expects the
                    // zip there as the flag followed by ".zip", so this path and the URL's file
                    // name have to match.
                    DownloadParamesMgr.Instance.LocalSavePath = Path.Combine(currentOcrFilePath, fileName);

                    DownloadParamesMgr.Instance.DownloadUrl = url;
                    // The completed handler builds the zip name from this value rather than from
                    // SelectedOCRFlag.
                    _downloadOCRFlag = SelectedOCRFlag;
                    // Returns once the download has been started; the rest happens in the
                    // DownloadManager event handlers.
                    StartDownload();

                }
                else//直接加载
                {
                    // With the model present, recognition runs on FunctionHepler.OCRImagPath,
                    // while retry and post-download recognition use ScreenShotimgPath.
                    FunctionHepler.MainDoRecognition(SelectedOCRFlag, FunctionHepler.OCRImagPath);
                    if (IsTranslate)
                    {
                        // Called straight after MainDoRecognition returns, and sends OCRResText as
                        // it stands at that moment.
                        ClicktranslateBtn(null);
                    }
                }
            });
            OCRLogHelper.WriteLog("OCRSelectItemClickChanged=======>End");
        }

        #endregion

        #region "命令方法"

        public DelegateCommand<object> OCRItemChangedCommand
        {
            get { return new DelegateCommand<object>(OCRItemChanged); }
        }
        public DelegateCommand<object> OCRTryAgainCommand
        {
            get { return new DelegateCommand<object>(OCRTryAgain); }
        }
        /// <summary>
        /// Reruns recognition on the screenshot image with the current flag, without the folder
        /// check or download that a language change goes through.
        /// </summary>
        private void OCRTryAgain(object para)
        {

            FunctionHepler.MainDoRecognition(SelectedOCRFlag, FunctionHepler.ScreenShotimgPath);

        }
        private void TranslatItemChanged(object para)
        { }
        private void OCRItemChanged(object para)
        {
            int index = Convert.ToInt32(para);

        }
        #endregion

        /// <summary>
        /// Reads the target path and URL from the shared DownloadParamesMgr singleton, so those
        /// must be set first, as OCRSelectItemClickChanged does. A new DownloadManager is made for
        /// each call and hooked to this VM's handlers before it starts, so its completion reaches
        /// OnDownloadCompletedEventHandle.
        /// </summary>
        private void StartDownload()
        {
            string localSavePath = DownloadParamesMgr.Instance.LocalSavePath;
            string url = DownloadParamesMgr.Instance.DownloadUrl;

            var _dMgr = new DownloadManager();

            UpdateDownloadObj(_dMgr);

            _dMgr.StartDownload(localSavePath, url);
        }

        /// <summary>
        /// Shows the translation panel before the ping, so with no network the panel opens showing
        /// NoConnection. Otherwise MainDoTranslate runs on a pool task with the current
        /// SelectedTrFlag and OCR text, and the result comes back through Translatesuccess.
        /// </summary>
        private void ClicktranslateBtn(object para)
        {
            try
            {
                OCRLogHelper.WriteLog("ClicktranslateBtn=======>Start");
                IsShowTranslate = true;
                //判断当前网络是否与互连网连接
                if (!WebSiteHelper.NetworkPing("www.iciba.com"))
                {
                    TranslateState = TranslateState.NoConnection;
                    return;
                }
                Task.Factory.StartNew(() =>
                {
                    CommonAction.OnGACollect("Translate", "Translate", "");
                    FunctionHepler.MainDoTranslate(SelectedTrFlag, OCRResText);

                });
                OCRLogHelper.WriteLog("ClicktranslateBtn=======>End" + SelectedTrFlag);
            }
            catch (Exception ex)
            {
                OCRLogHelper.WriteErrorLog("ClicktranslateBtn=======>" + ex);
            }

        }

        /// <summary>
        /// Restores the saved translation and OCR keys and finds their display names in the lists
        /// already loaded, then saves those names back, so a saved key missing from its list leaves
        /// a null name. An exception, such as a list that is still null, skips the remaining steps,
        /// and the log line includes both flags as they stood.
        /// </summary>
        private void UpdateConfiguration()
        {
            try
            {
                SelectedTrFlag = JsonHepler.GetJsonValue("TranslateSelectlanguage").ToString();
                string trValue = null;
                ComboBoxTranslateList.TryGetValue(SelectedTrFlag, out trValue);
                SelectedTrValue = trValue;

                JsonHepler.ChangeJson("TrSelectlanguageValue", SelectedTrValue);

                // The OCR key is restored after the translation key, so a failure in the
                // translation part leaves the OCR choice unset.
                SelectedOCRFlag = JsonHepler.GetJsonValue("OCRSelectlanguage").ToString();
                string ocrValue = null;
                ComboBoxOCRList.TryGetValue(SelectedOCRFlag, out ocrValue);
                SelectedOCRValue = ocrValue;

                JsonHepler.ChangeJson("OCRSelectlanguageValue", SelectedOCRValue);

            }
            catch (Exception ex)
            {
                OCRLogHelper.WriteErrorLog("SCommomData======>:" + ex.ToString() + "========" + SelectedTrFlag + "==" + SelectedOCRFlag);
            }


        }
        #region "下载"
        /// <summary>
        /// Guards both singleton creation and the swap of the static event handlers in the
        /// constructor.
        /// </summary>
        private static readonly object _lockObj = new object();
        /// <summary>The HomePageVM whose handlers are on the static events.</summary>
        private static HomePageVM _subscribed;
        /// <summary>
        /// The manager whose events this VM currently handles; replaced with each new download.
        /// </summary>
        private DownloadManager _downloadMgr;
        /// <summary>
        /// The language of the model being downloaded, which the user may change meanwhile.
        /// </summary>
        private string _downloadOCRFlag;

        /// <summary>
        /// Takes the handlers off the previous manager before adding them to the new one, so events
        /// from an older download no longer reach this VM and no handler is added twice. A null
        /// argument throws on the first +=, after the old manager has already been detached.
        /// </summary>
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
        private void OnDownloadCancelledEventHandle(object sender, EventArgs args)
        {

        }
        /// <summary>
        /// On success the downloaded zip, named by the flag the download was started for, is
        /// unpacked, then recognition runs on the screenshot image once the selected language's
        /// model is there. A failed download or unpack shows the no-connection state.
        /// </summary>
        private void OnDownloadCompletedEventHandle(object sender, DownloadCompletedEventArgs args)
        {
            try
            {
                if (args.IsSuccess)
                {
                    try
                    {
                        InitHelper.WriteLog("Resources downloaded successfully");
                        string currentOcrFilePath = FunctionHepler.CurrentOCRFilePath;
                        string fileName = "RecModel";
                        // For example, _downloadOCRFlag "de" gives
                        // CurrentOCRFilePath/RecModel/de.zip, which is extracted into RecModel
                        // itself.
                        string zipName = _downloadOCRFlag + ".zip";
                        string zipFilepath = Path.Combine(currentOcrFilePath, fileName, zipName);
                        DecompressFile(zipFilepath, Path.Combine(currentOcrFilePath, fileName));
                        // DecompressFile only logs a failure, so the model folder tells whether
                        // recognition can run.
                        if (Directory.Exists(Path.Combine(currentOcrFilePath, fileName, SelectedOCRFlag)))
                        {
                            FunctionHepler.MainDoRecognition(SelectedOCRFlag, FunctionHepler.ScreenShotimgPath); //识别
                        }
                        else
                        {
                            OCRState = OCRState.NoConnection;
                        }
                    }
                    catch (Exception e)
                    {

                        OCRLogHelper.WriteErrorLog("OnDownloadCompletedEventHandle" + e.Message + e);
                    }
                }
                else
                {
                    // Covers a download that reports failure; an exception in the success path is
                    // only logged and leaves the OCR state as it was.
                    IsDownloadSuccess = false;
                    OCRState = OCRState.NoConnection;
                }



            }

            catch (Exception ex)
            {
                ex.ToString();
            }

        }

        /// <summary>
        /// Runs the bundled 7-Zip command line and waits for it: "x" extracts keeping folder paths,
        /// -o sets the output folder and -y answers yes to prompts such as overwriting. Success
        /// means "EVERYTHING IS OK" appears in the upper-cased output, after which the zip is
        /// deleted. Any other output, or an exception, is only logged and leaves the zip in place.
        /// </summary>
        public  void DecompressFile(string zipFilepath, string FileDir)
        {
            try
            {
                // 7z lives in the program's folder, whatever the current directory.
                string sevenZipPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "7z", "7z.exe");
                // Both paths are quoted so spaces survive; -o takes its folder with no space after
                // the switch, for example -o"C:\OCR\RecModel".
                string arguments = "x \"" + zipFilepath + "\" -o\"" + FileDir + "\" -y";


                using (Process p = new Process
                {
                    StartInfo = {
                    FileName = sevenZipPath,
                    Arguments = arguments,
                    UseShellExecute = false,
                    RedirectStandardInput = true,
                    RedirectStandardOutput = true,
                    RedirectStandardError = true,
                    CreateNoWindow = true
                }
                })
                {
                    p.Start();
                    // This reads only standard output; standard error is redirected but never read.
                    string output = p.StandardOutput.ReadToEnd();
                    // Output is read to the end before WaitForExit, so the child cannot stall on a
                    // full output pipe while this thread waits for it to exit.
                    p.WaitForExit();
                    if (output.ToUpper().IndexOf("EVERYTHING IS OK") > -1)
                    {
                        InitHelper.WriteLog("Decompression succeeded");
                        File.Delete(zipFilepath);
                    }
                    else
                    {
                        InitHelper.WriteLog("Decompression Fail");
                        InitHelper.WriteLog("Decompression Fail=======> " + sevenZipPath + "==========" + arguments);
                    }
                }

            }
            catch (Exception ex)
            {
                InitHelper.WriteLog("Decompression Fail=======> " + ex.Message + ex);
                
            }
        }
        private void Extractor(string zipFilepath, string FileDir)
        {

        }

        private void OnDownloadProgressChangedEventHandle(object sender, TS.Downloader.DownloadProgressChangedEventArgs args)
        {

        }

        private void OnDownloadStartedEventHandle(object sender, EventArgs args)
        {

        }
        private Dictionary<string,string> _trSelectedItem = new Dictionary<string, string>();

        public Dictionary<string,string> TrSelectedItem
        {
            get { return _trSelectedItem; }
            set
            {
                if (_trSelectedItem != value)
                {
                    _trSelectedItem = value;
                    this.RaisePropertyChanged("TrSelectedItem");
                }
            }
        }
        #endregion
    }
}
