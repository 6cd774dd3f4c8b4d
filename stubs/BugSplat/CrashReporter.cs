// Stand-in for the BugSplat crash-report service: each handler writes a text report into a
// "crashes" folder beside the program, then raises exceptionHandled; nothing is uploaded.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Threading;

namespace BugSplat
{
    /// <summary>
    /// How much memory a dump holds (kept for the settings; a text report holds no dump).
    /// </summary>
    public enum MinidumpType
    {
        Normal,
        WithFullMemory
    }

    /// <summary>
    /// Handler of exceptionHandled.
    /// </summary>
    public delegate void ExceptionHandledEventHandler(Exception e);

    /// <summary>
    /// Crash reporter: handlers for the unhandled-exception events of the program.
    /// </summary>
    public static class CrashReporter
    {
        private static string _database;
        private static string _application;
        private static string _version;

        /// <summary>
        /// Raised with each exception reported, after its report is written.
        /// </summary>
        public static event ExceptionHandledEventHandler exceptionHandled;

        public static bool QuietMode { get; set; }

        /// <summary>
        /// When true, the program exits after a report from an unhandled-exception handler.
        /// </summary>
        public static bool ExitOnError { get; set; }

        public static MinidumpType MinidumpType { get; set; }

        /// <summary>
        /// Files whose paths are listed in each report.
        /// </summary>
        public static List<string> AdditionalFiles { get; set; } = new List<string>();

        public static string UserDescription { get; set; }

        /// <summary>
        /// Sets the database, application and version named in the reports; the sender program
        /// path is not used, since nothing is uploaded.
        /// </summary>
        public static void Init(string database, string application, string version, string senderPath)
        {
            _database = database;
            _application = application;
            _version = version;
        }

        public static void ApplicationThreadException(object sender, ThreadExceptionEventArgs e)
        {
            Report(e.Exception, true);
        }

        public static void AppDomainUnhandledExceptionHandler(object sender, UnhandledExceptionEventArgs e)
        {
            Report(e.ExceptionObject as Exception, true);
        }

        /// <summary>
        /// Reports and observes the exception; an unobserved task exception does not end the
        /// program, even with ExitOnError.
        /// </summary>
        public static void TaskSchedulerUnobservedTaskExceptionHandler(object sender, UnobservedTaskExceptionEventArgs e)
        {
            Report(e.Exception, false);
            e.SetObserved();
        }

        public static void DispatcherUnhandledExceptionHandler(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            Report(e.Exception, true);
            e.Handled = true;
        }

        /// <summary>
        /// Writes a report of the exception without ending the program.
        /// </summary>
        public static void createReport(Exception e)
        {
            Report(e, false);
        }

        private static void Report(Exception e, bool unhandled)
        {
            StringBuilder text = new StringBuilder();
            text.AppendLine($"Database: {_database}");
            text.AppendLine($"Application: {_application} {_version}");
            text.AppendLine($"Time: {DateTime.Now:O}");
            text.AppendLine($"Description: {UserDescription}");
            text.AppendLine();
            text.AppendLine(e?.ToString());
            if (AdditionalFiles != null && AdditionalFiles.Count > 0)
            {
                text.AppendLine();
                text.AppendLine("Additional files:");
                AdditionalFiles.ForEach(f => text.AppendLine(f));
            }

            string folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "crashes");
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, $"crash-{DateTime.Now:yyyyMMdd-HHmmss-fff}.txt"), text.ToString());
            exceptionHandled?.Invoke(e);

            if (unhandled && ExitOnError)
            {
                Environment.Exit(1);
            }
        }
    }
}
