/*
 * Bindable view data for a logged-on account: the logon response plus display strings for account,
 * expiry and pc/device usage, and flags for a running auth fetch and the device registration
 * result. Every setter raises PropertyChanged for its own property; the two usage setters also
 * announce a matching brush property, which works out a colour from UserInfo.auth, so the usage
 * text and its colour refresh together.
 */
using System.Windows.Media;
using CommonRegister.Models.HttpJsons;
using CommonRegister.ViewModels;
namespace CommonRegister.Models
{
    internal class LogonViewData : ViewDataBase
    {
        private LogonResponseData _data;
        private string _account;
        private string _ExpireTime;
        private string _UsedPCInfo;
        private string _UsedDeviceInfo;
        private bool _isGettingAuth;
        private int _registerDeviceResult;
        public LogonResponseData UserInfo
        {
            get { return _data; }
            set
            {
                _data = value;
                // Only UserInfo is announced here; the brushes are re-read when UsedPCInfo or
                // UsedDeviceInfo is set, so set those after a new UserInfo for the colours to
                // follow it.
                OnPropertyChanged("UserInfo");
            }
        }
        public string Account
        {
            get { return _account; }
            set
            {
                _account = value;
                OnPropertyChanged("Account");
            }
        }
        public string ExpireTime
        {
            get { return _ExpireTime; }
            set
            {
                _ExpireTime = value;
                OnPropertyChanged("ExpireTime");
            }
        }
        public string UsedPCInfo
        {
            get { return _UsedPCInfo; }
            set
            {
                _UsedPCInfo = value;
                OnPropertyChanged("UsedPCInfo");
                // The brush depends on UserInfo.auth rather than on this string, so it must be
                // announced here for its binding to be read again.
                OnPropertyChanged("UsedpcInfoBrush");
            }
        }
        public string UsedDeviceInfo
        {
            get { return _UsedDeviceInfo; }
            set
            {
                _UsedDeviceInfo = value;
                OnPropertyChanged("UsedDeviceInfo");
                OnPropertyChanged("UsedDeviceInfoBrush");
            }
        }
        /// <summary>
        /// Black when total_pcs is -1 or usage is under the limit, red otherwise, e.g. 2 of 3 is
        /// black and 3 of 3 red. If UserInfo or its auth is null, the exception is caught and the
        /// brush is black.
        /// </summary>
        public Brush UsedpcInfoBrush
        {
            get
            {
                try
                {
                    if (UserInfo.auth.total_pcs == -1 || UserInfo.auth.used_pcs < UserInfo.auth.total_pcs)
                    { return new SolidColorBrush(Colors.Black); }
                    return new SolidColorBrush(Color.FromRgb(255, 47, 47));
                }
                catch { return new SolidColorBrush(Colors.Black); }
            }
        }

        /// <summary>
        /// Same rule as UsedpcInfoBrush for devices: -1 or used below total gives black, else red;
        /// a null UserInfo or auth falls back to black.
        /// </summary>
        public Brush UsedDeviceInfoBrush
        {
            get
            {
                try
                {
                    if (UserInfo.auth.total_devices == -1 || UserInfo.auth.used_devices < UserInfo.auth.total_devices)
                    { return new SolidColorBrush(Colors.Black); }
                    return new SolidColorBrush(Color.FromRgb(255, 47, 47));
                }
                catch { return new SolidColorBrush(Colors.Black); }
            }
        }
        /// <summary>
        /// 是否正在获取权限
        /// </summary>
        public bool IsGettingAuth
        {
            get { return _isGettingAuth; }
            set
            {
                _isGettingAuth = value;
                OnPropertyChanged("IsGettingAuth");
            }
        }
        /// <summary>
        /// 是否注册了设备
        /// </summary>
        public int RegisterDeviceResult
        {
            // Stored and announced as given; this class attaches no meaning to particular values.
            get { return _registerDeviceResult; }
            set
            {
                _registerDeviceResult = value;
                OnPropertyChanged("RegisterDeviceResult");
            }
        }
    }
}
