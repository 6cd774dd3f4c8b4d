using OCRCLR;
using System.Collections.Generic;

namespace ScreenshotOCRCommon.Enum
{
    /// <summary>
    /// OCR language flags (the names of the RecModel folders) and the engine languages they select.
    /// </summary>
    public static class OCRLanguageEnum
    {
        public static readonly Dictionary<string, OCRLanguage> OCRLanguageEnumList = new Dictionary<string, OCRLanguage>
        {
            { "en", OCRLanguage.en },
            { "zh_CN", OCRLanguage.zh_CN },
            { "zh_TW", OCRLanguage.zh_TW },
            { "ja", OCRLanguage.ja },
            { "ko", OCRLanguage.ko },
            { "de", OCRLanguage.de },
            { "fr", OCRLanguage.fr },
            { "es", OCRLanguage.es },
            { "it", OCRLanguage.it },
            { "pt", OCRLanguage.pt },
        };
    }
}
