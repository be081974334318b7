/*
 * Builds the launcher tile data for a LiveTV component and turns it into UI JSON. Update reads the
 * parent CompLiveTV's current parameters and fills a UIDataLauncher with movability, source name
 * and title. It then hands the data to a source-specific step: RF gets a TV key operator identity
 * or an antenna-based subtitle, while HDMI, RVU, AV and COMP get a logo path and a source category
 * from SourceManager. The RF step passes OnAntennaCountChanged as a callback, which reruns Update
 * and then asks the parent to refresh its item. Movability is read once per update and decides
 * which icon each step picks.
 */
using System;
using Tizen.TV.Broadcast.TVService;
using Tizen.TV.Broadcast.TVService.Types;
using Tizen.TV.ContextAware;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.Core.Manager;
using Tizen.TV.System.Mbr;
using static Tizen.Tv.App.CoBA.Components.LiveTV.LiveTVUtil;
using static Tizen.Tv.App.CoBA.Components.LiveTV.ResourceLiveTV;
using Component = Tizen.TV.Service.CoBA.Core.Component;
using TextType = Tizen.Tv.App.CoBA.Components.LiveTV.ResourceLiveTV.TextType;

namespace Tizen.Tv.App.CoBA.Components.LiveTV
{
    public class CompLiveTVElement : Element
    {
        /// <summary>
        /// Overwritten with the parent's Param at the start of every Update, so the constructor
        /// value only matters until the first update; GetLogoIconPath and SetLauncherDataSTB read
        /// it afterwards.
        /// </summary>
        public LiveTVParameter Param = null;
        /// <summary>
        /// Set with an as-cast, so it is null when the parent is not a Component; Update further
        /// requires it to be a CompLiveTV.
        /// </summary>
        public Component ParentComp = null;

        public CompLiveTVElement(Entity parent, LiveTVParameter param) : base(parent)
        {
            Param = param;
            ParentComp = parent as Component;
        }

        ~CompLiveTVElement()
        {

        }

        /// <summary>
        /// Rebuilds UIJson from scratch on each call, inside a CheckTime scope labelled
        /// LiveTV::Update that is disposed when the block ends.
        /// </summary>
        public override void Update()
        {
            using (CheckTime dbg = new CheckTime("LiveTV::Update"))
            {
                CompLiveTV comp = ParentComp as CompLiveTV;
                // Throws instead of continuing when the parent is missing or is another kind of
                // component, because the parameters and TV key data come from CompLiveTV.
                if (null == comp)
                {
                    throw new Exception("parent is null");
                }

                Param = comp.Param;

                UIDataLauncher mLauncherData = new UIDataLauncher();
                // Set before the source-specific steps, since both of them read is_moveable to
                // choose between icons.
                mLauncherData.is_moveable = IsMovableState();
                // The source string is the enum member name, e.g. ParamSource.HDMI gives "HDMI";
                // the RF step may later replace it with "TVKEY".
                mLauncherData.source = Param.Source.ToString();
                mLauncherData.title = GetLauncherText(Param.Source, Param.HdmiPort, Param.MbrIndex);

                FSLogger.Error($"{Param.Source}, {Param.HdmiPort}, {Param.MbrIndex} => {mLauncherData.source}, {mLauncherData.title}");

                // TVPlus, Unknown and the other listed sources match no case, so they keep only
                // the common fields set above.
                switch (Param.Source)
                {
                    case ParamSource.RF:
                        SetLauncherDataRF(ref mLauncherData);
                        break;
                    case ParamSource.HDMI:
                    case ParamSource.RVU:
                    case ParamSource.AV:
                    case ParamSource.COMP:
                        SetLauncherDataSTB(ref mLauncherData);
                        break;
                }
                UIJson = GenerateLauncherIcon(mLauncherData);
            }
        }

        /// <summary>
        /// True only when the parent component reports Status.MOVABLE; any other status gives
        /// false.
        /// </summary>
        private bool IsMovableState()
        {
            if (ParentComp.GetStatus() == Component.Status.MOVABLE)
            {
                FSLogger.Debug($"{ParentComp.ID} is MovableState.");
                return true;
            }
            return false;
        }

        /// <summary>
        /// Picks the tile logo from SourceManager's SourceInfo; sourceName is used only in log
        /// lines. A customized icon, meaning IconPath is non-null and differs from OrgIconPath,
        /// returns IconPath for a movable tile and null for a fixed one, unless the source has
        /// NEED_SHOW_ORIGINAL_ICON. Otherwise, or with that flag, a non-empty
        /// LauncherFocusedIconPath gives IconPath when movable and LauncherFocusedIconPath when
        /// fixed. Example: IconPath "a", OrgIconPath "b", fixed tile, flag set, focused path "f"
        /// returns "f". A missing SourceInfo logs and returns null.
        /// </summary>
        private string GetLogoIconPath(string sourceName, bool isMovable)
        {
            SourceManager.GetInstance().GetSourceInfo(GetSourceIDForSourceManager(Param.Source, Param.HdmiPort, Param.MbrIndex), out SourceInfo sourceInfo);
            FSLogger.Error($"[Check SourceInfo] Conditions:{sourceInfo?.Conditions}, IconPath:{sourceInfo?.IconPath}, OrgIconPath:{sourceInfo?.OrgIconPath}");

            if (null != sourceInfo)
            {
                // The nullable comparison is true only when IconPath is non-null and not equal to
                // OrgIconPath; a null IconPath yields null, which does not equal true, so that
                // branch is skipped.
                if (!sourceInfo.IconPath?.Equals(sourceInfo.OrgIconPath) == true)
                {
                    if (isMovable)
                    {
                        return sourceInfo.IconPath;
                    }
                    else if (!sourceInfo.Conditions.HasFlag(SourceCondition.NEED_SHOW_ORIGINAL_ICON))
                    {
                        return null;
                    }
                }

                bool checkOpenIcon = !string.IsNullOrEmpty(sourceInfo.LauncherFocusedIconPath);
                FSLogger.Debug("[Check Brand Logo] " + sourceName + " => " + checkOpenIcon);
                if (checkOpenIcon)
                {
                    string logoPath = isMovable ? sourceInfo.IconPath : sourceInfo.LauncherFocusedIconPath;
                    FSLogger.Debug("[Set Brand Logo Image Path] - [" + logoPath + "]");
                    return logoPath;
                }
            }
            else
            {
                FSLogger.Error("Cannot find - [" + sourceName + "]");
            }
            return null;
        }

        /// <summary>
        /// Does anything only when a launcher title exists; with a null title the icon and category
        /// stay unset.
        /// </summary>
        private void SetLauncherDataSTB(ref UIDataLauncher launcherData)
        {
            if (null != launcherData.title)
            {
                // icon
                launcherData.focused_icon = GetLogoIconPath(launcherData.title, launcherData.is_moveable);

                // additional infomation
                SourceManager.GetInstance().GetSourceInfo(GetSourceIDForSourceManager(Param.Source, Param.HdmiPort, Param.MbrIndex), out SourceInfo sourceInfo);
                // When SourceManager has no entry, the null-conditional leaves source_category
                // null instead of throwing.
                launcherData.source_category = sourceInfo?.SourceCategory.ToString();
                FSLogger.Info("source category: " + launcherData.source_category);
            }
        }

        /// <summary>
        /// Passed to GetAntennaCountForKOR as a callback, so an antenna count change first rebuilds
        /// this element's UIJson and then asks the parent component to update its item.
        /// </summary>
        private void OnAntennaCountChanged(int count)
        {
            FSLogger.Debug($"OnAntennaCountChanged {count}");
            Update();
            ParentComp.UpdateItem();
        }

        /// <summary>
        /// Fills the RF tile either as a TV key operator tile or as an antenna tile whose subtitle
        /// depends on antenna mode, service mode and digital country code.
        /// </summary>
        private void SetLauncherDataRF(ref UIDataLauncher launcherData)
        {
            CompLiveTV element = (CompLiveTV)ParentComp;
            // A known operator name takes over the tile: source becomes TVKEY, the title becomes
            // the operator name and the subtitle is cleared. Movable tiles show the operator
            // source logo, and fixed tiles show the operator logo.
            if (element?.TVKeyOperatorName != null)
            {
                FSLogger.Debug("Set LiveTV element to TVKey [" + element?.TVKeyOperatorName + ", " + element?.TVKeyOperatorLogo + ", " + element?.TVKeyOperatorSourceLogo + "]");
                launcherData.source = "TVKEY";
                launcherData.title = element?.TVKeyOperatorName;
                launcherData.subtitle = null;
                if (launcherData.is_moveable)
                {
                    launcherData.focused_icon = element?.TVKeyOperatorSourceLogo;
                }
                else
                {
                    launcherData.focused_icon = element?.TVKeyOperatorLogo;
                }
            }
            else
            {
                // OnAntennaCountChanged is passed here as the callback, so later count changes
                // trigger a rebuild.
                int antennaCount = GetAntennaCountForKOR(OnAntennaCountChanged);
                int digitalCountryCode = GetDigitalCountryCode();
                FSLogger.Debug($"[DigitalCountryCode] {digitalCountryCode}, [AntennaCount] {antennaCount}");
                // The test reduces to a country code other than 2, or more than one antenna; with
                // code 2 and a count of 1 the subtitle is left as it was.
                if (digitalCountryCode != 2 || (digitalCountryCode == 2 && antennaCount > 1))
                {
                    var antennaMode = Singleton<TVServiceManager>.GetInstance().GetAntennaMode();
                    var serviceMode = Singleton<TVServiceManager>.GetInstance().GetServiceMode();
                    FSLogger.Info($"[antennaMode] {antennaMode}, [serviceMode] {serviceMode}");
                    // Antenna modes other than Air, Cable and Satellite leave the subtitle
                    // untouched.
                    switch (antennaMode)
                    {
                        case AntennaMode.Air:
                            // The listed country codes show the Terrestrial label, and every other
                            // code shows the Air label.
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
                                    launcherData.subtitle = Text(TextType.Terrestrial);
                                    break;
                                default:
                                    launcherData.subtitle = Text(TextType.Air);
                                    break;
                            }
                            break;
                        case AntennaMode.Cable:
                            launcherData.subtitle = Text(TextType.Cable);
                            break;
                        case AntennaMode.Satellite:
                            // Satellite mode needs the service mode as well, because one antenna
                            // mode covers many regional satellite and IPTV services.
                            launcherData.subtitle = SatelliteServiceName(serviceMode, digitalCountryCode);
                            break;
                    }
                    FSLogger.Error("LiveTV subtitle [" + launcherData.subtitle + "]");
                }
            }
        }

        /// <summary>
        /// Maps the service mode to its display label. Several DVB-S, ISDB-S and IPTV modes share
        /// the generic Satellite text, which is also the default for any mode not listed.
        /// </summary>
        private string SatelliteServiceName(ServiceMode serviceMode, int digitalCountryCode)
        {
            switch (serviceMode)
            {
                case ServiceMode.SATELLITE_AUS_DVBS:
                case ServiceMode.SATELLITE_EU_DVBS:
                case ServiceMode.SATELLITE_LAC_DVBS:
                case ServiceMode.SATELLITE_AFRICA_DVBS:
                    return Text(TextType.Satellite);
                case ServiceMode.SATELLITE_INDIA_ARABIA_DVBS:
                    return Text(TextType.SATELLITEINDIAARABIA);
                case ServiceMode.SATELLITE_AUS_ISDBS:
                    return Text(TextType.SATELLITEAU);
                case ServiceMode.SATELLITE_AFRICA_ISDBS:
                    return Text(TextType.SATELLITEAFRICA);
                // The only case that also looks at the country code: codes 14 and 42 each get
                // their own label, and any other code gets the LAC label.
                case ServiceMode.SATELLITE_LAC_ISDBS:
                    bool isBraClr = (digitalCountryCode == 14);
                    if (isBraClr)
                    {
                        return Text(TextType.SATELLITEBRACLR);
                    }
                    else
                    {
                        bool isPeruLac = (digitalCountryCode == 42);

                        if (isPeruLac)
                        {
                            return Text(TextType.SATELLITEPERU);
                        }
                        else
                        {
                            return Text(TextType.SATELLITELAC);
                        }
                    }
                case ServiceMode.SATELLITE_EU_ISDBS_NBC:
                    return Text(TextType.SATELLITEEU);
                case ServiceMode.TV_US_IPTV:
                    return Text(TextType.SATELLITEUSIPTV);
                case ServiceMode.TV_COLOMBIA_IPTV:
                    return Text(TextType.SATELLITECOLOMBIAIPTV);
                case ServiceMode.TV_KSA_IPTV:
                    return Text(TextType.SATELLITEKSAIPTV);
                case ServiceMode.TV_ARGENTINA_IPTV:
                    return Text(TextType.SATELLITEARGENTINAIPTV);
                case ServiceMode.TV_MEXICO_IPTV:
                    return Text(TextType.SATELLITEMEXICOIPTV);
                case ServiceMode.TV_BRASIL_IPTV:
                    return Text(TextType.SATELLITEBRAZILIPTV);
                case ServiceMode.TV_CHILE_IPTV:
                    return Text(TextType.SATELLITECHILEIPTV);
                case ServiceMode.TV_PERU_IPTV:
                    return Text(TextType.SATELLITEPERUIPTV);
                case ServiceMode.TV_ECUADOR_IPTV:
                    return Text(TextType.SATELLITEECUADORIPTV);
                case ServiceMode.TV_URUGUAY_IPTV:
                    return Text(TextType.SATELLITEURUGUAYIPTV);
                case ServiceMode.TV_PARAGUAY_IPTV:
                    return Text(TextType.SATELLITEPARAGUAYIPTV);
                case ServiceMode.SATELLITE_EU_ISDBS:
                case ServiceMode.SATELLITE_INDIA_ARABIA_ISDBS:
                case ServiceMode.SATELLITE_KOR_DVBS:
                    return Text(TextType.Satellite);
                case ServiceMode.TV_TURKEY_IPTV:
                    return Text(TextType.SATELLITETURKEYIPTV);
                case ServiceMode.TV_ITALY_IPTV:
                    return Text(TextType.SATELLITEITALYIPTV);
                case ServiceMode.TV_UK_IPTV:
                    return Text(TextType.SATELLITEUKIPTV);
                case ServiceMode.TV_POLAND_IPTV:
                    return Text(TextType.SATELLITEPOLANDIPTV);
                case ServiceMode.TV_FRANCE_IPTV:
                    return Text(TextType.SATELLITEFRANCEIPTV);
                case ServiceMode.TV_SPAIN_IPTV:
                    return Text(TextType.SATELLITESPAINIPTV);
                case ServiceMode.TV_GERMANY_IPTV:
                    return Text(TextType.SATELLITEGERMANIPTV);
                case ServiceMode.TV_NETHERLANDS_IPTV:
                    return Text(TextType.SATELLITENETHERLANDSIPTV);
                case ServiceMode.IPTV_IN:
                case ServiceMode.IPTV_AU:
                case ServiceMode.IPTV_AUSTRIA:
                case ServiceMode.IPTV_SWITZERLAND:
                    return Text(TextType.Satellite);
                case ServiceMode.TV_BELGIUM_IPTV:
                    return Text(TextType.SATELLITEBELGIUMIPTV);
                case ServiceMode.TV_PORTUGAL_IPTV:
                    return Text(TextType.SATELLITEPORTUGALIPTV);
                case ServiceMode.TV_ROMANIA_IPTV:
                    return Text(TextType.SATELLITEROMANIAIPTV);
                case ServiceMode.TV_CZECH_IPTV:
                    return Text(TextType.SATELLITECZECHIPTV);
                case ServiceMode.TV_HUNGARY_IPTV:
                    return Text(TextType.SATELLITEHUNGARYIPTV);
                default:
                    return Text(TextType.Satellite);
            }
        }
    }
}
