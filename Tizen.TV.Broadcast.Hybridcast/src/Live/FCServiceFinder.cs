using System;
using Newtonsoft.Json.Linq;
using Tizen.TV.Broadcast.Hybridcast.Types;
using Tizen.TV.Broadcast.Hybridcast.Utility;
using Tizen.TV.Broadcast.Hybridcast.Privileage;

namespace Tizen.TV.Broadcast.Hybridcast.Live
{
    /// <summary>
    /// Maps between service IDs, live channels and program source IDs. It follows the same request,
    /// call and unmarshal pattern as FCLive.
    /// </summary>
    class FCServiceFinder : IServiceFinder
    {
        static FCServiceFinder _instance;

        /// <summary>
        /// Construction runs the privilege check, just as FCLive does.
        /// </summary>
        public FCServiceFinder()
        {
            PrivileageUtil.IsAllowed();
        }

        /// <summary>
        /// Lazy creation with no lock, so concurrent first calls may construct more than one
        /// instance.
        /// </summary>
        public static FCServiceFinder Instance()
        {
            if (_instance == null)
            {
                _instance = new FCServiceFinder();
            }
            return _instance;
        }

        /// <summary>
        /// API to find a FMP channel by service ID
        /// </summary>
        /// <param name="activityID">Activity ID</param>
        /// <param name="serviceID">Service ID</param>
        /// <param name="liveChannel">Live channel</param>
        /// <returns>Return true on success, otherwise return false</returns>
        public bool GetLiveChannelByServiceID(LiveContentActivity activityID, ulong serviceID, out LiveChannelAttribute liveChannel)
        {
            // Input
            JObject jInParam = new JObject();
            FCMarshal.activityIDToJson(activityID, ref jInParam);
            // The service ID is added to the same request object as the activity ID, so both
            // travel in one request.
            FCMarshal.VCServiceIdToJson(serviceID, ref jInParam);

            //Output
            JObject jOutParam;


            if (!global::Interop.FIIPCConnection_Bridge.RemoteCall("GetFCRemoteChannelByTCServiceId", jInParam, out jOutParam))
            {
                // On failure the caller receives a default LiveChannelAttribute, not null.
                liveChannel = new LiveChannelAttribute();
                return false;
            }

            // Convert JSON to FC Struct
            FCMarshal.JsonToFCRemoteChannel(jOutParam, out liveChannel);

            return true;

        }

        /// <summary>
        /// API to get a service ID by FMP channel
        /// </summary>
        /// <param name="activityID">Activity ID</param>
        /// <param name="liveChannel">Live channel</param>
        /// <param name="serviceID">Service ID</param>
        /// <returns>Return true on success, otherwise return false</returns>
        public bool GetServiceIDByLiveChannel(LiveContentActivity activityID, LiveChannelAttribute liveChannel, out ulong serviceID)
        {
            // Input
            JObject jInParam = new JObject();
            FCMarshal.activityIDToJson(activityID, ref jInParam);
            // The channel's fields are merged into the request alongside the activity ID.
            FCMarshal.FCRemoteChannelToJson(liveChannel, ref jInParam);

            // Output
            JObject jOutParam;

            if (!global::Interop.FIIPCConnection_Bridge.RemoteCall("GetTCServiceIdByFCRemoteChannel", jInParam, out jOutParam))
            {
                // A service ID of 0 signals failure, matching the documented contract of the
                // interface.
                serviceID = 0;
                return false;
            }

            // Convert JSON to FC Struct
            FCMarshal.VCJsonToServiceId(jOutParam, out serviceID);

            return true;

        }

        /// <summary>
        /// API to get a service ID by program source ID
        /// </summary>
        /// <param name="activityID">Activity ID</param>
        /// <param name="in_program_source_id">programSourceID</param>
        /// <param name="serviceID">serviceID</param>
        /// <returns>Return true on success, otherwise return false</returns>
        public bool GetServiceIDByProgramSourceID(LiveContentActivity activityID, string in_program_source_id, out ulong serviceID)
        {
            // Input
            JObject jInParam = new JObject();
            FCMarshal.activityIDToJson(activityID, ref jInParam);
            FCMarshal.ProgramSourceIDToJson(in_program_source_id, ref jInParam);

            // Output
            JObject jOutParam;


            if (!global::Interop.FIIPCConnection_Bridge.RemoteCall("GetTCServiceIdByProgramSourceID", jInParam, out jOutParam))
            {
                // Only this lookup logs its failure; the other lookups return false silently.
                Logger.Fatal("GetTCServiceIdByProgramSourceID fail");
                serviceID = 0;
                return false;
            }

            // Convert JSON to FC Struct
            FCMarshal.VCJsonToServiceId(jOutParam, out serviceID);

            return true;

        }
    }
}
