namespace Tizen.TV.Service.Seal
{
    /// <summary>
    /// Events of the content service (Csf) on a list request; the numbers are the event types the
    /// service sends in "event_type".
    /// </summary>
    public enum SealEventEnum
    {
        SEF_CSF_EVENT_REQUEST_LIST_SUCCESS = 0,
        SEF_CSF_EVENT_REQUEST_LIST_FAIL = 1,
        SEF_CSF_EVENT_LIST_COUNT_ZERO = 8,
        SEF_CSF_EVENT_REQUEST_ITEM_FAIL = 30,
        SEF_CSF_EVENT_REQUEST_PREVIEW_PKT = 31,
        SEF_CSF_EVENT_PARTIAL_RELOAD = 32,
        SEF_CSF_EVENT_PARTIAL_UPDATE = 33,
    }

    /// <summary>
    /// The kinds of item in a content list, numbered as MyContents' ContentItemType (the index of
    /// an item kind in its tables): the media kinds first, then the folder kinds.
    /// </summary>
    public enum ItemTypeEnum
    {
        eItemNone = -1,
        eItemVideo = 0,
        eItemPhoto = 1,
        eItemMusic = 2,
        eItemPvr = 3,
        eItemUHDVideo = 4,
        eItemScsa = 5,
        eItem360Video = 6,
        eItem360Photo = 7,
        eItemFolder = 8,
        eItemUpFolder = 10,
        eItemEmpty = 12,
        eItemVideoStitch = 13,
    }

    public enum PageStyleEnum
    {
        ePAGE_STYLE_ITEM = 0,
        ePAGE_STYLE_FOLDER,
        ePAGE_STYLE_FOLDER_ITEM,
        ePAGE_STYLE_FOLDER_TIME,
        ePAGE_STYLE_FOLDER_TIME_ITEM,
    }

    public enum PageOrderEnum
    {
        ePAGE_ORDER_ASC = 0,
        ePAGE_ORDER_DESC,
    }

    /// <summary>
    /// The content sources; the name of a value is the source name the service takes.
    /// </summary>
    public enum SourceTypeEnum
    {
        SOURCE_MSC = 0,
        SOURCE_DLNA,
        SOURCE_PTP,
    }

    public static class ChannelEnum
    {
        public enum DEVICE_TYPE
        {
            DEVICE_TYPE_USB = 1,
            DEVICE_TYPE_DLNA_SERVER = 4,
            DEVICE_TYPE_SMART_VIEW = 5,
            DEVICE_TYPE_PTP = 7,
            DEVICE_TYPE_HTTP_SERVER = 8,
        }
    }

    public enum SealErrorEnum
    {
        SUCCESS = 0,
        FAIL = -1,
    }
}
