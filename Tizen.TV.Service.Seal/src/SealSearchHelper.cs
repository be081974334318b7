using System;
using System.Collections.Concurrent;
using LitJson;

namespace Tizen.TV.Service.Seal
{
    /// <summary>
    /// The service's search helper (module "SearchHelper"): it gives the setup of each kind of
    /// search request (its URL, headers and parameters), keeps the request being prepared and sends
    /// it over HTTP. The answer comes on the callback id "SearchHelperResponse" with the request id
    /// in "reqId" and in "rsp" the uri, reqUrl, status, data and userData of the request.
    /// </summary>
    public class SealSearchHelper
    {
        private const string Module = "SearchHelper";
        private const string ResponseId = "SearchHelperResponse";
        private static readonly ConcurrentDictionary<string, Action<string>> pending = new ConcurrentDictionary<string, Action<string>>();

        public enum reqType_e
        {
            BEST_MATCH,
            AUTO_KEYWORD,
            REC_SENTENCES,
            DOMAIN_LIST,
            FINAL_APP,
            FINAL_CHANNEL,
            FINAL_EPG,
            FINAL_VC,
            FINAL_POOQ,
            FINAL_YOUTUBE,
            FINAL_WEB,
            FINAL_VC_TVOD,
            FINAL_UMD_CHANNEL,
            FINAL_UMD_SHOW,
            FINAL_UMD_MOVIE,
            FINAL_UMD_SPORT,
            FINAL_UMD_EPG,
            FINAL_CNTV,
            FINAL_PPTV,
            FINAL_IMGO,
            FINAL_INTERTV,
            FINAL_YOUKU,
        }

        public static void Init()
        {
            SealCall.On(ResponseId, (JsonData msg) =>
            {
                string reqId = msg.GetValue("reqId")?.ToString();
                lock (pending) { } // an answer can come before its Send has stored the callback: it waits for that
                if (reqId != null && pending.TryRemove(reqId, out Action<string> cb))
                {
                    cb(msg["rsp"].ToJson());
                }
            });
            SealCall.Sync(Module, "init");
        }

        /// <summary>
        /// {strUrl, headerList, paramList} of the kind of request.
        /// </summary>
        public static JsonData GetReqSetup(reqType_e type)
        {
            return SealCall.SyncJson(Module, "getReqSetup", "reqType", type.ToString());
        }

        /// <summary>
        /// Drops the headers, parameters, body and user data set for the last request.
        /// </summary>
        public static void ClearPreReq()
        {
            SealCall.Sync(Module, "clearPreReq");
        }

        public static void SetHeader(JsonData headers)
        {
            SealCall.Sync(Module, "setHeader", "headers", headers);
        }

        public static void SetParam(JsonData parameters)
        {
            SealCall.Sync(Module, "setParam", "params", parameters);
        }

        public static void SetBody(string body)
        {
            SealCall.Sync(Module, "setBody", "body", body);
        }

        /// <summary>
        /// Data handed back unchanged in the answer's "userData".
        /// </summary>
        public static void SetUserData(JsonData userData)
        {
            SealCall.Sync(Module, "setUserData", "userData", userData);
        }

        /// <summary>
        /// Sends the request prepared ("GET" or "POST") to url (relative to the search server) and
        /// answers its id; the answer goes to cb as JSON text.
        /// </summary>
        public static string Send(string url, string method, Action<string> cb)
        {
            lock (pending)
            {
                string reqId = SealCall.Sync(Module, "send", "url", url, "method", method);
                if (cb != null && reqId != "")
                {
                    pending[reqId] = cb;
                }
                return reqId;
            }
        }

        public static void Cancel(string reqId)
        {
            pending.TryRemove(reqId, out _);
            SealCall.Sync(Module, "cancel", "reqId", reqId);
        }
    }
}
