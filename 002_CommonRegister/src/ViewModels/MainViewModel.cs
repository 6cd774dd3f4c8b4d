using System.Globalization;
using CommonRegister.Helpers;
using CommonRegister.Models;

namespace CommonRegister.ViewModels
{
    /// <summary>
    /// Shared state of the library's windows: the language and the host's images.
    /// </summary>
    public class MainViewModel : BaseModel
    {
        public static MainViewModel Instance { get; } = new MainViewModel();

        private CultureInfo _currentLanguage = CultureInfo.CurrentUICulture;
        private string _iconPath;
        private string _successImagePath;
        private string _failedImagePath;

        public CultureInfo CurrentLanguage
        {
            get { return _currentLanguage; }
            set
            {
                _currentLanguage = value;
                OnPropertyChanged(nameof(CurrentLanguage));
            }
        }

        public string IconPath
        {
            get { return _iconPath; }
            set
            {
                _iconPath = value;
                OnPropertyChanged(nameof(IconPath));
            }
        }

        public string SuccessImagePath
        {
            get { return _successImagePath; }
            set
            {
                _successImagePath = value;
                OnPropertyChanged(nameof(SuccessImagePath));
            }
        }

        public string FailedImagePath
        {
            get { return _failedImagePath; }
            set
            {
                _failedImagePath = value;
                OnPropertyChanged(nameof(FailedImagePath));
            }
        }

        /// <summary>
        /// Takes the images the host set through ResourceDictionaryHelper.
        /// </summary>
        public void InitImages()
        {
            IconPath = ResourceDictionaryHelper.IconPath;
            SuccessImagePath = ResourceDictionaryHelper.SuccessImagePath;
            FailedImagePath = ResourceDictionaryHelper.FailedImagePath;
        }
    }
}
