using Tizen.TV.Service.CoBA.Common;

namespace Tizen.TV.Service.CoBA.Core
{
    /// <summary>
    ///     System app package name define
    /// </summary>
    public class PackageName
    {
        /// <summary>
        ///     AMAZON app
        /// </summary>
        public const string AMAZON = "org.tizen.ignition";
        /// <summary>
        ///     APP_STORE app.
        /// </summary>
        public const string APP_STORE = "com.quavilor.tv.store";
        /// <summary>
        ///     Art mode app.
        /// </summary>
        public const string ART = "org.tizen.art-app";
        /// <summary>
        ///     Channel list editor app.
        /// </summary>
        public const string CHANNEL_LIST = "org.tizen.channel-list";
        /// <summary>
        ///     Connection guide app.
        /// </summary>
        public const string CONNECTION_GUIDE = "org.tizen.connection-guide-app";
        /// <summary>
        ///     Channel name editor app.
        /// </summary>
        public const string EDIT_NAME = "org.tizen.Add_Channels";
        /// <summary>
        ///     EPG app.
        /// </summary>
        public const string EPG = "org.tizen.epg";
        /// <summary>
        ///     External speaker equalizer app.
        /// </summary>
        public const string EXTERNAL_SPEAKER_EQUALIZER = "org.tizen.ug-load";
        /// <summary>
        ///     FirstScreen app
        /// </summary>
        public const string FIRST_SCREEN = "com.quavilor.tv.csfs";
        /// <summary>
        ///     FirstScreen resource app
        /// </summary>
        public const string FIRST_SCREEN_RES = "com.quavilor.tv.csfs.res.tizen30";
        /// <summary>
        ///     FirstScreen resource app
        /// </summary>
        public const string FIRST_SCREEN_RES_LITE = "com.quavilor.tv.csfs.res.tizen-lite";
        /// <summary>
        ///     Gallery app.
        /// </summary>
        public const string GALLERY = "com.quavilor.tv.gallery";
        /// <summary>
        ///     HDMI_CEC app.
        /// </summary>
        public const string HDMI_CEC = "org.tizen.hdmicec";
        /// <summary>
        ///     Multi Room Speaker app.
        /// </summary>
        public const string MBR = "org.tizen.mbr-app";
        /// <summary>
        ///     Menu app.
        /// </summary>
        public const string MENU = "org.tizen.menu";
        /// <summary>
        ///     MY_CONTENTS app
        /// </summary>
        public const string MY_CONTENTS = "com.quavilor.tv.mycontents";

        /// <summary>
        ///     Ambient app
        /// </summary>
        public const string AMBIENT_APP = "org.tizen.ambientapp";
        /// <summary>
        ///     Media player app.
        /// </summary>
        public const string MY_CONTENTS_VIDEO_PLAYER = "org.tizen.mycontent-video-player-tv";
        /// <summary>
        ///     NETFLIX app.
        /// </summary>
        public const string NETFLIX = "org.tizen.netflix-app";
        /// <summary>
        ///     Internet Connection app.
        /// </summary>
        public const string NETWORK_SETTING = "org.tizen.NetworkSetting-Tizen";
        /// <summary>
        ///     Network speaker app.
        /// </summary>
        public const string NETWORK_SPEAKER = "org.tizen.NetworkSpeaker";
        /// <summary>
        ///     Network status app.
        /// </summary>
        public const string NETWORK_STATUS = "org.tizen.quicksettings-helper";
        /// <summary>
        ///     Notification Center
        /// </summary>
        public const string NOTIFICATION_CENTER = "com.quavilor.tv.notification-app";
        /// <summary>
    /// Schedule Manager for Recording Manager
    /// </summary>
    public const string RECORDING_MANAGER = "org.tizen.schedule-manager";

        /// <summary>
        ///     RVU app.
        /// </summary>
        public const string RVU = "org.tizen.RVUCApp";
        
    /// <summary>
    /// Schedule Manager
    /// </summary>
    public const string SCHEDULE_MANAGER = "org.tizen.schedule-manager";

        /// <summary>
        ///     SearchAll app.
        /// </summary>
        public const string SEARCH_ALL = "com.quavilor.tv.searchall";
        /// <summary>
        ///     SMARTHUB_CONNECTION_TEST app.
        /// </summary>
        public const string SMARTHUB_CONNECTION_TEST = "org.tizen.smarthub-connection-test";
        /// <summary>
        ///     Speaker list app.
        /// </summary>
        public const string SPEAKER_LIST = "org.tizen.btaudiolist";
        /// <summary>
        ///     TV Plus.
        /// </summary>
        public const string TV_PLUS = "TV_PLUS";
        /// <summary>
        ///     TvViewer app
        /// </summary>
        public const string TV_VIEWER = "org.tizen.tv-viewer";

        /// <summary>
        ///     Local Media Video Player app
        /// </summary>
        public const string VIDEO_PLAYER = "org.tizen.video-player-tv";
        /// <summary>
        ///     Voice UI app.
        /// </summary>
        public const string VOICE = "org.tizen.voice-app";
        /// <summary>
        ///     Web browser app.
        /// </summary>
        public const string WEB_BROWSER = "org.tizen.browser";
        /// <summary>
        ///     Setup Wizard
        /// </summary>
        public const string WIZARD = "org.tizen.wizard";
        /// <summary>
        ///     Bixby agent.
        /// </summary>
        public const string BIXBY = "com.quavilor.bixby-agent";
        /// <summary>
        ///     Home setting app.
        /// </summary>
        public const string HOME_SETTING = "org.tizen.homesetting";
        /// <summary>
        ///     HbbTv
        /// </summary>
        public const string HBBTV = "org.tizen.hbbtv";
        /// <summary>
        ///     Wall Screen app (with resource app)
        /// </summary>
        public const string WALL_SCREEN = "com.quavilor.tv.wall";
		/// <summary>
		///     Wall Screen resource app
		/// </summary>
		public const string WALL_SCREEN_RES = "com.quavilor.tv.wall.res.tizen30";
        /// <summary>
		///     Wall Screen resource app
		/// </summary>
		public const string WALL_SCREEN_RES_LITE = "com.quavilor.tv.wall.res.tizen-lite";
		/// <summary>
		/// The Wall app. Used for showing the Wall in TV Mode
		/// </summary>
		public const string THE_WALL = "com.quavilor.tv.thewall";

        /// <summary>
        ///     Quick setting app (Sound Settings, Quick Picture Wizard etc.)
        /// </summary>
        public const string EDEN_QUICK_SETTING = "com.quavilor.tv.eden-quick-setting";

        /// <summary>
        /// Hotel Mode App.
        /// </summary>
        public const string HOTEL_MAIN = "com.quavilor.ep.hotelfs";

        /// <summary>
        ///     Dictation UI app.
        /// </summary>
        public const string BIXBY_VOCIE_CLIENT = "org.tizen.voice-client";

        /// <summary>
        ///     Bixby ST/PT Client Emulator client app.
        /// </summary>
        public const string BIXBY_CLIENT_EMULATOR = "org.example.bixby_client_emulator";

		/// <summary>
		///     Antenna Types popup global package name
		/// </summary>
		public const string ANTENNA_TYPE = "org.tizen.antenna-selection";
	}
}
