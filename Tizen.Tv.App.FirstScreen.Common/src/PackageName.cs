/*
 * Holds string constants for store identifiers and application package ids, so callers compare
 * against these names rather than literals.
 */
namespace Tizen.Tv.App.FirstScreen.Common
{
    /// <summary>
    /// Store identifiers are kept as strings and compared as text; do not decode or convert them.
    /// </summary>
    public class StoreId
    {
        public const string NETFLIX = "11101200001";                        // Netflix
        public const string YOUTUBE = "111299001912";                       // Youtube
        public const string AMAZON = "3201512006785";                       // Amazon
        public const string UNIVERSALGUIDE = "3201710015067";               // Universal Guide
    }

    /// <summary>
    /// Some names repeat names in StoreId with different values, so always qualify them with the
    /// class name.
    /// </summary>
    public class PackageName
    {
        /// <summary>
        /// This value is unrelated to StoreId.AMAZON even though the constant name is the same.
        /// </summary>
        public const string AMAZON = "org.tizen.ignition";
        public const string APP_STORE = "com.quavilor.tv.store";
        public const string ART = "org.tizen.art-app";
        public const string CHANNEL_LIST = "org.tizen.channel-list";
        public const string CONNECTION_GUIDE = "org.tizen.connection-guide-app";
        public const string EDIT_NAME = "org.tizen.Add_Channels";
        public const string EPG = "org.tizen.epg";
        public const string EXTERNAL_SPEAKER_EQUALIZER = "org.tizen.ug-load";
        public const string FIRST_SCREEN = "com.quavilor.tv.csfs";
        /// <summary>
        /// The two FIRST_SCREEN_RES constants are separate resource package ids. Code checking for
        /// either must test both.
        /// </summary>
        public const string FIRST_SCREEN_RES = "com.quavilor.tv.csfs.res.tizen30";
        public const string FIRST_SCREEN_RES_LITE = "com.quavilor.tv.csfs.res.tizen-lite";
        public const string GALLERY = "com.quavilor.tv.gallery";
        public const string HDMI_CEC = "org.tizen.hdmicec";
        public const string MBR = "org.tizen.mbr-app";
        public const string MENU = "org.tizen.menu";
        public const string MY_CONTENTS = "com.quavilor.tv.mycontents";
        public const string AMBIENT_APP = "org.tizen.ambientapp";
        public const string MY_CONTENTS_VIDEO_PLAYER = "org.tizen.mycontent-video-player-tv";
        public const string NETFLIX = "org.tizen.netflix-app";
        public const string NETWORK_SETTING = "org.tizen.NetworkSetting-Tizen";
        public const string NETWORK_SPEAKER = "org.tizen.NetworkSpeaker";
        public const string NETWORK_STATUS = "org.tizen.quicksettings-helper";
        public const string NOTIFICATION_CENTER = "com.quavilor.tv.notification-app";
        /// <summary>
        /// RECORDING_MANAGER and SCHEDULE_MANAGER hold the same string. Comparing against either
        /// matches the same package, and using both as case labels in one switch will not compile.
        /// </summary>
        public const string RECORDING_MANAGER = "org.tizen.schedule-manager";
        public const string RVU = "org.tizen.RVUCApp";
        public const string SCHEDULE_MANAGER = "org.tizen.schedule-manager";
        public const string SEARCH_ALL = "com.quavilor.tv.searchall";
        public const string SMARTHUB_CONNECTION_TEST = "org.tizen.smarthub-connection-test";
        public const string SPEAKER_LIST = "org.tizen.btaudiolist";
        /// <summary>
        /// Unlike the other entries, this value is not in dotted package form.
        /// </summary>
        public const string TV_PLUS = "TV_PLUS";
        public const string TV_VIEWER = "org.tizen.tv-viewer";
        public const string VIDEO_PLAYER = "org.tizen.video-player-tv";
        public const string VOICE = "org.tizen.voice-app";
        public const string WEB_BROWSER = "org.tizen.browser";
        public const string WIZARD = "org.tizen.wizard";
        public const string BIXBY = "com.quavilor.bixby-agent";
        public const string HOME_SETTING = "org.tizen.homesetting";
        public const string HBBTV = "org.tizen.hbbtv";
    }
}
