/*
 * Holds the parsed parameters of a Live TV layer and the case-insensitive parsers that fill them
 * from text tokens. Fields start at defaults (Source Unknown, HdmiPort 0, MbrIndex -1), and
 * ResolveSourceValue overwrites only the source-related ones. SourceType derives the source
 * manager's type from Source and HdmiPort.
 */
using System;
using Tizen.Tv.App.FirstScreen.Manager.Source;

namespace Tizen.Tv.App.FirstScreen.Components.LiveTV {
    public class LiveTVParameter {
        public ESourceType SourceType {
            get {
                switch (Source) {
                    case EParamSource.RF: return ESourceType.TV;
                    case EParamSource.AV: return ESourceType.AV1;
                    case EParamSource.COMP: return ESourceType.COMP1;
                    // Port numbers count from 1, so port 3 yields the value two above HDMI1; this
                    // relies on HdmiPort having been set by ResolveSourceValue for an HDMI source.
                    case EParamSource.HDMI: return ESourceType.HDMI1 + (HdmiPort - 1);
                    case EParamSource.RVU: return ESourceType.DP;
                    default: return ESourceType.Undefined;
                }
            }
        }

        public EParamSource Source = EParamSource.Unknown;
        public int HdmiPort = 0;
        /// <summary>
        /// -1 means no MBR index; ResolveSourceValue sets another value only when the source token
        /// carries a "/" suffix.
        /// </summary>
        public int MbrIndex = -1;
        public string MVPDName = null;

        public string SectionID = null;
        public EParamFunction Function = EParamFunction.Unknown;
        public EParamDefChType DefaultChType = EParamDefChType.Unknown;
        public string ChannelNumber = null;
        public string ServiceID = null;
        public string TileID = null;

        /// <summary>
        /// value must not be null. Prefix matches need at least one character after the prefix, so
        /// "AV" alone falls through to the switch and becomes Unknown. Example: "hdmi2/1" gives
        /// HDMI, HdmiPort 2 (the single fifth character) and MbrIndex 1, while "COMP1" gives COMP
        /// and leaves MbrIndex untouched. A non-digit where a number is parsed, as in "HDMIx",
        /// makes Int32.Parse throw FormatException.
        /// </summary>
        public static void ResolveSourceValue(string value, ref LiveTVParameter param) {
            if (value.Length >= 3 && value.Substring(0, 2).ToUpperInvariant() == "AV") {
                param.Source = EParamSource.AV;
                param.HdmiPort = 0;
                if (value.Contains("/")) {
                    param.MbrIndex = Int32.Parse(value.Substring(value.LastIndexOf("/") + 1));
                }
            } else if (value.Length >= 5 && value.Substring(0, 4).ToUpperInvariant() == "COMP") {
                param.Source = EParamSource.COMP;
                param.HdmiPort = 0;
                if (value.Contains("/")) {
                    param.MbrIndex = Int32.Parse(value.Substring(value.LastIndexOf("/") + 1));
                }
            } else if (value.Length >= 5 && value.Substring(0, 4).ToUpperInvariant() == "HDMI") {
                param.Source = EParamSource.HDMI;
                param.HdmiPort = Int32.Parse(value.Substring(4, 1));
                if (value.Contains("/")) {
                    param.MbrIndex = Int32.Parse(value.Substring(value.LastIndexOf("/") + 1));
                }
            } else {
                switch (value.ToUpperInvariant()) {
                    case "RF": param.Source = EParamSource.RF; break;
                    case "TVPLUS": param.Source = EParamSource.TVPlus; break;
                    case "RVU": param.Source = EParamSource.RVU; break;
                    default: param.Source = EParamSource.Unknown; break;
                }
                // Sources without a port or MBR suffix reset both values, even when the token is
                // unrecognised.
                param.HdmiPort = 0;
                param.MbrIndex = -1;
            }
        }

        /// <summary>
        /// Only whole tokens resolve, ignoring case; anything else, including partial names, gives
        /// Unknown, and a null value throws.
        /// </summary>
        public static EParamFunction ResolveFunctionValue(string value) {
            switch (value.ToUpperInvariant()) {
                case "EPG": return EParamFunction.EPG;
                case "CHANNELLIST": return EParamFunction.ChannelList;
                case "SCHEDMANAGER": return EParamFunction.SchedManager;
                case "RECORDING": return EParamFunction.Recording;
                case "HOME": return EParamFunction.Home;
                case "MYTVPLUS": return EParamFunction.MyTVPlus;
                case "DATASERVICELIST": return EParamFunction.DataServiceList;
                case "TVPLUSSTORE": return EParamFunction.TVPlusStore;
                default: return EParamFunction.Unknown;
            }
        }

        /// <summary>
        /// Matches whole tokens ignoring case, like ResolveFunctionValue; anything else gives
        /// Unknown.
        /// </summary>
        public static EParamDefChType ResolveDefChTypeValue(string value) {
            switch (value.ToUpperInvariant()) {
                case "MOSTWATCHED": return EParamDefChType.MostWatched;
                case "RECENT": return EParamDefChType.Recent;
                case "DEFAULT": return EParamDefChType.Default;
                default: return EParamDefChType.Unknown;
            }
        }
    }
}
