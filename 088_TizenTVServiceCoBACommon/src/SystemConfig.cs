using System.Collections.Generic;
using Tizen.TV.System.Config;
using static Tizen.TV.Service.CoBA.Common.FSConfigAdapter;

namespace Tizen.TV.Service.CoBA.Common
{
    /// <summary>
    /// Read-only access to fixed system information through three key maps. A key in a SystemInfo
    /// range but missing from its map returns false with a default value.
    /// </summary>
    internal sealed class SystemConfig
    {
        private Dictionary<BoolKey, SystemInfoKeye> systemBoolKey = null;
        private Dictionary<IntKey, SystemInfoKeye> systemIntKey = null;
        private Dictionary<StrKey, SystemInfoKeye> systemStrKey = null;

        public SystemConfig()
        {
            InitializeBoolKey();
            InitializeIntKey();
            InitializeStrKey();
        }

        public bool GetConfigBool(BoolKey key, out bool value)
        {
            value = false;

            if (systemBoolKey.ContainsKey(key) == false)
            {
                FSLogger.Debug(string.Format("Can't find the systemBoolKey: {0}", key));
                return false;
            }

            // Unlike SettingConfig, there is no result code here, so once the key is in the map
            // the read is always reported as successful.
            value = Tizen.TV.System.Config.system_info.GetBoolean(systemBoolKey[key]);
            FSLogger.Debug(string.Format("GetConfigBool key: {0} / value: {1}", systemBoolKey[key], value));

            return true;
        }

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

        private void InitializeBoolKey()
        {
            if (systemBoolKey != null)
                return;

            // The map key names are not always the same as the system key names. For example,
            // HotelAmbientEditable maps to EditAmbientSettingMenusInfo.
            systemBoolKey = new Dictionary<BoolKey, SystemInfoKeye>();

            // Add throws on a duplicate key, so listing the same enum twice fails inside the
            // constructor. That failure would stop the adapter singleton from being built.
            systemBoolKey.Add(BoolKey.TtvSupport, SystemInfoKeye.TtvSupport);
            systemBoolKey.Add(BoolKey.SpdifSupport, SystemInfoKeye.SpdifSupport);
            systemBoolKey.Add(BoolKey.OneConnectMiniSupport, SystemInfoKeye.OneConnectMiniSupport);
            systemBoolKey.Add(BoolKey.MultiTaskingSupport, SystemInfoKeye.MultiTaskingSupport);
            systemBoolKey.Add(BoolKey.MbrSupport, SystemInfoKeye.MbrSupport);
            systemBoolKey.Add(BoolKey.HotPlugAutoDetectSupport, SystemInfoKeye.HotPlugAutoDetectSupport);
            systemBoolKey.Add(BoolKey.HdrSupport, SystemInfoKeye.HdrSupport);
            systemBoolKey.Add(BoolKey.FrameTv, SystemInfoKeye.FrameTv);
            systemBoolKey.Add(BoolKey.AmbientScreenSupport, SystemInfoKeye.AmbientScreenSupport);
            systemBoolKey.Add(BoolKey.CxCoreIrBlasting, SystemInfoKeye.CxCoreIrBlasting);
            systemBoolKey.Add(BoolKey.BtProfileBtSmartRc, SystemInfoKeye.BtProfileBtSmartRc);
            systemBoolKey.Add(BoolKey.TheWallSupport, SystemInfoKeye.TheWallSupport);
            systemBoolKey.Add(BoolKey.AutoMotionPlusSupport, SystemInfoKeye.AutoMotionPlusSupport);
            systemBoolKey.Add(BoolKey.CxCoreIrOneRemote, SystemInfoKeye.CxCoreIrOneRemote);
            systemBoolKey.Add(BoolKey.ColorSpaceSupport, SystemInfoKeye.ColorSpaceSupport);
            systemBoolKey.Add(BoolKey.AiTechSupport, SystemInfoKeye.AiTechSupport);
            systemBoolKey.Add(BoolKey.B2bOptionSupport, SystemInfoKeye.B2bOptionSupport);
            systemBoolKey.Add(BoolKey.HotelDataReset, SystemInfoKeye.HotelDataReset);
            systemBoolKey.Add(BoolKey.HotelMenuDisplay, SystemInfoKeye.HotelMenuDisplay);
            systemBoolKey.Add(BoolKey.AppsDownloadable, SystemInfoKeye.AppsDownloadable);
            systemBoolKey.Add(BoolKey.UsbEnable, SystemInfoKeye.UsbEnable);
            systemBoolKey.Add(BoolKey.HotelAmbientEditable, SystemInfoKeye.EditAmbientSettingMenusInfo);

            // These hotel keys (4001 and up) sit in the bool SystemInfo range, which ends at 5000.
            // The int and string SystemInfo ranges end at 4000.
            systemBoolKey.Add(BoolKey.HotelClockTimerType, SystemInfoKeye.HotelClockTimerType);
            systemBoolKey.Add(BoolKey.HotelGenreTVOnOff, SystemInfoKeye.HotelGenreTVOnOff);
            systemBoolKey.Add(BoolKey.HotelSecurityModeHdmiEnable, SystemInfoKeye.HotelSecurityModeHdmiEnable);
            systemBoolKey.Add(BoolKey.HotelPictureMenuLock, SystemInfoKeye.HotelPictureMenuLock);
        }

        private void InitializeIntKey()
        {
            if (systemIntKey != null)
                return;

            systemIntKey = new Dictionary<IntKey, SystemInfoKeye>();

            systemIntKey.Add(IntKey.InfoLinkServerType, SystemInfoKeye.InfoLinkServerType);
            systemIntKey.Add(IntKey.RegionKind, SystemInfoKeye.RegionKind);
            systemIntKey.Add(IntKey.NumberOfTuner, SystemInfoKeye.NumberOfTuner);
            systemIntKey.Add(IntKey.NumberOfDtv, SystemInfoKeye.NumberOfDtv);
            systemIntKey.Add(IntKey.NumberOfAtv, SystemInfoKeye.NumberOfAtv);
            systemIntKey.Add(IntKey.EdenQuickSetting, SystemInfoKeye.EdenQuickSetting);
            systemIntKey.Add(IntKey.ErrorPopupOnOff, SystemInfoKeye.ErrorPopupOnOff);
            systemIntKey.Add(IntKey.PvrSupported, SystemInfoKeye.PvrSupported);
            systemIntKey.Add(IntKey.PanelResolutionHeight, SystemInfoKeye.PanelResolutionHeight);
            systemIntKey.Add(IntKey.RegionKindEnum, SystemInfoKeye.RegionKindEnum);
            systemIntKey.Add(IntKey.VirtualChannelSupport, SystemInfoKeye.VirtualChannelSupport);
            systemIntKey.Add(IntKey.DdrMemorySize, SystemInfoKeye.DdrMemorySize);
            systemIntKey.Add(IntKey.NumberOfPreloading, SystemInfoKeye.NumberOfPreloading);
            systemIntKey.Add(IntKey.NumberOfDisplay, SystemInfoKeye.NumberOfDisplay);
            systemIntKey.Add(IntKey.PlatformSmartType, SystemInfoKeye.PlatformSmartType);
            systemIntKey.Add(IntKey.FlashSize, SystemInfoKeye.FlashSize);
            systemIntKey.Add(IntKey.VoiceRecognitionSupported, SystemInfoKeye.VoiceRecognitionSupported);
            systemIntKey.Add(IntKey.TvModelType, SystemInfoKeye.TvModelType);
            systemIntKey.Add(IntKey.GameMode, SystemInfoKeye.GameMode);
            systemIntKey.Add(IntKey.DtvType, SystemInfoKeye.DtvType);
            systemIntKey.Add(IntKey.TizenYear, SystemInfoKeye.TizenYear);
            systemIntKey.Add(IntKey.MrtHpLine, SystemInfoKeye.MrtHpLine);
        }

        private void InitializeStrKey()
        {
            if (systemStrKey != null)
                return;

            systemStrKey = new Dictionary<StrKey, SystemInfoKeye>();

            systemStrKey.Add(StrKey.LocalSet, SystemInfoKeye.LocalSet);
            // The names differ between the two enums: SwVersion reads SoftwareVersion and
            // SwVersionModel reads ModelName.
            systemStrKey.Add(StrKey.SwVersion, SystemInfoKeye.SoftwareVersion);
            systemStrKey.Add(StrKey.SwVersionModel, SystemInfoKeye.ModelName);
            systemStrKey.Add(StrKey.BuildString, SystemInfoKeye.BuildString);
            systemStrKey.Add(StrKey.TizenVersion, SystemInfoKeye.TizenVersion);
        }
    }
}
