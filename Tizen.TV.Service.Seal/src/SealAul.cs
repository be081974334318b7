using LitJson;

namespace Tizen.TV.Service.Seal
{
    /// <summary>
    /// Launching and ending applications through the service's application launcher (module "Aul").
    /// </summary>
    public class SealAul
    {
        private const string Module = "Aul";

        /// <summary>
        /// Launches the app with the app-control extra data in data (none when null).
        /// </summary>
        public static bool LaunchApp(string appId, JsonData data = null)
        {
            return SealCall.SyncBool(Module, "launchApp", "appId", appId, "data", data);
        }

        public static bool LaunchApp(string appId, string data)
        {
            return LaunchApp(appId, string.IsNullOrEmpty(data) ? null : JsonMapper.ToObject(data));
        }

        /// <summary>
        /// As LaunchApp, with the extra data given as the app-control's own keys.
        /// </summary>
        public static bool LaunchAppEx(string appId, JsonData data)
        {
            return SealCall.SyncBool(Module, "launchAppEx", "appId", appId, "data", data);
        }

        public static bool TerminateApp(string appId)
        {
            return SealCall.SyncBool(Module, "terminateApp", "appId", appId);
        }
    }
}
