namespace ScreenshotOCRCommon.Enum
{
    /// <summary>
    /// State of the translation shown on the home page.
    /// </summary>
    public enum TranslateState
    {
        None,
        Start,
        Success,
        overtime,
        NoConnection
    }
}
