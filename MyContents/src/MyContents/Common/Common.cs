/*
 * Holds constant tables shared across the app: the application IDs of the photo, video and
 * recording players, the home settings, viewer and music apps, and integer event and thumbnail
 * result codes. CSFSefType and CSFEventType carry the same numbers name for name. Values 0 to 29
 * cover list, detail, action, share, device and metadata events, and 100 to 102 cover thumbnail
 * results, so a value reads the same in either table. CIThumbType holds three thumbnail state
 * codes.
 */
namespace MyContents.Common
{
    /// <summary>
    /// Application ID strings; each one has to match the ID of the installed application it names.
    /// </summary>
    public static class AppId
    {
        public const string APP_ID_PHOTO_PLAYER = "org.tizen.mycontent-photo-player-tv";
        public const string APP_ID_VIDEO_PLAYER = "org.tizen.mycontent-video-player-tv";
        public const string APP_ID_PVR_PLAYER = "org.tizen.pvrplayer";
        public const string APP_ID_HOME_SETTING = "org.tizen.homesetting";
        public const string APP_ID_BRAVATRA_VIEWER = "com.quavilor.tv.adbviewer";
        public const string APP_ID_MUSIC_TV = "com.quavilor.tv.music-tv";
    }
    /// <summary>
    /// Event codes 0 to 29 run consecutively with no gaps, and thumbnail codes start at 100, which
    /// leaves room between the two groups.
    /// </summary>
    public static class CSFSefType
    {
        public const int SEF_CSF_EVENT_REQUEST_LIST_SUCCESS = 0,
            SEF_CSF_EVENT_REQUEST_LIST_FAIL = 1,
            SEF_CSF_EVENT_REQUEST_DETAIL_SUCCESS = 2,
            SEF_CSF_EVENT_REQUEST_DETAIL_FAIL = 3,
            SEF_CSF_EVENT_ACT_SUCCESS = 4,
            SEF_CSF_EVENT_ACT_FAIL = 5,
            SEF_CSF_EVENT_DISCONNECT_SUCCESS = 6,
            SEF_CSF_EVENT_DISCONNECT_FAIL = 7,
            SEF_CSF_EVENT_REQUEST_LIST_EMPTY = 8,
            SEF_CSF_EVENT_REQUEST_DETAIL_EMPTY = 9,
            SEF_CSF_EVENT_ACT_PROGRESS_UPDATE = 10,
            SEF_CSF_EVENT_SHARE_DONE = 11,
            SEF_CSF_EVENT_SHARE_COMPLETE = 12,
            EF_CSF_EVENT_SHARE_FAIL = 13,
            SEF_CSF_EVENT_SHARE_SOURCE_DEVICE_DISCONNECT = 14,
            SEF_CSF_EVENT_SHARE_DEST_DEVICE_DISCONNECT = 15,
            SEF_CSF_EVENT_SHARE_PVR_IS_RECORDING = 16,
            SEF_CSF_EVENT_SHARE_ONE_FILE_FINISHED = 17,
            SEF_CSF_EVENT_SHARE_ALL_FILE_FINISHED = 18,
            SEF_CSF_EVENT_SHARE_FILE_UPDATE = 19,
            SEF_CSF_EVENT_RA_DEVICE_CONNECTED = 20,
            SEF_CSF_EVENT_RA_DEVICE_DISCONNECTED = 21,
            SEF_CSF_EVENT_DLNA_DEVICE_CONNECTED = 22,
            SEF_CSF_EVENT_DLNA_DEVICE_DISCONNECTED = 23,
            SEF_CSF_EVENT_DLNA_GET_DEVICE_FINISHED = 24,
            SEF_CSF_EVENT_RA_DEVICE_DISCONNECTED_ALL = 25,
            SEF_CSF_EVENT_REQUEST_META_SUCCESS = 26,
            SEF_CSF_EVENT_REQUEST_META_FAILED = 27,
            SEF_CSF_EVENT_REQUEST_META_LATEST = 28,
            SEF_CSF_EVENT_REQUEST_ITEM_NOT_EXIST = 29,

            CSF_EVENT_THUMBNAIL_FINISHED = 100,
            CSF_EVENT_THUMBNAIL_FAIL = 101,
            CSF_EVENT_THUMBNAIL_UNKNOW = 102;
    };

    /// <summary>
    /// Same values as CSFSefType, so a code can be compared against either table with the same
    /// result.
    /// </summary>
    public static class CSFEventType
    {
        public const int CSF_EVENT_REQUEST_LIST_SUCCESS = 0,
            CSF_EVENT_REQUEST_LIST_FAIL = 1,
            CSF_EVENT_REQUEST_DETAIL_SUCCESS = 2,
            CSF_EVENT_REQUEST_DETAIL_FAIL = 3,
            CSF_EVENT_ACT_SUCCESS = 4,
            CSF_EVENT_ACT_FAIL = 5,
            CSF_EVENT_DISCONNECT_SUCCESS = 6,
            CSF_EVENT_DISCONNECT_FAIL = 7,
            CSF_EVENT_REQUEST_LIST_EMPTY = 8,
            CSF_EVENT_REQUEST_DETAIL_EMPTY = 9,
            CSF_EVENT_ACT_PROGRESS_UPDATE = 10,
            CSF_EVENT_SHARE_DONE = 11,
            CSF_EVENT_SHARE_COMPLETE = 12,
            CSF_EVENT_SHARE_FAIL = 13,
            CSF_EVENT_SHARE_SOURCE_DEVICE_DISCONNECT = 14,
            CSF_EVENT_SHARE_DEST_DEVICE_DISCONNECT = 15,
            CSF_EVENT_SHARE_PVR_IS_RECORDING = 16,
            CSF_EVENT_SHARE_ONE_FILE_FINISHED = 17,
            CSF_EVENT_SHARE_ALL_FILE_FINISHED = 18,
            CSF_EVENT_SHARE_FILE_UPDATE = 19,
            CSF_EVENT_RA_DEVICE_CONNECTED = 20,
            CSF_EVENT_RA_DEVICE_DISCONNECTED = 21,
            CSF_EVENT_DLNA_DEVICE_CONNECTED = 22,
            CSF_EVENT_DLNA_DEVICE_DISCONNECTED = 23,
            CSF_EVENT_DLNA_GET_DEVICE_FINISHED = 24,
            CSF_EVENT_RA_DEVICE_DISCONNECTED_ALL = 25,
            CSF_EVENT_REQUEST_META_SUCCESS = 26,
            CSF_EVENT_REQUEST_META_FAILED = 27,
            CSF_EVENT_REQUEST_META_LATEST = 28,
            CSF_EVENT_REQUEST_ITEM_NOT_EXIST = 29,

            CSF_EVENT_THUMBNAIL_FINISHED = 100, 
            CSF_EVENT_THUMBNAIL_FAIL = 101,   
            CSF_EVENT_THUMBNAIL_UNKNOW = 102;
    };

    /// <summary>
    /// Thumbnail state codes numbered 0 to 2.
    /// </summary>
    public static class CIThumbType
    {
        public const int
        E_THUMB_OK = 0,
        E_THUMB_PARTIAL_RETENTION = 1,
        E_THUMB_INVALID = 2;
    }
}
