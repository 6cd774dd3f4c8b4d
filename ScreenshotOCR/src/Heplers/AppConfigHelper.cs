using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace ScreenshotOCR.Heplers
{
    /// <summary>
    /// Reads and writes the appSettings of the program's App.config file
    /// (&lt;add key="..." value="..." /&gt;), going to the file on each call.
    /// </summary>
    public class AppConfigHelper
    {
        private readonly string _configPath;

        public AppConfigHelper(string configPath)
        {
            _configPath = configPath;
        }

        /// <summary>
        /// The value of the key, or null when the key is not there.
        /// </summary>
        public string ReadConfig(string key)
        {
            return FindSetting(XDocument.Load(_configPath), key)?.Attribute("value")?.Value;
        }

        /// <summary>
        /// Sets the value of the key and saves the file.
        /// </summary>
        public void WriteConfig(KeyValuePair<string, string> setting)
        {
            XDocument doc = XDocument.Load(_configPath);
            FindSetting(doc, setting.Key).SetAttributeValue("value", setting.Value);
            doc.Save(_configPath);
        }

        private static XElement FindSetting(XDocument doc, string key)
        {
            return doc.Root.Element("appSettings")?.Elements("add").FirstOrDefault(e => (string)e.Attribute("key") == key);
        }
    }
}
