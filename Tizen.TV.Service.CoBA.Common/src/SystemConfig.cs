/*
 * Serves FSConfigAdapter's reads for keys in the SystemInfo ranges of BoolKey, IntKey and StrKey.
 * It translates each key to a SystemInfoKeye and queries Tizen.TV.System.Config.system_info. The
 * constructor builds one lookup table per value type, and the three getters only read those tables
 * afterwards. Nothing here writes or watches values, which matches the adapter refusing Set and
 * Register calls outside the Common range. A key without a table entry yields false and a default
 * value.
 */
using System.Collections.Generic;
using Tizen.TV.System.Config;
using static Tizen.TV.Service.CoBA.Common.FSConfigAdapter;

namespace Tizen.TV.Service.CoBA.Common
{
    internal sealed class SystemConfig
    {
        /// <summary>
        /// Each table maps a typed key to a platform key, and the two names can differ: TizenYear
        /// reads SystemInfoKeyTvYear and PluginPath reads SystemInfoKeyFirstscreenPluginPath. Check
        /// the table rather than guessing from the name.
        /// </summary>
        private Dictionary<BoolKey, SystemInfoKeye> systemBoolKey = null;
        private Dictionary<IntKey, SystemInfoKeye> systemIntKey = null;
        private Dictionary<StrKey, SystemInfoKeye> systemStrKey = null;

        /// <summary>
        /// All three tables must exist before any getter runs, because the getters call ContainsKey
        /// on them with no null check.
        /// </summary>
        public SystemConfig()
        {
            InitializeBoolKey();
            InitializeIntKey();
            InitializeStrKey();
        }

        public bool GetConfigBool(BoolKey key, out bool value)
        {
            // The preset false on a miss is the same default that FSConfigAdapter gives for a key
            // outside every range.
            value = false;

            // The adapter checks only the numeric range, so a cast value such as (BoolKey)2013,
            // which lies between BtProfileBtSmartRc and TheWallSupport, arrives here and is
            // rejected by this lookup.
            if (systemBoolKey.ContainsKey(key) == false)
            {
                FSLogger.Debug(string.Format("Can't find the systemBoolKey: {0}", key));
                return false;
            }

            // True from this method means the key was mapped, not that the feature is on; the
            // platform value is handed back as read.
            value = Tizen.TV.System.Config.system_info.GetBoolean(systemBoolKey[key]);
            FSLogger.Debug(string.Format("GetConfigBool key: {0} / value: {1}", systemBoolKey[key], value));

            return true;
        }

        /// <summary>
        /// Same steps as GetConfigBool: preset 0, look the key up, read through system_info.GetInt,
        /// and return true once the key is mapped.
        /// </summary>
        public bool GetConfigInt(IntKey key, out int value)
        {
            value = 0;

            if (systemIntKey.ContainsKey(key) == false)
            {
                FSLogger.Debug(string.Format("Can't find the systemIntKey: {0}", key));
                return false;
            }

            value = Tizen.TV.System.Config.system_info.GetInt(systemIntKey[key]);
            FSLogger.Debug(string.Format("GetConfigInt key: {0} / value: {1}", systemIntKey[key], value));

            return true;
        }

        public bool GetConfigStr(StrKey key, out string value)
        {
            // On a miss the caller gets an empty string rather than null, which matches the
            // adapter's default for an invalid StrKey.
            value = "";

            if (systemStrKey.ContainsKey(key) == false)
            {
                FSLogger.Debug(string.Format("Can't find the systemStrKey: {0}", key));
                return false;
            }

            value = Tizen.TV.System.Config.system_info.GetString(systemStrKey[key]);
            FSLogger.Debug(string.Format("GetConfigStr key: {0} / value: {1}", systemStrKey[key], value));

            return true;
        }

        /// <summary>
        /// Each Initialize method returns early if its table already exists, so a second call keeps
        /// the first table. Dictionary.Add throws ArgumentException on a duplicate key, so listing
        /// a key twice makes the constructor fail.
        /// </summary>
        private void InitializeBoolKey()
        {
            if (systemBoolKey != null)
                return;

            systemBoolKey = new Dictionary<BoolKey, SystemInfoKeye>();

            // Covers every named BoolKey in the SystemInfo range: 11 keys at 2002 to 2012, 5 from
            // TheWallSupport = 2014, 6 from 3001 and 4 from 4001. A new BoolKey added in that
            // range needs a line here, or it always reads false.
            systemBoolKey.Add(BoolKey.TtvSupport, SystemInfoKeye.SystemInfoKeyTtvSupported);
            systemBoolKey.Add(BoolKey.SpdifSupport, SystemInfoKeye.SystemInfoKeySpdifSupport);
            systemBoolKey.Add(BoolKey.OneConnectMiniSupport, SystemInfoKeye.SystemInfoKeyOneConnectMiniSupported);
            systemBoolKey.Add(BoolKey.MultiTaskingSupport, SystemInfoKeye.SystemInfoKeyMultitaskingSupport);
            systemBoolKey.Add(BoolKey.MbrSupport, SystemInfoKeye.SystemInfoKeyMbrSupport);
            systemBoolKey.Add(BoolKey.HotPlugAutoDetectSupport, SystemInfoKeye.SystemInfoKeyHotPlugAutoDetectSupport);
            systemBoolKey.Add(BoolKey.HdrSupport, SystemInfoKeye.SystemInfoKeyHdrSupport);
            systemBoolKey.Add(BoolKey.FrameTv, SystemInfoKeye.SystemInfoKeyFrameTv);
            systemBoolKey.Add(BoolKey.AmbientScreenSupport, SystemInfoKeye.SystemInfoKeyAmbientScreenSupport);
            systemBoolKey.Add(BoolKey.CxCoreIrBlasting, SystemInfoKeye.SystemInfoKeyCxCoreIrBlasting);
            systemBoolKey.Add(BoolKey.BtProfileBtSmartRc, SystemInfoKeye.SystemInfoKeyBtProfileBtSmartControl);
            systemBoolKey.Add(BoolKey.TheWallSupport, SystemInfoKeye.SystemInfoKeyTheWallSupport);
            systemBoolKey.Add(BoolKey.AutoMotionPlusSupport, SystemInfoKeye.SystemInfoKeyMotionPlusSupported);
            systemBoolKey.Add(BoolKey.CxCoreIrOneRemote, SystemInfoKeye.SystemInfoKeyCxCoreIrOneRemote);
            systemBoolKey.Add(BoolKey.ColorSpaceSupport, SystemInfoKeye.SystemInfoKeyColorSpaceSupported);
            systemBoolKey.Add(BoolKey.AiTechSupport, SystemInfoKeye.SystemInfoKeyAiTechSupport);
            systemBoolKey.Add(BoolKey.B2bOptionSupport, SystemInfoKeye.SystemInfoKeyB2bOptionSupport);
            systemBoolKey.Add(BoolKey.HotelDataReset, SystemInfoKeye.SystemInfoKeyHotelDataReset);
            systemBoolKey.Add(BoolKey.HotelMenuDisplay, SystemInfoKeye.SystemInfoKeyHotelMenuDisplay);
            systemBoolKey.Add(BoolKey.AppsDownloadable, SystemInfoKeye.SystemInfoKeyAppsDownloadable);
            systemBoolKey.Add(BoolKey.UsbEnable, SystemInfoKeye.SystemInfoKeyUsbEnable);
            systemBoolKey.Add(BoolKey.HotelAmbientEditable, SystemInfoKeye.SyetemInfoKeyHotelAmbientEditable);

            // The 4001 block is also read as booleans, HotelClockTimerType included, because this
            // table feeds only GetBoolean.
            systemBoolKey.Add(BoolKey.HotelClockTimerType, SystemInfoKeye.SystemInfoKeyHotelClockTimerType);
            systemBoolKey.Add(BoolKey.HotelGenreTVOnOff, SystemInfoKeye.SystemInfoKeyHotelGenreTVOnOff);
            systemBoolKey.Add(BoolKey.HotelSecurityModeHdmiEnable, SystemInfoKeye.SystemInfoKeyHotelSecurityModeHdmiEnable);
            systemBoolKey.Add(BoolKey.HotelPictureMenuLock, SystemInfoKeye.SystemInfoKeyHotelPictureMenuLock);
        }

        private void InitializeIntKey()
        {
            if (systemIntKey != null)
                return;

            systemIntKey = new Dictionary<IntKey, SystemInfoKeye>();

            // Covers InfoLinkServerType (2002) through GameMode (2020) in order, then DtvType,
            // TizenYear and MrtHpLine from 2021. CountrySetting lies in the SystemSetting range
            // and is served by SettingConfig, not here.
            systemIntKey.Add(IntKey.InfoLinkServerType, SystemInfoKeye.SystemInfoKeyInfoLinkServerType);
            systemIntKey.Add(IntKey.RegionKind, SystemInfoKeye.SystemInfoKeyRegionKind);
            systemIntKey.Add(IntKey.NumberOfTuner, SystemInfoKeye.SystemInfoKeyNumOfTuner);
            systemIntKey.Add(IntKey.NumberOfDtv, SystemInfoKeye.SystemInfoKeyNumOfDtv);
            systemIntKey.Add(IntKey.NumberOfAtv, SystemInfoKeye.SystemInfoKeyNumOfAtv);
            systemIntKey.Add(IntKey.EdenQuickSetting, SystemInfoKeye.SystemInfoKeyEdenQuickSetting);
            systemIntKey.Add(IntKey.ErrorPopupOnOff, SystemInfoKeye.SystemInfoKeyErrorPopupOnOff);
            systemIntKey.Add(IntKey.PvrSupported, SystemInfoKeye.SystemInfoKeyPvrSupported);
            systemIntKey.Add(IntKey.PanelResolutionHeight, SystemInfoKeye.SystemInfoKeyPanelResolutionHeight);
            systemIntKey.Add(IntKey.RegionKindEnum, SystemInfoKeye.SystemInfoKeyRegionKindEnum);
            systemIntKey.Add(IntKey.VirtualChannelSupport, SystemInfoKeye.SystemInfoKeyVirtualChannelSupport);
            systemIntKey.Add(IntKey.DdrMemorySize, SystemInfoKeye.SystemInfoKeyDdrMemorySize);
            systemIntKey.Add(IntKey.NumberOfPreloading, SystemInfoKeye.SystemInfoKeyNumOfPreloading);
            systemIntKey.Add(IntKey.NumberOfDisplay, SystemInfoKeye.SystemInfoKeyNumOfDisplay);
            systemIntKey.Add(IntKey.PlatformSmartType, SystemInfoKeye.SystemInfoKeyPlatformSmartType);
            systemIntKey.Add(IntKey.FlashSize, SystemInfoKeye.SystemInfoKeyFlashSize);
            systemIntKey.Add(IntKey.VoiceRecognitionSupported, SystemInfoKeye.SystemInfoKeyVoiceRecognitionSupported);
            systemIntKey.Add(IntKey.TvModelType, SystemInfoKeye.SystemInfoKeyTvModelType);
            systemIntKey.Add(IntKey.GameMode, SystemInfoKeye.SystemInfoKeyGameMode);
            systemIntKey.Add(IntKey.DtvType, SystemInfoKeye.SystemInfoKeyDtvType);
            systemIntKey.Add(IntKey.TizenYear, SystemInfoKeye.SystemInfoKeyTvYear);
            systemIntKey.Add(IntKey.MrtHpLine, SystemInfoKeye.SystemInfoKeyMrtHpLine);
        }

        private void InitializeStrKey()
        {
            if (systemStrKey != null)
                return;

            systemStrKey = new Dictionary<StrKey, SystemInfoKeye>();

            // LocalSet through PluginPath are StrKey 2002 to 2007, the whole named SystemInfo part
            // of StrKey. StrKey has no SystemSetting range, so the adapter returns false for any
            // other non-Common string key.
            systemStrKey.Add(StrKey.LocalSet, SystemInfoKeye.SystemInfoKeyLocalSet);
            systemStrKey.Add(StrKey.SwVersion, SystemInfoKeye.SystemInfoKeySwVersion);
            systemStrKey.Add(StrKey.SwVersionModel, SystemInfoKeye.SystemInfoKeySwVersionModel);
            systemStrKey.Add(StrKey.BuildString, SystemInfoKeye.SystemInfoKeyBuildString);
            systemStrKey.Add(StrKey.TizenVersion, SystemInfoKeye.SystemInfoKeyTizenVersion);
            systemStrKey.Add(StrKey.PluginPath, SystemInfoKeye.SystemInfoKeyFirstscreenPluginPath);
        }
    }
}
