/*
 * Dynamic resource extension that rewrites the localized string under its key by formatting it
 * with AppName. The rewrite happens whenever AppName is set and whenever the language service
 * raises LanguageChangedEvent.
 */
using System.Windows;
using System.Windows.Markup;
using AppService.Component;

namespace AppService.Extensions
{
    /// <summary>
    /// Application名称动态资源扩展
    /// </summary>
    public class DynamicAppNameResourceExtension : DynamicResourceExtension
    {
        private string resKey;
        public DynamicAppNameResourceExtension(object resourceKey)
            : base(resourceKey)
        {
            resKey = resourceKey.ToString();
            Components.LanSer.LanguageChangedEvent -= LanSer_LanguageChangedEvent;
            Components.LanSer.LanguageChangedEvent += LanSer_LanguageChangedEvent;
        }

        private void LanSer_LanguageChangedEvent(object sender, LanguageChangedEventArgs e)
        {
            ChangeResValue();
        }

        private string GetString()
        {
            // The localized text serves as a format string with AppName as {0}: "Welcome to {0}"
            // with AppName "Demo" gives "Welcome to Demo".
            return string.Format(Components.LanSer.GetString(resKey), AppName);
        }

        string _appName;
        public string AppName
        {
            get
            {
                return _appName;
            }
            set
            {
                _appName = value;
                ChangeResValue();
            }
        }

        private void ChangeResValue()
        {
            // Until AppName has a non-empty value, the resource is left untouched.
            if (!string.IsNullOrEmpty(AppName))
            {
                Components.LanSer.SetString(resKey, GetString());
            }
        }
    }
}
