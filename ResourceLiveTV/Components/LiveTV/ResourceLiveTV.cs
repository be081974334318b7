/*
 * Resolves paths and localized labels for the live TV and source launcher tiles, and turns
 * launcher data into UI JSON. The install paths of two packages are fetched lazily from the
 * package manager and cached, and the resource base paths are built from them when the class is
 * initialized. Text maps each TextType to a resource key and reads it through ResourceHelper.Text.
 * GenerateLauncherIcon picks a JSON type from the source name and copies the tile's texts and
 * icon. It then lets SetLauncherIconMovable or SetLauncherIconNormal replace icons, backgrounds
 * and sometimes the type before serializing.
 */
using System;
using System.IO;
using System.Collections.Concurrent;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.Components.LiveTV
{
    public static class ResourceLiveTV
    {
        public static readonly string PACKAGE_ID = "com.quavilor.tv.coba.livetv";
        /// <summary>
        /// Asks the package manager for the live TV package's install path on first use and caches
        /// it in basePath. Later reads return the cached value unless basePath is null again.
        /// </summary>
        public static string BASE_PATH
        {
            get
            {
                if (basePath == null)
                {
                    basePath = FSPackageManagerAgent.GetInstance().Path(PACKAGE_ID);
                    FSLogger.Debug("[" + PACKAGE_ID + "] Base Path : [" + basePath + "]");
                }

                return basePath;
            }
        }
        /// <summary>
        /// Static field initializers run in textual order, so this reads BASE_PATH during type
        /// initialization, before the basePath initializer further down has run. The result, with
        /// /shared/res/ appended, stays fixed for the process.
        /// </summary>
        public static readonly string RESOURCE_BASE_PATH = BASE_PATH + "/shared/res/";

        public static readonly string SOURCE_PACKAGE_ID = "com.quavilor.tv.coba.source";

        /// <summary>
        /// Uses the same lazy lookup as BASE_PATH, for the source package, cached in
        /// sourceBasePath.
        /// </summary>
        public static string SOURCE_BASE_PATH
        {
            get
            {
                if (sourceBasePath == null)
                {
                    sourceBasePath = FSPackageManagerAgent.GetInstance().Path(SOURCE_PACKAGE_ID);
                    FSLogger.Debug("[" + SOURCE_PACKAGE_ID + "] Base Path : [" + sourceBasePath + "]");
                }

                return sourceBasePath;
            }
        }

        /// <summary>
        /// Built once during type initialization from SOURCE_BASE_PATH. The AV, COMP, HDMI and RVU
        /// small icons in SetLauncherIconNormal are resolved under it, while their backgrounds stay
        /// under RESOURCE_BASE_PATH.
        /// </summary>
        public static readonly string SOURCE_RESOURCE_BASE_PATH = SOURCE_BASE_PATH + "/shared/res/";

        /// <summary>
        /// Its null initializer runs after RESOURCE_BASE_PATH and SOURCE_RESOURCE_BASE_PATH have
        /// read the getters. The cached paths are therefore cleared once, and the next BASE_PATH or
        /// SOURCE_BASE_PATH read queries the package manager again. Moving these declarations above
        /// the path fields changes that.
        /// </summary>
        private static string basePath = null;
        private static string sourceBasePath = null;

        /// <summary>
        /// Reading both getters forces the type's static fields, including the two resource base
        /// paths, to be set up, and logs both package paths.
        /// </summary>
        public static void Prepare()
        {
            FSLogger.Debug("ResourceLiveTV : " + BASE_PATH + ", Source: " + SOURCE_BASE_PATH);
        }

        /**
         * @brief Key for the Text resource file
         *
         * If it's needed to add new string(key) to Text Resource, need to add new item to this enum as well.
         */
        public enum TextType
        {
            /// <summary>
            /// Air, Cable, Satellite and Terrestrial are resolved through keys that differ from
            /// their names (SID_AIR, SID_CABLE, SID_SATELLITE, TV_SID_TERRESTRIAL). Each member
            /// from TV_SID_OOBE_NOT_SUPPORTED to TV_SID_DNT_DIVEO uses its own name as the key.
            /// </summary>
            Air,
            Cable,
            Satellite,
            Terrestrial,
            TV_SID_OOBE_NOT_SUPPORTED,
            TV_SID_FEATURE_VAILE_SMART_REMOTE_TRY_AGAIN,
            COM_SID_OK,
            COM_SID_NOT_AVAILABLE,
            COM_SID_NO_CONNECTED_DEVICE,
            COM_SID_WATCH_RECORDED_TV_SHOWS_TV_TRY_AGAIN,
            TV_SID_EDEN_FUNCTION_NOT_AVAIL_VALSALIN_VOD,
            TV_SID_CATEGORY_LIVE_TV,
            TV_SID_QUAVILOR_TV_PLUS,
            TV_SID_INCORRECT_REMOTE_CONTROL,
            TV_SID_EDEN_MIX_FUNCTION_NOT_AVAIL_USE,
            TV_SID_QUAVILOR_SMART_REMOTE,
            SID_FREESAT,
            SID_CANAL_DIGITAL_SAT,
            SID_TIVU,
            TV_SID_NON_CANALDIGITAAL,
            TV_SID_NON_TV_VLAANDEREN,
            TV_SID_NON_TELESAT,
            SID_ASTRA_HD_PLUS,
            TV_SID_DIGITAL_PLUS,
            TV_SID_DSMART,
            TV_SID_DIGITURK,
            TV_SID_FRANSAT,
            COM_TV_SID_FREEVIEW_SAT,
            TV_SID_NC_PLUS_AND_MIX,
            TV_SID_NNK,
            TV_SID_DNT_SKYLINK,
            TV_SID_AIRTEL,
            TV_SID_DNT_HD_AUSTRIA,
            TV_SID_DNT_OTAU_TV,
            TV_SID_DNT_AUSTRIASAT,
            TV_SID_CYFROWY_POLSAT,
            TV_SID_NTV_PLUS,
            TV_SID_TELEKARTA,
            TV_SID_TRICOLOR_TV,
            TV_SID_NON_SUN_DIRECT,
            TV_SID_NON_RCS_RDS,
            TV_SID_NON_SATELLITE_MTS_TV,
            TV_SID_NON_DISHTV,
            TV_SID_NON_KERALAVISION_DIGITALTV,
            TV_SID_NON_GTPL,
            TV_SID_AUTO_TUNING_NON_SIMPLITV,
            TV_SID_DNT_DIVEO,
            /// <summary>
            /// Information and UpdateingTryAgain map to other keys in Text. Ok resolves to
            /// COM_SID_OK, the same text as the COM_SID_OK member.
            /// </summary>
            Information,
            Ok,
            UpdateingTryAgain,
            // The satellite and IPTV names the live TV tile's subtitle asks for; no text of the tree is theirs,
            // so they read as "".
            SATELLITEINDIAARABIA,
            SATELLITEAU,
            SATELLITEAFRICA,
            SATELLITEBRACLR,
            SATELLITEPERU,
            SATELLITELAC,
            SATELLITEEU,
            SATELLITEUSIPTV,
            SATELLITECOLOMBIAIPTV,
            SATELLITEKSAIPTV,
            SATELLITEARGENTINAIPTV,
            SATELLITEMEXICOIPTV,
            SATELLITEBRAZILIPTV,
            SATELLITECHILEIPTV,
            SATELLITEPERUIPTV,
            SATELLITEECUADORIPTV,
            SATELLITEURUGUAYIPTV,
            SATELLITEPARAGUAYIPTV,
            SATELLITETURKEYIPTV,
            SATELLITEITALYIPTV,
            SATELLITEUKIPTV,
            SATELLITEPOLANDIPTV,
            SATELLITEFRANCEIPTV,
            SATELLITESPAINIPTV,
            SATELLITEGERMANIPTV,
            SATELLITENETHERLANDSIPTV,
            SATELLITEBELGIUMIPTV,
            SATELLITEPORTUGALIPTV,
            SATELLITEROMANIAIPTV,
            SATELLITECZECHIPTV,
            SATELLITEHUNGARYIPTV,
        }

        /// <summary>
        /// Each case passes a fixed key to ResourceHelper.Text, so the result is null when the key
        /// is missing for the current culture or the lookup throws. A member added to TextType also
        /// needs a case here, or it falls to the default.
        /// </summary>
        public static string Text(TextType type)
        {
            switch (type)
            {
                case TextType.Air:
                    return ResourceHelper.Text("SID_AIR");
                case TextType.Cable:
                    return ResourceHelper.Text("SID_CABLE");
                case TextType.Satellite:
                    return ResourceHelper.Text("SID_SATELLITE");
                case TextType.Terrestrial:
                    return ResourceHelper.Text("TV_SID_TERRESTRIAL");
                case TextType.TV_SID_OOBE_NOT_SUPPORTED:
                    return ResourceHelper.Text("TV_SID_OOBE_NOT_SUPPORTED");
                case TextType.TV_SID_FEATURE_VAILE_SMART_REMOTE_TRY_AGAIN:
                    return ResourceHelper.Text("TV_SID_FEATURE_VAILE_SMART_REMOTE_TRY_AGAIN");
                case TextType.COM_SID_OK:
                    return ResourceHelper.Text("COM_SID_OK");
                case TextType.COM_SID_NOT_AVAILABLE:
                    return ResourceHelper.Text("COM_SID_NOT_AVAILABLE");
                case TextType.COM_SID_NO_CONNECTED_DEVICE:
                    return ResourceHelper.Text("COM_SID_NO_CONNECTED_DEVICE");
                case TextType.COM_SID_WATCH_RECORDED_TV_SHOWS_TV_TRY_AGAIN:
                    return ResourceHelper.Text("COM_SID_WATCH_RECORDED_TV_SHOWS_TV_TRY_AGAIN");
                case TextType.TV_SID_EDEN_FUNCTION_NOT_AVAIL_VALSALIN_VOD:
                    return ResourceHelper.Text("TV_SID_EDEN_FUNCTION_NOT_AVAIL_VALSALIN_VOD");
                case TextType.TV_SID_CATEGORY_LIVE_TV:
                    return ResourceHelper.Text("TV_SID_CATEGORY_LIVE_TV");
                case TextType.TV_SID_QUAVILOR_TV_PLUS:
                    return ResourceHelper.Text("TV_SID_QUAVILOR_TV_PLUS");
                case TextType.TV_SID_INCORRECT_REMOTE_CONTROL:
                    return ResourceHelper.Text("TV_SID_INCORRECT_REMOTE_CONTROL");
                case TextType.TV_SID_EDEN_MIX_FUNCTION_NOT_AVAIL_USE:
                    return ResourceHelper.Text("TV_SID_EDEN_MIX_FUNCTION_NOT_AVAIL_USE");
                case TextType.TV_SID_QUAVILOR_SMART_REMOTE:
                    return ResourceHelper.Text("TV_SID_QUAVILOR_SMART_REMOTE");
                case TextType.SID_FREESAT:
                    return ResourceHelper.Text("SID_FREESAT");
                case TextType.SID_CANAL_DIGITAL_SAT:
                    return ResourceHelper.Text("SID_CANAL_DIGITAL_SAT");
                case TextType.SID_TIVU:
                    return ResourceHelper.Text("SID_TIVU");
                case TextType.TV_SID_NON_CANALDIGITAAL:
                    return ResourceHelper.Text("TV_SID_NON_CANALDIGITAAL");
                case TextType.TV_SID_NON_TV_VLAANDEREN:
                    return ResourceHelper.Text("TV_SID_NON_TV_VLAANDEREN");
                case TextType.TV_SID_NON_TELESAT:
                    return ResourceHelper.Text("TV_SID_NON_TELESAT");
                case TextType.SID_ASTRA_HD_PLUS:
                    return ResourceHelper.Text("SID_ASTRA_HD_PLUS");
                case TextType.TV_SID_DIGITAL_PLUS:
                    return ResourceHelper.Text("TV_SID_DIGITAL_PLUS");
                case TextType.TV_SID_DSMART:
                    return ResourceHelper.Text("TV_SID_DSMART");
                case TextType.TV_SID_DIGITURK:
                    return ResourceHelper.Text("TV_SID_DIGITURK");
                case TextType.TV_SID_FRANSAT:
                    return ResourceHelper.Text("TV_SID_FRANSAT");
                case TextType.COM_TV_SID_FREEVIEW_SAT:
                    return ResourceHelper.Text("COM_TV_SID_FREEVIEW_SAT");
                case TextType.TV_SID_NC_PLUS_AND_MIX:
                    return ResourceHelper.Text("TV_SID_NC_PLUS_AND_MIX");
                case TextType.TV_SID_NNK:
                    return ResourceHelper.Text("TV_SID_NNK");
                case TextType.TV_SID_DNT_SKYLINK:
                    return ResourceHelper.Text("TV_SID_DNT_SKYLINK");
                case TextType.TV_SID_AIRTEL:
                    return ResourceHelper.Text("TV_SID_AIRTEL");
                case TextType.TV_SID_DNT_HD_AUSTRIA:
                    return ResourceHelper.Text("TV_SID_DNT_HD_AUSTRIA");
                case TextType.TV_SID_DNT_OTAU_TV:
                    return ResourceHelper.Text("TV_SID_DNT_OTAU_TV");
                case TextType.TV_SID_DNT_AUSTRIASAT:
                    return ResourceHelper.Text("TV_SID_DNT_AUSTRIASAT");
                case TextType.TV_SID_CYFROWY_POLSAT:
                    return ResourceHelper.Text("TV_SID_CYFROWY_POLSAT");
                case TextType.TV_SID_NTV_PLUS:
                    return ResourceHelper.Text("TV_SID_NTV_PLUS");
                case TextType.TV_SID_TELEKARTA:
                    return ResourceHelper.Text("TV_SID_TELEKARTA");
                case TextType.TV_SID_TRICOLOR_TV:
                    return ResourceHelper.Text("TV_SID_TRICOLOR_TV");
                case TextType.TV_SID_NON_SUN_DIRECT:
                    return ResourceHelper.Text("TV_SID_NON_SUN_DIRECT");
                case TextType.TV_SID_NON_RCS_RDS:
                    return ResourceHelper.Text("TV_SID_NON_RCS_RDS");
                case TextType.TV_SID_NON_SATELLITE_MTS_TV:
                    return ResourceHelper.Text("TV_SID_NON_SATELLITE_MTS_TV");
                case TextType.TV_SID_NON_DISHTV:
                    return ResourceHelper.Text("TV_SID_NON_DISHTV");
                case TextType.TV_SID_NON_KERALAVISION_DIGITALTV:
                    return ResourceHelper.Text("TV_SID_NON_KERALAVISION_DIGITALTV");
                case TextType.TV_SID_NON_GTPL:
                    return ResourceHelper.Text("TV_SID_NON_GTPL");
                case TextType.TV_SID_AUTO_TUNING_NON_SIMPLITV:
                    return ResourceHelper.Text("TV_SID_AUTO_TUNING_NON_SIMPLITV");
                case TextType.TV_SID_DNT_DIVEO:
                    return ResourceHelper.Text("TV_SID_DNT_DIVEO");
                case TextType.Ok:
                    return ResourceHelper.Text("COM_SID_OK");
                case TextType.Information:
                    return ResourceHelper.Text("TV_SID_EDEN_INFORMATION");
                case TextType.UpdateingTryAgain:
                    return ResourceHelper.Text("COM_TV_SID_SMART_HUB_UPDATED_TRY_AGAIN_LATER_KR_SMARTHUB");
                // Reached by every SATELLITE* member and by any member without a case. The empty
                // string differs from the null that a failed lookup returns.
                default:
                    return "";
            }
        }

        /// <summary>
        /// Returns null for null input. launcherData.source must not be null, since GetUIJsonType
        /// and both setters call ToUpperInvariant on it. Example: for source "hdmi",
        /// source_category "PC", an empty focused_icon and a non-movable tile, the type starts as
        /// SourceLauncherIcon. SetLauncherIconNormal then sees the empty icon, switches the type to
        /// IconTitleLauncher, and sets the eden_lt_icon_pc icons and livetv_normal backgrounds.
        /// </summary>
        public static string GenerateLauncherIcon(UIDataLauncher launcherData)
        {
            if (launcherData == null)
            {
                return null;
            }
            UIJsonNoExtension launcherJsonData = new UIJsonNoExtension(GetUIJsonType(launcherData.source));
            launcherJsonData.title = launcherData.title;
            launcherJsonData.subtitle = launcherData.subtitle;
            // The icons must be copied before the setter calls. SetLauncherIconNormal tests
            // focused_icon to decide whether AV, COMP, HDMI and RVU tiles get default icons, and
            // for sources a setter leaves alone, these copied values are what gets serialized.
            launcherJsonData.focused_icon = launcherData.focused_icon;
            launcherJsonData.unfocused_icon = launcherData.focused_icon;

            // The movable branch sets its own type and circle backgrounds regardless of source.
            // The normal branch keeps the type from GetUIJsonType, except for AV, COMP, HDMI and
            // RVU tiles without an icon.
            if (launcherData.is_moveable)
            {
                SetLauncherIconMovable(launcherData.source, ref launcherJsonData);
            }
            else
            {
                SetLauncherIconNormal(launcherData.source, launcherData.source_category, ref launcherJsonData);
            }

            return launcherJsonData.ToJson();
        }

        /// <summary>
        /// Compares case-insensitively through ToUpperInvariant. TVPLUS, AV, COMP, HDMI, RVU and
        /// TVKEY give SourceLauncherIcon; anything else, including RF, gives IconTitleLauncher. A
        /// null source throws.
        /// </summary>
        public static string GetUIJsonType(string source)
        {
            switch (source.ToUpperInvariant())
            {
                case "TVPLUS":
                case "AV":
                case "COMP":
                case "HDMI":
                case "RVU":
                case "TVKEY":
                    return UIJsonType.SourceLauncherIcon;
                default:
                    return UIJsonType.IconTitleLauncher;
            }
        }

        /// <summary>
        /// Only source is upper-cased; source_category is matched exactly, so "pc" or a null
        /// category falls to the default set-top box icons. RF gets both icons and backgrounds,
        /// TVPLUS gets only its two icons, and TVKEY or an unknown source is left unchanged.
        /// </summary>
        public static void SetLauncherIconNormal(string source, string source_category, ref UIJsonNoExtension uiJsonObj)
        {
            switch (source.ToUpperInvariant())
            {
                case "RF":
                    uiJsonObj.focused_icon = RESOURCE_BASE_PATH + "Resource/livetv/launcher/focused.png";
                    uiJsonObj.unfocused_icon = RESOURCE_BASE_PATH + "Resource/livetv/launcher/normal.png";
                    uiJsonObj.focused_bg_icon = RESOURCE_BASE_PATH + "Resource/livetv/launcher/livetv_normal_f.png";
                    uiJsonObj.unfocused_bg_icon = RESOURCE_BASE_PATH + "Resource/livetv/launcher/livetv_normal.png";
                    break;

                case "TVPLUS":
                    uiJsonObj.focused_icon = RESOURCE_BASE_PATH + "Resource/livetv/launcher/eden_launcher_tile_bg_tvplus_f.png";
                    uiJsonObj.unfocused_icon = RESOURCE_BASE_PATH + "Resource/livetv/launcher/eden_launcher_tile_bg_tvplus_n.png";
                    break;

                case "AV":
                case "COMP":
                case "HDMI":
                case "RVU":
                    // A tile that already has a focused icon keeps its icons and its
                    // SourceLauncherIcon type. Only an empty one is switched to IconTitleLauncher
                    // and given category icons.
                    if (uiJsonObj.focused_icon == null || uiJsonObj.focused_icon.Length == 0)
                    {
                        uiJsonObj.type = UIJsonType.IconTitleLauncher;
                        switch (source_category)
                        {
                            case "GAME_CONSOLE":
                                uiJsonObj.focused_icon = SOURCE_RESOURCE_BASE_PATH + "Resource/source/launcher/small/eden_lt_icon_gameconsole_f.png";
                                uiJsonObj.unfocused_icon = SOURCE_RESOURCE_BASE_PATH + "Resource/source/launcher/small/eden_lt_icon_gameconsole.png";
                                break;

                            case "PC":
                                uiJsonObj.focused_icon = SOURCE_RESOURCE_BASE_PATH + "Resource/source/launcher/small/eden_lt_icon_pc_f.png";
                                uiJsonObj.unfocused_icon = SOURCE_RESOURCE_BASE_PATH + "Resource/source/launcher/small/eden_lt_icon_pc.png";
                                break;

                            case "DISC_PLAYER":
                                uiJsonObj.focused_icon = SOURCE_RESOURCE_BASE_PATH + "Resource/source/launcher/small/eden_lt_icon_bdp_f.png";
                                uiJsonObj.unfocused_icon = SOURCE_RESOURCE_BASE_PATH + "Resource/source/launcher/small/eden_lt_icon_bdp.png";
                                break;

                            case "HOME_THEATER":
                                uiJsonObj.focused_icon = SOURCE_RESOURCE_BASE_PATH + "Resource/source/launcher/small/eden_lt_icon_tvhts_f.png";
                                uiJsonObj.unfocused_icon = SOURCE_RESOURCE_BASE_PATH + "Resource/source/launcher/small/eden_lt_icon_tvhts.png";
                                break;

                            // CABLE_BOX shares the default, so an unrecognized category gets the
                            // same icons as a cable box.
                            case "CABLE_BOX":
                            default:
                                uiJsonObj.focused_icon = SOURCE_RESOURCE_BASE_PATH + "Resource/source/launcher/small/eden_lt_icon_stbip_f.png";
                                uiJsonObj.unfocused_icon = SOURCE_RESOURCE_BASE_PATH + "Resource/source/launcher/small/eden_lt_icon_stbip.png";
                                break;
                        }
                        // The backgrounds come from the live TV package even though the icons
                        // above come from the source package.
                        uiJsonObj.focused_bg_icon = RESOURCE_BASE_PATH + "Resource/livetv/launcher/livetv_normal_f.png";
                        uiJsonObj.unfocused_bg_icon = RESOURCE_BASE_PATH + "Resource/livetv/launcher/livetv_normal.png";
                    }
                    break;

                case "TVKEY":
                default:
                    break;
            }
        }

        /// <summary>
        /// Overrides the type set by GenerateLauncherIcon with SourceLauncherMovable and gives
        /// every source the same circle background. RF and TVPLUS get fixed icons; AV, COMP, HDMI,
        /// RVU and unknown sources keep the icons copied from the launcher data.
        /// </summary>
        public static void SetLauncherIconMovable(string source, ref UIJsonNoExtension uiJsonObj)
        {
            uiJsonObj.type = UIJsonType.SourceLauncherMovable;
            uiJsonObj.focused_bg_icon = RESOURCE_BASE_PATH + "Resource/livetv/accelerator/icon_circle_bg.png";
            uiJsonObj.unfocused_bg_icon = RESOURCE_BASE_PATH + "Resource/livetv/accelerator/icon_circle_bg.png";

            switch (source.ToUpperInvariant())
            {
                case "RF":
                    uiJsonObj.focused_icon = RESOURCE_BASE_PATH + "Resource/livetv/accelerator/source_icon_tv.png";
                    uiJsonObj.unfocused_icon = RESOURCE_BASE_PATH + "Resource/livetv/accelerator/source_icon_tv.png";
                    break;

                case "TVPLUS":
                    uiJsonObj.focused_icon = RESOURCE_BASE_PATH + "Resource/livetv/accelerator/source_icon_tv_plus.png";
                    uiJsonObj.unfocused_icon = RESOURCE_BASE_PATH + "Resource/livetv/accelerator/source_icon_tv_plus.png";
                    break;

                case "TVKEY":
                    // Only TVKEY gets an extension, and the cast on the next line relies on this
                    // SourceExtension having just been assigned. Its icons stay as copied from the
                    // launcher data.
                    uiJsonObj.extension = new SourceExtension();
                    ((SourceExtension)uiJsonObj.extension).icon_downscale = true;
                    break;

                case "AV":
                case "COMP":
                case "HDMI":
                case "RVU":
                default:
                    break;
            }
        }

        /// <summary>
        /// Returns the label as Item1 and the icon path as Item2. The label is read by the raw key
        /// COM_SID_TV, which has no TextType member, and is null if the lookup fails. The icon is
        /// the one a movable RF tile uses.
        /// </summary>
        public static Tuple<string, string> GetLiveTVSourceResource()
        {
            string liveTVSourceIcon = RESOURCE_BASE_PATH + "Resource/livetv/accelerator/source_icon_tv.png";
            return new Tuple<string, string>(ResourceHelper.Text("COM_SID_TV"), liveTVSourceIcon);
        }
        /// <summary>
        /// Has the same shape as GetLiveTVSourceResource. The icon matches the one a movable TVPLUS
        /// tile uses.
        /// </summary>
        public static Tuple<string, string> GetTVPlusSourceResource()
        {
            string tvPlusSourceIcon = RESOURCE_BASE_PATH + "Resource/livetv/accelerator/source_icon_tv_plus.png";
            return new Tuple<string, string>(ResourceLiveTV.Text(TextType.TV_SID_QUAVILOR_TV_PLUS), tvPlusSourceIcon);
        }
    }
}
