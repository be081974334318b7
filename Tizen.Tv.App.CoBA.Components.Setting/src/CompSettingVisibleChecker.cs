/*
 * Decides from device configuration whether the subtitle menu, the caption menu, both or neither
 * should be shown. VisibilitySubtitleCaption is the entry point. It checks the national language
 * value first, then a chain of region, tuner and broadcast caption-mode checks for subtitles, and
 * falls back to asking CompSettingEnableChecker whether the caption menu is visible. Every check
 * reads configuration at call time, and nothing is cached between calls.
 */
using System;

using Tizen.TV.System.Config;

using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Broadcast.TVService;
using Tizen.TV.Broadcast.TVService.Types;
using Tizen.TV.Broadcast.TVService.API.Interface;

namespace Tizen.Tv.App.CoBA.Components.Setting
{
    public sealed class CompSettingVisibleChecker
    {
        /// <summary>
        /// The single instance is created when the type is initialised, and GetInstance returns it.
        /// </summary>
        private static readonly CompSettingVisibleChecker instance = new CompSettingVisibleChecker();

        public static CompSettingVisibleChecker GetInstance()
        {
            return instance;
        }

        public enum SubtitleCaption
        {
            None = 0,
            Subtitle,
            Caption,
            All
        };


        /// <summary>
        /// Only one language value, 3, takes the detailed path; any other value returns All
        /// immediately.
        /// </summary>
        public SubtitleCaption VisibilitySubtitleCaption()
        {
            int language = 0;
            FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.KEY_NATIONAL_LANG, out language);

            if (3 != language)
            {
                return SubtitleCaption.All;
            }


            // Subtitle support takes precedence, so when it holds the caption menu is never
            // queried.
            if (FlagSupportSubtilte())
            {
                return SubtitleCaption.Subtitle;
            }


            bool menuVisible;
            // If the Settings service is not ready or the lookup fails, this returns false and the
            // result becomes None, even though the caption menu might be visible.
            if (Singleton<CompSettingEnableChecker>.GetInstance().FlagMenuVisible(CompSettingEnableChecker.CAPTION_MENU_ID, out menuVisible))
            {
                if (menuVisible)
                {
                    return SubtitleCaption.Caption;
                }
            }


            return SubtitleCaption.None;

        }

        /// <summary>
        /// All three conditions must hold, and the region-kind configuration is read twice on this
        /// path, once per check.
        /// </summary>
        private bool FlagSupportSubtilte()
        {
            if (FlagATSC() == true)
            {
                FSLogger.Debug("ATSC region do not add subtitle component");
                return false;
            }

            if (!FlagSupportDTV())
            {
                FSLogger.Debug("DTV is not supported do not add subtitle component");
                return false;
            }


            if (!FlagRegionSupportSubtitle())
            {
                FSLogger.Debug("Region do not support subtilte. do not add subtitle component");
                return false;
            }

            return true;
        }

        private bool FlagRegionSupportSubtitle()
        {
            int regionKind = 0;
            FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.RegionKind, out regionKind);
            SystemInfoRegionE systemInfoRegion = (SystemInfoRegionE)regionKind;

            FSLogger.Debug("KEY_REGION_KIND: " + regionKind + " /systemInfoRegion: " + systemInfoRegion);
            // Each region is sent to one of four outcomes: no subtitles, a country check, a
            // caption data mode check, or subtitles shown by default.
            switch (systemInfoRegion)
            {
                case SystemInfoRegionE.DVB:
                case SystemInfoRegionE.UAE:
                case SystemInfoRegionE.OUC1:
                case SystemInfoRegionE.OUC2:
                case SystemInfoRegionE.AUS:
                case SystemInfoRegionE.NZL:
                case SystemInfoRegionE.NZLA:
                case SystemInfoRegionE.DB70:
                    return false;
                // The three SELA variants defer to the country setting.
                case SystemInfoRegionE.SELA:
                case SystemInfoRegionE.SELA_SMT:
                case SystemInfoRegionE.SELA_NST:
                    return FlagSelaCountrySupportSubtitle();
                case SystemInfoRegionE.ME:
                case SystemInfoRegionE.EU_MEDIA_BROADCAST:
                case SystemInfoRegionE.NORDIC:
                case SystemInfoRegionE.CIS:
                    return FlagDigtalCaptionMode();
            }
            // Any region not listed above, including values that match no enum member, allows
            // subtitles.
            return true;
        }

        /// <summary>
        /// Example: country NPL returns false, AUS or AUT depend on the caption data mode, and any
        /// other country returns true.
        /// </summary>
        private bool FlagSelaCountrySupportSubtitle()
        {
            int countryKind = 0;
            FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.CountrySetting, out countryKind);
            SystemInfoCountryE systemInfoCountry = (SystemInfoCountryE)countryKind;

            FSLogger.Debug("KEY_COUNTRY_SETTING: " + countryKind + " /systemInfoCountry: " + systemInfoCountry);
            switch (systemInfoCountry)
            {
                case SystemInfoCountryE.KHM:
                case SystemInfoCountryE.NPL:
                case SystemInfoCountryE.NZL:
                    return false;
                case SystemInfoCountryE.AUS:
                case SystemInfoCountryE.AUT:
                    return FlagDigtalCaptionMode();
            }
            return true;
        }

        /// <summary>
        /// Returns true only when the caption data mode is read successfully and is not Analog; a
        /// read failure or an exception gives false.
        /// </summary>
        private bool FlagDigtalCaptionMode()
        {
            try
            {
                // Queries the main profile with index 0.
                IDataControl dataProvider = TVServiceAPI.Instance().CreateDataControl(Profile.Main, 0);

                CaptionDataMode captionDataMode = CaptionDataMode.Invalid;
                // A return value greater than zero counts as success, and any other value is
                // treated as failure.
                if (dataProvider.GetCaptionDataMode(ref captionDataMode) > 0)
                {

                    FSLogger.Debug("captionDataMode: " + captionDataMode);
                    if (captionDataMode == CaptionDataMode.Analog)
                    {
                        return false;
                    }

                    return true;
                }
                else
                {
                    FSLogger.Error("GetCaptionDataMode failed");
                    return false;
                }
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);

                return false;
            }
        }

        /// <summary>
        /// Returns false only when either count is exactly 0, so negative counts still count as DTV
        /// support. Example: 1 tuner and 0 DTV gives false.
        /// </summary>
        private bool FlagSupportDTV()
        {
            int numOfDTV = -1;
            FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.NumberOfDtv, out numOfDTV);

            int numOfTuner = -1;
            FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.NumberOfTuner, out numOfTuner);

            FSLogger.Debug("KEY_NUM_OF_DTV: " + numOfDTV + " /KEY_NUM_OF_TUNER: " + numOfTuner);

            if (numOfTuner == 0 || numOfDTV == 0)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// True for USA, CA and USEC. In these regions FlagSupportSubtilte refuses subtitles before
        /// any other check runs.
        /// </summary>
        private bool FlagATSC()
        {
            int regionKind = 0;
            FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.RegionKind, out regionKind);
            SystemInfoRegionE systemInfoRegion = (SystemInfoRegionE)regionKind;


            FSLogger.Debug("KEY_REGION_KIND: " + regionKind + " /systemInfoRegion: " + systemInfoRegion);


            if (systemInfoRegion == SystemInfoRegionE.USA ||
                systemInfoRegion == SystemInfoRegionE.CA ||
                systemInfoRegion == SystemInfoRegionE.USEC)
            {
                return true;
            }

            return false;
        }
    }
}
