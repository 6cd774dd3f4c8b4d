using System;
using System.ComponentModel;
using System.Windows;

namespace CommonRegister.Views
{
    /// <summary>
    /// The window that hosts the library's views.
    /// </summary>
    public class DialogBase : Window
    {
        /// <summary>
        /// Asked before the dialog closes; false keeps it open.
        /// </summary>
        public Func<bool> FuncManualCloseResult { get; set; }

        /// <summary>
        /// Shows the view in the dialog, in place of the one shown before.
        /// </summary>
        public void SetContent(object content)
        {
            Content = content;
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            if (FuncManualCloseResult != null && !FuncManualCloseResult())
            {
                e.Cancel = true;
            }
            base.OnClosing(e);
        }
    }
}
