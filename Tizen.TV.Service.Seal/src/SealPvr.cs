using LitJson;

namespace Tizen.TV.Service.Seal
{
    /// <summary>
    /// The TV's recordings (module "Pvr"): questions about a recorded file (JSON text with its
    /// "param_uri") and the recorder's events on a callback id "Pvr:" and the event's name.
    /// </summary>
    public class SealPvr
    {
        private const string Module = "Pvr";

        public delegate void CallbackDelegate(JsonData value);

        public static void Init()
        {
            SealCall.Sync(Module, "init");
        }

        public static void AddEventListener(string eventName, CallbackDelegate cb)
        {
            string id = SealCall.On("Pvr:" + eventName, cb == null ? null : new System.Action<JsonData>(cb));
            SealCall.Sync(Module, "addEventListener", "event", eventName, "callbackId", id);
        }

        public static JsonData IsRecordingFile(string param)
        {
            return SealCall.SyncJson(Module, "isRecordingFile", "param", param);
        }

        public static JsonData GetCIThumbType(string param)
        {
            return SealCall.SyncJson(Module, "getCIThumbType", "param", param);
        }

        public static bool IsFileExpired(string param)
        {
            return SealCall.SyncBool(Module, "isFileExpired", "param", param);
        }
    }
}
