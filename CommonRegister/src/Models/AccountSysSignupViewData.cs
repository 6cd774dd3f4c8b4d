/*
 * Bindable holder for the token returned when an email verification code is requested;
 * SignupAccountViewModel stores it here and sends it back with the typed code.
 */
using CommonRegister.Models.HttpJsons;
using CommonRegister.Models.HttpJsons.AccountSystem;
using CommonRegister.ViewModels;
namespace CommonRegister.Models
{
internal class AccountSysSignupViewData : ViewDataBase
    {
        private string _vertifyCodetoken;
        public string VertifyCodeToken
        {
            get { return _vertifyCodetoken; }
            set
            {
                _vertifyCodetoken = value;
                OnPropertyChanged("VertifyCodeToken");
            }
        }
    
}
}
