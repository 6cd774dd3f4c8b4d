using System;
using System.Globalization;
using System.IO;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Effects;
using CommonRegister.HelpersInternal;
using CommonRegister.Models;
using CommonRegister.ViewModels;

namespace CommonRegister.Helpers
{
    /// <summary>
    /// What the host sets up for the library: product, register type, logger, colours, images and
    /// language; and what the library reads from its config file CommonRegisterConfig.json (the
    /// server's base URL and the client id and secret).
    /// </summary>
    public class ResourceDictionaryHelper
    {
        private const string ConfigFile = "CommonRegisterConfig.json";
        private static readonly string[] Languages = { "zhcn", "de", "en", "es", "fr", "ja", "pt", "it", "ko", "zhtw" };
        private static ConfigJsonViewData config;
        private static string baseUrl;
        private static ResourceDictionary styles;
        private static ResourceDictionary language;

        public static ProductInfo ProductInfo { get; private set; } = new ProductInfo();

        public static EnumRegisterType RegisterType { get; private set; }

        public static CultureInfo CurrentCulture { get; private set; } = CultureInfo.CurrentUICulture;

        /// <summary>
        /// Whether the device limit is shown with the licence details.
        /// </summary>
        public static bool IsShowDeviceLimit { get; set; }

        /// <summary>
        /// Header contents of the log-on control; null uses the styles crStyle_Logon and crStyle_noLogon.
        /// </summary>
        public static object LogonHeader { get; set; }

        public static object NoLogonHeader { get; set; }

        /// <summary>
        /// Banner beside the log-on form; without one the log-on dialog is narrow.
        /// </summary>
        public static object LogonBanner { get; set; }

        public static Effect WindowShadow { get; set; }

        public static Brush WindowBorderBrush { get; set; }

        public static CornerRadius WindowCorner
        {
            get { return new CornerRadius(4); }
        }

        public static string IconPath { get; private set; }

        public static string SuccessImagePath { get; private set; }

        public static string FailedImagePath { get; private set; }

        public static string SmallErrorImagePath { get; private set; }

        /// <summary>
        /// The account server, from the config file.
        /// </summary>
        public static string BaseUrl
        {
            get { return baseUrl ?? Config.BaseUrl; }
            internal set { baseUrl = value; }
        }

        public static string ClientID
        {
            get { return Config.RegisterInfo?.clientId; }
        }

        public static string ClientSercret
        {
            get { return Config.RegisterInfo?.clientSercret; }
        }

        private static ConfigJsonViewData Config
        {
            get
            {
                if (config == null)
                {
                    var path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ConfigFile);
                    config = (File.Exists(path) ? ConvertHelper.DeserializeObject<ConfigJsonViewData>(File.ReadAllText(path)) : null) ?? new ConfigJsonViewData();
                }
                return config;
            }
        }

        /// <summary>
        /// Loads the library's styles and its strings in the current language into the application.
        /// </summary>
        public static void Init()
        {
            if (styles != null)
            {
                return;
            }
            styles = Load("Themes/Styles.xaml");
            LoadLanguage();
        }

        /// <summary>
        /// Switches the library's strings to the culture's language (English where it has none).
        /// </summary>
        public static void InitLanguageResource(CultureInfo culture)
        {
            CurrentCulture = culture;
            MainViewModel.Instance.CurrentLanguage = culture;
            if (styles == null)
            {
                Init();
            }
            else
            {
                LoadLanguage();
            }
        }

        private static void LoadLanguage()
        {
            var name = CurrentCulture.TwoLetterISOLanguageName;
            if (name == "zh")
            {
                name = CurrentCulture.Name.Contains("TW") || CurrentCulture.Name.Contains("HK") || CurrentCulture.Name.Contains("Hant") ? "zhtw" : "zhcn";
            }
            var old = language;
            language = Load("Languages/" + (Array.IndexOf(Languages, name) < 0 ? "en" : name) + ".xaml");
            if (old != null)
            {
                Application.Current?.Resources.MergedDictionaries.Remove(old);
            }
        }

        private static ResourceDictionary Load(string path)
        {
            var dictionary = new ResourceDictionary { Source = new Uri("pack://application:,,,/CommonRegister;component/src/" + path) };
            Application.Current?.Resources.MergedDictionaries.Add(dictionary);
            return dictionary;
        }

        private static void SetStyle(string key, object value)
        {
            Init();
            styles[key] = value;
        }

        /// <summary>
        /// Hands the host's logger to the library; isLogTest also writes timings and every repeated exception.
        /// </summary>
        public static void InitLogger(ILog logger, bool isLogTest)
        {
            LogHelper.InitLogger(logger);
            LogHelper.IsLogTest = isLogTest;
        }

        public static void InitProductInfo(ProductInfo productInfo)
        {
            ProductInfo = productInfo;
        }

        public static void InitRegisterType(EnumRegisterType registerType)
        {
            RegisterType = registerType;
        }

        public static void SetFocusBorderBrush(Brush brush)
        {
            SetStyle("ComRg_FocusBorderBrush", brush);
        }

        public static void SetLinkBrush(Brush brush)
        {
            SetStyle("ComRg_LinkBrush", brush);
        }

        public static void SetTextBrush(Brush brush)
        {
            SetStyle("ComRg_TextBrush", brush);
        }

        public static void SetBuyButtonBrush(Brush brush)
        {
            SetStyle("ComRg_BuyButtonBrush", brush);
        }

        public static void SetErrorBrush(Brush brush)
        {
            SetStyle("ComRg_ErrorBrush", brush);
        }

        public static void SetFontSize(double size)
        {
            SetStyle("ComRg_FontSize", size);
        }

        /// <summary>
        /// Images are given as pack paths such as /Assembly;component/Images/logo.png.
        /// </summary>
        public static void SetIconPath(string path)
        {
            IconPath = "pack://application:,,," + path;
        }

        public static void SetSuccessImagePath(string path)
        {
            SuccessImagePath = "pack://application:,,," + path;
        }

        public static void SetFailedImagePath(string path)
        {
            FailedImagePath = "pack://application:,,," + path;
        }

        public static void SetSmallErrorImagePath(string path)
        {
            SmallErrorImagePath = "pack://application:,,," + path;
        }
    }
}
