/*
 * Holds file paths to the app's image assets and a shared data folder. Init must run first: it
 * stores the app's resource directory in ResPath, and the Banner, Popup and Center getters throw
 * InvalidOperationException while ResPath is null. Each getter builds its resource object on first
 * use and returns that same instance afterwards. Each object builds its paths once in its
 * constructor from ResPath and the lite-mode flag, so calling Init again later does not change
 * objects already built. SharedResPath is also built on first access and creates its folder if it
 * does not exist.
 */
using System;
using System.IO;
using Tizen.Applications;
using Tizen.System;

namespace Com.Quavilor.TV.NotificationApp
{
    public sealed class Resource
    {
        private static BannerResource banner;
        private static CenterResource center;
        private static PopupResource popup;
        private static string imagePath;

        /// <summary>
        /// The private constructor keeps callers on the static members.
        /// </summary>
        private Resource()
        {
        }

        /// <summary>
        /// Get ResPath().
        /// Get Prepender of the resource file.
        /// </summary>
        public static string ResPath { get; private set; } = null;

        public static string SharedResPath
        {
            get
            {
                // Computed once; later calls return the cached path without checking the folder
                // again.
                if (null == sharedResPath)
                {
                    sharedResPath = PlatformConfig.GetEnv("TZ_USER_SHARE") + "/.notification";
                    NotiLogger.Info("shared dir:" + sharedResPath);

                    // Creating the folder here means callers can write into the returned path
                    // right away.
                    if (!Directory.Exists(sharedResPath))
                    {
                        Directory.CreateDirectory(sharedResPath);
                        NotiLogger.Info("created shared dir");
                    }
                }
                return sharedResPath;
            }
        }

        private static string sharedResPath;
        public static BannerResource Banner
        {
            get
            {
                // Built lazily because its paths need ResPath, which is only known after Init.
                if (Resource.banner == null)
                {
                    if (Resource.ResPath == null)
                    {
                        throw new InvalidOperationException("initialize first");
                    }
                    Resource.banner = new BannerResource();
                }

                return Resource.banner;
            }
        }

        public static PopupResource Popup
        {
            get
            {
                // Same lazy pattern as Banner: fails until Init has set ResPath, then caches one
                // instance.
                if (Resource.popup == null)
                {
                    if (Resource.ResPath == null)
                    {
                        throw new InvalidOperationException("initialize first");
                    }
                    Resource.popup = new PopupResource();
                }

                return Resource.popup;
            }
        }

        public static CenterResource Center
        {
            get
            {
                // Same lazy pattern as Banner: fails until Init has set ResPath, then caches one
                // instance.
                if (Resource.center == null)
                {
                    if (Resource.ResPath == null)
                    {
                        throw new InvalidOperationException("initialize first");
                    }
                    Resource.center = new CenterResource();
                }

                return Resource.center;
            }
        }

        public string ImagePath => Resource.imagePath;

        /// <summary>
        /// Initialize the resource path
        /// </summary>
        public static void Init()
        {
            // ResPath comes from the running application's directory info, so Init cannot work
            // before the application object exists.
            if (Application.Current == null)
            {
                throw new InvalidOperationException("Tizen.Applications.Application.Current is null");
            }

            ResPath = Application.Current.DirectoryInfo.Resource;
            // Image paths end with a slash so file names can be appended directly.
            Resource.imagePath = ResPath + "/image/";
        }
        /// <summary>
        /// Resource class for Noti-banner 
        /// </summary>
        public class BannerResource
        {
            public BannerResource()
            {
                // Lite mode swaps only the banner background and divider line for assets under a
                // separate folder; the other banner paths are the same in both modes.
                if (SystemConfig.IsLiteMode)
                {
                    BgBanner = Resource.ResPath + "lite/sn_popup_bg_thumb_9patch.png";
                    BgDivLine = Resource.ResPath + "/lite/sn_devide_line01.png";
                }
                else
                {
                    BgBanner = Resource.ResPath + "bg/sn_popup_bg_thumb_9patch.png";
                    BgDivLine = Resource.ResPath + "sn_devide_line01.png";
                }
                BgViewAllButton = Resource.ResPath + "bg/sn_viewall_nor.png";
                BgIconCircle = Resource.ResPath + "bg/bg_icon_reminder.png";
                IconDefault = Resource.ResPath + "default_icon.png";
                BgViewAllButtonFocused = Resource.ResPath + "r_highlight_bg_focus_9patch.png";
                BgViewAllButtonHighContrast = Resource.ResPath + "c_basic_button_highcontrast_bg_normal_9patch.png";
                // With no thumbnail of its own a rich banner falls back to the banner background
                // image.
                DefaultRichThumbnail = BgBanner;
            }

            public string BgBanner { get; }

            public string BgViewAllButton { get; }
            public string BgViewAllButtonFocused { get; }
            public string BgViewAllButtonHighContrast { get; }

            public string BgIconCircle { get; }

            public string BgDivLine { get; }

            /// <summary>
            /// Unlike the other paths these two have setters and can be replaced after
            /// construction.
            /// </summary>
            public string IconDefault { get; set; }
            public string DefaultRichThumbnail { get; set; }
        }
        /// <summary>
        /// Resource class for Noti-popup 
        /// </summary>
        public class PopupResource
        {
            public PopupResource()
            {
                IconSoundOn = Resource.ResPath + "sn_setting_radio_on.png";
                IconSoundOff = Resource.ResPath + "sn_setting_radio_off.png";
                BgSoundArea = Resource.ResPath + "r_highlight_bg_focus_9patch.png";
                IconAccount = Resource.ResPath + "sn_setting_ic_account.png";
            }
            public string IconSoundOn { get; }
            public string IconSoundOff { get; }
            public string BgSoundArea { get; }
            public string IconAccount { get; }
        }

        /// <summary>
        /// Resource class for Noti-center 
        /// </summary>
        public class CenterResource
        {
            public CenterResource()
            {
                TitleShadow = Resource.ResPath + "sn_title_shadow.png";
                IconDeleteNormal = Resource.ResPath + "delete_icon_n.png";
                IconDeleteNormalHigh = Resource.ResPath + "delete_icon_n_w.png";
                IconDeleteFocused = Resource.ResPath + "delete_icon_f.png";
                IconSettingNormal = Resource.ResPath + "setting_icon_n.png";
                IconSettingNormalHigh = Resource.ResPath + "setting_icon_n_w.png";
                IconSettingFocused = Resource.ResPath + "setting_icon_f.png";
                // The lite-mode flag is read once when this object is built, just as in the banner
                // resources.
                TitleLine = SystemConfig.IsLiteMode ?
                    Resource.ResPath + "lite/sn_title_line01.png" : Resource.ResPath + "sn_title_line01.png";
                BadgeNormal = Resource.ResPath + "sn_list_title_badge.png";
                BadgeUpdated = Resource.ResPath + "sn_list_title_badge_updated.png";
            }

            public string TitleShadow { get; }

            public string IconDeleteNormal { get; }

            public string IconDeleteNormalHigh { get; }

            public string IconDeleteFocused { get; }

            public string IconSettingNormal { get; }

            public string IconSettingNormalHigh { get; }

            public string IconSettingFocused { get; }

            public string TitleLine { get; }

            public string BadgeNormal { get; }

            public string BadgeUpdated { get; }
        }
    }
}
