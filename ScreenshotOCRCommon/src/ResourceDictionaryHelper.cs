using ScreenshotOCRCommon.Heplers;
using System.Globalization;

namespace ScreenshotOCRCommon
{
    /// <summary>
    /// Language and logger set-up of this library. Its strings are those of the app's language
    /// dictionaries; it keeps the UI culture, whose flag selects the language lists.
    /// </summary>
    public class ResourceDictionaryHelper
    {
        private static CultureInfo _culture = CultureInfo.CurrentUICulture;

        /// <summary>
        /// Hands in the app's logger. isLogTest is accepted for the same call as the register
        /// library's helper; this library logs the same either way.
        /// </summary>
        public static void InitLogger(ILog logger, bool isLogTest)
        {
            LogHelper.InitLogger(logger);
        }

        public static void InitLanguageResource(CultureInfo culture)
        {
            _culture = culture;
        }

        /// <summary>
        /// The UI language flag of the culture, as the app's language dictionaries are named:
        /// "zhcn", "zhtw", else the two-letter name ("en", "de", ...).
        /// </summary>
        public static string GetCurrentLangugeFlag()
        {
            if (_culture.TwoLetterISOLanguageName != "zh")
                return _culture.TwoLetterISOLanguageName;
            return _culture.Name == "zh-TW" || _culture.Name == "zh-HK" || _culture.Name.StartsWith("zh-Hant") ? "zhtw" : "zhcn";
        }
    }
}
