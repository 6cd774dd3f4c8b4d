// Stand-in for TSCommon's product links (ProductLinkType, ProductLink): opens the product's web
// pages in the default browser. The vendor's site can't be had: the pages sit on a placeholder host.
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;

namespace TSCommon
{
    /// <summary>
    /// The product pages the app opens.
    /// </summary>
    public enum ProductLinkType
    {
        download,
        buy,
        buypccount,
        HelpCenter,
        contact,
        personalrenter,
        MachineCountExceedsLimit,
        DisableLink,
        MyTSCCLink
    }

    /// <summary>
    /// Opens a product page, in the language last set by <see cref="Culture"/>.
    /// </summary>
    public class ProductLink
    {
        /// <summary>
        /// The product's id on the site.
        /// </summary>
        public const int ProductId = 1;

        private const string Site = "https://www.vendor.example/";

        private static readonly ProductLink _instance = new ProductLink();

        public static ProductLink Instance()
        {
            return _instance;
        }

        /// <summary>
        /// The culture whose name goes into the links.
        /// </summary>
        public CultureInfo Culture { get; set; } = CultureInfo.CurrentUICulture;

        /// <summary>
        /// Opens the page of the link type, e.g. buy gives
        /// "https://www.vendor.example/buy?pid=1&amp;lang=en-US"; a non-empty extra is added to the
        /// query as given.
        /// </summary>
        public void JumpLink(ProductLinkType type, string extra = "")
        {
            string url = Site + type.ToString().ToLowerInvariant() + "?pid=" + ProductId + "&lang=" + Culture.Name;
            if (!string.IsNullOrEmpty(extra))
            {
                url += "&" + extra;
            }
            try
            {
                Process.Start(new ProcessStartInfo(url) { UseShellExecute = true });
            }
            catch (Win32Exception)
            {
                // No browser is registered for the link: nothing opens.
            }
        }
    }
}
