/*
 * Reads device settings from vconf keys and system info into static properties and keeps some of
 * them current through vconf change callbacks. Init must run first: it registers the
 * high-contrast, focus-zoom and language callbacks, samples the starting values, registers the
 * emergency-mode callback only on B2B products, maps the product type and then initializes
 * RotateManager with it. DeInit undoes those registrations and shuts RotateManager down. The
 * contrast and language callbacks refresh their cached flags and ask ViewManager to update every
 * view. The remaining properties query vconf or the device on each access, and
 * IsApplicationDisplayable combines them into the single gate checked before a view is shown.
 */
using System;
using System.IO;
using Tizen.Applications;
using Tizen.TV.Device.Terms;
using Tizen.TV.NUI;
using Tizen.TV.System;
using Tizen.TV.System.Manager;
using Tizen.TV.System.Wifi;
using Config = Tizen.TV.System.Config;

namespace Com.Quavilor.TV.NotificationApp
{
    public static class SystemConfig
    {
        /// <summary>
        /// Bounds the loop over wizardSteps in WizardMode; it matches the array's five entries, so
        /// a step appended to the array is only checked if this count grows with it.
        /// </summary>
        const int COUNT_WIZARD_STEP = 5;
        const string keyHighContrast = "db/menu/system/accessibility/highcontrast";
        const string keyFocuszoom = "db/menu/system/accessibility/focuszoom";
        const string keyMenuLanguage = "db/menu_widget/language";
        const string keyEmergencyMode = "memory/protocol/protocol_htv_osd_text";

        static readonly string[] wizardSteps = new string[] { "PNP_SETUP", "INITIAL_SETUP", "SMARTHUB_SETUP", "HOTPLUG_SETUP", "TERMS_SETUP" };

        #region Config StateChange Events
        /// <summary>
        /// The delegates live in static fields so that DeInit can hand IgnoreKeyChanged the same
        /// instances that Init passed to NotifyKeyChanged.
        /// </summary>
        static Vconf.VconfCallBack highContrastChangeCallback = OnHighConstrastChanged;
        static Vconf.VconfCallBack enlargeChangeCallback = OnEnlargeChanged;
        static Vconf.VconfCallBack languageCallback = OnLanguageChanged;
        /// <summary>
        /// Stays null unless Init finds a B2B product; DeInit uses the null to know that the
        /// emergency key was never registered.
        /// </summary>
        static Vconf.VconfCallBack emergencyModeChangedCallback;

        /// <summary>
        /// Subscriptions go straight to RotateManager.Current, so the handler list is held there
        /// and nothing is stored in this class.
        /// </summary>
        public static event EventHandler<RotationType> RotationChange
        {
            add
            {
                RotateManager.Current.ScreenRotate += value;
            }
            remove
            {
                RotateManager.Current.ScreenRotate -= value;
            }
        }
        #endregion

        #region Static SystemConfig
        public static void Init()
        {
            Vconf.NotifyKeyChanged(keyHighContrast, highContrastChangeCallback, IntPtr.Zero);
            Vconf.NotifyKeyChanged(keyFocuszoom, enlargeChangeCallback, IntPtr.Zero);
            Vconf.NotifyKeyChanged(keyMenuLanguage, languageCallback, IntPtr.Zero);

            // Only the file's existence is tested; its contents are never read.
            IsReleaseImage = File.Exists("/etc/release");
            IsRTL = SystemProperty.Instance.UIDirection == UIDirection.RTL;
            IsHighContrast = SystemProperty.Instance.HighContrast;
            IsEnlarge = SystemProperty.Instance.Enlarge;
            // Lite mode is set only when the prime-feature value is exactly 1; any other value,
            // including 0, leaves it off.
            IsLiteMode = (Tizen.TV.System.Config.system_info.GetInt(Tizen.TV.System.Config.SystemInfoKeye.CONFIG_KEY_PRODUCT_PRIME_FEATURE) == 1);
            // Only existence matters; the marker name is appended to the data directory path as it
            // stands.
            IsDebugInfoHiddenMode = File.Exists(Application.Current.DirectoryInfo.Data + "debug_message_off");
            IsB2BProduct = Config.system_info.GetBoolean(Config.SystemInfoKeye.SystemInfoKeyB2bOptionSupport);

            // The emergency key is watched only on B2B products, so on other products
            // IsEmergencyMessageBeingDisplaying stays false.
            if (IsB2BProduct)
            {
                emergencyModeChangedCallback = OnEmergencyStateChanged;
                Vconf.NotifyKeyChanged(keyEmergencyMode, emergencyModeChangedCallback, IntPtr.Zero);

                int value;
                // Seeds the flag with the current value; from here on OnEmergencyStateChanged
                // keeps it current.
                Vconf.GetInt(keyEmergencyMode, out value);
                IsEmergencyMessageBeingDisplaying = (value == 1);
                NotiLogger.Info("B2B true. IsEmergencyMessageBeingDisplaying ? " + IsEmergencyMessageBeingDisplaying.ToString());
            }

            // Raw codes map as 0 to TV, 4 to LFD (which also reads flip support) and 2 to BD. Any
            // other code leaves CurrentProductType at its default, TV, because TV is the enum's
            // zero value.
            switch (Config.system_info.GetInt(Config.SystemInfoKeye.SystemInfoKeyProductType))
            {
                case 0:
                    CurrentProductType = ProductType.TV;
                    break;
                case 4:
                    CurrentProductType = ProductType.LFD;
                    IsFlip = Config.system_info.GetBoolean(Config.SystemInfoKeye.CONFIG_KEY_PRODUCT_FLIP_SUPPORT);
                    break;
                case 2:
                    CurrentProductType = ProductType.BD;
                    break;
                default:
                    break;
            }

            // Must follow the switch because RotateManager is given the product type just chosen.
            RotateManager.Init(CurrentProductType);
        }

        public static void DeInit()
        {
            Vconf.IgnoreKeyChanged(keyHighContrast, highContrastChangeCallback);
            Vconf.IgnoreKeyChanged(keyFocuszoom, enlargeChangeCallback);
            Vconf.IgnoreKeyChanged(keyMenuLanguage, languageCallback);

            // The emergency callback is unregistered only when Init registered it, which the
            // non-null field shows.
            if (emergencyModeChangedCallback != null)
            {
                Vconf.IgnoreKeyChanged(keyEmergencyMode, emergencyModeChangedCallback);
                emergencyModeChangedCallback = null;
            }

            highContrastChangeCallback = null;
            enlargeChangeCallback = null;
            languageCallback = null;

            RotateManager.DeInit();
        }

        public static bool IsRTL { get; private set; }
        public static bool IsHighContrast { get; private set; }
        public static bool IsEnlarge { get; private set; }
        public static bool IsLiteMode { get; private set; }

        public static bool IsReleaseImage { get; private set; }
        public static bool IsB2BProduct { get; private set; }

        public static bool IsEmergencyMessageBeingDisplaying { get; private set; } = false;
        public static bool IsFlip { get; private set; } = false;
        public static bool IsDebugInfoHiddenMode { get; private set; }
        /// <summary>
        /// Reads the wizard key on every access. It returns true only when the value equals one of
        /// the five step names, so "OFF", an empty string or any other text gives false. The early
        /// "OFF" check returns the same result the loop would.
        /// </summary>
        public static bool WizardMode
        {
            get
            {
                string value = Vconf.GetString("memory/wizard/wizard_mode");
                if (value == "OFF")
                {
                    return false;
                }

                for (int step = 0; step < COUNT_WIZARD_STEP; ++step)
                {
                    if (value == wizardSteps[step])
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// Read fresh on each access, and only the out value is used, not GetBool's return code.
        /// </summary>
        public static bool IsChannelScanning
        {
            get
            {
                bool value;
                Vconf.GetBool("memory/channel-search/channel-search-activate", out value);

                return value;
            }
        }

        public static bool MonotolyMode
        {
            get
            {
                bool value;
                Vconf.GetBool("memory/menu/support/softwareupdate/is_swu_in_monopoly_mode", out value);

                return value;
            }
        }

        /// <summary>
        /// Ripping counts as active only when the status is exactly 1.
        /// </summary>
        public static bool IsCDRipping
        {
            get
            {
                int value;
                Vconf.GetInt("memory/cdda/cdripping/rippingstatus", out value);

                return (value == 1);
            }
        }

        /// <summary>
        /// Inverted meaning: a visualize value of 0 means notifications are switched off, and any
        /// other value lets them show.
        /// </summary>
        public static bool NotiVisualizeOffMode
        {
            get
            {
                int value;
                Vconf.GetInt("memory/global-notification/visualize", out value);

                return (value == 0);
            }
        }

        public static bool IsTTSON
        {
            get
            {
                bool value;
                Vconf.GetBool("db/setting/accessibility/tts", out value);

                return value;
            }
        }

        /// <summary>
        /// Only an art-app status of 1 can block. Even then the two listed caller ids are let
        /// through, so for example "org.tizen.btappui" gets false while any other caller gets true.
        /// </summary>
        public static bool IsArtAppRunning(string caller)
        {
            int data;
            Vconf.GetInt("memory/art-app/art_app_status", out data);

            if (data == 1)
            {
                if (caller == "org.tizen.register-device-ux" ||
                    caller == "org.tizen.btappui")
                {
                    return false;
                }
                return true;
            }

            return false;
        }

        /// <summary>
        /// Checks run in a fixed order, and the first one that fails logs its reason and returns
        /// false. With a null callerid, as ViewManager.Add passes, the two caller-based checks are
        /// skipped, so the art-app and Frame TV rules only apply when a caller id is given.
        /// </summary>
        public static bool IsApplicationDisplayable(string callerid = null)
        {
            if (WizardMode)
            {
                NotiLogger.Info("Application can't be displayed. WizardMode is true");
                return false;
            }

            if (IsChannelScanning)
            {
                NotiLogger.Info("Application can't be displayed. IsChannelScanning is true");
                return false;
            }

            if (MonotolyMode)
            {
                NotiLogger.Info("Application can't be displayed. MonotolyMode is true");
                return false;
            }

            if (IsCDRipping)
            {
                NotiLogger.Info("Application can't be displayed. IsCDRipping is true");
                return false;
            }

            if (NotiVisualizeOffMode)
            {
                NotiLogger.Info("Application can't be displayed. NotiVisualizeOffMode is true");
                return false;
            }

            if (callerid != null && IsArtAppRunning(callerid))
            {
                NotiLogger.Info("Application can't be displayed. IsArtAppRunning is true");
                return false;
            }

            // IsArtModeInFrameTV queries the device and logs on every evaluation, which happens
            // here only when a callerid is present.
            if (callerid != null && IsArtModeInFrameTV && !IsDisplayableNotificationInFrameTV(callerid))
            {
                NotiLogger.Info("Application can't be displayed. " + callerid + " can't be displayed in frameTV mode");
                return false;
            }

            // Uses the cached emergency flag rather than reading vconf again.
            if (IsB2BProduct && IsEmergencyMessageBeingDisplaying)
            {
                NotiLogger.Info("EmergencyMessage");
                return false;
            }

            NotiLogger.Info("OK");
            return true;
        }
        #endregion

        #region CES Display
        public static bool IsCESSet
        {
            get
            {
                return Config.system_info.GetBoolean(Config.SystemInfoKeye.CONFIG_KEY_CES_SDR_HDR_AUTO_TONE_MAPPING);
            }
        }

        public static bool IsExibitionMode
        {
            get
            {
                return Config.system_info.GetBoolean(Config.SystemInfoKeye.SystemInfoKeyExhibitionMode);
            }
        }
        #endregion

        #region Frame TV
        /// <summary>
        /// Bit flags matched against the raw ambient type from Deviced; only the FRAME_TV bit is
        /// tested. For example a raw value of 5 (SCREEN and FRAME_TV) counts as Frame TV.
        /// </summary>
        [Flags]
        enum AmbientType
        {
            AMBIENT_TYPE_UNDEFINED = (0 << 0),
            AMBIENT_TYPE_SCREEN = (1 << 0),
            AMBIENT_TYPE_LPM_DEFAULT = (1 << 1),
            AMBIENT_TYPE_FRAME_TV = (1 << 2),
            AMBIENT_TYPE_ALL = 0x7FFFffff,
        }

        /// <summary>
        /// Allow list of three app ids that may show notifications in Frame TV art mode; every
        /// other id is denied. Both outcomes are logged at error level.
        /// </summary>
        public static bool IsDisplayableNotificationInFrameTV(string appid)
        {
            switch (appid)
            {
                case "org.tizen.register-device-ux":
                case "org.tizen.btappui":
                case "org.tizen.easysetup-daemon":
                    {
                        NotiLogger.Error(appid + " allow");
                        return true;
                    }
                default:
                    {
                        NotiLogger.Error(appid + "denied");
                        return false;
                    }
            }
        }

        /// <summary>
        /// True only when ambient mode is On and the ambient type carries the FRAME_TV bit; either
        /// condition alone gives false.
        /// </summary>
        public static bool IsArtModeInFrameTV
        {
            get
            {
                if (Deviced.GetAmbientMode() == AmbientMode.On)
                {
                    var type = (AmbientType)Deviced.GetAmbientType();
                    if (type.HasFlag(AmbientType.AMBIENT_TYPE_FRAME_TV))
                    {
                        NotiLogger.Error("true");
                        return true;
                    }
                }

                NotiLogger.Error("false");
                return false;
            }
        }
        #endregion

        /// <summary>
        /// Read through to RotateManager each time, so no value is cached here.
        /// </summary>
        public static RotationType CurrentRotationType => RotateManager.Current.CurrentRotationType;

        /// <summary>
        /// Enum values differ from the raw system-info codes: LFD is 1 here while its raw product
        /// code is 4.
        /// </summary>
        public enum ProductType
        {
            TV = 0,
            LFD = 1,
            BD = 2
        }
        public static ProductType CurrentProductType { get; private set; }

        #region Callbacks
        /// <summary>
        /// Refreshes only the flag; unlike the contrast and language callbacks, it does not ask the
        /// views to update.
        /// </summary>
        static void OnEnlargeChanged(IntPtr node, IntPtr userData)
        {
            IsEnlarge = SystemProperty.Instance.Enlarge;
            NotiLogger.Info("IsEnlarge changed : " + IsEnlarge.ToString());
        }

        static void OnHighConstrastChanged(IntPtr node, IntPtr userData)
        {
            IsHighContrast = SystemProperty.Instance.HighContrast;
            NotiLogger.Info("IsHighContrast changed : " + IsHighContrast.ToString());
            ViewManager.Instance.UpdateAll();
        }

        /// <summary>
        /// Only the text direction is recomputed from the new language, and then every view is
        /// updated.
        /// </summary>
        static void OnLanguageChanged(IntPtr node, IntPtr userData)
        {
            IsRTL = SystemProperty.Instance.UIDirection == UIDirection.RTL;
            ViewManager.Instance.UpdateAll();
        }
        /// <summary>
        /// The flag changes only when the read succeeds; on an error it keeps its previous value.
        /// </summary>
        static void OnEmergencyStateChanged(IntPtr node, IntPtr userData)
        {
            int value;
            if (Vconf.GetInt(keyEmergencyMode, out value) == (int)Vconf.ErrorCode.NONE)
            {
                IsEmergencyMessageBeingDisplaying = (value == 1);
                NotiLogger.Info("IsEmergencyMessageBeingDisplaying ? " + IsEmergencyMessageBeingDisplaying.ToString());
            }
        }
        #endregion
    }
}
