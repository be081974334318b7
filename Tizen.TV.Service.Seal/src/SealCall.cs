using System;
using System.Collections.Concurrent;
using LitJson;

namespace Tizen.TV.Service.Seal
{
    /// <summary>
    /// The calls of the Seal classes, on SealDevice's pattern: a CommandObject of the module, the
    /// function and the parameters (given as name, value pairs) sent through WebsocketConnection.
    /// The service answers a structured value as JSON text; an event comes on a callback id that the
    /// call named, with the event's data in "rsp".
    /// </summary>
    internal static class SealCall
    {
        private static readonly ConcurrentDictionary<string, Action<JsonData>> handlers = new ConcurrentDictionary<string, Action<JsonData>>();

        internal static CommandObject Command(string module, string function, object[] pairs)
        {
            CommandObject obj = new CommandObject();
            obj.SetModule(module);
            obj.SetFunction(function);
            for (int i = 0; i + 1 < pairs.Length; i += 2)
            {
                string key = (string)pairs[i];
                switch (pairs[i + 1])
                {
                    case int n: obj.AddParameters(key, n); break;
                    case bool b: obj.AddParameters(key, b); break;
                    case JsonData j: obj.AddParameters(key, j); break;
                    case null: obj.AddParameters(key, ""); break;
                    default: obj.AddParameters(key, pairs[i + 1].ToString()); break;
                }
            }
            return obj;
        }

        internal static string Sync(string module, string function, params object[] pairs)
        {
            string ret = WebsocketConnection.SendSync(Command(module, function, pairs).GetCommand());
            SealLogger.D(module + "." + function + " = " + ret);
            return ret;
        }

        internal static bool SyncBool(string module, string function, params object[] pairs)
        {
            return Sync(module, function, pairs) == bool.TrueString;
        }

        internal static int SyncInt(string module, string function, params object[] pairs)
        {
            return CommonFunc.ParseToInt(Sync(module, function, pairs));
        }

        /// <summary>
        /// A structured answer; none (an error or a timeout) gives null.
        /// </summary>
        internal static JsonData SyncJson(string module, string function, params object[] pairs)
        {
            string ret = Sync(module, function, pairs);
            return ret.StartsWith("{") || ret.StartsWith("[") ? JsonHelper.ConvertJsonObject(ret) : null;
        }

        /// <summary>
        /// The answer goes to cb (the whole message) on the UI thread.
        /// </summary>
        internal static void Async(string module, string function, Action<JsonData> cb, params object[] pairs)
        {
            WebsocketConnection.SendAsync(Command(module, function, pairs).GetCommand(), cb == null ? null : (JsonData v) => { cb(v); return ""; });
        }

        /// <summary>
        /// The events of the callback id go to handler (the whole message); a later handler takes
        /// the place of an earlier one, null stops them.
        /// </summary>
        internal static string On(string callbackId, Action<JsonData> handler)
        {
            if (handler == null)
            {
                handlers.TryRemove(callbackId, out _);
                return callbackId;
            }
            handlers[callbackId] = handler;
            WebsocketConnection.SetCallback(callbackId, (JsonData v) =>
            {
                if (handlers.TryGetValue(callbackId, out Action<JsonData> h))
                {
                    h(v);
                }
                return "";
            });
            return callbackId;
        }
    }
}
