namespace OCRCLR
{
    /// <summary>
    /// Recognition languages, named after their OCR flags and model folders RecModel/&lt;flag&gt;;
    /// en (0) is the fallback.
    /// </summary>
    public enum OCRLanguage
    {
        en = 0,
        zh_CN,
        zh_TW,
        ja,
        ko,
        de,
        fr,
        es,
        it,
        pt
    }
}
