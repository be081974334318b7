/*
 * Names the application's views and popups with 21 distinct strings, so a view can be looked up by
 * name equality.
 */
namespace org.tizen.mycontents
{
    public static class ViewName
    {
        public const string VIEW_MAIN = "MainView";
        public const string VIEW_ALL = "AllContentView";
        public const string VIEW_PHOTO = "PhotoContentView";
        public const string VIEW_MUSIC = "MusicContentView";
        public const string VIEW_VIDEO = "VideoContentView";
        public const string VIEW_RECORD = "RecordContentView";
        public const string VIEW_FILTER = "FilterByView";
        public const string VIEW_OPTION_VIEW = "OptionView";
        public const string VIEW_SORT = "SortView";
        /// <summary>
        /// EditModeView is also the prefix of every EditModeBtnName button name.
        /// </summary>
        public const string VIEW_EDIT = "EditModeView";
        public const string VIEW_MUSICPLAYER = "MusicPlayerView";
        public const string VIEW_MUSICPLAYER_POPUP = "MusicPlayerPopupView";
        public const string VIEW_MUSICPLAYER_INFO = "MusicPlayerInfoView";
        public const string VIEW_MUSICPLAYER_DMR = "MusicPlayerDmrView";
        /// <summary>
        /// The delete progress bar and SendProgressBarView are separate names, and VIEW_INFOWINDOW
        /// is InforWindow, so exact text matters when matching.
        /// </summary>
        public const string VIEW_PROGRESS_BAR = "DeleteProgressBarView";
        public const string VIEW_INFOWINDOW = "InforWindow";
        public const string VIEW_LONGPRESS = "LongPressView";
        public const string VIEW_SEND_POPUP = "SendToUsbPopup";
        public const string VIEW_SELECTCONTENTTYPE = "SelectContentTypePopup";
        public const string VIEW_SEND_PROGRESS_BAR = "SendProgressBarView";
        public const string VIEW_COMMON_POPUP = "CommonPopupView";
    }
}
