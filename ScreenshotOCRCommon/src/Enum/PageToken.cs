namespace ScreenshotOCRCommon.Enum
{
    /// <summary>
    /// Tokens of the pages the result window navigates to.
    /// </summary>
    public enum PageToken
    {
        HomePage
    }
}
