// Stand-in for TS.UI.Controls.ModernWindow: the window base of the app's dialogs, which drives
// its DataContext's view model lifecycle.
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using AppService.VVM;

namespace TS.UI.Controls
{
    /// <summary>
    /// Window whose DataContext, when it is an <see cref="IViewModel"/>, hears OnViewLoaded when
    /// the window has loaded, OnClosing when it is closing (a true cancel keeps it open) and
    /// OnDeactivate when it has closed.
    /// </summary>
    public class ModernWindow : Window, IView
    {
        public ModernWindow()
        {
            Loaded += (s, e) =>
            {
                (DataContext as IViewModel)?.OnViewLoaded(this);
                ViewLoadEvent?.Invoke(this, EventArgs.Empty);
            };
            Closed += (s, e) => (DataContext as IViewModel)?.OnDeactivate();
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            if (DataContext is IViewModel viewModel)
            {
                bool cancel = e.Cancel;
                viewModel.OnClosing(ref cancel);
                e.Cancel = cancel;
            }
            base.OnClosing(e);
        }

        /// <summary>
        /// A window has no navigation frame of its own: the app's one.
        /// </summary>
        public ContentControl NavigationFrame
        {
            get { return NavigationHelper.NavigationFrame; }
        }

        /// <summary>
        /// The view model: the window's DataContext.
        /// </summary>
        public object ViewModel
        {
            get { return DataContext; }
            set { DataContext = value; }
        }

        /// <summary>
        /// Invoked each time the window has loaded.
        /// </summary>
        public EventHandler ViewLoadEvent { get; set; }
    }
}
