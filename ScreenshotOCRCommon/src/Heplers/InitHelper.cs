namespace ScreenshotOCRCommon.Heplers
{
    /// <summary>
    /// Log of the model download and unpacking.
    /// </summary>
    public static class InitHelper
    {
        public static void WriteLog(string message)
        {
            LogHelper.WriteLog(0, message);
        }
    }
}
