using System.Collections.Concurrent;
using LitJson;

namespace Tizen.TV.Service.Seal
{
    /// <summary>
    /// Timers of the service (module "Util"): a timer's expiry comes on the callback id "UtilTimer"
    /// with its "timerID" in "rsp".
    /// </summary>
    public class SealUtil
    {
        private const string Module = "Util";
        private static readonly ConcurrentDictionary<string, CallbackDelegate> timers = new ConcurrentDictionary<string, CallbackDelegate>();

        public delegate void CallbackDelegate(JsonData data);

        /// <summary>
        /// type 0 counts delay in milliseconds, 1 in microseconds; answers {"timerID": id}.
        /// </summary>
        public static JsonData SetTimer(int type, int delay, CallbackDelegate cb)
        {
            string id = SealCall.On("UtilTimer", (JsonData msg) =>
            {
                lock (timers) { } // a timer can expire before SetTimer has stored its callback: it waits for that
                if (timers.TryRemove(msg["rsp"]["timerID"].ToString(), out CallbackDelegate timerCb))
                {
                    timerCb(msg);
                }
            });
            lock (timers)
            {
                JsonData ret = SealCall.SyncJson(Module, "setTimer", "type", type, "delay", delay, "callbackId", id);
                if (ret != null && cb != null)
                {
                    timers[ret["timerID"].ToString()] = cb;
                }
                return ret;
            }
        }

        /// <summary>
        /// "ok", or "failed" for a timer that is not running.
        /// </summary>
        public static string StopTimer(int timerId)
        {
            timers.TryRemove(timerId.ToString(), out _);
            return SealCall.Sync(Module, "stopTimer", "timerID", timerId);
        }
    }
}
