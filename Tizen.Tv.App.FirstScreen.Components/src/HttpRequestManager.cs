using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using Tizen.TV.Network.Curl;
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Common.Util;
using Tizen.Tv.App.FirstScreen.Common.Wrapper.Config;

namespace Tizen.Tv.App.FirstScreen.Components
{
    /// <summary>
    /// Base of the store-service requests (launcher layout, accelerators, ads): builds the request
    /// with the Smart TV headers, sends it and keeps each reply's body with its ETag, so a 304 reply
    /// gives back the body stored with the tag.
    /// </summary>
    public abstract class HttpRequestManager
    {
        private static Dictionary<string, ResponseInfo> responseList = new Dictionary<string, ResponseInfo>();
        private static readonly string HTTP_RESPONSE_LIST_PATH = DB.PATH_DATA + ".httpResponseList";
        private static readonly int REQUEST_TIMEOUT_MS = 10000;
        private static readonly object lockForCache = new object();

        /// <summary>
        /// The text a rejected request (400 to 409) gives instead of a body.
        /// </summary>
        public enum ResponseStatus
        {
            BadRequest = 0
        }

        protected HttpRequestManager()
        {
        }

        /// <summary>
        /// Builds the request for reference + contentId with the default device query. False when
        /// the user has not agreed or the request cannot be built.
        /// </summary>
        public bool GetHttpRequestData(string reference, string contentId, out InputData inputData)
        {
            Logger.Debug("GetHttpRequestData");

            return GetHttpRequestDataWithParameter(reference, contentId, null, out inputData);
        }

        /// <summary>
        /// As GetHttpRequestData; a non-null param replaces the default device query.
        /// </summary>
        public bool GetHttpRequestDataWithParameter(string reference, string contentId, Dictionary<string, string> param, out InputData inputData)
        {
            Logger.Debug("GetHttpRequestData with Parameter");

            inputData = null;

            if (string.IsNullOrEmpty(reference))
            {
                Logger.Debug("HttpRequest data call fail :" + reference);
                return false;
            }

            int isAgree = 0;
            ConfigAdapter.GetInstance().GetConfigInt(ConfigAdapter.EIntKey.DefaultDisclaimerAgree, out isAgree);

            Logger.Debug(string.Format("isAgree:{0}", isAgree));
            // Without user consent no request data is built.
            if (isAgree == 0)
            {
                return false;
            }

            bool setResult = SetSmartTVHeader(reference, contentId, out inputData, param);
            Logger.Debug("setResult:" + setResult.ToString());

            return setResult;
        }

        /// <summary>
        /// Sends the request on a worker thread. The result is the body on 200, the stored body on
        /// 304, "BadRequest" on 400 to 409, and null otherwise (no network, timeout, other status).
        /// </summary>
        public static async Task<string> getHttpWebRequestData(InputData inputData)
        {
            Logger.Debug("getHttpWebRequestData");

            string result = null;

            await Task.Run(() =>
            {
                if (NetworkUtil.FlagNetworkConnected() == false)
                {
                    Logger.Error("Network connect fail");
                    return;
                }

                UriBuilder baseUri = new UriBuilder(inputData.domain + inputData.reference + inputData.contentId);
                SetBaseUrlQuery(ref baseUri, inputData);

                var request = (HttpWebRequest)WebRequest.Create(baseUri.Uri);

                SetRequestHeader(ref request, inputData);

                request.KeepAlive = false;

                try
                {
                    Logger.Debug("Get the data");

                    using (var httpResponse = (HttpWebResponse)request.GetResponse())
                    {
                        var statusCode = httpResponse.StatusCode;
                        Logger.Debug(string.Format("statusCode:{0}", statusCode));

                        if (statusCode == HttpStatusCode.OK)
                        {
                            using (var stream = httpResponse.GetResponseStream())
                            {
                                using (var sr = new StreamReader(stream, Encoding.UTF8))
                                {
                                    // The body is kept under contentId with its ETag.
                                    string etag = httpResponse.Headers["ETag"];
                                    string respCache = sr.ReadToEnd();
                                    SetResponseInfo(inputData.contentId, etag, respCache);

                                    Logger.Debug("result:" + respCache);
                                    result = respCache;
                                }
                            }
                        }
                        // Redirects are not followed, so a 304 comes back as a response: the body stored under contentId.
                        else if (statusCode == HttpStatusCode.NotModified)
                        {
                            result = GetResponseBody(inputData.contentId);
                        }
                    }
                }
                catch (WebException ex)
                {
                    Logger.Debug(ex.Message ?? "");

                    var errResponse = ex.Response;
                    if (errResponse == null)
                    {
                        Logger.Debug("Response is null.");
                        return;
                    }

                    Logger.Debug(string.Format("Status :{0}", ex.Status));
                    if (ex.Status == WebExceptionStatus.ProtocolError)
                    {
                        var httpStatusCode = ((HttpWebResponse)ex.Response).StatusCode;
                        Logger.Debug(string.Format("{0}", httpStatusCode));
                        switch (httpStatusCode)
                        {
                            // The If-None-Match tag still matches: the body stored with it is the
                            // answer.
                            case HttpStatusCode.NotModified:
                                string cache = GetResponseBody(inputData.contentId);
                                Logger.Debug("Restore body:" + cache);
                                result = cache;
                                break;
                            default:
                                if ((int)httpStatusCode >= 400 && (int)httpStatusCode <= 409)
                                {
                                    result = ResponseStatus.BadRequest.ToString();
                                }
                                break;
                        }
                    }

                    errResponse.Close();
                }
                catch (Exception ex)
                {
                    Logger.Exception(ex);
                }
            });

            return result;
        }

        private static void SetBaseUrlQuery(ref UriBuilder baseUri, InputData inputData)
        {
            try
            {
                // Caller parameters replace the default device query; each pair ends with '&'.
                if (inputData.Parameter.Count != 0)
                {
                    baseUri.Query = "";

                    foreach (KeyValuePair<string, string> _param in inputData.Parameter)
                    {
                        baseUri.Query += _param.Key + "=" + _param.Value + "&";
                    }

                    Logger.Debug(string.Format("uri:{0}", baseUri.Uri));
                    return;
                }

                ConfigAdapter.GetInstance().GetConfigStr(ConfigAdapter.EStrKey.ModelId, out string modelid);
                ConfigAdapter.GetInstance().GetConfigStr(ConfigAdapter.EStrKey.CountryCode, out string countrycode);
                ConfigAdapter.GetInstance().GetConfigStr(ConfigAdapter.EStrKey.MenuLanguage, out string vdlangcode);
                // "en_US.UTF-8" is sent as "en_US".
                vdlangcode = vdlangcode.Split('.')[0];

                CurlManager.GetInfoLinkFirmcodeout(out StringBuilder key, out StringBuilder value);

                string timestamp = DateTimeOffset.Now.ToUnixTimeMilliseconds().ToString();

                bool isResolutionExist = ConfigAdapter.GetInstance().GetConfigInt(ConfigAdapter.EIntKey.PanelResolutionHeight, out int resolution);
                if (!isResolutionExist)
                {
                    resolution = 1080; // for default 1080p
                }

                baseUri.Query = "modelid=" + modelid + "&countrycode=" + countrycode + "&vdlangcode=" + vdlangcode
                            + "&firmcode=" + value.ToString() + "&timestamp=" + timestamp + "&resolution=" + resolution.ToString();
                Logger.Debug(string.Format("uri:{0}", baseUri.Uri));
            }
            catch (Exception e)
            {
                Logger.Error(e);
            }
        }

        private static void SetRequestHeader(ref HttpWebRequest request, InputData inputData)
        {
            try
            {
                request.Timeout = REQUEST_TIMEOUT_MS;
                request.Method = "GET";
                request.ContentType = "application/json; charset=utf8";
                request.Accept = "application/json";
                request.Headers["Content-Length"] = "0";
                request.Headers["Cache-control"] = "no-cache";
                request.Headers["Accept-Encoding"] = "gzip,deflate";
                request.Headers["Host"] = inputData.host;
                request.Headers["LocalTime"] = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss%K");

                CurlManager.GetSmartTVClient(out StringBuilder smartTVClientKey, out StringBuilder smartTVClientValue);
                request.Headers[smartTVClientKey.ToString()] = smartTVClientValue.ToString();

                CurlManager.GetDUIDValue(out StringBuilder duidKey, out StringBuilder duidValue);
                request.Headers[duidKey.ToString()] = duidValue.ToString();

                request.Headers["AToken"] = inputData.atoken;
                request.Headers["If-None-Match"] = GetETag(inputData.contentId);

                request.AutomaticDecompression = DecompressionMethods.Deflate | DecompressionMethods.GZip;
                request.AllowAutoRedirect = false;
            }
            catch (Exception e)
            {
                Logger.Error(e);
            }
        }

        private static string GetETag(string contentId)
        {
            lock (lockForCache)
            {
                LoadResponseList(ref responseList);
                if (responseList.ContainsKey(contentId))
                {
                    string eTag = responseList[contentId].eTag;
                    Logger.Debug("eTag:" + eTag);
                    return eTag;
                }
            }
            return null;
        }

        private static string GetResponseBody(string contentId)
        {
            lock (lockForCache)
            {
                if (responseList.ContainsKey(contentId))
                {
                    return responseList[contentId].body;
                }
            }
            return null;
        }

        private static void SetResponseInfo(string contentId, string eTag, string result)
        {
            lock (lockForCache)
            {
                if (responseList.ContainsKey(contentId))
                {
                    responseList[contentId].eTag = eTag;
                    responseList[contentId].body = result;
                }
                else
                {
                    ResponseInfo respInfo = new ResponseInfo();
                    respInfo.eTag = eTag;
                    respInfo.body = result;
                    responseList.Add(contentId, respInfo);
                }
                SaveResponseList(responseList);
            }
        }

        private static void SaveResponseList(Dictionary<string, ResponseInfo> list)
        {
            using (CSStreamWriter sw = new CSStreamWriter(HTTP_RESPONSE_LIST_PATH))
            {
                if (list.Count != 0)
                {
                    string infoJson = Newtonsoft.Json.JsonConvert.SerializeObject(list);
                    sw.WriteLine(infoJson);
                }
            }
        }

        private static void LoadResponseList(ref Dictionary<string, ResponseInfo> list)
        {
            try
            {
                string infoJson = "";
                using (CSStreamReader sr = new CSStreamReader(HTTP_RESPONSE_LIST_PATH))
                {
                    infoJson = sr.ReadToEnd();
                    list = Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<string, ResponseInfo>>(infoJson) ?? list;
                }
            }
            catch (Exception e)
            {
                Logger.Error("File is not found : " + e.Message);
            }
        }

        /// <summary>
        /// Everything one request needs; SetSmartTVHeader fills it, getHttpWebRequestData reads it.
        /// </summary>
        public sealed class InputData
        {
            public string reference { get; set; }

            public string contentId { get; set; }

            public string domain { get; set; }

            public string host { get; set; }

            public string atoken { get; set; }

            public Dictionary<string, string> Parameter { get; set; }
        }

        private class ResponseInfo
        {
            public string eTag;
            public string body;
        }

        private bool SetSmartTVHeader(string reference, string contentId, out InputData inputData, Dictionary<string, string> param = null)
        {
            inputData = new InputData();

            CurlManager.GetATokenValue(out StringBuilder atokenKey, out StringBuilder atokenValue);

            // No access token, no request.
            if (string.IsNullOrEmpty(atokenValue.ToString()))
            {
                Logger.Debug("atoken is null or empty");
                return false;
            }
            inputData.atoken = atokenValue.ToString();

            inputData.reference = reference;
            inputData.contentId = contentId;

            GetRequestDomain(inputData, out string host);
            if (string.IsNullOrEmpty(host))
            {
                Logger.Error("domain is null or empty");
                return false;
            }
            inputData.domain = host;

            if (host.Contains("https://"))
            {
                inputData.host = host.Replace("https://", "");
            }
            else if (host.Contains("http://"))
            {
                inputData.host = host.Replace("http://", "");
            }
            else
            {
                inputData.host = host;
            }

            if (string.IsNullOrEmpty(inputData.contentId))
            {
                inputData.contentId = "";
            }

            inputData.Parameter = param ?? new Dictionary<string, string>();

            Logger.Debug("Set the data : /" + inputData.domain + "/" + inputData.reference + "/" + inputData.contentId);

            return true;
        }

        /// <summary>
        /// The service's domain is kept per service name, the first path segment of the reference:
        /// "/store/firstscreen/v2/home" reads "rtc/db/comss/gpmurl/store".
        /// </summary>
        private void GetRequestDomain(InputData inputData, out string domain)
        {
            string tempUrl = inputData.reference + inputData.contentId;
            string[] keyArray = tempUrl.Split('/');
            string keyValue = keyArray.Length > 1 ? keyArray[1] : keyArray[0];

            Logger.Debug("keyValue :" + keyValue);
            domain = Tizen.TV.System.Vconf.GetString("rtc/db/comss/gpmurl/" + keyValue);
            Logger.Debug("[REST] Request Domain:" + domain);
        }
    }
}
