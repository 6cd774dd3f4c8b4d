using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace ScreenshotOCRCommon.Heplers
{
    /// <summary>
    /// Reads and writes the settings file Setting.json, a flat object of string values, in the
    /// current directory (the program's folder, which the app sets at startup).
    /// </summary>
    public static class JsonHepler
    {
        private const string JsonPath = "Setting.json";
        private static readonly object _lockObj = new object();

        /// <summary>
        /// All settings as key/value pairs.
        /// </summary>
        public static Dictionary<string, string> GetJsonValue()
        {
            lock (_lockObj)
            {
                return JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(JsonPath));
            }
        }

        /// <summary>
        /// The value of one setting; throws KeyNotFoundException for a key the file lacks.
        /// </summary>
        public static string GetJsonValue(string key)
        {
            return GetJsonValue()[key];
        }

        /// <summary>
        /// Sets one setting, adding it when missing, and saves the file.
        /// </summary>
        public static void ChangeJson(string key, string value)
        {
            lock (_lockObj)
            {
                Dictionary<string, string> values = GetJsonValue();
                values[key] = value;
                File.WriteAllText(JsonPath, JsonSerializer.Serialize(values, new JsonSerializerOptions { WriteIndented = true }));
            }
        }
    }
}
