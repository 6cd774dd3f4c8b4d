// Stand-in for the native recognition engine that OCRCLR.OCRImpl drives (the object behind its
// IOCRWordIntelligent pointer). It hands the work on to NuGet RapidOcrNet: the detector and the
// classifier are RapidOcrNet's bundled PP-OCRv5 models (models/v5 beside the program), the
// recognition model and its dictionary are those of the language loaded.
using System;
using System.IO;
using System.Linq;
using RapidOcrNet;

namespace OCREngine
{
    /// <summary>
    /// Text recognition over one loaded language model.
    /// </summary>
    public class OCRWordIntelligent : IDisposable
    {
        private RapidOcr m_ocr = null;

        /// <summary>
        /// Loads a recognition model and its dictionary beside the bundled detector and
        /// classifier; the previous model is released once the new one has loaded. Throws when a
        /// file is missing or cannot be loaded.
        /// </summary>
        public void LoadRecModel(string recModelPath, string keysPath)
        {
            string dir = Path.Combine(AppContext.BaseDirectory, RapidOcr.ModelsFolderName, RapidOcr.ModelsVersion);
            RapidOcr ocr = new RapidOcr();
            try
            {
                ocr.InitModels(Path.Combine(dir, RapidOcr.DefaultDetModelPath), Path.Combine(dir, RapidOcr.DefaultClsModelPath), recModelPath, keysPath, 0);
            }
            catch
            {
                ocr.Dispose();
                throw;
            }
            m_ocr?.Dispose();
            m_ocr = ocr;
        }

        /// <summary>
        /// Returns the text lines found in the image, top to bottom; none for an image without
        /// text. Throws when no model is loaded or the image cannot be read.
        /// </summary>
        public string[] Recognize(string imagePath)
        {
            if (m_ocr == null)
            {
                throw new InvalidOperationException("No recognition model is loaded.");
            }
            return m_ocr.Detect(imagePath, RapidOcrOptions.Default).TextBlocks.Select(b => b.Text).ToArray();
        }

        public void Dispose()
        {
            m_ocr?.Dispose();
            m_ocr = null;
        }
    }
}
