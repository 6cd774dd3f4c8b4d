namespace ScreenshotOCR.Enum
{
    /// <summary>
    /// The file types batch OCR results are exported to; the name is the file extension.
    /// </summary>
    public enum ExportDocumentType
    {
        txt,
        doc
    }
}
