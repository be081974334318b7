using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using Tizen.TV.Broadcast.Hybridcast.Types;
using Tizen.TV.Broadcast.Hybridcast.Utility;
using Tizen.TV.Broadcast.Hybridcast.Privileage;

namespace Tizen.TV.Broadcast.Hybridcast.Live
{
    /// <summary>
    /// Singleton-style client for the live channel calls. Each method builds a JSON request,
    /// forwards it through FIIPCConnection_Bridge.RemoteCall, and on failure still assigns an empty
    /// result to the out parameter before returning false.
    /// </summary>
    class FCLive : ILive
    {
        static FCLive _instance;

        /// <summary>
        /// The constructor runs the privilege check, so every path to an instance, including
        /// Instance(), goes through PrivileageUtil.IsAllowed().
        /// </summary>
        public FCLive()
        {
            PrivileageUtil.IsAllowed();
        }

        /// <summary>
        /// Lazy creation with no lock: two threads calling this at the same time can each construct
        /// an instance.
        /// </summary>
        public static FCLive Instance()
        {
            if (_instance == null)
            {
                _instance = new FCLive();
            }
            return _instance;
        }

        /// <summary>
        /// API to get a list of TV+ not-featured accessible channels
        /// </summary>
        /// <param name="activityID">Activity ID</param>
        /// <param name="channels">channel list</param>
        /// <returns>Return true on success, otherwise return false</returns>
        public bool GetTunableChannelList(LiveContentActivity activityID, out List<LiveChannelAttribute> channels)
        {
            // Input
            JObject jInParam = new JObject();
            // The activity ID is written into the request object before the call, so the native
            // side always receives it.
            FCMarshal.activityIDToJson(activityID, ref jInParam);

            // Output
            JObject jOutParam;

            if (!global::Interop.FIIPCConnection_Bridge.RemoteCall("GetTunableChannelList", jInParam, out jOutParam))
            {
                // Callers get an empty list rather than null when the remote call fails.
                channels = new List<LiveChannelAttribute>();
                return false;
            }

            // Runs only after RemoteCall reported "ret" as true.
            FCMarshal.JsonToChannelList(jOutParam, out channels);

            return true;
        }

        /// <summary>
        /// API to get a list of TV+ featured accessible channels
        /// </summary>
        /// <param name="activityID">Activity ID</param>
        /// <param name="channels">channel list</param>
        /// <returns>Return true on success, otherwise return false</returns>
        public bool GetFeaturedChannels(LiveContentActivity activityID, out List<LiveChannelAttribute> channels)
        {
            // Input
            JObject jInParam = new JObject();
            FCMarshal.activityIDToJson(activityID, ref jInParam);

            // Output
            JObject jOutParam;

            if (!global::Interop.FIIPCConnection_Bridge.RemoteCall("GetFeaturedChannels", jInParam, out jOutParam))
            {
                channels = new List<LiveChannelAttribute>();
                return false;
            }

            FCMarshal.JsonToChannelList(jOutParam, out channels);

            return true;
        }

        /// <summary>
        /// API to get the live content configuration
        /// </summary>
        /// <param name="activityID">Activity ID</param>
        /// <param name="config">the pointer of the LiveMSOConfigAttribute</param>
        /// <returns>Return true on success, otherwise return false</returns>
        public bool GetLiveContentConfig(LiveContentActivity activityID, out LiveMSOConfigAttribute config)
        {
            // Input
            JObject jInParam = new JObject();
            FCMarshal.activityIDToJson(activityID, ref jInParam);

            // Output
            JObject jOutParam;

            // The remote method name differs from this method's name; the native side expects
            // "GetRemoteContentConfig".
            if (!global::Interop.FIIPCConnection_Bridge.RemoteCall("GetRemoteContentConfig", jInParam, out jOutParam))
            {
                config = new LiveMSOConfigAttribute();
                return false;
            }

            FCMarshal.JsonToFCRemoteMSOConfig(jOutParam, out config);

            return true;
        }

        /// <summary>
        /// non support.
        /// </summary>
        public bool NotifyPreviewDownloaderFinish(string appID)
        {
            // Output
            string strOutput;

            // Uses the string overload, so appID is sent as the raw input text rather than wrapped
            // in a JSON object.
            if (!global::Interop.FIIPCConnection_Bridge.RemoteCall("NotifyPreviewDownloaderFinish", appID, out strOutput))
            {
                return false;
            }

            // RemoteCall has already required "ret" to be true, so this second parse of the same
            // reply normally returns true as well.
            return global::Interop.FIIPCConnection_Bridge.ParseReturnValue(strOutput);
        }
    }
}
