// Stand-in for TranslateCLR.Translate, the client of the online translation service, which can't
// be had: it translates nothing, returns 0 (success) and hands the input text back.
namespace TranslateCLR
{
    /// <summary>
    /// Translation of a text from a source language (null: detect) to a target language.
    /// </summary>
    public static class Translate
    {
        /// <summary>
        /// Returns 0 and the input text as the output.
        /// </summary>
        public static int DoTranslate(string srcLanguage, string tarLanguage, string inputText, out string outputText)
        {
            outputText = inputText;
            return 0;
        }

        /// <summary>
        /// As above; prostr (the text asked again) changes nothing here.
        /// </summary>
        public static int DoTranslate(string srcLanguage, string tarLanguage, string inputText, out string outputText, string prostr)
        {
            return DoTranslate(srcLanguage, tarLanguage, inputText, out outputText);
        }
    }
}
