/*
 * Shows the product feedback dialog and provides zip helpers that pack a folder's files into one
 * archive. The static constructor loads the shared resource dictionaries before any member runs.
 * ShowFeedBackWin refuses to run until the host has assigned CommonUrlAction.CompressLog. It takes
 * language and product ID from ResourceDictionaryHelper when the caller leaves them at their
 * defaults, then builds the view on the UI thread. CreateZipFile can first copy the matching files
 * into a temporary logFile subfolder with CopyFile, packs them through FileZipEntry, and then
 * removes that subfolder.
 */
using System;
using System.Linq;
using System.Windows;
using CommonRegister.ViewModels;
using CommonRegister.Models.HttpJsons;
using CommonRegister.Views;
using ICSharpCode.SharpZipLib.Zip;
using System.IO;
using System.Globalization;
using CommonRegister.Models;
using CommonRegister.Web;

namespace CommonRegister.Helpers
{
    public class FeedBackHelper
    {
        /// <summary>
        /// Because Obsolete is given true, any use of Instance is a compile error; the getter would
        /// only return null.
        /// </summary>
        [Obsolete("此方法已无效，该对象的方法已全部改成静态方法，将解决方案中所有的FeedBackHelper.Instance替换成FeedBackHelper即可", true)]
        public static FeedBackHelper Instance { get { return null; } }
        static FeedBackHelper()
        {
            // Runs once, before the first use of any FeedBackHelper member, so resources are
            // loaded before ShowFeedBackWin reads CurrentCulture or ProductInfo.
            ResourceDictionaryHelper.Init();
        }

        #region internal function
        /// <summary>
        /// 记录日志
        /// </summary>
        /// <param name="log"></param>
        internal static void WriteLog(string log)
        {
            LogHelper.WriteLog("FeedBackHelper Log:" + log);
        }

        #endregion

        #region public function

        /// <summary>
        /// 获取反馈窗体
        /// </summary>
        /// <param name="culture">需要初始化的使用的语言</param>
        /// <param name="pid">产品id,如果不填的话，将使用当前产品的ID</param>
        /// <param name="owner">窗体拥有者(如果为null时要简单的模态窗体)</param>
        public static void ShowFeedBackWin(CultureInfo culture = null, int pid = 0, string info = "", Window owner = null)
        {
            // This check runs before any UI work and throws to the caller, while later failures
            // inside the dispatcher call are only logged.
            if (CommonUrlAction.CompressLog == null)
            {
                throw new Exception("Must subscribe CommonUrlAction.CompressLog event!");
            }

            if (culture != null)
            {
                // A culture passed in also switches the shared language resources, not just this
                // window.
                ResourceDictionaryHelper.InitLanguageResource(culture);

            }
            else
            {
                culture = ResourceDictionaryHelper.CurrentCulture;
            }

            if (pid == 0)
            {
                // Zero means no product ID was given, so the current product's ID is used.
                pid = ResourceDictionaryHelper.ProductInfo.ProductID;
            }

            // Invoke is synchronous and ShowDialog is modal, so ShowFeedBackWin returns only after
            // the feedback window has closed.
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                try
                {
                    // The view uses the shared MainViewModel.Instance as DataContext, so the
                    // language and images set on it below also affect other views bound to that
                    // instance.
                    FeedBackView feedBackView = new FeedBackView(culture, pid, info) { DataContext = MainViewModel.Instance };
                    MainViewModel.Instance.CurrentLanguage = culture;
                    MainViewModel.Instance.InitImages();
                    // Arabic is the only language switched to a right-to-left layout here.
                    if (culture.TwoLetterISOLanguageName == "ar")
                    {
                        feedBackView.FlowDirection = FlowDirection.RightToLeft;
                    }

                    if (owner != null)
                    {
                        feedBackView.Owner = owner;
                    }
                    // Without an owner the dialog is still modal; it is just not tied to a parent
                    // window.
                    feedBackView.ShowDialog();
                }
                catch (Exception ex)
                {
                    LogHelper.WriteExceptionLog("ShowFeedbackView", ex);
                }
            }));


        }

        #region make zip

        /// <summary>
        /// 创建压缩包
        /// </summary>
        /// <param name="filesPath">文件路径</param>
        /// <param name="copy">是否copy到临时文件路径再进行压缩</param>
        /// <param name="targetPath">目标路径，可选</param>
        /// <param name="fileZipName">文件名称，可选</param>
        /// <param name="fileType">文件类型，可选</param>
        public static void CreateZipFile(string filesPath, bool copy, string targetPath = "", string fileZipName = "", string fileType = "*")
        {
            // A missing source folder is only reported on the console; no zip is made and nothing
            // is thrown.
            if (!Directory.Exists(filesPath))
            {
                Console.WriteLine("Cannot find directory '{0}'", filesPath);
                return;
            }
            if (string.IsNullOrEmpty(targetPath))
            {
                targetPath = filesPath;
            }

            if (string.IsNullOrEmpty(fileZipName))
            {
                fileZipName = "\\" + "fileZip.zip";
            }
            else
            {
                fileZipName = "\\" + fileZipName;
            }
            // Example: filesPath C:\logs with no targetPath and no name gives C:\logs\fileZip.zip.
            // Because the name is always joined with a backslash, a targetPath that ends in one
            // yields a doubled separator.
            string zipFilePath = targetPath + fileZipName;

            if (File.Exists(zipFilePath))
            {
                // The old archive is removed before the file list is taken, so it is never packed
                // into the new one.
                File.Delete(zipFilePath);
            }

            if (copy)
            {
                DirectoryInfo d = new DirectoryInfo(filesPath);
                // Copied files go into the logFile subfolder of the source, with the extension
                // filter applied during the copy. filesPath then points at the copy, so only those
                // files are zipped.
                d.CreateSubdirectory("logFile");
                string newFilesPath = Path.Combine(filesPath, "logFile");
                CopyFile(filesPath, newFilesPath, fileType);
                filesPath = newFilesPath;
            }

            try
            {
                // GetFiles lists only top-level files, so subfolders such as logFile are not
                // packed. The list is taken before File.Create, so an archive written into the
                // same folder does not include itself.
                String[] filenames = Directory.GetFiles(filesPath);
                using (ZipOutputStream s = new ZipOutputStream(File.Create(zipFilePath)))
                {
                    // 9 is SharpZipLib's highest compression level; the 50 KB buffer is reused for
                    // every entry.
                    s.SetLevel(9);
                    byte[] buffer = new byte[50 * 1024];
                    foreach (string file in filenames)
                    {
                        if (fileType != "*")
                        {
                            // A file matches when its lowercased extension contains fileType, for
                            // example "log" matches ".log".
                            if (Path.GetExtension(file).ToLower().Contains(fileType))
                            {
                                FileZipEntry(file, s, buffer);
                            }
                        }
                        else
                        {
                            FileZipEntry(file, s, buffer);
                        }
                    }
                    s.Finish();
                    s.Close();
                }
            }
            catch (Exception e)
            {
                // Errors while zipping go only to the console, so the caller gets no sign of
                // failure.
                Console.WriteLine("Exception during processing {0}", e);
            }
            finally
            {
                if (copy)
                {
                    // filesPath was reassigned to the logFile copy, so this deletes the temporary
                    // folder and its copies, not the source files.
                    Directory.Delete(filesPath, true);
                }
            }





        }

        private static void FileZipEntry(string file, ZipOutputStream s, byte[] buffer)
        {
            // Each entry is named by the file name alone, which gives a flat archive, and is
            // stamped with the current time rather than the file's own time.
            ZipEntry entry = new ZipEntry(Path.GetFileName(file));
            entry.DateTime = DateTime.Now;
            s.PutNextEntry(entry);

            using (FileStream fs = File.OpenRead(file))
            {
                int sourceBytes;
                do
                {
                    // Read returns 0 at end of file, which ends the loop; the final zero-length
                    // write adds nothing.
                    sourceBytes = fs.Read(buffer, 0, buffer.Length);
                    s.Write(buffer, 0, sourceBytes);
                } while (sourceBytes > 0);
            }
        }

        public static void CopyFile(string src, string saveFilePath, string fileType = "*")
        {
            // Copies top-level files only, using the same extension filter as CreateZipFile; a
            // file already present at the destination is left as it is.
            String[] filenames = Directory.GetFiles(src);
            foreach (string file in filenames)
            {
                if (fileType != "*")
                {
                    if (Path.GetExtension(file).ToLower().Contains(fileType))
                    {
                        string fileName = saveFilePath + "\\" + Path.GetFileName(file);
                        if (!File.Exists(fileName))
                            File.Copy(file, fileName, true);
                    }
                }
                else
                {
                    string fileName = saveFilePath + "\\" + Path.GetFileName(file);
                    if (!File.Exists(fileName))
                        File.Copy(file, fileName, true);
                }
            }
        }


        #endregion





        #endregion
    }
}
