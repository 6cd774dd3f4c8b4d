using CommonRegister.Enums;
using CommonRegister.Helpers;
using CommonRegister.HelpersInternal;
using CommonRegister.Models;
using CommonRegister.ViewModels.NewRegister;
using CommonRegister.Views.ViewControls;

namespace CommonRegister.Views.ViewHelpers
{
    /// <summary>
    /// What the log-on header control drives for the e-mail and serial-code log-on (Common).
    /// </summary>
    internal class CtlLoginUserHelper
    {
        public virtual ILogonViewModel ViewModel
        {
            get { return LogonViewModel.Instance; }
        }

        /// <summary>
        /// What the header binds to when logged on.
        /// </summary>
        public virtual object ViewData
        {
            get { return LogonViewModel.Instance.ViewData; }
        }

        public virtual void ShowRegister()
        {
            NewRegisterBuyHelper.ShowRegister();
        }

        /// <summary>
        /// Tells the user why the log-on at start failed.
        /// </summary>
        public void ShowResult(EnumCommonRegisterOperateType operatetype, ViewDataBase viewData)
        {
            if (operatetype == EnumCommonRegisterOperateType.LogOnBackground && viewData.ResultValue != 0)
            {
                DialogHelper.ShowDialog(new MessageBoxView(ViewHelper.GetResultText(viewData.ResultValue), ViewHelper.GetResource("ComRg_Text_OK"), ""), 522);
            }
        }
    }
}
