using System;
using System.Runtime.InteropServices;

namespace CommonRegister.Web.JSObj
{
    /// <summary>
    /// The object the purchase page's script calls (window.external or the WebView2 host object).
    /// </summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public class BuyObjForScript
    {
        /// <summary>
        /// Gets the order's JSON ({Email, Code}) once it is paid.
        /// </summary>
        public Action<string> ActionGetOrderInfo { get; set; }

        /// <summary>
        /// Gets the URL of the service agreement to open.
        /// </summary>
        public Action<string> ActionGetAgreementUrl { get; set; }

        public void GetOrderInfo(string json)
        {
            ActionGetOrderInfo?.Invoke(json);
        }

        public void GetAgreementUrl(string url)
        {
            ActionGetAgreementUrl?.Invoke(url);
        }
    }
}
