using System;

namespace ScreenshotOCR.Heplers
{
    /// <summary>
    /// The logger handed to CommonRegister: writes into the app's log.
    /// </summary>
    public class CommonLogerImpl : CommonRegister.Helpers.ILog
    {
        private readonly Logger _logger = new Logger();

        public void WriteExceptionLog(string exceptionTitle, Exception ex)
        {
            _logger.Error(exceptionTitle, ex);
        }

        public void WriteLog(string format, params object[] args)
        {
            // Without arguments the format is logged as is, so braces in a plain message do not
            // make string.Format throw.
            _logger.Info(args != null && args.Length > 0 ? string.Format(format, args) : format);
        }

        public void WriteLog(object obj)
        {
            _logger.Info(obj?.ToString());
        }
    }
}
