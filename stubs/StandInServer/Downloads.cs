// Stand-in for the vendor's file server: downloads/RecModel/<flag>.zip, a zip of the folder
// <flag>/ with that language's recognition model rec.onnx and dictionary dict.txt (the layout
// OCRCLR reads). The Latin flags get RapidOcrNet's bundled Latin model (models/v5 beside the
// program); the other languages have no model that can be had here and answer 404.
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;

namespace StandInServer
{
    public partial class Server
    {
        private static readonly string[] LatinFlags = { "en", "de", "fr", "es", "it", "pt" };

        partial void MapDownloads()
        {
            Map("GET", "downloads/RecModel/", (context, rest) =>
            {
                string flag = rest.EndsWith(".zip") ? rest.Substring(0, rest.Length - 4) : null;
                if (!LatinFlags.Contains(flag))
                {
                    Reply(context, Encoding.UTF8.GetBytes("not found"), "text/plain", 404);
                    return;
                }
                string models = Path.Combine(AppContext.BaseDirectory, "models", "v5");
                using (MemoryStream zip = new MemoryStream())
                {
                    using (ZipArchive archive = new ZipArchive(zip, ZipArchiveMode.Create, true))
                    {
                        archive.CreateEntryFromFile(Path.Combine(models, "latin_PP-OCRv5_rec_mobile_infer.onnx"), flag + "/rec.onnx", CompressionLevel.Fastest);
                        archive.CreateEntryFromFile(Path.Combine(models, "ppocrv5_latin_dict.txt"), flag + "/dict.txt", CompressionLevel.Fastest);
                    }
                    Reply(context, zip.ToArray(), "application/zip");
                }
            });
        }
    }
}
