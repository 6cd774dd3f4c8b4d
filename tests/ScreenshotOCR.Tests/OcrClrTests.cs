/*
 * Drives the shared OCRImpl instance directly. A Latin model is laid out once under RecModel/en in
 * a temp folder, and each test points the instance at that folder and picks a language before
 * recognizing. Recognition gives 0 and the text for an image with words, 2 and empty text for a
 * blank image, and 1 and empty text for a missing file. Asking for ja, which has no model folder,
 * makes ChangeLanguage return false and raise a log message. The "OCRImpl" collection keeps these
 * tests from running in parallel with others that share the instance.
 */
using System;
using System.IO;
using OCRCLR;
using Xunit;

namespace ScreenshotOCR.Tests
{
    /// <summary>
    /// OCRImpl as FunctionHepler.DoRecognition drives it: resource folder, ChangeLanguage, Recognition.
    /// </summary>
    [Collection("OCRImpl")]
    public class OcrClrTests
    {
        /// <summary>
        /// A static initializer runs once for the type, so the model is copied once for all tests;
        /// the copy overwrites files left by earlier runs.
        /// </summary>
        private static readonly string s_resources = LayOutLatinModel();

        private static string LayOutLatinModel()
        {
            string root = Path.Combine(Path.GetTempPath(), "OcrClrTests");
            OcrTestData.LayOutModel(root, "en", line => line);
            return root;
        }

        private static string DrawImage(string name, string words)
        {
            return OcrTestData.DrawImage(Path.Combine(s_resources, name), words);
        }

        private static OCRImpl LoadLatin()
        {
            // Instance() gives the shared object, so each test sets its own base path and language
            // again instead of relying on an earlier test.
            OCRImpl ocr = OCRImpl.Instance();
            ocr.ChangeOCRResourcesBasePath(s_resources);
            Assert.True(ocr.ChangeLanguage(OCRLanguage.en));
            return ocr;
        }

        [Fact]
        public void Recognition_ReadsTheWordsOfAnImage()
        {
            Assert.Equal(0, LoadLatin().Recognition(DrawImage("words.png", "Hello World"), out string text));
            Assert.Contains("Hello World", text);
        }

        [Fact]
        public void Recognition_BlankImage_ReturnsTwo()
        {
            Assert.Equal(2, LoadLatin().Recognition(DrawImage("blank.png", null), out string text));
            Assert.Equal(string.Empty, text);
        }

        [Fact]
        public void Recognition_MissingFile_ReturnsOne()
        {
            Assert.Equal(1, LoadLatin().Recognition(Path.Combine(s_resources, "missing.png"), out string text));
            Assert.Equal(string.Empty, text);
        }

        [Fact]
        public void ChangeLanguage_WithoutModelFolder_ReturnsFalseAndLogs()
        {
            OCRImpl ocr = OCRImpl.Instance();
            ocr.ChangeOCRResourcesBasePath(s_resources);
            string message = null;
            // Keeps the message of the last log event raised while the handler is attached.
            OCRLogEventHandler handler = (sender, e) => message = e.Message;
            ocr.OCRLogEvent += handler;
            try
            {
                Assert.False(ocr.ChangeLanguage(OCRLanguage.ja));
            }
            finally
            {
                ocr.OCRLogEvent -= handler;
            }
            Assert.False(string.IsNullOrEmpty(message));
        }
    }
}
