using System;
using Tizen.TV.Service.CoBA.Core.Manager;

namespace Tizen.Tv.App.CoBA.Components.LiveTV
{
    /// <summary>
    /// Settings decoded from a tile's instance ID (source, HDMI port and MBR index, function, default
    /// channel type, section, channel and service); fields keep their defaults when the ID does not
    /// match the expected format.
    /// </summary>
    public class LiveTVParameter
    {
        public SourceType SourceType
        {
            get { return LiveTVUtil.GetSourceType(Source, HdmiPort); }
        }

        public ParamSource Source = ParamSource.Unknown;
        public int HdmiPort = 0;
        /// <summary>
        /// -1 means no index was given in the source value.
        /// </summary>
        public int MbrIndex = -1;
        public string MVPDName = null;

        public string SectionID = null;
        public ParamFunction Function = ParamFunction.Unknown;
        public ParamDefChType DefaultChType = ParamDefChType.Unknown;
        public string ChannelNumber = null;
        public string ServiceID = null;
        public string TileID = null;

        /// <summary>
        /// "AV1", "COMP1" and "HDMI3" may carry an MBR index after a slash ("HDMI3/1"); RF, TVPLUS and
        /// RVU are matched by name, anything else is Unknown.
        /// </summary>
        public static void ResolveSourceValue(string value, ref LiveTVParameter param)
        {
            if (value.Length >= 3 && value.Substring(0, 2).ToUpperInvariant() == "AV")
            {
                param.Source = ParamSource.AV;
                param.HdmiPort = 0;
                if (value.Contains("/"))
                    param.MbrIndex = Int32.Parse(value.Substring(value.LastIndexOf("/") + 1));
            }
            else if (value.Length >= 5 && value.Substring(0, 4).ToUpperInvariant() == "COMP")
            {
                param.Source = ParamSource.COMP;
                param.HdmiPort = 0;
                if (value.Contains("/"))
                    param.MbrIndex = Int32.Parse(value.Substring(value.LastIndexOf("/") + 1));
            }
            else if (value.Length >= 5 && value.Substring(0, 4).ToUpperInvariant() == "HDMI")
            {
                param.Source = ParamSource.HDMI;
                param.HdmiPort = Int32.Parse(value.Substring(4, 1));
                if (value.Contains("/"))
                    param.MbrIndex = Int32.Parse(value.Substring(value.LastIndexOf("/") + 1));
            }
            else
            {
                switch (value.ToUpperInvariant())
                {
                    case "RF": param.Source = ParamSource.RF; break;
                    case "TVPLUS": param.Source = ParamSource.TVPlus; break;
                    case "RVU": param.Source = ParamSource.RVU; break;
                    default: param.Source = ParamSource.Unknown; break;
                }
                param.HdmiPort = 0;
                param.MbrIndex = -1;
            }
        }

        /// <summary>
        /// Case-insensitive; the names are the function names of the tiles' instance IDs (the
        /// ParamFunction names), anything else is Unknown.
        /// </summary>
        public static ParamFunction ResolveFunctionValue(string value)
        {
            switch (value.ToUpperInvariant())
            {
                case "EPG": return ParamFunction.EPG;
                case "CHANNELLIST": return ParamFunction.ChannelList;
                case "SCHEDMANAGER": return ParamFunction.SchedManager;
                case "RECORDING": return ParamFunction.Recording;
                case "HOME": return ParamFunction.Home;
                case "MYTVPLUS": return ParamFunction.MyTVPlus;
                case "DATASERVICELIST": return ParamFunction.DataServiceList;
                case "TVPLUSSTORE": return ParamFunction.TVPlusStore;
                case "POWER": return ParamFunction.Power;
                case "STOP": return ParamFunction.Stop;
                case "RECORD": return ParamFunction.Record;
                case "INFO": return ParamFunction.Info;
                case "PREVIOUSCHANNEL": return ParamFunction.PreviousChannel;
                case "TELETEXT": return ParamFunction.Teletext;
                case "OPTION": return ParamFunction.Option;
                case "ANTENNATYPE": return ParamFunction.AntennaType;
                default: return ParamFunction.Unknown;
            }
        }

        public static ParamDefChType ResolveDefChTypeValue(string value)
        {
            switch (value.ToUpperInvariant())
            {
                case "MOSTWATCHED": return ParamDefChType.MostWatched;
                case "RECENT": return ParamDefChType.Recent;
                case "DEFAULT": return ParamDefChType.Default;
                default: return ParamDefChType.Unknown;
            }
        }
    }
}
