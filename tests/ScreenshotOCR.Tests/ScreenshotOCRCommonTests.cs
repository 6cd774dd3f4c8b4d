/*
 * Tests FunctionHepler's recognition, including a language switch driven by the isChangeLan
 * setting, and its extraction of a model zip with the 7z tool beside the program. It also tests
 * DownloadManager fetching model zips from a local server. Tests that change
 * Environment.CurrentDirectory, which is process-wide, restore it in a finally block. The
 * "OCRImpl" collection keeps them from running in parallel with the other tests on the shared OCR
 * instance.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading.Tasks;
using ScreenshotOCRCommon.Enum;
using ScreenshotOCRCommon.Heplers;
using ScreenshotOCRCommon.Manager;
using StandInServer;
using Xunit;

namespace ScreenshotOCR.Tests
{
    /// <summary>
    /// ScreenshotOCRCommon's recognition and model download, as the program joins them.
    /// </summary>
    [Collection("OCRImpl")]
    public class ScreenshotOCRCommonTests
    {
        private static string NewFolder()
        {
            // A new Guid-named folder per call, so tests and repeated runs never share files.
            string dir = Path.Combine(Path.GetTempPath(), "ScreenshotOCRCommonTests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        [Fact]
        public void DoRecognition_WithChangedLanguage_LoadsItsModelReadsTheImageAndClearsTheFlag()
        {
            string root = NewFolder();
            // A copy of the shipped Setting.json is placed in root, which becomes the working
            // directory for the calls below.
            File.Copy(Path.Combine(AppContext.BaseDirectory, "Setting.json"), Path.Combine(root, "Setting.json"));
            OcrTestData.LayOutModel(root, "en", line => line);
            // Only the fr model, with its upper-cased dictionary, reads "hello" as "HELLO".
            OcrTestData.LayOutModel(root, "fr", line => line.ToUpperInvariant());
            string image = OcrTestData.DrawImage(Path.Combine(root, "words.png"), "hello world");
            string cwd = Environment.CurrentDirectory;
            Environment.CurrentDirectory = root;
            try
            {
                FunctionHepler.ChangeOCRResourcesBasePath(root);
                // The first call of the process loads its language (en) whatever the flag says.
                FunctionHepler.DoRecognition("en", image, out string text);
                // The flag set to "True" is what makes the next DoRecognition load the model of
                // its language (fr); that call then sets the flag back to "False".
                JsonHepler.ChangeJson("isChangeLan", "True");

                Assert.Equal(0, FunctionHepler.DoRecognition("fr", image, out text));
                Assert.Contains("HELLO", text);
                Assert.Equal("False", JsonHepler.GetJsonValue("isChangeLan"));

                // The timed run, as the hidden-window capture makes it: the text, as a success.
                List<OCRState> states = new List<OCRState>();
                // IsOCRavailable must answer true for MainDoRecognition to run; every state it
                // reports is recorded in order.
                FunctionHepler.IsOCRAvailable available = () => true;
                FunctionHepler.ChangeOCRState changed = states.Add;
                FunctionHepler.IsOCRavailable += available;
                FunctionHepler.ChangeOCRstate += changed;
                try
                {
                    // A successful run reports exactly Start and then Success and returns the
                    // recognized text.
                    Assert.Contains("HELLO", FunctionHepler.MainDoRecognition("fr", image));
                    Assert.Equal(new[] { OCRState.Start, OCRState.Success }, states);
                }
                finally
                {
                    FunctionHepler.IsOCRavailable -= available;
                    FunctionHepler.ChangeOCRstate -= changed;
                }
            }
            finally
            {
                // The working directory is process-wide, so it is put back even when an assertion
                // fails.
                Environment.CurrentDirectory = cwd;
            }
        }

        [Fact]
        public void DecompressFile_RunsTheExtractorBesideTheProgramFromAnyWorkingDirectory()
        {
            string root = NewFolder();
            // Builds a zip holding de/dict.txt and makes sure 7z.exe exists beside the tests.
            string zip = OcrTestData.ModelZip(root, "de");
            string cwd = Environment.CurrentDirectory;
            // The working directory is moved away from the program folder, so extraction only
            // works if the extractor is found beside the program and not relative to the working
            // directory.
            Environment.CurrentDirectory = root;
            try
            {
                FunctionHepler.DecompressFile(zip, Path.Combine(root, "RecModel"));
            }
            finally
            {
                Environment.CurrentDirectory = cwd;
            }
            // The zip's de folder lands under RecModel, and the zip itself is deleted after
            // extraction.
            Assert.True(File.Exists(Path.Combine(root, "RecModel", "de", "dict.txt")));
            Assert.False(File.Exists(zip));
        }

        private static bool Download(string url, string dir)
        {
            // Ends with the success flag of the completed event, or false if the download is
            // cancelled; the wait is bounded at 60 seconds.
            TaskCompletionSource<bool> done = new TaskCompletionSource<bool>();
            DownloadManager manager = new DownloadManager();
            manager.DownloadCompletedEvent += (sender, e) => done.TrySetResult(e.IsSuccess);
            manager.DownloadCancelledEvent += (sender, e) => done.TrySetResult(false);
            manager.StartDownload(dir, url);
            Assert.True(done.Task.Wait(60000));
            return done.Task.Result;
        }

        [Fact]
        public void DownloadManager_SavesTheModelZipUnderTheUrlFileName()
        {
            string dir = NewFolder();
            using (Server server = Server.Start())
            {
                Assert.True(Download(server.BaseUrl + "/downloads/RecModel/de.zip", dir));
            }
            using (ZipArchive zip = ZipFile.OpenRead(Path.Combine(dir, "de.zip")))
            {
                // Entry names are sorted, so the order they were stored in the zip does not
                // matter.
                Assert.Equal(new[] { "de/dict.txt", "de/rec.onnx" }, zip.Entries.Select(e => e.FullName).OrderBy(n => n));
            }
        }

        [Fact]
        public void DownloadManager_NotFound_ReportsFailureAndLeavesNoFile()
        {
            string dir = NewFolder();
            using (Server server = Server.Start())
            {
                // A zip the server doesn't have counts as a failure, and no file, partial or
                // empty, is left in the folder.
                Assert.False(Download(server.BaseUrl + "/downloads/RecModel/ja.zip", dir));
            }
            Assert.Empty(Directory.GetFiles(dir));
        }
    }
}
