/*
 * Logon form data: UserName and Password are plain properties with no notification, while
 * UserInfo, the token response, raises PropertyChanged when replaced.
 */
using CommonRegister.Models.HttpJsons.AccountSystem;
namespace CommonRegister.Models
{
    internal class AccoutSysLogonViewData : ViewDataBase
    {
        private LogonAccountResponseData _data;
        public string UserName { get; set; }
        public string Password { get; set; }
        public LogonAccountResponseData UserInfo
        {
            get { return _data; }
            set
            {
                _data = value;
                OnPropertyChanged("UserInfo");
            }
        }
    }
}
