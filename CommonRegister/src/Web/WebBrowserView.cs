using System;
using System.Windows.Controls;
using CommonRegister.Web.JSObj;

namespace CommonRegister.Web
{
    /// <summary>
    /// The purchase page in the WPF WebBrowser (Internet Explorer); the page's script reaches
    /// BuyObjForScript as window.external.
    /// </summary>
    public class WebBrowserView : BrowserViewBase
    {
        private readonly WebBrowser browser = new WebBrowser();

        public WebBrowserView(BuyObjForScript buyObj, double webHeight) : base(webHeight)
        {
            browser.ObjectForScripting = buyObj;
            SetBrowser(browser);
        }

        public override void OpenUrl(string url)
        {
            Url = url;
            browser.Navigate(url);
        }

        public override void InvokeScript(string name, params object[] args)
        {
            Dispatcher.BeginInvoke(new Action(() => browser.InvokeScript(name, args)));
        }
    }
}
