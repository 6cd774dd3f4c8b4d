using System.Globalization;
using System.Windows;
using DllWrapper.Register;

namespace CommonRegister.Helpers
{
    /// <summary>
    /// Registration state of the serial-code licence.
    /// </summary>
    public class RegisterHelper
    {
        /// <summary>
        /// Reads the licence state again after a registration and reports it to the host through
        /// CommonUrlAction.RegisterStateChangedAction.
        /// </summary>
        public static void AutoCheckRegisterState(CultureInfo culture, string productName, Window owner)
        {
            if (culture != null)
            {
                ResourceDictionaryHelper.InitLanguageResource(culture);
            }
            var registered = !string.IsNullOrEmpty(__nabaa111dbbab812e2ffa3ab7.Instance().GetRegCode());
            CommonUrlAction.OnRegisterStateChanged(registered ? RegisterResult.Success : RegisterResult.LogonFailed);
        }
    }
}
