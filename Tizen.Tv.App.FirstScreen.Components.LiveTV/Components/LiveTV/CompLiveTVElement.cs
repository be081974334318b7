/*
 * Builds the launcher-icon UI JSON for one live TV source tile. Update fills a UIDataLauncher with
 * the parent component's movable state, the source name and a title from LiveTVUtil. It then
 * branches on the source: antenna (RF) tiles get either operator-key data or a broadcast-type
 * subtitle, while HDMI, RVU, AV and COMP tiles get a logo path and a source category looked up in
 * SourceManager. The filled data goes to ResourceLiveTV.GenerateLauncherIcon and the result
 * replaces UIJson. The parent given to the constructor must be a Component, and for RF tiles a
 * CompLiveTV, because Update reads its status and operator fields.
 */
using System;

using Tizen.TV.Broadcast.TVService.Types;

using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Components;
using Tizen.Tv.App.FirstScreen.Manager.Source;
using Tizen.Tv.App.FirstScreen.Presentation;

namespace Tizen.Tv.App.FirstScreen.Components.LiveTV
{
    public class CompLiveTVElement : Element
    {
        /// <summary>
        /// Source, HDMI port and MBR index that pick the source this tile shows; every lookup in
        /// Update is keyed from these three values, so they must be set before Update runs.
        /// </summary>
        public LiveTVParameter Param = null;
        /// <summary>
        /// The parent seen as a Component; it is null when the parent is some other Entity type,
        /// and then IsMovableState throws on the first Update.
        /// </summary>
        public Component ParentComp = null;

        #region ### Element Construct

        public CompLiveTVElement(Entity parent, LiveTVParameter param) : base(parent)
        {
            Param = param;
            ParentComp = parent as Component;
        }

        #endregion

        #region ### Element Override Functions

        public override void Update()
        {
            using (var t = new CheckTime("LiveTV::Update"))
            {
                UIDataLauncher data = new UIDataLauncher();
                // Computed first because both source branches pick their icon from this flag.
                data.is_moveable = IsMovableState();
                data.source = Param.Source.ToString();
                // For set-top sources this title is also the name used to look up the brand logo;
                // if it is null, SetLauncherDataSTB leaves the icon and category unset.
                data.title = LiveTVUtil.GetLauncherText(Param.Source, Param.HdmiPort, Param.MbrIndex);

                Logger.Info($"{Param.Source}, {Param.HdmiPort}, {Param.MbrIndex} => {data.source}, {data.title}");

                // TVPlus, UI, LIVE, TVBOX, DTV and Unknown fall to default and keep only the base
                // fields set above.
                switch (Param.Source)
                {
                case EParamSource.RF:
                    SetLauncherDataRF(ref data);
                    break;
                case EParamSource.HDMI:
                case EParamSource.RVU:
                case EParamSource.AV:
                case EParamSource.COMP:
                    SetLauncherDataSTB(ref data);
                    break;
                default:
                    break;
                }

                // Replaces UIJson on every call, so the icon always reflects the state read during
                // this update.
                UIJson = ResourceLiveTV.GenerateLauncherIcon(data);
            }
        }

        #endregion

        #region ### Internal functions

        /// <summary>
        /// True only when the parent reports EStatus.Movable; this flag picks the source-style icon
        /// over the launcher-style icon in both branches.
        /// </summary>
        private bool IsMovableState()
        {
            if (ParentComp.Status() == Component.EStatus.Movable)
            {
                Logger.Debug($"{ParentComp.ID} is MovableState.");
                return true;
            }

            return false;
        }

        /// <summary>
        /// Resolves the focused icon in two stages: first a per-source icon override from
        /// SourceManager, then a brand logo. Returns null when neither applies.
        /// </summary>
        private string GetLogoIconPath(string sourceName, bool isMovable)
        {
            SourceManager.GetInstance().GetSourceInfo(LiveTVUtil.GetSourceIDForSourceManager(Param.Source, Param.HdmiPort, Param.MbrIndex), out var stb);

            Logger.Error($"[Check SourceInfo] Conditions:{stb?.Conditions}, IconPath:{stb?.IconPath}, OrgIconPath:{stb?.OrgIconPath}");

            // The override applies only when a record exists and its IconPath is non-null and
            // differs from OrgIconPath; a null IconPath makes the comparison null rather than
            // false, so the override is skipped.
            if (stb != null && stb.IconPath?.Equals(stb.OrgIconPath) == false)
            {
                // Movable tiles take the overridden path directly. Non-movable tiles return null
                // when the condition check fails and otherwise fall through to the brand-logo
                // lookup.
                if (isMovable) // isMovable == true
                    return stb.IconPath;
                else if (!stb.Conditions.HasFlag(ESourceCondition.None))
                    return null;
            }

            //!< Source == STB
            BrandLogo brandLogo = BrandLogo.GetInstance();
            // Existence is always checked against the Launcher logo set, even when the movable
            // path below then reads from the Source set.
            var hasBrandLogo = brandLogo.HasBrandLogo(BrandLogo.EBrandLogoType.Launcher, sourceName);
            Logger.Debug("[Check Brand Logo] " + sourceName + " => " + hasBrandLogo.ToString());

            if (hasBrandLogo == true)
            {
                Tuple<string, string> outLogo = null;
                string intermsOfIconPath = null;

                // Movable tiles use the Source base path with Item1; others use the Launcher base
                // path with Item2. Example: base path "/logos" and Item2 "x.png" give
                // "/logos/x.png".
                if (isMovable)
                {
                    BrandLogo.GetInstance().GetBrandLogo(BrandLogo.EBrandLogoType.Source, sourceName, out outLogo);
                    intermsOfIconPath = BrandLogo.GetInstance().BasePath(BrandLogo.EBrandLogoType.Source) + "/" + outLogo.Item1;
                    Logger.Debug($"[LogoPath] {outLogo.Item1} ({intermsOfIconPath})");
                }
                else
                {
                    BrandLogo.GetInstance().GetBrandLogo(BrandLogo.EBrandLogoType.Launcher, sourceName, out outLogo);
                    intermsOfIconPath = BrandLogo.GetInstance().BasePath(BrandLogo.EBrandLogoType.Launcher) + "/" + outLogo.Item2;
                    Logger.Debug($"[LogoPath] {outLogo.Item2} ({intermsOfIconPath})");
                }

                Logger.Debug("[Set Brand Logo Image Path] '" + intermsOfIconPath + "'");
                return intermsOfIconPath;
            }

            return null;
        }

        /// <summary>
        /// Runs only with a non-null title. It sets the focused icon from GetLogoIconPath and
        /// queries SourceManager again with the same source ID to fill source_category, which stays
        /// null when no record is found.
        /// </summary>
        private void SetLauncherDataSTB(ref UIDataLauncher launcherData)
        {
            if (launcherData.title != null)
            {
                launcherData.focused_icon = GetLogoIconPath(launcherData.title, launcherData.is_moveable);

                SourceManager.GetInstance().GetSourceInfo(LiveTVUtil.GetSourceIDForSourceManager(Param.Source, Param.HdmiPort, Param.MbrIndex), out var stb);
                launcherData.source_category = (stb != null) ? stb.SourceCategory.ToString() : null;

                Logger.Info($"source category: {launcherData.source_category}");
            }
        }

        /// <summary>
        /// Takes one of two paths for antenna sources. If the parent has an operator-key name, the
        /// tile is relabelled as that operator. Otherwise a subtitle is chosen from the antenna and
        /// service modes. The explicit cast throws if ParentComp is a Component that is not a
        /// CompLiveTV, while a null parent reaches the else branch.
        /// </summary>
        private void SetLauncherDataRF(ref UIDataLauncher launcherData)
        {
            CompLiveTV comp = (CompLiveTV)ParentComp;

            if (comp?.TVKeyOperatorName != null)
            {
                Logger.Debug($"Set LiveTV element to TVKey [{comp?.TVKeyOperatorName}, {comp?.TVKeyOperatorLogo}, {comp?.TVKeyOperatorSourceLogo}]");

                // The source is overwritten and the subtitle cleared, so the tile shows only the
                // operator name and logo; the movable flag picks the source logo over the launcher
                // logo.
                launcherData.source = "TVKEY";
                launcherData.title = comp?.TVKeyOperatorName;
                launcherData.subtitle = null;

                if (launcherData.is_moveable)
                {
                    launcherData.focused_icon = comp?.TVKeyOperatorSourceLogo;
                }
                else
                {
                    launcherData.focused_icon = comp?.TVKeyOperatorLogo;
                }
            }
            else
            {
                var antennaCountForKor = LiveTVUtil.GetAntennaCountForKOR();
                var digitalCountryCode = LiveTVUtil.GetDigitalCountryCode();

                Logger.Debug($"[DigitalCountryCode] {digitalCountryCode}, [AntennaCount] {antennaCountForKor}");

                // A subtitle is skipped only when the country code is 2 and the antenna count is 1
                // or less. For example, code 2 with a count of 1 gives no subtitle, code 2 with a
                // count of 2 gets one, and any other code always gets one.
                if (digitalCountryCode != 2 || (digitalCountryCode == 2 && antennaCountForKor > 1))
                {
                    // Both modes are read before branching; the service mode matters only in the
                    // satellite case.
                    var antennaMode = TVServiceManager.GetInstance().GetAntennaMode();
                    var serviceMode = TVServiceManager.GetInstance().GetServiceMode();

                    Logger.Info($"[antennaMode] {antennaMode}, [serviceMode] {serviceMode}");

                    switch (antennaMode)
                    {
                    case AntennaMode.Air:
                        // Country codes in this list get the Terrestrial text, and all others get
                        // the Air text.
                        switch (digitalCountryCode)
                        {
                        case 0:
                        case 1:
                        case 2:
                        case 34:
                        case 44:
                        case 50:
                        case 63:
                        case 64:
                        case 65:
                        case 67:
                        case 69:
                        case 71:
                        case 72:
                        case 73:
                        case 74:
                        case 80:
                        case 87:
                            launcherData.subtitle = ResourceLiveTV.Text(ResourceLiveTV.ETextType.Terrestrial);
                            break;
                        default:
                            launcherData.subtitle = ResourceLiveTV.Text(ResourceLiveTV.ETextType.Air);
                            break;
                        }
                        break;
                    // Cable gets a single fixed text regardless of the country code.
                    case AntennaMode.Cable:
                        launcherData.subtitle = ResourceLiveTV.Text(ResourceLiveTV.ETextType.Cable);
                        break;
                    case AntennaMode.Satellite:
                        launcherData.subtitle = SatelliteServiceName(serviceMode, digitalCountryCode);
                        break;
                    // Any other antenna mode leaves the subtitle as it was.
                    default:
                        break;
                    }

                    Logger.Error($"LiveTV subtitle [{launcherData.subtitle}]");
                }
            }
        }

        /// <summary>
        /// Maps the satellite service mode to a localized label. Every path assigns a value: modes
        /// without a dedicated text, including the grouped cases and the default, fall back to the
        /// generic Satellite text.
        /// </summary>
        private string SatelliteServiceName(ServiceMode serviceMode, int digitalCountryCode)
        {
            string satelliteName;

            switch (serviceMode)
            {
            case ServiceMode.DishNetwork:
            case ServiceMode.DishWally:
            case ServiceMode.DistHopper:
            case ServiceMode.DirecTVSWM3:
                satelliteName = ResourceLiveTV.Text(ResourceLiveTV.ETextType.Satellite);
                break;
            case ServiceMode.BellExpressVu:
                satelliteName = ResourceLiveTV.Text(ResourceLiveTV.ETextType.Satellite_BellExpressVu);
                break;
            case ServiceMode.TivuONID1:
                satelliteName = ResourceLiveTV.Text(ResourceLiveTV.ETextType.Satellite_TivuONID1);
                break;
            case ServiceMode.TivuONID2:
                satelliteName = ResourceLiveTV.Text(ResourceLiveTV.ETextType.Satellite_TivuONID2);
                break;
            // This mode alone also depends on the country code: code 14 and code 42 each get their
            // own text, and any other code gets the plain TivuONID3 text.
            case ServiceMode.TivuONID3:
                bool isItaly = digitalCountryCode == 14;
                if (isItaly)
                {
                    satelliteName = ResourceLiveTV.Text(ResourceLiveTV.ETextType.Satellite_TivuONID3_Italy);
                }
                else
                {
                    bool isRussia = digitalCountryCode == 42;
                    if (isRussia)
                    {
                        satelliteName = ResourceLiveTV.Text(ResourceLiveTV.ETextType.Satellite_TivuONID3_Russia);
                    }
                    else
                    {
                        satelliteName = ResourceLiveTV.Text(ResourceLiveTV.ETextType.Satellite_TivuONID3);
                    }
                }
                break;
            case ServiceMode.TivuONID4:
                satelliteName = ResourceLiveTV.Text(ResourceLiveTV.ETextType.Satellite_TivuONID4);
                break;
            case ServiceMode.TivuONID5:
                satelliteName = ResourceLiveTV.Text(ResourceLiveTV.ETextType.Satellite_TivuONID5);
                break;
            case ServiceMode.TivuONID6:
                satelliteName = ResourceLiveTV.Text(ResourceLiveTV.ETextType.Satellite_TivuONID6);
                break;
            case ServiceMode.TivuONID7:
                satelliteName = ResourceLiveTV.Text(ResourceLiveTV.ETextType.Satellite_TivuONID7);
                break;
            case ServiceMode.HughesNetwork:
            case ServiceMode.HospitilityNetwork:
            case ServiceMode.HughesVip210:
            case ServiceMode.HughesVip211:
                satelliteName = ResourceLiveTV.Text(ResourceLiveTV.ETextType.Satellite);
                break;
            case ServiceMode.StarCH32767:
                satelliteName = ResourceLiveTV.Text(ResourceLiveTV.ETextType.Satellite_StarCH32767);
                break;
            case ServiceMode.StarCH32768:
                satelliteName = ResourceLiveTV.Text(ResourceLiveTV.ETextType.Satellite_StarCH32768);
                break;
            case ServiceMode.StarCH32769:
                satelliteName = ResourceLiveTV.Text(ResourceLiveTV.ETextType.Satellite_StarCH32769);
                break;
            case ServiceMode.StarCH32770:
                satelliteName = ResourceLiveTV.Text(ResourceLiveTV.ETextType.Satellite_StarCH32770);
                break;
            case ServiceMode.StarCH32771:
                satelliteName = ResourceLiveTV.Text(ResourceLiveTV.ETextType.Satellite_StarCH32771);
                break;
            case ServiceMode.StarCH32772:
                satelliteName = ResourceLiveTV.Text(ResourceLiveTV.ETextType.Satellite_StarCH32772);
                break;
            case ServiceMode.SkyMex:
                satelliteName = ResourceLiveTV.Text(ResourceLiveTV.ETextType.Satellite_SkyMex);
                break;
            case ServiceMode.SkyBra:
                satelliteName = ResourceLiveTV.Text(ResourceLiveTV.ETextType.Satellite_SkyBra);
                break;
            case ServiceMode.SkyItaly:
            case ServiceMode.SkyAustria:
            case ServiceMode.SkyGermany:
                satelliteName = ResourceLiveTV.Text(ResourceLiveTV.ETextType.Satellite);
                break;
            case ServiceMode.SkyNzealand:
                satelliteName = ResourceLiveTV.Text(ResourceLiveTV.ETextType.Satellite_SkyNzealand);
                break;
            case ServiceMode.SkyIreland:
                satelliteName = ResourceLiveTV.Text(ResourceLiveTV.ETextType.Satellite_SkyIreland);
                break;
            case ServiceMode.SkyUK:
                satelliteName = ResourceLiveTV.Text(ResourceLiveTV.ETextType.Satellite_SkyUK);
                break;
            case ServiceMode.TherayN2:
                satelliteName = ResourceLiveTV.Text(ResourceLiveTV.ETextType.Satellite_TherayN2);
                break;
            case ServiceMode.TherayN3:
                satelliteName = ResourceLiveTV.Text(ResourceLiveTV.ETextType.Satellite_TherayN3);
                break;
            case ServiceMode.TherayN4:
                satelliteName = ResourceLiveTV.Text(ResourceLiveTV.ETextType.Satellite_TherayN4);
                break;
            case ServiceMode.TherayN5:
                satelliteName = ResourceLiveTV.Text(ResourceLiveTV.ETextType.Satellite_TherayN5);
                break;
            case ServiceMode.TherayN6:
                satelliteName = ResourceLiveTV.Text(ResourceLiveTV.ETextType.Satellite_TherayN6);
                break;
            case ServiceMode.NorDigitalDzDD:
            case ServiceMode.NorDigitalDzDN:
            case ServiceMode.NorDigitalDzDB:
            case ServiceMode.NorDigitalSaSatD:
                satelliteName = ResourceLiveTV.Text(ResourceLiveTV.ETextType.Satellite);
                break;
            case ServiceMode.NorDigitalSaSatC:
                satelliteName = ResourceLiveTV.Text(ResourceLiveTV.ETextType.Satellite_NorDigitalSaSatC);
                break;
            case ServiceMode.NorDigitalSaSatE:
                satelliteName = ResourceLiveTV.Text(ResourceLiveTV.ETextType.Satellite_NorDigitalSaSatE);
                break;
            case ServiceMode.Bev:
                satelliteName = ResourceLiveTV.Text(ResourceLiveTV.ETextType.Satellite_Bev);
                break;
            default:
                satelliteName = ResourceLiveTV.Text(ResourceLiveTV.ETextType.Satellite);
                break;
            }

            return satelliteName;
        }

        #endregion
    }
}
