/*
 * Holds the registration details shown for the account as bindable properties: email, version,
 * expiry date, and the device and PC limit and usage text. Each setter calls OnPropertyChanged
 * with its own name. The three visibility flags start true, and the limit and usage strings start
 * null until a caller fills them. Two members are computed on each read and never raise a change
 * notification: device info visibility, taken from a static setting, and the email width, chosen
 * from the current UI language.
 */
using System.Globalization;
using CommonRegister.Helpers;
using CommonRegister.Models;
using System.Windows;

namespace CommonRegister.ViewModels
{
    public class RegisterInfoModel : BaseModel
    {
        private string _registerEmail;
        public string RegisterEmail
        {
            get
            {
                return _registerEmail;
            }
            set
            {
                _registerEmail = value;
                OnPropertyChanged(nameof(RegisterEmail));
            }
        }

        private string _registerVersion;
        public string RegisterVersion
        {
            get
            {
                return _registerVersion;
            }
            set
            {
                _registerVersion = value;
                OnPropertyChanged(nameof(RegisterVersion));
            }
        }

        private string _registerExpDate;
        public string RegisterExpDate
        {
            get
            {
                return _registerExpDate;
            }
            set
            {
                _registerExpDate = value;
                OnPropertyChanged(nameof(RegisterExpDate));
            }
        }

        private bool _isRegisterPCInfoVisible = true;

        private bool _isRegisterDeviceUnlimitedVisible = true;

        private bool _isRegisterPCUnlimitedVisible = true;

        private string _registerDeviceLimitInfo = null;

        private string _registerDeviceUsedInfo = null;


        private string _registerPCLimitInfo = null;

        private string _registerPCUsedInfo = null;

        /// <summary>
        /// Read straight from ResourceDictionaryHelper each time; a later change there does not
        /// refresh a binding, since no notification is raised for it.
        /// </summary>
        public bool IsRegisterDeviceInfoVisible => ResourceDictionaryHelper.IsShowDeviceLimit;

        public bool IsRegisterPCInfoVisible
        {
            get { return _isRegisterPCInfoVisible; }
            set
            {
                _isRegisterPCInfoVisible = value;
                OnPropertyChanged(nameof(IsRegisterPCInfoVisible));
            }
        }

        public bool IsRegisterDeviceUnlimitedVisible
        {
            get { return _isRegisterDeviceUnlimitedVisible; }
            set
            {
                _isRegisterDeviceUnlimitedVisible = value;
                OnPropertyChanged(nameof(IsRegisterDeviceUnlimitedVisible));
            }
        }

        public bool IsRegisterPCUnlimitedVisible
        {
            get { return _isRegisterPCUnlimitedVisible; }
            set
            {
                _isRegisterPCUnlimitedVisible = value;
                OnPropertyChanged(nameof(IsRegisterPCUnlimitedVisible));
            }
        }

        public string RegisterDeviceLimitInfo
        {
            get
            {
                return _registerDeviceLimitInfo;
            }
            set
            {
                _registerDeviceLimitInfo = value;
                OnPropertyChanged(nameof(RegisterDeviceLimitInfo));
            }
        }

        public string RegisterDeviceUsedInfo
        {
            get
            {
                return _registerDeviceUsedInfo;
            }
            set
            {
                _registerDeviceUsedInfo = value;
                OnPropertyChanged(nameof(RegisterDeviceUsedInfo));
            }
        }

        public string RegisterPCLimitInfo
        {
            get
            {
                return _registerPCLimitInfo;
            }
            set
            {
                _registerPCLimitInfo = value;
                OnPropertyChanged(nameof(RegisterPCLimitInfo));
            }
        }

        public string RegisterPCUsedInfo
        {
            get
            {
                return _registerPCUsedInfo;
            }
            set
            {
                _registerPCUsedInfo = value;
                OnPropertyChanged(nameof(RegisterPCUsedInfo));
            }
        }

        /// <summary>
        /// Returns 300 for Chinese, 130 for Russian and 200 otherwise. Chinese is matched by
        /// Windows three-letter name, so any culture sharing that name with zh-Hans or zh-TW
        /// counts. Russian is matched by two-letter ISO code, so ru-RU and ru-UA both give 130. The
        /// value follows MainViewModel's current language on every read.
        /// </summary>
        public int EmailMaxWidth
        {
            get
            {
                var width = 200;
                var current = MainViewModel.Instance.CurrentLanguage;
                var zhHans = new CultureInfo("zh-Hans");
                var zhTw = new CultureInfo("zh-TW");
                if (zhHans.ThreeLetterWindowsLanguageName==current.ThreeLetterWindowsLanguageName)
                {
                    width = 300;
                }
                else if (zhTw.ThreeLetterWindowsLanguageName == current.ThreeLetterWindowsLanguageName)
                {
                    width = 300;
                }
                else if ("ru" == current.TwoLetterISOLanguageName)
                {
                    width = 130;
                }
                return width;
            }
        }
    }
}
