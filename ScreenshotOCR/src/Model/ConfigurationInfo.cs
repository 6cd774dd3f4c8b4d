namespace ScreenshotOCR.Model
{
    /// <summary>
    /// The settings in use now: the three hotkeys, the interface language's display name and the
    /// translation language's display value.
    /// </summary>
    public class ConfigurationInfo
    {
        public static ConfigurationInfo Instance { get; } = new ConfigurationInfo();

        public string HotKey { get; set; }

        public string BatchHotKey { get; set; }

        public string ImportPictureHotKey { get; set; }

        public string CurrentLanguage { get; set; }

        public string TrSelectlanguageValue { get; set; }
    }
}
