using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace ScreenshotOCRCommon.Heplers
{
    /// <summary>
    /// The OCR and translation language lists: flag to display name, in the UI language asked for
    /// (a UI flag such as "en", "de" or "zhcn", in any case). The names come from the system's ICU
    /// (icu.dll, Windows 10 1903 and later); without it the flag itself is shown.
    /// </summary>
    public static class GetResourceFileHelper
    {
        /// <summary>
        /// OCR flags: the RecModel folder names; "en1" is read as "en".
        /// </summary>
        private static readonly string[] OCRFlags = { "en", "en1", "zh_CN", "zh_TW", "ja", "ko", "de", "fr", "es", "it", "pt" };

        /// <summary>
        /// Translation target codes: those GooleTrHepler maps and the UI languages' own.
        /// </summary>
        private static readonly string[] TranslateFlags =
        {
            "en", "zh-CN", "zh-TW", "ja", "ko", "de", "fr", "es", "it", "pt", "af", "sq", "am", "ar", "hy", "az", "eu", "be", "bn",
            "bs", "bg", "ca", "co", "hr", "da", "eo", "et", "tl", "fi", "gl", "ka", "gu", "ha", "he", "is", "ig", "ga", "jv", "kn",
            "km", "rw", "ku", "ky", "lo", "lv", "lt", "lb", "mk", "ms", "ml", "mt", "mi", "mr", "my", "ne", "no", "or", "ps", "fa",
            "pa", "ro", "sr", "sn", "sd", "si", "sl", "so", "sw", "sv", "tg", "ta", "tt", "te", "tk", "uk", "ur", "vi", "cy", "xh",
            "yi", "yo", "zu", "uz", "ug", "su", "st", "gd", "mn", "kk", "fy"
        };

        [DllImport("icu.dll", CharSet = CharSet.Unicode)]
        private static extern int uloc_getDisplayName([MarshalAs(UnmanagedType.LPStr)] string localeID, [MarshalAs(UnmanagedType.LPStr)] string inLocaleID, char[] result, int maxResultSize, ref int err);

        public static Dictionary<string, string> GetOCRLanInfo(string currentLanguage)
        {
            Dictionary<string, string> list = GetLanInfo(OCRFlags, currentLanguage);
            list["en1"] = list["en"] + " (1)";
            return list;
        }

        public static Dictionary<string, string> GetTranslateLanInfo(string currentLanguage)
        {
            return GetLanInfo(TranslateFlags, currentLanguage);
        }

        private static Dictionary<string, string> GetLanInfo(string[] flags, string currentLanguage)
        {
            string uiLocale = currentLanguage?.ToLower() switch
            {
                "zhcn" => "zh_CN",
                "zhtw" => "zh_TW",
                _ => currentLanguage
            };
            Dictionary<string, string> list = new Dictionary<string, string>();
            foreach (string flag in flags)
            {
                list[flag] = GetDisplayName(flag, uiLocale);
            }
            return list;
        }

        private static string GetDisplayName(string flag, string uiLocale)
        {
            try
            {
                char[] name = new char[128];
                int err = 0;
                int length = uloc_getDisplayName(flag.Replace('-', '_'), uiLocale, name, name.Length, ref err);
                if (err <= 0)
                    return new string(name, 0, length);
            }
            catch (Exception)
            {
                // No ICU on this system.
            }
            return flag;
        }
    }
}
