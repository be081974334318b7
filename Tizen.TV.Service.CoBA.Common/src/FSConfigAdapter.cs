namespace Tizen.TV.Service.CoBA.Common
{
    /// <summary>
    /// Routes each typed key to one of three stores by the numeric range it falls in. Only the
    /// Common store can be written or watched, so every Set, Register and Unregister call for any
    /// other key returns false.
    /// </summary>
    public sealed class FSConfigAdapter : IConfigTarget
    {
        /// <summary>
        /// Built once when the type is first used. The constructor is still public, so extra
        /// instances can exist, each with its own set of stores.
        /// </summary>
        private static readonly FSConfigAdapter instance = new FSConfigAdapter();

        private CommonConfig commonConfigAdaptee = null;
        private SettingConfig settingConfigAdaptee = null;
        private SystemConfig systemConfigAdaptee = null;

        public static FSConfigAdapter GetInstance()
        {
            return instance;
        }

        public FSConfigAdapter()
        {
            // CommonConfig receives this adapter itself, so it can reach back into the adapter
            // while the constructor is still running.
            commonConfigAdaptee = new CommonConfig(this);
            settingConfigAdaptee = new SettingConfig();
            systemConfigAdaptee = new SystemConfig();
        }

        public bool GetConfigBool(BoolKey key, out bool value)
        {
            // A key outside every range, or one whose range has no store for bools, falls through
            // and returns false with value false.
            switch (GetConfigType(key))
            {
                case ConfigType.SystemInfo:
                    return systemConfigAdaptee.GetConfigBool(key, out value);
                case ConfigType.Common:
                    return commonConfigAdaptee.GetConfigBool(key, out value);
            }
            // The out parameter has to be assigned on every path, so unrouted keys report false
            // together with a default value.
            value = false;
            return false;
        }

        public bool SetConfigBool(BoolKey key, bool value)
        {
            // Writes are accepted only for Common keys. System info and system settings can only
            // be read here.
            if (GetConfigType(key) != ConfigType.Common) return false;

            return commonConfigAdaptee.SetConfigBool(key, value);
        }

        public bool RegisterConfigBoolChanged(BoolKey key, IConfigBoolListener handler)
        {
            if (GetConfigType(key) != ConfigType.Common) return false;

            return commonConfigAdaptee.RegisterConfigBoolChanged(key, handler);
        }

        public bool UnregisterConfigBoolChanged(BoolKey key, IConfigBoolListener handler)
        {
            if (GetConfigType(key) != ConfigType.Common) return false;

            return commonConfigAdaptee.UnregisterConfigBoolChanged(key, handler);
        }

        public bool GetConfigInt(IntKey key, out int value)
        {
            // Int keys are the only type with a third range, SystemSetting, which SettingConfig
            // reads.
            switch (GetConfigType(key))
            {
                case ConfigType.SystemSetting:
                    return settingConfigAdaptee.GetConfigInt(key, out value);
                case ConfigType.SystemInfo:
                    return systemConfigAdaptee.GetConfigInt(key, out value);
                case ConfigType.Common:
                    return commonConfigAdaptee.GetConfigInt(key, out value);
            }
            value = 0;
            return false;
        }

        public bool SetConfigInt(IntKey key, int value)
        {
            if (GetConfigType(key) != ConfigType.Common) return false;

            return commonConfigAdaptee.SetConfigInt(key, value);
        }

        public bool RegisterConfigIntChanged(IntKey key, IConfigIntListener handler)
        {
            if (GetConfigType(key) != ConfigType.Common) return false;

            return commonConfigAdaptee.RegisterConfigIntChanged(key, handler);
        }

        public bool UnregisterConfigIntChanged(IntKey key, IConfigIntListener handler)
        {
            if (GetConfigType(key) != ConfigType.Common) return false;

            return commonConfigAdaptee.UnregisterConfigIntChanged(key, handler);
        }

        public bool GetConfigStr(StrKey key, out string value)
        {
            switch (GetConfigType(key))
            {
                case ConfigType.SystemInfo:
                    return systemConfigAdaptee.GetConfigStr(key, out value);
                case ConfigType.Common:
                    return commonConfigAdaptee.GetConfigStr(key, out value);
            }
            // Unrouted string keys give an empty string, not null.
            value = "";
            return false;
        }

        public bool SetConfigStr(StrKey key, string value)
        {
            if (GetConfigType(key) != ConfigType.Common) return false;

            return commonConfigAdaptee.SetConfigStr(key, value);
        }

        public bool RegisterConfigStrChanged(StrKey key, IConfigStrListener handler)
        {
            if (GetConfigType(key) != ConfigType.Common) return false;

            return commonConfigAdaptee.RegisterConfigStrChanged(key, handler);
        }

        public bool UnregisterConfigStrChanged(StrKey key, IConfigStrListener handler)
        {
            if (GetConfigType(key) != ConfigType.Common) return false;

            return commonConfigAdaptee.UnregisterConfigStrChanged(key, handler);
        }

        /// <summary>
        /// The bounds are exclusive, so the marker values themselves, such as CommonKeyStart = 0 or
        /// CommonKeyEnd = 2000, are Invalid. For example, 1001 (AutoInitializeDone) is Common and
        /// 2001 (SystemInfoKeyStart) is Invalid.
        /// </summary>
        private ConfigType GetConfigType(BoolKey key)
        {
            if ((key > BoolKey.CommonKeyStart) && (key < BoolKey.CommonKeyEnd))
            {
                return ConfigType.Common;
            }
            else if ((key > BoolKey.SystemInfoKeyStart) && (key < BoolKey.SystemInfoKeyEnd))
            {
                return ConfigType.SystemInfo;
            }
            else
            {
                return ConfigType.Invalid;
            }
        }

        /// <summary>
        /// The three int ranges are 1..1999 Common, 2001..3999 SystemInfo and 4001..4002
        /// SystemSetting. A new key must be placed strictly between a Start and an End marker, or
        /// it will be treated as Invalid.
        /// </summary>
        private ConfigType GetConfigType(IntKey key)
        {
            if ((key > IntKey.CommonKeyStart) && (key < IntKey.CommonKeyEnd))
            {
                return ConfigType.Common;
            }
            else if ((key > IntKey.SystemInfoKeyStart) && (key < IntKey.SystemInfoKeyEnd))
            {
                return ConfigType.SystemInfo;
            }
            else if ((key > IntKey.SystemSettingKeyStart) && (key < IntKey.SystemSettingKeyEnd))
            {
                return ConfigType.SystemSetting;
            }
            else
            {
                return ConfigType.Invalid;
            }
        }


        private ConfigType GetConfigType(StrKey key)
        {
            if ((key > StrKey.CommonKeyStart) && (key < StrKey.CommonKeyEnd))
            {
                return ConfigType.Common;
            }
            else if ((key > StrKey.SystemInfoKeyStart) && (key < StrKey.SystemInfoKeyEnd))
            {
                return ConfigType.SystemInfo;
            }
            else
            {
                return ConfigType.Invalid;
            }
        }

        /// <summary>
        /// The string-key overloads skip range routing and always go to the Common store. They run
        /// under a lock on this adapter, while the enum-key overloads take no lock.
        /// </summary>
        public bool GetConfigBool(string key, out bool value)
        {
            // Locking on this shares the lock with any outside code that locks on the singleton,
            // so such a lock can block or be blocked by these calls.
            lock (this)
            {
                return commonConfigAdaptee.GetConfigBool(key, out value);
            }
        }
        
        public bool SetConfigBool(string key, bool value)
        {
            lock (this)
            {
                return commonConfigAdaptee.SetConfigBool(key, value);
            }
        }

        public bool RegisterConfigBoolChanged(string key, IAdditionalConfigBoolListener handler)
        {
            lock (this)
            {
                return commonConfigAdaptee.RegisterConfigBoolChanged(key, handler);
            }
        }
        
        public bool UnregisterConfigBoolChanged(string key, IAdditionalConfigBoolListener handler)
        {
            lock (this)
            {
                return commonConfigAdaptee.UnregisterConfigBoolChanged(key, handler);
            }
        }
        
        public bool GetConfigInt(string key, out int value)
        {
            lock (this)
            {
                return commonConfigAdaptee.GetConfigInt(key, out value);
            }
        }
        
        public bool SetConfigInt(string key, int value)
        {
            lock (this)
            {
                return commonConfigAdaptee.SetConfigInt(key, value);
            }
        }

        public bool RegisterConfigIntChanged(string key, IAdditionalConfigIntListener handler)
        {
            lock (this)
            {
                return commonConfigAdaptee.RegisterConfigIntChanged(key, handler);
            }
        }
        
        public bool UnregisterConfigIntChanged(string key, IAdditionalConfigIntListener handler)
        {
            lock (this)
            {
                return commonConfigAdaptee.UnregisterConfigIntChanged(key, handler);
            }
        }
        
        public bool GetConfigStr(string key, out string value)
        {
            lock (this)
            {
                return commonConfigAdaptee.GetConfigStr(key, out value);
            }
        }
        
        public bool SetConfigStr(string key, string value)
        {
            lock (this)
            {
                return commonConfigAdaptee.SetConfigStr(key, value);
            }
        }

        public bool RegisterConfigStrChanged(string key, IAdditionalConfigStrListener handler)
        {
            lock (this)
            {
                return commonConfigAdaptee.RegisterConfigStrChanged(key, handler);
            }
        }
        
        public bool UnregisterConfigStrChanged(string key, IAdditionalConfigStrListener handler)
        {
            lock (this)
            {
                return commonConfigAdaptee.UnregisterConfigStrChanged(key, handler);
            }
        }

        // BoolKey open to RC
        public enum BoolKey
        {
            //Only common
            CommonKeyStart = 0,

            // Common
            PartnerRelease,
            Tts,
            BrowserRecentUpdate,
            ChannelSearchActivate,
            MemoryLack,
            BtSmartRcConnected,
            AppsPanelSupport,
            ModifyChannelInfo,
            ValsalinVodRunning,
            AITechEnable,
            ChannelLock,
            RatingLock,

            /// <summary>
            /// The explicit jump to 1001 leaves a gap after RatingLock. The gap is still inside the
            /// Common range, so any key placed in it would be routed as Common.
            /// </summary>
            AutoInitializeDone = 1001,
            HotelFactoryMode,
            APP_MEMORY_PROFILING,
            CONFIG_IS_BOOT_FOR_CP,
            CONFIG_APPS_FOREGROUND_FLAG,
            IR_Blaster,
            KEY_CA_SSM_SUPPORT,
            hdmi_smart_control,
            TV_SUPPORT_NSFW,
            TV_SUPPORT_R18,

            /// <summary>
            /// The range markers above and below are never valid keys, because the range checks
            /// exclude them. Values from here up to SystemInfoKeyEnd are read-only hardware
            /// information.
            /// </summary>
            CommonKeyEnd = 2000,

            //Only SystemInfo
            SystemInfoKeyStart,

            // System Info 
            TtvSupport,
            SpdifSupport,
            OneConnectMiniSupport,
            MultiTaskingSupport,
            MbrSupport,
            HotPlugAutoDetectSupport,
            HdrSupport,
            FrameTv,
            AmbientScreenSupport,
            CxCoreIrBlasting,
            BtProfileBtSmartRc,
            /// <summary>
            /// Pinned to 2014, so the keys before it must keep their implicit values, ending at
            /// 2013, or two names would share one value.
            /// </summary>
            TheWallSupport = 2014,
            AutoMotionPlusSupport,
            CxCoreIrOneRemote,
            ColorSpaceSupport,
            AiTechSupport,
            
            B2bOptionSupport = 3001,
            HotelDataReset,
            HotelMenuDisplay,
            AppsDownloadable,
            UsbEnable,
            HotelAmbientEditable,
            
            HotelClockTimerType = 4001,
            HotelGenreTVOnOff,
            HotelSecurityModeHdmiEnable,
            HotelPictureMenuLock,

            SystemInfoKeyEnd = 5000
        }
        
        private enum ConfigType
        {
            Invalid = 0,

            Common,
            SystemInfo,
            SystemSetting,
        }
        
        // IntKey open to RC
        public enum IntKey
        {
            //Commmon
            CommonKeyStart = 0,
            // Common 
            FirstScreenState,
            OcmState,
            Hdmi4,
            Hdmi3,
            Hdmi2,
            Hdmi1,
            ScheduleManagerState,
            SleepTimerSaveTime,
            SmsrcStatus,
            SmStatus,
            HotplugStatus,
            FsWindowId,
            ExtSpkHandShaking,
            CoreAppStatus,
            CurrentSbtLanguage,
            CurrentAudioLanguage,
            BrowserState,
            MultiRoomId,
            MultiRoomChange,
            Country,
            AnalogCountry,
            SsoActivate,
            FirstScreenResetReady,
            FirstScreenReset,
            SdkEmulator,
            NetflixAccShow,
            NumOfVirtualService,
            HighContrast,
            FocusZoom,
            UseMode,
            SubtitleLanguage,
            SubtitleMode,
            SubtitleStatus,
            SoundMirroring,
            SmartHubAutoStart,
            DefaultDisclaimerAgree,
            PipSource,
            PipOnOff,
            Caption,
            AppBooting,
            MbrPnpSource,
            RevisedListNum,
            DisclaimerRevise,
            WizardAutoDetectStart,
            AppDrmInstaller,
            CisBlock,
            NeedSetupWizard,
            WebAppChanged,
            ValsalinVodRunning,
            GuideShow,
            NotiCount,
            /// <summary>
            /// Pinned to 53, which matches the implicit run before it: NotiCount comes out as 52.
            /// Adding or removing a key above shifts that run and breaks the match.
            /// </summary>
            SmartHubResetEvent = 53,
            Sso,
            SsoLoginStatus,
            AngelConsole,
            PmState,
            SubscalerStatus,
            LastInputKeyCode,
            GameClassifierEnable,
            MMCurrentPictureSize,
            RatingLockDvb,
            SupportAtmos,
            IotThingStatus,

            DeletePrivateInfo = 1001,
            CheckInStatus,
            AlarmMode,
            OntimerManual,
            OntimerId,
            ACT_AGREEMENT_UPDATE_CNT,
            APP_GROUPUI_TIZEN_VERSION,
            CONFIG_USER_AGREE_FOR_CP,
            CONFIG_VPP_MAX_RES_HPIXEL,
            DISCLAIMER_REVIEW_NOTI_INT,
            HIDDEN_FW_DOWNLOAD_ON,
            INT_CA_HEAD_SUPPORT,
            MSOCONFIG,
            SMART_LAUNCHER_AGREEMENT,
            TVSERVICE_IS_CHANNEL_SEARCH_RUNNING,
            TV_to_Mobile,
            USB_DEVICE,
            UninstallVisible,
            VALSALIN_SUPPORT,
            PARENTAL_CONTROL_VERSION,
            RATING_AGE,
            COLOR_THEME,
            WinesType,
            VIS_SMARTMENU,  // no store entry (as FirstScreen's): the tree names no key for it, so it reads as unset (0)
            SetupTvSourceType,  // the source the set-up TV menu is opened for (the source tiles write it)
            // CoBA's setting tiles' keys with no twin here (their entries are db/coba/<name>).
            AI_TECH_SUPPORT,
            CSFS_VISIBLE,
            GameModeAutoSwitching,
            HIDDEN_MODE,
            INT_ACCESSIBILITY_SUBTITLES_ITEM,
            INT_ACCESSIBILITY_SUBTITLES_SELECTED_INDEX,
            INT_SYSTEM_CORE_APP_IS_RUNNING,
            INT_SYSTEM_CORE_APP_SUBTITLE_CHANGED,
            KEY_MAX_PIP_NUM,
            KEY_NATIONAL_LANG,
            KEY_PANEL_RESOLUTION,
            KEY_java_folder_nav_region,
            MCHBASE_PIP_ACTIVATE,
            MCHEDEN_AUD_HPLINEOUT_SUBJACK_STATUS,
            MM_PLAYER_VIDEO_ID,
            MOTION_PLUS_RATE_MIN,
            MasterAudioValue,
            MultiRoomNumberOfSpeaker,
            NetWorkSpeakerAvailable,
            PICTURE_SIZE,
            PICTURE_SIZE_VIDEO,
            PIPSTATUS,
            PictureModeCommon_AiPicture,
            SECCFGIP_SVC_STORE_MODE,
            SYSTEM_MODESET,
            SelectHostSpeaker,
            SoundBtAudioConnectionState,
            TISCommonConfigAudioChanged,
            TISCommonConfigAudioUpdate,
            TISCommonConfigPsiaudiolanguageIndex,
            XmlGameClassifierEnable,

            CommonKeyEnd = 2000,

            //Only SystemInfo
            SystemInfoKeyStart,
            // System Info
            InfoLinkServerType,
            RegionKind,
            NumberOfTuner,
            NumberOfDtv,
            NumberOfAtv,
            EdenQuickSetting,
            ErrorPopupOnOff,
            PvrSupported,
            PanelResolutionHeight,
            RegionKindEnum,
            VirtualChannelSupport,
            DdrMemorySize,
            NumberOfPreloading,
            NumberOfDisplay,
            PlatformSmartType,
            FlashSize,
            VoiceRecognitionSupported,
            TvModelType,
            GameMode,

            DtvType = 2021,
            TizenYear,
            MrtHpLine,

            SystemInfoKeyEnd = 4000,
            /// <summary>
            /// The value is 4001 and SystemSettingKeyEnd is 4003, so CountrySetting, at 4002, is
            /// currently the only key that can route to SystemSetting.
            /// </summary>
            SystemSettingKeyStart,

            //SystemSetting
            CountrySetting,
            
            SystemSettingKeyEnd = 4003,
        }
        
        // StrKey open to RC
        public enum StrKey
        {
            //Commmon
            CommonKeyStart = 0,
            // Common
            // Type : String
            // Description : Url of Youtube url 
            // Ex) Use case:hotel youtube app show url String
            YoutubeUrl,

            // Type : String
            // Description : Most recently foreground's name
            MostRecentFg,

            // Type : WizardMode
            // Description : What's the mode of wizard now ? 
            WizardMode,

            // Type : String
            // Description : Last connected receiver device profile
            // Ex) Use case:Connection Manager
            ReceiverDevice,

            // Type : String
            // Description : Last connected Bluetooth Device
            // Ex) Use case:Bluetooth Manager
            BtDevice,

            // Type : String
            // Description : Last Used Serivce App's name when booting
            // Ex) Use case:Launcher
            LastServiceAppBooting,

            // Name of the last used service app
            LastServiceAppResume,

            // Name of the last used service app
            LastService,

            // Type : String
            // Description : Launch tvviewer as tvmode or pipmode
            TvviewerStatus,

            // Type : String
            // Description : tvCurrent Source
            CurrentSource,

            // Type:String
            // Description : Source Type: 00 TV 10 CD(External) 20 CD(Internal)
            SourceType,

            // Type : String
            // Description : Atoken information
            AtokenState,
            MakeYourSmartHub,

            // Type : StringU
            // Description : Analog autotuning country source
            AnalogCountry,

            // Type : String
            // Description : State of selecting Hdmi4
            Hdmi4DetectState,

            // Type : String
            // Description : State of selecting Hdmi3
            Hdmi3DetectState,

            // Type : String
            // Description : State of selecting Hdmi2
            Hdmi2DetectState,

            // Type : String
            // Description : State of selecting Hdmi1
            Hdmi1DetectState,

            // Type : String
            // Description : Support for ontv
            OnTvSupport,

            // Type : String
            // Description : MSO config file name
            MsoConfig,

            // Type : String
            // Description : is MSO of selected lineup
            SelectedMvpd,

            // Type : String
            // Description : Provider's MSO id of selected lineup
            LineupId,

            // Type : String
            // Description : Ip of IP Control
            IpControl,

            // Type : String
            // Description : Current smarthub version , apk or web
            SmarthubVersion,

            // Type : String
            // Description : Language of Menu i.e. English [ENG], English_HK [ENG_HK],...
            MenuLanguage,

            // Type WString to  string
            // Description : sleep timer time(hh:mm:ss)
            SleepTimerTime,

            // Type : String
            // Description : on timer time(hh:mm:ss)
            OnTimerTime,

            // Type : String
            // Description : Pnp msoName (MsoName of Provision XML File)
            PnpMsoName,

            // Type : String
            // Description : revisedList.txt data
            RevisedList,

            // Type : String
            // Description : state of changing hdmi source name in source app
            HdmiEditState,

            // Type : String
            // Description : service app list to distinguish (service app, none-service)
            LauncherList,

            // Type : String
            // Description : last used live tv
            LastUsedLiveTv,

            // Type WString to string, Description : Model ID which is used in URL
            ModelId,

            // Type : String
            // Description : whole string of version of application inforlink
            InfoLinkVersion,

            // Type : String
            // Description : Tv's DUID information
            Duid,

            // Type WString to string,  Description : Country Code preference
            CountryCode,

            // Type : String
            // Description : Token id or string for Netflix
            Atoken,

            // Type : String
            // Description : Browser recently url
            BrowserRecent,
            AdMoniker,

            // Type WString to string, Description : DNS server
            DevelopeIp,

            // Type WString to string, Description : Device for auto detection
            SupportAutoDetect,

            // Type : String, Description : payload,CMD,URL
            DisclaimerAgree,
            BtMessage,
            AppInstall,
            AppUnInstall,
            StartApk,
            FirstScreenType,
            AppRecentChanged,
            KindOfTVPlus,
            MusicInfo,
            SpeakerID,

            // Type : String, Description : TV Plus Caller
            TvPlusCaller,

            // Type : String, Description : tv plus wifi state
            FirstScreenStatus,

            FirstScreenShareList,

            // Type : String, Description : wallscreen ON/OFF status
            WallScreenState,

            // Type : String, Description : wallscreen ratio mode
            WallScreenSwitchMode,

            // Type : String, Description : wallscreen Dim status
            WallScreenDim,
            TizenApiPath,

            // Type : String, Description : Multimedia picture size list
            MMPictureSizeList,

            // Type : String, Description : Multimedia picture size control
            MMPictureSizeControl,

            // Type : String, Description : Multimedia current player([PLAYER] [IMAGE/VIDEO/MUSIC] [PLAY/PAUSE/STOP]) status
            MMPlayerStatus,
            EdenOnSelect,
            EdenOnFocus,
            PortlandStatus,
            BrowserDeletedRecentInfo,
            IotSigninInfo,
            /// <summary>
            /// Pinned to 1001, inside the Common range. 2001 and up are SystemInfo string keys,
            /// which are read-only.
            /// </summary>
            CloneResult = 1001,
            ThirdPartyInternetPreviousId,
            ACT_AGREEMENT_PP_LINK,
            ACT_FEATURE_AGREEMENT_STR,
            APPS_VERSION,
            APP_PRELOADING,
            BACKUP_WIZARD_MODE,
            CFG_STR_HTTPREQUEST_RES_STATE,
            COBA_SETUP_SKIPPED_STATUS,
            CONFIG_LOCALE_STR_KEY,
            FLAG_SELECTED_MULTI_LIVETV,
            HgeServiceResults,
            INIT_READONLY_RUNMODE,
            IPTV_BROWSER_APP_ID,
            MINICTRL_HDMI1,
            MINICTRL_HDMI2,
            MINICTRL_HDMI3,
            MINICTRL_HDMI4,
            MSO,
            PRO_SETTING,
            REMOTE_CONTROL,
            RUNMODE,
            SYS_REGION_FORMAT,
            TV_EDEN_CONTAINER_INFO,
            TV_EDEN_DIFFERENCE_RECOMMENDED,
            YOUTUBE_PREVIEW_META_PREFIX,
            csc_system_hdmi_autodetection,
            tvs_change_channel_mode_req_from_kds,
            AD3_TITLE,
            ADS_DEFAULT_TITLE_CATEGORY_LAUNCHER,
            RESOURCE_START_POPUP_ADS_BUTTON_NAME,
            HOMESCREEN_ACCELERATOR,
            WALL_STATE,
            WALL_STATE_REQUEST,
            ORDERED_CHANNELS,
            AppLaunchTagKey,
            ConfigImageFolderCh,
            TP_COUNTRY_CODE_CURRENT,
            SetupTvBrandName,  // the set-top box brand the set-up TV menu is opened for
            // CoBA's setting tiles' keys with no twin here (their entries are db/coba/<name>).
            BluetoothDeviceInformationString,
            CONTENTS_DATE0TIME,
            CONTENTS_DATE1TIME,
            DUDB_BT_DEVICE_STATE_TYPE,
            KEY_AUTOPOWEROFFSTATUS,
            PICTURE_SIZE_VIDEO_INFO,
            PICTURE_SIZE_VIDEO_PICTURESIZE,
            PICTURE_SIZE_VIDEO_STATUS,
            CommonKeyEnd = 2000,
            
            //Only SystemInfo
            SystemInfoKeyStart,
            // System Info
            // Type : String, Description : system_core_locale 
            LocalSet,
            // Type : String, Description : system_sw_version 
            SwVersion,
            // Type : String, Description : system_sw_version_model 
            SwVersionModel,
            // Type : String, Description : system_build_info_string 
            BuildString,
            // Type : String, Description : system_tizen_version
            TizenVersion,
            PluginPath,
            /// <summary>
            /// String keys have no SystemSetting range, so anything at or above 4000 is Invalid.
            /// </summary>
            SystemInfoKeyEnd = 4000,
        }
    }
}
