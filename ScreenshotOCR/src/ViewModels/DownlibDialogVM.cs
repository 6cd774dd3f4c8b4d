/*
 * While App._isDownLib is true, a close request opens a modal DowningCloseDialog, and its static
 * IsSureClose answer decides whether the close is cancelled. When the flag is false, no dialog
 * appears, base.OnClosing is not called and isCancel keeps the caller's value.
 */
using AppService.VVM;
using ScreenshotOCR.Dialog;
using System.Windows;

namespace ScreenshotOCR.ViewModels
{
    class DownlibDialogVM : ViewModelBase
    {
        /// <summary>
        /// close event
        /// </summary>
        /// <param name="isCancel"></param>
        public override void OnClosing(ref bool isCancel)
        {
            if (App._isDownLib)
            {
                // A lambda cannot capture a ref parameter, so the decision goes through this local
                // and is copied back into isCancel after Invoke returns.
                bool cancel = isCancel;
                // Dispatcher.Invoke runs synchronously, so ShowDialog has returned and cancel is
                // final before the line that copies it back.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    Window win = new DowningCloseDialog(Enum.DialogType.DowningClose);
                    win.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                    win.Topmost = true;
                    win.ShowDialog();
                    if (DowningCloseDialog.IsSureClose)
                    {
                        cancel = false;
                        base.OnClosing(ref cancel);
                    }
                    else
                    {
                        cancel = true;
                        base.OnClosing(ref cancel);
                    }
                });
                isCancel = cancel;
            }
        }

        public override void OnViewLoaded(IView view)
        {
            base.OnViewLoaded(view);
        }

        public override void OnDeactivate()
        {
            base.OnDeactivate();
        }


    }
}
