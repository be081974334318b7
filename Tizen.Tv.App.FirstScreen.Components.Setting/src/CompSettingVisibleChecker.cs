/*
 * Decides which subtitle and caption setting entries to show, using integer config keys read
 * through ConfigAdapter and, in some regions, the caption data mode reported by the TV service.
 * VisibilitySubtitleCaption is the only public entry point. It runs the subtitle checks first and
 * the caption checks second, so a device that passes both gets Subtitle. The class holds no state,
 * so every call reads the region, country and tuner keys again, and each helper that needs the
 * region reads that key itself.
 */
using System.Diagnostics;
using Tizen.TV.Broadcast.TVService;
using Tizen.TV.Broadcast.TVService.API.Interface;
using Tizen.TV.Broadcast.TVService.Types;
using Tizen.TV.System.Config;
using Log = Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Common.Wrapper.Config;

namespace Tizen.Tv.App.FirstScreen.Components.Setting
{
    public sealed class CompSettingVisibleChecker
    {
        /// <summary>
        /// Result of VisibilitySubtitleCaption. All is returned without any capability check, and
        /// Subtitle and Caption cannot both be returned by one call.
        /// </summary>
        public enum ESubtitleCaption
        {
            None,
            Subtitle,
            Caption,
            All
        }
        /// <summary>
        /// Created once when the type is initialized; GetInstance always returns this same object.
        /// </summary>
        static readonly CompSettingVisibleChecker instance = new CompSettingVisibleChecker();
        public static CompSettingVisibleChecker GetInstance()
        {
            return instance;
        }
        /// <summary>
        /// Only a SubtitleCaption config value of exactly 3 leads to the capability checks; any
        /// other value, including 0, returns All at once. After that, subtitle support wins over
        /// caption support, and None means neither check passed.
        /// </summary>
        public ESubtitleCaption VisibilitySubtitleCaption()
        {
            int value;
            ConfigAdapter.GetInstance().GetConfigInt(ConfigAdapter.EIntKey.SubtitleCaption, out value);
            if (3 != value)
            {
                return ESubtitleCaption.All;
            }
            if (FlagSupportSubtilte())
            {
                return ESubtitleCaption.Subtitle;
            }
            if (FlagSupportISDBCaption())
            {
                return ESubtitleCaption.Caption;
            }
            else 
                return ESubtitleCaption.None;
        }

        /// <summary>
        /// Subtitles need three checks, run in this order and stopping at the first failure: the
        /// region is not ATSC, neither the DTV count nor the tuner count is zero, and the region
        /// allows subtitles.
        /// </summary>
        private bool FlagSupportSubtilte()
        {
            if (FlagATSC())
            {
                Common.Logger.Debug("ATSC region do not add subtitle component");
                return false;
            }
            if (!FlagSupportDTV())
            {
                Common.Logger.Debug("DTV is not supported do not add subtitle component");
                return false;
            }
            if (!FlagRegionSupportSubtitle())
            {
                Common.Logger.Debug("Region do not support subtilte. do not add subtitle component");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Captions are possible only in the listed regions; any other region gives false. In
        /// Brazil and Japan the result is the inverse of FlagDigtalCaptionMode. A failed or
        /// throwing caption mode query yields false there, so captions are then reported as
        /// supported.
        /// </summary>
        private bool FlagSupportISDBCaption()
        {
            int value;
            ConfigAdapter.GetInstance().GetConfigInt(ConfigAdapter.EIntKey.RegionKind, out value);
            SystemInfoRegionE systemInfoRegion = (SystemInfoRegionE)value;
            Common.Logger.Debug("KEY_REGION_KIND: " + value + " /systemInfoRegion: " + systemInfoRegion);

            switch (systemInfoRegion)
            {
                case SystemInfoRegionE.SYSTEM_INFO_REGION_CHILE:
                case SystemInfoRegionE.SYSTEM_INFO_REGION_PANAMA:
                case SystemInfoRegionE.SYSTEM_INFO_REGION_COLOMBIA:
                    {
                        return FlagSelaCountrySupportCaption();
                    }

                case SystemInfoRegionE.SYSTEM_INFO_REGION_BRAZIL:
                case SystemInfoRegionE.SYSTEM_INFO_REGION_JAPAN:
                    {
                        return !FlagDigtalCaptionMode();
                    }

                default:
                    return false;
            }
        }

        /// <summary>
        /// In the Chile, Panama and Colombia regions the country setting refines caption support:
        /// Argentina and Uruguay follow the inverted caption data mode, and every other country is
        /// allowed.
        /// </summary>
        private bool FlagSelaCountrySupportCaption()
        {
            int value;
            ConfigAdapter.GetInstance().GetConfigInt(ConfigAdapter.EIntKey.Country, out value);
            SystemInfoCountryE systemInfoCountry = (SystemInfoCountryE)value;
            Common.Logger.Debug("KEY_COUNTRY_SETTING: " + value + " /systemInfoCountry: " + systemInfoCountry);

            switch (systemInfoCountry)
            {
                case SystemInfoCountryE.SYSTEM_INFO_COUNTRY_ARGENTINA:
                case SystemInfoCountryE.SYSTEM_INFO_COUNTRY_URUGUAY:
                {
                        return !FlagDigtalCaptionMode();
                    }

                default:
                {
                        return true;
                }
            }
        }

        /// <summary>
        /// Subtitle support by region. The first group is always refused, the Chile/Colombia/Panama
        /// group defers to the country check, the next group follows FlagDigtalCaptionMode
        /// directly, and any unlisted region allows subtitles. Example: region Chile, country
        /// Argentina, caption mode Field makes FlagDigtalCaptionMode false. Subtitles are then off,
        /// the caption path returns !false, and VisibilitySubtitleCaption yields Caption.
        /// </summary>
        private bool FlagRegionSupportSubtitle()
        {
            int value;
            ConfigAdapter.GetInstance().GetConfigInt(ConfigAdapter.EIntKey.RegionKind, out value);
            SystemInfoRegionE systemInfoRegion = (SystemInfoRegionE)value;
            Common.Logger.Debug("KEY_REGION_KIND: " + value + " /systemInfoRegion: " + systemInfoRegion);

            switch (systemInfoRegion)
            {
                case SystemInfoRegionE.SYSTEM_INFO_REGION_MEXICO:
                case SystemInfoRegionE.SYSTEM_INFO_REGION_KOREA:
                case SystemInfoRegionE.SYSTEM_INFO_REGION_ONSTART:
                case SystemInfoRegionE.SYSTEM_INFO_REGION_NBERROR_S04:
                case SystemInfoRegionE.SYSTEM_INFO_REGION_NBERROR_S07:
                case SystemInfoRegionE.SYSTEM_INFO_REGION_NBERROR_S09:
                case SystemInfoRegionE.SYSTEM_INFO_REGION_NBERROR_S10:
                case SystemInfoRegionE.SYSTEM_INFO_REGION_NBERROR_S11:
                    {
                        return false;
                    }

                case SystemInfoRegionE.SYSTEM_INFO_REGION_CHILE:
                case SystemInfoRegionE.SYSTEM_INFO_REGION_COLOMBIA:
                case SystemInfoRegionE.SYSTEM_INFO_REGION_PANAMA:
                {
                        return FlagSelaCountrySupportSubtitle();
                    }

                // Serbia and Croatia are not in FlagSupportISDBCaption, so in those regions a
                // caption mode other than Field turns subtitles on, and Field leads to None.
                case SystemInfoRegionE.SYSTEM_INFO_REGION_BRAZIL:
                case SystemInfoRegionE.SYSTEM_INFO_REGION_JAPAN:
                case SystemInfoRegionE.SYSTEM_INFO_REGION_SERBIA:
                case SystemInfoRegionE.SYSTEM_INFO_REGION_CROATIA:
                {
                        return FlagDigtalCaptionMode();
                }

                default:
                    {
                        return true;
                }
            }
        }

        /// <summary>
        /// For Argentina and Uruguay the subtitle country check gives the opposite answer to the
        /// caption country check for the same caption mode. Ecuador, Paraguay and Peru never get
        /// subtitles.
        /// </summary>
        private bool FlagSelaCountrySupportSubtitle()
        {
            int value;
            ConfigAdapter.GetInstance().GetConfigInt(ConfigAdapter.EIntKey.Country, out value);
            SystemInfoCountryE systemInfoCountry = (SystemInfoCountryE)value;
            Common.Logger.Debug("KEY_COUNTRY_SETTING: " + value + " /systemInfoCountry: " + systemInfoCountry);

            switch (systemInfoCountry)
            {
                case SystemInfoCountryE.SYSTEM_INFO_COUNTRY_ECUADOR:
                case SystemInfoCountryE.SYSTEM_INFO_COUNTRY_PARAGUAY:
                case SystemInfoCountryE.SYSTEM_INFO_COUNTRY_PERU:
                {
                        return false;
                    }

                case SystemInfoCountryE.SYSTEM_INFO_COUNTRY_ARGENTINA:
                case SystemInfoCountryE.SYSTEM_INFO_COUNTRY_URUGUAY:
                {
                        return FlagDigtalCaptionMode();
                    }

                default:
                {
                        return true;
                    }
            }
        }

        /// <summary>
        /// Asks the TV service for the caption data mode through a new data control on
        /// Profile.Service. A positive return means the query worked: Field gives false and any
        /// other mode gives true. A non-positive return or any exception also gives false.
        /// </summary>
        private bool FlagDigtalCaptionMode()
        {
            try
            {
                IDataControl dataControl = TVServiceAPI.Instance().CreateDataControl(Profile.Service, 0);

                CaptionDataMode captionDataMode = CaptionDataMode.Invalid;
                if (dataControl.GetCaptionDataMode(ref captionDataMode) > 0)
                {
                    Common.Logger.Debug("captionDataMode: " + captionDataMode);
                    if (captionDataMode == CaptionDataMode.Field) //field
                    {
                        return false;
                    }
                    return true;
                }
                Common.Logger.Error("GetCaptionDataMode failed");
                return false;
            }
            catch (System.Exception e)
            {
                Common.Logger.Exception(e);
                return false;
            }
        }
        /// <summary>
        /// Only a zero DTV count or a zero tuner count refuses DTV support; any other value,
        /// including a negative one, passes.
        /// </summary>
        private bool FlagSupportDTV()
        {
            int numOfDTV = -1;
            ConfigAdapter.GetInstance().GetConfigInt(ConfigAdapter.EIntKey.NumberOfDtv, out numOfDTV);
            int numOfTuners = -1;
            ConfigAdapter.GetInstance().GetConfigInt(ConfigAdapter.EIntKey.NumberOfTuner, out numOfTuners);
            Common.Logger.Debug("KEY_NUM_OF_DTV: " + numOfDTV + " /KEY_NUM_OF_TUNER: " + numOfTuners);

            if (0 == numOfTuners || 0 == numOfDTV)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// USA, Canada and the DTVAIR region count as ATSC. FlagSupportSubtilte checks this first
        /// and refuses subtitles here before any other check runs.
        /// </summary>
        private bool FlagATSC()
        {
            int value;
            ConfigAdapter.GetInstance().GetConfigInt(ConfigAdapter.EIntKey.RegionKind, out value);
            SystemInfoRegionE systemInfoRegion = (SystemInfoRegionE)value;
            Common.Logger.Debug("KEY_REGION_KIND: " + value + " /systemInfoRegion: " + systemInfoRegion);
            if (systemInfoRegion == SystemInfoRegionE.SYSTEM_INFO_REGION_USA ||
                systemInfoRegion == SystemInfoRegionE.SYSTEM_INFO_REGION_CANADA ||
                systemInfoRegion == SystemInfoRegionE.SYSTEM_INFO_REGION_DTVAIR)
                return true;
            return false;
        }
    }
}
