using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using SkiaSharp;

namespace ScreenshotOCR.Tests
{
    /// <summary>
    /// Models and images for the recognition tests.
    /// </summary>
    internal static class OcrTestData
    {
        /// <summary>
        /// Lays out RecModel/&lt;flag&gt;/ under root from RapidOcrNet's bundled Latin model (copied
        /// beside the tests), its dictionary passed through map.
        /// </summary>
        public static void LayOutModel(string root, string flag, Func<string, string> map)
        {
            string bundled = Path.Combine(AppContext.BaseDirectory, "models", "v5");
            string dir = Path.Combine(root, "RecModel", flag);
            Directory.CreateDirectory(dir);
            File.Copy(Path.Combine(bundled, "latin_PP-OCRv5_rec_mobile_infer.onnx"), Path.Combine(dir, "rec.onnx"), true);
            File.WriteAllLines(Path.Combine(dir, "dict.txt"), File.ReadAllLines(Path.Combine(bundled, "ppocrv5_latin_dict.txt")).Select(map));
        }

        /// <summary>
        /// A zip of a &lt;flag&gt;/ folder holding a dictionary, as the server serves a model.
        /// </summary>
        public static string ModelZip(string root, string flag)
        {
            string source = Path.Combine(root, "zipped");
            Directory.CreateDirectory(Path.Combine(source, flag));
            File.WriteAllText(Path.Combine(source, flag, "dict.txt"), "a");
            string zip = Path.Combine(root, flag + ".zip");
            ZipFile.CreateFromDirectory(source, zip);
            lock (typeof(OcrTestData))
            {
                // The program runs 7z\7z.exe beside it; off Windows the stand-in's apphost is 7z.
                string sevenZip = Path.Combine(AppContext.BaseDirectory, "7z");
                if (!File.Exists(Path.Combine(sevenZip, "7z.exe")))
                {
                    File.Copy(Path.Combine(sevenZip, "7z"), Path.Combine(sevenZip, "7z.exe"));
                }
            }
            return zip;
        }

        /// <summary>
        /// Writes a white PNG with the words in black (none when words is null).
        /// </summary>
        public static string DrawImage(string path, string words)
        {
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
    }
}
