using System.Diagnostics;
using System.IO;
using Microsoft.Win32;

namespace CommonRegister.Web
{
    /// <summary>
    /// Settings of the WPF WebBrowser control for this program.
    /// </summary>
    public class ExtendedWebBrowser
    {
        /// <summary>
        /// Makes the WebBrowser control of this program render as Internet Explorer 11 rather than
        /// in the IE7 mode it uses by default.
        /// </summary>
        public static void SetBrowserEmulation()
        {
            using (var key = Registry.CurrentUser.CreateSubKey(@"Software\Microsoft\Internet Explorer\Main\FeatureControl\FEATURE_BROWSER_EMULATION"))
            {
                key.SetValue(Path.GetFileName(Process.GetCurrentProcess().MainModule.FileName), 11001, RegistryValueKind.DWord);
            }
        }
    }
}
