namespace ScreenshotOCR.Enum
{
    /// <summary>
    /// The recognition state of one image in the batch list.
    /// </summary>
    public enum ImageOCRState
    {
        Wait,
        Success,
        Fail
    }
}
