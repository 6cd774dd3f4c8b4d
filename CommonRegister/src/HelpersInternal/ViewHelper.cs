using System;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Media;
using CommonRegister.Enums;

namespace CommonRegister.HelpersInternal
{
    /// <summary>
    /// Input checks and small view helpers. The checks return 0 or an EnumResultType code.
    /// </summary>
    internal class ViewHelper
    {
        public static int CheckEmail(string email)
        {
            if (string.IsNullOrWhiteSpace(email) || !Regex.IsMatch(email, @"^[^@\s]+@[^@\s]+\.[^@\s]+$"))
            {
                return (int)EnumResultType.EmailError;
            }
            return 0;
        }

        /// <summary>
        /// A password has 6 to 32 characters and differs from the old one (empty for none).
        /// </summary>
        public static int CheckPassword(string password, string oldPassword)
        {
            if (string.IsNullOrEmpty(password) || password.Length < 6 || password.Length > 32)
            {
                return (int)EnumResultType.WrongPasswordFormat;
            }
            if (password == oldPassword)
            {
                return (int)EnumResultType.PasswordEqualsOld;
            }
            return 0;
        }

        /// <summary>
        /// An e-mailed code is a number of up to 9 digits.
        /// </summary>
        public static int CheckCode(string code)
        {
            if (string.IsNullOrEmpty(code) || !Regex.IsMatch(code, @"^[0-9]{1,9}$"))
            {
                return (int)EnumResultType.VertifyCodeError;
            }
            return 0;
        }

        /// <summary>
        /// The string of the key in the current language, or the key itself.
        /// </summary>
        public static string GetResource(string key)
        {
            return Application.Current?.TryFindResource(key) as string ?? key;
        }

        /// <summary>
        /// Text for a result code: its own string where the language files have one, else a general one with the code.
        /// </summary>
        public static string GetResultText(int result)
        {
            var text = GetResource("ComRg_Text_Result_" + (EnumResultType)result);
            return text.StartsWith("ComRg_") ? string.Format(GetResource("ComRg_Text_Failed_0_"), (EnumResultType)result) : text;
        }

        public static void UIThreadBeginInvoke(Action action)
        {
            Application.Current?.Dispatcher.BeginInvoke(action);
        }

        /// <summary>
        /// Clips the element to the circle inside its bounds.
        /// </summary>
        public static void ClipCircle(FrameworkElement element)
        {
            if (element == null)
            {
                return;
            }
            var radius = Math.Min(element.ActualWidth, element.ActualHeight) / 2;
            element.Clip = new EllipseGeometry(new Point(element.ActualWidth / 2, element.ActualHeight / 2), radius, radius);
        }
    }
}
