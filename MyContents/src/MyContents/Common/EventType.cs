namespace MyContents.Common
{
	/// <summary>
	/// This structure is manage event type string.
	/// event type string is related with notification event.
	/// dali event type is added with contentview main scene
	/// </summary>
	public static class EventType
	{
		/// <summary>
		/// Senders and receivers match events by these string values, not by the constant names.
		/// Changing a value, including its spelling or case, silently breaks the match.
		/// </summary>
		public const string RESUME_FROM_PLAYER = "ResumeFromPlayer";
		public const string ON_DEVICE_CHANGE = "OnDeviceChange";
		public const string POWER_CHANGE = "OnPowerChange";
		public const string PROCESS_TERMINATED = "OnProcessTerminated";
		public const string SET_EDEN_SOURCE = "SetEdenSource";

		///<summary>
		///update progressbar infomation
		///</summary>
		public const string EVENT_TYPE_UPDATE_PROGRESS_BAR_INFO = "UpdateProgressBarInfo";
		public const string DELETE_UPDATE = "DeleteUpdate";
		public const string ENTER_MULTI_SELECTTION = "EnterMultiSelection";
		public const string EXIT_MULTI_SELECTTION = "ExitMultiSelection";
		public const string SELECT_ALL = "SelectAll";
		public const string PLAY_SELECTED = "PlaySelected";
		public const string SET_FOCUS = "SetFocus";
		public const string FILTER_CHANGE = "FilterChange";
		public const string SORT_CHANGE = "SortChange";
		public const string CLEAR_INFOR = "ClearInfor";
		public const string FOOTVIEW_RETURN = "FootviewReturn";
		public const string HIDE_POPUP = "HidePopup";
		public const string SHOW_POPUP = "ShowPopup";
		public const string SET_FOOTVIEW_MODEL = "SetFootviewModel";
		///< update guide message depends on Edited number
		public const string EDIT_UPDATE_GUIDE_MSG = "EditUpdateGuideMsg";
		public const string GET_ITEM = "GetItem";
		public const string GRID_LIST_VIEW_ITEM_PRESS = "GridListViewItemPress";
		public const string VOICE_NAVIGATION_KEY_ONE_TO_NINE = "VoiceNavigationKeyOneToNine";
		public const string CLEAR_GUILD_INFOR = "ClearGuideInfor";
		public const string GRID_LIST_VIEW_PLAYKEY = "GridListViewPlaykey";
		public const string GRID_LIST_VIEW_RETURN_KEY = "GridListViewReturnKey";
		public const string VOICE_NAVIGATION = "VoiceNavigation";
		/// <summary>
		/// The string value is what gets matched, so keep it exactly as written even where it
		/// differs from the constant name.
		/// </summary>
		public const string REQUEST_FOLDER_THUMBNAIL = "RequstFolderThumbnail";
		public const string REQUEST_THUMBNAIL = "RequstThumbnail";
		public const string EDIT_SET_BUTTON_DISABLE = "EditSetButtonDisable";
		public const string EDIT_SET_BUTTON_EANBLE = "EditSetButtonEnable";
		public const string REFRESH = "Refresh";
		public const string SEND_TO_USB = "SendToUSB";
		public const string EVENT_TYPE_HIGHCONTRAST_CHANGE = "EventTypeHighcontrastChange";
		/// <summary>
		/// The string value, not the constant name, is the event key. Leave it as written.
		/// </summary>
		public const string EVENT_TYPE_ENLARGE_CHANGE = "EventTypeEnlagerChange";

		/// <summary>
		/// hide main view to argeeement from musicplayer
		/// </summary>
		public const string HIDE_MAIN = "HideMain";
		public const string SHOW_MAIN = "ShowMain";
		public const string EXIT_EDIT = "ExitEdit";
		public const string EXIT_MUSICPLAYER = "ExitMusicplayer";
		public const string DMR_PLAYER_HIDE = "DmrPlayerHide";
		public const string DMR_PLAY_NEW_SONG = "DmrPlayNewSong";

		///<summary>
		///folder summaryview add a path processing
		///</summary>
		public const string EVENT_TYPE_ADD_FOLDER_PATH = "EventTypeAddFolderPath";
		public const string DMR_SETFOCUS = "DmrSetfocus";
		///<summary>
		///DmrPlayer play current file done but there is another music in queue
		///</summary>
		public const string DMR_PLAYER_FILEDONE = "DmrPlayerFiledone";

		///used for musicplayer resume
		public const string MUSICPLAYER_RESUME = "MusicplayerResume";

		///<summary>
		///Bixby launch MyContents
		///</summary>
		public const string BIXBY_RUN_BIXBY = "BixbyRunBixby";
		public const string BIXBY_CHANGE_USB = "BixbyChangeUsb";
		public const string BIXBY_UPDATE_PLAYMODE = "BixbyUpdatePlaymode";
		/// <summary>
		/// The status is written under this event name. Any reader must use the same string.
		/// </summary>
		public const string WRITE_MYCONTENTS_MUSICPLAYER_STATUS = "WriteMusicPlayerstatus";

		/// <summary>
		/// used for hidemain.
		/// </summary>
		public const string EXIT_MYCONTENTS_PROCESS = "ExitMycontentsProcess";

		/// NDRDAEMON MusicPlayer
		///< defualt event on prepare musicplayer
		public const string MUSICPLAYER_PREPARECB = "prepareCB";
		///< default event on currnet time is chagned on musicplayer
		public const string MUSICPLAYER_CURRENTTIMECB = "currenttimeCB";
		///< default event on stream playing complete on musicplayer
		public const string MUSICPLAYER_STREAMCOMPLETECB = "streamcompleteCB";
		///< default event on seeking complete on musicplayer
		public const string MUSICPLAYER_SEEKCOMPLETECB = "seekcompleteCB";
		///< default event on play error of musicplayer
		public const string MUSICPLAYER_ERRORCB = "errorCB";
		///< default event on resource conflict of musicplayer(resume player -> musicplayer )
		public const string MUSICPLAYER_RESOURCECONFLICT = "resourceconflict";

		///< the time user selected repeat in panel , make event 'contentPanelRepeatCB' and send to daemon
		public const string CONTENT_PANEL_REPEAT = "contentPanelRepeatCB";
		///< the time user selected shuffle in panel , make event 'contentpanelShuffleCB' and send to daemon
		public const string CONTENT_PANEL_SHUFFLE = "contentPanelShuffleCB";
		///< the time user selected a button in panel , make event 'contentpanelAction' and send to daemon
		public const string CONTENT_PANEL_ACTION = "contentPanelAction";
		///< the time user selected a button in panel , make event 'DmrPause' and send to daemon
		public const string DMR_PAUSE = "DmrPause";
		///< the time user selected a button in panel , make event	'DmrResume' and send to daemon
		public const string DMR_RESUME = "DmrResume";
		///< the time user selected a button in panel , make event 'DmrSeek'	and send to daemon
		public const string DMR_SEEK = "DmrSeek";
		///< daemon --> musicplayer
		public const string MUSICPLAYER_THUMBNAIL_DONE = "MusicPlayerThumbnailDone";
		///< daemon --> musicplayer
		public const string MUSICPLAYER_DATA_READY = "MusicPlayerDataReady";

		///< daemon --> musicplayer
		public const string SHOW_TOAST = "ShowToast";

		/// <summary>
		/// Kept separate from GET_ITEM so that music player item requests are not handled by the
		/// content view.
		/// </summary>
		public const string MUSICPLAYER_GET_ITEM = "MusicPlayerGetItem";

		/// < MusicPlayer Event
		/// < update playing item( isn't set focus)
		public const string UPDATE_PLAYING_ITEM = "UpdatePlayingItem";
		/// < update thumbnail of music's cover image
		public const string UPDATE_THUMBNAIL = "UpdateThumbnail";
		public const string MUSICPLAYER_REQUEST_THUMBNAIL = "MusicPlayerRequestThumbnail";

		/// < DMR Player Event
		/// < update dmr player's cur position with label
		/// < this time, ui isn't changed, just update value of position and label
		public const string DMR_UPDATE_CURTIME = "DmrUpdateCurtime";
		public const string DMR_DURATION_DONE = "DmrDurationDone";

		public const string EVENT_TYPE_PLAY_NEXT_MUSIC = "EventTypePlayNextMusic";

		public const string URL_CHANGE = "UrlChange";
		///<summary>
		///Dmr Player Event
		///update ui's current time information 
		///this time, ui isn't changed, just update value of position and label
		///</summary>
		public const string UPDATE_CURTIME = "UpdateCurtime";
		/// <summary>
		/// Counterpart of DMR_DURATION_DONE, for the non-DMR path. Listeners must subscribe to the
		/// one they need.
		/// </summary>
		public const string DURATION_DONE = "DurationDone";

		///<summary>
		///Musicplayer Event
		///</summary>
		public const string UPDATE_LIST_ICON = "UpdateListIcon";
		public const string SET_GRIDLISTVIEW_INDEX = "SetGridListViewIndex";
		public const string UPDATE_EQUALIZER = "UpdateEqualizer";
		public const string THUMBNAIL_DONE = "ThumbnailDone";
		public const string ENTER_PTP_FOLDER = "EnterPtpFolder";

		///<summary>
		///C.E(MediaContentRequester) Event : Provider Event
		///update list view content(folder)
		///</summary>
		public const string CONTENT_DATA_READY = "ContentDataReady";
		public const string SEND_EVENT = "SendEvent";

		///<summary>
		///NativeEventHandle Event
		///</summary>
		public const string USB_DEVICE_COUNT_CHANGE = "UsbDeviceCountChange";
		public const string DEVICE_CHANGE = "DeviceChange";
		public const string GET_LAST_FOCUS = "GetLastFocus";
		public const string SET_LAST_FOCUS = "SetLastFocus";
		public const string DELETE_SELECTED = "DeleteSelected";
		public const string LONG_PRESS_DELETE = "LongPressDelete";
		public const string CONTENT_COUNT_CHANGE = "ContentCountChange";

		///< At Main View, When Inserted Device's Content Count is Zero, Notify Event
		public const string ROOT_NO_CONTENT = "RootNoContent";

		///< At Main View in Tv expert Mode, When Inserted Device's Content Count is Zero, Notify Event
		public const string SMART_VIEW_NO_CONTENT = "SmartViewNoContent";
		public const string FILTER_NO_CONTENT = "FilterNoContent";
		public const string EDIT_UPDATE_SELECTED_NUM = "EditUpdateSelectedNum";
		public const string EDIT_DATA_READY = "EditDataReady";
		public const string ENTER_UHD = "EnterUhd";
		public const string EXIT_UHD = "ExitUhd";

		///<summary>
		///folder List remove a path processing
		///</summary>
		public const string EVENT_TYPE_DEL_FOLDER_PATH = "EventTypeDelFolderPath";

		//UN UX voiceNavi
		public const string GRIDVIEW_VOICE_NAVI_CMD = "GridViewVoiceNaviCmd";
		public const string MUSIC_LIST_VOICE_NAVI_CMD = "MusicListVoiceNaviCmd";
		public const string CHANGE_PLAY_MODE_VOICE_CMD = "ChangePlayModeVoiceCmd";

		//UN UX video guide
		public const string FILTER_SORT_CHANGE_VOICE_CMD = "FilterSortChangeVoiceCmd";

		///< partialLoading
		public const string HIDE_PARTIAL_LOADING = "HidePartialLoading";
		public const string SHOW_PARTIAL_LOADING = "ShowPartialLoading";
		public const string ADD_NEW_RECORDING = "AddNewRecording";
	}
}
