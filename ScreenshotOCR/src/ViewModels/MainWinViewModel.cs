/*
 * Backs the main window. It exposes the two hotkey labels and the hide-main-window setting, all
 * read from JsonHepler's stored values, and turns the window's commands into actions: opening
 * batch OCR, starting a screenshot capture, toggling and saving the hide setting, and handing the
 * window close to MainWinHelper. The labels stay current through handlers attached to SetUpVM's
 * static Changelanguage and ChangeHotkey events in the constructor. The field initializers read
 * the stored hotkeys before the constructor body runs.
 */
using ScreenshotOCR.Enum;
using ScreenshotOCR.Heplers;
using ScreenshotOCR.Model;
using ScreenshotOCRCommon.Heplers;
using System;
using System.ComponentModel;
using System.Linq;
using TS.MvvmLight;
using TS.MvvmLight.Command;
using HotKey = ScreenshotOCRCommon.Heplers.HotKey;

namespace ScreenshotOCR.ViewModels
{
    public class MainWinViewModel : ViewModelBase
    {
        /// <summary>
        /// Static and shared by every instance; this class only sets it to true, when batch
        /// recognition is opened from the main window.
        /// </summary>
        public static bool isMainOpen = false;
        public MainWinViewModel()
        {
            // OnHideMainWin stores the flag as bool.ToString(), so the stored value "True"
            // converts back to true here.
            IsHideMainWin = Convert.ToBoolean(JsonHepler.GetJsonValue().FirstOrDefault(q => q.Key == "HideMainWin").Value);
            SetUpVM.Changelanguage += SetUpVM_Changelanguage;
            SetUpVM.ChangeHotkey += SetUpVM_ChangeHotkey;
        }

        /// <summary>
        /// The incoming key is matched against the current ConfigurationInfo values to choose a
        /// label. A key equal to neither changes nothing, and if both configured keys were equal
        /// only the batch label would update.
        /// </summary>
        private void SetUpVM_ChangeHotkey(string hotkey)
        {
            if (hotkey == ConfigurationInfo.Instance.BatchHotKey)
            {
                NewBatchRecognitionHotKey = hotkey;
            }
            else if (hotkey == ConfigurationInfo.Instance.HotKey)
            {
                NewHotKey = hotkey;
            }
        }

        /// <summary>
        /// Both labels are reloaded from the stored JSON values rather than from ConfigurationInfo.
        /// </summary>
        private void SetUpVM_Changelanguage()
        {
            NewHotKey = JsonHepler.GetJsonValue().FirstOrDefault(q => q.Key == "HotKey").Value.ToString();
            NewBatchRecognitionHotKey = JsonHepler.GetJsonValue().FirstOrDefault(q => q.Key == "BatchIdentification").Value.ToString();
        }

        private string _newHotKey= JsonHepler.GetJsonValue().FirstOrDefault(q => q.Key == "HotKey").Value.ToString();
        /// <summary>
        /// 截图识别热键
        /// </summary>
        public string NewHotKey
        {
            get { return _newHotKey; }
            set
            {
                // The equality guard raises PropertyChanged only when the text actually changes.
                // The same pattern is used by the other properties here.
                if (_newHotKey != value)
                {
                    _newHotKey = value;
                    RaisePropertyChanged("NewHotKey");
                }
            }
        }
        private string _newBatchRecognitionHotKey = JsonHepler.GetJsonValue().FirstOrDefault(q => q.Key == "BatchIdentification").Value.ToString();
        /// <summary>
        /// 批量识别热键
        /// </summary>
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
        private bool _isHideMainWin;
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

        /// <summary>
        /// 窗体关闭时执行
        /// </summary>
        public DelegateCommand<CancelEventArgs> ExecuteWindowClosed
        {
            // Each read of this property builds a new command instance, and so do the
            // expression-bodied commands below.
            get { return new DelegateCommand<CancelEventArgs>(OnWindowClosed); }
        }

        /// <summary>
        /// 截图识别
        /// </summary>
        public DelegateCommand ExecuteScreenshotRecognition => new DelegateCommand(OnScreenshotRecognition);

        /// <summary>
        /// 批量识别
        /// </summary>
        public DelegateCommand ExecuteBatchRecognition => new DelegateCommand(OnBatchRecognition);

        /// <summary>
        /// 隐藏主程序
        /// </summary>
        public DelegateCommand<object> ExecuteHideMainWin => new DelegateCommand<object>(OnHideMainWin);
        /// <summary>
        /// 隐藏主程序方法
        /// </summary>
        /// <param name="obj"></param>
        private void OnHideMainWin(object obj)
        {
            // Only the parameter "Hide" flips the flag. Any other value, including null through
            // the ?. operator, leaves the flag as it is, but the current value is still saved
            // below.
            if (obj?.ToString() == "Hide")
            {
                IsHideMainWin = !IsHideMainWin;
            }
            JsonHepler.ChangeJson("HideMainWin", IsHideMainWin.ToString());
            // The report is sent only when the window becomes hidden, not when it is shown again.
            if (IsHideMainWin)
            {
                GAHelper.AsynSendGAReport("Setting", "HideMainWindow", "Main");
            }
        }

        /// <summary>
        /// 批量识别
        /// </summary>
        private void OnBatchRecognition()
        {
            // The shared flag is set before the batch view opens.
            isMainOpen = true;
            GAHelper.AsynSendGAReport("BatchOCR", "Batch", "Main");
            MenuCommands.OpenBatchOCR();
        }

        /// <summary>
        /// 截图识别
        /// </summary>
        private void OnScreenshotRecognition()
        {
            // The main window is minimized before the capture starts. The report category then
            // depends on whether the batch OCR view is already open.
            MainWinHelper.MinMainWin();
            App.ScreenShotFunction();
            if (BatchOCRVM.Instance.isViewOpen)
            {
                GAHelper.AsynSendGAReport("BatchOCR", "ScreenStart", "Main");
            }
            else
            {
                GAHelper.AsynSendGAReport("ScreenShotOCR", "ScreenStart", "Main");
            }
        }

        /// <summary>
        /// 窗体关闭调用方法
        /// </summary>
        /// <param name="obj"></param>
        private void OnWindowClosed(CancelEventArgs obj)
        {
            // The CancelEventArgs is not used, so Cancel is left as the caller set it.
            MainWinHelper.Closed();
        }
    }
}
