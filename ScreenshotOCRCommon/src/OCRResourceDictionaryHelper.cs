namespace ScreenshotOCRCommon
{
    /// <summary>
    /// The name the app calls ResourceDictionaryHelper by.
    /// </summary>
    public class OCRResourceDictionaryHelper : ResourceDictionaryHelper { }
}
