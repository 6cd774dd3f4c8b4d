namespace ScreenshotOCRCommon.Enum
{
    /// <summary>
    /// State of the recognition shown in the result window.
    /// </summary>
    public enum OCRState
    {
        Start,
        Success,
        overtime,
        NoConnection
    }
}
