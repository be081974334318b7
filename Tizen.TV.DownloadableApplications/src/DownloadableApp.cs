namespace Tizen.TV.DownloadableApplications
{
    /// <summary>
    /// This class represents the information of a downloadable application in the web app
    /// database.
    /// </summary>
    public class DownloadableApp
    {
        /// <summary>
        /// Featured type of application
        /// </summary>
        public enum AppsFeature
        {
            /// <summary>
            /// Not a featured app
            /// </summary>
            NONE = 0,
            /// <summary>
            /// A featured app
            /// </summary>
            FEATURED = 1,
            /// <summary>
            /// A recommended app
            /// </summary>
            RECOMMENDED = 2,
        }

        /// <summary>
        /// Type of application
        /// </summary>
        public enum AppsType
        {
            /// <summary>
            /// Packaged widget app
            /// </summary>
            WGT = 0,
            /// <summary>
            /// Hosted web app
            /// </summary>
            HOSTED = 1,
            /// <summary>
            /// Link app
            /// </summary>
            LINK = 2,
            /// <summary>
            /// Background app
            /// </summary>
            BGA = 3,
        }

        /// <summary>
        /// Store id of application.
        /// </summary>
        public string StoreId { get; internal set; }
        /// <summary>
        /// Application id of application.
        /// </summary>
        public string AppId { get; internal set; }
        /// <summary>
        /// Title of application.
        /// </summary>
        public string Title { get; internal set; }
        /// <summary>
        /// Version of application.
        /// </summary>
        public string Version { get; internal set; }
        /// <summary>
        /// Is the application locked.
        /// </summary>
        public bool IsLocked { get; internal set; }
        /// <summary>
        /// Installed path of application.
        /// </summary>
        public string InstalledPath { get; internal set; }
        /// <summary>
        /// Icon path of application.
        /// </summary>
        public string IconPath { get; internal set; }
        /// <summary>
        /// Apps panel icon path of application.
        /// </summary>
        public string AppsPanelIconPath { get; internal set; }
        /// <summary>
        /// Install date of application.
        /// </summary>
        public string InstallDate { get; internal set; }
        /// <summary>
        /// Package name of application.
        /// </summary>
        public string PackageName { get; internal set; }
        /// <summary>
        /// Widget category of application.
        /// </summary>
        public string WidgetCategory { get; internal set; }
        /// <summary>
        /// Run title of application.
        /// </summary>
        public string Runtitle { get; internal set; }
        /// <summary>
        /// Type of application.
        /// </summary>
        public string Type { get; internal set; }
        /// <summary>
        /// Icon color of application.
        /// </summary>
        public string IconColorPick { get; internal set; }
        /// <summary>
        /// Title font color of application.
        /// </summary>
        public string TitleFontColorPick { get; internal set; }
        /// <summary>
        /// Firstscreen icon path of application.
        /// </summary>
        public string FirstscreenIconPath { get; internal set; }
        /// <summary>
        /// Gamepad support of application.
        /// </summary>
        public int Gamepad { get; internal set; }
        /// <summary>
        /// Firstscreen icon directory of application, ending with a separator.
        /// </summary>
        public string FirstscreenIconDir { get; internal set; }
        /// <summary>
        /// Size of application.
        /// </summary>
        public int Size { get; internal set; }
        /// <summary>
        /// Use count of application.
        /// </summary>
        public int UseCount { get; internal set; }
        /// <summary>
        /// Index of application.
        /// </summary>
        public int AppIndex { get; internal set; }
        /// <summary>
        /// Featured type of application.
        /// </summary>
        public AppsFeature Featured { get; internal set; }
        /// <summary>
        /// App type of application.
        /// </summary>
        public AppsType AppType { get; internal set; }
        /// <summary>
        /// Install state of application.
        /// </summary>
        public int InstallState { get; internal set; }
        /// <summary>
        /// Is the application hidden.
        /// </summary>
        public bool IsHidden { get; internal set; }
        /// <summary>
        /// Does the application support voice.
        /// </summary>
        public bool IsSupportVoice { get; internal set; }
        /// <summary>
        /// Does the application support gesture.
        /// </summary>
        public bool IsSupportGesture { get; internal set; }
        /// <summary>
        /// Does the application need network.
        /// </summary>
        public bool IsNetwork { get; internal set; }
        /// <summary>
        /// Is the application removable.
        /// </summary>
        public bool IsRemovable { get; internal set; }
        /// <summary>
        /// Is the application displayed.
        /// </summary>
        public bool IsDisplay { get; internal set; }
        /// <summary>
        /// Does the application support multi screen.
        /// </summary>
        public bool IsMultiScreen { get; internal set; }
        /// <summary>
        /// Rating of application.
        /// </summary>
        public int Rating { get; internal set; }
        /// <summary>
        /// Is the application a premium game.
        /// </summary>
        public bool IsPremiumGame { get; internal set; }
        /// <summary>
        /// Does the application need login.
        /// </summary>
        public bool IsNeedLogin { get; internal set; }
        /// <summary>
        /// Does the application need update.
        /// </summary>
        public bool IsNeedUpdate { get; internal set; }
        /// <summary>
        /// Installed source type of application (3: usb).
        /// </summary>
        public int InstalledSourceType { get; internal set; }
        /// <summary>
        /// Is the application updated.
        /// </summary>
        public bool IsUpdated { get; internal set; }
        /// <summary>
        /// Is the application a ticker.
        /// </summary>
        public bool IsTicker { get; internal set; }
        /// <summary>
        /// Does the application support multi screen 2.
        /// </summary>
        public bool IsMultiScreen2 { get; internal set; }
        /// <summary>
        /// Does the application support multi tasking.
        /// </summary>
        public bool IsMultiTasking { get; internal set; }
        /// <summary>
        /// Is the application installed from usb.
        /// </summary>
        public bool IsUSBApp { get; internal set; }
        /// <summary>
        /// Does the application need age authentication.
        /// </summary>
        public bool IsAgeAuth { get; internal set; }
        /// <summary>
        /// Age limit of application.
        /// </summary>
        public int AgeLimit { get; internal set; }
        /// <summary>
        /// Does the application need uninstall.
        /// </summary>
        public bool IsNeedUninstall { get; internal set; }
        /// <summary>
        /// Does the application support ambient screen.
        /// </summary>
        public bool AmbientScreenSupport { get; internal set; }
        /// <summary>
        /// Does the icon support multi language.
        /// </summary>
        public bool IsIconMultilangSupport { get; internal set; }
        /// <summary>
        /// Ambient icon path of application.
        /// </summary>
        public string AmbientIconPath { get; internal set; }
        /// <summary>
        /// Launch type of application.
        /// </summary>
        public int LaunchType { get; internal set; }
        /// <summary>
        /// HbbTV type of application.
        /// </summary>
        public int HbbTV { get; internal set; }
        /// <summary>
        /// Native id of application.
        /// </summary>
        public string NativeID { get; internal set; }
        /// <summary>
        /// Waiting screen type of application.
        /// </summary>
        public int WaitingScreenType { get; internal set; }
        /// <summary>
        /// Launch user data of application.
        /// </summary>
        public string LaunchUserData { get; internal set; }
        /// <summary>
        /// Does the application support transparency.
        /// </summary>
        public bool IsTransparentSupport { get; internal set; }
        /// <summary>
        /// Does the application support partial overlay.
        /// </summary>
        public bool IsPartialOverlaySupport { get; internal set; }
        /// <summary>
        /// Does the application support websdi.
        /// </summary>
        public bool IsWebsdiSupport { get; internal set; }
        /// <summary>
        /// Does the application use disk cache.
        /// </summary>
        public bool IsDiskCache { get; internal set; }
        /// <summary>
        /// Does the application support force launch.
        /// </summary>
        public bool IsForceLaunchSupport { get; internal set; }
        /// <summary>
        /// Content id of application.
        /// </summary>
        public string ContentID { get; internal set; }

        /// <summary>
        /// Copies the native record; int flags read as true when not 0.
        /// </summary>
        internal DownloadableApp(Interop.AppInfoData data)
        {
            StoreId = data.app_id;
            AppId = data.tizen_app_id;
            Title = data.app_title;
            Version = data.app_version;
            IsLocked = data.is_locked != 0;
            InstalledPath = data.installed_path;
            IconPath = data.app_icon;
            AppsPanelIconPath = data.panel_icon;
            InstallDate = data.install_date;
            PackageName = data.package_name;
            WidgetCategory = data.widget_category;
            Runtitle = data.runtitle;
            Type = data.type;
            IconColorPick = data.icon_colorpick;
            TitleFontColorPick = data.font_colorpick;
            FirstscreenIconPath = data.firstscreen_icon;
            Gamepad = data.gamepad;
            FirstscreenIconDir = data.firstscreen_icon_dir;
            Size = data.app_size;
            UseCount = data.use_count;
            AppIndex = data.app_index;
            Featured = (AppsFeature)data.app_featured;
            AppType = (AppsType)data.app_type;
            InstallState = data.install_state;
            IsHidden = data.is_hidden != 0;
            IsSupportVoice = data.is_support_voice != 0;
            IsSupportGesture = data.is_support_gesture != 0;
            IsNetwork = data.is_network != 0;
            IsRemovable = data.is_removable != 0;
            IsDisplay = data.display != 0;
            IsMultiScreen = data.is_multiscreen != 0;
            Rating = data.rating;
            IsPremiumGame = data.is_premium_game != 0;
            IsNeedLogin = data.is_need_login != 0;
            IsNeedUpdate = data.is_need_update != 0;
            InstalledSourceType = data.installed_source_type;
            IsUpdated = data.is_updated != 0;
            IsTicker = data.is_ticker != 0;
            IsMultiScreen2 = data.is_multiscreen2 != 0;
            IsMultiTasking = data.is_multitasking != 0;
            IsUSBApp = data.is_usb_app != 0;
            IsAgeAuth = data.is_age_auth != 0;
            AgeLimit = data.age_limit;
            IsNeedUninstall = data.is_need_uninstall != 0;
            AmbientScreenSupport = data.ambient_screen_support != 0;
            IsIconMultilangSupport = data.is_icon_multilang_support != 0;
            AmbientIconPath = data.ambient_icon;
            LaunchType = data.launch_type;
            HbbTV = data.hbbtv;
            NativeID = data.native_id;
            WaitingScreenType = data.waiting_screen_type;
            LaunchUserData = data.launch_user_data;
            IsTransparentSupport = data.is_transparent_support != 0;
            IsPartialOverlaySupport = data.is_partial_overlay_support != 0;
            IsWebsdiSupport = data.is_websdi_support != 0;
            IsDiskCache = data.is_disk_cache != 0;
            IsForceLaunchSupport = data.is_force_launch_support != 0;
            ContentID = data.content_id;
        }
    }
}
