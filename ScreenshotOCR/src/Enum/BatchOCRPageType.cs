namespace ScreenshotOCR.Enum
{
    /// <summary>
    /// What the batch OCR window shows: the results or the network error page.
    /// </summary>
    public enum BatchOCRPageType
    {
        ShowOCRRes,
        Networkexception
    }
}
