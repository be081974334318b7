using System.Collections.Concurrent;
using LitJson;

namespace Tizen.TV.Service.Seal
{
    /// <summary>
    /// Plain REST requests through the service (module "Rest"): the headers, parameters and body set
    /// go with the next Send; the answer comes on the callback id "RestResponse" with the request id
    /// in "reqId" and the uri, status and data in "rsp".
    /// </summary>
    public class SealRest
    {
        private const string Module = "Rest";
        private const string ResponseId = "RestResponse";
        private static readonly ConcurrentDictionary<string, CallbackDelegate> pending = new ConcurrentDictionary<string, CallbackDelegate>();

        public delegate void CallbackDelegate(JsonData restValue);

        public static void init()
        {
            SealCall.On(ResponseId, (JsonData msg) =>
            {
                string reqId = msg.GetValue("reqId")?.ToString();
                lock (pending) { } // an answer can come before its Send has stored the callback: it waits for that
                if (reqId != null && pending.TryRemove(reqId, out CallbackDelegate cb))
                {
                    cb(msg["rsp"]);
                }
            });
        }

        public static void ClearHeader()
        {
            SealCall.Sync(Module, "clearHeader");
        }

        public static void ClearParam()
        {
            SealCall.Sync(Module, "clearParam");
        }

        public static void ClearBody()
        {
            SealCall.Sync(Module, "clearBody");
        }

        /// <summary>
        /// Whether the TV's own headers (its identity, its sign-in token) go with the request.
        /// </summary>
        public static void SetSmartTVHeader(bool useTvHeader, bool useToken, string appId)
        {
            SealCall.Sync(Module, "setSmartTVHeader", "useTvHeader", useTvHeader, "useToken", useToken, "appId", appId);
        }

        public static void SetTimeout(int milliseconds, int retries)
        {
            SealCall.Sync(Module, "setTimeout", "timeout", milliseconds, "retry", retries);
        }

        public static string Send(string url, string method, CallbackDelegate cb)
        {
            init();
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
    }
}
