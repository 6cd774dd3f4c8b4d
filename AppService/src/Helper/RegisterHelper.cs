using System;
using System.Security;
using Microsoft.Win32;

namespace AppService.Helper
{
    /// <summary>
    /// Reads and writes string values of the Windows registry.
    /// </summary>
    public class RegisterHelper
    {
        /// <summary>
        /// Registry root keys.
        /// </summary>
        public enum KeyType
        {
            HKEY_CLASSES_ROOT,
            HKEY_CURRENT_USER,
            HKEY_LOCAL_MACHINE,
            HKEY_USERS,
            HKEY_CURRENT_CONFIG
        }

        /// <summary>
        /// Whether the key at path exists under the root.
        /// </summary>
        public bool IsExist(KeyType keyType, string path)
        {
            using (RegistryKey key = Open(keyType, path))
            {
                return key != null;
            }
        }

        /// <summary>
        /// The value name of the key at path, as a string; null when missing.
        /// </summary>
        public string GetValue(KeyType keyType, string path, string name)
        {
            using (RegistryKey key = Open(keyType, path))
            {
                return key?.GetValue(name)?.ToString();
            }
        }

        /// <summary>
        /// Writes the string value name of the existing key at path. Returns false when the key is
        /// missing or may not be written (HKEY_LOCAL_MACHINE needs an elevated process).
        /// </summary>
        public bool SetValue(KeyType keyType, string path, string name, string value)
        {
            try
            {
                using (RegistryKey key = Open(keyType, path, true))
                {
                    key?.SetValue(name, value);
                    return key != null;
                }
            }
            catch (Exception ex) when (ex is UnauthorizedAccessException || ex is SecurityException)
            {
                return false;
            }
        }

        private static RegistryKey Open(KeyType keyType, string path, bool writable = false)
        {
            return Root(keyType).OpenSubKey(Normalize(path), writable);
        }

        /// <summary>
        /// Accepts paths written with '/' as well, as in AppConfig.Language_Register.
        /// </summary>
        private static string Normalize(string path)
        {
            return path.Replace('/', '\\');
        }

        private static RegistryKey Root(KeyType keyType)
        {
            switch (keyType)
            {
                case KeyType.HKEY_CLASSES_ROOT:
                    return Registry.ClassesRoot;
                case KeyType.HKEY_CURRENT_USER:
                    return Registry.CurrentUser;
                case KeyType.HKEY_USERS:
                    return Registry.Users;
                case KeyType.HKEY_CURRENT_CONFIG:
                    return Registry.CurrentConfig;
                default:
                    return Registry.LocalMachine;
            }
        }
    }
}
