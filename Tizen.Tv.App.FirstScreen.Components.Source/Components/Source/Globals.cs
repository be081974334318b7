/*
 * Shared constants for source components, plus a byte-size formatter. It holds the location enum,
 * the setup-layer class ID and the exception message GetPayloadForEditMenu throws for an unknown
 * source. It also holds a fixed ordering of source component IDs and a map from ESourceType to the
 * component class that shows that type. SizeToString turns a byte count into text with a unit.
 */
using System.Collections.Generic;

using Tizen.Tv.App.FirstScreen.Manager.Source;
using Tizen.Tv.App.FirstScreen.Components;

namespace Tizen.Tv.App.FirstScreen.Components.Source
{
    public static class Globals
    {
        public enum ESourceLocation
        {
            Unknown,
            SourceLayer,
            AppLayer,
            AppLayerForBDPlayer,
            AppLayerForLiveTV,
            AppLayerForSetupTV
        }

        public static readonly string SETUP_LAYER_CLASS_ID = "s/setup.layer";
        public static readonly string EXCEPTION_NON_EXIST_SOURCE_ID = "NON_EXIST_SOURCE_ID";

        /// <summary>
        /// List position encodes the order: TV first, then each HDMI port followed by its /0 to /4
        /// instance IDs, then the other classes by bare class ID, ending with connection guide and
        /// universal remote.
        /// </summary>
        public static readonly List<string> orderingRefTable = new List<string>
        {
            CompSourceTV.CLASS_ID,
            Component.ComponentID(CompSourceHdmi.CLASS_ID, "HDMI1"),
            Component.ComponentID(CompSourceHdmi.CLASS_ID, "HDMI1/0"),
            Component.ComponentID(CompSourceHdmi.CLASS_ID, "HDMI1/1"),
            Component.ComponentID(CompSourceHdmi.CLASS_ID, "HDMI1/2"),
            Component.ComponentID(CompSourceHdmi.CLASS_ID, "HDMI1/3"),
            Component.ComponentID(CompSourceHdmi.CLASS_ID, "HDMI1/4"),
            Component.ComponentID(CompSourceHdmi.CLASS_ID, "HDMI2"),
            Component.ComponentID(CompSourceHdmi.CLASS_ID, "HDMI2/0"),
            Component.ComponentID(CompSourceHdmi.CLASS_ID, "HDMI2/1"),
            Component.ComponentID(CompSourceHdmi.CLASS_ID, "HDMI2/2"),
            Component.ComponentID(CompSourceHdmi.CLASS_ID, "HDMI2/3"),
            Component.ComponentID(CompSourceHdmi.CLASS_ID, "HDMI2/4"),
            Component.ComponentID(CompSourceHdmi.CLASS_ID, "HDMI3"),
            Component.ComponentID(CompSourceHdmi.CLASS_ID, "HDMI3/0"),
            Component.ComponentID(CompSourceHdmi.CLASS_ID, "HDMI3/1"),
            Component.ComponentID(CompSourceHdmi.CLASS_ID, "HDMI3/2"),
            Component.ComponentID(CompSourceHdmi.CLASS_ID, "HDMI3/3"),
            Component.ComponentID(CompSourceHdmi.CLASS_ID, "HDMI3/4"),
            Component.ComponentID(CompSourceHdmi.CLASS_ID, "HDMI4"),
            Component.ComponentID(CompSourceHdmi.CLASS_ID, "HDMI4/0"),
            Component.ComponentID(CompSourceHdmi.CLASS_ID, "HDMI4/1"),
            Component.ComponentID(CompSourceHdmi.CLASS_ID, "HDMI4/2"),
            Component.ComponentID(CompSourceHdmi.CLASS_ID, "HDMI4/3"),
            Component.ComponentID(CompSourceHdmi.CLASS_ID, "HDMI4/4"),
            CompSourceAV.CLASS_ID,
            CompSourceComponent.CLASS_ID,
            CompSourceRvu.CLASS_ID,
            CompSourceUsb.CLASS_ID,
            CompSourceWIDI.CLASS_ID,
            CompSourceDlna.CLASS_ID,
            CompSourcePtp.CLASS_ID,
            CompSourceConnectionGuide.CLASS_ID,
            CompSourceUniversalRemote.CLASS_ID
        };

        /// <summary>
        /// AV1 to AV3, COMP1 to COMP3 and HDMI1 to HDMI4 each share one class ID, so the map cannot
        /// be reversed to a single type. The connection guide and universal remote classes, which
        /// appear in the ordering list, have no entry here.
        /// </summary>
        public static readonly Dictionary<ESourceType, string> classIDRefTable = new Dictionary<ESourceType, string>
        {
            { ESourceType.TV, CompSourceTV.CLASS_ID },
            { ESourceType.AV1, CompSourceAV.CLASS_ID },
            { ESourceType.AV2, CompSourceAV.CLASS_ID },
            { ESourceType.AV3, CompSourceAV.CLASS_ID },
            { ESourceType.COMP1, CompSourceComponent.CLASS_ID },
            { ESourceType.COMP2, CompSourceComponent.CLASS_ID },
            { ESourceType.COMP3, CompSourceComponent.CLASS_ID },
            { ESourceType.HDMI1, CompSourceHdmi.CLASS_ID },
            { ESourceType.HDMI2, CompSourceHdmi.CLASS_ID },
            { ESourceType.HDMI3, CompSourceHdmi.CLASS_ID },
            { ESourceType.HDMI4, CompSourceHdmi.CLASS_ID },
            { ESourceType.USB, CompSourceUsb.CLASS_ID },
            { ESourceType.PTP, CompSourcePtp.CLASS_ID },
            { ESourceType.DLNA, CompSourceDlna.CLASS_ID },
            { ESourceType.RVU, CompSourceRvu.CLASS_ID },
            { ESourceType.WIDI, CompSourceWIDI.CLASS_ID }
        };

        /// <summary>
        /// Unit names, indexed by how many times the size was divided by 1024.
        /// </summary>
        private static readonly List<string> fileSizeUnit = new List<string> { "B", "KB", "MB", "GB", "TB" };
        /// <summary>
        /// Divides by 1024 while the value exceeds 1024, then formats with two decimals in the
        /// current culture. For example, 1536 becomes 1.5 after one division and returns "1.50KB",
        /// while exactly 1024 is not above the limit and returns "1024.00B". Zero or negative sizes
        /// skip the loop and stay in bytes.
        /// </summary>
        public static string SizeToString(long size)
        {
            int devideCount = 0;
            double dKBsize = size;
            while (dKBsize > 1024)
            {
                if (devideCount == fileSizeUnit.Count)
                {
                    break;
                }
                dKBsize = dKBsize / 1024;
                devideCount++;
            }
            return dKBsize.ToString("f2") + fileSizeUnit[devideCount];
        }
    }
}
