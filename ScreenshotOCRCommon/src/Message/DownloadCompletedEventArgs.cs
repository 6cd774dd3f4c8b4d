using System;

namespace ScreenshotOCRCommon.Message
{
    /// <summary>
    /// Outcome of a download: IsSuccess is true when the whole file was saved.
    /// </summary>
    public class DownloadCompletedEventArgs : EventArgs
    {
        public DownloadCompletedEventArgs(bool isSuccess)
        {
            IsSuccess = isSuccess;
        }

        public bool IsSuccess { get; }
    }
}
