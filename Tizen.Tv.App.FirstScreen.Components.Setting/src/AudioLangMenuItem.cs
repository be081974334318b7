/*
 * Shows the TV audio-language title in quick settings and, when selected, opens the settings app
 * on one of two audio-language pages. The page depends on the configured region and, for some
 * regions, the country. IsIsdbAudioSpec makes that choice each time the item is selected. The
 * constructor always enables the item, and the voice sid lets a matching voice command select it.
 */
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Common.Wrapper.Config;
using Tizen.Tv.App.FirstScreen.Presentation;
using Tizen.TV.System.Config;

namespace Tizen.Tv.App.FirstScreen.Components.Setting
{
    /// <summary>
    /// The menu item of audio language
    /// </summary>
    public sealed class AudioLangMenuItem : CompSettingMenuBase
    {
        private bool flagDim;

        public AudioLangMenuItem(bool flagDim)
        {
            this.flagDim = flagDim;
            Enable = true;
        }

        public override void Update()
        {
            Title = ResourceAudioLang.Text(ResourceAudioLang.ETextType.Tv);
        }

        public override string VoiceMenuCommandSid()
        {
            return "TV_SID_EDEN_GO_TO_AUDIO_OPTIONS";
        }

        public override void OnSelected()
        {
            base.OnSelected();

            // One of the two pages is chosen on each selection: "audio-language-isdb" when
            // IsIsdbAudioSpec returns true, otherwise "audio-language-dvb-entry". Relocation type
            // None is passed in both branches.
            if (IsIsdbAudioSpec())
            {
                Logger.Debug("Launch menu with value of audio-language-isdb");
                CompSettingCommon.LaunchSettingApp("audio-language-isdb", CompSettingCommon.ERelocateType.None);
            }
            else
            {
                Logger.Debug("Launch menu with value of audio-language-dvb-entry");
                CompSettingCommon.LaunchSettingApp("audio-language-dvb-entry", CompSettingCommon.ERelocateType.None);
            }
        }

        /// <summary>
        /// The region-kind integer from config is cast to SystemInfoRegionE. Eight listed regions
        /// return true, CN, EG and KE depend on the country setting, and every other region returns
        /// false.
        /// </summary>
        private bool IsIsdbAudioSpec()
        {
            int region;
            ConfigAdapter.GetInstance().GetConfigInt(ConfigAdapter.EIntKey.RegionKind, out region);
            SystemInfoRegionE systemInfoRegion = (SystemInfoRegionE)region;
            Logger.Debug("KEY_REGION_KIND: " + region + " /systemInfoRegion: " + systemInfoRegion);

            switch (systemInfoRegion)
            {
                case SystemInfoRegionE.JP:
                case SystemInfoRegionE.AU:
                case SystemInfoRegionE.NZ:
                case SystemInfoRegionE.CL:
                case SystemInfoRegionE.PE:
                case SystemInfoRegionE.BR:
                case SystemInfoRegionE.MY:
                case SystemInfoRegionE.ID_ASIA:
                    return true;

                // For these three regions a country of EU or RU gives false and any other country
                // gives true. For example, region CN with country RU returns false, so
                // "audio-language-dvb-entry" is launched.
                case SystemInfoRegionE.CN:
                case SystemInfoRegionE.EG:
                case SystemInfoRegionE.KE:
                    int country;
                    ConfigAdapter.GetInstance().GetConfigInt(ConfigAdapter.EIntKey.Country, out country);
                    SystemInfoCountryE systemInfoCountry = (SystemInfoCountryE)country;
                    Logger.Debug("KEY_COUNTRY_SETTING: " + country + " /systemInfoCountry: " + systemInfoCountry);
                    if (systemInfoCountry == SystemInfoCountryE.EU || systemInfoCountry == SystemInfoCountryE.RU)
                    {
                        return false;
                    }

                    return true;

                // These named regions fall through to default, so they behave the same as any
                // region not listed in the switch.
                case SystemInfoRegionE.TR:
                case SystemInfoRegionE.IL:
                case SystemInfoRegionE.MAE:
                case SystemInfoRegionE.LATIN:
                case SystemInfoRegionE.APAC:
                case SystemInfoRegionE.RU:
                case SystemInfoRegionE.KSA:
                default:
                    return false;
            }
        }
    }
}
