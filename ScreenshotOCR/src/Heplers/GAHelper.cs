using AppService.Component;
using ScreenshotOCRCommon.Heplers;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace ScreenshotOCR.Heplers
{
    /// <summary>
    /// Usage analytics: each event is one request to the collect endpoint of the ServerUrl setting,
    /// carrying the GA id of the GAConfigurator attribute. Failures are only logged.
    /// </summary>
    public static class GAHelper
    {
        private static readonly HttpClient _client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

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
                    { "tid", Components.AppConfig.GA_Id },
                    { "ec", category },
                    { "ea", action },
                    { "el", label ?? "" },
                    { "an", Components.AppConfig.Name },
                    { "av", Components.AppConfig.Version?.ToString() }
                });
                _client.PostAsync(JsonHepler.GetJsonValue("ServerUrl") + "/collect", content).Result.Dispose();
            }
            catch (Exception ex)
            {
                new Logger().Error("GA report " + category + "/" + action + " failed: " + ex.Message);
            }
        }
    }
}
