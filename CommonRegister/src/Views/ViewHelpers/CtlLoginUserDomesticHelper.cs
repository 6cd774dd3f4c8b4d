using CommonRegister.Helpers;
using CommonRegister.ViewModels.NewRegister;

namespace CommonRegister.Views.ViewHelpers
{
    /// <summary>
    /// What the log-on header control drives for the e-mail and password account (Domestic).
    /// </summary>
    internal class CtlLoginUserDomesticHelper : CtlLoginUserHelper
    {
        public override ILogonViewModel ViewModel
        {
            get { return LogonAccountViewModel.Instance; }
        }

        public override object ViewData
        {
            get { return LogonAccountViewModel.Instance.ViewData; }
        }

        public override void ShowRegister()
        {
            RegisterWithoutWrapperHelper.ShowRegister();
        }
    }
}
