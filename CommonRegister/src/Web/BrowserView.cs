/*
 * Hosts the purchase page in WebView2 and gives the page script the buy object once the core has
 * initialized. Script calls are built as text and run on the UI thread.
 */
using System;
using System.Linq;
using CommonRegister.Web.JSObj;
using Microsoft.Web.WebView2.Wpf;
using Newtonsoft.Json;

namespace CommonRegister.Web
{
    /// <summary>
    /// The purchase page in WebView2; the page's script reaches BuyObjForScript as
    /// chrome.webview.hostObjects.external.
    /// </summary>
    public class BrowserView : BrowserViewBase
    {
        private readonly WebView2 webView = new WebView2();

        public BrowserView(BuyObjForScript buyObj, double webHeight) : base(webHeight)
        {
            webView.CoreWebView2InitializationCompleted += (s, e) =>
            {
                if (e.IsSuccess)
                {
                    webView.CoreWebView2.AddHostObjectToScript("external", buyObj);
                }
            };
            SetBrowser(webView);
        }

        public override void OpenUrl(string url)
        {
            Url = url;
            webView.Source = new Uri(url);
        }

        public override void InvokeScript(string name, params object[] args)
        {
            // For name "show" and args "a", 2 this builds show("a",2), and with no args it builds
            // show().
            var script = name + "(" + string.Join(",", args.Select(JsonConvert.SerializeObject)) + ")";
            // Before initialization CoreWebView2 is null, so the call is skipped.
            Dispatcher.BeginInvoke(new Action(() => webView.CoreWebView2?.ExecuteScriptAsync(script)));
        }
    }
}
