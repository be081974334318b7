/*
 * Enums for the live TV source kind, default-channel ordering and launchable functions, each
 * counting up from 0 with Unknown fixed at 99, plus shared numeric limits.
 */
using Tizen.Tv.App.FirstScreen.Manager.Source;

namespace Tizen.Tv.App.FirstScreen.Components.LiveTV
{
    public enum EParamSource
    {
        RF,
        TVPlus,
        HDMI,
        RVU,
        AV,
        COMP,
        UI,
        LIVE,
        TVBOX,
        DTV,
        Unknown = 99
    }

    public enum EParamDefChType
    {
        Default,
        MostWatched,
        Recent,
        Unknown = 99
    }

    public enum EParamFunction
    {
        EPG,
        ChannelList,
        SchedManager,
        Recording,
        Home,
        MyTVPlus,
        DataServiceList,
        TVPlusStore,
        Unknown = 99
    }

    public static class Property
    {
        public const int MAX_DEFAULT_CH_ITEMS  = 13; //!< DefaultChannel Max Channel Number
        /// <summary>
        /// Ten seconds, expressed in milliseconds.
        /// </summary>
        public const int HTTP_REQUEST_TIMEOUT_MS = 10000;
        public const int ONE_PART_CHANNEL_MINOR = 65534; //STB One Part chnum
    }
}
