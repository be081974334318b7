using Tizen.TV.Broadcast.Hybridcast.Privileage;
using Tizen.TV.Broadcast.Hybridcast.Utility;
using Newtonsoft.Json.Linq;

namespace Tizen.TV.Broadcast.Hybridcast.TVPlus
{
    /// <summary>
    /// Class inherited from interface ITVPlus to handle some methods about TVPlus.
    /// </summary>
    class FCTVPlus : ITVPlus
    {
        static FCTVPlus _instance;

        /// <summary>
        /// Constructor.
        /// </summary>
        public FCTVPlus()
        {
            // The constructor throws when the privilege is missing, so Instance never stores a
            // failed object.
            PrivileageUtil.IsAllowed();
        }

        public static FCTVPlus Instance()
        {
            if (_instance == null)
            {
                _instance = new FCTVPlus();
            }
            return _instance;
        }

        /// <summary>
        /// Gets the file path of channel logo.
        /// </summary>
        /// <param name="serviceId">Service identifier of the channel.</param>
        /// <param name="logoSize">Size of channel logo.</param>
        /// <param name="channelLogoPath">Stores the file path in the string parameter.</param>
        /// <returns>Success for true and failure for false.</returns>
        public bool GetChannelLogo(ulong serviceId, ChannelLogoSize logoSize, out string channelLogoPath)
        {
            JObject in_json = new JObject();

            FCMarshal.VCServiceIdToJson(serviceId, ref in_json);
            FCMarshal.LogoSizeToJson(logoSize, ref in_json);

            bool bRet;
            JObject json_out;

            // A false result means the IPC call itself failed; the reply is then not read.
            bRet = Interop.FIIPCConnection_Bridge.RemoteCall("GetChannelLogo", in_json, out json_out);

            if (!bRet)
            {
                channelLogoPath = "";
                return false;
            }

            // Still returns true when the reply has no logo, with the path left as "".
            FCMarshal.JsonToChannelLogo(json_out, out channelLogoPath);

            return true;
        }

        /// <summary>
        /// Set TVPlus application of Home Screen.
        /// </summary>
        /// <param name="condition">True for set TVPlus application to find.
        /// False for set TVPlus application not to find on the first screen.</param>
        /// <returns>Returns true for success or false for failure.</returns>
        public bool SetMyTvplus(bool condition)
        {
            JObject in_json = new JObject();

            FCMarshal.BoolToJson(condition, ref in_json);

            bool bRet;
            JObject json_out;

            bRet = Interop.FIIPCConnection_Bridge.RemoteCall("SetMyTvplus", in_json, out json_out);

            if (!bRet)
                return false;
            else
            {
                bool nRet = false;
                // The daemon's own "ret" value becomes the result, separate from IPC success.
                FCMarshal.JsonToBool(json_out, out nRet);

                return nRet;
            }
        }

        /// <summary>
        /// Get preview data of TVPlus application of Home Screen.
        /// </summary>
        /// <param name="outData">Stores the preview data of TVPlus.</param>
        /// <returns>Returns true for success or false for failure.</returns>
        public bool GetTvplusPreviewData(out string outData)
        {
            JObject in_json = new JObject();

            bool bRet;
            JObject json_out;

            bRet = Interop.FIIPCConnection_Bridge.RemoteCall("GetTvplusPreviewData", in_json, out json_out);

            if (!bRet)
            {
                outData = "";
                return false;
            }

            // The whole reply object is returned as JSON text, without picking out fields.
            outData = json_out.ToString();

            return true;
        }

        /// <summary>
        /// Set the start of TVPlus application of Home Screen with Deep Link Info.
        /// </summary>
        /// <param name="deepLinkInfo">Json style data for Deep Link of TVPlus.</param>
        /// <returns>Returns true for success or false for failure.</returns>
        public bool SetDeepLink(string deepLinkInfo)
        {
            JObject in_json = new JObject();

            // Replaces the empty object; invalid JSON text throws here before any IPC call is
            // made.
            in_json = JObject.Parse(deepLinkInfo);

            bool bRet;
            JObject json_out;

            bRet = Interop.FIIPCConnection_Bridge.RemoteCall("SetDeepLink", in_json, out json_out);

            if (!bRet)
                return false;
            else
            {
                bool nRet = false;
                FCMarshal.JsonToBool(json_out, out nRet);

                return nRet;
            }
        }

        /// <summary>
        /// Set the TVPlus application to start Hybridcast or not.
        /// </summary>
        /// <param name="onoff">True for set the TVPlus application to start Hybridcast.
        /// False for set the TVPlus application not to start Hybridcast.</param>
        /// <returns>Returns true for success or false for failure.</returns>
        public bool SetTVPlusOnOff(bool onoff)
        {
            JObject in_json = new JObject();

            FCMarshal.BoolToJson(onoff, ref in_json);

            bool bRet;
            JObject json_out;

            bRet = Interop.FIIPCConnection_Bridge.RemoteCall("SetTVPlusOnOff", in_json, out json_out);

            if (!bRet)
                return false;
            else
            {
                bool nRet = false;
                FCMarshal.JsonToBool(json_out, out nRet);

                return nRet;
            }
        }
    }
}
