/*
 * Loads language resource dictionaries from the given URIs and from a "languages" folder beside
 * the executable, checks that each defines DisplayName and CultureName, and records each one as a
 * LanguageItemInfo. A single dictionary merged into the application's resources receives the
 * entries of the chosen language, so switching overwrites or adds keys in place instead of
 * swapping dictionaries. The chosen name is kept as a registry value under HKEY_LOCAL_MACHINE at
 * the path given to SetLanguageRegisterKey, which should come before Init because Init reads that
 * value. Init also needs Application.Current, since it merges into its resources.
 */
using AppService.Helper;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows;

namespace AppService.Component
{
    public class LanguageService : ILanguageService
    {
        /// <summary>
        /// Filled once by InitResources; once it holds items, later Init calls return early.
        /// </summary>
        List<LanguageItemInfo> languages = new List<LanguageItemInfo>();

        /// <summary>
        /// Registry key path used by both the read and the write of the stored language name.
        /// </summary>
        string _languageRegistryPath = String.Empty;

        /// <summary>
        /// Built lazily by CurrentInfo from the registry when null, without Resource or
        /// DisplayName, and replaced by ChangeLanguage after its event fires.
        /// </summary>
        private LanguageItemInfo _current = null;

        /// <summary>
        /// The dictionary merged into application resources; null before InitResources, so
        /// SetString does nothing until then.
        /// </summary>
        private ResourceDictionary _applyAppSource = null;

        public event EventHandler<LanguageChangedEventArgs> LanguageChangedEvent;

        /// <summary>
        /// 支持的多语言列表
        /// </summary>
        public List<LanguageItemInfo> Languages
        {
            get { return languages; }
        }

        /// <summary>
        /// 当前语言信息
        /// </summary>
        public LanguageItemInfo CurrentInfo
        {
            get
            {
                // Stored names map as follows: empty gives "en", "zhcn" in any case gives "zh-CN",
                // "ZHTW" gives "zh-TW", and any other value goes to CultureInfo unchanged, which
                // throws CultureNotFoundException for a name it does not know.
                if (_current == null)
                {
                    string name = GetRegisterLanguageName();
                    if (string.IsNullOrEmpty(name))
                    {
                        name = "en";
                    }
                    else
                    {
                        if (name.ToLower() == "zhcn")
                        {
                            name = "zh-CN";
                        }
                        else
                        {
                            if(name.ToLower() == "zhtw")
                            {
                                name = "zh-TW";
                            }
                        }
                    }

                    _current = new LanguageItemInfo
                    {
                        Name = name,
                        Culture = new CultureInfo(name)
                    };
                }

                return _current;
            }
        }

        /// <summary>
        /// 应用多语言
        /// </summary>
        /// <param name="newRes"></param>
        private void ApplyLanguage(ResourceDictionary newRes, ResourceDictionary oldRes)
        {
            // Each key is overwritten when present and added otherwise, and a failing key is
            // logged without stopping the loop; keys the new language lacks keep their earlier
            // values.
            foreach (var key in newRes.Keys)
            {
                try
                {
                    if (oldRes.Contains(key))
                    {
                        oldRes[key] = newRes[key];
                        continue;
                    }
                    oldRes.Add(key, newRes[key]);
                }
                catch (Exception ex)
                {
                    Components.Logger?.Error(ex);
                }
            }
        }

        /// <summary>
        /// A null dictionary passes; otherwise DisplayName is checked first, then CultureName, and
        /// the first missing key is named in the exception.
        /// </summary>
        protected void CheckResource(ResourceDictionary RD)
        {
            if (RD == null)
            {
                return;
            }

            if (!RD.Contains("DisplayName"))
            {
                throw new ResourceReferenceKeyNotFoundException("Not found key", "DisplayName");
            }
            if (!RD.Contains("CultureName"))
            {
                throw new ResourceReferenceKeyNotFoundException("Not found key", "CultureName");
            }
        }

        /// <summary>
        /// 切换语言
        /// </summary>
        /// <param name="name"></param>
        public void ChangeLanguage(string name)
        {
            // Matches the file name first, then the culture name, both ignoring case, so "zh-CN"
            // also finds a file named "Chinese" whose CultureName is zh-CN; a null name throws on
            // ToLower.
            var lang = languages.Find(p => p.Name.ToLower() == name.ToLower());
            if (lang == null)
            {
                lang = languages.Find(p => p.Culture.Name.ToLower() == name.ToLower());
                if (lang == null)
                {
                    throw new FileNotFoundException($"The {name} resource file does not exist.");
                }
            }
            ApplyLanguage(lang.Resource, _applyAppSource);

            // The item found above, by file name or culture, is stored and announced. The event
            // receives the new item and the previous _current, which is assigned only after
            // listeners run.
            SetRegisterLanguageName(lang.Name);
            LanguageChangedEvent?.Invoke(this, new LanguageChangedEventArgs(lang, _current));
            _current = lang;
        }

        public string GetString(string key)
        {
            // TryFindResource searches the application's resources, which include the merged
            // dictionary; a missing key comes back as the key itself, so GetString("Title")
            // returns "Title".
            var result = Application.Current.TryFindResource(key);
            if (result != null)
            {
                return result.ToString();
            }
            return key;
        }

        public void SetString(string key, string value)
        {
            // Only keys already in the merged dictionary change; the new value lasts until a later
            // ChangeLanguage overwrites that key.
            if (_applyAppSource != null && _applyAppSource.Contains(key))
            {
                _applyAppSource[key] = value;
            }
        }

        public void SetLanguageRegisterKey(string registerKey)
        {
            _languageRegistryPath = registerKey;
        }

        public void Init(List<Uri> uris)
        {
            var res = new List<ResourceDictionary>();
            // URIs come before folder files, and that order matters because InitResources applies
            // the first dictionary as the baseline.
            if (uris != null && uris.Count != 0)
            {
                uris.ForEach(p =>
                {
                    res.Add(new ResourceDictionary() { Source = p });
                });
            }

            var path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "languages");
            if (Directory.Exists(path))
            {
                var files = Directory.GetFiles(path);
                // Every file in the folder is loaded as a resource dictionary, whatever its
                // extension.
                foreach (var file in files)
                {
                    res.Add(new ResourceDictionary() { Source = new Uri(file, UriKind.RelativeOrAbsolute) });
                }
            }
            InitResources(res);
        }

        private void InitResources(List<ResourceDictionary> res)
        {
            // Reached when no URIs were given and the folder is missing or empty.
            if (res == null || res.Count == 0)
            {
                throw new FileNotFoundException("Can not find the language resource.");
            }
            // A second Init with languages already loaded keeps the merged dictionary and language.
            if (languages.Count != 0)
            {
                return;
            }

            _applyAppSource = new ResourceDictionary();

            // The first dictionary is copied in before any switch, so every key it defines exists,
            // and a later language lacking a key keeps that key's first-language value.
            CheckResource(res.FirstOrDefault());
            //app.xaml原来合并字典中应用第一个资源字典
            ApplyLanguage(res.FirstOrDefault(), _applyAppSource);

            res.ForEach(p =>
            {
                // The first dictionary is checked a second time here; a throw stops the loop with
                // the earlier items already added.
                CheckResource(p);

                // The name comes from the source path, so ".../languages/en.xaml" gives "en", and
                // the CultureName value must be a culture name CultureInfo accepts.
                languages.Add(new LanguageItemInfo()
                {
                    Name = Path.GetFileNameWithoutExtension(p.Source.OriginalString),
                    Culture = new CultureInfo(p["CultureName"].ToString()),
                    DisplayName = p["DisplayName"].ToString(),
                    Resource = p,
                });
            });

            // Merged once; later switches change this same dictionary in place, so it never has to
            // be merged again.
            Application.Current.Resources.MergedDictionaries.Add(_applyAppSource);
            var name = GetRegisterLanguageName();
            if (string.IsNullOrEmpty(name))
            {
                // If CurrentInfo was read before Init with no stored name, _current is "en", and
                // ChangeLanguage("en") then needs a file or culture named en or it throws
                // FileNotFoundException.
                var info = _current == null ? languages.FirstOrDefault() : _current;
                ChangeLanguage(info?.Name);
            }
            else
            {
                // A stored "zhcn" goes here unmapped, unlike in CurrentInfo, so it matches only a
                // file or culture named zhcn.
                ChangeLanguage(name);
            }
        }

        /// <summary>
        /// 设置注册表中的语言名称
        /// </summary>
        /// <param name="name"></param>
        public void SetRegisterLanguageName(string name)
        {
            // Writes only when the key already exists and does not create it; nothing here catches
            // errors from RegisterHelper, so they reach the caller of ChangeLanguage before the
            // event fires.
            var rh = new RegisterHelper();
            if (rh.IsExist(RegisterHelper.KeyType.HKEY_LOCAL_MACHINE, _languageRegistryPath))
            {
                rh.SetValue(RegisterHelper.KeyType.HKEY_LOCAL_MACHINE,
                                                 _languageRegistryPath,
                                                 "Inno Setup: Language",
                                                 name);
            }
            else
            {
                Components.Logger?.Info($"{_languageRegistryPath} is not found.");
            }
        }

        public string GetRegisterLanguageName()
        {
            try
            {
                // Stays empty when the key is missing, which leads InitResources to fall back to
                // _current or the first language.
                var v = string.Empty;

                var rh = new RegisterHelper();
                if (rh.IsExist(RegisterHelper.KeyType.HKEY_LOCAL_MACHINE, _languageRegistryPath))
                {
                    v = rh.GetValue(RegisterHelper.KeyType.HKEY_LOCAL_MACHINE,
                                               _languageRegistryPath,
                                               "Inno Setup: Language"
                                               );
                }
                else
                {
                    Components.Logger?.Info($"{_languageRegistryPath} is not found.");
                }
                return v;
            }
            catch (Exception ex)
            {
                Components.Logger?.Error(ex);
                // On failure the current culture name, such as "en-US", stands in and must then
                // match a file or culture name in ChangeLanguage.
                return CultureInfo.CurrentCulture.Name;
            }
        }
    }
}
