/*
 * Backs a settings window holding general options, the OCR and translation language choices, and
 * three hotkey combinations: screenshot, batch and image import. Each option is saved through
 * JsonHepler.ChangeJson as soon as it changes. Option values are read from the settings JSON when
 * the instance is built, and the constructor then resolves language display names and starts a
 * global keyboard capture. That capture builds a '+'-joined combination for whichever hotkey box
 * has focus. HotKeyGirdLoad must run before ChangeHotKey can save anything, since it sets the
 * baselines that ChangeHotKey compares against, reverts to and updates. ChangeHotKey runs on
 * confirm, back and close, rejects duplicates, and publishes each saved combination through
 * ConfigurationInfo, the Messenger, the settings file and the static ChangeHotkey event.
 */
using AppService.Core;
using AppService.Component;
using CommonRegister.Helpers;
using ScreenshotOCR.Heplers;
using System.Collections.Generic;
using System.Windows.Input;
using TS.MvvmLight.Command;
using ScreenshotOCR.Enum;
using System.ComponentModel;
using TS.MvvmLight.Messaging;
using System.Windows;
using System.Threading.Tasks;
using System.Linq;
using ScreenshotOCR.Model;
using AppService.VVM;
using System;
using System.Threading;
using ScreenshotOCRCommon.Heplers;
using System.Windows.Controls;
using System.Windows.Forms;
using WindowsInput;

namespace ScreenshotOCR.ViewModels
{
    /// <summary>
    /// Implements IDisposable only to detach the key handler from the global keyboard source; until
    /// Dispose runs, every key the source reports reaches Keyboard_KeyDown.
    /// </summary>
    public class SetUpVM : ViewModelBase, IDisposable
    {
        /// <summary>
        /// Set by the view while the matching hotkey box has focus. Keyboard_KeyDown checks these
        /// three in order and acts only on the first that is true, so one key press edits at most
        /// one combination.
        /// </summary>
        private bool _hotKeyIsFocus;
        private bool _batchhotKeyIsFocus;
        private bool _importImagehotKeyIsFocus;
        /// <summary>
        /// Baselines for ChangeHotKey: each change is judged against these and a rejected edit
        /// reverts to them. They stay null until HotKeyGirdLoad reads them from the settings file,
        /// and ChangeHotKey saves nothing against a null baseline.
        /// </summary>
        private string OldHotKey = null;
        private string OldBatchHotKey = null;
        private string OldImportImageHotKey = null;
        /// <summary>
        /// Keyboard source from Capture.Global, created in the constructor; its KeyDown event is
        /// the only input Keyboard_KeyDown receives.
        /// </summary>
        private WindowsInput.Events.Sources.IKeyboardEventSource _keyboard;

        /// <summary>
        /// Signature of the static Changelanguage event, raised by MenuChangeLanguage after the OCR
        /// and translation lists have been reloaded for the new language.
        /// </summary>
        public delegate void ChangeLanguage();
        /// <summary>
        /// Signature of the static ChangeHotkey event. ChangeHotKey raises it with the new
        /// combination for each of the three hotkeys it saves, so the argument alone does not say
        /// which hotkey changed.
        /// </summary>
        public delegate void ChangedHotKey(string hotkey);

        /// <summary>
        /// 修改截屏翻译快捷键
        /// </summary>
        public static event ChangedHotKey ChangeHotkey;

        /// <summary>
        /// 修改语言
        /// </summary>
        public static event ChangeLanguage Changelanguage;

        /// <summary>
        /// 更改OCR语言
        /// </summary>
        public static Action ChangeOCRLanguage;

        #region 属性

        /// <summary>
        /// 新热键
        /// </summary>
        private string _newHotKey = ScreenshotOCRCommon.Heplers.JsonHepler.GetJsonValue().FirstOrDefault(q => q.Key == "HotKey").Value.ToString();
        /// <summary>
        /// Combination being edited for the screenshot hotkey, starting from the saved "HotKey"
        /// value. Keyboard_KeyDown extends it, and ChangeHotKey either saves it or puts it back to
        /// OldHotKey. Setting an equal value raises no change notification.
        /// </summary>
        public string NewHotKey
        {
            get { return _newHotKey; }
            set
            {
                if (_newHotKey != value)
                {
                    _newHotKey = value;
                    RaisePropertyChanged("NewHotKey");
                }
            }
        }
        /// <summary>
        /// 新批量识别热键
        /// </summary>
        private string _newBatchHotKey = ScreenshotOCRCommon.Heplers.JsonHepler.GetJsonValue().FirstOrDefault(q => q.Key == "BatchIdentification").Value.ToString();
        /// <summary>
        /// Batch counterpart of NewHotKey: it starts from the saved "BatchIdentification" value and
        /// goes back to OldBatchHotKey when an edit is rejected.
        /// </summary>
        public string NewBatchHotKey
        {
            get { return _newBatchHotKey; }
            set
            {
                if (_newBatchHotKey != value)
                {
                    _newBatchHotKey = value;
                    RaisePropertyChanged("NewBatchHotKey");
                }
            }
        }
        /// <summary>
        /// 图片搜索
        /// </summary>
        private string _newImportImageHotKey = ScreenshotOCRCommon.Heplers.JsonHepler.GetJsonValue().FirstOrDefault(q => q.Key == "ImportPicture").Value.ToString();

        /// <summary>
        /// Image import counterpart of NewHotKey: it starts from the saved "ImportPicture" value
        /// and goes back to OldImportImageHotKey when an edit is rejected.
        /// </summary>
        public string NewImportImageHotKey
        {
            get { return _newImportImageHotKey; }
            set
            {
                if (_newImportImageHotKey != value)
                {
                    _newImportImageHotKey = value;
                    RaisePropertyChanged("NewImportImageHotKey");
                }
            }
        }

        private List<string> st = new List<string>();
        /// <summary>
        /// Boolean options are read once, when the instance is built, with Convert.ToBoolean. That
        /// accepts the "True" and "False" text which the click handlers below save with
        /// bool.ToString().
        /// </summary>
        private bool _isTranslate = Convert.ToBoolean(ScreenshotOCRCommon.Heplers.JsonHepler.GetJsonValue().FirstOrDefault(q => q.Key == "IsTranslate").Value);
        public bool IsTranslate
        {
            get { return _isTranslate; }
            set
            {
                if (_isTranslate != value)
                {
                    _isTranslate = value;
                    RaisePropertyChanged("IsTranslate");
                }
            }
        }
        private bool _isCopyTrResults = Convert.ToBoolean(ScreenshotOCRCommon.Heplers.JsonHepler.GetJsonValue().FirstOrDefault(q => q.Key == "CopyTrResults").Value);
        public bool IsCopyTrResults
        {
            get { return _isCopyTrResults; }
            set
            {
                if (_isCopyTrResults != value)
                {
                    _isCopyTrResults = value;
                    RaisePropertyChanged("IsCopyTrResults");
                }
            }
        }
        /// <summary>
        /// The click handlers keep IsHideForm and IsTranslate from both ending up true: turning
        /// either one on through its handler turns the other off and saves that as well.
        /// </summary>
        private bool _isHideForm = Convert.ToBoolean(ScreenshotOCRCommon.Heplers.JsonHepler.GetJsonValue().FirstOrDefault(q => q.Key == "HideForm").Value);
        public bool IsHideForm
        {
            get { return _isHideForm; }
            set
            {
                if (_isHideForm != value)
                {
                    _isHideForm = value;
                    RaisePropertyChanged("IsHideForm");
                }
            }
        }
        private bool _isHideMainWin = Convert.ToBoolean(ScreenshotOCRCommon.Heplers.JsonHepler.GetJsonValue().FirstOrDefault(q => q.Key == "HideMainWin").Value);
        public bool IsHideMainWin
        {
            get { return _isHideMainWin; }
            set
            {
                if (_isHideMainWin != value)
                {
                    _isHideMainWin = value;
                    RaisePropertyChanged("IsHideMainWin");
                }
            }
        }
        public bool HotKeyIsFocus
        {
            get { return _hotKeyIsFocus; }
            set
            {
                if (_hotKeyIsFocus != value)
                {
                    _hotKeyIsFocus = value;
                    RaisePropertyChanged("HotKeyIsFocus");
                }
            }
        }
        public bool BatchhotKeyIsFocus
        {
            get { return _batchhotKeyIsFocus; }
            set
            {
                if (_batchhotKeyIsFocus != value)
                {
                    _batchhotKeyIsFocus = value;
                    RaisePropertyChanged("BatchhotKeyIsFocus");
                }
            }
        }
        public bool ImportImagehotKeyIsFocus
        {
            get { return _importImagehotKeyIsFocus; }
            set
            {
                if (_importImagehotKeyIsFocus != value)
                {
                    _importImagehotKeyIsFocus = value;
                    RaisePropertyChanged("ImportImagehotKeyIsFocus");
                }
            }
        }
        private bool _isOCRCopy = Convert.ToBoolean(ScreenshotOCRCommon.Heplers.JsonHepler.GetJsonValue().FirstOrDefault(q => q.Key == "CopyResults").Value);
        public bool IsOCRCopy
        {
            get { return _isOCRCopy; }
            set
            {
                if (_isOCRCopy != value)
                {
                    _isOCRCopy = value;
                    RaisePropertyChanged("IsOCRCopy");
                }
            }
        }

        private bool _ispowerBoot = Convert.ToBoolean(ScreenshotOCRCommon.Heplers.JsonHepler.GetJsonValue().FirstOrDefault(q => q.Key == "PowerBoot").Value);
        public bool IsPowerBoot
        {
            get { return _ispowerBoot; }
            set
            {
                if (_ispowerBoot != value)
                {
                    _ispowerBoot = value;
                    RaisePropertyChanged("IsPowerBoot");
                }
            }
        }
        /// <summary>
        /// Defaults to true, so RtnClick sets SetupPageType to Publicsettings unless the view
        /// clears this flag.
        /// </summary>
        private bool _publicRtnIscheck = true;
        public bool PublicRtnIscheck
        {
            get { return _publicRtnIscheck; }
            set
            {
                if (_publicRtnIscheck != value)
                {
                    _publicRtnIscheck = value;
                    RaisePropertyChanged("PublicRtnIscheck");
                }
            }
        }
        private bool _hotKeyRtnIscheck = false;
        public bool HotKeyRtnIscheck
        {
            get { return _hotKeyRtnIscheck; }
            set
            {
                if (_hotKeyRtnIscheck != value)
                {
                    _hotKeyRtnIscheck = value;
                    RaisePropertyChanged("HotKeyRtnIscheck");
                }
            }
        }
        /// <summary>
        /// In this class, SetupPageType is assigned only by RtnClick.
        /// </summary>
        private SetUppage _setupPageType;
        public SetUppage SetupPageType
        {
            get
            {
                return _setupPageType;
            }
            set
            {
                if (_setupPageType != value)
                {
                    _setupPageType = value;
                    RaisePropertyChanged("SetupPageType");
                }
            }
        }
        /// <summary>
        /// Map from flag to display name for OCR languages, taken from CommomData.OCRList by
        /// UpdateConfiguration; OCRSelectItemClickChanged looks the clicked flag up here.
        /// </summary>
        private Dictionary<string, string> _comboBoxOCRList;

        public Dictionary<string, string> ComboBoxOCRList
        {
            get { return _comboBoxOCRList; }
            set
            {
                if (_comboBoxOCRList != value)
                {
                    _comboBoxOCRList = value;
                    RaisePropertyChanged("ComboBoxOCRList");
                }
            }
        }
        /// <summary>
        /// Map from flag to display name for translation languages, taken from CommomData.TrList;
        /// TranslatItemClickChanged looks the clicked flag up here.
        /// </summary>
        private Dictionary<string, string> _comboBoxTranslateList;

        public Dictionary<string, string> ComboBoxTranslateList
        {
            get { return _comboBoxTranslateList; }
            set
            {
                if (_comboBoxTranslateList != value)
                {
                    _comboBoxTranslateList = value;
                    RaisePropertyChanged("ComboBoxTranslateList");
                }
            }
        }
        /// <summary>
        /// Key of the chosen translation language; TrSelectlanguageValue holds its display text
        /// from ComboBoxTranslateList.
        /// </summary>
        private string _selectedTrFlag;

        public string SelectedTrFlag
        {
            get { return _selectedTrFlag; }
            set
            {
                if (_selectedTrFlag != value)
                {
                    _selectedTrFlag = value;
                    RaisePropertyChanged("SelectedTrFlag");
                }
            }
        }
        private bool _isSelectPublic;

        public bool IsSelectPublic
        {
            get { return _isSelectPublic; }
            set
            {
                if (_isSelectPublic != value)
                {
                    _isSelectPublic = value;
                    RaisePropertyChanged("IsSelectPublic");
                }
            }
        }
        private bool _isSelectShortcutkey;

        public bool IsSelectShortcutkey
        {
            get { return _isSelectShortcutkey; }
            set
            {
                if (_isSelectShortcutkey != value)
                {
                    _isSelectShortcutkey = value;
                    RaisePropertyChanged("IsSelectShortcutkey");
                }
            }
        }
        private SetUppage _currentinterface;

        public SetUppage Currentinterface
        {
            get { return _currentinterface; }
            set
            {
                if (_currentinterface != value)
                {
                    _currentinterface = value;
                    RaisePropertyChanged("Currentinterface");
                }
            }
        }
        private string _selectedOCRFlag;

        public string SelectedOCRFlag
        {
            get { return _selectedOCRFlag; }
            set
            {
                if (_selectedOCRFlag != value)
                {
                    _selectedOCRFlag = value;
                    RaisePropertyChanged("SelectedOCRFlag");
                }
            }
        }
        private string _oCRSelectlanguageValue;

        public string OCRSelectlanguageValue
        {
            get { return _oCRSelectlanguageValue; }
            set
            {
                if (_oCRSelectlanguageValue != value)
                {
                    _oCRSelectlanguageValue = value;
                    RaisePropertyChanged("OCRSelectlanguageValue");
                }
            }
        }
        private string _trSelectlanguageValue;

        public string TrSelectlanguageValue
        {
            get { return _trSelectlanguageValue; }
            set
            {
                if (_trSelectlanguageValue != value)
                {
                    _trSelectlanguageValue = value;
                    RaisePropertyChanged("TrSelectlanguageValue");
                }
            }
        }
        private string _currentLanguage;

        public string CurrentLanguage
        {
            get { return _currentLanguage; }
            set
            {
                if (_currentLanguage != value)
                {
                    _currentLanguage = value;
                    RaisePropertyChanged("CurrentLanguage");
                }
            }
        }
        /// <summary>
        /// Status for the screenshot hotkey. 0 means cleared, on a key press or when the page is
        /// left; 1 means the edit was reverted as a duplicate; 2 means saved with no conflict
        /// found; 3 means saved but HotKeyConflict reported a conflict. BatchRecognitionText and
        /// ImportImageText use the same values.
        /// </summary>
        private int _ocrText = 0;

        public int OCRText
        {
            get { return _ocrText; }
            set
            {
                if (_ocrText != value)
                {
                    _ocrText = value;
                    RaisePropertyChanged("OCRText");
                }
            }
        }
        private int _batchRecognitionText = 0;
        public int BatchRecognitionText
        {
            get { return _batchRecognitionText; }
            set
            {
                if (_batchRecognitionText != value)
                {
                    _batchRecognitionText = value;
                    RaisePropertyChanged("BatchRecognitionText");
                }
            }
        }
        private int _ImportImageText = 0;
        public int ImportImageText
        {
            get { return _ImportImageText; }
            set
            {
                if (_ImportImageText != value)
                {
                    _ImportImageText = value;
                    RaisePropertyChanged("ImportImageText");
                }
            }
        }
        #endregion

        #region 构造函数
        /// <summary>
        /// UpdateConfiguration runs before the capture starts. It resolves the saved language keys
        /// to display names and writes those names back to the settings file.
        /// </summary>
        public SetUpVM() 
        {
            UpdateConfiguration();
            //监听
            _keyboard = Capture.Global.KeyboardAsync(true);
            _keyboard.KeyDown += Keyboard_KeyDown;
        }

        /// <summary>
        /// Builds a combination of at most three keys joined by '+'. A key already in the
        /// combination is ignored, and so is any key once three are present; an empty combination
        /// takes the key alone. For example, with NewHotKey "Ctrl", pressing Alt gives "Ctrl+Alt"
        /// and Q then gives "Ctrl+Alt+Q". A further W is dropped because Split returns three parts.
        /// Only the in-memory value changes; saving waits for ChangeHotKey.
        /// </summary>
        private void Keyboard_KeyDown(object sender, WindowsInput.Events.Sources.EventSourceEventArgs<WindowsInput.Events.KeyDown> e)
        {
            if (HotKeyIsFocus)
            {
                // Any key pressed while this box has focus clears the previous status, even when
                // the key itself is then ignored.
                OCRText = 0;
                if (string.IsNullOrEmpty(NewHotKey))
                {
                    NewHotKey = e.Data.Key.ToStr();
                }
                else
                {
                    var strsplit = NewHotKey.Split('+').ToList();
                    // A count above 2 means three parts are already present.
                    if (strsplit.Count > 2 || strsplit.Contains(e.Data.Key.ToStr()))
                    {
                        return;
                    }
                    else
                    {
                        NewHotKey = NewHotKey + "+" + e.Data.Key.ToStr();
                    }
                }
            }
            else if (BatchhotKeyIsFocus)
            {
                BatchRecognitionText = 0;
                if (string.IsNullOrEmpty(NewBatchHotKey))
                {
                    NewBatchHotKey = e.Data.Key.ToStr();
                }
                else
                {
                    var strsplit = NewBatchHotKey.Split('+').ToList();
                    if (strsplit.Count > 2 || strsplit.Contains(e.Data.Key.ToStr()))
                    {
                        return;
                    }
                    else
                    {
                        NewBatchHotKey = NewBatchHotKey + "+" + e.Data.Key.ToStr();
                    }
                }
            }
            else if (ImportImagehotKeyIsFocus)
            {
                ImportImageText = 0;
                if (string.IsNullOrEmpty(NewImportImageHotKey))
                {
                    NewImportImageHotKey = e.Data.Key.ToStr();
                }
                else
                {
                    var strsplit = NewImportImageHotKey.Split('+').ToList();
                    if (strsplit.Count > 2 || strsplit.Contains(e.Data.Key.ToStr()))
                    {
                        return;
                    }
                    else
                    {
                        NewImportImageHotKey = NewImportImageHotKey + "+" + e.Data.Key.ToStr();
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Stops recording keys: the settings window has closed.
        /// </summary>
        public void Dispose()
        {
            _keyboard.KeyDown -= Keyboard_KeyDown;
        }

        /// <summary>
        /// Each command getter in this class returns a new DelegateCommand on every read, wrapping
        /// one private handler.
        /// </summary>
        public DelegateCommand<object> TranslatSelectItemClickCommand
        {
            get
            {
                return new DelegateCommand<object>(TranslatItemClickChanged);
            }
        }

        public DelegateCommand<object> Cb_PowerBoot_ClickCommand
        {
            get
            {
                return new DelegateCommand<object>(Cb_PowerBoot_Click);
            }
        }
        public DelegateCommand<object> Cb_Copy_ClickCommand
        {
            get
            {
                return new DelegateCommand<object>(Cb_Copy_Click);
            }
        }
        public DelegateCommand<object> Cb_IsTranslate_ClickCommand
        {
            get
            {
                return new DelegateCommand<object>(Cb_IsTranslate_Click);
            }
        }
        public DelegateCommand<object> Cb_IsCopyTrResults_ClickCommand
        {
            get
            {
                return new DelegateCommand<object>(Cb_IsCopyTrResults_Click);
            }
        }
        public DelegateCommand<object> Cb_IsHideForm_ClickCommand
        {
            get
            {
                return new DelegateCommand<object>(Cb_IsHideForm_Click);
            }
        }
        public DelegateCommand<object> ExecuteHideMainWin
        {
            get
            {
                return new DelegateCommand<object>(OnHideMainWin);
            }
        }
        /// <summary>
        /// Confirm saves hotkeys through ChangeHotKey. Unlike RtnClick and Close, it leaves the
        /// status values as ChangeHotKey set them, so the view can still show them.
        /// </summary>
        public DelegateCommand ExcuteConfirm
        {
            get
            {
                return new DelegateCommand(OnConfirm);
            }
        }

        /// <summary>
        /// 确认
        /// </summary>
        private void OnConfirm()
        {
            ChangeHotKey();
        }


        /// <summary>
        /// The toggle handlers share one shape. The expected parameter text, here "Hide", flips the
        /// property; any other parameter leaves it as it is. The current value is saved either way.
        /// </summary>
        private void OnHideMainWin(object obj)
        {
            if (obj?.ToString() == "Hide")
            {
                IsHideMainWin = !IsHideMainWin;
            }
            JsonHepler.ChangeJson("HideMainWin", IsHideMainWin.ToString());
            if (IsHideMainWin)
            {
                // The report is sent only when the option ends up on.
                GAHelper.AsynSendGAReport("Setting", "HideMainWindow", "Setting");
            }
        }


        /// <summary>
        /// Same toggle pattern, using the text "CopyTr"; here the report is sent before the value
        /// is saved.
        /// </summary>
        private void Cb_IsCopyTrResults_Click(object obj)
        {
            if (obj?.ToString() == "CopyTr")
            {
                IsCopyTrResults = !IsCopyTrResults;
            }
            if (IsCopyTrResults)
            {
                GAHelper.AsynSendGAReport("Setting", "ResultCopy", "");
            }
            JsonHepler.ChangeJson("CopyTrResults", IsCopyTrResults.ToString());
        }

        /// <summary>
        /// Turning HideForm on also turns IsTranslate off and IsOCRCopy on, and saves both before
        /// saving HideForm itself. Turning it off changes nothing else.
        /// </summary>
        private void Cb_IsHideForm_Click(object obj)
        {
            if (obj?.ToString() == "Hide")
            {
                IsHideForm = !IsHideForm;
            }
            if (IsHideForm)
            {
                GAHelper.AsynSendGAReport("Setting", "HideWindow", "");
                IsTranslate = false;
                IsOCRCopy = true;
                JsonHepler.ChangeJson("IsTranslate", IsTranslate.ToString());
                JsonHepler.ChangeJson("CopyResults", IsOCRCopy.ToString());
            }
            JsonHepler.ChangeJson("HideForm", IsHideForm.ToString());
        }
        /// <summary>
        /// Turning IsTranslate on forces IsHideForm off and saves it, mirroring
        /// Cb_IsHideForm_Click. Turning IsTranslate off leaves IsHideForm alone.
        /// </summary>
        private void Cb_IsTranslate_Click(object obj)
        {
            if (obj?.ToString() == "Tr")
            {
                IsTranslate = !IsTranslate;
            }
            if (IsTranslate)
            {
                GAHelper.AsynSendGAReport("Setting", "AutoTranslation", "");
                IsHideForm = false;
                JsonHepler.ChangeJson("HideForm", IsHideForm.ToString());
            }
            JsonHepler.ChangeJson("IsTranslate", IsTranslate.ToString());


        }
        /// <summary>
        /// Same toggle pattern, using the text "Copy"; the value is saved under "CopyResults".
        /// </summary>
        private void Cb_Copy_Click(object obj)
        {
            if (obj?.ToString() == "Copy")
            {
                IsOCRCopy = !IsOCRCopy;
            }
            if (IsOCRCopy)
            {
                GAHelper.AsynSendGAReport("Setting", "Start", "");
            }
            JsonHepler.ChangeJson("CopyResults", IsOCRCopy.ToString());
        }
        /// <summary>
        /// The setting is saved synchronously, and the shortcut work then runs on the thread pool.
        /// The task reads IsPowerBoot when it runs, not at the moment of the click.
        /// </summary>
        private void Cb_PowerBoot_Click(object obj)
        {
            if (obj?.ToString() == "Boot")
            {
                IsPowerBoot = !IsPowerBoot;
            }
            JsonHepler.ChangeJson("PowerBoot", IsPowerBoot.ToString());
            Task.Run(() =>
            {
                if (IsPowerBoot)
                {
                    GAHelper.AsynSendGAReport("Setting", "AutoOpen", "");
                    // Passes the path of ScreenshotOCR.exe under the application's base directory;
                    // the delete branch passes only the name "ScreenshotOCR".
                    AutomaticallyHeplers.CreateDesktopShortcut(AppDomain.CurrentDomain.BaseDirectory + "ScreenshotOCR.exe");
                }
                else
                {
                    AutomaticallyHeplers.DeleteFileShortcut("ScreenshotOCR");
                }
            });

        }

        /// <summary>
        /// obj is the translation language key and must not be null. A key missing from
        /// ComboBoxTranslateList leaves str null; that null becomes the displayed value and is
        /// saved as TrSelectlanguageValue.
        /// </summary>
        private void TranslatItemClickChanged(object obj)
        {
            string str;
            ComboBoxTranslateList.TryGetValue(obj.ToString(), out str);
            TrSelectlanguageValue = str;
            SelectedTrFlag = obj.ToString();
            GAHelper.AsynSendGAReport("Setting", "TranslationLanguage", SelectedTrFlag);
            JsonHepler.ChangeJson("TranslateSelectlanguage", obj.ToString());
            JsonHepler.ChangeJson("TrSelectlanguageValue", str);

        }

        /// <summary>
        /// OCR菜单栏
        /// </summary>
        public DelegateCommand<object> OCRSelectItemClickCommand
        {
            get
            {
                return new DelegateCommand<object>(OCRSelectItemClickChanged);
            }
        }
        /// <summary>
        /// 快捷设置页面关闭
        /// </summary>
        public DelegateCommand<object> CloseCommand
        {
            get
            {
                return new DelegateCommand<object>(Close);
            }
        }
        /// <summary>
        /// 热键设置页面加载时
        /// </summary>
        public DelegateCommand<object> HotKeyGirdLoadCommand
        {
            get
            {
                return new DelegateCommand<object>(HotKeyGirdLoad);
            }
        }

        public DelegateCommand<object> RtnClickCommand
        {
            get
            {
                return new DelegateCommand<object>(RtnClick);
            }
        }
        /// <summary>
        /// 语言菜单栏
        /// </summary>
        public DelegateCommand<object> MenuChangeLanguageCommand
        {
            get
            {
                return new DelegateCommand<object>(MenuChangeLanguage);
            }
        }
        /// <summary>
        /// 热键设置页面标签加载时
        /// </summary>
        /// <param name="obj"></param>
        private void HotKeyGirdLoad(object obj)
        {
            // Re-reads all three saved combinations as baselines each time the hotkey page loads.
            // The New values are not touched, so an unsaved edit stays and is judged against the
            // fresh baselines.
            OldHotKey = ScreenshotOCRCommon.Heplers.JsonHepler.GetJsonValue().FirstOrDefault(q => q.Key == "HotKey").Value.ToString();
            OldBatchHotKey = ScreenshotOCRCommon.Heplers.JsonHepler.GetJsonValue().FirstOrDefault(q => q.Key == "BatchIdentification").Value.ToString();
            OldImportImageHotKey = ScreenshotOCRCommon.Heplers.JsonHepler.GetJsonValue().FirstOrDefault(q => q.Key == "ImportPicture").Value.ToString();
        }

        /// <summary>
        /// 返回点击时
        /// </summary>
        /// <param name="obj"></param>
        private void RtnClick(object obj)
        {
            // Chooses the page from PublicRtnIscheck, saves any hotkey edits, then clears all
            // three statuses. As a result, no status from that save remains once the page is left.
            if (PublicRtnIscheck)
            {
                this.SetupPageType = SetUppage.Publicsettings;
            }
            else
            {
                this.SetupPageType = SetUppage.Shortcutkeysettings;
            }
            ChangeHotKey();
            OCRText = 0;
            BatchRecognitionText = 0;
            ImportImageText = 0;
        }

        /// <summary>
        /// 修改语言
        /// </summary>
        /// <param name="obj"></param>
        private void MenuChangeLanguage(object obj)
        {
            // Only a LanguageItemInfo parameter has any effect. The order matters: the resource
            // language is switched and the CommomData OCR and translation lists are reloaded
            // first. Only then do Changelanguage fire and UpdateConfiguration run, and
            // UpdateConfiguration binds those lists and looks the saved language keys up in them.
            if (obj is LanguageItemInfo ltemInfo)
            {
                var _languageService = IoC.Get<ILanguageService>();
                Thread.CurrentThread.CurrentUICulture = ltemInfo.Culture;
                _languageService.ChangeLanguage(ltemInfo.Name);
                if (App._taskbar != null)
                {
                    // After the language change, the taskbar menu's resources are reassigned to
                    // the application's current resources.
                    App._taskbar.ContextMenu.Resources = System.Windows.Application.Current.Resources;
                }

                TSCommon.ProductHepler.Instance().ChangedLanguage(ltemInfo.Culture);
                // Takes the display name from Components.LanSer; UpdateConfiguration later copies
                // it into CurrentLanguage.
                ConfigurationInfo.Instance.CurrentLanguage = Components.LanSer.CurrentInfo.DisplayName;
                ResourceDictionaryHelper.InitLanguageResource(Components.LanSer.CurrentInfo.Culture);
                CommomData.OCRList = ScreenshotOCRCommon.Heplers.GetResourceFileHelper.GetOCRLanInfo(Components.LanSer.CurrentInfo.Name);
                CommomData.TrList = ScreenshotOCRCommon.Heplers.GetResourceFileHelper.GetTranslateLanInfo(Components.LanSer.CurrentInfo.Name);
                Changelanguage.Invoke();
                FunctionHepler.SetInfos(Components.LanSer.CurrentInfo.Culture,(string)System.Windows.Application.Current.FindResource("OCR"));
                this.UpdateConfiguration();
                App.CurrentLan = Components.LanSer.CurrentInfo.Name;
                // The language name is saved in upper case.
                JsonHepler.ChangeJson("CurrentLan", App.CurrentLan.ToUpper());
            }
        }

        /// <summary>
        /// 更改热键
        /// </summary>
        private void ChangeHotKey()
        {
            // Duplicate checks run only when at least one combination differs from its baseline.
            // Each new value is compared first with the other hotkeys' saved baselines, then with
            // the other new values. The first match marks the affected hotkeys 1, restores them
            // from their baselines and returns, so nothing is saved in that call. Example: with
            // baselines Ctrl+Q, Ctrl+B and Ctrl+I, changing NewHotKey to Ctrl+B sets OCRText to 1
            // and puts NewHotKey back to Ctrl+Q.
            if (NewHotKey != OldHotKey || NewBatchHotKey != OldBatchHotKey || NewImportImageHotKey != OldImportImageHotKey)
            {
                if (NewHotKey == OldBatchHotKey || NewHotKey == OldImportImageHotKey)
                {
                    OCRText = 1;
                    NewHotKey = OldHotKey;
                    return;
                }
                else if (NewBatchHotKey == OldHotKey || NewBatchHotKey == OldImportImageHotKey)
                {
                    BatchRecognitionText = 1;
                    NewBatchHotKey = OldBatchHotKey;
                    return;
                }
                else if (NewImportImageHotKey == OldBatchHotKey || NewImportImageHotKey == OldHotKey)
                {
                    ImportImageText = 1;
                    NewImportImageHotKey = OldImportImageHotKey;
                    return;
                }
                else if (NewBatchHotKey == NewImportImageHotKey && NewHotKey == NewImportImageHotKey && NewHotKey == NewBatchHotKey)
                {
                    // All three new values are equal, so every hotkey is marked 1 and restored.
                    OCRText = 1;
                    BatchRecognitionText = 1;
                    ImportImageText = 1;
                    NewBatchHotKey = OldBatchHotKey;
                    NewHotKey = OldHotKey;
                    NewImportImageHotKey = OldImportImageHotKey;
                    return;
                }
                else if (NewHotKey == NewBatchHotKey)
                {
                    OCRText = 1;
                    BatchRecognitionText = 1;
                    NewHotKey = OldHotKey;
                    NewBatchHotKey = OldBatchHotKey;
                    return;
                }
                else if (NewHotKey == NewImportImageHotKey)
                {
                    NewHotKey = OldHotKey;
                    OCRText = 1;
                    ImportImageText = 1;
                    NewImportImageHotKey = OldImportImageHotKey;
                    return;
                }
                else if (NewBatchHotKey == NewImportImageHotKey)
                {
                    BatchRecognitionText = 1;
                    ImportImageText = 1;
                    NewImportImageHotKey = OldImportImageHotKey;
                    NewBatchHotKey = OldBatchHotKey;
                    return;
                }

            }
            // Each hotkey is saved separately. A save needs a changed, non-empty value and a
            // loaded baseline; an empty new value is neither saved nor reverted. The steps run in
            // this order: ConfigurationInfo, a Messenger message with the (new, old) pair under
            // "HotKeyCallBack", the settings file, the ChangeHotkey event, and finally the
            // baseline moves to the new value. Example: baseline Ctrl+Q and NewHotKey Ctrl+W with
            // no duplicates gives one save, OldHotKey becomes Ctrl+W, and OCRText becomes 2 or 3.
            if (NewHotKey != OldHotKey && !string.IsNullOrEmpty(NewHotKey) && OldHotKey != null)
            {
                ConfigurationInfo.Instance.HotKey = NewHotKey;
                // Sent before OldHotKey is updated, so the message still carries the previous
                // combination.
                Messenger.Default.Send<(string, string)>((NewHotKey, OldHotKey), "HotKeyCallBack");
                Logger.Info($"Listener_Triggered=====ChangeHotKeyEnd");
                JsonHepler.ChangeJson("HotKey", NewHotKey);
                ChangeHotkey(ConfigurationInfo.Instance.HotKey);
                GAHelper.AsynSendGAReport("Setting", "ChangeButton", NewHotKey);
                OldHotKey = NewHotKey;
                // The conflict check runs after the save, so a combination reported as a conflict
                // (status 3) is still stored and published.
                if (HotKeyConflict(NewHotKey))
                {
                    OCRText = 3;
                }
                else
                {
                    OCRText = 2;
                }
            }
            // Same steps for the batch hotkey, using the "BatchHotKeyCallBack" token and the
            // "BatchIdentification" setting.
            if (NewBatchHotKey != OldBatchHotKey && !string.IsNullOrEmpty(NewBatchHotKey) && OldBatchHotKey != null)
            {
                ConfigurationInfo.Instance.BatchHotKey = NewBatchHotKey;
                Messenger.Default.Send<(string, string)>((NewBatchHotKey, OldBatchHotKey), "BatchHotKeyCallBack");
                Logger.Info($"Listener_Triggered=====ChangeHotKeyEnd");
                JsonHepler.ChangeJson("BatchIdentification", NewBatchHotKey);
                ChangeHotkey(ConfigurationInfo.Instance.BatchHotKey);
                GAHelper.AsynSendGAReport("Setting", "ChangeButton_Batch", NewBatchHotKey);
                OldBatchHotKey = NewBatchHotKey;
                if (HotKeyConflict(NewBatchHotKey))
                {
                    BatchRecognitionText = 3;
                }
                else
                {
                    BatchRecognitionText = 2;
                }
            }
            // Same steps for the image import hotkey, using the "ImportImageHotKeyCallBack" token
            // and the "ImportPicture" setting.
            if (NewImportImageHotKey != OldImportImageHotKey && !string.IsNullOrEmpty(NewImportImageHotKey) && OldImportImageHotKey != null)
            {
                ConfigurationInfo.Instance.ImportPictureHotKey = NewImportImageHotKey;
                Messenger.Default.Send<(string, string)>((NewImportImageHotKey, OldImportImageHotKey), "ImportImageHotKeyCallBack");
                Logger.Info($"Listener_Triggered=====ChangeHotKeyEnd");
                JsonHepler.ChangeJson("ImportPicture", NewImportImageHotKey);
                ChangeHotkey(ConfigurationInfo.Instance.ImportPictureHotKey);
                GAHelper.AsynSendGAReport("Setting", "ChangeButton_Improt", NewImportImageHotKey);
                OldImportImageHotKey = NewImportImageHotKey;
                if (HotKeyConflict(NewImportImageHotKey))
                {
                    ImportImageText = 3;
                }
                else
                {
                    ImportImageText = 2;
                }
            }
        }
        /// <summary>
        /// 快捷设置页面关闭
        /// </summary>
        /// <param name="obj"></param>
        private void Close(object obj)
        {

            // Saves pending edits, then clears all three statuses; unlike RtnClick, it leaves
            // SetupPageType unchanged.
            ChangeHotKey();
            OCRText = 0;
            BatchRecognitionText = 0;
            ImportImageText = 0;
        }
        /// <summary>
        /// OCR菜单栏
        /// </summary>
        /// <param name="obj"></param>
        private void OCRSelectItemClickChanged(object obj)
        {
            // Same lookup as TranslatItemClickChanged, but for OCR languages. It also saves
            // "isChangeLan" as "True" and then calls ChangeOCRLanguage if a handler is set.
            string str;
            ComboBoxOCRList.TryGetValue(obj.ToString(), out str);
            OCRSelectlanguageValue = str;
            SelectedOCRFlag = obj.ToString();
            GAHelper.AsynSendGAReport("Setting", "OCRLanguage", SelectedOCRFlag);
            JsonHepler.ChangeJson("OCRSelectlanguage", SelectedOCRFlag);
            JsonHepler.ChangeJson("OCRSelectlanguageValue", this.OCRSelectlanguageValue);
            JsonHepler.ChangeJson("isChangeLan", true.ToString());
            ChangeOCRLanguage?.Invoke();
        }

        /// <summary>
        /// 更新默认配置
        /// </summary>
        private void UpdateConfiguration()
        {
            // Both combo lists are the CommomData dictionaries themselves, so ComboBoxOCRList and
            // CommomData.OCRList see the same entries. Each saved language key is looked up in the
            // current list and its display text is written back. After a language change, the
            // stored display values therefore follow the new list.
            ComboBoxOCRList = CommomData.OCRList;
            ComboBoxTranslateList = CommomData.TrList;
            this.CurrentLanguage = ConfigurationInfo.Instance.CurrentLanguage;
            this.SelectedTrFlag = ScreenshotOCRCommon.Heplers.JsonHepler.GetJsonValue().FirstOrDefault(q => q.Key == "TranslateSelectlanguage").Value.ToString();
            string trValue = null;
            CommomData.TrList.TryGetValue(SelectedTrFlag, out trValue);
            this.TrSelectlanguageValue = trValue;
            JsonHepler.ChangeJson("TrSelectlanguageValue", this.TrSelectlanguageValue);
            this.SelectedOCRFlag = ScreenshotOCRCommon.Heplers.JsonHepler.GetJsonValue().FirstOrDefault(q => q.Key == "OCRSelectlanguage").Value.ToString();
            string ocrValue = null;
            // A key missing from the list leaves ocrValue null, and that null is saved.
            ComboBoxOCRList.TryGetValue(SelectedOCRFlag, out ocrValue);
            this.OCRSelectlanguageValue = ocrValue;
            JsonHepler.ChangeJson("OCRSelectlanguageValue", this.OCRSelectlanguageValue);
        }

        /// <summary>
        /// 检测快捷键冲突
        /// </summary>
        /// <returns>true时为冲突值，false时为正常</returns>
        public bool HotKeyConflict(string hotkey)
        {
            // Returns true only when HotKeyHepler.CheckHotkeys returns false for the parsed
            // combination. Every other path returns false: an empty string, more than three parts,
            // a key order not handled below, or any exception. The window passed is the open
            // window whose DataContext is this instance, or null when none matches.
            try
            {
                // The report is sent before the empty check, so it goes out on every call.
                GAHelper.AsynSendGAReport("Setting", "DetectIcon", "");
                var currentWindow = System.Windows.Application.Current.Windows.Cast<Window>().ToList().FirstOrDefault(win => win.DataContext == this);
                if (string.IsNullOrEmpty(hotkey))
                    return false;
                //快捷键系统占用检查
                string[] hotkeyParts = hotkey.Split('+');
                // For a single key, an entry of DictionaryHepler.SystemKeys is not checked at all;
                // any other key is checked with no modifiers.
                if (hotkeyParts.Length == 1)
                {
                    if(DictionaryHepler.SystemKeys.ContainsKey(hotkeyParts[0]))
                        return false;
                    else
                    {
                        System.Windows.Input.Key key = DictionaryHepler.StrToKeyEnum(hotkeyParts[0]);
                        if (HotKeyHepler.CheckHotkeys(currentWindow, ScreenshotOCRCommon.Enum.HotkeyModifiers.None, key, 200))
                            return false;
                        else
                            return true;
                    }
                    
                }
                else if (hotkeyParts.Length == 2)
                {
                    var isFirstSys = DictionaryHepler.SystemKeys.ContainsKey(hotkeyParts[0]);
                    var isSecondSys = DictionaryHepler.SystemKeys.ContainsKey(hotkeyParts[1]);
                    // Two parts are checked only as a SystemKeys entry followed by a key that is
                    // not one. When both or neither are SystemKeys entries, or the order is
                    // reversed, the method returns false without checking.
                    if (isFirstSys && !isSecondSys)
                    {
                        var modifiers = DictionaryHepler.StrToModifiersEnum(hotkeyParts[0]);
                        var key = DictionaryHepler.StrToKeyEnum(hotkeyParts[1]);
                        if (HotKeyHepler.CheckHotkeys(currentWindow, modifiers, key, 200))
                        {
                            return false;
                        }
                        else
                            return true;
                    }
                    else
                        return false;
                }
                else if (hotkeyParts.Length == 3)
                {
                    var isFirstSys = DictionaryHepler.SystemKeys.ContainsKey(hotkeyParts[0]);
                    var isSecondSys = DictionaryHepler.SystemKeys.ContainsKey(hotkeyParts[1]);
                    var isThirdSys = DictionaryHepler.SystemKeys.ContainsKey(hotkeyParts[2]);
                    // Three parts need two SystemKeys entries followed by one other key. The two
                    // modifiers are combined with a bitwise OR, so a combination such as
                    // Ctrl+Alt+Q is checked as one modifier set plus the last key.
                    if (isFirstSys && isSecondSys && !isThirdSys)
                    {
                        var modifiers = DictionaryHepler.StrToModifiersEnum(hotkeyParts[0]);
                        var secondModifiers = DictionaryHepler.StrToModifiersEnum(hotkeyParts[1]);
                        var key = DictionaryHepler.StrToKeyEnum(hotkeyParts[2]);
                        if (HotKeyHepler.CheckHotkeys(currentWindow, modifiers | secondModifiers, key, 200))
                        {
                            return false;
                        }
                        else
                            return true;
                    }
                    else
                        return false;
                }


                return false;
            }
            catch
            {
                // Any exception thrown while parsing or checking counts as no conflict.
                return false;
            }
        }
    }
}
