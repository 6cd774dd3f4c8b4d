/*
 * Holds main-window state that pages share through a singleton: the UI language, the last OCR text
 * and state, and flags for pinning, login and purchase display. Its commands toggle and save the
 * pinned flag, start recognition from a screenshot in the saved OCR language, pass login and
 * register clicks on to CommonAction, and, when the frame loads, give that frame to the navigation
 * service and open the home page. HomePageVM reads CurrentLanguage, OCRResText and OCRState from
 * Instance when it is built.
 */
using ScreenshotOCRCommon.Controls;
using ScreenshotOCRCommon.Enum;
using ScreenshotOCRCommon.Heplers;
using System;
using System.Windows;
using System.Windows.Controls;
using TS.MvvmLight.Command;

namespace ScreenshotOCRCommon.ViewModels
{
    public class MainWindowVM : VMBase
    {
        #region "个人实例"
        private static MainWindowVM _instance;
        private static object _lockObj = new object();

        /// <summary>
        /// Double-checked lock: the outer null test skips locking once built, and the inner test
        /// stops two racing threads from each creating an instance. The constructor is public, so
        /// instances made directly do not share this state.
        /// </summary>
        public static MainWindowVM Instance
        {
            get
            {
                if (_instance == null)
                {
                    lock (_lockObj)
                    {
                        if (_instance == null)
                        {
                            _instance = new MainWindowVM();
                        }
                    }
                }

                return _instance;
            }
        }


        #endregion
        #region "变量属性"

        protected bool _isHaveTitlebar;
        /// <summary>
        /// Seed value that each new HomePageVM copies as its starting OCR text.
        /// </summary>
        protected string _oCRResText;
        /// <summary>
        /// UI language key that HomePageVM passes to GetResourceFileHelper to build its language
        /// lists.
        /// </summary>
        private string _currentLanguage;
        /// <summary>
        /// Seed state that each new HomePageVM copies; it starts at Start.
        /// </summary>
        private OCRState _ocrState = OCRState.Start;
        public bool IsHaveTitlebar
        {
            get { return _isHaveTitlebar; }
            set
            {
                if (_isHaveTitlebar != value)
                {
                    _isHaveTitlebar = value;
                    this.RaisePropertyChanged("IsHaveTitlebar");
                }
            }
        }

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
        /// Read from the IsFix setting when the instance is built; Convert.ToBoolean throws for
        /// text other than true or false, which makes building the singleton fail.
        /// </summary>
        protected bool _isFix =  Convert.ToBoolean(JsonHepler.GetJsonValue("IsFix").ToString());

        public bool IsFix
        {
            get
            {
                return _isFix;
            }

            set
            {
                if (_isFix != value)
                {
                    _isFix = value;
                    this.RaisePropertyChanged("IsFix");
                }
            }
        }
        /// <summary>
        /// Starts true; SetloginShow is the shown way to turn it off.
        /// </summary>
        private bool _isLogOn = true;

        public bool IsLogOn
        {
            get { return _isLogOn; }
            set
            {
                if (_isLogOn != value)
                {
                    _isLogOn = value;

                    this.RaisePropertyChanged("IsLogOn");

                }
            }
        }
        private bool _isBuy = true;

        public bool IsBuy
        {
            get { return _isBuy; }
            set
            {
                if (_isBuy != value)
                {
                    _isBuy = value;
                    this.RaisePropertyChanged("IsBuy");

                }
            }
        }

        /// <summary>
        /// A plain field rather than a property: changing it raises no PropertyChanged, so bindings
        /// do not update.
        /// </summary>
        public bool IsClose = true;

     
        public string CurrentLanguage
        {
            get
            {
                return _currentLanguage;
            }

            set
            {
                if (_currentLanguage != value)
                {
                    _currentLanguage = value;
                    this.RaisePropertyChanged("CurrentLanguage");
                }
            }
        }
        #endregion

        public DelegateCommand<object> ExecuteFrameLoaded
        {
            get { return new DelegateCommand<object>(OnFrameLoaded); }
        }

        public DelegateCommand<object> ClickFixbtnCommand
        {
            get { return new DelegateCommand<object>(ClickFixbtn); }
        }

        public DelegateCommand<object> ClickBuybtnCommand
        {
            get { return new DelegateCommand<object>(ClickBuybtn); }
        }

        public DelegateCommand<object> ClickLoginbtnCommand
        {
            get { return new DelegateCommand<object>(ClickLoginbtn); }
        }

        private void ClickLoginbtn(object obj)
        {
            CommonAction.ClickLogonbtn();
        }

        private void ClickBuybtn(object obj)
        {
            CommonAction.ClickRegisterbtn();
        }

        public DelegateCommand<object> ScreenShotCommand
        {
            get { return new DelegateCommand<object>(ScreenShot); }
        }
        /// <summary>
        /// Toggles first, then logs Lock or Unlock by the new value and saves it as "True" or
        /// "False" so the next start reads it back.
        /// </summary>
        private void ClickFixbtn(object para)
        {
            IsFix = !IsFix;
            if (IsFix)
            {
                CommonAction.OnGACollect("Main", "Lock", "");
            }
            else
            {
                CommonAction.OnGACollect("Main", "Unlock", "");
            }
            JsonHepler.ChangeJson("IsFix", _isFix.ToString());
        }
        private  void ScreenShot(object para)
        {
            // The saved OCR key also serves as the culture name; unlike HomePageVM, "en1" is not
            // mapped to "en" here.
            string key = JsonHepler.GetJsonValue("OCRSelectlanguage").ToString();
            var currntLan = new System.Globalization.CultureInfo(key);
            FunctionHepler.MainDoRecognition(key, FunctionHepler.ScreenShotimgPath, currntLan, "截图", Application.Current.MainWindow, true);
        }
        /// <summary>
        /// The frame has to be set on the navigation service before NavigateTo, which navigates in
        /// it; an exception here is logged, not rethrown.
        /// </summary>
        private void OnFrameLoaded(object frame)
        {
            OCRLogHelper.WriteLog("MainWindowVM OnFrameLoaded.");
            try
            {
                OCRLogHelper.WriteLog("Navigate To HomePage.");
                Navigate.Frame = frame as Frame;
                Navigate.NavigateTo(PageToken.HomePage);
            }
            catch (Exception ex)
            { OCRLogHelper.WriteLog(" OnFrameLoaded ===========> " + ex.Message + ex); }
        }

        public MainWindowVM()
        {
          
        }

        public void SetloginShow()
        {
            IsLogOn = false;
        } 
    }

}
