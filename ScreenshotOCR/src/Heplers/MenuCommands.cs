using AppService.Component;
using ScreenshotOCR.ViewModels;
using ScreenshotOCR.Views;
using System;
using System.Linq;
using System.Windows;
using TS.MvvmLight.Command;
using UpdateCom.Helpers;
using UpdaterCLR;

namespace ScreenshotOCR.Heplers
{
    /// <summary>
    /// The commands of the tray menu and the hotkeys, and the windows they open. Each may be run
    /// from a hotkey thread, so the windows are opened on the dispatcher.
    /// </summary>
    public static class MenuCommands
    {
        /// <summary>
        /// The open batch OCR window; null while it is closed.
        /// </summary>
        public static BatchOCRView batchOCRView;

        private static SetUpView _setUpView;

        public static DelegateCommand ScreenshotCommand = new DelegateCommand(App.ScreenShotFunction);

        public static DelegateCommand BatchOCRCommand = new DelegateCommand(OpenBatchOCR);

        /// <summary>
        /// Asks for images and adds them to batch OCR.
        /// </summary>
        public static DelegateCommand OpenFileCommand = new DelegateCommand(OpenFile);

        public static DelegateCommand SetUpCommand = new DelegateCommand(OpenSetUp);

        /// <summary>
        /// Log on, or the account center once logged on.
        /// </summary>
        public static DelegateCommand LoginCommand = new DelegateCommand(CommonRegister.Helpers.RegisterWithoutWrapperHelper.ShowRegister);

        public static DelegateCommand ExitCommand = new DelegateCommand(() => Application.Current.Shutdown());

        /// <summary>
        /// Opens the batch OCR window, or brings the open one forward. BatchOCRVM.isViewOpen
        /// tells captures to go to the batch list while the window is open.
        /// </summary>
        public static void OpenBatchOCR()
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                if (batchOCRView == null)
                {
                    batchOCRView = new BatchOCRView();
                    batchOCRView.Closed += (s, e) =>
                    {
                        batchOCRView = null;
                        BatchOCRVM.Instance.isViewOpen = false;
                    };
                    BatchOCRVM.Instance.isViewOpen = true;
                    batchOCRView.Show();
                }
                batchOCRView.WindowState = WindowState.Normal;
                batchOCRView.Activate();
            });
        }

        private static void OpenFile()
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                var dialog = new Microsoft.Win32.OpenFileDialog
                {
                    Multiselect = true,
                    Filter = "Images|*.png;*.jpg;*.jpeg;*.bmp;*.tif;*.tiff"
                };
                if (dialog.ShowDialog() == true)
                {
                    OpenBatchOCR();
                    BatchOCRVM.Instance.AddWaitOCRImageInfo(dialog.FileNames.ToList());
                }
            });
        }

        private static void OpenSetUp()
        {
            if (_setUpView == null)
            {
                _setUpView = new SetUpView();
                _setUpView.Closed += (s, e) => _setUpView = null;
                _setUpView.Show();
            }
            _setUpView.Activate();
        }

        /// <summary>
        /// Asks the update server for a newer version and installs it; failures are only logged.
        /// </summary>
        public static void AutoCheckUpdate()
        {
            try
            {
                int pid = TSCommon.ProductHepler.Instance().GetPID();
                if (Updater.CheckUpdate(pid, Components.AppConfig.Version.ToString(), out string newVersion))
                {
                    UpdateHelper.InstallUpdate(pid, newVersion);
                }
            }
            catch (Exception ex)
            {
                new Logger().Error("AutoCheckUpdate", ex);
            }
        }
    }
}
