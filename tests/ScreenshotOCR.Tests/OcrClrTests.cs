using System;
using System.IO;
using OCRCLR;
using SkiaSharp;
using Xunit;

namespace ScreenshotOCR.Tests
{
    /// <summary>
    /// OCRImpl as FunctionHepler.DoRecognition drives it: resource folder, ChangeLanguage, Recognition.
    /// </summary>
    [Collection("OCRImpl")]
    public class OcrClrTests
    {
        private static readonly string s_resources = LayOutLatinModel();

        /// <summary>
        /// RecModel/en/ laid out from RapidOcrNet's bundled Latin model (copied beside the tests).
        /// </summary>
        private static string LayOutLatinModel()
        {
            string root = Path.Combine(Path.GetTempPath(), "OcrClrTests");
            string dir = Path.Combine(root, "RecModel", "en");
            string bundled = Path.Combine(AppContext.BaseDirectory, "models", "v5");
            Directory.CreateDirectory(dir);
            File.Copy(Path.Combine(bundled, "latin_PP-OCRv5_rec_mobile_infer.onnx"), Path.Combine(dir, "rec.onnx"), true);
            File.Copy(Path.Combine(bundled, "ppocrv5_latin_dict.txt"), Path.Combine(dir, "dict.txt"), true);
            return root;
        }

        private static string DrawImage(string name, string words)
        {
            string path = Path.Combine(s_resources, name);
            using (SKBitmap bitmap = new SKBitmap(480, 120))
            {
                using (SKCanvas canvas = new SKCanvas(bitmap))
                using (SKFont font = new SKFont(SKTypeface.Default, 40))
                using (SKPaint paint = new SKPaint { Color = SKColors.Black })
                {
                    canvas.Clear(SKColors.White);
                    if (words != null)
                    {
                        canvas.DrawText(words, 20, 75, font, paint);
                    }
                }
                using (FileStream stream = File.Create(path))
                {
                    bitmap.Encode(stream, SKEncodedImageFormat.Png, 100);
                }
            }
            return path;
        }

        private static OCRImpl LoadLatin()
        {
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
