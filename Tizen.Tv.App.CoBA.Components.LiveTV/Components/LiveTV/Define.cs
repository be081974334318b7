/*
 * Shared definitions for the LiveTV component: channel and source enums, preview database keys,
 * STB HTTP command settings, IP control kinds and numeric limits.
 */
using Tizen.TV.Broadcast.TVService.Types;

namespace Tizen.Tv.App.CoBA.Components.LiveTV
{
    public enum ChannelService
    {
        PdbLiveTV,
        ContextAware,
        PdbTVPlus,
        WebAppAndPdbTVPlus,
        /// <summary>
        /// Unknown sits at 99 in these enums, so adding members before it does not change its
        /// value.
        /// </summary>
        Unknown = 99
    }

    public static class WebAppID
    {
        public const string STOREID_FANDANGO = "3201608010239";
    }

    /// <summary>
    /// Component Element Class Id
    /// </summary>
    public static class CompID
    {
        public const string SETUP_LAYER_CLASS_ID = "s/setup.layer";
        public const string WEBAPP_LAYER_CLASS_ID = "d/webapp.layer";
    }

    /// <summary>
    /// Preview database keys; every key except the TV Plus one begins with PREVIEW_DB_KEY_PREFIX,
    /// the STB prefix included.
    /// </summary>
    public static class PDBKey
    {
        public const string PREVIEW_DB_KEY_PREFIX = "livetv_";
        public const string PREVIEW_DB_KEY_STB_PREFIX = "livetv_mbr_";

        public const string PREVIEW_DB_KEY_RF = "livetv_antenna";
        public const string PREVIEW_DB_KEY_TVKEY = "livetv_tvkey";

        public const string PREVIEW_DB_KEY_MVPD_DIRECTV = "livetv_directv";
        public const string PREVIEW_DB_KEY_MVPD_DISH = "livetv_dish";
        public const string PREVIEW_DB_KEY_MVPD_TWC = "livetv_twc";
        public const string PREVIEW_DB_KEY_RVU = "livetv_rvu";

        public const string PREVIEW_DB_KEY_TVPLUS = "tvplus";
    }

    public interface ITitleUpdate
    {
        void UpdateTitleText();
    }

    public enum ParamDefChType
    {
        Default,
        MostWatched,
        Recent,
        Unknown = 99
    }

    /// <summary>
    /// The first six members are the sources CompLiveTVElement.Update handles, RF through a TV key
    /// or antenna path and HDMI, RVU, AV and COMP through the SourceManager path.
    /// </summary>
    public enum ParamSource
    {
        RF,
        TVPlus,
        HDMI,
        RVU,
        AV,
        COMP,
        // Sources the tiles name that no instance ID gives (ResolveSourceValue never sets them).
        HDMI1,
        HDMI2,
        DTV,
        DTV_AIR,
        JTVNextScene,
        JTVReturn,
        Unknown = 99
    }

    public enum ParamFunction
    {
        EPG,
        ChannelList,
        SchedManager,
        Recording,
        Home,
        MyTVPlus,
        DataServiceList,
        TVPlusStore,
        Power,
        Stop,
        Record,
        Info,
        PreviousChannel,
        Teletext,
        Option,
        AntennaType,
        Unknown = 99
    }

    public static class Property
    {
        public const int MAX_DEFAULT_CH_ITEMS = 13;
        /// <summary>
        /// Ten thousand milliseconds, i.e. ten seconds.
        /// </summary>
        public const int HTTP_REQUEST_TIMEOUT_MS = 10000;

        public const int ONE_PART_CHANNEL_MINOR = 65534;
    }

    /// <summary>
    /// STB HTTPRequest base url
    /// </summary>
    public static class HttpSTBConfig
    {
        /// <summary>
        /// Both base URLs end with a slash, so a command name such as HOME can be appended
        /// directly.
        /// </summary>
        public const string BASE_URL_DISH = "http://localhost:4000/api/v1/dish/remotekeycommand/";
        public const string BASE_URL_DIRECTV = "http://localhost:4000/api/v1/directv/remotekeycommand/";

        public const string HOME = "Menu";
        public const string EPG = "Guide";
        public const string RECORDING = "DVR";
    }

    /// <summary>
    /// IPcontrol
    /// </summary>
    public static class IPControlType
    {
        /// <summary>
        /// Provider kinds are strings, so "no provider" is the text "0" and not a number.
        /// </summary>
        public const string NO_PROVIDER = "0";
        public const string RF_CONTROL = "RF";
        public const string MBR_CONTROL = "MBR";
        public const string IP_CONTROL = "IP";
    }
}
