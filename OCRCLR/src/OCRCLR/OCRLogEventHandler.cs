namespace OCRCLR
{
    /// <summary>
    /// Handler of OCRImpl.OCRLogEvent.
    /// </summary>
    public delegate void OCRLogEventHandler(object sender, OCRLogEventArgs e);
}
