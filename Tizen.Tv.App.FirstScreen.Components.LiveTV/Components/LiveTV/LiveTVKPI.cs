/*
 * Converts Live TV sources and functions into the fixed strings reported as KPI fields: a content
 * type, a content info label and a readable function name.
 */
using Tizen.Tv.App.FirstScreen.Manager.Source;

namespace Tizen.Tv.App.FirstScreen.Components.LiveTV {
    public static class LiveTVKPI {
        /// <summary>
        /// External inputs (HDMI, AV, COMP) all report "stb"; RVU and unknown sources fall to
        /// "other".
        /// </summary>
        public static string ContentType(EParamSource source) {
            switch (source) {
                case EParamSource.RF:       return "tuner";
                case EParamSource.TVPlus:   return "tvplus";
                case EParamSource.HDMI:
                case EParamSource.AV:
                case EParamSource.COMP:     return "stb";
                default:                   return "other";
            }
        }
        /// <summary>
        /// RF and TV Plus both report "tvplus"; external inputs and RVU report launcher text built
        /// from source, port and MBR index, and any other source gives "unknown".
        /// </summary>
        public static string ContentInfo(EParamSource source, int hdmiPort, int mbrIndex) {
            switch (source) {
                case EParamSource.RF:
                case EParamSource.TVPlus:       return "tvplus";
                case EParamSource.HDMI:
                case EParamSource.AV:
                case EParamSource.COMP:
                case EParamSource.RVU:          return LiveTVUtil.GetLauncherText(source, hdmiPort, mbrIndex);
                default:                        return "unknown";
            }
        }
        public static string FunctionName(EParamFunction func) {
            switch (func) {
                case EParamFunction.EPG:                return "Guide";
                case EParamFunction.ChannelList:        return "Channel List";
                case EParamFunction.SchedManager:       return "Schedule Manager";
                case EParamFunction.Recording:          return "Recorded";
                case EParamFunction.DataServiceList:    return "Data Service List";
                case EParamFunction.MyTVPlus:           return "My TVPlus";
                case EParamFunction.Home:               return "Home";
                // Unlisted functions, such as TVPlusStore, report the enum member name.
                default:                                return func.ToString();
            }
        }
    }
}
