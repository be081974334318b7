using Tizen.TV.Broadcast.Hybridcast.Utility;
using Newtonsoft.Json.Linq;
using Tizen.TV.Broadcast.Hybridcast.Privileage;

namespace Tizen.TV.Broadcast.Hybridcast.Thumbnail
{
    class FCThumbnail : IThumbnail
    {
        static FCThumbnail _instance;

        /// <summary>
        /// Constructor.
        /// </summary>
        public FCThumbnail()
        {
            PrivileageUtil.IsAllowed();
        }

        public static FCThumbnail Instance()
        {
            if (_instance == null)
            {
                _instance = new FCThumbnail();
            }
            return _instance;
        }

        /// <summary>
        /// Request the download item.
        /// </summary>
        /// <param name="url">Download URL.</param>
        /// <param name="location">Location for a download.</param>
        /// <param name="itemId">Handler for the download.</param>
        /// <param name="filePath">File path of a downloaded item.</param>
        /// <returns>The status of the download.</returns>
        public DownloadStatus RequestDownloadItem(string url, DownloadLocation location, out int itemId, out string filePath)
        {
            JObject in_json = new JObject();

            FCMarshal.UrlToJson(url, ref in_json);
            FCMarshal.EDownloadLocationToJson(location, ref in_json);

            bool bRet;
            JObject json_out;

            // The daemon operation is named RegisterDownloadItem even though this method is
            // RequestDownloadItem.
            bRet = Interop.FIIPCConnection_Bridge.RemoteCall("RegisterDownloadItem", in_json, out json_out);
            if (!bRet)
            {
                filePath = "";
                itemId = -1;
                return DownloadStatus.DownloadStatusFail;
            }

            FCMarshal.JsonToInt(json_out, out itemId);

            // Any negative id, not only -1, counts as failure and is normalized to -1.
            if(itemId < 0)  // The download is failed
            {
                filePath = "";
                itemId = -1;
                return DownloadStatus.DownloadStatusFail;
            }

            // To get file path of a downloaded items
            return GetDownloadedItem(itemId, out filePath);
        }

        /// <summary>
        /// Gets the status of a downloaded item.
        /// </summary>
        /// <param name="id">Handler of a downloaded item.</param>
        /// <param name="filePath">File path of a downloaded item.</param>
        /// <returns>The status of a downloaded item.</returns>
        public DownloadStatus GetDownloadedItem(int id, out string filePath)
        {
            JObject in_json = new JObject();

            FCMarshal.IdToJson(id, ref in_json);

            bool bRet;
            JObject json_out;

            bRet = Interop.FIIPCConnection_Bridge.RemoteCall("GetDownloadedItemById", in_json, out json_out);

            if (!bRet)
            {
                filePath = "";
                return DownloadStatus.DownloadStatusFail;
            }

            // The path and the status come from the same reply, under "file" and "ret".
            FCMarshal.JsonToFile(json_out, out filePath);

            int nRet;
            FCMarshal.JsonToInt(json_out, out nRet);

            // The integer is cast straight to the enum; when "ret" is missing or bad, the cast is
            // applied to -1.
            return (DownloadStatus)nRet;
        }

        /// <summary>
        /// Gets the status of a downloaded item.
        /// </summary>
        /// <param name="url">Download URL</param>
        /// <param name="filePath">File path of a downloaded item.</param>
        /// <returns>The status of a downloaded item.</returns>
        public DownloadStatus GetDownloadedItem(string url, out string filePath)
        {
            JObject in_json = new JObject();

            FCMarshal.UrlToJson(url, ref in_json);

            bool bRet;
            JObject json_out;

            bRet = Interop.FIIPCConnection_Bridge.RemoteCall("GetDownloadedItemByUrl", in_json, out json_out);

            if (!bRet)
            {
                filePath = "";
                return DownloadStatus.DownloadStatusFail;
            }

            FCMarshal.JsonToFile(json_out, out filePath);

            int nRet;
            FCMarshal.JsonToInt(json_out, out nRet);

            return (DownloadStatus)nRet;
        }

        /// <summary>
        /// Delete a downloaded image.
        /// </summary>
        /// <param name="location">Location to find a downloaded item.</param>
        /// <returns>If it is success to delete items, true or false.</returns>
        public bool DeleteAllImages(DownloadLocation location)
        {
            JObject in_json = new JObject();

            FCMarshal.EDownloadLocationToJson(location, ref in_json);

            bool bRet;
            JObject json_out;

            bRet = Interop.FIIPCConnection_Bridge.RemoteCall("DeleteAllImage", in_json, out json_out);

            if (!bRet)
                return false;

            bool nRet;
            // A reply without a boolean "ret" throws out of this method.
            FCMarshal.JsonToBool(json_out, out nRet);

            return nRet;
        }
    }
}
