/*
 * Turns a UIDataLauncher that describes one input source into a launcher tile JSON string, and
 * supplies localized labels for Live TV sources. GenerateLauncherIcon first picks the tile type
 * from the source through GetUIJsonType and copies the title, subtitle and icon into one
 * UIJsonNoExtension. It then passes that object to either SetLauncherIconMovable or
 * SetLauncherIconNormal, which may overwrite the type, icons, backgrounds or extension before
 * ToJson runs. Text maps ETextType values to resource strings and returns an empty string for
 * values it has no case for. The two Get...SourceResource methods return fixed text and image
 * pairs for the RF and TVPLUS style tiles.
 */
using Newtonsoft.Json;
using System;
using Tizen.Tv.App.FirstScreen.Common;

namespace Tizen.Tv.App.FirstScreen.Components.LiveTV
{
    /// <summary>
    /// Input for GenerateLauncherIcon. source drives both the type and the icon handling.
    /// source_category is read only on the normal path, and only for AV, COMP, HDMI and RVU sources
    /// whose focused_icon is null or empty.
    /// </summary>
    public class UIDataLauncher
    {
		    /// <summary>
		    /// When set, GenerateLauncherIcon uses the movable layout and ignores source_category.
		    /// </summary>
		    public bool is_moveable = false;
        public string title = null;
        public string subtitle = null;
        /// <summary>
        /// Compared after ToUpperInvariant against RF, TVPLUS, AV, COMP, HDMI, RVU and TVKEY. Any
        /// other value takes the default branches, which on the normal path give an
        /// IconTitleLauncher tile that keeps the caller's icon.
        /// </summary>
        public string source = null;
        /// <summary>
        /// Used as both the focused and the unfocused icon unless a setter replaces it. A null or
        /// empty value makes the external-device sources fall back to a category icon on the normal
        /// path.
        /// </summary>
        public string focused_icon = null;

        public string source_category = null;
    }

    /// <summary>
    /// SourceExtension is used for GenerateLauncherIcon in livetvlauncher
    /// </summary>
    class SourceExtension
    {
        /// <summary>
        /// Only this property is set in the shown code, and only for TVKEY on the movable path. The
        /// other properties keep their defaults of false, 0 and null.
        /// </summary>
        public bool icon_downscale
        {
          get; set;
        }
        public bool current_source
        {
          get; set;
        }
        public int power_state
        {
          get; set;
        }
        public string check_icon
        {
          get; set;
        }

        public string power_off_icon
        {
          get; set;
        }
    }

    public static class ResourceLiveTV
    {
        /// <summary>
        /// Air is pinned to 0 and each later member takes the next integer in declaration order.
        /// Inserting or reordering members therefore shifts the numbers of every member after them,
        /// which matters wherever these values are stored or compared as ints.
        /// </summary>
        public enum ETextType
        {
          Air = 0,
          Cable,
          Satellite,
          Terrestrial,
          TV_SID_OOBE_NOT_SUPPORTED,
          TV_SID_FEATURE_VAILE_SMART_REMOTE_TRY_AGAIN,
          UID_OK,
          COM_SID_NOT_AVAILABLE,
          COM_SID_NO_CONNECTED_DEVICE,
          COM_SID_WATCH_RECORDED_TV_SHOWS_TV_TRY_AGAIN,
          TV_SID_EDEN_FUNCTION_NOT_AVAIL_VALSALIN_VOD,
          TV_SID_CATEGORY_LIVE_TV,
          TV_SID_NON_TV_PLUS,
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
          // Satellite operators the tile names; no text of the tree is theirs, so they read as "".
          Satellite_BellExpressVu,
          Satellite_TivuONID1,
          Satellite_TivuONID2,
          Satellite_TivuONID3,
          Satellite_TivuONID3_Italy,
          Satellite_TivuONID3_Russia,
          Satellite_TivuONID4,
          Satellite_TivuONID5,
          Satellite_TivuONID6,
          Satellite_TivuONID7,
          Satellite_StarCH32767,
          Satellite_StarCH32768,
          Satellite_StarCH32769,
          Satellite_StarCH32770,
          Satellite_StarCH32771,
          Satellite_StarCH32772,
          Satellite_SkyMex,
          Satellite_SkyBra,
          Satellite_SkyNzealand,
          Satellite_SkyIreland,
          Satellite_SkyUK,
          Satellite_TherayN2,
          Satellite_TherayN3,
          Satellite_TherayN4,
          Satellite_TherayN5,
          Satellite_TherayN6,
          Satellite_NorDigitalSaSatC,
          Satellite_NorDigitalSaSatE,
          Satellite_Bev,
        }

        /// <summary>
        /// A flat lookup from ETextType to a resource string. Adding an enum member without adding
        /// a case here makes that member read as empty text rather than fail.
        /// </summary>
        public static string Text(ETextType type)
        {
            switch (type)
            {
                // The four broadcast types read resources whose names differ from the enum names.
                // From TV_SID_OOBE_NOT_SUPPORTED on, each member reads the resource with exactly
                // its own name.
                case ETextType.Air: return Tizen.Tv.App.FirstScreen.Text.Resources.SID_AIR;
                case ETextType.Cable: return Tizen.Tv.App.FirstScreen.Text.Resources.SID_CABLE;
                case ETextType.Satellite: return Tizen.Tv.App.FirstScreen.Text.Resources.SID_SATELLITE;
                case ETextType.Terrestrial: return Tizen.Tv.App.FirstScreen.Text.Resources.TV_SID_TERRESTRIAL;

        case ETextType.TV_SID_OOBE_NOT_SUPPORTED: return Tizen.Tv.App.FirstScreen.Text.Resources.TV_SID_OOBE_NOT_SUPPORTED;
        case ETextType.TV_SID_FEATURE_VAILE_SMART_REMOTE_TRY_AGAIN: return Tizen.Tv.App.FirstScreen.Text.Resources.TV_SID_FEATURE_VAILE_SMART_REMOTE_TRY_AGAIN;
        case ETextType.UID_OK: return Tizen.Tv.App.FirstScreen.Text.Resources.UID_OK;
        case ETextType.COM_SID_NOT_AVAILABLE: return Tizen.Tv.App.FirstScreen.Text.Resources.COM_SID_NOT_AVAILABLE;
        case ETextType.COM_SID_NO_CONNECTED_DEVICE: return Tizen.Tv.App.FirstScreen.Text.Resources.COM_SID_NO_CONNECTED_DEVICE;
        case ETextType.COM_SID_WATCH_RECORDED_TV_SHOWS_TV_TRY_AGAIN: return Tizen.Tv.App.FirstScreen.Text.Resources.COM_SID_WATCH_RECORDED_TV_SHOWS_TV_TRY_AGAIN;
        case ETextType.TV_SID_EDEN_FUNCTION_NOT_AVAIL_VALSALIN_VOD: return Tizen.Tv.App.FirstScreen.Text.Resources.TV_SID_EDEN_FUNCTION_NOT_AVAIL_VALSALIN_VOD;
        case ETextType.TV_SID_CATEGORY_LIVE_TV: return Tizen.Tv.App.FirstScreen.Text.Resources.TV_SID_CATEGORY_LIVE_TV;
        case ETextType.TV_SID_NON_TV_PLUS: return Tizen.Tv.App.FirstScreen.Text.Resources.TV_SID_NON_TV_PLUS;
        case ETextType.TV_SID_INCORRECT_REMOTE_CONTROL: return Tizen.Tv.App.FirstScreen.Text.Resources.TV_SID_INCORRECT_REMOTE_CONTROL;
        case ETextType.TV_SID_EDEN_MIX_FUNCTION_NOT_AVAIL_USE: return Tizen.Tv.App.FirstScreen.Text.Resources.TV_SID_EDEN_MIX_FUNCTION_NOT_AVAIL_USE;
        case ETextType.TV_SID_QUAVILOR_SMART_REMOTE: return Tizen.Tv.App.FirstScreen.Text.Resources.TV_SID_QUAVILOR_SMART_REMOTE;
        case ETextType.SID_FREESAT: return Tizen.Tv.App.FirstScreen.Text.Resources.SID_FREESAT;
        case ETextType.SID_CANAL_DIGITAL_SAT: return Tizen.Tv.App.FirstScreen.Text.Resources.SID_CANAL_DIGITAL_SAT;
        case ETextType.SID_TIVU: return Tizen.Tv.App.FirstScreen.Text.Resources.SID_TIVU;
        case ETextType.TV_SID_NON_CANALDIGITAAL: return Tizen.Tv.App.FirstScreen.Text.Resources.TV_SID_NON_CANALDIGITAAL;
        case ETextType.TV_SID_NON_TV_VLAANDEREN: return Tizen.Tv.App.FirstScreen.Text.Resources.TV_SID_NON_TV_VLAANDEREN;
        case ETextType.TV_SID_NON_TELESAT: return Tizen.Tv.App.FirstScreen.Text.Resources.TV_SID_NON_TELESAT;
        case ETextType.SID_ASTRA_HD_PLUS: return Tizen.Tv.App.FirstScreen.Text.Resources.SID_ASTRA_HD_PLUS;
        case ETextType.TV_SID_DIGITAL_PLUS: return Tizen.Tv.App.FirstScreen.Text.Resources.TV_SID_DIGITAL_PLUS;
        case ETextType.TV_SID_DSMART: return Tizen.Tv.App.FirstScreen.Text.Resources.TV_SID_DSMART;
        case ETextType.TV_SID_DIGITURK: return Tizen.Tv.App.FirstScreen.Text.Resources.TV_SID_DIGITURK;
        case ETextType.TV_SID_FRANSAT: return Tizen.Tv.App.FirstScreen.Text.Resources.TV_SID_FRANSAT;
        case ETextType.COM_TV_SID_FREEVIEW_SAT: return Tizen.Tv.App.FirstScreen.Text.Resources.COM_TV_SID_FREEVIEW_SAT;
        case ETextType.TV_SID_NC_PLUS_AND_MIX: return Tizen.Tv.App.FirstScreen.Text.Resources.TV_SID_NC_PLUS_AND_MIX;
        case ETextType.TV_SID_NNK: return Tizen.Tv.App.FirstScreen.Text.Resources.TV_SID_NNK;
        case ETextType.TV_SID_DNT_SKYLINK: return Tizen.Tv.App.FirstScreen.Text.Resources.TV_SID_DNT_SKYLINK;
        case ETextType.TV_SID_AIRTEL: return Tizen.Tv.App.FirstScreen.Text.Resources.TV_SID_AIRTEL;
        case ETextType.TV_SID_DNT_HD_AUSTRIA: return Tizen.Tv.App.FirstScreen.Text.Resources.TV_SID_DNT_HD_AUSTRIA;
        case ETextType.TV_SID_DNT_OTAU_TV: return Tizen.Tv.App.FirstScreen.Text.Resources.TV_SID_DNT_OTAU_TV;
        case ETextType.TV_SID_DNT_AUSTRIASAT: return Tizen.Tv.App.FirstScreen.Text.Resources.TV_SID_DNT_AUSTRIASAT;
        case ETextType.TV_SID_CYFROWY_POLSAT: return Tizen.Tv.App.FirstScreen.Text.Resources.TV_SID_CYFROWY_POLSAT;
        case ETextType.TV_SID_NTV_PLUS: return Tizen.Tv.App.FirstScreen.Text.Resources.TV_SID_NTV_PLUS;
        case ETextType.TV_SID_TELEKARTA: return Tizen.Tv.App.FirstScreen.Text.Resources.TV_SID_TELEKARTA;
        case ETextType.TV_SID_TRICOLOR_TV: return Tizen.Tv.App.FirstScreen.Text.Resources.TV_SID_TRICOLOR_TV;
        case ETextType.TV_SID_NON_SUN_DIRECT: return Tizen.Tv.App.FirstScreen.Text.Resources.TV_SID_NON_SUN_DIRECT;
        case ETextType.TV_SID_NON_RCS_RDS: return Tizen.Tv.App.FirstScreen.Text.Resources.TV_SID_NON_RCS_RDS;
        case ETextType.TV_SID_NON_SATELLITE_MTS_TV: return Tizen.Tv.App.FirstScreen.Text.Resources.TV_SID_NON_SATELLITE_MTS_TV;
        case ETextType.TV_SID_NON_DISHTV: return Tizen.Tv.App.FirstScreen.Text.Resources.TV_SID_NON_DISHTV;
        case ETextType.TV_SID_NON_KERALAVISION_DIGITALTV: return Tizen.Tv.App.FirstScreen.Text.Resources.TV_SID_NON_KERALAVISION_DIGITALTV;
        case ETextType.TV_SID_NON_GTPL: return Tizen.Tv.App.FirstScreen.Text.Resources.TV_SID_NON_GTPL;
            }

            // Values with no case fall through to an empty string.
            return "";
        }

        /// <summary>
        /// The caller's focused_icon is copied into both icon states first, so the source-specific
        /// setters can keep, replace or clear it.
        /// </summary>
        public static string GenerateLauncherIcon(UIDataLauncher launcherData)
        {
            // Null input gives null. Any other input produces JSON, even when the source is
            // unknown.
            if(launcherData == null)
            {
                return null;
            }

            // source must not be null, since every helper upper-cases it.
            UIJsonNoExtension uiJsonLauncher = new UIJsonNoExtension(GetUIJsonType(launcherData.source));
            // Title and subtitle pass through unchanged on every path; the setters touch only the
            // type, icons, backgrounds and extension.
            uiJsonLauncher.title = launcherData.title;
            uiJsonLauncher.subtitle = launcherData.subtitle;
            uiJsonLauncher.focused_icon = launcherData.focused_icon;
            uiJsonLauncher.unfocused_icon = launcherData.focused_icon;

            // Example: an HDMI source with no icon becomes an IconTitleLauncher tile with a
            // category icon when it is not movable. When it is movable, it becomes a
            // SourceLauncherMovable tile with null icons and the circle background.
            if (launcherData.is_moveable)
            {
                SetLauncherIconMovable(launcherData.source, ref uiJsonLauncher);
            }
            else
            {
                SetLauncherIconNormal(launcherData.source, launcherData.source_category, ref uiJsonLauncher);
            }

            return uiJsonLauncher.ToJson();
        }

        /// <summary>
        /// LauncherIconJson method series
        /// 1. Decide the best suitable uiJson type by source
        /// 2. Use that type to buile one of uiJson that we need
        /// </summary>
        /// <param name="source"></param>
        /// <returns></returns>
        public static string GetUIJsonType(string source)
        {
            // Matching ignores case; RF and any unrecognised source use the plain icon-and-title
            // tile.
            switch (source.ToUpperInvariant())
            {
                // Example: "hdmi" upper-cases to HDMI and gives SourceLauncherIcon, while "Rf"
                // gives IconTitleLauncher. On the movable path this choice is later overwritten.
                case "TVPLUS":
                case "AV":
                case "COMP":
                case "HDMI":
                case "RVU":
                case "TVKEY":
                  return "SourceLauncherIcon";
                // RF shares the default's result, so it behaves exactly like an unknown source
                // here.
                case "RF":
                default:
                  return "IconTitleLauncher";
            }
        }

        /// <summary>
        /// Sets the icons and backgrounds per source for tiles that are not movable. It depends on
        /// GenerateLauncherIcon having already set the type and copied focused_icon, because the
        /// external-device branch reads that icon and may change the type.
        /// </summary>
        public static void SetLauncherIconNormal(string source, string source_category, ref UIJsonNoExtension uiJsonObj)
        {
            switch (source.ToUpperInvariant())
            {
                // RF always gets the fixed Live TV icons and backgrounds, whatever icon the caller
                // sent.
                case "RF":
                    {
                        uiJsonObj.focused_icon = "Resource/livetv/launcher/focused.png";
                        uiJsonObj.unfocused_icon = "Resource/livetv/launcher/normal.png";
                        uiJsonObj.focused_bg_icon = "Resource/livetv/launcher/livetv_normal_f.png";
                        uiJsonObj.unfocused_bg_icon = "Resource/livetv/launcher/livetv_normal.png";
                    }
                    break;
                // TVPLUS replaces both icons with tile images but, unlike RF, sets no background
                // icons in this branch.
                case "TVPLUS":
                    {
                        uiJsonObj.focused_icon = "Resource/livetv/launcher/eden_launcher_tile_bg_tvplus_f.png";
                        uiJsonObj.unfocused_icon = "Resource/livetv/launcher/eden_launcher_tile_bg_tvplus_n.png";
                    }
                    break;
                case "AV":
                case "COMP":
                case "HDMI":
                // Example: source "HDMI" with focused_icon "" and category "PC" ends as
                // IconTitleLauncher, with unfocused_icon set to eden_lt_icon_pc.png and
                // focused_icon null. If focused_icon holds a path instead, the tile stays
                // SourceLauncherIcon with that path in both states, and this method sets no
                // backgrounds.
                case "RVU":
                    {
                        // Only a missing or empty caller icon triggers the fallback; a supplied
                        // device icon is kept with the SourceLauncherIcon type.
                        if (uiJsonObj.focused_icon?.Length == 0 || uiJsonObj.focused_icon == null)
                        {
                            // The fallback switches to the icon-and-title tile and picks a small
                            // icon by category; the match is case-sensitive and unknown or null
                            // categories use the set-top box icon.
                            uiJsonObj.type = "IconTitleLauncher";
                            switch (source_category)
                            {
                                case "GAME_CONSOLE":
                                    uiJsonObj.unfocused_icon = "Resource/source/launcher/small/eden_lt_icon_gameconsole.png";
                                    break;
                                case "PC":
                                    uiJsonObj.unfocused_icon = "Resource/source/launcher/small/eden_lt_icon_pc.png";
                                    break;
                                case "DISC_PLAYER":
                                    uiJsonObj.unfocused_icon = "Resource/source/launcher/small/eden_lt_icon_bdp.png";
                                    break;
                                case "HOME_THEATER":
                                    uiJsonObj.unfocused_icon = "Resource/source/launcher/small/eden_lt_icon_tvhts.png";
                                    break;
                                // CABLE_BOX and the default share one icon, so the category "pc"
                                // in lower case also ends up here.
                                case "CABLE_BOX":
                                default:
                                    uiJsonObj.unfocused_icon = "Resource/livetv/launcher/eden_lt_icon_stbip.png";
                                    break;
                            }
                            // Cleared so that only the unfocused category icon is sent.
                            uiJsonObj.focused_icon = null;
                            // These are the same backgrounds RF uses, so a fallback device tile
                            // differs from the Live TV tile only in its icon.
                            uiJsonObj.focused_bg_icon = "Resource/livetv/launcher/livetv_normal_f.png";
                            uiJsonObj.unfocused_bg_icon = "Resource/livetv/launcher/livetv_normal.png";
                        }
                    }
                    break;
                // TVKEY and unknown sources keep the caller's icon unchanged.
                case "TVKEY":
                default:
                    break;
            }
        }

        /// <summary>
        /// Every movable item gets the movable type and the circle background, replacing what
        /// GetUIJsonType picked; only RF and TVPLUS replace the icons.
        /// </summary>
        public static void SetLauncherIconMovable(string source, ref UIJsonNoExtension uiJsonObj)
        {
            // Overwrites the type that GetUIJsonType chose, so for movable tiles that choice never
            // reaches the JSON.
            uiJsonObj.type = "SourceLauncherMovable";
            uiJsonObj.focused_bg_icon = "Resource/livetv/accelerator/icon_circle_bg.png";
            uiJsonObj.unfocused_bg_icon = "Resource/livetv/accelerator/icon_circle_bg.png";

            switch (source.ToUpperInvariant())
            {
                case "RF":
                    {
                        // RF and TVPLUS use one image for both focus states and replace whatever
                        // icon the caller sent.
                        uiJsonObj.focused_icon = "Resource/livetv/accelerator/source_icon_tv.png";
                        uiJsonObj.unfocused_icon = "Resource/livetv/accelerator/source_icon_tv.png";
                    }
                    break;
                case "TVPLUS":
                    {
                        uiJsonObj.focused_icon = "Resource/livetv/accelerator/source_icon_tv_plus.png";
                        uiJsonObj.unfocused_icon = "Resource/livetv/accelerator/source_icon_tv_plus.png";
                    }
                    break;
                case "TVKEY":
                  // Replaces the null extension so the JSON carries icon_downscale for this
                  // source.
                  uiJsonObj.extension = new SourceExtension { icon_downscale = true};
                  break;
                // These sources, like unknown ones, keep the icon that GenerateLauncherIcon
                // copied, which may be null, and get only the circle background set above.
                case "AV":
                case "COMP":
                case "HDMI":
                case "RVU":
                default:
                    break;
            }
        }

        /// <summary>
        /// Return Tuple of "Live TV source Launcher"
        /// Tuple<Text, Image>
        /// </summary>
        /// <returns></returns>
        public static Tuple<string, string> GetLiveTVSourceResource()
        {
            // Unlike the generator paths, these image paths are prefixed with
            // ResourceBase.BASE_PATH.
            return new Tuple<string, string>(Tizen.Tv.App.FirstScreen.Text.Resources.COM_SID_TV, ResourceBase.BASE_PATH + "Resource/livetv/accelerator/source_icon_tv.png");
        }

        /// <summary>
        /// Return Tuple of "TVPlus source Launcher"
        /// Tuple<Text, Image>
        /// </summary>
        /// <returns></returns>
        public static Tuple<string, string> GetTVPlusSourceResource()
        {
            // Item1 is the label and Item2 the prefixed image path. The label reads the same
            // resource that Text returns for TV_SID_NON_TV_PLUS.
            return new Tuple<string, string>(Tizen.Tv.App.FirstScreen.Text.Resources.TV_SID_NON_TV_PLUS, ResourceBase.BASE_PATH + "Resource/livetv/accelerator/source_icon_tv_plus.png");
        }
    }
}
