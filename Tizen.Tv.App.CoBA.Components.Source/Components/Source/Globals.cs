/*
 * Package-wide constants and lookup tables for source components: the package install path,
 * resource file names, the display order of source component IDs, the SourceType to class ID
 * mapping, and a byte-size formatter. BASE_PATH is looked up from the package manager on first
 * read and then cached. SHARED_LIB_PATH is built from it when the class is first initialised.
 */
using System.Collections.Generic;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.Core.Manager;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.Components.Source
{
    public static class Globals
    {
        /// <summary>
        /// Cached install path, null until the first BASE_PATH read; if the package manager returns
        /// null, the lookup repeats on every read.
        /// </summary>
        private static string basePath = null;

        public static string BASE_PATH
        {
            get
            {
                if (basePath == null)
                {
                    basePath = FSPackageManagerAgent.GetInstance().Path(PACKAGE_ID);
                    FSLogger.Debug("[" + PACKAGE_ID + "] Base Path : [" + basePath + "]");
                }

                return basePath;
            }
        }

        public enum SourceLocation
        {
            Unknown = 0,

            SourceLayer,
            AppLayer,

            AppLayerForBDPlayer,
            AppLayerForLiveTV,
            AppLayerForSetupTV,
            AppLayerForUHDBD,
            AppLayerForBD,
            AppLayerForHTS,
            AppLayerForSTB,
            AppLayerForGameConsole,
        }

        /// <summary>
        /// Reference order for source components. TV comes first, then each HDMI port followed by
        /// its sub-IDs /0 to /4, then the other source classes. The remote workspace entry is a
        /// literal class ID string, not a CLASS_ID constant.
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
            "s/source.layer.remoteworkspace",
            CompSourceConnectionGuide.CLASS_ID,
            CompSourceUniversalRemote.CLASS_ID
        };

        /// <summary>
        /// Several types share one class, e.g. AV1 to AV3 all map to CompSourceAV's class ID. A
        /// type not listed has no entry, so indexing with it throws KeyNotFoundException.
        /// </summary>
        public static readonly Dictionary<SourceType, string> classIDRefTable = new Dictionary<SourceType, string>
        {
            { SourceType.TV, CompSourceTV.CLASS_ID },
            { SourceType.AV1, CompSourceAV.CLASS_ID },
            { SourceType.AV2, CompSourceAV.CLASS_ID },
            { SourceType.AV3, CompSourceAV.CLASS_ID },
            { SourceType.COMP1, CompSourceComponent.CLASS_ID },
            { SourceType.COMP2, CompSourceComponent.CLASS_ID },
            { SourceType.COMP3, CompSourceComponent.CLASS_ID },
            { SourceType.HDMI1, CompSourceHdmi.CLASS_ID },
            { SourceType.HDMI2, CompSourceHdmi.CLASS_ID },
            { SourceType.HDMI3, CompSourceHdmi.CLASS_ID },
            { SourceType.HDMI4, CompSourceHdmi.CLASS_ID },
            { SourceType.USB, CompSourceUsb.CLASS_ID },
            { SourceType.PTP, CompSourcePtp.CLASS_ID },
            { SourceType.DLNA, CompSourceDlna.CLASS_ID },
            { SourceType.RVU, CompSourceRvu.CLASS_ID },
            { SourceType.WIDI, CompSourceWIDI.CLASS_ID }
        };

        public static readonly string SETUP_LAYER_CLASS_ID = "s/setup.layer";

        /// <summary>
        /// Message of the exception thrown when an edit-menu payload is requested for an unknown
        /// source ID.
        /// </summary>
        public static readonly string EXCEPTION_NON_EXIST_SOURCE_ID = "NON_EXIST_SOURCE_ID";
        public static readonly string PACKAGE_ID = "com.quavilor.tv.coba.source";
        /// <summary>
        /// Static initialisers run in textual order, so PACKAGE_ID must stay declared above this
        /// line; otherwise BASE_PATH would look up a null package ID during class initialisation.
        /// </summary>
        public static readonly string SHARED_LIB_PATH = $"{BASE_PATH}/shared/res/";
        public static readonly string RESOURCE_LOGIC_DLL = "ResourceSource.dll";
        public static readonly string TEXT_RESOURCE_DLL = "TextResourceSource.dll";
        public static readonly string TEXT_RESOURCE_LOCAL_DLL = "TextResourceSource.resources.dll";

        private static readonly List<string> fileSizeUnit =
            new List<string> { "B", "KB", "MB", "GB", "TB" };

        /// <summary>
        /// Divides by 1024 while the value is strictly above 1024, counting units, then prints two
        /// decimals with the current culture's separator. For example, 1536 gives "1.50KB", exactly
        /// 1024 stays "1024.00B", 1048576 gives "1024.00KB", and a negative size skips the loop and
        /// keeps "B".
        /// </summary>
        public static string SizeToString(long size)
        {
            var index = 0;
            double temp = size;
            while (temp > 1024)
            {
                if (index == fileSizeUnit.Count)
                {
                    break;
                }
                temp = temp / 1024;
                index++;
            }
            return temp.ToString("f2") + fileSizeUnit[index];
        }
    }
}
