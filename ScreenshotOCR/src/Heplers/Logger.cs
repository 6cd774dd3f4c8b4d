using AppService.Component;
using System;
using System.IO;

namespace ScreenshotOCR.Heplers
{
    /// <summary>
    /// The app's log (AppService's ILog): each entry is one timestamped line appended to
    /// logs\ScreenshotOCR.log beside the program. Write failures are ignored.
    /// </summary>
    public class Logger : ILog
    {
        private static readonly object _lock = new object();

        private static readonly string _logPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "logs", "ScreenshotOCR.log");

        public void Info(string info)
        {
            Write("INFO", info);
        }

        public void Warn(string format, params object[] args)
        {
            Write("WARN", args != null && args.Length > 0 ? string.Format(format, args) : format);
        }

        public void Error(string msg)
        {
            Write("ERROR", msg);
        }

        public void Error(Exception exception)
        {
            Write("ERROR", exception?.ToString());
        }

        public void Error(string msg, Exception exception)
        {
            Write("ERROR", msg + " " + exception);
        }

        private static void Write(string level, string text)
        {
            try
            {
                lock (_lock)
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(_logPath));
                    File.AppendAllText(_logPath, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + " " + level + " " + text + Environment.NewLine);
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
