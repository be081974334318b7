/*
 * Popup identifiers held as descriptive strings; code that tells popups apart compares these
 * values, so each string must stay distinct from the others.
 */
namespace MyContents.Common
{
	public static class MyContentsPopupType
	{
		public const string LESS_USB_COUNT = "usbDeviceCount less then two";
		public const string DELETE_NON_FILTER_BY_RECORD = "filterBy not Record";
		public const string NO_CONTENT = "No content";
		public const string SORTBY_WITH_CHANNEL = "filteyBy is not Record, sortBy with channel event";
		public const string EXIT_MY_CONTENT = "Exit mycontent";
		public const string PLAY_UHD_ITEM = "play UHD item";
		/// <summary>
		/// There are two delete confirmations: this one, and LONG_PRESS_VIEW_DELETE for the
		/// long-press view.
		/// </summary>
		public const string DELET_CONFIRM_INFO = "Delete selected items?";
		public const string LONG_PRESS_VIEW_DELETE = "Delete selected items in longPressView?";
		public const string MAGIC_KEY_SHOW_APP_VERSION = "Magic key for showing app version";
		public const string MAGIC_KEY_SHOW_SMART_HUB_INFOR = "Magic key for showing smart hub infor";
	}
}
