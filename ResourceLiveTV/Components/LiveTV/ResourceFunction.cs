/*
 * Turns a named live TV function into a serialized preview item and into its localized label.
 * GenerateFunction and GetFunctionText both upper-case the incoming name with the invariant
 * culture and match it against the same set of constants. Names are therefore matched
 * case-insensitively, and a new function has to be added to both switches to get both an icon and
 * a label.
 */
using System;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.Components.LiveTV
{
    /// <summary>
    /// Extension payload for function items; only the fixed width of 163 is serialized under
    /// extension.
    /// </summary>
    public class ExtFunction
    {
        public int width = 163;
    }

    /// <summary>
    /// Input to GenerateFunction: title is copied as-is, func_name selects the icon, and enabled is
    /// read only for the store entry.
    /// </summary>
    public class UIDataFunction
    {
        public string title = null;
        public string func_name = null;
        public bool enabled = true;
    }

    public static class ResourceFunction
    {
        /// <summary>
        /// Each constant is compared against an upper-cased name, so it has to be written in upper
        /// case to be reachable from either switch.
        /// </summary>
        public const string FUNCTION_EPG = "EPG";
        public const string FUNCTION_CHLIST = "CHANNELLIST";
        public const string FUNCTION_SCHED_MANAGER = "SCHEDMANAGER";
        public const string FUNCTION_RECORDING = "RECORDING";
        public const string FUNCTION_HOME = "HOME";
        public const string FUNCTION_MY_TVPLUS = "MYTVPLUS";
        public const string FUNCTION_DATA_SERVICE_LIST = "DATASERVICELIST";
        public const string FUNCTION_TVPLUS_STORE = "TVPLUSSTORE";
        public const string FUNCTION_POWER = "POWER";
        public const string FUNCTION_STOP = "STOP";
        public const string FUNCTION_RECORD = "RECORD";
        public const string FUNCTION_INFO = "INFO";
        public const string FUNCTION_PREVIOUS_CHANNEL = "PREVIOUSCHANNEL";
        public const string FUNCTION_TELETEXT = "TELETEXT";
        public const string FUNCTION_OPTION = "OPTION";
        public const string FUNCTION_RELATEDMENU = "RELATEDMENU";
        public const string FUNCTION_ANTENNA_TYPE = "ANTENNATYPE";

        /// <summary>
        /// Returns null for null input. Otherwise it builds a UIJson with an icon chosen by
        /// func_name and the shared background icons, then serializes it.
        /// </summary>
        public static string GenerateFunction(UIDataFunction funcData)
        {
            if (funcData == null)
                return null;

            // The type string is written to the type field, and the UIJson constructor creates the
            // extension, so width 163 is present in every result.
            var funcUIJson = new UIJson<ExtFunction>("SourceLauncherPreview");
            // A null title stays null and is serialized as null.
            funcUIJson.title = funcData.title;

            // func_name must be non-null here because ToUpperInvariant is called on it; "epg" and
            // "Epg" both match FUNCTION_EPG.
            switch (funcData.func_name.ToUpperInvariant())
            {
                case FUNCTION_EPG:
                    funcUIJson.focused_icon = ResourceLiveTV.RESOURCE_BASE_PATH + "Resource/livetv/accelerator/guide.png";
                    break;
                case FUNCTION_CHLIST:
                    funcUIJson.focused_icon = ResourceLiveTV.RESOURCE_BASE_PATH + "Resource/livetv/accelerator/channels.png";
                    break;
                case FUNCTION_SCHED_MANAGER:
                    funcUIJson.focused_icon = ResourceLiveTV.RESOURCE_BASE_PATH + "Resource/livetv/accelerator/schedulemanager.png";
                    break;
                case FUNCTION_RECORDING:
                    funcUIJson.focused_icon = ResourceLiveTV.RESOURCE_BASE_PATH + "Resource/livetv/accelerator/recorded.png";
                    break;
                case FUNCTION_HOME:
                    funcUIJson.focused_icon = ResourceLiveTV.RESOURCE_BASE_PATH + "Resource/livetv/accelerator/home.png";
                    break;
                case FUNCTION_MY_TVPLUS:
                    funcUIJson.focused_icon = ResourceLiveTV.RESOURCE_BASE_PATH + "Resource/livetv/accelerator/my_tvplus.png";
                    break;
                case FUNCTION_DATA_SERVICE_LIST:
                    funcUIJson.focused_icon = ResourceLiveTV.RESOURCE_BASE_PATH + "Resource/livetv/accelerator/dtv_n.png";
                    break;
                case FUNCTION_TVPLUS_STORE:
                    if (funcData.enabled == true) {
                        funcUIJson.focused_icon = ResourceLiveTV.RESOURCE_BASE_PATH + "Resource/livetv/accelerator/icon_on_demand_n.png";
                    }
                    else {
                        funcUIJson.focused_icon = ResourceLiveTV.RESOURCE_BASE_PATH + "Resource/livetv/accelerator/icon_on_demand_n.png";
                    }
                    break;
                case FUNCTION_POWER:
                    funcUIJson.focused_icon = ResourceLiveTV.RESOURCE_BASE_PATH + "Resource/livetv/accelerator/power_n.png";
                    break;
                case FUNCTION_STOP:
                    funcUIJson.focused_icon = ResourceLiveTV.RESOURCE_BASE_PATH + "Resource/livetv/accelerator/stop_n.png";
                    break;
                case FUNCTION_RECORD:
                    funcUIJson.focused_icon = ResourceLiveTV.RESOURCE_BASE_PATH + "Resource/livetv/accelerator/recordings_n.png";
                    break;
                case FUNCTION_INFO:
                    funcUIJson.focused_icon = ResourceLiveTV.RESOURCE_BASE_PATH + "Resource/livetv/accelerator/info_n.png";
                    break;
                case FUNCTION_PREVIOUS_CHANNEL:
                    funcUIJson.focused_icon = ResourceLiveTV.RESOURCE_BASE_PATH + "Resource/livetv/accelerator/previous_channel_n.png";
                    break;
                case FUNCTION_TELETEXT:
                    funcUIJson.focused_icon = ResourceLiveTV.RESOURCE_BASE_PATH + "Resource/livetv/accelerator/teletext_n.png";
                    break;
                case FUNCTION_OPTION:
                    funcUIJson.focused_icon = ResourceLiveTV.RESOURCE_BASE_PATH + "Resource/livetv/accelerator/option_n.png";
                    break;
                case FUNCTION_RELATEDMENU:
                    funcUIJson.focused_icon = ResourceLiveTV.RESOURCE_BASE_PATH + "Resource/livetv/accelerator/related_menu_n.png";
                    break;
                case FUNCTION_ANTENNA_TYPE:
                    funcUIJson.focused_icon = ResourceLiveTV.RESOURCE_BASE_PATH + "Resource/livetv/accelerator/antenna_n.png";
                    break;
                // An unrecognised name leaves focused_icon null, and the copy below then makes
                // unfocused_icon null too, while title and background icons are still set.
                default:
                    break;
            }

            // Function items use one icon for both focus states, so this copy must come after the
            // switch has chosen it.
            funcUIJson.unfocused_icon = funcUIJson.focused_icon;
            // These are the same two background paths used for default channel items.
            funcUIJson.focused_bg_icon = ResourceLiveTV.RESOURCE_BASE_PATH + "Resource/livetv/accelerator/eden_funtion_icon_bg_f.png";
            funcUIJson.unfocused_bg_icon = ResourceLiveTV.RESOURCE_BASE_PATH + "Resource/livetv/accelerator/icon_circle_bg.png";

            // Serialization goes through UIJson.ToJson with Newtonsoft default settings, so unset
            // fields such as subtitle appear as null in the output.
            return funcUIJson.ToJson();
        }

        /// <summary>
        /// Maps a function name to its localized label through ResourceHelper.Text. funcName must
        /// be non-null, and an unrecognised name returns the literal text Unknown rather than a
        /// looked-up string.
        /// </summary>
        public static string GetFunctionText(string funcName)
        {
            int winesType;
            FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.WinesType, out winesType);

            switch (funcName.ToUpperInvariant())
            {
                case FUNCTION_EPG:
                    return ResourceHelper.Text("COM_SID_GUIDE");
                case FUNCTION_CHLIST:
                    return ResourceHelper.Text("COM_SID_CHANNEL_LIST");
                case FUNCTION_SCHED_MANAGER:
                    return ResourceHelper.Text("COM_TV_SID_SCHEDULE_MANAGER");
                case FUNCTION_RECORDING:
                    return ResourceHelper.Text("TV_SID_RECORDINGS");
                case FUNCTION_HOME:
                    return ResourceHelper.Text("COM_TV_SID_HOME");
                case FUNCTION_MY_TVPLUS:
                    return ResourceHelper.Text("TV_SID_TVPLUS_MYPAGE");
                case FUNCTION_DATA_SERVICE_LIST:
                    return ResourceHelper.Text("TV_DATA_SERVICE_LIST");
                case FUNCTION_TVPLUS_STORE:
                    return ResourceHelper.Text("COM_SID_ON_DEMAND");
                case FUNCTION_POWER:
                    return ResourceHelper.Text("COM_SID_VG_CABLE_BOX_POWER");
                case FUNCTION_STOP:
                    return ResourceHelper.Text("SID_STOP");
                case FUNCTION_RECORD:
                    return ResourceHelper.Text("COM_SID_RECORD_KR_REC");
                case FUNCTION_INFO:
                    return ResourceHelper.Text("COM_SID_INFO_CASE");
                case FUNCTION_PREVIOUS_CHANNEL:
                    return ResourceHelper.Text("COM_SID_PREVIOUS");
                case FUNCTION_TELETEXT:
                    return ResourceHelper.Text("COM_SID_VG_TELETEXT");
                case FUNCTION_OPTION:
                    return ResourceHelper.Text("COM_SID_OPTIONS");
                case FUNCTION_RELATEDMENU:
                    return ResourceHelper.Text("UID_STB_KR_CONNECTED_MENU");
                case FUNCTION_ANTENNA_TYPE:
                    return ResourceHelper.Text("TV_SID_ANTENNA_TYPE");
                default:
                    // Returned as written, without a resource lookup, so a mistyped name produces
                    // this English word.
                    return "Unknown";
            }
        }
    }
}
