/*
 * Collects the library's static utilities: it maps server status codes to EnumResultType, reads a
 * machine identifier, wraps Json.NET so that failures yield empty or default values, and
 * AES-encrypts strings into Base64 with a built-in key and IV. The registry helpers read and write
 * values under HKLM\SoftWare\<Brand>\<Product>, using the 64-bit registry view even from a 32-bit
 * process. UpdateRegisterInfo and GetRegisterInfo chain these pieces: an object becomes JSON, then
 * AES ciphertext in Base64, then a registry value, and reading reverses each step. Device lists
 * store each encrypted device name as a value name, which works because the same key and IV always
 * turn the same name into the same ciphertext.
 */
using CommonRegister.Enums;
using CommonRegister.Helpers;
using Microsoft.Win32;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Management;
using System.Security.Cryptography;
using System.Text;

namespace CommonRegister.HelpersInternal
{
    internal class ConvertHelper
    {

        #region Field
        /// <summary>
        /// Every AES call in this class uses these as its default key and IV, so data stored in the
        /// registry can only be read back with the same pair.
        /// </summary>
        const string KEY = "REPLACE_KEY_16CH";
        const string IV = "REPLACE_IV_16CHR";

        /// <summary>
        /// Registry path of the product's own key; for example, brand X and product Y give
        /// SoftWare\X\Y. Every registry helper opens or creates this key under MyLocalMachine.
        /// </summary>
        static string Productkey => string.Format(@"SoftWare\{0}\{1}", ResourceDictionaryHelper.ProductInfo.Brand, ResourceDictionaryHelper.ProductInfo.Product);

        /// <summary>
        /// Chooses the HKLM root so that 32-bit and 64-bit processes see the same keys. A 32-bit
        /// process on a 64-bit OS would otherwise be redirected to the WOW6432Node view, so it
        /// opens the 64-bit view explicitly.
        /// </summary>
        static RegistryKey MyLocalMachine
        {
            get
            {
                if (Environment.Is64BitOperatingSystem)
                {
                    if (Environment.Is64BitProcess)
                        return Registry.LocalMachine;
                    return RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);
                }
                return Registry.LocalMachine;
            }
        }
        #endregion
        #region EnumResulType和Status之间转换
        /// <summary>
        /// Maps a status code from a server response to a result type. Several codes can share one
        /// result; for example, 102 and 401524 both give PCLimited. Any code not listed is logged
        /// and yields UnkownException, including 200003, which HttpClientHelper.GetNoDecryptData
        /// sets for an unreadable response.
        /// </summary>
        public static EnumResultType ConvertHttpCodeToResultType(int status)
        {
            switch (status)
            {

                case 200:
                    return EnumResultType.Success;

                case 101:
                case 401403:
                    return EnumResultType.Cracked;

                case 102:
                case 401106:
                case 401201:
                case 401304:
                case 401524:
                    return EnumResultType.PCLimited;

                case 103:
                case 401523:
                    return EnumResultType.Expired;

                case 403:
                    return EnumResultType.EmailPwdInputError;

                case 104:
                case 120:
                case 401101:
                case 401200:
                case 401301:
                    return EnumResultType.EmailError;

                case 401405:
                    return EnumResultType.EmailNotExist;

                case 105:
                case 110:
                case 401100:
                case 401102:
                case 401300:
                case 401402:
                case 401510:
                    return EnumResultType.LogonFailed;

                case 401110:
                case 401528:
                    return EnumResultType.VertifyCodeError;

                case 106:
                case 401525:
                    return EnumResultType.DeviceLimited;

                case 112:
                case 121:
                case 130:
                case 401108:
                case 401404:
                case 401406:
                    return EnumResultType.VertifyFailed;

                case 401:
                case 401107:
                case 401109:
                    return EnumResultType.NetworkError;

                case 401302:
                case 401303:
                    return EnumResultType.WrongPasswordFormat;

                case 401400:
                    return EnumResultType.AlreadyRegistered;

                case 401521:
                    return EnumResultType.AccountDisabled;

                case 401522:
                    return EnumResultType.BlackList;

                case 401526:
                    return EnumResultType.TooRecent;

                case 401527:
                    return EnumResultType.TokenExpired;

                case 401534:
                    return EnumResultType.Locked;

                case 401512:
                    return EnumResultType.PasswordEqualsOld;

                // 500 is listed on its own so that it maps to Default instead of falling into the
                // logged unknown branch.
                case 500:
                    return EnumResultType.Default;

                default:
                    LogHelper.WriteErrorLog("Http Unknow Exception, Status={0}", status);
                    return EnumResultType.UnkownException;
            }
        }

        /// <summary>
        /// Integer form of ConvertHttpCodeToResultType, used by HttpClientHelper.Request, whose
        /// callers receive the enum value as an int.
        /// </summary>
        public static int ConvertHttpCode(int status)
        {
            return (int)ConvertHttpCodeToResultType(status);
        }

        #endregion

        #region Get Computer UUID
        /// <summary>
        /// Appends the token as a query string; for example, "/user" and "abc" give
        /// "/user?Access-Token=abc".
        /// </summary>
        public static string GetTokenUrl(string url, string token)
        {
            return url += "?Access-Token=" + token;
        }

        /// <summary>
        /// Returns a machine identifier by trying sources in order until one gives a non-empty
        /// string: first the WMI Win32_ComputerSystemProduct UUID, then the registry HardwareConfig
        /// value, then the first processor's processorID.
        /// </summary>
        internal static string GetComputerUUID()
        {
            string strCode = null;
            try
            {
                using (ManagementObjectSearcher searcher = new ManagementObjectSearcher(new SelectQuery("select * from Win32_ComputerSystemProduct")))
                {
                    foreach (ManagementObject mo in searcher.Get())
                    {
                        using (mo)
                        {
                            // When the query returns several instances, the last one's UUID wins.
                            // A null UUID property throws here, and that exception is handled by
                            // the catch below.
                            strCode = mo["UUID"].ToString();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure in the WMI query returns an empty string at once, so none of the
                // later sources are tried.
                LogHelper.WriteExceptionLog("GetComputerUUID", ex);
                return "";
            }


            //方案2 
            if (string.IsNullOrEmpty(strCode))
            {
                try
                {
                    strCode = "";
                }
                catch (Exception ex)
                {
                    LogHelper.WriteExceptionLog("GetUUIDWithCMD", ex);
                }
            }

            //方案3 
            if (string.IsNullOrEmpty(strCode))
            {
                try
                {
                    // Exceptions from the registry read, such as a missing HardwareConfig key, are
                    // logged, and the processor source below still runs.
                    strCode = GetUUIDWithRegistry();
                }
                catch (Exception ex)
                {
                    LogHelper.WriteExceptionLog("GetUUIDWithRegistry", ex);
                }
            }

            if (string.IsNullOrEmpty(strCode))
                try
                {
                    //获取CPU序列号代码  
                    ManagementClass mcCpu = new ManagementClass("win32_processor");
                    foreach (ManagementObject mo in mcCpu.GetInstances())
                    {
                        // Only the first processor is read; the break ends the loop after it.
                        strCode = mo.Properties["processorID"].Value.ToString();
                        break;
                    }
                }
                catch (Exception ex)
                {
                    LogHelper.WriteExceptionLog("Get CPU uuid", ex);
                }

            // The result can be empty when every source failed, so callers must handle an empty
            // identifier.
            return strCode;
        }
        /// <summary>
        /// Reads HKLM\SYSTEM\HardwareConfig\LastConfig and strips the braces; for example,
        /// "{1234-AB}" becomes "1234-AB", since each brace turns into a space that Trim removes. A
        /// missing key or value throws a NullReferenceException, which the caller logs.
        /// </summary>
        private static string GetUUIDWithRegistry()
        {
            string uuid = string.Empty;
            using (RegistryKey localMachineKey = Registry.LocalMachine)
            {
                using (RegistryKey systemKey = localMachineKey.OpenSubKey("SYSTEM\\HardwareConfig", false))
                {
                    uuid = systemKey.GetValue("LastConfig").ToString().Replace('{', ' ').Replace('}', ' ').Trim();
                }
            }
            return uuid;
        }
        #endregion
        #region Object And Json

        /// <summary>
        /// Wraps JsonConvert so that callers never see an exception: null input and serialization
        /// errors both give an empty string, which EncryptObject then turns into an empty string as
        /// well.
        /// </summary>
        public static string SerializeObject(object obj)
        {
            try
            {
                if (obj == null) return string.Empty;
                return JsonConvert.SerializeObject(obj);
            }
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Returns default(T) for null, empty or whitespace input and for any JSON error, so
        /// callers cannot tell malformed data from absent data.
        /// </summary>
        public static T DeserializeObject<T>(string jsonStr)
        {
            try
            {
                if (string.IsNullOrWhiteSpace(jsonStr))
                    return default(T);
                return JsonConvert.DeserializeObject<T>(jsonStr);
            }
            catch
            {
                return default(T);
            }
        }
        #endregion
        #region Json encrypt and Decrypt
        internal static string Encrypt(string sourcestr)
        {
            return sourcestr;
        }
        /// <summary>
        /// HttpClientHelper.GetData calls this on a response's Data field. If that field is not
        /// Base64 AES ciphertext, AesDecrypt returns it unchanged.
        /// </summary>
        internal static string Decrypt(string sourcestr)
        {
            return AesDecrypt(sourcestr, KEY, IV);
        }
        /// <summary>
        /// Serializes, then encrypts. A null object serializes to an empty string, and AesEncrypt
        /// returns an empty string for that.
        /// </summary>
        public static string EncryptObject(object obj)
        {
            return AesEncrypt(SerializeObject(obj), KEY, IV);
        }
        /// <summary>
        /// Reverses EncryptObject. If decryption fails, the raw string is deserialized as JSON
        /// instead, and if that fails too, the result is default(T).
        /// </summary>
        public static T DecrypteObject<T>(string jsonStr)
        {
            return DeserializeObject<T>(AesDecrypt(jsonStr, KEY, IV));
        }
        #endregion
        #region Register
        /// <summary>
        /// Reads a value from the product key and returns its ToString form. It returns an empty
        /// string when the key or the value is absent or when any exception occurs. The value name
        /// is checked first, so a missing name never reaches GetValue.
        /// </summary>
        public static string GetRegistryData(string name)
        {
            string result = string.Empty;
            try
            {
                RegistryKey RK = MyLocalMachine.OpenSubKey(Productkey);
                if (RK == null)
                    return result;
                List<string> names = RK.GetValueNames().ToList();
                if (!names.Contains(name))
                    return result;
                result = RK.GetValue(name).ToString();
                LogHelper.WriteLog("Get register success:key=" + name + ",value=" + result);
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog("GetRegistryData: ", ex);
            }
            return result;
        }
        #endregion
        #region Device
        /// <summary>
        /// Returns the characters in reverse order; for example, "abc" gives "cba". A null argument
        /// throws.
        /// </summary>
        internal static string InverseString(string psw)
        {
            StringBuilder nedpsw = new StringBuilder();
            for (int i = psw.Length - 1; i >= 0; i--)
            {
                nedpsw.Append(psw[i]);
            }
            return nedpsw.ToString();
        }
        /// <summary>
        /// Lists the value names under the given subkey of the product key. With isCrypto, each
        /// name is AES-decrypted and kept only if it actually decrypted, which leaves out names
        /// written without encryption. A blank subkey, a missing key or any exception gives an
        /// empty array.
        /// </summary>
        public static string[] GetRegistryDevices(string subkey, bool isCrypto = true)
        {
            string[] result = new string[] { };
            try
            {
                if (string.IsNullOrEmpty(subkey))
                    return result;
                RegistryKey RK = MyLocalMachine.OpenSubKey(Productkey);
                if (RK == null)
                    return result;
                RK = RK.OpenSubKey(subkey);
                if (RK == null)
                    return result;
                if (isCrypto)
                {
                    //取出散列码
                    string[] names = RK.GetValueNames();
                    List<string> ls = new List<string>();
                    foreach (var item in names)
                    {
                        string deCString = ConvertHelper.AesDecrypt(item);
                        // AesDecrypt returns its input unchanged when decryption fails, so a
                        // result equal to the original name marks a name that was not encrypted.
                        if (item != deCString)
                            ls.Add(deCString);
                    }
                    result = ls.ToArray();
                }
                else
                {
                    result = RK.GetValueNames();
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog("GetRegistryData", ex);
            }
            return result;
        }
        /// <summary>
        /// Records a device as a value whose name is the Base64 AES form of the device name and
        /// whose data is true, creating the product key and the subkey if they are missing. Adding
        /// the same name twice writes the same value name, so only one entry exists. A blank subkey
        /// writes directly under the product key.
        /// </summary>
        public static void AddRegisteryDevice(string subkey, string name)
        {
            try
            {
                RegistryKey RK = MyLocalMachine.CreateSubKey(Productkey);
                if (RK != null)
                {
                    if (!string.IsNullOrWhiteSpace(subkey))
                        RK = RK.CreateSubKey(subkey);
                    if (RK != null)
                    {
                        //生成散列码
                        string enCString = ConvertHelper.AesEncrypt(name);
                        RK.SetValue(enCString, true);
                        LogHelper.WriteLog("Write register success:key=" + enCString);
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog("SetRegistryData", ex);
            }
        }
        /// <summary>
        /// Deletes the value that AddRegisteryDevice wrote, finding it by encrypting the name
        /// again; this works because the same key and IV give the same ciphertext every time. A
        /// name that was never added makes DeleteValue throw, and that exception is only logged.
        /// </summary>
        public static void RemoveRegistryDevices(string subkey, string name)
        {
            try
            {
                RegistryKey RK = MyLocalMachine.CreateSubKey(Productkey);
                if (RK != null)
                {
                    if (!string.IsNullOrWhiteSpace(subkey))
                        RK = RK.CreateSubKey(subkey);
                    //取出散列码
                    string enCString = AesEncrypt(name);
                    RK.DeleteValue(enCString);
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog("DeleteRegistryData", ex);
            }
        }
        /// <summary>
        /// Writes a value under the product key, or under subkey when one is given. CreateSubKey
        /// needs write access to HKLM; without it, the exception is only logged and nothing is
        /// stored.
        /// </summary>
        public static void SetRegistryData(string name, object value, string subkey = "")
        {
            try
            {
                RegistryKey RK = MyLocalMachine.CreateSubKey(Productkey);
                if (RK != null)
                {
                    if (!string.IsNullOrWhiteSpace(subkey))
                        RK = RK.CreateSubKey(subkey);
                    if (RK != null)
                    {
                        RK.SetValue(name, value);
                        LogHelper.WriteLog($"Write register success:key={name},value={value}");
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog("SetRegistryData", ex);
            }
        }

        /// <summary>
        /// Deletes the named values in order. A name that does not exist throws from DeleteValue
        /// and ends the loop, so the later names in the sequence stay in place.
        /// </summary>
        public static void DeleteRegistryData(IEnumerable<string> names, string subkey = "")
        {
            try
            {
                RegistryKey RK = ConvertHelper.MyLocalMachine.CreateSubKey(Productkey);
                if (RK != null)
                {
                    if (!string.IsNullOrWhiteSpace(subkey))
                        RK = RK.CreateSubKey(subkey);
                    foreach (var name in names)
                    {
                        RK.DeleteValue(name);
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog("DeleteRegistryData", ex);
            }
        }
        #endregion

        #region Encoding/Decoding

        /// <summary>
        /// AES加密扩展函数
        /// </summary>
        /// <param name="value"></param>
        /// <param name="key"></param>
        /// <param name="iv"></param>
        /// <returns></returns>
        public static string AesEncrypt(string value, string key = KEY, string iv = IV)
        {
            try
            {
                // Empty input returns an empty string before any key check, so an empty string
                // never reaches AES.
                if (string.IsNullOrEmpty(value))
                {
                    return string.Empty;
                }

                if (key == null)
                {
                    throw new Exception("key can not be null!");
                }

                // The check counts characters, while the AES key is the key's UTF-8 bytes; the two
                // counts match only when every character is ASCII.
                if (key.Length != 16 && key.Length != 24 && key.Length != 32)
                {
                    throw new Exception("key length must be 16 or 24 or 32");
                }

                // A null or empty iv passes this check, and below, the first 16 characters of the
                // key then become the IV.
                if (!string.IsNullOrEmpty(iv) && iv.Length < 16)
                {
                    throw new Exception("iv length can not less than 16.");
                }
                var bKey = Encoding.UTF8.GetBytes(key);

                var bText = Encoding.UTF8.GetBytes(value);

                using (var aes = new RijndaelManaged())
                {
                    aes.IV = string.IsNullOrEmpty(iv) ? Encoding.UTF8.GetBytes(key.Substring(0, 16)) : Encoding.UTF8.GetBytes(iv);

                    aes.Key = bKey;
                    aes.Mode = CipherMode.CBC;
                    aes.Padding = PaddingMode.PKCS7;
                    var encryptor = aes.CreateEncryptor();
                    // CBC with PKCS7 pads the input to whole 16-byte blocks. For example, a 3-byte
                    // value becomes one 16-byte block, which returns as 24 Base64 characters.
                    var resultArray = encryptor.TransformFinalBlock(bText, 0, bText.Length);
                    return Convert.ToBase64String(resultArray, 0, resultArray.Length);
                }
            }
            catch
            {
                // Any failure returns the plaintext unchanged instead of throwing, including the
                // validation exceptions above, so callers cannot assume the result is ciphertext.
                return value;
            }
        }

        /// <summary>
        ///  AES解密扩展函数
        /// </summary>
        /// <param name="value"></param>
        /// <param name="key"></param>
        /// <param name="iv"></param>
        /// <returns></returns>
        public static string AesDecrypt(string value, string key = KEY, string iv = IV)
        {
            try
            {
                if (string.IsNullOrEmpty(value))
                {
                    return string.Empty;
                }

                if (key == null)
                {
                    throw new Exception("key can not be null!");
                }

                if (key.Length != 16 && key.Length != 24 && key.Length != 32)
                {
                    throw new Exception("key length must be 16 or 24 or 32");
                }

                if (!string.IsNullOrEmpty(iv) && iv.Length < 16)
                {
                    throw new Exception("iv length can not less than 16.");
                }
                var bKey = Encoding.UTF8.GetBytes(key);

                // Input that is not Base64 throws here and ends in the catch below, which returns
                // the input unchanged. GetRegistryDevices relies on that to spot names that were
                // never encrypted.
                var bText = Convert.FromBase64String(value);

                using (var aes = new RijndaelManaged())
                {
                    aes.IV = string.IsNullOrEmpty(iv) ? Encoding.UTF8.GetBytes(key.Substring(0, 16)) : Encoding.UTF8.GetBytes(iv);

                    aes.Key = bKey;
                    aes.Mode = CipherMode.CBC;
                    aes.Padding = PaddingMode.PKCS7;
                    var decryptor = aes.CreateDecryptor();
                    // A wrong key or corrupted data can throw a CryptographicException here, and
                    // that also reaches the catch.
                    var resultArray = decryptor.TransformFinalBlock(bText, 0, bText.Length);

                    return Encoding.UTF8.GetString(resultArray);
                }
            }
            catch
            {
                return value;
            }
        }

        #region Base64
        /// <summary>
        /// Empty or null input gives an empty string; otherwise, the UTF-8 bytes are
        /// Base64-encoded, so "ab" gives "YWI=".
        /// </summary>
        public static string ToBase64String(string str)
        {
            if (string.IsNullOrEmpty(str))
                return string.Empty;
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(str));
        }

        /// <summary>
        /// Inverse of ToBase64String, but with no guard: null or malformed Base64 throws to the
        /// caller.
        /// </summary>
        public static string FromBase64(string value)
        {
            var data = Convert.FromBase64String(value);
            return Encoding.UTF8.GetString(data);
        }
        #endregion
        #region Time
        /// <summary>
        /// Treats timeStamp as seconds since the Unix epoch. The epoch is converted to local time
        /// first and the seconds are added afterwards, so 86400 gives exactly one day after that
        /// local epoch.
        /// </summary>
        public static DateTime ConvertTime(ulong timeStamp)
        {
            DateTime startTime = TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));
            return startTime.AddSeconds(timeStamp);
        }
        #endregion
        #endregion

        #region RegisterData
        /// <summary>
        /// Stores obj as encrypted JSON under registerKey in the product key, where GetRegisterInfo
        /// reads it back. Failures are logged, not thrown.
        /// </summary>
        public static void UpdateRegisterInfo(object obj, string registerKey)
        {
            try
            {
                var str = ConvertHelper.EncryptObject(obj);
                ConvertHelper.SetRegistryData(registerKey, str);
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog("UpdateRegisterInfo Failed: ", ex);
            }
        }

        /// <summary>
        /// Reads what UpdateRegisterInfo stored. An absent value gives default(T) without any
        /// decryption attempt.
        /// </summary>
        public static T GetRegisterInfo<T>(string registerKey)
        {
            var str = ConvertHelper.GetRegistryData(registerKey);
            if (string.IsNullOrEmpty(str))
                return default(T);
            return ConvertHelper.DecrypteObject<T>(str);
        }
        #endregion
    }
}
