/*
 * Reads and writes string values in an INI file through the Win32 private-profile API, using the
 * file path given to the constructor.
 */
namespace ScreenshotOCR.Heplers
{
    using System.Runtime.InteropServices;
    using System.Text;

    public class IniFile
    {
        public string path;

        [DllImport("kernel32", EntryPoint="GetPrivateProfileString")]
        private static extern int GetPrivateProfileString(string section, string key, string def, StringBuilder retVal, int size, string filePath);
        [DllImport("kernel32", EntryPoint="WritePrivateProfileString")]
        private static extern long WritePrivateProfileString(string section, string key, string val, string filePath);
        public IniFile(string INIPath)
        {
            this.path = INIPath;
        }

        public string IniReadValue(string Section, string Key)
        {
            StringBuilder retVal = new StringBuilder(0xff);
            // The buffer holds 255 characters, so longer values come back truncated; a missing
            // section or key yields the empty default. The API's return count is ignored.
            GetPrivateProfileString(Section, Key, "", retVal, 0xff, this.path);
            return retVal.ToString();
        }

        public void IniWriteValue(string Section, string Key, string Value)
        {
            // The result is ignored, so a failed write is not reported; per the Win32 API, a null
            // Value deletes the key.
            WritePrivateProfileString(Section, Key, Value, this.path);
        }
    }
}
