namespace ScreenshotOCRCommon.Heplers
{
    /// <summary>
    /// Log of the OCR and translation flow.
    /// </summary>
    public static class OCRLogHelper
    {
        public static void WriteLog(string message)
        {
            LogHelper.WriteLog(0, message);
        }

        public static void WriteErrorLog(string message)
        {
            LogHelper.WriteLog(1, message);
        }
    }
}
