namespace ScreenshotOCR.Enum
{
    /// <summary>
    /// The icon a toast notification shows.
    /// </summary>
    public enum IconType
    {
        Success,
        Warn,
        Error,
        Wait
    }
}
