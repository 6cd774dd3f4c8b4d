namespace ScreenshotOCRCommon.Heplers
{
    /// <summary>
    /// The logger the app hands in through OCRResourceDictionaryHelper.InitLogger.
    /// </summary>
    public interface ILog
    {
        void WriteLog(string format, params object[] args);
    }
}
