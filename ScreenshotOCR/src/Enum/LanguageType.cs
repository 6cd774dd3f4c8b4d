/*
 * Interface languages, numbered in the order listed from English as 0 up to Ko as 11.
 */
namespace ScreenshotOCR.Enum
{
    /// <summary>
    /// The interface languages.
    /// </summary>
    public enum LanguageType
    {
        English,
        ZhCn,
        ZhTw,
        Ar,
        Fr,
        German,
        It,
        Ja,
        Pt,
        Ru,
        Spanish,
        Ko
    }
}
