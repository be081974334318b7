/*
 * String names for the app's content views, option views, player views, progress bars and popups;
 * each value differs from all the others.
 */
namespace MyContents.Common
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
		public const string VIEW_EDIT = "EditModeView";

		///< MuiscPlayer
		public const string VIEW_MUSICPLAYER = "MusicPlayerView";
		/// <summary>
		/// The popup, info and DMR views take the MusicPlayer prefix, as the main player view does.
		/// </summary>
		public const string VIEW_MUSICPLAYER_POPUP = "MusicPlayerPopupView";
		public const string VIEW_MUSICPLAYER_INFO = "MusicPlayerInfoView";
		public const string VIEW_MUSICPLAYER_DMR = "MusicPlayerDmrView";
		//< Progressbar
		public const string VIEW_PROGRESS_BAR = "DeleteProgressBarView";
		public const string VIEW_INFOWINDOW = "InforWindow";
		public const string VIEW_LONGPRESS = "LongPressView";

		/// <summary>
		/// The send-to-USB flow has its own popup, content-type picker and progress bar, apart from
		/// VIEW_PROGRESS_BAR, whose value names the delete progress bar.
		/// </summary>
		public const string VIEW_SEND_POPUP = "SendToUsbPopup";
		public const string VIEW_SELECTCONTENTTYPE = "SelectContentTypePopup";
		public const string VIEW_SEND_PROGRESS_BAR = "SendProgressBarView";

		//common popup scene
		public const string VIEW_COMMON_POPUP = "CommonPopupView";
	}
}
