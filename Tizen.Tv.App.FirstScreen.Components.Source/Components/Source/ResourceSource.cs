/*
 * Turns source descriptions into the JSON strings that the first-screen source components read,
 * and answers related title and icon lookups. A static table keyed by component type and source
 * key holds a text resource ID plus icon paths. Each builder creates a UIJsonData, fills it from
 * caller-supplied SourceCommonData where a field is set, falls back to the table and to shared
 * background pairs, then serializes it with Json.NET. Text IDs become display strings through
 * ResourceHelper.Text, which returns null for a null ID or one the text resources do not define.
 * Every builder based on UIJsonData catches and logs lookup failures, so a partly filled item is
 * still serialized instead of an exception reaching the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Config = Tizen.Tv.App.FirstScreen.Common.Wrapper.Config.ConfigAdapter;

namespace Tizen.Tv.App.FirstScreen.Components.Source
{
    // Inside the namespace, so that Log is this alias and not the platform's Tizen.Log.
    using Log = Tizen.Tv.App.FirstScreen.Common.Logger;
    public static partial class ResourceSource
    {
        /// <summary>
        /// Selects both the JSON type name (through componentTypeList) and which slice of
        /// resourceTable a lookup reads. The same source key, such as "HDMI1", has separate rows
        /// under SourcePreview and SourceLauncher with different icons and, for some keys,
        /// different titles.
        /// </summary>
        public enum EComponentType
        {
            /// <summary>
            /// System is pinned to 0 and SourcePreviewLayer to 1, and the later members count on
            /// from there, so SourceLauncherPreview is 8.
            /// </summary>
            System = 0,
            SourcePreviewLayer = 1,
            SourcePreview,
            SourceLauncher,
            /// <summary>
            /// Has a JSON type name but no rows in resourceTable; SourceLauncherMovable reads the
            /// SourcePreview rows instead.
            /// </summary>
            SourceLauncherMovable,
            /// <summary>
            /// Maps to the same "IconTitleLauncher" string as SourceLauncher. SourceLauncher picks
            /// it for a tile that has a caller title but ends up with no focused icon.
            /// </summary>
            SourceLauncherText,
            /// <summary>
            /// SourceLauncher picks it for a tile with no caller title and no focused background.
            /// Passed in as componentType, it also stops the HDMI branch from filling in the
            /// launcher backgrounds.
            /// </summary>
            SourceLauncherIcon,
            /// <summary>
            /// Only the key "BD" has a row under this type.
            /// </summary>
            SourceLauncherPreviewLayer,
            /// <summary>
            /// Rows under this type use keys with a "BD-" prefix, one per disc-player function,
            /// each with a title ID and one icon.
            /// </summary>
            SourceLauncherPreview,
        }

        /// <summary>
        /// Every member has an entry in menuItemList, so MenuTitle finds a key for any defined
        /// value. A value cast from outside 0..5 has no entry and makes the indexer throw.
        /// </summary>
        public enum EMenuItem
        {
            AddToHome = 0,
            AnynetPlus,
            Edit,
            UniversalRemote,
            ViewInformation,
            SetUpTV,
        }

        /// <summary>
        /// Prefix joined onto each relative resource path while the static fields initialize. The
        /// tables below are declared after it, so textual order sets it before they read it.
        /// </summary>
        private static readonly string BASE_PATH = Common.ResourceBase.BASE_PATH;
        /// <summary>
        /// Set from the same ResourceBase.BASE_PATH as BASE_PATH, so both prefixes give identical
        /// paths. The larger preview and industry icons are built with this name.
        /// </summary>
        private static readonly string SHARED_BASE_PATH = Common.ResourceBase.BASE_PATH;
        /// <summary>
        /// Suffix appended to the HDMI keys to select the rows with per-port titles
        /// (TV_SID_SOURCE_HDMI_n) instead of SID_UNKNOWN. SourceLauncher and SourceRawTitle strip
        /// it only to choose a switch case; their table lookups keep the full key.
        /// </summary>
        public static readonly string NON_MBR_FLAG = "_NON_MBR_";

        /// <summary>
        /// Maps each launcher menu item to a text resource ID. MenuTitle localizes the ID on every
        /// call and does not cache the string.
        /// </summary>
        private static readonly Dictionary<EMenuItem, string> menuItemList = new Dictionary<EMenuItem, string> {
            { EMenuItem.AddToHome, "TV_SID_ADD_TO_HOME" },
            { EMenuItem.AnynetPlus, "SID_ANYNETPLUS_HDMI_CEC" },
            { EMenuItem.Edit, "COM_SID_EDIT" },
            { EMenuItem.UniversalRemote, "TV_SID_UNIVERSAL_REMOTE" },
            { EMenuItem.ViewInformation, "SID_INFORMATION" },
            { EMenuItem.SetUpTV, "TV_SID_SET_UP_TV" },
        };

        /// <summary>
        /// Gives the value written to the JSON "type" field. Two pairs share a string:
        /// SourceLauncher and SourceLauncherText both give "IconTitleLauncher", and both layer
        /// types give "Layer". A consumer therefore cannot tell those pairs apart by type alone.
        /// </summary>
        private static readonly Dictionary<EComponentType, string> componentTypeList = new Dictionary<EComponentType, string> {
            { EComponentType.System, "System" },
            { EComponentType.SourcePreviewLayer, "Layer" },
            { EComponentType.SourcePreview, "SourcePreview" },
            { EComponentType.SourceLauncher, "IconTitleLauncher" },
            { EComponentType.SourceLauncherMovable, "SourceLauncherMovable" },
            { EComponentType.SourceLauncherText, "IconTitleLauncher" },
            { EComponentType.SourceLauncherIcon, "SourceLauncherIcon" },
            { EComponentType.SourceLauncherPreviewLayer, "Layer" },
            { EComponentType.SourceLauncherPreview, "SourceLauncherPreview" },
        };

        /// <summary>
        /// Default (focused, unfocused) background pair for preview-style items, used when the
        /// caller supplies no background. Item2 is also the bg_icon of the USB detail JSON.
        /// </summary>
        private static readonly Tuple<string, string> sourcePreviewBG =
            new Tuple<string, string>(
                // focused_bg_icon
                BASE_PATH + "Resource/source/accelerator/default/eden_funtion_icon_bg_f.png",
                // unfocused_bg_icon
                BASE_PATH + "Resource/source/accelerator/default/icon_circle_bg.png"
            );

        /// <summary>
        /// Background pair for the AV, component and USB launcher branches, and for titled HDMI
        /// tiles. It holds the same two paths as Item3 and Item4 of commonSourceLauncherIcons.
        /// </summary>
        private static readonly Tuple<string, string> sourceLauncherBG =
            new Tuple<string, string>(
                // focused_bg_icon
                BASE_PATH + "Resource/source/launcher/source_launcherBG_f.png",
                // unfocused_bg_icon
                BASE_PATH + "Resource/source/launcher/source_launcherBG_n.png"
            );

        /// <summary>
        /// Fallback set for launcher sources whose row has no icons (PTP, DLNA, RVU) and for an
        /// unedited source in GetEditMenuResource. Items 1 and 2 are the foreground icons and items
        /// 3 and 4 the backgrounds.
        /// </summary>
        private static readonly Tuple<string, string, string, string> commonSourceLauncherIcons =
            new Tuple<string, string, string, string>(
                // common focused icon
                BASE_PATH + "Resource/source/launcher/small/eden_lt_icon_hdmi_f.png",
                // common unfocused icon
                BASE_PATH + "Resource/source/launcher/small/eden_lt_icon_hdmi.png",
                // common focused bg
                BASE_PATH + "Resource/source/launcher/source_launcherBG_f.png",
                // common unfocused bg
                BASE_PATH + "Resource/source/launcher/source_launcherBG_n.png"
            );

        /// <summary>
        /// Tuple keys compare by their items, so a newly built Tuple(type, key) finds its row
        /// without sharing an instance. Item1 is a text resource ID that callers pass through
        /// ResourceHelper.Text; icon items are already full paths. Item4 is null in every row. In
        /// the two _EN rows, Item5 holds a second text ID rather than a path, which
        /// SourcePreviewWithoutExtension shows as a second title line.
        /// </summary>
        private static readonly Dictionary<Tuple<EComponentType, string>, Tuple<string, string, string, string, string>> resourceTable =
            new Dictionary<Tuple<EComponentType, string>, Tuple<string, string, string, string, string>> {
                // type, key, title, focused_icon, unfocused_icon, focused_bg_icon (OPT), unfocused_bg_icon (OPT)
                {
                    new Tuple<EComponentType, string> (EComponentType.System, null),
                    new Tuple<string, string, string, string, string>(
                        "UID_SOURCE",
                        BASE_PATH + "Resource/apps/sources/focused.png",
                        BASE_PATH + "Resource/apps/sources/normal.png",
                        null,
                        null
                    )
                },
                {
                    new Tuple<EComponentType, string> (EComponentType.SourcePreviewLayer, null),
                    new Tuple<string, string, string, string, string>(
                        "TV_SID_EDEN_SOURCES",
                        null,
                        null,
                        null,
                        null
                    )
                },
                {
                    new Tuple<EComponentType, string> (EComponentType.SourcePreview, "TV"),
                    new Tuple<string, string, string, string, string> (
                        "COM_SID_TV",
                        SHARED_BASE_PATH + "Resource/source/accelerator/default/r_icon_device_l_tv.png",
                        null,
                        null,
                        null
                    )
                },
                {
                    new Tuple<EComponentType, string> (EComponentType.SourcePreview, "TVPlus"),
                    new Tuple<string, string, string, string, string> (
                        "COM_SID_TV",
                        SHARED_BASE_PATH + "Resource/source/accelerator/default/source_icon_tv_plus.png",
                        null,
                        null,
                        null
                    )
                },
                {
                    new Tuple<EComponentType, string> (EComponentType.SourcePreview, "AV1"),
                    new Tuple<string, string, string, string, string> (
                        "UID_SOURCE_AV",
                        SHARED_BASE_PATH + "Resource/source/accelerator/default/r_icon_device_l_av.png",
                        null,
                        null,
                        null
                    )
                },
                {
                    new Tuple<EComponentType, string> (EComponentType.SourcePreview, "AV2"),
                    new Tuple<string, string, string, string, string> (
                        "UID_SOURCE_AV",
                        SHARED_BASE_PATH + "Resource/source/accelerator/default/r_icon_device_l_av.png",
                        null,
                        null,
                        null
                    )
                },
                {
                    new Tuple<EComponentType, string> (EComponentType.SourcePreview, "AV3"),
                    new Tuple<string, string, string, string, string> (
                        "UID_SOURCE_AV",
                        SHARED_BASE_PATH + "Resource/source/accelerator/default/r_icon_device_l_av.png",
                        null,
                        null,
                        null
                    )
                },
                {
                    new Tuple<EComponentType, string> (EComponentType.SourcePreview, "COMP1"),
                    new Tuple<string, string, string, string, string> (
                        "UID_SOURCE_COMPONENT",
                        SHARED_BASE_PATH + "Resource/source/accelerator/default/r_icon_device_l_component.png",
                        null,
                        null,
                        null
                    )
                },
                {
                    new Tuple<EComponentType, string> (EComponentType.SourcePreview, "COMP2"),
                    new Tuple<string, string, string, string, string> (
                        "UID_SOURCE_COMPONENT",
                        SHARED_BASE_PATH + "Resource/source/accelerator/default/r_icon_device_l_component.png",
                        null,
                        null,
                        null
                    )
                },
                {
                    new Tuple<EComponentType, string> (EComponentType.SourcePreview, "COMP3"),
                    new Tuple<string, string, string, string, string> (
                        "UID_SOURCE_COMPONENT",
                        SHARED_BASE_PATH + "Resource/source/accelerator/default/r_icon_device_l_component.png",
                        null,
                        null,
                        null
                    )
                },
                {
                    new Tuple<EComponentType, string> (EComponentType.SourcePreview, "HDMI1"),
                    new Tuple<string, string, string, string, string> (
                        "SID_UNKNOWN",
                        SHARED_BASE_PATH + "Resource/source/accelerator/default/r_icon_device_l_hdmi1.png",
                        null,
                        null,
                        null
                    )
                },
                {
                    new Tuple<EComponentType, string> (EComponentType.SourcePreview, "HDMI2"),
                    new Tuple<string, string, string, string, string> (
                        "SID_UNKNOWN",
                        SHARED_BASE_PATH + "Resource/source/accelerator/default/r_icon_device_l_hdmi2.png",
                        null,
                        null,
                        null
                    )
                },
                {
                    new Tuple<EComponentType, string> (EComponentType.SourcePreview, "HDMI3"),
                    new Tuple<string, string, string, string, string> (
                        "SID_UNKNOWN",
                        SHARED_BASE_PATH + "Resource/source/accelerator/default/r_icon_device_l_hdmi3.png",
                        null,
                        null,
                        null
                    )
                },
                {
                    new Tuple<EComponentType, string> (EComponentType.SourcePreview, "HDMI4"),
                    new Tuple<string, string, string, string, string> (
                        "SID_UNKNOWN",
                        SHARED_BASE_PATH + "Resource/source/accelerator/default/r_icon_device_l_hdmi4.png",
                        null,
                        null,
                        null
                    )
                },
                {
                    new Tuple<EComponentType, string> (EComponentType.SourcePreview, "HDMI1" + NON_MBR_FLAG),
                    new Tuple<string, string, string, string, string> (
                        "TV_SID_SOURCE_HDMI_1",
                        SHARED_BASE_PATH + "Resource/source/accelerator/default/r_icon_device_l_hdmi1.png",
                        null,
                        null,
                        null
                    )
                },
                {
                    new Tuple<EComponentType, string> (EComponentType.SourcePreview, "HDMI2" + NON_MBR_FLAG),
                    new Tuple<string, string, string, string, string> (
                        "TV_SID_SOURCE_HDMI_2",
                        SHARED_BASE_PATH + "Resource/source/accelerator/default/r_icon_device_l_hdmi2.png",
                        null,
                        null,
                        null
                    )
                },
                {
                    new Tuple<EComponentType, string> (EComponentType.SourcePreview, "HDMI3" + NON_MBR_FLAG),
                    new Tuple<string, string, string, string, string> (
                        "TV_SID_SOURCE_HDMI_3",
                        SHARED_BASE_PATH + "Resource/source/accelerator/default/r_icon_device_l_hdmi3.png",
                        null,
                        null,
                        null
                    )
                },
                {
                    new Tuple<EComponentType, string> (EComponentType.SourcePreview, "HDMI4" + NON_MBR_FLAG),
                    new Tuple<string, string, string, string, string> (
                        "TV_SID_SOURCE_HDMI_4",
                        SHARED_BASE_PATH + "Resource/source/accelerator/default/r_icon_device_l_hdmi4.png",
                        null,
                        null,
                        null
                    )
                },
                {
                    new Tuple<EComponentType, string> (EComponentType.SourcePreview, "USB"),
                    new Tuple<string, string, string, string, string> (
                        "UID_SOURCE_USB",
                        SHARED_BASE_PATH + "Resource/source/accelerator/default/r_icon_device_l_usb.png",
                        null,
                        null,
                        null
                    )
                },
                {
                    new Tuple<EComponentType, string> (EComponentType.SourcePreview, "PTP"),
                    new Tuple<string, string, string, string, string> (
                        "COM_SID_PTP",
                        SHARED_BASE_PATH + "Resource/source/accelerator/default/r_icon_device_l_camera.png",
                        null,
                        null,
                        null
                    )
                },
                {
                    new Tuple<EComponentType, string> (EComponentType.SourcePreview, "DLNA"),
                    new Tuple<string, string, string, string, string> (
                        "UID_SOURCE_NETWORK",
                        SHARED_BASE_PATH + "Resource/source/accelerator/default/r_icon_convergence_l_accessory.png",
                        null,
                        null,
                        null
                    )
                },
                {
                    new Tuple<EComponentType, string> (EComponentType.SourcePreview, "RVU"),
                    new Tuple<string, string, string, string, string> (
                        "UID_SOURCE_RVU",
                        SHARED_BASE_PATH + "Resource/source/accelerator/default/r_icon_device_l_rvu.png",
                        null,
                        null,
                        null
                    )
                },
                {
                    new Tuple<EComponentType, string> (EComponentType.SourcePreview, "WIDI"),
                    new Tuple<string, string, string, string, string> (
                        "UID_SOURCE_SCREEN_MIRRORING",
                        SHARED_BASE_PATH + "Resource/source/accelerator/default/r_icon_device_l_screenmirroring.png",
                        null,
                        null,
                        null
                    )
                },
                {
                    new Tuple<EComponentType, string> (EComponentType.SourcePreview, "CONNECTION_GUIDE"),
                    new Tuple<string, string, string, string, string> (
                        "COM_CONNECTION_GUIDE_ABBR_EDEN",
                        SHARED_BASE_PATH + "Resource/source/accelerator/default/source_icon_connectionguide.png",
                        null,
                        null,
                        null
                    )
                },
                {
                    new Tuple<EComponentType, string> (EComponentType.SourcePreview, "CONNECTION_GUIDE_EN"),
                    new Tuple<string, string, string, string, string> (
                        "TV_SID_EDENHOME_CONNECTION",
                        SHARED_BASE_PATH + "Resource/source/accelerator/default/source_icon_connectionguide.png",
                        null,
                        null,
                        "TV_SID_EDENHOME_GUIDE"
                    )
                },
                {
                    new Tuple<EComponentType, string> (EComponentType.SourcePreview, "UNIVERSAL_REMOTE"),
                    new Tuple<string, string, string, string, string> (
                        "COM_UNIVERSAL_REMOTE_SETUP",
                        SHARED_BASE_PATH + "Resource/source/accelerator/default/source_icon_universalremote.png",
                        null,
                        null,
                        null
                    )
                },
                {
                    new Tuple<EComponentType, string> (EComponentType.SourcePreview, "UNIVERSAL_REMOTE_EN"),
                    new Tuple<string, string, string, string, string> (
                        "TV_SID_EDENHOME_UNIVERSAL",
                        SHARED_BASE_PATH + "Resource/source/accelerator/default/source_icon_universalremote.png",
                        null,
                        null,
                        "TV_SID_EDENHOME_REMOTE"
                    )
                },
                {
                    new Tuple<EComponentType, string> (EComponentType.SourceLauncher, "TV"),
                    new Tuple<string, string, string, string, string> (
                        null,
                        BASE_PATH + "Resource/livetv/launcher/lau1.jpg",
                        null,
                        null,
                        null
                    )
                },
                {
                    new Tuple<EComponentType, string> (EComponentType.SourceLauncher, "TVPlus"),
                    new Tuple<string, string, string, string, string> (
                        null,
                        BASE_PATH + "Resource/livetv/launcher/tv_plus_focused_org.png",
                        null,
                        null,
                        null
                    )
                },
                {
                    new Tuple<EComponentType, string> (EComponentType.SourceLauncher, "AV1"),
                    new Tuple<string, string, string, string, string> (
                        "UID_SOURCE_AV",
                        BASE_PATH + "Resource/source/launcher/small/eden_lt_icon_av_f.png",
                        BASE_PATH + "Resource/source/launcher/small/eden_lt_icon_av.png",
                        null,
                        null
                    )
                },
                {
                    new Tuple<EComponentType, string> (EComponentType.SourceLauncher, "AV2"),
                    new Tuple<string, string, string, string, string> (
                        "UID_SOURCE_AV",
                        BASE_PATH + "Resource/source/launcher/small/eden_lt_icon_av_f.png",
                        BASE_PATH + "Resource/source/launcher/small/eden_lt_icon_av.png",
                        null,
                        null
                    )
                },
                {
                    new Tuple<EComponentType, string> (EComponentType.SourceLauncher, "AV3"),
                    new Tuple<string, string, string, string, string> (
                        "UID_SOURCE_AV",
                        BASE_PATH + "Resource/source/launcher/small/eden_lt_icon_av_f.png",
                        BASE_PATH + "Resource/source/launcher/small/eden_lt_icon_av.png",
                        null,
                        null
                    )
                },
                {
                    new Tuple<EComponentType, string> (EComponentType.SourceLauncher, "COMP1"),
                    new Tuple<string, string, string, string, string> (
                        "UID_SOURCE_COMPONENT",
                        BASE_PATH + "Resource/source/launcher/small/eden_lt_icon_component_f.png",
                        BASE_PATH + "Resource/source/launcher/small/eden_lt_icon_component.png",
                        null,
                        null
                    )
                },
                {
                    new Tuple<EComponentType, string> (EComponentType.SourceLauncher, "COMP2"),
                    new Tuple<string, string, string, string, string> (
                        "UID_SOURCE_COMPONENT",
                        BASE_PATH + "Resource/source/launcher/small/eden_lt_icon_component_f.png",
                        BASE_PATH + "Resource/source/launcher/small/eden_lt_icon_component.png",
                        null,
                        null
                    )
                },
                {
                    new Tuple<EComponentType, string> (EComponentType.SourceLauncher, "COMP3"),
                    new Tuple<string, string, string, string, string> (
                        "UID_SOURCE_COMPONENT",
                        BASE_PATH + "Resource/source/launcher/small/eden_lt_icon_component_f.png",
                        BASE_PATH + "Resource/source/launcher/small/eden_lt_icon_component.png",
                        null,
                        null
                    )
                },
                {
                    new Tuple<EComponentType, string> (EComponentType.SourceLauncher, "HDMI1"),
                    new Tuple<string, string, string, string, string> (
                        "SID_UNKNOWN",
                        BASE_PATH + "Resource/source/launcher/eden_launcher_tile_hdmi1_f.png",
                        BASE_PATH + "Resource/source/launcher/eden_launcher_tile_hdmi1_n.png",
                        null,
                        null
                    )
                },
                {
                    new Tuple<EComponentType, string> (EComponentType.SourceLauncher, "HDMI2"),
                    new Tuple<string, string, string, string, string> (
                        "SID_UNKNOWN",
                        BASE_PATH + "Resource/source/launcher/eden_launcher_tile_hdmi2_f.png",
                        BASE_PATH + "Resource/source/launcher/eden_launcher_tile_hdmi2_n.png",
                        null,
                        null
                    )
                },
                {
                    new Tuple<EComponentType, string> (EComponentType.SourceLauncher, "HDMI3"),
                    new Tuple<string, string, string, string, string> (
                        "SID_UNKNOWN",
                        BASE_PATH + "Resource/source/launcher/eden_launcher_tile_hdmi3_f.png",
                        BASE_PATH + "Resource/source/launcher/eden_launcher_tile_hdmi3_n.png",
                        null,
                        null
                    )
                },
                {
                    new Tuple<EComponentType, string> (EComponentType.SourceLauncher, "HDMI4"),
                    new Tuple<string, string, string, string, string> (
                        "SID_UNKNOWN",
                        BASE_PATH + "Resource/source/launcher/eden_launcher_tile_hdmi4_f.png",
                        BASE_PATH + "Resource/source/launcher/eden_launcher_tile_hdmi4_n.png",
                        null,
                        null
                    )
                },
                {
                    new Tuple<EComponentType, string> (EComponentType.SourceLauncher, "HDMI1" + NON_MBR_FLAG),
                    new Tuple<string, string, string, string, string> (
                        "TV_SID_SOURCE_HDMI_1",
                        BASE_PATH + "Resource/source/launcher/eden_launcher_tile_hdmi1_f.png",
                        BASE_PATH + "Resource/source/launcher/eden_launcher_tile_hdmi1_n.png",
                        null,
                        null
                    )
                },
                {
                    new Tuple<EComponentType, string> (EComponentType.SourceLauncher, "HDMI2" + NON_MBR_FLAG),
                    new Tuple<string, string, string, string, string> (
                        "TV_SID_SOURCE_HDMI_2",
                        BASE_PATH + "Resource/source/launcher/eden_launcher_tile_hdmi2_f.png",
                        BASE_PATH + "Resource/source/launcher/eden_launcher_tile_hdmi2_n.png",
                        null,
                        null
                    )
                },
                {
                    new Tuple<EComponentType, string> (EComponentType.SourceLauncher, "HDMI3" + NON_MBR_FLAG),
                    new Tuple<string, string, string, string, string> (
                        "TV_SID_SOURCE_HDMI_3",
                        BASE_PATH + "Resource/source/launcher/eden_launcher_tile_hdmi3_f.png",
                        BASE_PATH + "Resource/source/launcher/eden_launcher_tile_hdmi3_n.png",
                        null,
                        null
                    )
                },
                {
                    new Tuple<EComponentType, string> (EComponentType.SourceLauncher, "HDMI4" + NON_MBR_FLAG),
                    new Tuple<string, string, string, string, string> (
                        "TV_SID_SOURCE_HDMI_4",
                        BASE_PATH + "Resource/source/launcher/eden_launcher_tile_hdmi4_f.png",
                        BASE_PATH + "Resource/source/launcher/eden_launcher_tile_hdmi4_n.png",
                        null,
                        null
                    )
                },
                {
                    new Tuple<EComponentType, string> (EComponentType.SourceLauncher, "USB"),
                    new Tuple<string, string, string, string, string> (
                        "UID_SOURCE_USB",
                        BASE_PATH + "Resource/source/launcher/small/eden_lt_icon_usb_f.png",
                        BASE_PATH + "Resource/source/launcher/small/eden_lt_icon_usb.png",
                        null,
                        null
                    )
                },
                {
                    new Tuple<EComponentType, string> (EComponentType.SourceLauncher, "PTP"),
                    new Tuple<string, string, string, string, string> (
                        "COM_SID_PTP",
                        null,
                        null,
                        null,
                        null
                    )
                },
                {
                    new Tuple<EComponentType, string> (EComponentType.SourceLauncher, "DLNA"),
                    new Tuple<string, string, string, string, string> (
                        "UID_SOURCE_NETWORK",
                        null,
                        null,
                        null,
                        null
                    )
                },
                {
                    new Tuple<EComponentType, string> (EComponentType.SourceLauncher, "RVU"),
                    new Tuple<string, string, string, string, string> (
                        "UID_SOURCE_RVU",
                        null,
                        null,
                        null,
                        null
                    )
                },
                {
                    new Tuple<EComponentType, string> (EComponentType.SourceLauncher, "WIDI"),
                    new Tuple<string, string, string, string, string> (
                        "UID_SOURCE_SCREEN_MIRRORING",
                        BASE_PATH + "Resource/source/launcher/small/eden_lt_icon_sm_f.png",
                        BASE_PATH + "Resource/source/launcher/small/eden_lt_icon_sm.png",
                        null,
                        null
                    )
                },
                {
                    new Tuple<EComponentType, string> (EComponentType.SourceLauncherPreviewLayer, "BD"),
                    new Tuple<string, string, string, string, string> (
                        "COM_BDP_SID_UHD_BLURAY_MENU",
                        null,
                        null,
                        null,
                        null
                    )
                },
                {
                    new Tuple<EComponentType, string> (EComponentType.SourceLauncherPreview, "BD-play_disc"),
                    new Tuple<string, string, string, string, string> (
                        "COM_BDP_SID_HOME_PLAY_DISC_TEXT_KR_MTK",
                        BASE_PATH + "Resource/source/accelerator/bd/bd_functions_menu_play_disc.png",
                        null,
                        null,
                        null
                    )
                },
                {
                    new Tuple<EComponentType, string> (EComponentType.SourceLauncherPreview, "BD-disc_menu"),
                    new Tuple<string, string, string, string, string> (
                        "COM_STR_DISC_MENU",
                        BASE_PATH + "Resource/source/accelerator/bd/bd_functions_menu_disc_menu.png",
                        null,
                        null,
                        null
                    )
                },
                {
                    new Tuple<EComponentType, string> (EComponentType.SourceLauncherPreview, "BD-title_menu"),
                    new Tuple<string, string, string, string, string> (
                        "COM_SID_TITLE_MENU",
                        BASE_PATH + "Resource/source/accelerator/bd/bd_functions_menu_title_menu.png",
                        null,
                        null,
                        null
                    )
                },
                {
                    new Tuple<EComponentType, string> (EComponentType.SourceLauncherPreview, "BD-tools"),
                    new Tuple<string, string, string, string, string> (
                        "COM_SID_TOOLS",
                        BASE_PATH + "Resource/source/accelerator/bd/bd_functions_menu_tools.png",
                        null,
                        null,
                        null
                    )
                },
                {
                    new Tuple<EComponentType, string> (EComponentType.SourceLauncherPreview, "BD-settings"),
                    new Tuple<string, string, string, string, string> (
                        "SID_SETTINGS",
                        BASE_PATH + "Resource/source/accelerator/bd/bd_functions_menu_settings.png",
                        null,
                        null,
                        null
                    )
                },
                {
                    new Tuple<EComponentType, string> (EComponentType.SourceLauncherPreview, "BD-connected_device"),
                    new Tuple<string, string, string, string, string> (
                        "SID_SELECT_DEVICE",
                        BASE_PATH + "Resource/source/accelerator/bd/bd_functions_menu_connected_device.png",
                        null,
                        null,
                        null
                    )
                },
                {
                    new Tuple<EComponentType, string> (EComponentType.SourceLauncherPreview, "BD-openclose_tray"),
                    new Tuple<string, string, string, string, string> (
                        "COM_BDP_SID_OPEN_CLOSE_RAY",
                        BASE_PATH + "Resource/source/accelerator/bd/bd_functions_menu_open_tray.png",
                        null,
                        null,
                        null
                    )
                },
                {
                    new Tuple<EComponentType, string> (EComponentType.SourceLauncherPreview, "BD-power"),
                    new Tuple<string, string, string, string, string> (
                        "COM_SID_POWER",
                        BASE_PATH + "Resource/source/accelerator/bd/bd_functions_menu_power.png",
                        null,
                        null,
                        null
                    )
                },
            };

        /// <summary>
        /// MenuTitle only used in Launcher View
        /// </summary>
        /// <param name="type">Launcher UI Menu Type</param>
        /// <returns>Menu String ( of type )</returns>
        public static string MenuTitle(EMenuItem type)
        {
            // The result is null when the text resources do not define the mapped ID.
            return ResourceHelper.Text(menuItemList[type]);
        }

        /// <summary>
        /// Extra block serialized under "extension" for preview and movable items, with field names
        /// used unchanged as JSON property names. check_icon and power_off_icon default to full
        /// paths, so they appear in the JSON unless a builder clears them.
        /// </summary>
        private class SourceCommonExtension
        {
            public bool icon_downscale = false;
            public bool current_source = false;
            public int power_state = 0;
            public string check_icon = BASE_PATH + "Resource/source/eden_funtion_icon_check.png";
            public string power_off_icon = BASE_PATH + "Resource/source/source_funtion_icon_power.png";
            public string text = null;
        }

        /// <summary>
        /// Caller-side description of one source. The builders treat a null string as "use the
        /// table default", so setting title or an icon overrides the row. source is the lookup key;
        /// SourceLauncher and SourceRawTitle call Contains on it, so a null source throws there and
        /// the builder's catch logs it.
        /// </summary>
        public class SourceCommonData
        {
            public string source = null;
            public string title = null;
            public string subtitle = null;
            public string focused_icon = null;
            public string unfocused_icon = null;
            public string focused_bg_icon = null;
            public string unfocused_bg_icon = null;
            public bool current_source = false;
            public int power_state = 0;
            public bool from_hotplug = false;
            public bool icon_downscale = false;
        }

        /// <summary>
        /// Shape of one UI item as Json.NET writes it. Every public field becomes a property, null
        /// ones included, because no null handling is configured. extension stays null, and is
        /// written as null, unless the constructor is asked to create one.
        /// </summary>
        private class UIJsonData
        {
            public string title = null;
            public string subtitle = null;
            public string focused_icon = null;
            public string unfocused_icon = null;
            public string focused_bg_icon = null;
            public string unfocused_bg_icon = null;
            public string type = null;
            public bool item_separator = false;
            public SourceCommonExtension extension = null;

            /// <summary>
            /// The type name is set before any lookup, so an item serialized after a caught
            /// exception still names its component type.
            /// </summary>
            public UIJsonData(string uiJsonType, bool withExtension = false)
            {
                type = uiJsonType;
                if (withExtension)
                {
                    extension = new SourceCommonExtension();
                }
            }

            public string ToJson()
            {
                // Serializes with default settings, which gives compact output and unchanged field
                // names.
                return JsonConvert.SerializeObject(this);
            }
        }

        /// <summary>
        /// System UI JSON (Source Type, Path is Component Path)
        /// </summary>
        /// <param name="highContrast">High Contrast Variable</param>
        /// <returns>
        /// - 'System' json with the normal unfocused icon if input parameter of 'highContrast' is 0.
        /// - 'System' json with the high contrast unfocused icon if input parameter of 'highContrast' is not 0.
        /// </returns>
        public static string SystemLayer(int highContrast)
        {
            // Unlike the other builders, the table supplies every field here; the parameter only
            // chooses the unfocused icon.
            UIJsonData item = new UIJsonData(componentTypeList[EComponentType.System]);

            try {
                // System (With res and json)
                var itemInfo = new Tuple<EComponentType, string>(EComponentType.System, null);
                // UID_SOURCE is localized here. If the resources lack that ID, the title is null
                // but the icons are still filled.
                item.title = ResourceHelper.Text(resourceTable[itemInfo].Item1);
                item.focused_icon = resourceTable[itemInfo].Item2;

                // Example: highContrast 0 keeps the table's normal.png. Any other value, 1 or -1
                // alike, swaps in white.png, and the focused icon stays the same either way.
                if (highContrast == 0)
                {
                    item.unfocused_icon = resourceTable[itemInfo].Item3;
                }
                else
                {
                    item.unfocused_icon = BASE_PATH + "Resource/apps/sources/white.png";
                }
            }
            catch (KeyNotFoundException e) {
                Log.Debug("KeyNotFoundException : "+ e);
            }
            catch (Exception e) {
                Log.Exception(e);
            }

            return item.ToJson();
        }

        /// <summary>
        /// SourcePreview Layer UI JSON (Path is Component Path)
        /// </summary>
        /// <returns>JSON <see cref="EComponentType">SourcePreviewLayer</see></returns>
        public static string SourcePreviewLayer()
        {
            // The item carries only a title and the separator flag, with no icons and no
            // extension.
            UIJsonData item = new UIJsonData(componentTypeList[EComponentType.SourcePreviewLayer]);

            try {
                var itemInfo = new Tuple<EComponentType, string> (EComponentType.SourcePreviewLayer, null);
                item.title = ResourceHelper.Text(resourceTable[itemInfo].Item1);
                // Set after the title lookup, so it stays false if that lookup throws.
                item.item_separator = true;
            }
            catch (KeyNotFoundException e) {
                Log.Exception(e);
            }
            catch (Exception e) {
                Log.Exception(e);
            }

            return item.ToJson();
        }

        /// <summary>
        /// SourcePreview UI JSON (With Common Data)
        /// </summary>
        /// <param name="previewData">'SourceCommonData' Structure (refer to CSFS-SourceData.cs)</param>
        /// <returns>JSON <see cref="EComponentType">SourcePreview</see> With Extension</returns>
        public static string SourcePreview(SourceCommonData previewData)
        {
            // Created with an extension so that current_source, power_state and icon_downscale
            // reach the JSON.
            UIJsonData item = new UIJsonData(componentTypeList[EComponentType.SourcePreview],  true);

            try {
                // The key uses previewData.source as given, suffix included. For example,
                // "HDMI2_NON_MBR_" reads its own row and gets TV_SID_SOURCE_HDMI_2 as the default
                // title.
                var itemInfo = new Tuple<EComponentType, string>(EComponentType.SourcePreview, previewData.source);

                // The ?? short-circuits, so a caller title means the table is not read for the
                // title. A source with no row throws only when a null caller field forces a
                // lookup; previewData itself must be non-null.
                item.title = previewData.title ?? ResourceHelper.Text(resourceTable[itemInfo].Item1);
                item.subtitle = previewData.subtitle;
                item.focused_icon = previewData.focused_icon ?? resourceTable[itemInfo].Item2;
                // Every SourcePreview row has a null Item3, so without a caller value
                // unfocused_icon stays null.
                item.unfocused_icon = previewData.unfocused_icon ?? resourceTable[itemInfo].Item3;
                // Backgrounds fall back to sourcePreviewBG and not to the row.
                item.focused_bg_icon = previewData.focused_bg_icon ?? sourcePreviewBG.Item1;
                item.unfocused_bg_icon = previewData.unfocused_bg_icon ?? sourcePreviewBG.Item2;
                // These copies run last. If an earlier lookup throws, the extension keeps its
                // defaults of false, false and 0.
                item.extension.icon_downscale = previewData.icon_downscale;
                item.extension.current_source = previewData.current_source;
                item.extension.power_state = previewData.power_state;
            }
            catch (KeyNotFoundException e) {
                Log.Debug("KeyNotFoundException : "+ e);
            }
            catch (Exception e) {
                Log.Exception(e);
            }

            return item.ToJson();
        }

        /// <summary>
        /// Builds a preview item from a key alone and chooses the row by the menu language. No
        /// caller overrides or extension are involved.
        /// </summary>
        public static string SourcePreviewWithoutExtension(string key)
        {
            UIJsonData item = new UIJsonData(componentTypeList[EComponentType.SourcePreview],  false);

            try {
                string value = null;

                // The && stops before StartsWith when the config read fails, so value is read only
                // after a successful read. Example: "en_US" with key "CONNECTION_GUIDE" reads the
                // "CONNECTION_GUIDE_EN" row, while "fr_FR" or a failed read uses
                // "CONNECTION_GUIDE".
                if (Config.GetInstance().GetConfigStr(Config.EStrKey.MenuLanguage, out value) && value.StartsWith("en_")) {
                    // Only CONNECTION_GUIDE and UNIVERSAL_REMOTE have _EN rows. Under an en_
                    // language, any other key throws KeyNotFoundException, which is logged and
                    // leaves title and icon null.
                    var sourcePreviewInfoEN = new Tuple<EComponentType, string>(EComponentType.SourcePreview, key + "_EN");
                    // Two localized parts joined by a newline. For UNIVERSAL_REMOTE the title is
                    // the text of TV_SID_EDENHOME_UNIVERSAL, "\n", then the text of
                    // TV_SID_EDENHOME_REMOTE. A part the resources lack becomes empty, because
                    // concatenating a null string yields "".
                    item.title = ResourceHelper.Text(resourceTable[sourcePreviewInfoEN].Item1) + "\n" +
                                ResourceHelper.Text(resourceTable[sourcePreviewInfoEN].Item5);
                    item.focused_icon = resourceTable[sourcePreviewInfoEN].Item2;
                }
                else {
                    var sourcePreviewInfo = new Tuple<EComponentType, string>(EComponentType.SourcePreview, key);
                    item.title = ResourceHelper.Text(resourceTable[sourcePreviewInfo].Item1);
                    item.focused_icon = resourceTable[sourcePreviewInfo].Item2;
                }
            }
            catch (KeyNotFoundException e) {
                Log.Debug("KeyNotFoundException : "+ e);
            }
            catch (Exception e) {
                Log.Exception(e);
            }

            return item.ToJson();
        }

        /// <summary>
        /// Builds one launcher tile. The switch fills fields for each family of sources, then a
        /// final check picks the JSON type from what was filled. A source outside the switch gets
        /// no fields, so it becomes text-only when the caller gave a title and icon-only otherwise.
        /// </summary>
        public static string SourceLauncher(SourceCommonData launcherData, EComponentType componentType = EComponentType.SourceLauncher)
        {
            // Starts with the SourceLauncher type name. The check after the switch overwrites it
            // unless an exception cuts the method short.
            UIJsonData item = new UIJsonData(componentTypeList[EComponentType.SourceLauncher],  false);

            try {
                // The full source, suffix included, is the table key; the stripped copy below only
                // steers the switch.
                var itemInfo = new Tuple<EComponentType, string>(EComponentType.SourceLauncher, launcherData.source);
                string source = launcherData.source;

                // Example: "HDMI4_NON_MBR_" switches on "HDMI4" while the lookups still read the
                // HDMI4_NON_MBR_ row. A null source throws here, and the general catch logs it;
                // the item is then serialized with null fields and the initial type.
                if (launcherData.source.Contains(NON_MBR_FLAG)) {
                    source = launcherData.source.Substring(0, launcherData.source.IndexOf(NON_MBR_FLAG));
                    Log.Debug(string.Format("Input:{0}   Org:{1}", launcherData.source, source));
                }

                switch (source) {
                    // The TV and TVPlus launcher rows have no title ID, so Text(null) returns null
                    // and the title stays null. With no background, the type check then makes
                    // these tiles icon-only. Caller titles and icons are ignored in this branch.
                    case "TV":
                    case "TVPlus":
                        item.title = ResourceHelper.Text(resourceTable[itemInfo].Item1);
                        item.focused_icon = resourceTable[itemInfo].Item2;
                        break;

                    // Caller title and icons win over the row, and the backgrounds are always the
                    // launcher pair.
                    case "AV1":
                    case "AV2":
                    case "AV3":
                    case "COMP1":
                    case "COMP2":
                    case "COMP3":
                        item.title = launcherData.title ?? ResourceHelper.Text(resourceTable[itemInfo].Item1);
                        item.focused_icon = launcherData.focused_icon ?? resourceTable[itemInfo].Item2;
                        item.unfocused_icon = launcherData.unfocused_icon ?? resourceTable[itemInfo].Item3;
                        item.focused_bg_icon = sourceLauncherBG.Item1;
                        item.unfocused_bg_icon = sourceLauncherBG.Item2;
                        break;

                    // A caller title, such as a renamed input, suppresses the row icons and brings
                    // in the launcher backgrounds, which makes the tile text-only. Without a
                    // caller title, the row title and icons are used with no backgrounds, which
                    // makes the tile icon-only. Passing SourceLauncherIcon keeps the backgrounds
                    // null even when a title is given.
                    case "HDMI1":
                    case "HDMI2":
                    case "HDMI3":
                    case "HDMI4":
                        item.title = launcherData.title ?? ResourceHelper.Text(resourceTable[itemInfo].Item1);
                        item.focused_icon = launcherData.focused_icon ??
                                            ((launcherData.title == null) ? resourceTable[itemInfo].Item2 : null);
                        item.unfocused_icon = launcherData.unfocused_icon ??
                                            ((launcherData.title == null) ? resourceTable[itemInfo].Item3 : null);
                        item.focused_bg_icon = launcherData.focused_bg_icon ??
                                            ((componentType != EComponentType.SourceLauncherIcon) && (launcherData.title != null) ? sourceLauncherBG.Item1 : null);
                        item.unfocused_bg_icon = launcherData.unfocused_bg_icon ??
                                            ((componentType != EComponentType.SourceLauncherIcon) && (launcherData.title != null) ? sourceLauncherBG.Item2 : null);
                        break;

                    // Only the title can come from the caller; the icons and backgrounds are
                    // fixed.
                    case "USB":
                        item.title = launcherData.title ?? ResourceHelper.Text(resourceTable[itemInfo].Item1);
                        item.focused_icon = resourceTable[itemInfo].Item2;
                        item.unfocused_icon = resourceTable[itemInfo].Item3;
                        item.focused_bg_icon = sourceLauncherBG.Item1;
                        item.unfocused_bg_icon = sourceLauncherBG.Item2;
                        break;

                    // The PTP, DLNA and RVU rows have no icons, so they fall back to the common
                    // icons, while WIDI has its own. The backgrounds always come from the common
                    // set.
                    case "PTP":
                    case "DLNA":
                    case "RVU":
                    case "WIDI":
                        item.title = launcherData.title ?? ResourceHelper.Text(resourceTable[itemInfo].Item1);
                        item.focused_icon = resourceTable[itemInfo].Item2 ?? commonSourceLauncherIcons.Item1;
                        item.unfocused_icon = resourceTable[itemInfo].Item3 ?? commonSourceLauncherIcons.Item2;
                        item.focused_bg_icon = commonSourceLauncherIcons.Item3;
                        item.unfocused_bg_icon = commonSourceLauncherIcons.Item4;
                        break;
                }

                // Only a caller-supplied title counts here, not one read from the table. Example:
                // HDMI1 with title "Console" and no icons has a null focused_icon, so it takes the
                // text-only name, which is the same "IconTitleLauncher" string.
                if ((launcherData.title != null) && (item.focused_icon == null)) {
                    Log.Debug("Text Only Launcher Source!!!");
                    item.type = componentTypeList[EComponentType.SourceLauncherText];
                } else if ((launcherData.title == null) && (item.focused_bg_icon == null)) {
                    Log.Debug("Icon Only Launcher Source!!!");
                    item.type = componentTypeList[EComponentType.SourceLauncherIcon];
                } else {
                    // Reached when the tile has both parts. For example, AV1 without a caller
                    // title still gets backgrounds, so it keeps the name of componentType.
                    item.type = componentTypeList[componentType];
                }
            }
            catch (KeyNotFoundException e) {
                Log.Debug("KeyNotFoundException : "+ e);
            }
            catch (Exception e) {
                Log.Exception(e);
            }

            return item.ToJson();
        }

        /// <summary>
        /// Returns the title as an unlocalized resource ID, or the caller title when one is given,
        /// for the same sources SourceLauncher handles. The result is null for an unknown source,
        /// when the lookup throws, and for TV and TVPlus under the default SourceLauncher type,
        /// whose rows have no title.
        /// </summary>
        public static string SourceRawTitle(SourceCommonData commonData, EComponentType componentType = EComponentType.SourceLauncher)
        {
            string title = null;
            try {
                // Unlike SourceLauncher, the row type follows componentType. Passing SourcePreview
                // reads the preview rows, so "TV" gives COM_SID_TV.
                var itemInfo = new Tuple<EComponentType, string>(componentType, commonData.source);
                string source = commonData.source;

                if (commonData.source.Contains(NON_MBR_FLAG)) {
                    source = commonData.source.Substring(0, commonData.source.IndexOf(NON_MBR_FLAG));
                    Log.Debug(string.Format("Input:{0}   Org:{1}", commonData.source, source));
                }

                switch (source) {
                    case "TV":
                    case "TVPlus":
                        // TV and TVPlus ignore commonData.title and return only the row value.
                        title = resourceTable[itemInfo].Item1;
                        break;

                    case "AV1":
                    case "AV2":
                    case "AV3":
                    case "COMP1":
                    case "COMP2":
                    case "COMP3":
                    case "HDMI1":
                    case "HDMI2":
                    case "HDMI3":
                    case "HDMI4":
                    case "USB":
                    case "PTP":
                    case "DLNA":
                    case "RVU":
                    case "WIDI":
                        // A caller title short-circuits the lookup, so it is returned as given
                        // even when no row exists.
                        title = commonData.title ?? resourceTable[itemInfo].Item1;
                        break;
                }
            }
            catch (KeyNotFoundException e) {
                Log.Debug("KeyNotFoundException : "+ e);
            }
            catch (Exception e) {
                Log.Exception(e);
            }

            return title;
        }

        /// <summary>
        /// SourceLauncherMovable UI JSON (With Common Data)
        /// </summary>
        /// <param name="previewData">'SourceCommonData' Structure (refer to CSFS-SourceData.cs)</param>
        /// <returns>JSON <see cref="EComponentType">SourceLauncherMovable</see></returns>
        public static string SourceLauncherMovable(SourceCommonData previewData)
        {
            // The extension is created only for a tile that came from hotplug or wants a
            // downscaled icon; otherwise "extension" is written as null.
            bool useCheckIcon = (previewData.from_hotplug || previewData.icon_downscale);
            UIJsonData item = new UIJsonData(componentTypeList[EComponentType.SourceLauncherMovable], useCheckIcon);

            try {
                // Reads SourcePreview rows, because this component type has none of its own.
                var itemInfo = new Tuple<EComponentType, string>(EComponentType.SourcePreview, previewData.source);

                item.title = previewData.title ?? ResourceHelper.Text(resourceTable[itemInfo].Item1);
                item.subtitle = previewData.subtitle;
                item.focused_icon = previewData.focused_icon ?? resourceTable[itemInfo].Item2;
                item.unfocused_icon = previewData.unfocused_icon ?? resourceTable[itemInfo].Item3;
                item.focused_bg_icon = previewData.focused_bg_icon ?? sourcePreviewBG.Item1;
                item.unfocused_bg_icon = previewData.unfocused_bg_icon ?? sourcePreviewBG.Item2;

                // Whenever the extension exists, both default icon paths are cleared, so only text
                // or icon_downscale carry information.
                if (useCheckIcon) {
                    item.extension.check_icon = null;
                    item.extension.power_off_icon = null;
                }

                // Hotplug takes priority. With both flags set, the localized guide text is added
                // and icon_downscale stays false in the extension.
                if (previewData.from_hotplug) {
                    item.extension.text = ResourceHelper.Text("TV_SID_MOVE_TILE_LOCATION_PRESS_SELECT_BUTTON");
                } else if (previewData.icon_downscale) {
                    item.extension.icon_downscale = true;
                }
            }
            catch (KeyNotFoundException e) {
                Log.Debug("KeyNotFoundException : "+ e);
            }
            catch (Exception e) {
                Log.Exception(e);
            }

            return item.ToJson();
        }

        /// <summary>
        /// SourceLauncherPreviewLayer (With Common Data)
        /// </summary>
        /// <param name="key">'BD' Source</param>
        /// <returns>JSON <see cref="EComponentType">SourceLauncherPreviewLayer</see></returns>
        public static string SourceLauncherPreviewLayer(string key)
        {
            // Only "BD" has a row. Any other key is logged and yields a Layer item with no title
            // and item_separator false, because the flag is set after the lookup.
            UIJsonData item = new UIJsonData(componentTypeList[EComponentType.SourceLauncherPreviewLayer],  false);

            try {
                var itemInfo = new Tuple<EComponentType, string>(EComponentType.SourceLauncherPreviewLayer, key);

                item.title = ResourceHelper.Text(resourceTable[itemInfo].Item1);
                item.item_separator = true;
            }
            catch (KeyNotFoundException e) {
                Log.Debug("KeyNotFoundException : "+ e);
            }
            catch (Exception e) {
                Log.Exception(e);
            }

            return item.ToJson();
        }

        /// <summary>
        /// SourceLauncherPreview UI JSON (With Common Data)
        /// ex) Blu-ray Menu UI JSON
        /// </summary>
        /// <param name="key">'BD-###' Key</param>
        /// <returns>JSON <see cref="EComponentType">SourceLauncherPreview</see></returns>
        public static string SourceLauncherPreview(string key)
        {
            // The key must name one of the "BD-" rows. The item gets a focused icon and the
            // preview background pair, but no unfocused icon.
            UIJsonData item = new UIJsonData(componentTypeList[EComponentType.SourceLauncherPreview],  false);

            try {
                var itemInfo = new Tuple<EComponentType, string>(EComponentType.SourceLauncherPreview, key);

                item.title = ResourceHelper.Text(resourceTable[itemInfo].Item1);
                item.focused_icon = resourceTable[itemInfo].Item2;
                item.focused_bg_icon = sourcePreviewBG.Item1;
                item.unfocused_bg_icon = sourcePreviewBG.Item2;
            }
            catch (KeyNotFoundException e) {
                Log.Debug("KeyNotFoundException : "+ e);
            }
            catch (Exception e) {
                Log.Exception(e);
            }

            return item.ToJson();
        }

        /// <summary>
        /// Hands back a new tuple in which only Item1 is localized; Item5 stays a raw ID or path. A
        /// missing row gives null instead of an exception.
        /// </summary>
        public static void GetResourceInfo(EComponentType type, string key, out Tuple<string, string, string, string, string> info)
        {
            var itemInfo = new Tuple<EComponentType, string>(type, key);
            Tuple<string, string, string, string, string> resourceInfo;
            // On a miss, TryGetValue sets resourceInfo to null, which the check below relies on.
            resourceTable.TryGetValue(itemInfo, out resourceInfo);
            if (resourceInfo != null) {
                info = new Tuple<string, string, string, string, string>(
                    ResourceHelper.Text(resourceInfo.Item1),
                    resourceInfo.Item2,
                    resourceInfo.Item3,
                    resourceInfo.Item4,
                    resourceInfo.Item5
                );
            } else {
                info = null;
            }
        }

        /// <summary>
        /// The table entries already begin with BASE_PATH, so the paths are handed on as they stand
        /// (full paths); Item5 is handed on raw.
        /// </summary>
        public static void GetResourceInfoWithFullPath(EComponentType type, string key, out Tuple<string, string, string, string, string> info)
        {
            // Runs the same steps as GetResourceInfo, so both methods return equal tuples for the
            // same type and key.
            var itemInfo = new Tuple<EComponentType, string>(type, key);
            Tuple<string, string, string, string, string> resourceInfo;
            resourceTable.TryGetValue(itemInfo, out resourceInfo);
            if (resourceInfo != null) {
                info = new Tuple<string, string, string, string, string>(
                    ResourceHelper.Text(resourceInfo.Item1),
                    resourceInfo.Item2,
                    resourceInfo.Item3,
                    resourceInfo.Item4,
                    resourceInfo.Item5
                );
            } else {
                info = null;
            }
        }

        /// <summary>
        /// Returns the same string as BasePath, since both fields are set from
        /// ResourceBase.BASE_PATH.
        /// </summary>
        public static string SharedBasePath()
        {
            return SHARED_BASE_PATH;
        }

        public static string BasePath()
        {
            return BASE_PATH;
        }

        /// <summary>
        /// Values shown in the USB detail JSON. DeviceType defaults to "USB", and the other
        /// properties are null until set; all are copied into the JSON unchanged.
        /// </summary>
        public class UsbDetailInfo
        {
            public string DeviceType { get; set; } = "USB";
            public string Name { get; set; }
            public string PictureMode { get; set; }
            public string TotalSize { get; set; }
            public string UsedSize { get; set; }
        }

        /// <summary>
        /// Each member has a label text ID in usbDetailInfoResourceTable.
        /// </summary>
        public enum EDetailInfoItem
        {
            Title = 0,
            DeviceType,
            Name,
            PictureMode,
            Space,
        }

        private static readonly Dictionary<EDetailInfoItem, string>
            usbDetailInfoResourceTable = new Dictionary<EDetailInfoItem, string>
        {
            { EDetailInfoItem.Title, "SID_INFORMATION" },
            { EDetailInfoItem.DeviceType, "SID_DEVICE_TYPE" },
            { EDetailInfoItem.Name, "SID_NAME" },
            { EDetailInfoItem.PictureMode, "SID_PICTURE_MODE" },
            { EDetailInfoItem.Space, "TV_SID_USED_SPACE" },
        };

        /// <summary>
        /// Builds nested JSON by hand with JObject instead of UIJsonData, so it has its own shape:
        /// a title, one object per detail holding a label and a value (space holds total_size and
        /// used_size instead), and an icons object. There is no try/catch here, so a missing table
        /// entry would throw to the caller.
        /// </summary>
        public static string UsbDetailInfoResource(UsbDetailInfo detailInfo)
        {
            var itemInfo = new Tuple<EComponentType, string>(EComponentType.SourcePreview, "USB");
            var item = new JObject();
            item.Add("title", ResourceHelper.Text(usbDetailInfoResourceTable[EDetailInfoItem.Title]));
            var deviceType = new JObject();
            deviceType.Add("label", ResourceHelper.Text(usbDetailInfoResourceTable[EDetailInfoItem.DeviceType]));
            deviceType.Add("value", detailInfo.DeviceType);
            item.Add("device_type", deviceType);
            var name = new JObject();
            name.Add("label", ResourceHelper.Text(usbDetailInfoResourceTable[EDetailInfoItem.Name]));
            name.Add("value", detailInfo.Name);
            item.Add("name", name);
            var pictureMode = new JObject();
            pictureMode.Add("label", ResourceHelper.Text(usbDetailInfoResourceTable[EDetailInfoItem.PictureMode]));
            pictureMode.Add("value", detailInfo.PictureMode);
            item.Add("picture_mode", pictureMode);
            var space = new JObject();
            space.Add("label", ResourceHelper.Text(usbDetailInfoResourceTable[EDetailInfoItem.Space]));
            space.Add("total_size", detailInfo.TotalSize);
            space.Add("used_size", detailInfo.UsedSize);
            item.Add("space", space);
            var icons = new JObject();
            // The focused icon of the USB preview row serves as the detail icon, paired with the
            // unfocused preview background.
            icons.Add("usb_icon", resourceTable[itemInfo].Item2);
            icons.Add("bg_icon", sourcePreviewBG.Item2);
            item.Add("icons", icons);

            // JObject.ToString writes indented JSON, unlike the compact output of the UIJsonData
            // builders.
            return item.ToString();
        }

        /// <summary>
        /// Looks up editMenuResource by the enum name; for example, PC becomes "PC", which maps to
        /// UID_SOURCE_PC. None has no entry, so the indexer throws KeyNotFoundException, which is
        /// not caught here.
        /// </summary>
        public static string EditMenuItemTitle(EEditMenuItem itemType)
        {
            return ResourceHelper.Text(editMenuResource[itemType.ToString()]);
        }

        /// <summary>
        /// The member names double as dictionary keys through ToString in both edit-menu tables, so
        /// renaming a member changes those keys. None (-1) marks a source with no chosen type and
        /// has no entries.
        /// </summary>
        public enum EEditMenuItem
        {
            None = -1,
            CABLE_BOX = 0,
            GAME_CONSOLE,
            PC,
            DISC_PLAYER,
            HOME_THEATER,
        }
    }
}
