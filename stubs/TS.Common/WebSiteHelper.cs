// Stand-in for TS.Common.Helper.WebSiteHelper: reachability check by ICMP ping.
using System;
using System.Net.NetworkInformation;

namespace TS.Common.Helper
{
    /// <summary>
    /// Web site helpers.
    /// </summary>
    public static class WebSiteHelper
    {
        /// <summary>
        /// Pings the host (a host name, or the host of an absolute URL) and tells whether it answered.
        /// </summary>
        public static bool NetworkPing(string host)
        {
            try
            {
                if (Uri.TryCreate(host, UriKind.Absolute, out Uri uri))
                {
                    host = uri.Host;
                }
                using (Ping ping = new Ping())
                {
                    return ping.Send(host, 3000).Status == IPStatus.Success;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
