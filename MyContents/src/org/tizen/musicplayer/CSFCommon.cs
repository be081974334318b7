using System;
using System.Collections.Generic;
using Tizen.TV.Logger;

namespace org.tizen.musicplayer
{
    /// <summary>
    /// Event ids compared as plain ints, so each value must match what the event source sends. An
    /// identical copy exists in org.tizen.mycontents below, and the two must keep the same values.
    /// </summary>
    public static class CSFEventType
    {
        public const int CSF_EVENT_REQUEST_LIST_SUCCESS = (0);
        public const int CSF_EVENT_REQUEST_LIST_FAIL = (1);
        public const int CSF_EVENT_REQUEST_DETAIL_SUCCESS = (2);
        public const int CSF_EVENT_REQUEST_DETAIL_FAIL = (3);

        public const int CSF_EVENT_ACT_SUCCESS = (4);
        public const int CSF_EVENT_ACT_FAIL = (5);

        public const int CSF_EVENT_DISCONNECT_SUCCESS = (6);
        public const int CSF_EVENT_DISCONNECT_FAIL = (7);

        public const int CSF_EVENT_REQUEST_LIST_EMPTY = (8);
        public const int CSF_EVENT_REQUEST_DETAIL_EMPTY = (9);

        public const int CSF_EVENT_ACT_PROGRESS_UPDATE = (10);

        /* SmartView Event Id List */
        public const int CSF_EVENT_SHARE_DONE = (11);
        public const int CSF_EVENT_SHARE_COMPLETE = (12);
        public const int CSF_EVENT_SHARE_FAIL = (13);
        public const int CSF_EVENT_SHARE_SOURCE_DEVICE_DISCONNECT = (14);
        public const int CSF_EVENT_SHARE_DEST_DEVICE_DISCONNECT = (15);
        public const int CSF_EVENT_SHARE_PVR_IS_RECORDING = (16);
        public const int CSF_EVENT_SHARE_ONE_FILE_FINISHED = (17);
        public const int CSF_EVENT_SHARE_ALL_FILE_FINISHED = (18);
        public const int CSF_EVENT_SHARE_FILE_UPDATE = (19);         /* [qos] file size download update */

        /* RA Event Id List */
        public const int CSF_EVENT_RA_DEVICE_CONNECTED = (20);
        public const int CSF_EVENT_RA_DEVICE_DISCONNECTED = (21);

        /* DLNA Event Id List */
        public const int CSF_EVENT_DLNA_DEVICE_CONNECTED = (22);
        public const int CSF_EVENT_DLNA_DEVICE_DISCONNECTED = (23);
        public const int CSF_EVENT_DLNA_GET_DEVICE_FINISHED = (24);
        public const int CSF_EVENT_RA_DEVICE_DISCONNECTED_ALL = (25);

        /* Meta list event id list */
        public const int CSF_EVENT_REQUEST_META_SUCCESS = (26);
        public const int CSF_EVENT_REQUEST_META_FAILED = (27);
        public const int CSF_EVENT_REQUEST_META_LATEST = (28);
        public const int CSF_EVENT_REQUEST_ITEM_NOT_EXIST = (29);

        /* Thumbnail List */
        public const int CSF_EVENT_THUMBNAIL_FINISHED = (100);
        public const int CSF_EVENT_THUMBNAIL_FAIL = (101);
        public const int CSF_EVENT_THUMBNAIL_UNKNOW = (102);
    }//end of class CSFEventType

    /// <summary>
    /// Source ids: 0 means none, real sources run 100–118, and CSF_EX_MAX_ID is one past the last.
    /// This numbering is separate from DeviceType.
    /// </summary>
    public static class CSFSourceType
    {
        public const int CSF_EX_NONE_ID = 0;            /**> None says returning content after for localtion query */

        public const int CSF_EX_PVRUSB_ID = 100;            /**> PVR USB storage source ID*/

        public const int CSF_EX_HDD_ID = 101;           /**> HDD source ID*/
        public const int CSF_EX_USB_ID = 102;           /**> USB source ID*/
        public const int CSF_EX_PTP_ID = 103;           /**> PTP source ID*/
        public const int CSF_EX_DLNA_ID = 104;          /**> DLNA source ID*/
        public const int CSF_EX_SCONNECT_ID = 105;          /**> S-Connect source id*/
        public const int CSF_EX_ODD_ID = 106;           /**> ODD(deprecated) source ID*/
        public const int CSF_EX_ODD_CDDA_ID = 107;          /**> ODD-CDDA source ID*/
        public const int CSF_EX_ODD_VCD_ID = 108;           /**> ODD-VCD source ID*/
        public const int CSF_EX_ODD_DVD_VIDEO_ID = 109;         /**> ODD-DVD_VIDEO source ID*/
        public const int CSF_EX_ODD_BDROM_ID = 110;         /**> ODD-BD_ROM source ID*/
        public const int CSF_EX_ODD_BDRE_ID = 111;          /**> ODD-BD-RE source ID*/
        public const int CSF_EX_ODD_DATA_ID = 112;          /**> ODD-DATA source ID*/
        public const int CSF_EX_IPOD_ID = 113;          /**> iPod source ID*/
        public const int CSF_EX_PICASA_ID = 114;        /**> Picasa source ID*/
        public const int CSF_EX_FACEBOOK_ID = 115;          /**> Facebook source ID*/
        public const int CSF_EX_FAMILYSTORY_ID = 116;       /**> Family story source ID*/
        public const int CSF_EX_CLOUDSTORAGE_ID = 117;      /**> Cloud storeage source ID*/
        public const int CSF_EX_NDRIVE_ID = 118;           /**> Ndrive source ID*/
        public const int CSF_EX_MAX_ID = 119;           /**> Max source ID*/
    }//end of class CSFSourceType


    /// <summary>
    /// Plain parameter carriers. All fields are public and default to zero or null when a struct is
    /// created without setting them.
    /// </summary>
    public struct CSFAgentParam
    {
        public Int32 param_agent;
    };

    public struct VconfPlayInfoParam
    {
        public string app_name;
        public string media_id;
        public bool need_update;
    };

    public struct VconfParam
    {
        public string shuffleMode;
        public string repeatMode;
    };

    public struct GetItemListParam
    {
        public Int32 param_agent;
        public Int32 param_index;
        public Int32 param_count;
    };

    public struct GetItemValue
    {
        public Int32 param_agent;
        public Int32 param_index;
        public string param_field;
        public Int32 param_value;
    };

    public struct RequestOption
    {
        public string param_source_name;
        public string param_scan_path;
        public string param_content_type;
        public string param_sort_category;
        public string param_prepare_data;
        public bool param_is_uhd;
        public string param_folder_id;
        public bool param_selected;
    };

    public struct PageStyleOption
    {
        public Int32 param_agent;
        public Int32 param_page_style;
        public Int32 param_page_order;
        public Int32 param_group_index;
        public Int32 param_row;
        public Int32 param_column;
        public byte param_need_padding;
    };

    public struct GetPageIndexParam
    {
        public Int32 param_agent;
        public string param_media;
    };

    public struct RequestThumbParam
    {
        public string param_origin_path;

        /// <summary>
        /// An array, so one request can carry more than one save path.
        /// </summary>
        public string[] param_save_path;
        public Int32 param_media_type;
        public Int32 param_source_type;
        public Int32 param_thumb_width;
        public Int32 param_thumb_height;
        public Int32 param_orientation;
        public Int32 param_used_cache;
        public Int32 param_video_frame_count;
        public Int32 param_thumb_user_data;
        public Int32 param_thumb_type;
    };

    public struct PlayerCallBackParam
    {
        public string id;
        public string req;
        public string rsp;
    };

    public struct DmrNotifyCurParam
    {
        public string dmrPairId;
        public string name;
        public Int32 timePosition;
    };

    public struct DmrNotifyDurParam
    {
        public string dmrPairId;
        public string name;
        public Int32 itemDuration;
    };

    public struct DmrNotifyStateParam
    {
        public string dmrPairId;
        public string name;
        public Int32 playingState;
    };

    public struct DmrNotifyStopParam
    {
        public string dmrPairId;
        public string name;
        public Int32 playingState;
        public Int32 stoppedReason;

    };

    public struct DmrTachParam
    {
        public string dmrPairId;
    };


    /// <summary>
    /// Receives the number of items that are ready.
    /// </summary>
    public delegate void DataReadyDelegate(Int32 count);

    /// <summary>
    /// Launch device kinds, numbered 1–7. VideoContentView branches on these, not on CSFSourceType,
    /// to choose how data is requested.
    /// </summary>
    public static class DeviceType
    {
        public const int DEVICE_TYPE_USB = 1;
        public const int DEVICE_TYPE_USB_PVR = 2;
        public const int DEVICE_TYPE_BD_DISC = 3;
        public const int DEVICE_TYPE_DLNA = 4;
        public const int DEVICE_TYPE_MOBILE_SMARTVIEW = 5;
        public const int DEVICE_TYPE_PC_SMARTVIEW = 6;
        public const int DEVICE_TYPE_PTP = 7;
    }//end of class DeviceType
}//end of namespace org.tizen.musicplayer



namespace org.tizen.mycontents
{
    /// <summary>
    /// Application ids as plain strings. Each must match the installed application's id exactly.
    /// </summary>
    public static class AppId
    {
        public const string APP_ID_PHOTO_PLAYER = "org.tizen.mycontent-photo-player-tv";
        public const string APP_ID_VIDEO_PLAYER = "org.tizen.mycontent-video-player-tv";
        public const string APP_ID_PVR_PLAYER = "org.tizen.pvrplayer";
        public const string APP_ID_HOME_SETTING = "org.tizen.homesetting";
    }//end of class AppId

    /// <summary>
    /// Result kinds for a thumbnail: created, created with partial retention, or invalid.
    /// </summary>
    public static class CIThumbType
    {
        public const int E_THUMB_OK = (0);             /** Thumbnail is created                         **/
        public const int E_THUMB_PARTIAL_RETENTION = (1);  /** Thumbnail with partial retention is created  **/
        public const int E_THUMB_INVALID = (2);        /** Thumbnail is invalid                         **/
    }

    /// <summary>
    /// Code inside org.tizen.mycontents resolves CSFEventType to this copy even where
    /// org.tizen.musicplayer is imported, because types in the enclosing namespace win over using
    /// directives.
    /// </summary>
    public static class CSFEventType
    {
        public const int CSF_EVENT_REQUEST_LIST_SUCCESS = (0);
        public const int CSF_EVENT_REQUEST_LIST_FAIL = (1);
        public const int CSF_EVENT_REQUEST_DETAIL_SUCCESS = (2);
        public const int CSF_EVENT_REQUEST_DETAIL_FAIL = (3);

        public const int CSF_EVENT_ACT_SUCCESS = (4);
        public const int CSF_EVENT_ACT_FAIL = (5);

        public const int CSF_EVENT_DISCONNECT_SUCCESS = (6);
        public const int CSF_EVENT_DISCONNECT_FAIL = (7);

        public const int CSF_EVENT_REQUEST_LIST_EMPTY = (8);
        public const int CSF_EVENT_REQUEST_DETAIL_EMPTY = (9);

        public const int CSF_EVENT_ACT_PROGRESS_UPDATE = (10);

        /* SmartView Event Id List */
        public const int CSF_EVENT_SHARE_DONE = (11);
        public const int CSF_EVENT_SHARE_COMPLETE = (12);
        public const int CSF_EVENT_SHARE_FAIL = (13);
        public const int CSF_EVENT_SHARE_SOURCE_DEVICE_DISCONNECT = (14);
        public const int CSF_EVENT_SHARE_DEST_DEVICE_DISCONNECT = (15);
        public const int CSF_EVENT_SHARE_PVR_IS_RECORDING = (16);
        public const int CSF_EVENT_SHARE_ONE_FILE_FINISHED = (17);
        public const int CSF_EVENT_SHARE_ALL_FILE_FINISHED = (18);
        public const int CSF_EVENT_SHARE_FILE_UPDATE = (19);         /* [qos] file size download update */

        /* RA Event Id List */
        public const int CSF_EVENT_RA_DEVICE_CONNECTED = (20);
        public const int CSF_EVENT_RA_DEVICE_DISCONNECTED = (21);

        /* DLNA Event Id List */
        public const int CSF_EVENT_DLNA_DEVICE_CONNECTED = (22);
        public const int CSF_EVENT_DLNA_DEVICE_DISCONNECTED = (23);
        public const int CSF_EVENT_DLNA_GET_DEVICE_FINISHED = (24);
        public const int CSF_EVENT_RA_DEVICE_DISCONNECTED_ALL = (25);

        /* Meta list event id list */
        public const int CSF_EVENT_REQUEST_META_SUCCESS = (26);
        public const int CSF_EVENT_REQUEST_META_FAILED = (27);
        public const int CSF_EVENT_REQUEST_META_LATEST = (28);
        public const int CSF_EVENT_REQUEST_ITEM_NOT_EXIST = (29);

        /* Thumbnail List */
        public const int CSF_EVENT_THUMBNAIL_FINISHED = (100);
        public const int CSF_EVENT_THUMBNAIL_FAIL = (101);
        public const int CSF_EVENT_THUMBNAIL_UNKNOW = (102);
    }//end of class CSFEventType

    /// <summary>
    /// Same lookup rule: VideoContentView's CSFSourceType.CSF_EX_USB_ID (102) comes from this copy.
    /// Values must stay equal to the musicplayer copy.
    /// </summary>
    public static class CSFSourceType
    {
        public const int CSF_EX_NONE_ID = 0;            /**> None says returning content after for localtion query */

        public const int CSF_EX_PVRUSB_ID = 100;            /**> PVR USB storage source ID*/

        public const int CSF_EX_HDD_ID = 101;           /**> HDD source ID*/
        public const int CSF_EX_USB_ID = 102;           /**> USB source ID*/
        public const int CSF_EX_PTP_ID = 103;           /**> PTP source ID*/
        public const int CSF_EX_DLNA_ID = 104;          /**> DLNA source ID*/
        public const int CSF_EX_SCONNECT_ID = 105;          /**> S-Connect source id*/
        public const int CSF_EX_ODD_ID = 106;           /**> ODD(deprecated) source ID*/
        public const int CSF_EX_ODD_CDDA_ID = 107;          /**> ODD-CDDA source ID*/
        public const int CSF_EX_ODD_VCD_ID = 108;           /**> ODD-VCD source ID*/
        public const int CSF_EX_ODD_DVD_VIDEO_ID = 109;         /**> ODD-DVD_VIDEO source ID*/
        public const int CSF_EX_ODD_BDROM_ID = 110;         /**> ODD-BD_ROM source ID*/
        public const int CSF_EX_ODD_BDRE_ID = 111;          /**> ODD-BD-RE source ID*/
        public const int CSF_EX_ODD_DATA_ID = 112;          /**> ODD-DATA source ID*/
        public const int CSF_EX_IPOD_ID = 113;          /**> iPod source ID*/
        public const int CSF_EX_PICASA_ID = 114;        /**> Picasa source ID*/
        public const int CSF_EX_FACEBOOK_ID = 115;          /**> Facebook source ID*/
        public const int CSF_EX_FAMILYSTORY_ID = 116;       /**> Family story source ID*/
        public const int CSF_EX_CLOUDSTORAGE_ID = 117;      /**> Cloud storeage source ID*/
        public const int CSF_EX_NDRIVE_ID = 118;           /**> Ndrive source ID*/
        public const int CSF_EX_MAX_ID = 119;           /**> Max source ID*/
    }//end of class CSFSourceType


    /// <summary>
    /// Duplicate of the musicplayer struct; the two types are distinct and cannot be assigned to
    /// each other.
    /// </summary>
    public struct CSFAgentParam
    {
        public Int32 param_agent;
    };
}//end of namespace org.tizen.mycontents
