/*
 * Sends JSON requests to the configured base URL through one shared HttpClient and turns each
 * response into a result code. Post<T> and Get<T> both run Request<T>, which serializes the
 * object, builds the URL and calls the synchronous Post or Get. GetData then parses the response
 * envelope, and ConvertHelper maps its status code. The data callback runs only when the mapped
 * code is 0, and an empty reply counts as NetworkError. The static constructor sets the timeout
 * and the process-wide TLS protocols before any request is sent.
 */
using CommonRegister.Enums;
using CommonRegister.Helpers;
using CommonRegister.Models.HttpJsons;
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;

namespace CommonRegister.HelpersInternal
{
    internal class HttpClientHelper
    {

        #region Field
        private static readonly object _lockObj;
        /// <summary>
        /// One HttpClient serves every request, so its connections are reused. Its Timeout must be
        /// set before the first request, which the static constructor does.
        /// </summary>
        private static HttpClient client;
        #endregion
        static HttpClientHelper()
        {
            _lockObj = new object();
            client = new HttpClient();
            // ServicePointManager settings apply to the whole process, so this line also affects
            // other HTTP code in the application.
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls12 | SecurityProtocolType.Tls11;
            client.Timeout = new TimeSpan(0, 0, 30);
        }
        #region Public Method
        /// <summary>
        /// Joins the two parts with exactly one slash; for example, "base/" and "login" give
        /// "base/login". A null site throws.
        /// </summary>
        public static string CombineUrl(string baseurl, string site)
        {
            if (!string.IsNullOrWhiteSpace(baseurl) && baseurl.EndsWith("/"))
                baseurl = baseurl.Substring(0, baseurl.Length - 1);
            if (!site.StartsWith("/"))
                site = "/" + site;
            return baseurl + site;
        }

        /// <summary>
        /// Blocks until the reply arrives. Any non-200 status, timeout or exception gives an empty
        /// string, which Request reports as NetworkError.
        /// </summary>
        public static string Post(string url, string strJson, Dictionary<string, string> headers = null)
        {
            try
            {
                HttpContent httpContent = new StringContent(strJson);
                httpContent.Headers.ContentType = new MediaTypeHeaderValue("application/json");
                using (var request = new HttpRequestMessage(HttpMethod.Post, url) { Content = httpContent })
                {
                    Task<HttpResponseMessage> httpResponseMsg;
                    if (headers != null && headers.Count > 0)
                    {
                        foreach (var item in headers)
                        {
                            request.Headers.Add(item.Key, item.Value);
                        }
                    }
                    httpResponseMsg = client.SendAsync(request);
                    // Result blocks the calling thread until the response arrives or the 30-second
                    // timeout cancels the request; a cancellation then lands in the catch.
                    if (httpResponseMsg.Result.StatusCode == HttpStatusCode.OK)
                    {
                        return httpResponseMsg.Result.Content.ReadAsStringAsync().Result;
                    }
                    return string.Empty;
                }
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }


        /// <summary>
        /// Sends the request with the given headers and no request body. Any 2xx status returns the
        /// body; other statuses dispose the response and give an empty string.
        /// </summary>
        public static string Get(string url, string strJson, Dictionary<string, string> headers = null)
        {
            try
            {
                using (var request = new HttpRequestMessage(HttpMethod.Get, url))
                {
                    request.Headers.ExpectContinue = false;
                    Task<HttpResponseMessage> httpResponseMsg;
                    if (headers != null && headers.Count > 0)
                    {
                        foreach (var item in headers)
                        {
                            request.Headers.Add(item.Key, item.Value);
                        }
                    }
                    // ResponseHeadersRead completes as soon as the headers arrive, and the body is
                    // then read by ReadAsStringAsync.
                    httpResponseMsg = client.SendAsync(request, HttpCompletionOption.ResponseHeadersRead);
                    httpResponseMsg.Wait();
                    if (httpResponseMsg.Result.IsSuccessStatusCode)
                    {
                        return httpResponseMsg.Result.Content.ReadAsStringAsync().Result;
                    }
                    httpResponseMsg.Result.Dispose();
                    return string.Empty;
                }

            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

        #endregion

        #region Helper
        /// <summary>
        /// Shared pipeline for Post&lt;T&gt; and Get&lt;T&gt;. It returns the mapped result code as
        /// an int and hands the parsed data to ActionDealData only when that code is 0. Exceptions
        /// from serialization, from the callback or from anywhere else are logged and become
        /// UnkownException.
        /// </summary>
        private static int Request<T>(string linksite, object jsonobj, Action<T> ActionDealData, Dictionary<string, string> headers, bool isNeedEncrypt, Func<string, string, Dictionary<string, string>, string> actRequest)
        {
            try
            {
                string poststr = string.Empty;
                if (jsonobj != null)
                {
                    poststr = ConvertHelper.SerializeObject(jsonobj);
                }
                if (isNeedEncrypt)
                {
                    poststr = ConvertHelper.Encrypt(poststr);
                }
                string url = CombineUrl(ResourceDictionaryHelper.BaseUrl, linksite);
                LogHelper.WriteLog("Request Info:url=" + url);
                string responsestr = actRequest?.Invoke(url, poststr, headers);
                LogHelper.WriteLog("Response info:" + responsestr);
                // The transport methods turn every failure into an empty string, so a failure at
                // any point before parsing is reported here as NetworkError.
                if (string.IsNullOrWhiteSpace(responsestr))
                    return (int)EnumResultType.NetworkError;
                int status;
                T data = GetData<T>(responsestr, out status);
                int result = ConvertHelper.ConvertHttpCode(status);
                if (result == 0 && ActionDealData != null)
                    ActionDealData(data);
                return result;
            }
            catch (Exception ex)
            {
                LogHelper.WriteExceptionLog("HttpClientHelper.Request", ex);
                return (int)EnumResultType.UnkownException;
            }
        }
        /// <summary>
        /// First tries an envelope whose Data field is decrypted and then deserialized as T. If
        /// that envelope cannot be read or anything throws, it falls back to GetNoDecryptData,
        /// where Data is read directly as T.
        /// </summary>
        public static T GetData<T>(string responsestr, out int status)
        {
            try
            {
                ResponseData respdata = ConvertHelper.DeserializeObject<ResponseData>(responsestr);
                if (respdata == null)
                    return GetNoDecryptData<T>(responsestr, out status);
                status = respdata.Code;
                // If Data is not ciphertext, Decrypt returns it unchanged, so plain JSON text in
                // Data still deserializes.
                return ConvertHelper.DeserializeObject<T>(ConvertHelper.Decrypt(respdata.Data));
            }
            catch { }
            return GetNoDecryptData<T>(responsestr, out status);
        }

        /// <summary>
        /// A body that cannot be read gives status 200003. ConvertHttpCode has no case for that
        /// code, so Request logs it and returns UnkownException.
        /// </summary>
        public static T GetNoDecryptData<T>(string responsestr, out int status)
        {
            ResponseDataBase<T> respdata = ConvertHelper.DeserializeObject<ResponseDataBase<T>>(responsestr);
            if (respdata == null)
            {
                status = 200003;
                return default(T);
            }
            status = respdata.Code;
            return respdata.Data;
        }
        #endregion

        /// <summary>
        /// Thin wrappers whose only job is to choose the transport method that Request uses.
        /// </summary>
        internal static int Post<T>(string linksite, object jsonobj, Action<T> ActionDealData, Dictionary<string, string> headers = null, bool isNeedEncrypt = false, bool needAccessToken = false)
        {
            return Request<T>(linksite, jsonobj, ActionDealData, headers, isNeedEncrypt, HttpClientHelper.Post);
        }
        internal static int Get<T>(string linksite, object jsonobj, Action<T> ActionDealData, Dictionary<string, string> headers = null, bool isNeedEncrypt = false, bool needAccessToken = false)
        {
            return Request<T>(linksite, jsonobj, ActionDealData, headers, isNeedEncrypt, HttpClientHelper.Get);
        }
    }
}
