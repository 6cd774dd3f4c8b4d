using ScreenshotOCRCommon.Heplers;
using ScreenshotOCRCommon.Message;
using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using TS.Downloader;

namespace ScreenshotOCRCommon.Manager
{
    /// <summary>
    /// Downloads one URL into a folder, under the URL's file name, on a background task. The
    /// events come from that task: started, progress, then completed (IsSuccess false on an HTTP
    /// error or any failure), or cancelled when the request is cancelled or times out.
    /// </summary>
    public class DownloadManager
    {
        private static readonly HttpClient _client = new HttpClient();

        public event EventHandler DownloadStaredEvent;
        public event EventHandler<DownloadProgressChangedEventArgs> DownloadProgressEvent;
        public event EventHandler<DownloadCompletedEventArgs> DownloadCompletedEvent;
        public event EventHandler DownloadCancelledEvent;

        /// <summary>
        /// Starts the download of url into localSavePath and returns at once. A partly written
        /// file is deleted.
        /// </summary>
        public void StartDownload(string localSavePath, string url)
        {
            Task.Run(() => Download(localSavePath, url));
        }

        private async Task Download(string localSavePath, string url)
        {
            string filePath = null;
            bool isSuccess = false;
            try
            {
                DownloadStaredEvent?.Invoke(this, EventArgs.Empty);
                filePath = Path.Combine(localSavePath, Path.GetFileName(new Uri(url).LocalPath));
                using (HttpResponseMessage response = await _client.GetAsync(url, HttpCompletionOption.ResponseHeadersRead))
                {
                    response.EnsureSuccessStatusCode();
                    long total = response.Content.Headers.ContentLength ?? -1;
                    Directory.CreateDirectory(localSavePath);
                    using (Stream source = await response.Content.ReadAsStreamAsync())
                    using (FileStream target = File.Create(filePath))
                    {
                        byte[] buffer = new byte[81920];
                        long received = 0;
                        int read;
                        while ((read = await source.ReadAsync(buffer, 0, buffer.Length)) > 0)
                        {
                            await target.WriteAsync(buffer, 0, read);
                            received += read;
                            DownloadProgressEvent?.Invoke(this, new DownloadProgressChangedEventArgs(received, total));
                        }
                    }
                }
                isSuccess = true;
            }
            catch (OperationCanceledException ex)
            {
                OCRLogHelper.WriteErrorLog("Download cancelled " + url + " =======> " + ex.Message);
                if (File.Exists(filePath))
                    File.Delete(filePath);
                DownloadCancelledEvent?.Invoke(this, EventArgs.Empty);
                return;
            }
            catch (Exception ex)
            {
                OCRLogHelper.WriteErrorLog("Download failed " + url + " =======> " + ex.Message);
                if (File.Exists(filePath))
                    File.Delete(filePath);
            }
            DownloadCompletedEvent?.Invoke(this, new DownloadCompletedEventArgs(isSuccess));
        }
    }
}
