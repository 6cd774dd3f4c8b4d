namespace ScreenshotOCR.Enum
{
    /// <summary>
    /// The pages of the settings window.
    /// </summary>
    public enum SetUppage
    {
        Publicsettings,
        Shortcutkeysettings
    }
}
