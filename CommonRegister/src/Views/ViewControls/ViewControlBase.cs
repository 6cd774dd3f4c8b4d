using System;
using System.Windows;
using System.Windows.Controls;
using CommonRegister.Enums;
using CommonRegister.Models;
using CommonRegister.ViewModels;

namespace CommonRegister.Views.ViewControls
{
    /// <summary>
    /// Base of the library's views: while loaded, it gets every finished operation of the view
    /// models on the UI thread through OnViewProcessEnded; the end of a whole run comes as
    /// EnumCommonRegisterOperateType.Completed.
    /// </summary>
    public class ViewControlBase : ContentControl
    {
        public ViewControlBase()
        {
            Loaded += (s, e) =>
            {
                RegisterViewModelBase.VMActionProcessEnded += ProcessEnded;
                RegisterViewModelBase.VMActionResult += Result;
            };
            Unloaded += (s, e) =>
            {
                RegisterViewModelBase.VMActionProcessEnded -= ProcessEnded;
                RegisterViewModelBase.VMActionResult -= Result;
            };
        }

        private void ProcessEnded(EnumCommonRegisterOperateType operatetype, ViewDataBase viewData)
        {
            Dispatcher.BeginInvoke(new Action(() => OnViewProcessEnded(operatetype, viewData)));
        }

        private void Result(EnumResultType result, ViewDataBase viewData)
        {
            ProcessEnded(EnumCommonRegisterOperateType.Completed, viewData);
        }

        internal virtual void OnViewProcessEnded(EnumCommonRegisterOperateType operatetype, ViewDataBase viewData)
        {
        }

        /// <summary>
        /// The dialog that shows this view.
        /// </summary>
        protected DialogBase Dialog
        {
            get { return Window.GetWindow(this) as DialogBase; }
        }
    }
}
