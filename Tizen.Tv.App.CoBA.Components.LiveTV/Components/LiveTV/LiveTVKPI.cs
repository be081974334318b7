namespace Tizen.Tv.App.CoBA.Components.LiveTV
{
    /// <summary>
    /// The names the live TV tiles report to the usage statistics (KPIManager) for a selection.
    /// </summary>
    public static class LiveTVKPI
    {
        /// <summary>
        /// HDMI, AV and component are all reported as an external set-top box.
        /// </summary>
        public static string ContentType(ParamSource source)
        {
            switch (source)
            {
                case ParamSource.RF: return "tuner";
                case ParamSource.TVPlus: return "tvplus";
                case ParamSource.HDMI:
                case ParamSource.AV:
                case ParamSource.COMP: return "stb";
                default: return "other";
            }
        }

        public static string ContentInfo(ParamSource source, int hdmiPort, int mbrIndex)
        {
            switch (source)
            {
                case ParamSource.RF:
                case ParamSource.TVPlus: return "tvplus";
                case ParamSource.HDMI:
                case ParamSource.AV:
                case ParamSource.COMP:
                case ParamSource.RVU: return LiveTVUtil.GetLauncherText(source, hdmiPort, mbrIndex);
                default: return "unknown";
            }
        }

        public static string FunctionName(ParamFunction func)
        {
            switch (func)
            {
                case ParamFunction.EPG: return "Guide";
                case ParamFunction.ChannelList: return "Channel List";
                case ParamFunction.SchedManager: return "Schedule Manager";
                case ParamFunction.Recording: return "Recorded";
                case ParamFunction.DataServiceList: return "Data Service List";
                case ParamFunction.MyTVPlus: return "My TVPlus";
                case ParamFunction.Home: return "Home";
                default: return func.ToString();
            }
        }
    }
}
