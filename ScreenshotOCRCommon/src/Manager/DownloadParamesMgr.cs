namespace ScreenshotOCRCommon.Manager
{
    /// <summary>
    /// The folder and URL of the next download, set before a DownloadManager is started.
    /// </summary>
    public class DownloadParamesMgr
    {
        public static DownloadParamesMgr Instance { get; } = new DownloadParamesMgr();

        public string LocalSavePath { get; set; }

        public string DownloadUrl { get; set; }
    }
}
