// Stand-in for TSMonitorCLR.MonitorHelper: the vendor's usage-monitor process can't be had, so
// none is started.
namespace TSMonitorCLR
{
    /// <summary>
    /// Starts the usage monitor.
    /// </summary>
    public static class MonitorHelper
    {
        /// <summary>
        /// Would start the monitor process with the analytics id, product name, version and extra
        /// query text; this stand-in starts nothing.
        /// </summary>
        public static void StartMonitorExe(string gaId, string name, string version, string extra)
        {
        }
    }
}
