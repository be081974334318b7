/*
 * Builds GET requests for content endpoints and keeps a per-content ETag and body cache, both in
 * memory and as JSON on disk. GetHttpRequestData and GetHttpRequestDataWithParameter check the
 * user-agreement config and fill an InputData through SetSmartTVHeader, which gets the token,
 * looks up the domain through GetRequestDomain and sets the host and query parameters. The caller
 * then passes that InputData to the static getHttpWebRequestData, which builds the URL with
 * SetBaseUrlQuery and the headers with SetRequestHeader, then sends the request. A 200 reply
 * stores its ETag and body through SetResponseInfo, and a 304 reply returns the stored body. The
 * static responseList and its file are shared by all instances and guarded by lockForCache;
 * GetETag reloads the file while headers are built, before the response is read.
 */
using System;
using System.IO;
using System.Net;
using Tizen.TV.Network.Curl;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.System;
using System.Threading.Tasks;
using System.Text;
using System.Collections.Generic;

namespace Tizen.TV.Service.CoBA.Core
{
    /// <summary>
    /// Abstract with a protected constructor, so it is used through a subclass; the
    /// InputData-building methods are instance methods, while sending and caching are static and
    /// shared.
    /// </summary>
    public abstract class HttpRequestManager
    {
        /// <summary>
        /// In-memory cache keyed by contentId; LoadResponseList replaces it whole whenever the file
        /// holds a non-null JSON dictionary.
        /// </summary>
        private static Dictionary<string, ResponseInfo> responseList = new Dictionary<string, ResponseInfo>();
        /// <summary>
        /// The file holds responseList as one JSON line and is rewritten in full on every
        /// SetResponseInfo call.
        /// </summary>
        private static readonly string HTTP_RESPONSE_LIST_PATH = DB.PATH_DATA + ".httpResponseList";
        /// <summary>
        /// Applied as HttpWebRequest.Timeout in SetRequestHeader.
        /// </summary>
        private static readonly int REQUEST_TIMEOUT_MS = 10000;
        /// <summary>
        /// Held for every read or write of responseList and around the file save, so saves never
        /// interleave.
        /// </summary>
        private static readonly object lockForCache = new object();
        /// <summary>
        /// Only the member name is used: getHttpWebRequestData returns the string "BadRequest" as
        /// its result for 400 to 409 replies.
        /// </summary>
        public enum CoBAHttpStatusCode
        {
            BadRequest = 0
        }
        protected HttpRequestManager()
        {
        }

        /// <summary>
        /// Http request data
        /// </summary>
        /// <param name="reference">URL</param>
        /// <param name="contentId">Data</param>
        /// <param name="inputData">DataStore InputData</param>
        /// <returns>
        /// Success
        /// : True
        /// Fail
        /// : False</returns>
        public bool GetHttpRequestData(string reference, string contentId, out InputData inputData)
        {
            FSLogger.Debug("GetHttpRequestData");

            // A null param makes SetSmartTVHeader store an empty Parameter dictionary, so
            // SetBaseUrlQuery falls back to the device-info query.
            return GetHttpRequestDataWithParameter(reference, contentId, null, out inputData);
        }

        /// <summary>
        /// Http request data
        /// </summary>
        /// <param name="reference">URL</param>
        /// <param name="contentId">Key</param>
        /// <param name="param">parameter</param>
        /// <param name="inputData">DataStore InputData</param>
        /// <returns>
        /// Success
        /// : True
        /// Fail
        /// : False</returns>
        public bool GetHttpRequestDataWithParameter(string reference, string contentId, Dictionary<string, string> param, out InputData inputData)
        {
            FSLogger.Debug("GetHttpRequestData with Parameter");

            // The out parameter must be set before the early returns, so the caller gets null when
            // reference is empty or the user has not agreed.
            inputData = null;

            if (string.IsNullOrEmpty(reference))
            {
                FSLogger.Debug("HttpRequest data call fail :" + reference);
                return false;
            }

            // Starts at 0, and a stored 0 stops the call before any token or domain work is done.
            int isAgree = 0;
            FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.CONFIG_USER_AGREE_FOR_CP, out isAgree);

            FSLogger.Debug(string.Format("isAgree:{0}", isAgree));
            if (isAgree == 0)
            {
                return false;
            }

            // On a false result inputData may still be a partly filled object rather than null.
            bool setResult = SetSmartTVHeader(reference, contentId, out inputData, param);

            bool isForCP;
            FSConfigAdapter.GetInstance().GetConfigBool(FSConfigAdapter.BoolKey.CONFIG_IS_BOOT_FOR_CP, out isForCP);
            FSLogger.Debug("setResult:" + setResult.ToString() + " / isForCP:" + isForCP.ToString());
            // The boot-for-CP flag also gives false even when inputData was fully built, so
            // callers must not read inputData from the result alone.
            if (!setResult || isForCP)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Runs the blocking request on the thread pool. The result is the body text for 200, the
        /// cached body for 304, and "BadRequest" for 400 to 409. It stays null with no network,
        /// with no response, on 401 or any other status, or on exceptions.
        /// </summary>
        public static async Task<string> getHttpWebRequestData(InputData inputData)
        {
            FSLogger.Debug("getHttpWebRequestData");

            string result = null;

            await Task.Run(() =>
            {
                // Checked before any URL or request object is built, so a disconnected device
                // returns null without touching the cache.
                if (FSNetworkUtil.FlagNetworkConnected() == false)
                {
                    FSLogger.Error("Network connect fail");
                    return;
                }

                /* Step 1. HttpWebRequest 를 생성 */
                UriBuilder baseUri = new UriBuilder(inputData.domain + inputData.reference + inputData.contentId);
                // Query
                SetBaseUrlQuery(ref baseUri, inputData);

                var request = (HttpWebRequest)WebRequest.Create(baseUri.Uri);

                // Also sets If-None-Match from the cache; this is what lets the server answer 304.
                SetRequestHeader(ref request, inputData);

                // Closes the connection after each request instead of reusing it.
                request.KeepAlive = false;

                try
                {
                    FSLogger.Debug("Get the data");

                    /* Step 2. HttpWebRequest 객체로의 응답을 생성 */
                    using (var httpResponse = (HttpWebResponse)request.GetResponse())
                    {
                        //반환 스테이터스 코드
                        var statusCode = httpResponse.StatusCode;
                        FSLogger.Debug(string.Format("statusCode:{0}", statusCode));

                        //반환결과가 OK인 경우
                        if (statusCode == HttpStatusCode.OK)
                        {
                            FSLogger.Debug("statusCode -> 200");

                            //응답 스트림
                            using (var stream = httpResponse.GetResponseStream())
                            {
                                using (var sr = new StreamReader(stream, Encoding.UTF8))
                                {
                                    //응답결과를 읽어옴
                                    string etag = httpResponse.Headers["ETag"];
                                    string respCache = sr.ReadToEnd();
                                    // The ETag is null when the header is absent; the body is
                                    // still cached under contentId and written to the file.
                                    SetResponseInfo(inputData.contentId, etag, respCache);

                                    FSLogger.Debug("result:" + respCache);
                                    result = respCache;
                                }
                            }
                        }
                        // Redirects are not followed, so a 304 comes back as a response: the body stored under contentId.
                        else if (statusCode == HttpStatusCode.NotModified)
                        {
                            // GetResponseBody does not reload the file; it relies on GetETag
                            // having loaded it while the headers were set.
                            result = GetResponseBody(inputData.contentId);
                        }
                    }
                }
                catch (WebException ex)
                {
                    FSLogger.Debug(ex.Message ?? "");

                    // Failures such as timeouts or name resolution errors carry no response, so
                    // result stays null.
                    var errResponse = ex.Response;
                    if (errResponse == null)
                    {
                        FSLogger.Debug("Response is null.");
                        return;
                    }

                    FSLogger.Debug(string.Format("Status :{0}", ex.Status));
                    if (ex.Status == WebExceptionStatus.ProtocolError) //WebException의 status가 ProtocolError, 즉 HTTP 프로토콜에 명시된 에러 코드 (보통 4xx, 5xx)의 경우
                    {
                        var httpStatusCode = ((HttpWebResponse)ex.Response).StatusCode;
                        FSLogger.Debug(string.Format("{0}", ((HttpWebResponse)ex.Response).StatusCode));
                        // 304 is also handled here, so a cached body is returned whether the reply
                        // arrives as a response or as a WebException.
                        switch (httpStatusCode)
                        {
                            case HttpStatusCode.NotModified:
                                //기본데이터 수신
                                string cache = GetResponseBody(inputData.contentId);
                                FSLogger.Debug("Restore body:" + cache);
                                result = cache;
                                break;
                            case HttpStatusCode.Unauthorized:
                                // Records the status name in config for other code to read; result
                                // stays null.
                                FSConfigAdapter.GetInstance().SetConfigStr(FSConfigAdapter.StrKey.CFG_STR_HTTPREQUEST_RES_STATE, HttpStatusCode.Unauthorized.ToString());
                                break;
                            default:
                                // The range is inclusive: 404 gives "BadRequest", while 410 or 500
                                // leave result null.
                                if ((int)httpStatusCode >= 400 && (int)httpStatusCode <= 409)
                                {
                                    result = CoBAHttpStatusCode.BadRequest.ToString();
                                }
                                break;
                        }
                    }

                    FSLogger.Debug("HttpWebResponse -> Close()");
                    // Closing the error response releases the connection held by it.
                    errResponse.Close();
                }
                catch (TaskCanceledException ex)
                {
                    FSLogger.Debug(string.Format("TaskCanceledException MESSAGE : {0}", ex));
                }
                catch (OperationCanceledException ex)
                {
                    FSLogger.Debug(string.Format("OperationCanceledException MESSAGE : {0}", ex));
                }
                catch (Exception ex)
                {
                    // Any other failure is logged only, and the method returns null.
                    FSLogger.Exception(ex);
                }
            });

            // result is a captured local written inside the lambda; it is read only after the
            // awaited task finishes.
            return result;
        }

        /// <summary>
        /// Has two modes: a non-empty Parameter dictionary replaces the query with its pairs, or
        /// else a device-info query is built. Values are concatenated without URL encoding. Any
        /// exception is logged and the URI keeps whatever query it had.
        /// </summary>
        private static void SetBaseUrlQuery(ref UriBuilder baseUri, InputData inputData)
        {
            try
            {
                // SetSmartTVHeader always sets Parameter, at least to an empty dictionary, so
                // Count is safe for InputData built there.
                if (inputData.Parameter.Count != 0)
                {
                    FSLogger.Debug("SetBaseUrlQuery from inputData.Parameter");

                    baseUri.Query = "";

                    foreach (KeyValuePair<string, string> _param in inputData.Parameter)
                    {
                        // Every pair, including the last, is followed by "&".
                        baseUri.Query += _param.Key + "=" + _param.Value + "&";
                    }

                    FSLogger.Debug(string.Format("uri:{0}", baseUri.Uri));
                    return;
                }

                // Query
                // Modelid
                FSConfigAdapter.GetInstance().GetConfigStr(FSConfigAdapter.StrKey.ModelId, out string modelid);

                // countrycode
                FSConfigAdapter.GetInstance().GetConfigStr(FSConfigAdapter.StrKey.CountryCode, out string countrycode);

                // vdlangcode
                FSConfigAdapter.GetInstance().GetConfigStr(FSConfigAdapter.StrKey.MenuLanguage, out string vdlangcode);
                // Keeps the text before the first dot, for example "en_US.UTF-8" gives "en_US".
                vdlangcode = vdlangcode.Split('.')[0];

                // firmcode
                CurlManager.GetInfoLinkFirmcodeout(out StringBuilder key, out StringBuilder value);

                // timestamp
                string timestamp = DateTimeOffset.Now.ToUnixTimeMilliseconds().ToString();

                // When the config read reports failure, the resolution falls back to 1080.
                bool isResolutionExist = FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.CONFIG_VPP_MAX_RES_HPIXEL, out int resolution);
                if (!isResolutionExist)
                {
                    resolution = 1080; // for default 1080p
                }
                string resolutionStr = resolution.ToString();
                FSLogger.Debug("SetBaseUrlQuery");

                baseUri.Query = "modelid=" + modelid + "&countrycode=" + countrycode + "&vdlangcode=" + vdlangcode
                            + "&firmcode=" + value.ToString() + "&timestamp=" + timestamp + "&resolution=" + resolutionStr;
                FSLogger.Debug(string.Format("uri:{0}", baseUri.Uri));
            }
            catch (Exception e)
            {
                FSLogger.Error(e);
            }
        }

        /// <summary>
        /// Headers are set one after another inside one try, so an exception at one step leaves the
        /// later headers unset. It is only logged, and the request is still sent.
        /// </summary>
        private static void SetRequestHeader(ref HttpWebRequest request, InputData inputData)
        {
            try
            {
                FSLogger.Debug("SetRequestHeader");

                // Timeout
                request.Timeout = REQUEST_TIMEOUT_MS; // 10 Sec

                // Method
                request.Method = "GET";

                // ContentType
                request.ContentType = "application/json; charset=utf8";

                // Accept
                request.Accept = "application/json";

                // Content-Length
                request.Headers["Content-Length"] = "0";


                //* optional, recommended headers - No Caching
                request.Headers["Cache-control"] = "no-cache";

                //If the Gzip compressed data, 
                request.Headers["Accept-Encoding"] = "gzip,deflate";

                //Host
                request.Headers["Host"] = inputData.host;

                // LocalTime
                request.Headers["LocalTime"] = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss%K");

                // Client
                CurlManager.GetSmartTVClient(out StringBuilder smartTVClientKey, out StringBuilder smartTVClientValue);
                // The header name comes from CurlManager along with the value, so both parts are
                // runtime values.
                request.Headers[smartTVClientKey.ToString()] = smartTVClientValue.ToString();

                // DUID
                CurlManager.GetDUIDValue(out StringBuilder duidKey, out StringBuilder duidValue);
                request.Headers[duidKey.ToString()] = duidValue.ToString();

                // ATOKEN
                request.Headers["AToken"] = inputData.atoken;

                // Etag
                request.Headers["If-None-Match"] = GetETag(inputData.contentId);

                // Http AutoRedirect off
                request.AutomaticDecompression = DecompressionMethods.Deflate | DecompressionMethods.GZip;
                request.AllowAutoRedirect = false;
            }
            catch (Exception e)
            {
                FSLogger.Error(e);
            }
        }

        /// <summary>
        /// Reloads the file into responseList under the lock on each call, so the in-memory cache
        /// reflects disk before every request.
        /// </summary>
        private static string GetETag(string contentId)
        {
            lock (lockForCache)
            {
                LoadResponseList(ref responseList);
                if (responseList.ContainsKey(contentId))
                {
                    string eTag = responseList[contentId].eTag;
                    FSLogger.Debug("eTag:" + eTag);
                    return eTag;
                }
            }
            return null;
        }

        /// <summary>
        /// Reads only the in-memory dictionary and returns null when contentId has no entry.
        /// </summary>
        private static string GetResponseBody(string contentId)
        {
            FSLogger.Debug("GetResponseBody");
            lock (lockForCache)
            {
                if (responseList.ContainsKey(contentId))
                {
                    return responseList[contentId].body;
                }
            }
            return null;
        }

        /// <summary>
        /// Inserts or overwrites the entry for contentId, then saves the whole dictionary while
        /// still holding the lock, so memory and file are updated together.
        /// </summary>
        private static void SetResponseInfo(string contentId, string eTag, string result)
        {
            FSLogger.Debug("SetResponseInfo");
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
        /// <summary>
        /// Callers hold lockForCache; when the dictionary is empty no JSON is written.
        /// </summary>
        private static void SaveResponseList(Dictionary<string, ResponseInfo> list)
        {
            FSLogger.Debug("SaveResponseList");
            using (FSStreamWriter sw = new FSStreamWriter(HTTP_RESPONSE_LIST_PATH))
            {
                if (list.Count != 0)
                {
                    string infoJson = Newtonsoft.Json.JsonConvert.SerializeObject(list);
                    sw.WriteLine(infoJson);
                }
            }
        }

        /// <summary>
        /// The ref parameter lets a loaded dictionary replace responseList itself. A missing file
        /// or bad JSON is caught and logged, keeping the current dictionary.
        /// </summary>
        private static void LoadResponseList(ref Dictionary<string, ResponseInfo> list)
        {
            FSLogger.Debug("LoadAppsRecommendCache");
            try
            {
                string infoJson = "";
                using (FSStreamReader sr = new FSStreamReader(HTTP_RESPONSE_LIST_PATH))
                {
                    infoJson = sr.ReadToEnd();
                    // Deserializing an empty file gives null, which leaves the dictionary as it was.
                    var loaded = Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<string, ResponseInfo>>(infoJson);
                    if (loaded != null)
                    {
                        list = loaded;
                    }
                }
            }
            catch (Exception e)
            {
                FSLogger.Error("File is not found : " + e.Message);
            }
        }
        /// <summary>
        /// Filled by SetSmartTVHeader and consumed by getHttpWebRequestData; domain, reference and
        /// contentId form the URL, host and atoken become headers, and Parameter drives the query.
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
        /// <summary>
        /// Its public fields are what Json.NET writes to and reads from the cache file.
        /// </summary>
        private class ResponseInfo
        {
            public string eTag;
            public string body;
        }
        /// <summary>
        /// Steps run in order: token, agreement check, domain lookup, host derivation, contentId
        /// normalisation, then parameters. The first failing step returns false.
        /// </summary>
        private bool SetSmartTVHeader(string reference, string contentId, out InputData inputData, Dictionary<string, string> param = null)
        {
            inputData = new InputData();

            // ATOKEN
            CurlManager.GetATokenValue(out StringBuilder atokenKey, out StringBuilder atokenValue);

            FSLogger.Debug(string.Format("atokenKey:{0}", atokenKey));

            // An empty token fails before any other field is set, leaving inputData as an empty
            // object.
            if (string.IsNullOrEmpty(atokenValue.ToString()))
            {
                FSLogger.Debug("atoken is null or empty");
                return false;
            }
            inputData.atoken = atokenValue.ToString();

            int isAgree;
            FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.CONFIG_USER_AGREE_FOR_CP, out isAgree);

            FSLogger.Debug(string.Format("isAgree:{0}", isAgree));
            if (isAgree == 0)
            {
                return false;
            }

            // Host
            inputData.reference = reference;
            inputData.contentId = contentId;

            GetRequestDomain(inputData, out string host);
            if (string.IsNullOrEmpty(host))
            {
                FSLogger.Error("domain is null or empty");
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
                inputData.host = "staging-apps.example";
            }

            // URL
            if (string.IsNullOrEmpty(inputData.contentId))
            {
                inputData.contentId = "";
            }

            if (param == null)
            {
                inputData.Parameter = new Dictionary<string, string>();
            }
            else
            {
                inputData.Parameter = param;
            }

            FSLogger.Debug("Set the data : /" + inputData.domain + "/" + inputData.reference + "/" + inputData.contentId);

            return true;
        }

        /// <summary>
        /// Splits reference plus contentId on '/' and uses one segment as the key for the vconf
        /// entry "rtc/db/comss/gpmurl/&lt;key&gt;". Exceptions here are not caught and reach the
        /// caller of GetHttpRequestData.
        /// </summary>
        private void GetRequestDomain(InputData inputData, out string domain)
        {
            string tempUrl = inputData.reference + inputData.contentId;
            string[] keyArray = tempUrl.Split('/');
            foreach (string _value in keyArray)
            {
                FSLogger.Debug("KeyArray :" + _value);
            }
            string keyValue;
            if (tempUrl[0].Equals("/"))
            {
                keyValue = keyArray[2];
            }
            else
            {
                // For "/abc/def" the split gives "", "abc" and "def", so index 1 is "abc"; a
                // string with no '/' has one element and throws IndexOutOfRangeException.
                keyValue = keyArray[1];
            }

            FSLogger.Debug("keyValue :" + keyValue);
            // An empty value makes SetSmartTVHeader fail.
            domain = Tizen.TV.System.Vconf.GetString("rtc/db/comss/gpmurl/" + keyValue);
            FSLogger.Debug("[REST] Request Domain:" + domain);
        }

    }
}
