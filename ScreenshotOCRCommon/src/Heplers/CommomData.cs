using System.Collections.Generic;

namespace ScreenshotOCRCommon.Heplers
{
    /// <summary>
    /// The OCR and translation language lists (flag to display name) of the UI language, shared by
    /// the app's views.
    /// </summary>
    public static class CommomData
    {
        public static Dictionary<string, string> OCRList;

        public static Dictionary<string, string> TrList;

        /// <summary>
        /// Loads both lists for a UI language flag such as "en" or "zhcn".
        /// </summary>
        public static void initData(string currentLanguage)
        {
            OCRList = GetResourceFileHelper.GetOCRLanInfo(currentLanguage);
            TrList = GetResourceFileHelper.GetTranslateLanInfo(currentLanguage);
        }
    }
}
