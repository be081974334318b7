using Tizen.TV.Broadcast.Hybridcast;
using Tizen.TV.Broadcast.Hybridcast.Types;

namespace Tizen.TV.Broadcast.Hybridcast.Thumbnail
{
    /// <summary>
    /// The enumeration for thumbnail download location
    /// </summary>
    public enum DownloadLocation : int
    {
        /// <summary>
        /// Specified undefined download location.
        /// </summary>
        LocationUndef = -1,
        /// <summary>
        /// The download location for permanent location
        /// </summary>
        LocationPerm,
        /// <summary>
        /// The download location for temporary location
        /// </summary>
        LocationTemp,
        /// <summary>
        /// The download location for TVPlus.
        /// </summary>
        LocationPermTVPlus = 2,
        /// <summary>
        /// The download location for RF.
        /// </summary>
        LocationPermRF = 3,
        
        /// <summary>
        /// The download location for ATSC3.0.
        /// </summary>
        LocationPermATSC30 = 4,
        
        /// <summary>
        /// Max count of thumbnail download location
        /// </summary>
        LocationMax = 5,
    }

    /// <summary>
    /// The enumeration for thumbnail download status
    /// </summary>
    public enum DownloadStatus : int
    {
        /// <summary>
        /// Specified undefined status.
        /// </summary>
        DownloadStatusUndef = -1,
        /// <summary>
        /// Specifies waiting status.
        /// </summary>
        DownloadStatusWait,
        /// <summary>
        /// Specifies in progress status.
        /// </summary>
        DownloadStatusProgress,
        /// <summary>
        /// Specifies download failed status.
        /// </summary>
        DownloadStatusFail,
        /// <summary>
        /// Specifies download succeeded status.
        /// </summary>
        DownloadStatusSuccess,
        /// <summary>
        /// Specifies max status.
        /// </summary>
        DownloadStatusMax
    }

    /// <summary>
    /// Interface for thumbnail service
    /// </summary>
    public interface IThumbnail
    {
        /// <summary>
        /// Sends request to download the thumbnail
        /// </summary>
        /// <param name="url">the url of thumbnail</param>
        /// <param name="location">the location of thumbnail that will be saved in<see cref="DownloadLocation"/></param>
        /// <param name="id">the id of request</param>
        /// <param name="filePath">the save path to the thumbnail file</param>
        /// <returns>the status of downloading item</returns>
        DownloadStatus RequestDownloadItem(string url, DownloadLocation location, out int id, out string filePath);
        /// <summary>
        /// Gets the status and file path of the download item by ID.
        /// </summary>
        /// <param name="id">the id of request to download<see cref="DownloadLocation"/></param>
        /// <param name="filePath">the save path to the thumbnail file</param>
        /// <returns>the status of downloaded item. <see cref="TVPlusException"/></returns>
        DownloadStatus GetDownloadedItem(int id, out string filePath);
        /// <summary>
        /// Gets the status and file path of the download item by URL.
        /// </summary>
        /// <param name="url">the url of thumbnail</param>
        /// <param name="filePath">the save path to the thumbnail file</param>
        /// <returns>the status of downloaded item. <see cref="TVPlusException"/></returns>
        DownloadStatus GetDownloadedItem(string url, out string filePath);
        /// <summary>
        /// Deletes the all of downloaded images by location
        /// </summary>
        /// <param name="location">the location of thumbnail that will be saved in <see cref="DownloadLocation"/></param>
        /// <returns>True if the call is OK, False if not</returns>
        bool DeleteAllImages(DownloadLocation location);
    }
}
