/*
 * Builds the audio options entry of a settings menu, which sends a KPI event when chosen and then
 * either shows a disabled message or opens a settings page. The page is chosen from the device's
 * configured region and, for some regions, its country setting. The dim flag given at construction
 * sets both the item's enabled state and whether selection only shows the disabled information.
 */
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.System.Config;
using static Tizen.TV.Service.CoBA.Common.FSConfigAdapter;

namespace Tizen.Tv.App.CoBA.Components.Setting
{
    public sealed class AudioLangMenuItem : CompSettingMenuBase
    {
        private bool flagDim;

        /// <summary>
        /// Kept only for the KPI selection event in OnSelected.
        /// </summary>
        private Element parent;

        public AudioLangMenuItem(Tizen.TV.Service.CoBA.BPI.Element parent, bool flagDim)
        {
            FSLogger.Debug($"flagDim: {flagDim}");
            ID = "AudioLanguageSetting";
            this.parent = parent;
            // Do not use this.ParentElement = parent; 
            // if it is used because it prevents KPI information for the parent to be output

            this.flagDim = flagDim;
            // A dimmed item starts disabled, so flagDim = true gives Enable = false.
            Enable = !flagDim;
        }

        public override void Update()
        {
            Title = ResourceAudioLang.Text(ResourceAudioLang.TextType.AudioOption);
        }

        public override string VoiceMenuCommandSid()
        {
            return "TV_SID_EDEN_GO_TO_AUDIO_OPTIONS";
        }

        public override void OnSelected()
        {
            base.OnSelected();

            KPIManager.SendMenuSelect(this, parent);
            // When the disabled information is shown, no settings page is launched.
            if (AudioLangCommon.ShowDisableInfomation(flagDim))
            {
                FSLogger.Debug("ShowDisableInfomation");
            }
            else if (IsIsdbAudioSpec())
            {
                FSLogger.Debug("Launch menu with value of audio-language-isdb");
                CompSettingCommon.LaunchSettingApp("audio-language-isdb", CompSettingCommon.RelocateType.None);
            }
            else
            {
                FSLogger.Debug("Launch menu with value of audio-language-dvb-entry");
                CompSettingCommon.LaunchSettingApp("audio-language-dvb-entry", CompSettingCommon.RelocateType.None);
            }
        }

        /// <summary>
        /// Maps the configured region kind to a yes or no answer for the ISDB audio page by casting
        /// the raw config integer to the region enum.
        /// </summary>
        private bool IsIsdbAudioSpec()
        {
            GetInstance().GetConfigInt(IntKey.RegionKind, out int systemInfoRegionValue);
            SystemInfoRegionE systemInfoRegion = (SystemInfoRegionE)systemInfoRegionValue;
            FSLogger.Debug($"KEY_REGION_KIND: {systemInfoRegionValue.ToString()} " +
                $"/systemInfoRegion: {systemInfoRegion.ToString()}");

            switch (systemInfoRegion)
            {
                // ISDB audio uses default text
                case SystemInfoRegionE.SYS_REGION_MENA:  // Unknown MENA
                case SystemInfoRegionE.SYS_REGION_AS:   // Asia
                case SystemInfoRegionE.SYS_REGION_OS:   // Wave
                case SystemInfoRegionE.SYS_REGION_EP:   // Europe France
                case SystemInfoRegionE.SYS_REGION_XI:   // Wave World
                case SystemInfoRegionE.SYS_REGION_NT:   // Croatia
                case SystemInfoRegionE.SYS_REGION_NR:   // Norway
                case SystemInfoRegionE.SYS_REGION_SD:   // Denmark
                    return true;

                // ISDB audio uses abbreviated text
                case SystemInfoRegionE.SYS_REGION_RU:   // Russia
                case SystemInfoRegionE.SYS_REGION_KZ:   // Kakhzstan
                case SystemInfoRegionE.SYS_REGION_XT:   // Global
                    // Only these three regions also depend on the country setting, which is read
                    // and cast the same way as the region.
                    GetInstance().GetConfigInt(IntKey.CountrySetting, out int systemInfoCountryValue);
                    SystemInfoCountryE systemInfoCountry = (SystemInfoCountryE)systemInfoCountryValue;
                    FSLogger.Debug($"KEY_COUNTRY_SETTING: {systemInfoCountryValue.ToString()} " +
                        $"/systemInfoCountry: {systemInfoCountry.ToString()}");

                    // For example, region RU with country JP gives false, so the DVB page opens;
                    // RU with any other country gives true.
                    if (systemInfoCountry == SystemInfoCountryE.SYS_COUNTRY_AMERICA ||
                        systemInfoCountry == SystemInfoCountryE.SYS_COUNTRY_JP)
                    {
                        return false;
                    }
                    else
                    {
                        return true;
                    }

                // ISDB audio doesn't apply to regions below
                case SystemInfoRegionE.SYS_REGION_AM:   // America
                case SystemInfoRegionE.SYS_REGION_EU:   // Europe
                case SystemInfoRegionE.SYS_REGION_WA:   // Middle East
                case SystemInfoRegionE.SYS_REGION_AK:   // Kakhzstan
                case SystemInfoRegionE.SYS_REGION_WC:   // Wave Hero
                case SystemInfoRegionE.SYS_REGION_OL:   // Wave Cambodia
                case SystemInfoRegionE.SYS_REGION_NULL:
                // Region values not named in any case, including ones with no enum name, fall here
                // and give false.
                default:
                    return false;
            }
        }
    }
}
