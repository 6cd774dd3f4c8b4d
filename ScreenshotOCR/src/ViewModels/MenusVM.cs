/*
 * Supplies the menu's text. Each hotkey item reads as a localized caption followed by its key in
 * parentheses, and the login item switches between two captions. Instance builds one shared object
 * lazily under a lock, while the public constructor attaches handlers to SetUpVM's static hotkey
 * and language events. Captions are first built in field initializers from Components.LanSer and
 * the stored JSON values. They are rebuilt from the stored values on a language change, and from
 * the given key on a hotkey change. OnOpenMainWin reads HideMainWin to choose between opening the
 * main window and starting a screenshot.
 */
using AppService.Component;
using AppService.VVM;
using ScreenshotOCR.Heplers;
using ScreenshotOCR.Model;
using ScreenshotOCRCommon.Heplers;
using System;
using System.Linq;
using TS.MvvmLight.Command;
using HotKey = ScreenshotOCRCommon.Heplers.HotKey;

namespace ScreenshotOCR.ViewModels
{
    public class MenusVM : ViewModelBase
    {
        private static MenusVM _instance;
        private static object _lockObj = new object();
        #region singleton method block
        /// <summary>
        /// Double-checked locking: the outer null check skips the lock once the instance exists,
        /// and the inner check stops two threads that both saw null from each creating an instance.
        /// </summary>
        public static MenusVM Instance
        {
            get
            {
                if (_instance == null)
                {
                    lock (_lockObj)
                    {
                        if (_instance == null)
                        {
                            _instance = new MenusVM();
                        }
                    }
                }
                return _instance;

            }
        }
        #endregion

        /// <summary>
        /// Starts true, and nothing in this class changes it.
        /// </summary>
        private bool _isNoOpenFileShow = true;
        public bool IsNoOpenFileShow
        {
            get { return _isNoOpenFileShow; }
            set
            {
                if (_isNoOpenFileShow != value)
                {
                    _isNoOpenFileShow = value;
                    RaisePropertyChanged("IsNoOpenFileShow");
                }
            }
        }

        /// <summary>
        /// If the stored HotKey were Alt+A, this text would be the localized
        /// "Screenshot__Recognize" caption followed by "(Alt+A)".
        /// </summary>
        private string _newHotKey = Components.LanSer.GetString("Screenshot__Recognize") + "(" + JsonHepler.GetJsonValue().FirstOrDefault(q => q.Key == "HotKey").Value.ToString() + ")";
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
        private string _newBatchRecognitionHotKey = Components.LanSer.GetString("Batch_OCR") + "(" + JsonHepler.GetJsonValue().FirstOrDefault(q => q.Key == "BatchIdentification").Value.ToString() + ")";
        public string NewBatchRecognitionHotKey
        {
            get { return _newBatchRecognitionHotKey; }
            set
            {
                if (_newBatchRecognitionHotKey != value)
                {
                    _newBatchRecognitionHotKey = value;
                    RaisePropertyChanged("NewBatchRecognitionHotKey");
                }
            }
        }
        private string _newimportImageHotKey =Components.LanSer.GetString("Import_images") + "(" + JsonHepler.GetJsonValue().FirstOrDefault(q => q.Key == "ImportPicture").Value.ToString() + ")";
        public string NewImportImageHotKey
        {
            get { return _newimportImageHotKey; }
            set
            {
                if (_newimportImageHotKey != value)
                {
                    _newimportImageHotKey = value;
                    RaisePropertyChanged("NewImportImageHotKey");
                }
            }
        }

        public MenusVM()
        {
            SetUpVM.ChangeHotkey += SetUpVM_ChangeHotkey;
            SetUpVM.Changelanguage += SetUpVM_Changelanguage;
        }

        /// <summary>
        /// The login caption uses _islogon, which SetLoginText records, so a language switch keeps
        /// the logged-in or logged-out state and only changes its wording.
        /// </summary>
        private void SetUpVM_Changelanguage()
        {
            NewHotKey = Components.LanSer.GetString("Screenshot__Recognize") + "(" + JsonHepler.GetJsonValue().FirstOrDefault(q => q.Key == "HotKey").Value.ToString() + ")";
            NewBatchRecognitionHotKey = Components.LanSer.GetString("Batch_OCR") + "(" + JsonHepler.GetJsonValue().FirstOrDefault(q => q.Key == "BatchIdentification").Value.ToString() + ")";
            NewImportImageHotKey = Components.LanSer.GetString("Import_images") + "(" + JsonHepler.GetJsonValue().FirstOrDefault(q => q.Key == "ImportPicture").Value.ToString() + ")";
            if (_islogon)
            {
                LoginText = Components.LanSer.GetString("My_Account");
            }
            else
            {
                LoginText = Components.LanSer.GetString("Login");
            }
        }

        /// <summary>
        /// The key is compared with the batch, screenshot and import-picture hotkeys in that order,
        /// and only the first match is updated. A key matching none leaves every caption unchanged.
        /// </summary>
        private void SetUpVM_ChangeHotkey(string hotkey)
        {
            if (hotkey == ConfigurationInfo.Instance.BatchHotKey)
            {
                NewBatchRecognitionHotKey = Components.LanSer.GetString("Batch_OCR") + "(" + hotkey + ")";
            }
            else if (hotkey == ConfigurationInfo.Instance.HotKey)
            {
                NewHotKey = Components.LanSer.GetString("Screenshot__Recognize") + "(" + hotkey + ")";
            }
            else if (hotkey == ConfigurationInfo.Instance.ImportPictureHotKey)
            {
                NewImportImageHotKey = Components.LanSer.GetString("Import_images") + "(" + hotkey + ")";
            }
        }
        /// <summary>
        /// No code in this class sets IsRegister.
        /// </summary>
        private bool _isRegister;
        public bool IsRegister
        {
            get { return _isRegister; }
            set
            {
                if (_isRegister != value)
                {
                    _isRegister = value;
                    RaisePropertyChanged("IsRegister");
                }
            }
        }
        private string _loginText = Components.LanSer.GetString("Login");
        public string LoginText
        {
            get { return _loginText; }
            set
            {
                // Unlike the other properties, this setter has no equality guard and raises
                // PropertyChanged on every assignment, even when the value is the same.
                _loginText = value;
                RaisePropertyChanged("LoginText");
            }
        }

        private bool _islogon;
        /// <summary>
        /// The state is stored so that later language changes pick the matching caption.
        /// </summary>
        public void SetLoginText(bool isLogin)
        {
            _islogon = isLogin;
            if (isLogin)
            {
                LoginText = Components.LanSer.GetString("My_Account");
            }
            else
            {
                LoginText = Components.LanSer.GetString("Login");
            }
        }

        /// <summary>
        /// 打开主窗体
        /// </summary>
        public DelegateCommand ExecuteMainWin
        {
            get
            {
                return new DelegateCommand(OnOpenMainWin);
            }
        }
        /// <summary>
        /// 打开主窗体方法
        /// </summary>
        private void OnOpenMainWin()
        {
            // The setting is read again on every call, so a change saved by the main window's hide
            // command takes effect on the next click.
            var isHide = Convert.ToBoolean(JsonHepler.GetJsonValue().FirstOrDefault(q => q.Key == "HideMainWin").Value);
            if (!isHide) MainWinHelper.OpenMainWin();
            // Exactly one branch runs: the main window opens when it is not hidden, and a
            // screenshot capture starts otherwise.
            if (isHide) App.ScreenShotFunction();
        }
    }
}
