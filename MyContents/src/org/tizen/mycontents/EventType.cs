/*
 * all event type
 */
namespace org.tizen.mycontents
{
    /// <summary>
    /// Holds string keys for events passed between parts of the application. Each value is distinct
    /// from every other, so one key stands for one event when matched by string equality. Ordinal
    /// comparison is case-sensitive, so values such as MusicplayerResume and MusicPlayerDataReady
    /// must be used exactly as written. These are const fields, so their text is copied into
    /// referencing assemblies at compile time, and changing a value needs those callers rebuilt.
    /// </summary>
    public static class EventType
    {
        public const string RESUME_FROM_PLAYER = "ResumeFromPlayer";
        /// <summary>
        /// ON_DEVICE_CHANGE and DEVICE_CHANGE further down are separate keys with different values,
        /// so a handler matching one does not receive the other.
        /// </summary>
        public const string ON_DEVICE_CHANGE = "OnDeviceChange";
        public const string POWER_CHANGE = "OnPowerChange";
        public const string PROCESS_TERMINATED = "OnProcessTerminated";
        public const string SET_EDEN_SOURCE = "SetEdenSource";
        public const string EVENT_TYPE_UPDATE_PROGRESS_BAR_INFO = "UpdateProgressBarInfo";

        public const string DELETE_UPDATE = "DeleteUpdate";
        public const string ENTER_MULTI_SELECTTION = "EnterMultiSelection";
        public const string EXIT_MULTI_SELECTTION = "ExitMultiSelection";
        public const string SELECT_ALL = "SelectAll";
        public const string PLAY_SELECTED = "PlaySelected";
        /// <summary>
        /// SET_FOCUS, DMR_SETFOCUS, GET_LAST_FOCUS and SET_LAST_FOCUS are four separate keys, each
        /// with its own value.
        /// </summary>
        public const string SET_FOCUS = "SetFocus";
        public const string FILTER_CHANGE = "FilterChange";
        public const string SORT_CHANGE = "SortChange";
        public const string CLEAR_INFOR = "ClearInfor";

        public const string FOOTVIEW_RETURN = "FootviewReturn";
        public const string HIDE_POPUP = "HidePopup";
        public const string SET_FOOTVIEW_MODEL = "SetFootviewModel";

        public const string EDIT_UPDATE_GUIDE_MSG = "EditUpdateGuideMsg";
        public const string GET_ITEM = "GetItem";
        public const string BIXBY_PROCESS_NLG = "BixbyProcessNLG";
        public const string GRID_LIST_VIEW_ITEM_PRESS = "GridListViewItemPress";
        public const string VOICE_NAVIGATION_KEY_ONE_TO_NINE = "VoiceNavigationKeyOneToNine";
        public const string CLEAR_GUILD_INFOR = "ClearGuideInfor";

        public const string GRID_LIST_VIEW_PLAYKEY = "GridListViewPlaykey";
        public const string GRID_LIST_VIEW_RETURN_KEY = "GridListViewReturnKey";
        public const string VOICE_NAVIGATION = "VoiceNavigation";

        /// <summary>
        /// These two values begin with Requst, not Request, so text matched against them must be
        /// written that way; referring to the constants avoids the mismatch.
        /// </summary>
        public const string REQUEST_FOLDER_THUMBNAIL = "RequstFolderThumbnail";
        public const string REQUEST_THUMBNAIL = "RequstThumbnail";

        public const string EDIT_SET_BUTTON_DISABLE = "EditSetButtonDisable";
        public const string EDIT_SET_BUTTON_EANBLE = "EditSetButtonEnable";

        public const string REFRESH = "Refresh";
        public const string SEND_TO_USB = "SendToUSB";

        public const string EVENT_TYPE_HIGHCONTRAST_CHANGE = "EventTypeHighcontrastChange";
        /// <summary>
        /// The value here is EventTypeEnlagerChange; a literal typed from the constant name would
        /// not match it.
        /// </summary>
        public const string EVENT_TYPE_ENLARGE_CHANGE = "EventTypeEnlagerChange";

        public const string HIDE_MAIN = "HideMain";
        public const string EXIT_EDIT = "ExitEdit";
        public const string EXIT_MUSICPLAYER = "ExitMusicplayer";

        /// <summary>
        /// Keys prefixed with DMR_ are separate from their unprefixed counterparts; for example,
        /// DMR_UPDATE_CURTIME and UPDATE_CURTIME, or DMR_DURATION_DONE and DURATION_DONE, carry
        /// different values.
        /// </summary>
        public const string DMR_PLAYER_HIDE = "DmrPlayerHide";
        public const string DMR_PLAY_NEW_SONG = "DmrPlayNewSong";
        public const string EVENT_TYPE_ADD_FOLDER_PATH = "EventTypeAddFolderPath";

        public const string DMR_SETFOCUS = "DmrSetfocus";
        public const string DMR_PLAYER_FILEDONE = "DmrPlayerFiledone";
        public const string MUSICPLAYER_RESUME = "MusicplayerResume";
        public const string BIXBY_RUN_BIXBY = "BixbyRunBixby";
        public const string BIXBY_LAUNCH_VIEW = "BixbyLaunchView";
        public const string BIXBY_UPDATE_PLAYMODE = "BixbyUpdatePlaymode";
        public const string EXIT_MYCONTENTS_PROCESS = "ExitMycontentsProcess";

        public const string BIXBY_BACK_FOLDER = "BixbyBackFolder";
        public const string BIXBY_NEXT_PAGE = "BixbyNextPage";
        public const string BIXBY_PREVIOUS_PAGE = "BixbyPreviousPage";
        public const string FIRST_PLAY_TTS_IN_CHOOSE = "FirstPlayTTSInChoose";
        public const string DMR_PAUSE = "DmrPause";
        public const string DMR_RESUME = "DmrResume";
        public const string DMR_SEEK = "DmrSeek";

        /// <summary>
        /// Music player thumbnail and item keys, such as MUSICPLAYER_THUMBNAIL_DONE,
        /// MUSICPLAYER_GET_ITEM and MUSICPLAYER_REQUEST_THUMBNAIL, are distinct from
        /// THUMBNAIL_DONE, GET_ITEM and REQUEST_THUMBNAIL.
        /// </summary>
        public const string MUSICPLAYER_THUMBNAIL_DONE = "MusicPlayerThumbnailDone";
        public const string MUSICPLAYER_DATA_READY = "MusicPlayerDataReady";
        public const string SHOW_TOAST = "ShowToast";

        public const string MUSICPLAYER_GET_ITEM = "MusicPlayerGetItem";
        public const string UPDATE_PLAYING_ITEM = "UpdatePlayingItem";
        public const string UPDATE_THUMBNAIL = "UpdateThumbnail";
        public const string MUSICPLAYER_REQUEST_THUMBNAIL = "MusicPlayerRequestThumbnail";
        public const string DMR_UPDATE_CURTIME = "DmrUpdateCurtime";
        public const string DMR_DURATION_DONE = "DmrDurationDone";
        public const string EVENT_TYPE_PLAY_NEXT_MUSIC = "EventTypePlayNextMusic";

        public const string URL_CHANGE = "UrlChange";
        /// <summary>
        /// UPDATE_CURTIME and DURATION_DONE are the unprefixed forms of the DMR_ keys above and do
        /// not match them.
        /// </summary>
        public const string UPDATE_CURTIME = "UpdateCurtime";
        public const string DURATION_DONE = "DurationDone";
        public const string UPDATE_LIST_ICON = "UpdateListIcon";
        public const string SET_GRIDLISTVIEW_INDEX = "SetGridListViewIndex";

        /// <summary>
        /// The music-specific page keys differ from BIXBY_NEXT_PAGE and BIXBY_PREVIOUS_PAGE, so
        /// each pair is matched on its own.
        /// </summary>
        public const string BIXBY_MUSIC_NEXT_PAGE = "BixbyMusicNextPage";
        public const string BIXBY_MUSIC_PREVIOUS_PAGE = "BixbyMusicPreviousPage";

        public const string UPDATE_EQUALIZER = "UpdateEqualizer";
        public const string THUMBNAIL_DONE = "ThumbnailDone";
        public const string ENTER_PTP_FOLDER = "EnterPtpFolder";

        public const string CONTENT_DATA_READY = "ContentDataReady";
        public const string SEND_EVENT = "SendEvent";

        /// <summary>
        /// USB_DEVICE_COUNT_CHANGE and DEVICE_CHANGE are separate from ON_DEVICE_CHANGE at the top
        /// of the class.
        /// </summary>
        public const string USB_DEVICE_COUNT_CHANGE = "UsbDeviceCountChange";
        public const string DEVICE_CHANGE = "DeviceChange";

        public const string GET_LAST_FOCUS = "GetLastFocus";
        public const string SET_LAST_FOCUS = "SetLastFocus";
        public const string DELETE_SELECTED = "DeleteSelected";
        public const string LONG_PRESS_DELETE = "LongPressDelete";
        public const string CONTENT_COUNT_CHANGE = "ContentCountChange";
        /// <summary>
        /// ROOT_NO_CONTENT, SMART_VIEW_NO_CONTENT and FILTER_NO_CONTENT are three distinct keys,
        /// not one key with a parameter.
        /// </summary>
        public const string ROOT_NO_CONTENT = "RootNoContent";
        public const string SMART_VIEW_NO_CONTENT = "SmartViewNoContent";
        public const string FILTER_NO_CONTENT = "FilterNoContent";

        public const string EDIT_UPDATE_SELECTED_NUM = "EditUpdateSelectedNum";
        public const string EDIT_DATA_READY = "EditDataReady";

        public const string ENTER_UHD = "EnterUhd";
        public const string EXIT_UHD = "ExitUhd";

        public const string EVENT_TYPE_DEL_FOLDER_PATH = "EventTypeDelFolderPath";

        /// <summary>
        /// The four voice command keys end in VoiceNaviCmd or VoiceCmd; their text does not appear
        /// among the VoiceCmdType values.
        /// </summary>
        public const string GRIDVIEW_VOICE_NAVI_CMD = "GridViewVoiceNaviCmd";
        public const string MUSIC_LIST_VOICE_NAVI_CMD = "MusicListVoiceNaviCmd";
        public const string CHANGE_PLAY_MODE_VOICE_CMD = "ChangePlayModeVoiceCmd";
        public const string FILTER_SORT_CHANGE_VOICE_CMD = "FilterSortChangeVoiceCmd";
    }
}
