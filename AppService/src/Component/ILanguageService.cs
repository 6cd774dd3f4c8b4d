using System;
using System.Collections.Generic;

namespace AppService.Component
{
    public interface ILanguageService
    {
        /// <summary>
        /// 语言改变通知
        /// </summary>
        event EventHandler<LanguageChangedEventArgs> LanguageChangedEvent;

        /// <summary>
        /// 支持的全部语言列表
        /// </summary>
        List<LanguageItemInfo> Languages { get; }

        /// <summary>
        /// 当前语言信息
        /// </summary>
        LanguageItemInfo CurrentInfo { get; }

        /// <summary>
        /// Loads the given URIs plus every file in the "languages" folder; throws
        /// FileNotFoundException when none are found.
        /// </summary>
        void Init(List<Uri> uris);

        /// <summary>
        /// Must be set before Init, since Init reads the stored language from this registry path.
        /// </summary>
        void SetLanguageRegisterKey(string registerKey);

        /// <summary>
        /// 获取注册表中保存的语言名称
        /// </summary>
        /// <returns></returns>
        string GetRegisterLanguageName();

        /// <summary>
        /// 改变语言
        /// </summary>
        /// <param name="name"></param>
        void ChangeLanguage(string name);

        /// <summary>
        /// Returns the key when no resource matches.
        /// </summary>
        string GetString(string key);

        /// <summary>
        /// Only changes keys that already exist in the applied dictionary.
        /// </summary>
        void SetString(string key, string value);
    }
}
