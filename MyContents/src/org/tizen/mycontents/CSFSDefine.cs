using CSFS.Common;

namespace org.tizen.mycontents
{
    /// <summary>
    /// Type of CSFS event
    /// </summary>
    public static class CSFSefType
    {
        /// <summary>
        /// Codes 0 to 29 follow the CSF_EVENT_* numbering one to one; the numbers are what is
        /// matched, so renumbering any of them changes which case handles an event.
        /// </summary>
        public const int SEF_CSF_EVENT_REQUEST_LIST_SUCCESS = 0;
        /// <description>
        /// CSF_EVENT_REQUEST_LIST_SUCCESS \n
        /// List request success
        /// </description>

        public const int SEF_CSF_EVENT_REQUEST_LIST_FAIL = 1;
        /// <description>
        /// CSF_EVENT_REQUEST_LIST_FAIL \n
        /// List request fail
        /// </description>

        public const int SEF_CSF_EVENT_REQUEST_DETAIL_SUCCESS = 2;
        /// <description>
        /// CSF_EVENT_REQUEST_DETAIL_SUCCESS \n
        /// Detail request success
        /// </description>

        public const int SEF_CSF_EVENT_REQUEST_DETAIL_FAIL = 3;
        /// <description>
        /// CSF_EVENT_REQUEST_DETAIL_FAIL \n
        /// Detail request fail
        /// </description>

        public const int SEF_CSF_EVENT_ACT_SUCCESS = 4;
        /// <description>
        /// CSF_EVENT_ACT_SUCCESS \n
        /// Activation success
        /// </description>

        public const int SEF_CSF_EVENT_ACT_FAIL = 5;
        /// <description>
        /// CSF_EVENT_ACT_FAIL \n
        /// Activation fail
        /// </description>

        public const int SEF_CSF_EVENT_DISCONNECT_SUCCESS = 6;
        /// <description>
        /// CSF_EVENT_DISCONNECT_SUCCESS \n
        /// Disconnect success
        /// </description>

        public const int SEF_CSF_EVENT_DISCONNECT_FAIL = 7;
        /// <description>
        /// CSF_EVENT_DISCONNECT_FAIL \n
        /// Disconnect fail
        /// </description>

        public const int SEF_CSF_EVENT_REQUEST_LIST_EMPTY = 8;
        /// <description>
        /// CSF_EVENT_REQUEST_LIST_EMPTY \n
        /// Request list empty
        /// </description>

        public const int SEF_CSF_EVENT_REQUEST_DETAIL_EMPTY = 9;
        /// <description>
        /// CSF_EVENT_REQUEST_DETAIL_EMPTY \n
        /// Request detail empty
        /// </description>

        public const int SEF_CSF_EVENT_ACT_PROGRESS_UPDATE = 10;
        /// <description>
        /// CSF_EVENT_ACT_PROGRESS_UPDATE \n
        /// Update progress bar
        /// </description>

        public const int SEF_CSF_EVENT_SHARE_DONE = 11;
        /// <description>
        /// CSF_EVENT_SHARE_DONE
        /// </description>

        public const int SEF_CSF_EVENT_SHARE_COMPLETE = 12;
        /// <description>
        /// CSF_EVENT_SHARE_COMPLETE
        /// </description>

        public const int EF_CSF_EVENT_SHARE_FAIL = 13;
        /// <description>
        /// CSF_EVENT_SHARE_FAIL
        /// </description>

        public const int SEF_CSF_EVENT_SHARE_SOURCE_DEVICE_DISCONNECT = 14;
        /// <description>
        /// CSF_EVENT_SHARE_SOURCE_DEVICE_DISCONNECT
        /// </description>

        public const int SEF_CSF_EVENT_SHARE_DEST_DEVICE_DISCONNECT = 15;
        /// <description>
        /// CSF_EVENT_SHARE_DEST_DEVICE_DISCONNECT
        /// </description>

        public const int SEF_CSF_EVENT_SHARE_PVR_IS_RECORDING = 16;
        /// <description>
        /// CSF_EVENT_SHARE_PVR_IS_RECORDING
        /// </description>

        public const int SEF_CSF_EVENT_SHARE_ONE_FILE_FINISHED = 17;
        /// <summary>
        /// These three share the share group but carry no description; their values continue the
        /// sequence without gaps.
        /// </summary>
        public const int SEF_CSF_EVENT_SHARE_ALL_FILE_FINISHED = 18;
        public const int SEF_CSF_EVENT_SHARE_FILE_UPDATE = 19;

        /// <summary>
        /// Device connection events start at 20; the RA and DLNA pairs are separate codes, so a
        /// handler must test both.
        /// </summary>
        public const int SEF_CSF_EVENT_RA_DEVICE_CONNECTED = 20;
        /// <description>
        /// CSF_EVENT_RA_DEVICE_CONNECTED
        /// </description>

        public const int SEF_CSF_EVENT_RA_DEVICE_DISCONNECTED = 21;
        /// <description>
        /// CSF_EVENT_RA_DEVICE_DISCONNECTED
        /// </description>

        public const int SEF_CSF_EVENT_DLNA_DEVICE_CONNECTED = 22;
        /// <description>
        /// CSF_EVENT_DLNA_DEVICE_CONNECTED
        /// </description>

        public const int SEF_CSF_EVENT_DLNA_DEVICE_DISCONNECTED = 23;
        /// <description>
        /// CSF_EVENT_DLNA_DEVICE_DISCONNECTED
        /// </description>

        public const int SEF_CSF_EVENT_DLNA_GET_DEVICE_FINISHED = 24;
        /// <description>
        /// CSF_EVENT_DLNA_GET_DEVICE_FINISHED
        /// </description>

        public const int SEF_CSF_EVENT_RA_DEVICE_DISCONNECTED_ALL = 25;
        /// <description>
        /// CSF_EVENT_RA_DEVICE_DISCONNECTED_ALL
        /// </description>

        public const int SEF_CSF_EVENT_REQUEST_META_SUCCESS = 26;
        /// <description>
        /// CSF_EVENT_REQUEST_META_SUCCESS
        /// </description>

        public const int SEF_CSF_EVENT_REQUEST_META_FAILED = 27;
        /// <description>
        /// CSF_EVENT_REQUEST_META_FAILED
        /// </description>

        public const int SEF_CSF_EVENT_REQUEST_META_LATEST = 28;
        /// <description>
        /// CSF_EVENT_REQUEST_META_LATEST
        /// </description>

        public const int SEF_CSF_EVENT_REQUEST_ITEM_NOT_EXIST = 29;

        /// <summary>
        /// Thumbnail events sit in their own range from 100, apart from the 0 to 29 list events, so
        /// a new list event can take 30 onward without clashing.
        /// </summary>
        public const int CSF_EVENT_THUMBNAIL_FINISHED = 100;
        /// <description>
        /// CSF_EVENT_THUMBNAIL_FINISHED \n
        /// Thumbnail finished of caculated one after
        /// calculate all
        /// </description>

        public const int CSF_EVENT_THUMBNAIL_FAIL = 101;
        /// <description>
        /// CSF_EVENT_THUMBNAIL_FAIL \n
        /// Thumbnail decoding failed
        /// </description>

        public const int CSF_EVENT_THUMBNAIL_UNKNOW = 102;
        /// <description>
        /// CSF_EVENT_THUMBNAIL_UNKNOW
        /// </description>
    }

    /// <summary>
    /// CSFS Source Type.
    /// </summary>
    public static class CSFSourceType
    {
        /// <summary>
        /// None is 0 and real sources run from 100 to 118; MAX_ID (119) is one past the last and
        /// serves as a bound, not a source.
        /// </summary>
        public const int CSF_EX_NONE_ID = 0;
        public const int CSF_EX_PVRUSB_ID = 100;
        public const int CSF_EX_HDD_ID = 101;
        public const int CSF_EX_USB_ID = 102;
        public const int CSF_EX_PTP_ID = 103;
        public const int CSF_EX_DLNA_ID = 104;
        public const int CSF_EX_SCONNECT_ID = 105;
        public const int CSF_EX_ODD_ID = 106;
        public const int CSF_EX_ODD_CDDA_ID = 107;
        public const int CSF_EX_ODD_VCD_ID = 108;
        public const int CSF_EX_ODD_DVD_VIDEO_ID = 109;
        public const int CSF_EX_ODD_BDROM_ID = 110;
        public const int CSF_EX_ODD_BDRE_ID = 111;
        public const int CSF_EX_ODD_DATA_ID = 112;
        public const int CSF_EX_IPOD_ID = 113;
        public const int CSF_EX_PICASA_ID = 114;
        public const int CSF_EX_FACEBOOK_ID = 115;
        public const int CSF_EX_FAMILYSTORY_ID = 116;
        public const int CSF_EX_CLOUDSTORAGE_ID = 117;
        public const int CSF_EX_NDRIVE_ID = 118;
        public const int CSF_EX_MAX_ID = 119;
    }
}
