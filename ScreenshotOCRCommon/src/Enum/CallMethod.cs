namespace ScreenshotOCRCommon.Enum
{
    /// <summary>
    /// How the home page was called; the code names no value of it.
    /// </summary>
    public enum CallMethod
    {
    }
}
