using Microsoft.Win32;
using System;

namespace ScreenshotOCR.Heplers
{
    /// <summary>
    /// The trial limits, kept in the registry under HKCU\Software\ZendeLio\ZendeLioImageTranslator:
    /// the OCR and translation uses of the current 24-hour window (App resets them when a window
    /// ends) and the first-use day and time. Values not yet written read as no use and as
    /// <see cref="FirstRunValue"/>.
    /// </summary>
    public class limitHelper
    {
        /// <summary>
        /// The value the code compares with to tell that no time has been stored yet.
        /// </summary>
        public const string FirstRunValue = "2022-4-22 11:10:57";

        /// <summary>
        /// Recognitions allowed in one window without a membership.
        /// </summary>
        public const int MaxTryCount = 10;

        /// <summary>
        /// Translations allowed in one window without a membership.
        /// </summary>
        public const int MaxTryTrCount = 10;

        private const string KeyPath = @"Software\ZendeLio\ZendeLioImageTranslator";

        public static limitHelper Instance { get; } = new limitHelper();

        public int SurplusTryCount()
        {
            return MaxTryCount - GetInt("UseCount");
        }

        public int SurplusTryTrCount()
        {
            return MaxTryTrCount - GetInt("TrUseCount");
        }

        public void IncreaseUseCount()
        {
            SetValue("UseCount", (GetInt("UseCount") + 1).ToString());
        }

        public void IncreaseTrUseCount()
        {
            SetValue("TrUseCount", (GetInt("TrUseCount") + 1).ToString());
        }

        /// <summary>
        /// Starts a new window for recognition: no uses yet.
        /// </summary>
        public void SetRegistryData()
        {
            SetValue("UseCount", "0");
        }

        /// <summary>
        /// Starts a new window for translation: no uses yet.
        /// </summary>
        public void SetRegistryTrData()
        {
            SetValue("TrUseCount", "0");
        }

        public string SurplusTryDayKeep()
        {
            return GetValue("DayKeep") ?? FirstRunValue;
        }

        public void SetRegistDayKeep(string day)
        {
            SetValue("DayKeep", day);
        }

        public string SurplusTryDayKeepTime()
        {
            return GetValue("DayKeepTime") ?? FirstRunValue;
        }

        public void SetRegistDayKeepTime(string time)
        {
            SetValue("DayKeepTime", time);
        }

        private static int GetInt(string name)
        {
            int.TryParse(GetValue(name), out int value);
            return value;
        }

        private static string GetValue(string name)
        {
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(KeyPath))
            {
                return key?.GetValue(name)?.ToString();
            }
        }

        private static void SetValue(string name, string value)
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(KeyPath))
            {
                key.SetValue(name, value);
            }
        }
    }
}
