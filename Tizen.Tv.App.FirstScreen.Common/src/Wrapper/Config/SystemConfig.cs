/*
 * Reads read-only system info values for the adapter's bool, int and string keys. Three lookup
 * tables, built once in the constructor, map each adapter key to a SystemInfoKeye. Each getter
 * checks its table, asks system_info for the mapped key and logs the result. A key absent from its
 * table yields false with a default value (false, 0 or the empty string), so a new adapter key
 * also needs an entry here to be readable. The class has no setters, so these values can only be
 * read.
 */
using System.Collections.Generic;
using Tizen.TV.System.Config;

namespace Tizen.Tv.App.FirstScreen.Common.Wrapper.Config
{
    public sealed class SystemConfig
    {
        /// <summary>
        /// The three tables stay null until the constructor fills them. The getters use them
        /// without a null check, so the constructor must run all three initializers before any
        /// read.
        /// </summary>
        private Dictionary<ConfigAdapter.EBoolKey, SystemInfoKeye> systemBoolKey = null;
        private Dictionary<ConfigAdapter.EIntKey, SystemInfoKeye> systemIntKey = null;
        private Dictionary<ConfigAdapter.EStrKey, SystemInfoKeye> systemStrKey = null;

        public SystemConfig()
        {
            // The order of the three initializers does not matter, since each fills only its own
            // table.
            InitializeBoolKey();
            InitializeIntKey();
            InitializeStrKey();
        }

        private void InitializeBoolKey()
        {
            if (systemBoolKey != null)
            {
                // Returning on a non-null table makes a second call a no-op, so an existing table
                // is never replaced.
                return;
            }

            // Every system info bool key lying between 12 and 31 appears here. A key added to that
            // range but not to this map is routed here by the adapter and then returns false.
            systemBoolKey = new Dictionary<ConfigAdapter.EBoolKey, SystemInfoKeye>();
            // Dictionary.Add throws on a duplicate key, so each adapter key may appear only once
            // in these 18 entries. Some adapter names map to system keys spelled differently, such
            // as BtProfileBtSmartRc to SystemInfoKeyBtProfileBtSmartControl.
            systemBoolKey.Add(ConfigAdapter.EBoolKey.TtvSupport, SystemInfoKeye.SystemInfoKeyTtvSupported);
            systemBoolKey.Add(ConfigAdapter.EBoolKey.SpdifSupport, SystemInfoKeye.SystemInfoKeySpdifSupport);
            systemBoolKey.Add(ConfigAdapter.EBoolKey.OneConnectMiniSupport, SystemInfoKeye.SystemInfoKeyOneConnectMiniSupported);
            systemBoolKey.Add(ConfigAdapter.EBoolKey.MultiTaskingSupport, SystemInfoKeye.SystemInfoKeyMultitaskingSupport);
            systemBoolKey.Add(ConfigAdapter.EBoolKey.MbrSupport, SystemInfoKeye.SystemInfoKeyMbrSupport);
            systemBoolKey.Add(ConfigAdapter.EBoolKey.HotPlugAutoDetectSupport, SystemInfoKeye.SystemInfoKeyHotPlugAutoDetectSupport);
            systemBoolKey.Add(ConfigAdapter.EBoolKey.HdrSupport, SystemInfoKeye.SystemInfoKeyHdrSupport);
            systemBoolKey.Add(ConfigAdapter.EBoolKey.FrameTv, SystemInfoKeye.SystemInfoKeyFrameTv);
            systemBoolKey.Add(ConfigAdapter.EBoolKey.AmbientScreenSupport, SystemInfoKeye.SystemInfoKeyAmbientScreenSupport);
            systemBoolKey.Add(ConfigAdapter.EBoolKey.CxCoreIrBlasting, SystemInfoKeye.SystemInfoKeyCxCoreIrBlasting);
            systemBoolKey.Add(ConfigAdapter.EBoolKey.BtProfileBtSmartRc, SystemInfoKeye.SystemInfoKeyBtProfileBtSmartControl);
            systemBoolKey.Add(ConfigAdapter.EBoolKey.SeniorModeSupport, SystemInfoKeye.SystemInfoKeyGetSeniorModeSupported);
            systemBoolKey.Add(ConfigAdapter.EBoolKey.B2bOptionSupport, SystemInfoKeye.SystemInfoKeyB2bOptionSupport);
            systemBoolKey.Add(ConfigAdapter.EBoolKey.HotelDataReset, SystemInfoKeye.SystemInfoKeyHotelDataReset);
            systemBoolKey.Add(ConfigAdapter.EBoolKey.HotelMenuDisplay, SystemInfoKeye.SystemInfoKeyHotelMenuDisplay);
            systemBoolKey.Add(ConfigAdapter.EBoolKey.AppsDownloadable, SystemInfoKeye.SystemInfoKeyAppsDownloadable);
            systemBoolKey.Add(ConfigAdapter.EBoolKey.UsbEnable, SystemInfoKeye.SystemInfoKeyUsbEnable);
            systemBoolKey.Add(ConfigAdapter.EBoolKey.IrBlasterSupport, SystemInfoKeye.SystemInfoKeyUartIrBlasterSupported);
        }

        private void InitializeIntKey()
        {
            if (systemIntKey != null)
            {
                return;
            }

            systemIntKey = new Dictionary<ConfigAdapter.EIntKey, SystemInfoKeye>();
            // These entries cover all 19 int keys between SystemInfoKeyStart and SystemInfoKeyEnd
            // (95 to 113). CountrySetting and the other system setting keys go to SettingConfig
            // instead, so none of them appear here.
            systemIntKey.Add(ConfigAdapter.EIntKey.InfoLinkServerType, SystemInfoKeye.SystemInfoKeyInfoLinkServerType);
            systemIntKey.Add(ConfigAdapter.EIntKey.RegionKind, SystemInfoKeye.SystemInfoKeyRegionKind);
            systemIntKey.Add(ConfigAdapter.EIntKey.NumberOfTuner, SystemInfoKeye.SystemInfoKeyNumOfTuner);
            systemIntKey.Add(ConfigAdapter.EIntKey.NumberOfDtv, SystemInfoKeye.SystemInfoKeyNumOfDtv);
            systemIntKey.Add(ConfigAdapter.EIntKey.NumberOfAtv, SystemInfoKeye.SystemInfoKeyNumOfAtv);
            systemIntKey.Add(ConfigAdapter.EIntKey.EdenQuickSetting, SystemInfoKeye.SystemInfoKeyEdenQuickSetting);
            systemIntKey.Add(ConfigAdapter.EIntKey.ErrorPopupOnOff, SystemInfoKeye.SystemInfoKeyErrorPopupOnOff);
            systemIntKey.Add(ConfigAdapter.EIntKey.PvrSupported, SystemInfoKeye.SystemInfoKeyPvrSupported);
            systemIntKey.Add(ConfigAdapter.EIntKey.PanelResolutionHeight, SystemInfoKeye.SystemInfoKeyPanelResolutionHeight);
            systemIntKey.Add(ConfigAdapter.EIntKey.RegionKindEnum, SystemInfoKeye.SystemInfoKeyRegionKindEnum);
            systemIntKey.Add(ConfigAdapter.EIntKey.VirtualChannelSupport, SystemInfoKeye.SystemInfoKeyVirtualChannelSupport);
            systemIntKey.Add(ConfigAdapter.EIntKey.DdrMemorySize, SystemInfoKeye.SystemInfoKeyDdrMemorySize);
            systemIntKey.Add(ConfigAdapter.EIntKey.NumberOfPreloading, SystemInfoKeye.SystemInfoKeyNumOfPreloading);
            systemIntKey.Add(ConfigAdapter.EIntKey.NumberOfDisplay, SystemInfoKeye.SystemInfoKeyNumOfDisplay);
            systemIntKey.Add(ConfigAdapter.EIntKey.PlatformSmartType, SystemInfoKeye.SystemInfoKeyPlatformSmartType);
            systemIntKey.Add(ConfigAdapter.EIntKey.FlashSize, SystemInfoKeye.SystemInfoKeyFlashSize);
            systemIntKey.Add(ConfigAdapter.EIntKey.VoiceRecognitionSupported, SystemInfoKeye.SystemInfoKeyVoiceRecognitionSupported);
            systemIntKey.Add(ConfigAdapter.EIntKey.TvModelType, SystemInfoKeye.SystemInfoKeyTvModelType);
            systemIntKey.Add(ConfigAdapter.EIntKey.GameMode, SystemInfoKeye.SystemInfoKeyGameMode);
        }

        private void InitializeStrKey()
        {
            if (systemStrKey != null)
            {
                return;
            }

            systemStrKey = new Dictionary<ConfigAdapter.EStrKey, SystemInfoKeye>();
            // These entries map all five string keys between SystemInfoKeyStart and
            // SystemInfoKeyEnd (67 to 71). UIPlusAppId and later string keys lie past
            // SystemInfoKeyEnd, so the adapter never routes them here.
            systemStrKey.Add(ConfigAdapter.EStrKey.LocalSet, SystemInfoKeye.SystemInfoKeyLocalSet);
            systemStrKey.Add(ConfigAdapter.EStrKey.SwVersion, SystemInfoKeye.SystemInfoKeySwVersion);
            systemStrKey.Add(ConfigAdapter.EStrKey.SwVersionModel, SystemInfoKeye.SystemInfoKeySwVersionModel);
            systemStrKey.Add(ConfigAdapter.EStrKey.BuildString, SystemInfoKeye.SystemInfoKeyBuildString);
            systemStrKey.Add(ConfigAdapter.EStrKey.PluginPath, SystemInfoKeye.SystemInfoKeyFirstscreenPluginPath);
        }

        /// <summary>
        /// Returns true once the key is mapped. No status from system_info is checked, so whatever
        /// it returns is passed on as success.
        /// </summary>
        public bool GetConfigBool(ConfigAdapter.EBoolKey key, out bool value)
        {
            value = false;

            if (!systemBoolKey.ContainsKey(key))
            {
                Logger.Debug("Can't find the systemBoolKey: " + key.ToString());
                return false;
            }

            // For example, HdrSupport (20) is in the table, so value becomes system_info's boolean
            // for SystemInfoKeyHdrSupport and true is returned.
            value = system_info.GetBoolean(systemBoolKey[key]);
            // The log names the mapped system key, not the adapter key.
            Logger.Debug("GetConfigBool key: " + systemBoolKey[key].ToString() + " / value: " + value.ToString());

            return true;
        }

        /// <summary>
        /// Follows the same pattern as GetConfigBool: 0 and false for an unmapped key, otherwise
        /// the system_info integer and true.
        /// </summary>
        public bool GetConfigInt(ConfigAdapter.EIntKey key, out int value)
        {
            value = 0;

            if (!systemIntKey.ContainsKey(key))
            {
                Logger.Debug("Can't find the systemIntKey: " + key.ToString());
                return false;
            }

            value = system_info.GetInt(systemIntKey[key]);
            Logger.Debug("GetConfigInt  key: " + systemIntKey[key].ToString() + " / value: " + value.ToString());

            return true;
        }

        public bool GetConfigStr(ConfigAdapter.EStrKey key, out string value)
        {
            value = "";

            if (!systemStrKey.ContainsKey(key))
            {
                Logger.Debug("Can't find the systemStrKey: " + key.ToString());
                return false;
            }

            // A mapped key is read through system_info.GetString. The empty-string default set at
            // the start remains only when the key is unmapped.
            value = system_info.GetString(systemStrKey[key]);
            Logger.Debug("GetConfigStr   key: " + systemStrKey[key].ToString() + " / value: " + value.ToString());

            return true;
        }
    };
}
