// Stand-in for TS.Downloader.DownloadProgressChangedEventArgs: the progress figures that
// ScreenshotOCRCommon's DownloadManager fills while it downloads.
using System;

namespace TS.Downloader
{
    /// <summary>
    /// Bytes received so far and the total announced by the server (-1 when unknown).
    /// </summary>
    public class DownloadProgressChangedEventArgs : EventArgs
    {
        public DownloadProgressChangedEventArgs(long bytesReceived, long totalBytesToReceive)
        {
            BytesReceived = bytesReceived;
            TotalBytesToReceive = totalBytesToReceive;
        }

        public long BytesReceived { get; }

        public long TotalBytesToReceive { get; }
    }
}
