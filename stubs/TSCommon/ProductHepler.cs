// Stand-in for TSCommon.ProductHepler: the product's id, its links and its language.
using System;
using System.Globalization;

namespace TSCommon
{
    /// <summary>
    /// Product facts and links for the app, over <see cref="ProductLink"/>.
    /// </summary>
    public class ProductHepler
    {
        private static readonly ProductHepler _instance = new ProductHepler();

        public static ProductHepler Instance()
        {
            return _instance;
        }

        /// <summary>
        /// Raised before an update installer relaunches the program. The update stand-in offers no
        /// update, so nothing raises it here.
        /// </summary>
        public event EventHandler UpdaterInstallWillRelanchHandler;

        /// <summary>
        /// The product's id.
        /// </summary>
        public int GetPID()
        {
            return ProductLink.ProductId;
        }

        /// <summary>
        /// Opens the page of the link type in the default browser.
        /// </summary>
        public void JumpLink(ProductLinkType type, string extra = "")
        {
            ProductLink.Instance().JumpLink(type, extra);
        }

        /// <summary>
        /// Keeps the culture the links are opened in.
        /// </summary>
        public void ChangedLanguage(CultureInfo culture)
        {
            ProductLink.Instance().Culture = culture;
        }
    }
}
