/*
 * Sends one REST call on a worker task. It refuses early unless the API is non-empty, the
 * disclaimer was agreed and the build is not a partner release. It then resolves the server domain
 * from a Vconf key chosen by the API path, builds the query, body and headers, and reads the
 * reply. A 200 body is stored with its ETag in ETagManager, and the stored ETag goes out as
 * If-None-Match so a 304 reply can be answered from that cache. Every other path yields null
 * except the status mappings in the WebException branch.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Tizen.TV.Network.Curl;

namespace Tizen.TV.Service.CoBA.Common
{
    public partial class FSHttpRequest
    {
        /// <summary>
        /// The lambda writes the result and it is read after the await, so it stays null whenever
        /// the task returns early or ends in a caught exception.
        /// </summary>
        private async Task<string> _GetHttpWebRequestData(string api, RequestData data)
        {
            FSLogger.Debug("GetHttpWebRequestData");

            string responseData = null;

            bool ret = CheckRequestStatus(api);
            if (false == ret)
            {
                FSLogger.Error("Failed to set API");
                return responseData;
            }

            await Task.Run(() =>
            {
                if (FSNetworkUtil.FlagNetworkConnected() == false)
                {
                    FSLogger.Error("Network connect fail");
                    return;
                }

                string domain;
                GetRequestDomain(api, out domain);
                // domain is expected to carry the scheme, since it is joined directly with api to
                // form the absolute URI.
                UriBuilder uri = new UriBuilder(domain + api);

                SetRequestParameter(ref uri, data);

                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(uri.Uri);
                // A non-null Body switches the method to POST; otherwise it stays the
                // HttpWebRequest default of GET.
                SetRequestBody(ref request, data);
                SetRequestHeader(ref request, domain, api, data);

                request.KeepAlive = false;

                try
                {
                    FSLogger.Debug("Get the data");

                    using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                    {
                        HttpStatusCode statusCode = response.StatusCode;
                        FSLogger.Debug(string.Format("statusCode:{0}", statusCode));

                        if (statusCode == HttpStatusCode.OK)
                        {
                            FSLogger.Debug("statusCode -> 200");
                            using (Stream body = response.GetResponseStream())
                            using (StreamReader reader = new StreamReader(body, Encoding.UTF8))
                            {
                                string eTag = response.Headers["ETag"];
                                string result = reader.ReadToEnd();
                                // Caching happens before the result is assigned, so if the body is
                                // not a JSON object the parse throws, the generic catch logs it
                                // and the call returns null.
                                Singleton<ETagManager>.GetInstance().SetResponseInfo(api, eTag, result);
                                FSLogger.Debug("result:" + result);
                                responseData = result;
                            }
                        }
                    }
                }
                catch (WebException webExcp)
                {
                    FSLogger.Debug(webExcp.Message ?? "");
                    if (webExcp.Response == null)
                    {
                        FSLogger.Debug("Response is null.");
                        return;
                    }

                    FSLogger.Debug(string.Format("Status :{0}", webExcp.Status));
                    if (webExcp.Status == WebExceptionStatus.ProtocolError)
                    {
                        HttpStatusCode statusCode = ((HttpWebResponse)webExcp.Response).StatusCode;
                        FSLogger.Debug(string.Format("{0}", ((HttpWebResponse)webExcp.Response).StatusCode));
                        // A 304 returns the cached body, which is null if no entry for this API is
                        // in memory.
                        if (statusCode == HttpStatusCode.NotModified)
                        {
                            string body = Singleton<ETagManager>.GetInstance().GetResponseBody(api);
                            FSLogger.Debug("Restore body:" + body);
                            responseData = body;
                        }
                        else if (statusCode == HttpStatusCode.Unauthorized)
                        {
                            FSConfigAdapter.GetInstance().SetConfigStr(FSConfigAdapter.StrKey.AtokenState, HttpStatusCode.Unauthorized.ToString());
                        }
                        else if (statusCode >= HttpStatusCode.BadRequest && statusCode <= HttpStatusCode.Conflict)
                        {
                            // For 400–409 the enum name is returned, so the caller receives the
                            // literal string "BadRequest"; any other status leaves the result
                            // null.
                            responseData = CoBAHttpStatusCode.BadRequest.ToString();
                        }
                    }
                    FSLogger.Debug("HttpWebResponse -> Close()");
                    // Reached for every WebException that has a response, including protocol
                    // errors not matched above, so that response gets closed.
                    webExcp.Response.Close();
                }
                catch (TaskCanceledException taskCancelledExcp)
                {
                    FSLogger.Debug(string.Format("TaskCanceledException MESSAGE : {0}", taskCancelledExcp));
                }
                catch (OperationCanceledException operationCancelledExcp)
                {
                    FSLogger.Debug(string.Format("OperationCanceledException MESSAGE : {0}", operationCancelledExcp));
                }
                catch (Exception e)
                {
                    FSLogger.Exception(e);
                }
            });

            return responseData;
        }


        /// <summary>
        /// All three gates must pass; a disclaimer value of 0 or a true PartnerRelease flag blocks
        /// the request before any network work.
        /// </summary>
        private bool CheckRequestStatus(string api)
        {
            FSLogger.Debug("CheckRequestStatus");
            if (string.IsNullOrEmpty(api))
            {
                FSLogger.Debug("HttpRequest API is Null or Empty");
                return false;
            }

            int isAgree;
            FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.DefaultDisclaimerAgree, out isAgree);
            FSLogger.Debug(string.Format("isAgree:{0}", isAgree));
            if (isAgree == 0)
            {
                return false;
            }

            bool isForCP;
            FSConfigAdapter.GetInstance().GetConfigBool(FSConfigAdapter.BoolKey.PartnerRelease, out isForCP);
            FSLogger.Debug("isForCP:" + isForCP.ToString());
            if (isForCP)
            {
                return false;
            }

            return true;
        }

        private void SetRequestParameter(ref UriBuilder baseUri, RequestData data)
        {
            try
            {
                FSLogger.Debug("SetRequestParameter");
                if (data.Parameter != null)
                {
                    // Any existing query is replaced, and each entry is appended as key=value&
                    // without escaping, so {a:1, b:2} yields "a=1&b=2&" with a trailing separator.
                    baseUri.Query = "";

                    foreach (KeyValuePair<string, string> item in data.Parameter)
                    {
                        baseUri.Query += item.Key + "=" + item.Value + "&";
                    }

                    FSLogger.Debug(string.Format("uri:{0}", baseUri.Uri));
                }
            }
            catch (Exception e)
            {
                FSLogger.Error(e);
            }
        }

        private void SetRequestBody(ref HttpWebRequest request, RequestData data)
        {
            try
            {
                FSLogger.Debug("SetRequestBody");
                if (data.Body != null)
                {
                    request.Method = "POST";

                    // ContentLength is the UTF-8 byte count, not the character count, and the body
                    // is written as soon as the request stream is opened.
                    byte[] bodyByte = Encoding.UTF8.GetBytes(data.Body);
                    request.ContentLength = bodyByte.Length;
                    using (Stream st = request.GetRequestStream())
                    {
                        st.Write(bodyByte, 0, bodyByte.Length);
                    }
                }
            }
            catch (Exception e)
            {
                FSLogger.Error(e);
            }
        }

        private void SetRequestHeader(ref HttpWebRequest request, string domain, string api, RequestData data)
        {
            try
            {
                FSLogger.Debug("SetRequestHeader");
                // Every step shares one try, so an exception stops the remaining headers and is
                // only logged; the request is still sent with what was set.
                request.Timeout = REQUEST_TIMEOUT_MS;
                request.Accept = "application/json";
                request.ContentType = "application/json; charset=utf8";
                if (request.Method != "POST")
                {
                    request.Headers["Content-Length"] = "0";
                }

                request.Headers["Cache-control"] = "no-cache";
                request.Headers["Accept-Encoding"] = "gzip,deflate";

                string host;
                if (GetHost(domain, out host))
                {
                    request.Headers["Host"] = host;
                }

                request.Headers["LocalTime"] = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss%K");

                StringBuilder SmartTVClientKey, SmartTVClientValue;
                CurlManager.GetSmartTVClient(out SmartTVClientKey, out SmartTVClientValue);
                request.Headers[SmartTVClientKey.ToString()] = SmartTVClientValue.ToString();
                StringBuilder DUIDKey, DUIDValue;
                CurlManager.GetDUIDValue(out DUIDKey, out DUIDValue);
                request.Headers[DUIDKey.ToString()] = DUIDValue.ToString();

                string atoken;
                if (GetAtoken(out atoken))
                {
                    request.Headers["AToken"] = atoken;
                }

                // This ETag lookup is what loads the cache file, so GetResponseBody can find the
                // entry on a later 304.
                request.Headers["If-None-Match"] = Singleton<ETagManager>.GetInstance().GetETag(api);

                request.AutomaticDecompression = DecompressionMethods.Deflate | DecompressionMethods.GZip;
                request.AllowAutoRedirect = false;

                // Caller headers go last and overwrite any default of the same name.
                if (data.Header != null)
                {
                    foreach (KeyValuePair<string, string> item in data.Header)
                    {
                        request.Headers[item.Key] = item.Value;
                    }
                }
            }
            catch (Exception e)
            {
                FSLogger.Error(e);
            }
        }

        private bool GetAtoken(out string atoken)
        {
            atoken = "";

            StringBuilder atokenKey, atokenValue;
            CurlManager.GetATokenValue(out atokenKey, out atokenValue);
            FSLogger.Debug(string.Format("atokenKey:{0}", atokenKey));
            // An empty token makes the caller skip the AToken header instead of sending it blank.
            if (string.IsNullOrEmpty(atokenValue.ToString()))
            {
                FSLogger.Debug("atoken is null or empty");
                return false;
            }

            atoken = atokenValue.ToString();
            return true;
        }

        private bool GetHost(string domain, out string host)
        {
            host = "";

            if (string.IsNullOrEmpty(domain))
            {
                FSLogger.Error("domain is null or empty");
                return false;
            }

            // Contains accepts the scheme anywhere in the string and Replace strips every
            // occurrence; a domain with neither scheme yields false and no Host header.
            if (domain.Contains("https://"))
            {
                host = domain.Replace("https://", "");
                return true;
            }
            else if (domain.Contains("http://"))
            {
                host = domain.Replace("http://", "");
                return true;
            }
            else
            {
                FSLogger.Error("domain is not contain http or https");
                return false;
            }
        }

        private void GetRequestDomain(string api, out string domain)
        {
            string key = api;
            string[] keyArray = key.Split('/');
            for (int i = 0; i < keyArray.Length; ++i)
            {
                FSLogger.Debug("KeyArray :" + keyArray[i]);
            }

            // The key suffix is a path segment: for "/abc/def" Split gives ["", "abc", "def"] and
            // keyArray[1] is "abc".
            string keyValue = "";

            if (key[0].Equals("/"))
            {
                keyValue = keyArray[2];
            }
            else
            {
                keyValue = keyArray[1];
            }

            FSLogger.Debug("keyValue :" + keyValue);


            // The domain is the Vconf string stored under this prefix plus the segment.
            domain = Tizen.TV.System.Vconf.GetString("rtc/db/comss/gpmurl/" + keyValue);
            FSLogger.Debug("[REST] Request Domain:" + domain);
        }
    }
}
