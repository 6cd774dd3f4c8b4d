/*
 * Opens a browser on a translation page for a piece of text. The text is URL-encoded, then, when
 * the current UI language is "zhcn", the target language code is mapped to Baidu's code and a
 * Baidu Translate URL is built, copied to the clipboard and opened; for any other language, a
 * Google Translate URL using the code as given is opened. Any exception along the way is caught
 * and only logged.
 */
namespace ScreenshotOCR.Heplers
{
    using System;
    using System.Diagnostics;
    using System.Threading.Tasks;
    using System.Web;
    using System.Windows;

    public class GooleTrHepler
    {
        public static void OpenGooleTranslate(string currentlanguage, string tarFlag, string tarText)
        {
            // The logger is created on each call and used only in the catch block.
            Logger log = new Logger();
            try
            {
                // Spaces become "+" and other reserved characters are percent-escaped, so the text
                // can be placed both in a query string and in the URL fragment.
                string encode = HttpUtility.UrlEncode(tarText);
                string url;
                // An exact, case-sensitive match; any other value, including "zh-CN" or null,
                // takes the Google branch.
                if (currentlanguage == "zhcn")
                {
                    string baidutarFlag = TranslateTatFlag(tarFlag);
                    string parameters = "https://fanyi.baidu.com/translate?aldtype=16047&query=&keyfrom=baidu&smartresult=dict&lang=auto2";
                    // The mapped code is appended straight after "lang=auto2" and repeated in the
                    // fragment; for tarFlag "ja" the mapping gives "jp", producing
                    // "...lang=auto2jp#auto/jp/" followed by the encoded text.
                    url = $"{parameters}{baidutarFlag}#auto/{baidutarFlag}/{encode}";
                    if (!string.IsNullOrEmpty(url))
                    {
                        // The URL is put on the clipboard before the browser starts; if this call
                        // throws, the outer catch logs the error and the browser is never opened.
                        Clipboard.SetDataObject(url);
                        // A URL opens in the default browser only through shell execute, which
                        // Process.Start no longer uses by default.
                        Process.Start(new ProcessStartInfo(url) { UseShellExecute = true });
                        try
                        {
                            Task.Run(()=> { });
                        }
                        catch 
                        {

                        }                     
                    }
                }
                else
                {
                    string parameters = "https://translate.google.com/?sl=auto&tl=";
                    // Here tarFlag is used unchanged, so for "ja" and the text "hello world" the
                    // URL ends "tl=ja&text=hello+world&op=translate".
                    url = $"{parameters}{tarFlag}&text={encode}&op=translate";
                    Process.Start(new ProcessStartInfo(url) { UseShellExecute = true });
                }
               
            }
            catch (Exception)
            {
                // Only a fixed message is logged; the exception object and its details are not
                // passed on.
                log.Error("OpenGooleTranslate error");
            }
        }
        /// <summary> 根据谷歌语言标识返回对应的百度语言标识 </summary>
        public static string TranslateTatFlag(string tarFlag)
        {
            // Starts as the input, so any code without a case below, such as "en", "de" or "it",
            // passes through unchanged; a null input also returns null, since no case matches it.
            string baidutarFlag = tarFlag;
            // Maps Google-style codes to Baidu's codes: for example "fr" becomes "fra", "zh-TW"
            // becomes "cht" and "ja" becomes "jp".
            switch (tarFlag)
            {
                case "fr": baidutarFlag = "fra"; break;
                case "es": baidutarFlag = "spa"; break;
                case "zh-TW": baidutarFlag = "cht"; break;
                case "zh-CN": baidutarFlag = "zh"; break;
                case "af": baidutarFlag = "afr"; break;
                case "sq": baidutarFlag = "alb"; break;
                case "am": baidutarFlag = "amh"; break;
                case "ar": baidutarFlag = "ara"; break;
                case "hy": baidutarFlag = "arm"; break;
                case "az": baidutarFlag = "aze"; break;
                case "eu": baidutarFlag = "baq"; break;
                case "be": baidutarFlag = "bel"; break;
                case "bn": baidutarFlag = "ben"; break;
                case "bs": baidutarFlag = "bos"; break;
                case "bg": baidutarFlag = "bul"; break;
                case "ca": baidutarFlag = "cat"; break;
                case "co": baidutarFlag = "cos"; break;
                case "hr": baidutarFlag = "hrv"; break;
                case "da": baidutarFlag = "dan"; break;
                case "eo": baidutarFlag = "epo"; break;
                case "et": baidutarFlag = "est"; break;
                case "tl": baidutarFlag = "fil"; break;
                case "fi": baidutarFlag = "fin"; break;
                case "gl": baidutarFlag = "glg"; break;
                case "ka": baidutarFlag = "geo"; break;
                case "gu": baidutarFlag = "guj"; break;
                case "ha": baidutarFlag = "hau"; break;
                case "he": baidutarFlag = "heb"; break;
                case "is": baidutarFlag = "ice"; break;
                case "ig": baidutarFlag = "ibo"; break;
                case "ga": baidutarFlag = "gle"; break;
                case "ja": baidutarFlag = "jp"; break;
                case "jv": baidutarFlag = "jav"; break;
                case "kn": baidutarFlag = "kan"; break;
                case "km": baidutarFlag = "hkm"; break;
                case "rw": baidutarFlag = "kin"; break;
                case "ko": baidutarFlag = "kor"; break;
                case "ku": baidutarFlag = "kur"; break;
                case "ky": baidutarFlag = "kir"; break;
                case "lo": baidutarFlag = "lao"; break;
                case "lv": baidutarFlag = "lav"; break;
                case "lt": baidutarFlag = "lit"; break;
                case "lb": baidutarFlag = "ltz"; break;
                case "mk": baidutarFlag = "mac"; break;
                case "ms": baidutarFlag = "may"; break;
                case "ml": baidutarFlag = "mal"; break;
                case "mt": baidutarFlag = "mlt"; break;
                case "mi": baidutarFlag = "mao"; break;
                case "mr": baidutarFlag = "mar"; break;
                case "my": baidutarFlag = "bur"; break;
                case "ne": baidutarFlag = "nep"; break;
                case "no": baidutarFlag = "nor"; break;
                case "or": baidutarFlag = "ori"; break;
                case "ps": baidutarFlag = "pus"; break;
                case "fa": baidutarFlag = "per"; break;
                case "pa": baidutarFlag = "pan"; break;
                case "ro": baidutarFlag = "rom"; break;
                case "sr": baidutarFlag = "srp"; break;
                case "sn": baidutarFlag = "sna"; break;
                case "sd": baidutarFlag = "snd"; break;
                case "si": baidutarFlag = "sin"; break;
                case "sl": baidutarFlag = "slo"; break;
                case "so": baidutarFlag = "som"; break;
                case "sw": baidutarFlag = "swa"; break;
                case "sv": baidutarFlag = "swe"; break;
                case "tg": baidutarFlag = "tgk"; break;
                case "ta": baidutarFlag = "tam"; break;
                case "tt": baidutarFlag = "tat"; break;
                case "te": baidutarFlag = "tel"; break;
                case "tk": baidutarFlag = "tuk"; break;
                case "uk": baidutarFlag = "ukr"; break;
                case "ur": baidutarFlag = "urd"; break;
                case "vi": baidutarFlag = "vie"; break;
                case "cy": baidutarFlag = "wel"; break;
                case "xh": baidutarFlag = "xho"; break;
                case "yi": baidutarFlag = "yid"; break;
                case "yo": baidutarFlag = "yor"; break;
                case "zu": baidutarFlag = "zul"; break;
                // The codes from here to the end of the switch are all mapped to "en" rather than
                // to a code of their own, so a Baidu page built for them targets English.
                case "uz": baidutarFlag = "en"; break;
                case "ug": baidutarFlag = "en"; break;
                case "su": baidutarFlag = "en"; break;
                case "st": baidutarFlag = "en"; break;
                case "gd": baidutarFlag = "en"; break;
                case "mn": baidutarFlag = "en"; break;

                case "kk": baidutarFlag = "en"; break;
                case "fy": baidutarFlag = "en"; break;
            }
            return baidutarFlag;
        }
    }
}
