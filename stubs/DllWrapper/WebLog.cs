// Stand-in for DllWrapper.Weblog.WebLog: the licence server it talks to always refuses, and no
// page is asked for at start.
using DllWrapper.Register;

namespace DllWrapper.Weblog
{
    /// <summary>
    /// Registration by e-mail and serial code against the licence server.
    /// </summary>
    public class WebLog
    {
        private static readonly WebLog instance = new WebLog();

        public static WebLog Instance()
        {
            return instance;
        }

        /// <summary>
        /// The licence server refuses every serial code.
        /// </summary>
        public bool Register(string email, string code)
        {
            return false;
        }

        /// <summary>
        /// Asks for no page.
        /// </summary>
        public WebPage CheckWebPageUrlOnStart()
        {
            return WebPage.None;
        }
    }
}
