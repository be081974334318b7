using System.Collections.Generic;

namespace Tizen.Tv.App.CoBA.Components.LiveTV
{
    /// <summary>
    /// The TV app each tuner function launches; Recording shares the schedule manager.
    /// </summary>
    public static class AppPackageName
    {
        public static Dictionary<ParamFunction, string> FunctionList = new Dictionary<ParamFunction, string>()
        {
            { ParamFunction.EPG, "org.tizen.epg" },
            { ParamFunction.ChannelList, "org.tizen.channel-list" },
            { ParamFunction.SchedManager, "org.tizen.schedule-manager" },
            { ParamFunction.Recording, "org.tizen.schedule-manager" }
        };
    }
}
