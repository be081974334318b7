namespace Tizen.Tv.App.FirstScreen.Common.Wrapper.Config
{
    /// <summary>
    /// Single entry point for all config reads and writes. Each key is routed by its numeric range
    /// to the common store, the system info store or the system settings store.
    /// </summary>
    public sealed partial class ConfigAdapter : IConfigTarget
    {
        /// <summary>
        /// Values are compared by range in ConfigType, so a new key must fall strictly between the
        /// Start and End markers of its group. A key placed on or outside a marker routes to
        /// Invalid and every call with it returns false.
        /// </summary>
        public enum EBoolKey
        {
            // common keys
            CommonKeyStart = 0,
            PartnerRelease = 1,
            Tts = 2,
            BrowserRecentUpdate = 3,
            ChannelSearchActivate = 4,
            MemoryLack = 5,
            BtSmartRcConnected = 6,
            AppsPanelSupport = 7,
            ModifyChannelInfo = 8,
            ValsalinVodRunning = 9,
            AutoInitializeDone = 10,
            CompAppsRunning = 11,
            CommonKeyEnd = 12,

            // system info keys
            SystemInfoKeyStart = 13,
            TtvSupport = 14,
            SpdifSupport = 15,
            OneConnectMiniSupport = 16,
            MultiTaskingSupport = 17,
            MbrSupport = 18,
            HotPlugAutoDetectSupport = 19,
            HdrSupport = 20,
            FrameTv = 21,
            AmbientScreenSupport = 22,
            CxCoreIrBlasting = 23,
            BtProfileBtSmartRc = 24,
            SeniorModeSupport = 25,
            B2bOptionSupport = 26,
            HotelDataReset = 27,
            HotelMenuDisplay = 28,
            AppsDownloadable = 29,
            UsbEnable = 30,
            IrBlasterSupport = 31,
            FnSupportOpticalOutEumsLocale = 32,  // no store entry: the tree names no key for it, so it reads as unset (false)
            SystemInfoKeyEnd = 33,
        };

        /// <summary>
        /// Int keys have three ranges. Values 115 to 117 go to SettingConfig, which is the only store
        /// that reads system settings.
        /// </summary>
        public enum EIntKey
        {
            // comon keys
            CommonKeyStart = 0,
            FirstScreenState = 1,
            OcmState = 2,
            Hdmi4 = 3,
            Hdmi3 = 4,
            Hdmi2 = 5,
            Hdmi1 = 6,
            ScheduleManagerState = 7,
            SleepTimerSaveTime = 8,
            SmsrcStatus = 9,
            SmStatus = 10,
            HotplugStatus = 11,
            FsWindowId = 12,
            ExtSpkHandShaking = 13,
            CoreAppStatus = 14,
            CurrentSbtLanguage = 15,
            CurrentAudioLanguage = 16,
            BrowserState = 17,
            MultiRoomId = 18,
            MultiRoomChange = 19,
            Country = 20,
            AnalogCountry = 21,
            SsoActivate = 22,
            FirstScreenResetReady = 23,
            FirstScreenReset = 24,
            SdkEmulator = 25,
            NetflixAccShow = 26,
            NumOfVirtualService = 27,
            HighContrast = 28,
            FocusZoom = 29,
            UseMode = 30,
            SubtitleLanguage = 31,
            SubtitleMode = 32,
            SubtitleStatus = 33,
            SoundMirroring = 34,
            SmartHubAutoStart = 35,
            DefaultDisclaimerAgree = 36,
            PipSource = 37,
            PipOnOff = 38,
            Caption = 39,
            AppBooting = 40,
            MbrPnpSource = 41,
            RevisedListNum = 42,
            DisclaimerRevise = 43,
            WizardAutoDetectStart = 44,
            AppDrmInstaller = 45,
            CisBlock = 46,
            NeedSetupWizard = 47,
            WebAppChanged = 48,
            ValsalinVodRunning = 49,
            GuideShow = 50,
            NotiCount = 51,
            AmbientAppStatus = 52,
            SmartHubResetEvent = 53,
            Sso = 54,
            AngelConsole = 55,
            PmState = 56,
            DeletePrivateInfo = 57,
            CheckInStatus = 58,
            TvToMobile = 59,  // no store entry: the tree names no key for it, so it reads as unset (0)
            AppLayerInit = 60,
            UsbMounted = 61,
            ScreenSaverOn = 62,
            NoEnableAddToHome = 63,
            SupportAcceleratorMultiPage = 64,  // no store entry: the tree names no key for it, so it reads as unset (0)
            SetupTvSourceType = 65,  // no store entry: the tree names no key for it, so a set is refused and a read is unset (0); the set-up TV menu writes the source type
            Int_Connection_State = 66,  // no store entry: the tree names no key for it, so it reads as unset (0)
            CxmCmnInitDone = 67,  // no store entry: the tree names no key for it, so it reads as unset (0)
            SoundMode = 68,  // no store entry: the tree names no key for it, so it reads as unset (0)
            DontShowStartDemo = 69,  // no store entry: the tree names no key for it, so it reads as unset (0)
            HdmiArcCnSpeakerDetailInformationChanged = 70,  // no store entry: the tree names no key for it, so it reads as unset (0)
            DisplayStatus = 71,  // no store entry: the tree names no key for it, so it reads as unset (0)
            KeymenuSpeakerSelected = 72,  // no store entry: the tree names no key for it, so it reads as unset (0)
            SamPrsbtCaptionIndex = 73,  // no store entry: the tree names no key for it, so it reads as unset (0)
            SamPvdrDesignatedLanguageMode = 74,  // no store entry: the tree names no key for it, so it reads as unset (0)
            SamPvdrSbt = 75,  // no store entry: the tree names no key for it, so it reads as unset (0)
            SettingSessionJsonObjectSize = 76,  // no store entry: the tree names no key for it, so it reads as unset (0)
            SubtitleCaption = 77,  // no store entry: the tree names no key for it, so it reads as unset (0)
            UserSettingProductInitResetVideoContents = 78,  // no store entry: the tree names no key for it, so it reads as unset (0)
            UserSettingProductSelectedSubtitleLanguageIndex = 79,  // no store entry: the tree names no key for it, so it reads as unset (0)
            UserSettingSubtitleEnable = 80,  // no store entry: the tree names no key for it, so it reads as unset (0)
            LocalsetRetailMode = 81,  // no store entry: the tree names no key for it, so it reads as unset (0)
            MbrStatus = 82,  // no store entry: the tree names no key for it, so it reads as unset (0)
            MenuPosition = 83,  // no store entry: the tree names no key for it, so it reads as unset (0)
            NetworkSpeakerDevicelistSaveFlag = 84,  // no store entry: the tree names no key for it, so it reads as unset (0)
            NetworkSpeakerPlayerStatusChanged = 85,  // no store entry: the tree names no key for it, so it reads as unset (0)
            NetworkOnline = 86,  // no store entry: the tree names no key for it, so it reads as unset (0)
            PictureMode = 87,  // no store entry: the tree names no key for it, so it reads as unset (0)
            SeniorMode = 88,  // no store entry: the tree names no key for it, so it reads as unset (0)
            SisMenuSwitchStatus = 89,  // no store entry: the tree names no key for it, so it reads as unset (0)
            UnitSelection = 90,  // no store entry: the tree names no key for it, so it reads as unset (0)
            AvocSoundModeMusic = 91,  // no store entry: the tree names no key for it, so it reads as unset (0)
            EqualizerSet = 92,  // no store entry: the tree names no key for it, so it reads as unset (0)
            CommonKeyEnd = 93,

            // system info keys
            SystemInfoKeyStart = 94,
            InfoLinkServerType = 95,
            RegionKind = 96,
            NumberOfTuner = 97,
            NumberOfDtv = 98,
            NumberOfAtv = 99,
            EdenQuickSetting = 100,
            ErrorPopupOnOff = 101,
            PvrSupported = 102,
            PanelResolutionHeight = 103,
            RegionKindEnum = 104,
            VirtualChannelSupport = 105,
            DdrMemorySize = 106,
            NumberOfPreloading = 107,
            NumberOfDisplay = 108,
            PlatformSmartType = 109,
            FlashSize = 110,
            VoiceRecognitionSupported = 111,
            TvModelType = 112,
            GameMode = 113,
            SystemInfoKeyEnd = 114,

            // system setting key
            SystemSettingKeyStart = 115,
            CountrySetting = 116,
            SystemSettingKeyEnd = 117,
            VIS_SMARTMENU = 118,  // no store entry: the tree names no key for it, so it reads as unset (0)

            // system info keys

            // system setting key
        };

        /// <summary>
        /// String keys have no settings range, so only the common and system info stores can serve
        /// them.
        /// </summary>
        public enum EStrKey
        {
            //CommonKeyStart
            CommonKeyStart = 0,
            YoutubeUrl = 1,
            MostRecentFg = 2,
            WizardMode = 3,
            ReceiverDevice = 4,
            BtDevice = 5,
            LastServiceAppBooting = 6,
            LastServiceAppResume = 7,
            LastService = 8,
            TvviewerStatus = 9,
            CurrentSource = 10,
            SourceType = 11,
            AtokenState = 12,
            MakeYourSmartHub = 13,
            AnalogCountry = 14,
            Hdmi4DetectState = 15,
            Hdmi3DetectState = 16,
            Hdmi2DetectState = 17,
            Hdmi1DetectState = 18,
            OnTvSupport = 19,
            MsoConfig = 20,
            SelectedMvpd = 21,
            LineupId = 22,
            IpControl = 23,
            MenuLanguage = 24,
            SleepTimerTime = 25,
            OnTimerTime = 26,
            PnpMsoName = 27,
            RevisedList = 28,
            HdmiEditState = 29,
            LauncherList = 30,
            LastUsedLiveTv = 31,
            ModelId = 32,
            InfoLinkVersion = 33,
            Duid = 34,
            CountryCode = 35,
            Atoken = 36,
            BrowserRecent = 37,
            AdMoniker = 38,
            DevelopeIp = 39,
            SupportAutoDetect = 40,
            DisclaimerAgree = 41,
            BtMessage = 42,
            AppInstall = 43,
            AppUnInstall = 44,
            FirstScreenType = 45,
            AppRecentChanged = 46,
            KindOfTVPlus = 47,
            MusicInfo = 48,
            SpeakerID = 49,
            CloneResult = 50,
            HdmiAutoDetection = 51,  // no store entry: the tree names no key for it, so it reads as unset ("")
            ThirdPartyInternetPreviousId = 52,
            LogLaunch = 53,
            MountPathName = 54,
            WizardDone = 55,
            SetupTvBrandName = 56,  // no store entry: the tree names no key for it, so a set is refused and a read is unset (""); the set-up TV menu writes the brand name
            HomeGuideLastInputForRecents = 57,
            PreviewServerAddr = 58,
            AdsSettingMenuDescriptionString = 59,  // no store entry: the tree names no key for it, so it reads as unset ("")
            VoiceSession_FirstScreen_Ads = 60,  // no store entry: the tree names no key for it, so it reads as unset ("")
            Str_Network_Gateway = 61,  // no store entry: the tree names no key for it, so it reads as unset ("")
            SysBtIssueType = 62,  // no store entry: the tree names no key for it, so it reads as unset ("")
            EarcCurSoundMode = 63,  // no store entry: the tree names no key for it, so it reads as unset ("")
            EarcCurSoundOutMode = 64,  // no store entry: the tree names no key for it, so it reads as unset ("")
            CommonKeyEnd = 65,

            // system info keys
            SystemInfoKeyStart = 66,
            LocalSet = 67,
            SwVersion = 68,
            SwVersionModel = 69,
            BuildString = 70,
            PluginPath = 71,
            SystemInfoKeyEnd = 72,
            UIPlusAppId = 73,  // no store entry: the tree names no key for it, so it reads as unset ("")
            UIPlusAppEntryPoint = 74,  // no store entry: the tree names no key for it, so it reads as unset ("")
            TUNER_IMAGE_PATH = 75,  // no store entry: the tree names no key for it, so it reads as unset ("")
            OSP_STR_BUILD_PARTNER = 76,  // no store entry: the tree names no key for it, so it reads as unset ("")
            CFG_S_APPS_RECENT_HISTORY = 77,  // no store entry: the tree names no key for it, so the hotel's clear of it is refused

            // system info keys
        };

        /// <summary>
        /// The states the hotplug detection of an external device reports through HotplugStatus.
        /// </summary>
        public enum EIntHotplugEvent
        {
            HOTPLUG_EVENT_NONE = 0,
            HOTPLUG_EVENT_INITIAL = 1,
            HOTPLUG_EVENT_DETECTING = 2,
            HOTPLUG_EVENT_DETECTING_SUCCESS = 3,
            HOTPLUG_EVENT_DETECTING_FAIL = 4,
        };

        private CommonConfig commonConfigAdaptee = null;
        private SettingConfig settingConfigAdaptee = null;
        private SystemConfig systemConfigAdaptee = null;

        /// <summary>
        /// The same lock object is handed to CommonConfig, so the adapter and the common store
        /// share one lock. Lock in C# is re-entrant, so nested locking on the same thread does not
        /// deadlock.
        /// </summary>
        private object autolock = null;

        /// <summary>
        /// Created eagerly when the type is first used. The public constructor still allows
        /// separate instances, and each one has its own lock and stores.
        /// </summary>
        private static readonly ConfigAdapter instance = new ConfigAdapter();

        /// <summary>
        /// The lock must exist before CommonConfig is built, because CommonConfig receives it.
        /// </summary>
        public ConfigAdapter()
        {
            autolock = new object();
            commonConfigAdaptee = new CommonConfig(autolock);
            settingConfigAdaptee = new SettingConfig();
            systemConfigAdaptee = new SystemConfig();
        }

        public static ConfigAdapter GetInstance()
        {
            return instance;
        }

        private enum EConfigType
        {
            Invalid,
            Common,
            SystemInfo,
            SystemSetting
        };

        /// <summary>
        /// Returns false with value set to false for keys outside both ranges, so callers must
        /// check the result rather than rely on the value.
        /// </summary>
        public bool GetConfigBool(EBoolKey key, out bool value)
        {
            lock (autolock) {
                switch (ConfigType(key)) {
                    case EConfigType.Common:
                        return commonConfigAdaptee.GetConfigBool(key, out value);
                    case EConfigType.SystemInfo:
                        return systemConfigAdaptee.GetConfigBool(key, out value);
                    default:
                        value = false;
                        return false;
                }
            }
        }

        /// <summary>
        /// Only common keys can be written. System info keys return false here even though Get
        /// succeeds for them.
        /// </summary>
        public bool SetConfigBool(EBoolKey key, bool value)
        {
            lock (autolock) {
                switch (ConfigType(key)) {
                    case EConfigType.Common:
                        return commonConfigAdaptee.SetConfigBool(key, value);
                    default:
                        return false;
                }
            }
        }

        /// <summary>
        /// Change listeners exist only for common keys. System info values cannot be watched
        /// through this call.
        /// </summary>
        public bool RegisterConfigBoolChanged(EBoolKey key, IConfigBoolListener handler)
        {
            lock (autolock) {
                switch (ConfigType(key)) {
                    case EConfigType.Common:
                        return commonConfigAdaptee.RegisterConfigBoolChanged(key, handler);
                    default:
                        return false;
                }
            }
        }

        public bool UnregisterConfigBoolChanged(EBoolKey key, IConfigBoolListener handler)
        {
            lock (autolock) {
                switch (ConfigType(key)) {
                    case EConfigType.Common:
                        return commonConfigAdaptee.UnregisterConfigBoolChanged(key, handler);
                    default:
                        return false;
                }
            }
        }

        /// <summary>
        /// This is the only getter that reaches all three stores. An unrouted key yields 0 and
        /// false.
        /// </summary>
        public bool GetConfigInt(EIntKey key, out int value)
        {
            lock (autolock) {
                switch (ConfigType(key)) {
                    case EConfigType.Common:
                        return commonConfigAdaptee.GetConfigInt(key, out value);
                    case EConfigType.SystemInfo:
                        return systemConfigAdaptee.GetConfigInt(key, out value);
                    case EConfigType.SystemSetting:
                        return settingConfigAdaptee.GetConfigInt(key, out value);
                    default:
                        value = 0;
                        return false;
                }
            }
        }

        /// <summary>
        /// Settings and system info int keys are read-only here.
        /// </summary>
        public bool SetConfigInt(EIntKey key, int value)
        {
            lock (autolock) {
                switch (ConfigType(key)) {
                    case EConfigType.Common:
                        return commonConfigAdaptee.SetConfigInt(key, value);
                    default:
                        return false;
                }
            }
        }

        public bool RegisterConfigIntChanged(EIntKey key, IConfigIntListener handler)
        {
            lock (autolock) {
                switch (ConfigType(key)) {
                    case EConfigType.Common:
                        return commonConfigAdaptee.RegisterConfigIntChanged(key, handler);
                    default:
                        return false;
                }
            }
        }

        public bool UnregisterConfigIntChanged(EIntKey key, IConfigIntListener handler)
        {
            lock (autolock) {
                switch (ConfigType(key)) {
                    case EConfigType.Common:
                        return commonConfigAdaptee.UnregisterConfigIntChanged(key, handler);
                    default:
                        return false;
                }
            }
        }

        /// <summary>
        /// An unrouted key yields an empty string rather than null, together with false.
        /// </summary>
        public bool GetConfigStr(EStrKey key, out string value)
        {
            lock (autolock) {
                switch (ConfigType(key)) {
                    case EConfigType.Common:
                        return commonConfigAdaptee.GetConfigStr(key, out value);
                    case EConfigType.SystemInfo:
                        return systemConfigAdaptee.GetConfigStr(key, out value);
                    default:
                        value = "";
                        return false;
                }
            }
        }

        /// <summary>
        /// Only common string keys are writable.
        /// </summary>
        public bool SetConfigStr(EStrKey key, string value)
        {
            lock (autolock) {
                switch (ConfigType(key)) {
                    case EConfigType.Common:
                        return commonConfigAdaptee.SetConfigStr(key, value);
                    default:
                        return false;
                }
            }
        }
        public bool RegisterConfigStrChanged(EStrKey key, IConfigStrListener handler)
        {
            lock (autolock) {
                switch (ConfigType(key)) {
                    case EConfigType.Common:
                        return commonConfigAdaptee.RegisterConfigStrChanged(key, handler);
                    default:
                        return false;
                }
            }
        }
        public bool UnregisterConfigStrChanged(EStrKey key, IConfigStrListener handler)
        {
            lock (autolock) {
                switch (ConfigType(key)) {
                    case EConfigType.Common:
                        return commonConfigAdaptee.UnregisterConfigStrChanged(key, handler);
                    default:
                        return false;
                }
            }
        }
        /// <summary>
        /// The bounds are exclusive. With CommonKeyEnd = 11, a key of 11 is not Common, and a key
        /// of 12 (SystemInfoKeyStart) is not SystemInfo.
        /// </summary>
        private EConfigType ConfigType(EBoolKey key)
        {
            lock (autolock) {
                if (key > EBoolKey.CommonKeyStart && key < EBoolKey.CommonKeyEnd) {
                    return EConfigType.Common;
                } else if (key > EBoolKey.SystemInfoKeyStart && key < EBoolKey.SystemInfoKeyEnd) {
                    return EConfigType.SystemInfo;
                }

                return EConfigType.Invalid;
            }
        }

        /// <summary>
        /// The three int ranges do not overlap, so the order of these checks does not change the
        /// result.
        /// </summary>
        private EConfigType ConfigType(EIntKey key)
        {
            lock (autolock) {
                if (key > EIntKey.CommonKeyStart && key < EIntKey.CommonKeyEnd) {
                    return EConfigType.Common;
                } else if (key > EIntKey.SystemInfoKeyStart && key < EIntKey.SystemInfoKeyEnd) {
                    return EConfigType.SystemInfo;
                } else if (key > EIntKey.SystemSettingKeyStart && key < EIntKey.SystemSettingKeyEnd) {
                    return EConfigType.SystemSetting;
                }

                return EConfigType.Invalid;
            }
        }

        /// <summary>
        /// Routes purely by numeric value, so an undefined value cast into the enum can still route
        /// to a store if it lands inside a range.
        /// </summary>
        private EConfigType ConfigType(EStrKey key)
        {
            lock (autolock) {
                if (key > EStrKey.CommonKeyStart && key < EStrKey.CommonKeyEnd) {
                    return EConfigType.Common;
                } else if (key > EStrKey.SystemInfoKeyStart && key < EStrKey.SystemInfoKeyEnd) {
                    return EConfigType.SystemInfo;
                }

                return EConfigType.Invalid;
            }
        }
    };
}
