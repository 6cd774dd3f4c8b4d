using System;

namespace ScreenshotOCRCommon.Heplers
{
    /// <summary>
    /// Writes through the logger the app hands in; until then every write does nothing. Logging
    /// failures are swallowed so that logging never throws into the caller.
    /// </summary>
    public static class LogHelper
    {
        private static ILog _logger;

        public static void InitLogger(ILog logger)
        {
            _logger = logger;
        }

        /// <summary>
        /// Level 0 is information, any other level an error.
        /// </summary>
        public static void WriteLog(int level, string message)
        {
            try
            {
                _logger?.WriteLog("{0}{1}", level == 0 ? "ScreenshotOCRCommon: " : "ScreenshotOCRCommon Error: ", message);
            }
            catch (Exception)
            {
            }
        }
    }
}
