namespace ScreenshotOCR.Heplers
{
    /// <summary>
    /// The logger handed to ScreenshotOCRCommon: writes into the app's log.
    /// </summary>
    public class OCRCommonLogerImpl : ScreenshotOCRCommon.Heplers.ILog
    {
        private readonly Logger _logger = new Logger();

        public void WriteLog(string format, params object[] args)
        {
            _logger.Info(args != null && args.Length > 0 ? string.Format(format, args) : format);
        }
    }
}
