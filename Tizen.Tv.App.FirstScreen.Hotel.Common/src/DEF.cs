/*
 * String constants shared by the hotel screens: application and package identifiers, plus the
 * directories and file names used for cached layer lists, cloning data and the home app's preview
 * data and logo.
 */
namespace Tizen.Tv.App.FirstScreen.Hotel.Common
{
    public class DEF
    {
        public const string HOTEL_POPUP_APP = "com.quavilor.ep.hotel-popup";
        public const string HOTEL_QUICKSETTING_EDITOR = "com.quavilor.ep.hotel-quicksetting-editor";
        public const string HOTEL_CHLIST_APP = "org.tizen.ep-hotel-channellist";
        public const string HOTEL_CLONING_PACKAGE = "org.tizen.ephotel-cloning";
        public const string HOTEL_PNP_PACKAGE = "org.tizen.wizard";
        public const string HOTEL_HOME_APP = "i0xI7jUvCY";
        /// <summary>
        /// Built once when the type is initialized, by inserting the cloning package id into the
        /// path; the trailing slash lets callers append a file name directly.
        /// </summary>
        public static readonly string CLONE_DIRECTORY = string.Format("/opt/usr/apps/{0}/data/Clone/CSFS/", HOTEL_CLONING_PACKAGE);
        /// <summary>
        /// The leading dot makes this a hidden file name on Linux; it is a name only, and callers
        /// join it to a directory.
        /// </summary>
        public static readonly string HOTEL_SETTING_LAYER_CACHE = ".hotelSettingLayerCache";
        public static readonly string APP_LAYER_CACHE = ".appLayerCache";
        public static readonly string HOME_APP_DATA_DIRECTORY = "/opt/usr/home/owner/share/com.quavilor.tv.csfs/data/hotel/";
        public static readonly string HOME_APP_DATA_FILE = "previewData.txt";
        public static readonly string HOME_APP_LOGO_IMAGE = "logo.bmp";
        public static readonly string HOME_APP_CLONING_FLAG_FILE = ".needUpdatePreviewDB";
        public static readonly string APP_EXT_RELOCATE_BELOW = "__K_RELOCATE_BELOW";
    }
}
