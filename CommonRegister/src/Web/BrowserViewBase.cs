using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using CommonRegister.Helpers;
using CommonRegister.HelpersInternal;

namespace CommonRegister.Web
{
    /// <summary>
    /// The purchase window's content: the page, and below it links to the website and to the
    /// online service.
    /// </summary>
    public abstract class BrowserViewBase : UserControl
    {
        private readonly DockPanel panel = new DockPanel();
        private readonly double webHeight;

        /// <summary>
        /// Raised when the website link is clicked.
        /// </summary>
        public Action ActionGABuy { get; set; }

        /// <summary>
        /// Raised when the online service link is clicked.
        /// </summary>
        public Action ActionGASupport { get; set; }

        protected string Url { get; set; }

        protected BrowserViewBase(double webHeight)
        {
            this.webHeight = webHeight;
            var links = new TextBlock { Margin = new Thickness(8) };
            var website = new Hyperlink(new Run(ViewHelper.GetResource("ComRg_Text_Buy_on_the_website")));
            website.Click += (s, e) =>
            {
                ActionGABuy?.Invoke();
                CommonUrlAction.OnOpenBrowser(Url);
            };
            var support = new Hyperlink(new Run(ViewHelper.GetResource("ComRg_Text_Online_service")));
            support.Click += (s, e) =>
            {
                ActionGASupport?.Invoke();
                CommonUrlAction.OnSupport();
            };
            links.Inlines.Add(website);
            links.Inlines.Add(new Run("   "));
            links.Inlines.Add(support);
            DockPanel.SetDock(links, Dock.Bottom);
            panel.Children.Add(links);
            Content = panel;
        }

        /// <summary>
        /// Puts the browser control above the links.
        /// </summary>
        protected void SetBrowser(FrameworkElement browser)
        {
            browser.Height = webHeight;
            panel.Children.Add(browser);
        }

        public abstract void OpenUrl(string url);

        /// <summary>
        /// Calls a function of the page's script; any thread.
        /// </summary>
        public abstract void InvokeScript(string name, params object[] args);
    }
}
