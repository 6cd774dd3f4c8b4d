using System.Globalization;
using CommonRegister.Helpers;
using CommonRegister.Models;

namespace CommonRegister.ViewModels
{
    /// <summary>
    /// Shared state of the library's windows: the language and the host's result images.
    /// </summary>
    public class MainViewModel : BaseModel
    {
        public static MainViewModel Instance { get; } = new MainViewModel();

        public CultureInfo CurrentLanguage { get; set; } = CultureInfo.CurrentUICulture;

        public string SuccessImagePath { get; private set; }

        public string FailedImagePath { get; private set; }

        /// <summary>
        /// Takes the images the host set through ResourceDictionaryHelper.
        /// </summary>
        public void InitImages()
        {
            SuccessImagePath = ResourceDictionaryHelper.SuccessImagePath;
            FailedImagePath = ResourceDictionaryHelper.FailedImagePath;
        }
    }
}
