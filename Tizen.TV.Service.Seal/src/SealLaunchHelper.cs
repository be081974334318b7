using LitJson;

namespace Tizen.TV.Service.Seal
{
    /// <summary>
    /// Launches of an app by kind ("normal", "native", "deeplink") through the service's launch
    /// helper (module "LaunchHelper"); the result comes to the callback.
    /// </summary>
    public class SealLaunchHelper
    {
        private const string Module = "LaunchHelper";

        public delegate void CallbackDelegate(JsonData result);

        public static void LaunchApp(string type, string appId, string callerId, string contentId, string amazonType, string payload, JsonData detail = null, CallbackDelegate cb = null)
        {
            SealCall.Async(Module, "launchApp", cb == null ? null : new System.Action<JsonData>(cb), "type", type, "appId", appId, "callerId", callerId,
                "contentId", contentId, "amazonType", amazonType, "payload", payload, "detail", detail);
        }
    }
}
