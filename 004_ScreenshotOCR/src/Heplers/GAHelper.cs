using AppService.Component;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;

namespace ScreenshotOCR.Heplers
{
    /// <summary>
    /// Usage analytics: each event is one request to the analytics collect endpoint, carrying the
    /// GA id of the GAConfigurator attribute and a client id derived from this machine and user.
    /// Failures are only logged.
    /// </summary>
    public static class GAHelper
    {
        private const string CollectUrl = "https://www.google-analytics.com/collect";

        private static readonly HttpClient _client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

        private static readonly string _clientId = new Guid(MD5.HashData(Encoding.UTF8.GetBytes(Environment.MachineName + "\\" + Environment.UserName))).ToString();

        /// <summary>
        /// Sends the event on a pool thread.
        /// </summary>
        public static void AsynSendGAReport(string category, string action, string label)
        {
            Task.Run(() => SendGAReport(category, action, label));
        }

        /// <summary>
        /// Sends the event and waits for the answer.
        /// </summary>
        public static void SendGAReport(string category, string action, string label)
        {
            try
            {
                var content = new FormUrlEncodedContent(new Dictionary<string, string>
                {
                    { "v", "1" },
                    { "tid", Components.AppConfig.GA_Id },
                    { "cid", _clientId },
                    { "t", "event" },
                    { "ec", category },
                    { "ea", action },
                    { "el", label ?? "" },
                    { "an", Components.AppConfig.Name },
                    { "av", Components.AppConfig.Version?.ToString() }
                });
                _client.PostAsync(CollectUrl, content).Result.Dispose();
            }
            catch (Exception ex)
            {
                new Logger().Error("GA report " + category + "/" + action + " failed: " + ex.Message);
            }
        }
    }
}
