using LitJson;

namespace Tizen.TV.Service.Seal
{
    /// <summary>
    /// The web-app service's data and launches (module "Was").
    /// </summary>
    public class SealWas
    {
        private const string Module = "Was";

        /// <summary>
        /// 2 once the TV's apps are synchronized.
        /// </summary>
        public static int GetTVSyncState()
        {
            return SealCall.SyncInt(Module, "getTVSyncState");
        }

        /// <summary>
        /// The app's fields (installState "3" when installed); null for an app the service does not know.
        /// </summary>
        public static JsonData GetAppInfo(string appId)
        {
            return SealCall.SyncJson(Module, "getAppInfo", "appId", appId);
        }

        public static bool LaunchApp(string appId, string payload, string callerId)
        {
            return SealCall.SyncBool(Module, "launchApp", "appId", appId, "payload", payload, "callerId", callerId);
        }

        /// <summary>
        /// Launches the app anew even when it runs, so that the payload is applied.
        /// </summary>
        public static bool ForceLaunchApp(string appId, string payload, string callerId)
        {
            return SealCall.SyncBool(Module, "forceLaunchApp", "appId", appId, "payload", payload, "callerId", callerId);
        }

        /// <summary>
        /// The value of the app's metadata key.
        /// </summary>
        public static string GetMetadataKey(string key, string appId)
        {
            return SealCall.Sync(Module, "getMetadataKey", "key", key, "appId", appId);
        }

        public static JsonData GetDebugInfo()
        {
            return SealCall.SyncJson(Module, "getDebugInfo");
        }

        public static string GetUsedMemoryByte()
        {
            return SealCall.Sync(Module, "getUsedMemoryByte");
        }

        public static string GetInfolinkVer()
        {
            return SealCall.Sync(Module, "getInfolinkVer");
        }
    }
}
