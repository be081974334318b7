using System.Collections.Generic;
using Tizen.TV.System.Mbr;

namespace Tizen.Tv.App.CoBA.Components.LiveTV
{
    /// <summary>
    /// The set-top box keys the function rows offer, each with the function name its tile's instance
    /// ID carries (and LiveTVUtil.LaunchMbrRequest maps back to the key). The first three are the
    /// names the core's MbrManager gives the box's Menu, Guide and DVR keys.
    /// </summary>
    public static class LiveTVFunctions
    {
        public static readonly Dictionary<MbrKeyIndex, string> MbrFunctionKeyList = new Dictionary<MbrKeyIndex, string>
        {
            { MbrKeyIndex.HOME, "Home" },
            { MbrKeyIndex.GUIDE, "EPG" },
            { MbrKeyIndex.RECORD, "Recording" },
            { MbrKeyIndex.MENU, "Menu" },
            { MbrKeyIndex.INFO, "Info" },
            { MbrKeyIndex.SOURCE, "Source" },
            { MbrKeyIndex.MTS, "MTS" },
            { MbrKeyIndex.CAPTION, "Caption" },
            { MbrKeyIndex.ASPECT_RATIO, "AspectRatio" },
            { MbrKeyIndex.ZOOM, "Zoom" },
        };
    }
}
