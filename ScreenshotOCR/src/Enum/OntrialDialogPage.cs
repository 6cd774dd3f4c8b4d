namespace ScreenshotOCR.Enum
{
    /// <summary>
    /// The pages of the trial dialog.
    /// </summary>
    public enum OntrialDialogPage
    {
        OCROntrialDialog,
        GetLoading,
        Networkexception,
        ActivationSucceeded
    }
}
