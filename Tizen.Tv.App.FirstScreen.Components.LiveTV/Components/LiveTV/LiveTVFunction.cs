/*
 * Builds the JSON for the Live TV function buttons and looks up the text shown for each of them.
 * GenerateFunction copies a UIDataFunction's title into a SourceLauncherPreview object and chooses
 * the icon by matching func_name against the FUNCTION_ constants. It then sets two fixed
 * background images and serializes the object with ToJson. GetFunctionText maps the same constants
 * to localized strings, so any name that gets an icon in one method also gets text in the other.
 */
using System;
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Common.Wrapper.Config;

namespace Tizen.Tv.App.FirstScreen.Components.LiveTV
{
    /// <summary>
    /// Caller-filled input for GenerateFunction. title is copied unchanged and func_name picks the
    /// icon. enabled defaults to true, which gives the active icon, and only the store function
    /// reads it.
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
        /// Every constant is upper case because both lookups upper-case the name before matching,
        /// so "epg" or "Epg" selects FUNCTION_EPG. A lower-case constant here could never match.
        /// </summary>
        public const string FUNCTION_EPG = "EPG";
        public const string FUNCTION_CHLIST = "CHANNELLIST";
        public const string FUNCTION_SCHED_MANAGER = "SCHEDMANAGER";
        public const string FUNCTION_RECORDING = "RECORDING";
        public const string FUNCTION_HOME = "HOME";
        public const string FUNCTION_MY_TVPLUS = "MYTVPLUS";
        public const string FUNCTION_DATA_SERVICE_LIST = "DATASERVICELIST";
        public const string FUNCTION_TVPLUS_STORE = "TVPLUSSTORE";

        public static string GenerateFunction(UIDataFunction funcData)
        {
            // A null input yields null rather than JSON, so callers must be ready for both
            // results.
            if (funcData == null)
            {
                return null;
            }
            UIJsonNoExtension uiJsonFunction = new UIJsonNoExtension("SourceLauncherPreview");
            uiJsonFunction.title = funcData.title;

            // func_name must not be null. Matching ignores case; an unknown name leaves both icons
            // null but still produces JSON.
            switch (funcData.func_name.ToUpperInvariant())
            {
                case FUNCTION_EPG: uiJsonFunction.focused_icon = "Resource/livetv/accelerator/guide.png"; break;
                case FUNCTION_CHLIST: uiJsonFunction.focused_icon = "Resource/livetv/accelerator/channels.png"; break;
                case FUNCTION_SCHED_MANAGER: uiJsonFunction.focused_icon = "Resource/livetv/accelerator/schedulemanager.png"; break;
                case FUNCTION_RECORDING: uiJsonFunction.focused_icon = "Resource/livetv/accelerator/recorded.png"; break;
                case FUNCTION_HOME: uiJsonFunction.focused_icon = "Resource/livetv/accelerator/home.png"; break;
                case FUNCTION_MY_TVPLUS: uiJsonFunction.focused_icon = "Resource/livetv/accelerator/my_tvplus.png"; break;
                case FUNCTION_DATA_SERVICE_LIST: uiJsonFunction.focused_icon = "Resource/livetv/accelerator/dtv_n.png"; break;
                case FUNCTION_TVPLUS_STORE:
                    // The store button alone switches icons on the enabled flag.
                    uiJsonFunction.focused_icon = funcData.enabled ?
                        "Resource/livetv/accelerator/icon_btn_rent-buy_active.png" :
                        "Resource/livetv/accelerator/icon_rent-buy_inactive.png";
                    break;
            }
            // Function buttons use one icon for both focus states.
            uiJsonFunction.unfocused_icon = uiJsonFunction.focused_icon;
            // The backgrounds do not depend on the name, so an unknown function still gets them
            // around its null icon.
            uiJsonFunction.focused_bg_icon = "Resource/livetv/accelerator/eden_funtion_icon_bg_f.png";
            uiJsonFunction.unfocused_bg_icon = "Resource/livetv/accelerator/icon_circle_bg.png";

            return uiJsonFunction.ToJson();
        }

        /// <summary>
        /// funcName must not be null; unknown names give the literal "Unknown". The region read
        /// into country does not affect the result.
        /// </summary>
        public static string GetFunctionText(string funcName)
        {
            int country;
            ConfigAdapter.GetInstance().GetConfigInt(ConfigAdapter.EIntKey.RegionKind, out country);

            // Example: "chList" upper-cases to CHANNELLIST and returns the channel list string,
            // while "guide" matches no constant and returns "Unknown".
            switch (funcName.ToUpperInvariant())
            {
                case FUNCTION_EPG: return Text.Resources.COM_SID_GUIDE;
                case FUNCTION_CHLIST: return Text.Resources.COM_SID_CHANNEL_LIST;
                case FUNCTION_SCHED_MANAGER: return Text.Resources.COM_TV_SID_SCHEDULE_MANAGER;
                case FUNCTION_RECORDING: return Text.Resources.TV_SID_RECORDINGS;
                case FUNCTION_HOME: return Text.Resources.COM_TV_SID_HOME;
                case FUNCTION_MY_TVPLUS: return Text.Resources.TV_SID_TVPLUS_42684_MY_TV_PLUS;
                case FUNCTION_DATA_SERVICE_LIST: return Text.Resources.TV_DATA_SERVICE_LIST;
                case FUNCTION_TVPLUS_STORE: return Text.Resources.COM_STORE_M_SHOP;
            }

            return "Unknown";
        }
    }
}
