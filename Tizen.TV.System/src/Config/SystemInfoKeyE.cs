/// <summary>
/// system info key.
/// </summary>
using System;
using System.Runtime.InteropServices;
namespace Tizen.TV.System.Config
{
    /// <summary>
    /// Values are fixed numbers that the platform matches key by key, so changing any of them sends
    /// queries to a different fact. Gaps in the numbering are deliberate and must not be filled by
    /// renumbering. The uint base lets every value up to 40062 and the trailing sentinel fit
    /// without sign issues.
    /// </summary>
    public enum SystemInfoKeye : uint      /**< system info key. */
    {
        /// <summary>
        /// Values 5, 6, 10 to 12 and others are skipped. A missing number is not a free slot to
        /// reuse without agreement on the platform side.
        /// </summary>
        SystemInfoKeyModel = 0,     /**< Model of system. */
        SystemInfoKeyTizenVersion = 1,      /**< Tizen Version of system. */
        SystemInfoKeyPlatformName = 2,      /**< Platform of system. */
        SystemInfoKeyTizenVersionName = 3,      /**< Tizen Version of system. */
        SystemInfoKeyManufacturer = 4,      /**< Device Manufacturer. */
        /// <summary>
        /// Values 7 to 9 are build metadata, and 5 and 6 are not assigned.
        /// </summary>
        SystemInfoKeyBuildString = 7,      /**< internal build string  */
        SystemInfoKeyBuildDate = 8,      /**< internal build date  */
        SystemInfoKeyBuildTime = 9,      /**< internal build time  */
        SystemInfoKeyUdPanelSupported = 13,		/**< UD(Ultra Definition) e.g Full HD, Ultra HD */
        SystemInfoKeyArcSupported = 14,		/**< audio return channel */
        SystemInfoKeyWifiDirectSupported = 16,		/**< wifi-direct support(for smart study & smart share) */
        SystemInfoKeyBluetoothSupported = 17,		/**< Bluetooth support */
        /// <summary>
        /// A value of 0 from this key means there is no built-in tuner, not that the query failed.
        /// </summary>
        SystemInfoKeyNumOfTuner = 18,		/**< 0 if there's no built-in tuner */
        SystemInfoKeyMultiRegionSupported = 25,		/**< multi/single-region support */
        SystemInfoKeyEmanualSupported = 27, 	/**< E-Manual support */
        SystemInfoKeyFreeViewHdSupported = 34,		/**< Freeview HD support */
        SystemInfoKeyMhegDvrSupported = 35, 		/**< Mheg 5 DVR support */
        SystemInfoKeyUpcSupported = 36, 		/**< UPC(Universal Payment Channel) support */
        SystemInfoKeyCameraModuleSupported = 39,	/**< Camera module support */
        /// <summary>
        /// The spelling of this name is part of the public API. Only the value 41 identifies the
        /// key.
        /// </summary>
        SystemInfoKeyStamrtHubHbbtvSupported = 41, 		/**< Smart hub, HBBTV support */
        SystemInfoKeyAnynetPlusSupported = 42, 		/**< Anynet+ support */
        SystemInfoKeySmartLedSupported = 56,		/**< smartLED support */
        SystemInfoKeyUartIrBlasterSupported = 58,		/**< Uart IR Blaster support */
        SystemInfoKeyKrCableQamSupported = 59,		/**< Korea Cable QAM support */
        SystemInfoKeyVoiceRecognitionSupported = 61,		/**< Voice recognition support */
        SystemInfoKeySmartLedDemoPosition = 63,		/**< smart led demo mode position */
        SystemInfoKeyPanelSize = 69,		/**< panel size (inch) */
        /// <summary>
        /// These keys return a number from another enumeration named in the trailing comment. That
        /// enumeration is not defined in this namespace.
        /// </summary>
        SystemInfoKeyNetworkType = 72,		/**< enum NETWORK_TYPE_T */
        SystemInfoKeyPanelType = 73,		/**< enum PANEL_TYPE_T */
        SystemInfoKeyPanelTypeString = 74,		/**< panel type string e.g) "FHD" or "UHD"*/
        SystemInfoKeyDefaultColorSystem = 75,		/**< enum COLOR_SYSTEM_T */
        SystemInfoKeyProductType = 77,		/**< enum PRODUCT_TYPE_T */
        SystemInfoKeyMicroDimmingType = 78,		/**< enum MICRO_DIMMING_TYPE_T */
        SystemInfoKey3dEffectMode = 80,		/**< enum _3D_EFFECT_MODE_T */
        SystemInfoKeyEpgRamSize = 81,		/**< EPG memory size (default = 0) */
        /// <summary>
        /// A value of 0 means the panel has no micro dimming.
        /// </summary>
        SystemInfoKeyMicroDimmingBlockSize = 84, 		/**< 0 if no micro dimming */
        SystemInfoKeyPipSourceSupported = 86,		/**< Pip source support */
        SystemInfoKeyHdmiOutputSupported = 87,		/**< VX1 Hdmi Output support */
        SystemInfoKeyWirelessNetworkSupported = 88,		/**< VX1 Wireless Network Support */
        SystemInfoKeyLocalSet = 90,		/* RODP support */
        SystemInfoKeyChipset = 91,		/* China Chipset */
        SystemInfoKeyAutoStandSupported = 104,		/**< Auto Stand support */
        SystemInfoKeyHotelInteractiveSupported = 106,		/**< Hotel Interactive Support */
        SystemInfoKey10pWhiteBalanceSupported = 108,		/**< 10p white balance support */
        SystemInfoKeyWifiRegion = 109,		/**< Wifi Region */
        SystemInfoKeyNumOfDtv = 110,		/**< Number of Dtv Input source */
        SystemInfoKeyNumOfAv = 111,		/**< Number of AV Input source */
        SystemInfoKeyNumOfAtv = 112,		/**< Number of ATV Input source */
        SystemInfoKeyNumOfRvu = 121,		/**< Number of Rvu Input source */
        SystemInfoKeyNumOfHdmi = 122,		/**< Number of Hdmi Input source */
        SystemInfoKeyPvrSupported = 125,		/**< 1 if PVR is supported */
        /// <summary>
        /// Two values are documented for this key: 0 for operator and 1 for human.
        /// </summary>
        SystemInfoKeyInfoLinkServerType = 126,		/**< 0 : operator, 1 : human */
        SystemInfoKeyRegionKind = 127,		/**< Region Support */
        SystemInfoKeySwVersion = 128,		/**< Software Version of Build */
        SystemInfoKeyOsdResolutionWidth = 129,		/**< Screen Width */
        SystemInfoKeyOsdResolutionHeight = 130,		/**< Screen Height */
        SystemInfoKeyTunerType = 131,		/**< enum TUNER_TYPE_T */
        SystemInfoKeyVersionMicom = 133,		/**< Micom version */
        SystemInfoKeyVersionEmanual = 138,		/**< eManual version */
        SystemInfoKeyOpenSourceLicenseFiles = 157,
        SystemInfoKeyVchipSupported = 161,		/**< 0 : CHINA_NO_VCHIP */
        SystemInfoKeyAutostore = 174,		/* Autostore Support */
        SystemInfoKeyAnalogCleanViewSupported = 176,		/**< Picture quality DPTV model support (Analog Clean View) */
        SystemInfoKeyMotionPlusSupported = 183,		/**< True Motion Support */
        SystemInfoKeyLedClearMotionSupported = 185,		/**< Led clear motion support */
        SystemInfoKeySerialNumber = 187,		/**< Serial Number support */
        SystemInfoKeyRgbOnlyModeSupported = 191,		/**< RGBOnlyMode support */
        SystemInfoKeyColorSpaceSupported = 192,		/**< color space support */
        SystemInfoKeyColorSpaceModeSupported = 193,		/**< color space mode */
        SystemInfoKey3dSupport = 194,		/**< 3D support */
        SystemInfoKeySwVersionModel = 199,		/**< Software Version Model */
        SystemInfoKeyTargetLocation = 201,		/**< ODM Model Name */
        /// <summary>
        /// For a Full HD panel this key returns 1920 and the height key below returns 1080.
        /// </summary>
        SystemInfoKeyPanelResolutionWidth = 202,		/**< panelresolutionWidth (1920 for FHD) */
        SystemInfoKeyPanelResolutionHeight = 203,		/**< panelresolutionHeigth (1080 for FHD) */
        /// <summary>
        /// A 60 Hz panel reports 60.
        /// </summary>
        SystemInfoKeyPanelVfreq = 204,		/**< panel vfreq(60 for 60hz panel) */
        SystemInfoKeyPanelAspectRatio = 205,		/**< panel Aspect ratio (16:9 for FHD) */
        /// <summary>
        /// This key and the next one both report 1 when HDMI-FLT is not supported, so a nonzero
        /// value means the feature is absent.
        /// </summary>
        SystemInfoKeyHdmiFltCntSig = 206,		/**< 1 if HDMI-FLT is not supported */
        SystemInfoKeyHdmiFltCntLos = 207,		/**< 1 if HDMI-FLT is not supported */
        SystemInfoKeyVersionEpopApp = 209,		/**< EPOP Service App version */
        SystemInfoKeyEPopSupported = 212,		/**< EPop Support */
        SystemInfoKey3dMultiEsSupported = 213,		/**< Bdp 3D condition */
        SystemInfoKeyDefaultSoundSystem = 214,		/**< Sound system default value */
        SystemInfoKeyRatingSupported = 215,		/**< EU ultrahd support */
        SystemInfoKeyVersionWifi = 216,		/**< Wifi version */
        SystemInfoKeySatelliteMask = 220,		/**< satellite Mask */
        SystemInfoKeyInstantOnSupported = 226,		/**< instant on support */
        SystemInfoKeyLanguageList = 227,		/**< language list */
        /// <summary>
        /// The spelling of this name is part of the public API. Only the value 231 identifies the
        /// key.
        /// </summary>
        SystemInfoKeyBroswerPreloading = 231,		/**< Browser preloading support */
        SystemInfoKeyAutoPowerOffDefaultOnSupported = 233,
        SystemInfoKeyChinaReadySupported = 234,
        SystemInfoKeyUsbCopyFormatSupported = 236,
        SystemInfoKeyNumOfPvrRecord = 238,		/**< Number of pvr record content */
        SystemInfoKeyCertOption = 240,		/**< LA-TIGO Cert Option */
        SystemInfoKeyNumOfCi = 241,		/**< Number of CI input source slot */
        SystemInfoKeyLongDistanceVoiceRecognisionSupported = 243,
        SystemInfoKeyGetJpMigrationBackupSourcePath = 247,
        SystemInfoKeyGetJpMigrationRestoreSourcePath = 248,
        /// <summary>
        /// Chip type values look like 2002 and 2003, while the year keys return calendar years such
        /// as 2012.
        /// </summary>
        SystemInfoKeyJackpackChipType = 251,		/**< 2002, 2003, ... */
        SystemInfoKeyJackpackYear = 252,		/**< 2012, 2013, ... */
        SystemInfoKeyTvChipType = 253,		/**< 2002, 2003, ... */
        SystemInfoKeyTvYear = 254,		/**< 2012, 2013, ... */
        SystemInfoKeyInternalSpeakerSupported = 255,		/**< internal speaker support */
        SystemInfoKeyStoreDemoMovieBuiltInSupported = 256,		/**< Stroe Demo Movie support use built-in content */
        SystemInfoKeyHdmiBlackLevelAutoSupported = 257,		/**< HDMI black level auto */
        SystemInfoKeyAutomotionplusClearBlurSupported = 258,		/**< Automotion + Clear Blur Mented override */
        SystemInfoKeyShopLogoSupported = 266,		/**< Shop Logo support */
        SystemInfoKeyAudioUiSupported = 275,		/**< Audio Ui Supported */
        SystemInfoKeyCanalReadyTntBinPath = 279,		/**< Canalready Tnt bin path */
        SystemInfoKeyCheckSkipLocalset = 280,		/* RODP support */
        SystemInfoKeyCheckWifiVendor = 281,		/**< Wifi Vendor */
        SystemInfoKeyLocalSetEnum = 284,		/**< RODP enuym support */
        SystemInfoKeyRegionKindEnum = 285,		/**< Region enum support */
        SystemInfoKeyMultitaskingSupport = 286,		/**< Multitasking support  */
        SystemInfoKeyPreloadingSupport = 287,		/**< Preloading Support */
        SystemInfoKeyProductCodeSw = 291,		/** < product code for sw upgrade */
        SystemInfoKeyProductCodeBom = 292,		/**< product code for BOM */
        SystemInfoKeyAcmMultiChSupport = 295,		/**< ACM Multi_Ch Support */
        SystemInfoKeyPartitionFile = 301,		/**< Partition file support */
        SystemInfoKeyQrCodePath = 302,		/**< Register Qr path */
        SystemInfoKeyTtvSupported = 303,		/**< Training TV model support */
        SystemInfoKeyOntvSupported = 304,		/**< On TV model support */
        SystemInfoKeyShopmodeVideoUpdateSupported = 305,		/**< Mec shop mode video update support */
        SystemInfoKeyHotelTvSupported = 315,		/**< Hotel TV support */
        SystemInfoKeyUniqueTriplet = 316,		/* Setting for DVBT */
        SystemInfoKeyAirtelSupport = 317,		/* For Airtel video solution (Use system info KeyMBRSupport) */
        SystemInfoKeyEcoSensorSupport = 318,		/**< Support Eco sensor */
        SystemInfoKeyMlsSupport = 319,		/**< Support Media Loking System */
        SystemInfoKeyErrorPopupOnOff = 320,		/**< Support System Error Pop-up On/off settging */
        SystemInfoKeyMbrSupport = 322,		/* System info */
        SystemInfoKeyOneConnectSupported = 324,		/**< Support One Connect Box */
        SystemInfoKeyTunerShape = 325,		/**< Support Tuner Shape */
        /// <summary>
        /// This key reports the panel's original frequency because the input frequency can be
        /// changed at runtime on some models. Read this key instead of SystemInfoKeyPanelVfreq when
        /// the unaltered value is needed.
        /// </summary>
        SystemInfoKeyPanelDefaultVfreq = 326,		/**< Provide panel default frequency. In MX model, input frequency is changed by x32 resource. To setting original input frequency provide default frequency using system infomation. */
        SystemInfoKeyReligiousTvSupport = 327,      /**< Set Religiousmode and Offtimer on */
        SystemInfoKeyDefaultEcoSensor = 328,		/**< Provide default eco sensor on/off */
        SystemInfoKeyDdrMemorySize = 330,		/**< DDR Memory Size */
        SystemInfoKeyApCellularPort = 331,		/**< ApCellular Port (GPIO Port Number)  */
        SystemInfoKeySubmicomType = 332,		/**< Submicom type (mu~/mt~/mdb/new_mhd etc.) */
        SystemInfoKeyDtvType = 333,		/**< DTV Type */
        SystemInfoKeyOneConnectMiniSupported = 334,		/**< Support OneConnectMini */
        SystemInfoKeyBezelLightSupport = 335,		/* Capacitive touch key bezel light support */
        SystemInfoKeyVoiceGuideSupport = 336,		/**< Support VoiceGuide */
        SystemInfoKeyNetflixEsnType = 337,    /**<  Netflix ESN type */
        /// <summary>
        /// The result is 1080 or 720, depending on the encoding format.
        /// </summary>
        SystemInfoKeyEncodingResolution = 339,		/**<  1080 or 720 based on encoding format */
        SystemInfoKeyEpopSupport = 340,		/**<  Epop Support*/
        SystemInfoKeyChipsetSupEpop = 341,		/**<  ChipSet(Main SOC) used for Epop*/
        SystemInfoKeyTunerSupEpop = 342,		/**<  Tuner used for Epop */
        SystemInfoKeyCesOption = 343,		/**<  Ces Support*/
        SystemInfoKeyUltraCleanViewSupported = 345,     /**< Picture quality DPTV model support(Ultra Clean View) */
        SystemInfoKeyPanelSerialNumberSupport = 348,		/**< Panel Serial Number Support */
        SystemInfoKeyUpdateSupEmanual = 352,		/**< update eManual support for A-Series */
        /// <summary>
        /// This key and the next report the current resolution. They can differ from the fixed
        /// panel resolution at 202 and 203.
        /// </summary>
        SystemInfoKeyScreenHeight = 353,		/**< current Resolution Height */
        SystemInfoKeyScreenWidth = 354,		/**< current Resolution Width */
        SystemInfoKeyEnergyStarLogoSupported = 360,		/* Emergy star logo */
        SystemInfoKeyFhdEvkTvYear = 362,		/* Whether supports currnet year ueserdata DDR control */
        SystemInfoKeyHdmiUhdColorSupport = 364,
        SystemInfoKeyEpopWebid = 366,		/* Done webid for china epop */
        SystemInfoKeyTvCurrentYear = 367,		/**< What product year now */
        SystemInfoKeyHdmiUhdColorPortNumber = 369,		/**< HDMI UHDColor port number for UI setting */
        SystemInfoKeyPcDimmingSupport = 370,		/**< For computer monitor, PC mode Dimming */
        SystemInfoKeyPanoramaSupport = 374,		/* Panorama support */
        SystemInfoKeyEvkSwVersion = 378,		/**< EVK Software Version */
        SystemInfoKeyXServerRootWindowWidth = 380,		/**< Root window width */
        SystemInfoKeyXServerRootWindowHeight = 381,		/**< Root window height */
        SystemInfoKeyVirtualChannelSupport = 383,		/**< Virutal channel support */
        SystemInfoKeyCaptionBrightness = 384,		/**< CaptionBrightness */
        SystemInfoKeyPnpCountryList = 388,		/**< PNP Country list */
        SystemInfoKeyDigitalCountryList = 389,		/**< Digital Country list */
        SystemInfoKeyAnalogCountryList = 390,		/**< Analog Country list */
        SystemInfoKeyBtProfileBtSmartControl = 412,		/**< BT Smart Control Profile */
        SystemInfoKeyVersionCamera = 457,		/* Camera version */
        SystemInfoKeyVersionMic = 458,		/* Mic version */
        SystemInfoKeyIsSuhd = 459,		/* model is SUHD or not */
        SystemInfoKeyIsDiskcacheSupported = 462,  /* IsDiskcacheSupported */
        SystemInfoKeyAvHighlightSupported = 464,		/* AV highlight video support */
        SystemInfoKeyIndonesiaEwsSupport = 465,		/* Indonesia EWS Support */
        SystemInfoKeyAlwaysInstantOnSupport = 466,		/* AlwaysInstantOn */
        SystemInfoKeyHospitalityTvSupported = 467,		/* Hospitality TV*/
        SystemInfoKeyAppBootingSupport = 488,		/* App Booting */
        SystemInfoKeyPointerSupport = 493,		/* Pointer support */
        SystemInfoKeySupportCellularDongle = 494,		/* Cellular Dongle support */
        SystemInfoKeyVp9BitrateSize = 495,		/**< Vp9 Bitrate size */
        SystemInfoKeyVp9FramerateSize = 496,		/**< Vp9 frame rate size */
        SystemInfoKeyNumOfPreloading = 497,		/* Number of preloading app */
        SystemInfoKeyPnpLanguageList = 498,		/* PNP Language list */
        SystemInfoKeyDiskCacheWebSize = 499,		/**< Disk Cache Web Size */
        SystemInfoKeyDiskCacheAppSize = 500,		/**< Disk Cache App Size */
        SystemInfoKeyModelSeriesInfo = 505,		/* Model Series Info */
        SystemInfoKeyHwRotationSupported = 506,		/* hw rotation support */
        SystemInfoKeyIotHubSupported = 510,		/* IoT Hub support */
        SystemInfoKeyDefaultDigitalCountry = 511,		/* Default Digital Country */
        SystemInfoKeyDefaultAnalogCountry = 512,		/* Default Analog Country */
        SystemInfoKeyIrBlasterSniffingSupported = 513,		/* IR blaster sniffing support */
        SystemInfoKeyMvpdAutoDetectSupported = 514,		/* MVPD auto detect */
        SystemInfoKeyEdenQuickSetting = 516,		/* Eden Quick Setting support */
        SystemInfoKeyChMap = 517,		/* Expo Channel Map */
        SystemInfoKeyAPictureDirect = 518,		/* Expo A Picture Direct App */
        SystemInfoKeyGetSeniorModeSupported = 524,		/* Senior mode support */
        SystemInfoKeySimpleIrRcSupported = 525,		/* Simple IR RC support */
        SystemInfoKeySoundMirroringSupported = 529,		/* Sound Mirroring support */
        SystemInfoKeyMinBacklight = 532,		/**< Min backlight */
        SystemInfoKeyHotPlugAutoDetectSupport = 534,		/**< Automatic Hotplug Detect (Automatic changes the EDID when connecting the HDMI cable) */
        SystemInfoKeyPanelKeyType = 536,		/**< Panel Key Type (BDA or NORMAL) */
        SystemInfoKeyCloudScanUpload = 537,		/**< Cloud Scan Upload */
        SystemInfoKeyDefaultHdmi1Booting = 538,		/**< Default Hdmi1 on when booting */
        SystemInfoKeyUhda = 540,		/**< Uhda support */
        SystemInfoKeySpdifSupport = 542,		/**< Optical support */
        SystemInfoKey360AudioSupport = 543,		/**< 360 audio support */
        SystemInfoKeyStoreModeMovieRemovalThreshold = 544,		/**< Lower diff threhold between preferred content and stored content */
        SystemInfoKeyFullPreloadingSupport = 549,		/* Full Screen Preloading */
        SystemInfoKeyHcasUsbPort = 558,		/**< USB port number of Hcas block */
        SystemInfoKeyHdrPlusSupport = 559,		/**< Support HDR plus */
        SystemInfoKeyAutodetectionGroup = 561,		/**< Auto detection group */
        SystemInfoKeyPlatformType = 564,		/** < PLATFORM TYPE: e.g "TIMORI4","PRODS","TXSAOB"*/
        SystemInfoKeyEwbsStandbyModeSupport = 565,		/**< Support EWBS standby mode */
        SystemInfoKeyCpumips = 573,		/* CPU Mips */
        SystemInfoKeyAtsc30KitSupport = 574,		/* atsc3.0 kit support */
        SystemInfoKeyScreenMirroringSupported = 576,		/* Screen Mirroring related */
        SystemInfoKeyTv2MobileSupported = 577,		/* Tv2mobile support */
        SystemInfoKeyCxCoreIrBlasting = 578, 		/* CXCore support ir blasting */
        SystemInfoKeyCxCoreCableDetection = 579, 		/* CXCore support Cable detection */
        SystemInfoKeyCxCoreClkDetection = 580, 		/* CXCore support Clk detection */
        SystemInfoKeyFrameTv = 583,		/* this model supports the frame tv concept */
        SystemInfoKeyOffTimerSupport = 587,		/**< Support off-timer */
        SystemInfoKeyScType = 588,		/**< Smart Card Type */
        SystemInfoKey360vrSupport = 589,		/**< 360 VR support */
        SystemInfoKeyDynamicContrast = 590,		/**< Change the range of Contrast for video */
        SystemInfoKeyHdrSupport = 593,		/**< Support for HDR */
        SystemInfoKeySmartAudioSupport = 594,		/**< Support for Smart Audio */
        SystemInfoKeyAutovolSupport = 595,		/**< Support for Autovol */
        SystemInfoKeyEqualizerBand = 596,		/**< Equalizer Band Number */
        SystemInfoKeyDdpAudioOutSupport = 597,		/**< DD Plus sound supported by optical */
        SystemInfoKeyOcfTvThingSupport = 599,		/**< misc_ocf_tv_thing support */
        SystemInfoKeyRunEw = 600,		/* SA-Emergency warning */
        SystemInfoKeyExhibitionMode = 601,		/**< Screen is automatically changed from preferred-content mode to normal mode when receiving "film making conventional intent" flag Dynamic HDR MetaData. */
        SystemInfoKeyAtsc3Supported = 604,		/**< Supported atsc3.0 digital source option */
        SystemInfoKeyPanelTime = 605,		/**< Only check the panel when use monitor. Automatically safe mode changes when the panel-time is over the checking time */
        SystemInfoKeyNetflixDcnSupport = 606,		/**< Netflix DCN(Device Commerce Network) support */
        SystemInfoKeySpdifOutAudioDefaultFormat = 611,		/** default setting value of option item "Optical Audio Format" */
        SystemInfoKeyCnWebModel = 620,		/**< China web */
        SystemInfoKey50stepBrightness = 625,		/**< brightness 50 step for iDTV and RWCube, Tuxera support */
        SystemInfoKeyAnalogCleanViewFunctionSupport = 637,		/**< Analog Clean View  function Support */
        SystemInfoKeyMrtHpLine = 641,		/**< Headphone lineout */
        SystemInfoKeyHotelMinVolume = 645,		/* Min Volume For Hotel product */
        SystemInfoKeyHotelMaxVolume = 646,		/* Max Volume For Hotel product */
        SystemInfoKeyHotelMode = 647,		/* Hotel product MODE */
        SystemInfoKeyHotelPowerOnVolume = 648,		/* Power setting */
        SystemInfoKeyNumOfDisplay = 656,		/**< Number of connection port to external loop out display */
        SystemInfoKeySmarthubAutoDemoFullid = 667,		/**< Smart Hub identification key */
        SystemInfoKeyStdHdrBl = 668,		/**< Maximum brightness in STD_HDR mode */
        SystemInfoKeyHardwareVersion = 669,		/**< Hardware version to differentiate the same model */
        SystemInfoKeyPanelType82inchSdc = 670,		/**< 82 inch sdc model support */
        /// <summary>
        /// The documented values run from 0 to 4, one for each named smart platform type.
        /// </summary>
        SystemInfoKeyPlatformSmartType = 701,		/**< target smart platform type (0: TIZEN 3.0, 1: Smart Platform 5.0, 2: Smart Platform 2017, 3: Alpha Platform 4: OpenBeta2018)*/
        SystemInfoKey8021xSupport = 702,		/**< 8021.x support*/
        SystemInfoKeyB2bOptionSupport = 703,		/**< B2B option support*/
        /// <summary>
        /// The documented values are 0 for consumer, 1 for B2B and 2 for NCVC.
        /// </summary>
        SystemInfoKeyTvModelType = 705,		/**< model type:0 consumer 1B2B 2NCVC*/
        SystemInfoKeyAmbientScreenSupport = 706,		/**< Ambient screen mode support*/
        SystemInfoKeyPowerOffIntervalReset = 707,		/**< reset the power off interval timer when changing source*/
        SystemInfoKeyPowerOnWithMobileSupport = 708,		/**< power on(Standby->On) by mobile support */
        /// <summary>
        /// The delay is expressed in pts-based fractions of a second. The example value 3600 delays
        /// the subtitles relative to the current pts.
        /// </summary>
        SystemInfoKeySubtitleDelayTime = 709,		/**< subtitle delay time. it's fraction of the second pts based time. ex) delaytime : 3600 -> delay based on current pts value */
        SystemInfoKeyColorSpaceCustomEnable = 710,      /**< Picture quality DPTV model color space custom capability */
        SystemInfoKeyAppBootSupportAfterReset = 711,		/**< App booting activate(reset)event key */
        /// <summary>
        /// The documented values are 0 for built-in content and 1 for downloaded content.
        /// </summary>
        SystemInfoKeyInternalStoreContentType = 713,		/**< internal store content type ->  0 : built-in content type, 1: download content type */
        SystemInfoKeyGameMode = 714,		/**< HGIG/None control for BD */
        SystemInfoKeyPerfMode = 715,		/**< performace mode(=pc mode) for BD */
        SystemInfoKeyGrayScaleSupport = 716,		/**< grayscale support */
        /// <summary>
        /// The size is in MB. The trailing comment gives examples of 2 and 8.
        /// </summary>
        SystemInfoKeyFlashSize = 717,		/**< flash size in MB (ts3dnh = 2, ts2knh = 8) */
        SystemInfoKeyTvInitMirroring = 718,		/**< Tv init mirroring on */
        SystemInfoKeyUsbEnable = 720,		/**< use or not the USB module */
        SystemInfoKeyEcoSensorOnOff = 721,		/**< ECO sensor function for BD source */
        SystemInfoKeyEcoMinBlNormal = 722,		/**< minimum bl during normal eco sensor mode */
        SystemInfoKeyEcoMinBlSpecial = 723,		/**< minimum bl during special (S1, S2..) eco sensor mode */
        SystemInfoKeyMotionLightingOnOff = 724,		/**< motion lighting on/off control support */
        SystemInfoKeyHoleArraySupport = 725,		/**< hole array on/off control support */
        SystemInfoKeyBluetoothLeSupported = 726,		/**< bluetooth Low Energy on/off control support */
        SystemInfoKeyBluetoothAudioMediaSupported = 727,		/**< bluetooth Audio Media transfer A2d support */
        SystemInfoKeyBluetoothAudioControllerSupported = 728,		/**< bluetooth Avrcp1.4 profile support */
        SystemInfoKeyBluetoothHidSupported = 729,		/**< bluetooth Human interface device profile support */
        SystemInfoKeyBluetoothLeGattServerSupported = 730,		/**< bluetooth Low energy Gatt server support */
        SystemInfoKeyBluetoothLeGattClientSupported = 731,		/**< bluetooth Low energy Gatt client support */
        SystemInfoKeyOclSmps = 732,		/**< OCL feature SMPS function */
        SystemInfoKeySupport20pWhiteBalance = 734,		/**< for white balance support */
        SystemInfoKeyCountrylistAudioN = 735,		/**< Support for Audio UHD */
        SystemInfoKeyMs12FullSupport = 736,		/**< FullSubset support */
        SystemInfoKeyMobileOobeLanguageList = 737,		/**< Language Supported in Mobile device */
        SystemInfoKeyTunerDetectionSupport = 738,		/**< Tuner Detetion Support */
        SystemInfoKeyEvkSmdDisplay = 739,		/**< EVK Smd Display*/
        SystemInfoKeyTheWallSupport = 740,		/**< The Wall Product Support*/
        SystemInfoKeyCountryCode = 741,		/**< the country code, e.g. "KOR" */
        SystemInfoKeyDtvRatingProgramType = 742,		/**< DTV rating program type: 1 EU-style parental rating */
        SystemInfoKeyVoiceSupportPreload = 743,		/**< voice preload support */
        SystemInfoKeyDuid = 801,		/**< DUID (Device Unique ID) */
        SystemInfoKeyHwduid = 802,		/**< HWDUID  */
        SystemInfoKeyDeviceType = 803,		/**< Product type TV,BD,MO */
        SystemInfoKeyPlatformTypeEntryPlusFullfn = 804,		/**< MULAN PLATFORM, ENTRYPLUS, FULL FUNC */
        SystemInfoKeyWallDefaultSource = 805,		/**< Wall set default source */
        SystemInfoKeyAiTechSupport = 806,		/**< support ai techology */
        SystemInfoKeyAiTechOnEcoSensor = 807,		/**< support ai techology together with eco sensor */
        SystemInfoKeyDuidUniversal = 808,		/**< Global DUID ( ESN type support ) */
        SystemInfoKeyHwduidUniversal = 809,		/**< Global HWDUID ( CIS support ) */
        SystemInfoKeyGameBoost = 810,		/** Game Boost  profile for Cloud Gaming Service **/
        SystemInfoKeyCxCoreIrOneRemote = 811,		/* Support signle ir remote for THE WALL */
        SystemInfoKeyAiTechOnMotionLightingOnOff = 812,		/**< support ai techology on/off together with motion lighting */
        SystemInfoKeyCnAiServiceSupported = 813,		/**< support cn_ServiceAi */
        SystemInfoKeyWallSupportWideScreen = 814,		/**< for the three layer database search */
        SystemInfoKeyComponentGenderSupported = 815,		/**< gender(CL/CN/RU/US/ID/VN/TH/KR/IN/BR/MX) */
        SystemInfoKeyUsbHidSupport = 816,		/**< for hid dongle */
        SystemInfoKeyFarFieldRemote = 817,		/**< For Far-field remote key */
        SystemInfoKeyLanguageSelectionSupport = 818,		/**< For language selection */
        SystemInfoKeyPortlandSupported = 819,		/**< Device Automatic optimizatione regording to usage data: Portland */
        SystemInfoKeySerifTv = 820,		/**< misc_serif_tv support*/
        SystemInfoKeyAispeakerSupport = 821,		/**< misc_ai_speaker support */
        /// <summary>
        /// This alias carries the same value, 320, as SystemInfoKeyErrorPopupOnOff. Both names
        /// compile to one key. Enum.ToString and Enum.GetName may return either name for 320, so
        /// code must not rely on the name it gets back from the number.
        /// </summary>
        SystemInfoKeyerrorPopupOnOff = 320,		  /**< Remains for Backward Compatibility. Support System Error Pop-up On/off settging */
        /// <summary>
        /// This alias shares 516 with SystemInfoKeyEdenQuickSetting. A switch statement cannot list
        /// both names as separate cases, because they are the same constant.
        /// </summary>
        SystemInfoKeyedenQuickSetting = 516,		/**< Remains for Backward Compatibility. Eden Quick Setting support */
        /// <summary>
        /// The hotel-specific keys start at 10001 in their own block. New hotel keys go after 10039
        /// so they stay apart from the general block, which tops out at 821.
        /// </summary>
        SystemInfoKeyIsHospitalModel = 10001,		/**< ishospital model configuration */
        SystemInfoKeyUsbMediaMode = 10002,		/**< smartshare, photoshare usb storage mode */
        SystemInfoKeyHtvRtcSupported = 10003,		/**< Htv RTC (Center Sync Time) support */
        SystemInfoKeyHtvProidiomSupported = 10004,		/**< Htv Proidiom support */
        SystemInfoKeyHtvSateliteSiType = 10005,		/**< Htv Satelite search type */
        SystemInfoKeyHtvIsallipSupported = 10006,		/**< misc_htv_isallip support */
        SystemInfoKeyHotelBlanSupport = 10007, 		/**< hotel_blan_support configuration support */
        SystemInfoKeyHotelExternalClockSupport = 10008,		/**< hotel external clock on/off configuration support */
        SystemInfoKeyHotelVariableAudioOutSupport = 10009,		/**< hotel variable audio out */
        SystemInfoKeyHotelPillowSpeakerSupport = 10010,		/**< hotel pillow speaker */
        SystemInfoKeyHotelRjpSupport = 10011,		/**< hotel rjp */
        SystemInfoKeyHotelEhternetOutSupport = 10012,		/**< hotel ehternet out */
        SystemInfoKeyHotelDocsisSupport = 10013,		/**< hotel docsis support */
        SystemInfoKeyHotelDoorEyeSupport = 10014,		/**< hotel door eye support */
        SystemInfoKeyHeadphoneAlwaysEnable = 10015,		/**< hotel headphone always works regardless of mute and volume_0 state */
        SystemInfoKeyHotelMainSpeakerMode = 10016,		/**< hotel main speaker mode HTV(internal speaker) / HOTEL(external Amp) */
        SystemInfoKeyHotelHeadphoneMode = 10017,		/**< hotel headphone mode(HP_More_Lo, HP_Fixed etc) */
        SystemInfoKeyHotelDefaultHpVolume = 10018,		/**< hotel headphone default volume */
        SystemInfoKeyHotelSubAmpMode = 10019,		/**< hotel sub amp off or on */
        SystemInfoKeyHotelMrt8021xSupport = 10020,		/**< hotel mrt 8021x support */
        SystemInfoKeyHotelPillowSpeakerPowerOnOff = 10021,		/**< htv pillow speaker power want to control between AC on and AC off */
        SystemInfoKeyHotelOtaAutoUpdateOnOff = 10022,		/**< htv ota auto update on/off */
        SystemInfoKeyHotelUsbEnable = 10023,		/**< htv use or not the USB module */
        SystemInfoKeyHotelSubAmpVolume = 10024,		/**< hotel sub amp off or on */
        SystemInfoKeyHotelSpeakerSelect = 10025,		/**< htv speaker select, internal, external, both */
        SystemInfoKeyHotelEcoSolutionSupport = 10026,		/**< hotel eco solution support (PowerControlService) */
        SystemInfoKeyHotelPowerOnVolumeNumMode = 10027,		/**< htv menu about poweron volume support */
        SystemInfoKeyHotelMenuDisplay = 10028,		/**< PARAM_HOTEL_MENU_DISPLAY default display menu */
        SystemInfoKeyHotelDataReset = 10029,		/**< PARAM_HOTEL_DATA_RESET configuration*/
        SystemInfoKeyFirstscreenPluginPath = 10030,		/**< PARAM_FIRST_SCREEN_APPID configuration */
        SystemInfoKeyAppsDownloadable = 10031,		/**< PARAM_BOOTING_ANY_DOWNLOADABLE --> Get the AppsDownlodable*/
        SystemInfoKeyHotelBootLogoOnOff = 10032,		/**< PARAM_HOTEL_BOOTLOGO_ONOFF configuration */
        SystemInfoKeyHotelClockTimerType = 10033,		/**< PARAM_HOTEL_CLOCKTIMER_TYPE configuration */
        SystemInfoKeyHotelGenreTVOnOff = 10034,		/**< PARAM_HOTEL_GENRE_TV configuration */
        SystemInfoKeyHotelSecurityModeHdmiEnable = 10035,		/**< PARAM_HOTEL_SEC_HDMI_ON configuration */
        SystemInfoKeyHotelPictureMenuLock = 10036,		/**< PARAM_HOTEL_LOCK_PICTURE configuration */
        /// <summary>
        /// The misspelled name is part of the public surface at 10037. Renaming it breaks callers
        /// even though the value stays the same.
        /// </summary>
        SyetemInfoKeyHotelAmbientEditable = 10037,		/**< PARAM_HOTEL_AMBIENT_EDITABLE configuration */
        SystemInfoKeyHotelHMSMode = 10038,		/**< PARAM_HOTEL_HMS_MODE configuration */
        SystemInfoKeyHotelSIVendor = 10039,		/**< Supports HotelMode for CHA Si Device */
        /// <summary>
        /// Disc-player keys occupy the block that starts at 20001.
        /// </summary>
        SystemInfoKeyBdBuyerString = 20001,		/**< string for BD buyer */
        SystemInfoKeyBdDivxSupport = 20002,		/**< divx support */
        SystemInfoKeyBdBdRegionCode = 20003,		/**< BD region code */
        SystemInfoKeyBdDvdRegionCode = 20004,		/**< DVD region code */
        SystemInfoKeyBdResetBdRegionCode = 20005,		/**< BD reset region code */
        SystemInfoKeyBdResetDvdRegionCode = 20006,		/**< DVD reset region code */
        /// <summary>
        /// The speaker key sits alone in the block that starts at 30001.
        /// </summary>
        SystemInfoKeyMultiroomSpeakerSupported = 30001,		/**< PARAM_MULTIROOM_SPEAKER */
        /// <summary>
        /// Signage keys start at 40001 and run without gaps up to 40062, just before the sentinel.
        /// </summary>
        SystemInfoKeyLfdBrightnessSensorSupported = 40001,		/* LFD brightness Sensor support*/
        /// <summary>
        /// The number this key returns can be compared with the values in SystemInfoLfdModelNumber.
        /// </summary>
        SystemInfoKeyLfdModelNumber = 40002,		/* Support LFD model mumber (SMART SIGNAGE : 102, WEAPOINT : 105)*/
        SystemInfoKeyLfdHwPlatform = 40003,		/* LFD Support HW platform*/
        SystemInfoKeyLfdAcmSupported = 40004,		/* Support ACM(Advanced color management)*/
        SystemInfoKeyLfdGammaCorrectionSupported = 40005,		/* Support Gamma correction*/
        SystemInfoKeyLfdCalibrationSourceSupported = 40006,		/* Support calibration source for Internal shopmode*/
        SystemInfoKeyLfdCalibrationSpeedUpSupported = 40007,		/* Support speeduping for auto calibration stretage*/
        SystemInfoKeyLfdAudienceMeasurementSupported = 40008,		/* Support Audience measurement */
        SystemInfoKeyLfdPanelDisplayTime = 40009,		/* LFD Panel display time */
        SystemInfoKeyLfdOutDoorModeSupported = 40010,		/* Support Out door mode feature*/
        SystemInfoKeyLfdCheckAutoSourceSwitchingTable = 40011,		/* Flag to check auto source switching table */
        SystemInfoKeyLfdCheckPipTable = 40012,		/* Flag to check PIP table */
        SystemInfoKeyLfdDefaultSoundVolume = 40013,		/* To support lfd default sound volume */
        SystemInfoKeyLfdHideStorageDeviceSource = 40014,		/* Flag to check LFD hide storagedevice source */
        SystemInfoKeyLfdPnpChannelModeSupport = 40015,		/* Support LFD PNP channel mode */
        SystemInfoKeyLfdVersionMicom1 = 40016,		/* To Support LFD Multi Micom for version1 */
        SystemInfoKeyLfdVersionMicom2 = 40017,		/* To Support LFD Multi Micom for version2 */
        SystemInfoKeyLfdVersionMicom3 = 40018,		/* To Support LFD Multi Micom for version3 */
        SystemInfoKeyLfdNumOfMicom = 40019,		/* To Support LFD number of Micom */
        SystemInfoKeyLfdBrightnessLimitSupported = 40020,		/* Support LFD SMART-ECO mode*/
        SystemInfoKeyLfdStlModelSupported = 40021,		/* Support LFD STL Model*/
        SystemInfoKeyLfdDefaultSource = 40022,		/* To Support LFD Default source */
        SystemInfoKeyLfdKpiSupport = 40023,		/* To Support LFD KPI */
        SystemInfoKeyLfdSlmProductCodeMain = 40024,		/* To Support LFD Product Code Main */
        SystemInfoKeyLfdSlmProductCodeSub = 40025,		/* To Support LFD Product Code Sub */
        SystemInfoKeyLfdBacklightSupported = 40026,		/* Support LFD backlight */
        SystemInfoKeyLfdPictureModeSupported = 40027,		/* Support Lfd picture mode */
        SystemInfoKeyLfdMenusizeSupported = 40028,		/* Support Menusize */
        SystemInfoKeyLfdDisplayOrientationSupported = 40029,		/**< LFD supports display orientation(landscape, portrait) */
        SystemInfoKeyLfdSbbType = 40030,		/* Support SBB_TYPE(SBB G5, SBB SSSP 3.2) */
        SystemInfoKeyLfdPanelKeySupport = 40031,		/* Support changing channel and the volume using panel key */
        SystemInfoKeyPcModulePowerSupport = 40032,		/* Support SDM CM enhanced Pc Power control policy */
        SystemInfoKeyTouchModuleSupport = 40033,		/* Support LFD Touch module */
        SystemInfoKeyLfdAudioInSupported = 40034,		/* Support LFD Audio-In */
        SystemInfoKeyLfdRs232coutSupport = 40035,		/* Support LFD RS-232C out */
        SystemInfoKeyDviConnectionSupport = 40036,		/* Support LFD Dvi Connection */
        SystemInfoKeyLfdProximitySensorSupport = 40037,		/* Support LFD Proximity Sensor */
        SystemInfoKeyLfdTouchSupport = 40038,		/* Support Touch function by Touch module */
        SystemInfoKeyLfdCheckHotPlugAlwaysOnSource = 40039,		/* Flag to check Hotplug AlwaysON source */
        SystemInfoKeyLfdAudioOutSupported = 40040,		/* Support LFD Audio-Out */
        SystemInfoKeyLfdCheckFlashSize = 40041,		/* LFD Flash Memory size */
        SystemInfoKeyLfdInternalPattern = 40042,		/* Flag to check Internal pattern */
        SystemInfoKeyLfdCheckRdpSupport = 40043,		/* To Check RDP Support */
        SystemInfoKeyInternalSpeakerType = 40044,		/* Internal speaker type */
        SystemInfoKeyLfdSSelectBothMode = 40045,		/* Flag to support "Both" feature for HDBTSOUTPUT SELECT ON SCREEN MENU */
        SystemInfoKeyLfdPowerOnVolume = 40046,		/* Lfd Power On volume*/
        SystemInfoKeyLfdSecurityServerOn = 40047,		/* Lfd Security Server On*/
        SystemInfoKeyLfdNtpSupport = 40048,		/* Lfd NTP Server Suppot*/
        SystemInfoKeyLfdHeatExchangerSupport = 40049,		/* Lfd Heat Exchanger Support */
        SystemInfoKeyLfdExtTempSensorSupport = 40050,		/* Lfd External temperature Sensor Support */
        SystemInfoKeyLfdForcedLoopoutSupport = 40051,		/* Lfd Force loopout Support */
        SystemInfoKeyLfdWeeklyRebootSupport = 40052,		/* Support Weekly Reboot */
        SystemInfoKeyLfdIrregularVideoWall = 40053,		/* Support Irregular Video wall Curcuit */
        SystemInfoKeyLfdDigitalLoopoutSupported = 40054,		/* Support LFD Digital Loopout */
        SystemInfoKeyLfdDefaultPowerButtonSetting = 40055,		/* To set default Powerbutton enabled */
        SystemInfoKeyLfdPixelshiftSupport = 40056,		/* Support LFD Pixel shift */
        SystemInfoKeyLfdPowerButtonSupport = 40057,		/* Support LFD Power button */
        SystemInfoKeyLfdDefaultMotionLightingForTerminalText = 40058,		/* To set default Motion lighting */
        SystemInfoKeyLfdSoundOutputSupport = 40059,		/* Support LFD sound output */
        SystemInfoKeyIwbSupport = 40060,		/* Support IWB(Interactive white board) */
        SystemInfoKeyLfdKnoxPortalSupport = 40061,		/* Support LFD Knox Portal App */
        SystemInfoKeyPenseeSupport = 40062,		/* Support Pensee */
        /// <summary>
        /// This value has no explicit number, so it becomes one past the previous member, 40062 + 1
        /// = 40063. Adding a member before it moves it. Code that treats it as an upper bound
        /// covers only the 40001 block, not all keys.
        /// </summary>
        SystemInfoKeyPrivateLast,		/* LAST is reserved system name */
        PLATFORM_FASTBOOT = 50001,		/**< the platform's performance (fast boot) mode, read by the search (005) */
        TV_CHANNEL_LINEUP_ID = 50002,		/**< the virtual channel line-up id, sent with the search's requests (005) */
        CONFIG_KEY_PRODUCT_PRIME_FEATURE = 50003,		/**< 1 on a lite product, read by the notification app (042) */
        CONFIG_KEY_PRODUCT_FLIP_SUPPORT = 50004,		/**< the panel can be flipped (LFD), read by 042 */
        CONFIG_KEY_CES_SDR_HDR_AUTO_TONE_MAPPING = 50005,		/**< the show display's auto tone mapping is set, read by 042 */
        TV_PORTRAIT_PANEL = 50006,		/**< the TV's panel turns to portrait, read by 042 */
        SUPPORT_COPY = 50007,		/**< contents can be copied to a USB device, read by MyContents (041) */
        SUPPORT_MYCONTENT_HD = 50008,		/**< MyContents (041) shows its HD layout */
        P_BOARD = 50009,		/**< the board type string, its last '-' suffix dropped by MyContents (041) */
    }
}
