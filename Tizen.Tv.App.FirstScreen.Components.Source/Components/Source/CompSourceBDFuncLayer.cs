/*
 * Represents the Blu-ray function layer: one element that holds the layer title, plus a
 * ComponentControl whose CompSourceBDFuncLayerList turns each funcItems key into a
 * CompSourceBDFunction child. funcItems maps child instance IDs to MBR key indices as ints, and
 * mbrKeyMapper maps those ints back to MbrKeyIndex values. A child calls GetFuncKeyIndex with its
 * own instance ID during construction, then uses mbrKeyMapper when selected to send the key.
 */
using System;
using System.Collections.Generic;
using Tizen.Tv.App.FirstScreen.Components.Source;
using Tizen.Tv.App.FirstScreen.Presentation;
using Tizen.TV.System.Mbr;
using static Tizen.Tv.App.FirstScreen.Components.Source.ResourceSource;

namespace Tizen.Tv.App.FirstScreen.Components.Source
{
    public class CompSourceBDFuncLayer : Component
    {
        public static readonly string CLASS_ID = @"s/bd.func_layer";

        public static readonly string SOURCE_BD_LAUNCHER_KEY = "BD";
        public static readonly string SOURCE_DELIMITER = "-";

        /// <summary>
        /// Keys are prefix, delimiter and name, for example "BD" + "-" + "play_disc" gives
        /// "BD-play_disc"; the same strings become the children's instance IDs.
        /// </summary>
        public static readonly Dictionary<string, int> funcItems = new Dictionary<string, int>
        {
            { SOURCE_BD_LAUNCHER_KEY + SOURCE_DELIMITER + "play_disc", Convert.ToInt32(MbrKeyIndex.MBRPlay) },
            { SOURCE_BD_LAUNCHER_KEY + SOURCE_DELIMITER + "disc_menu", Convert.ToInt32(MbrKeyIndex.BDDiskMenu) },
            { SOURCE_BD_LAUNCHER_KEY + SOURCE_DELIMITER + "title_menu", Convert.ToInt32(MbrKeyIndex.BDPopUp) },
            { SOURCE_BD_LAUNCHER_KEY + SOURCE_DELIMITER + "tools", Convert.ToInt32(MbrKeyIndex.BDTools) },
            { SOURCE_BD_LAUNCHER_KEY + SOURCE_DELIMITER + "settings", Convert.ToInt32(MbrKeyIndex.BDSetting) },
            { SOURCE_BD_LAUNCHER_KEY + SOURCE_DELIMITER + "connected_device", Convert.ToInt32(MbrKeyIndex.BDConnectedDevice) },
            { SOURCE_BD_LAUNCHER_KEY + SOURCE_DELIMITER + "openclose_tray", Convert.ToInt32(MbrKeyIndex.BDEject) },
            { SOURCE_BD_LAUNCHER_KEY + SOURCE_DELIMITER + "power", Convert.ToInt32(MbrKeyIndex.BDPower) }
        };

        /// <summary>
        /// Static initializers run in textual order, so this has to stay after funcItems, which it
        /// reads. Every enum value here must convert to a distinct int, because a repeated key
        /// makes the collection initializer throw when the class is first used.
        /// </summary>
        public static readonly Dictionary<int, MbrKeyIndex> mbrKeyMapper = new Dictionary<int, MbrKeyIndex>
        {
            { funcItems[SOURCE_BD_LAUNCHER_KEY + SOURCE_DELIMITER + "play_disc"], MbrKeyIndex.MBRPlay },
            { funcItems[SOURCE_BD_LAUNCHER_KEY + SOURCE_DELIMITER + "disc_menu"], MbrKeyIndex.BDDiskMenu },
            { funcItems[SOURCE_BD_LAUNCHER_KEY + SOURCE_DELIMITER + "title_menu"], MbrKeyIndex.BDPopUp },
            { funcItems[SOURCE_BD_LAUNCHER_KEY + SOURCE_DELIMITER + "tools"], MbrKeyIndex.BDTools },
            { funcItems[SOURCE_BD_LAUNCHER_KEY + SOURCE_DELIMITER + "settings"], MbrKeyIndex.BDSetting },
            { funcItems[SOURCE_BD_LAUNCHER_KEY + SOURCE_DELIMITER + "connected_device"], MbrKeyIndex.BDConnectedDevice },
            { funcItems[SOURCE_BD_LAUNCHER_KEY + SOURCE_DELIMITER + "openclose_tray"], MbrKeyIndex.BDEject },
            { funcItems[SOURCE_BD_LAUNCHER_KEY + SOURCE_DELIMITER + "power"], MbrKeyIndex.BDPower }
        };

        public CompSourceBDFuncLayer(Component parent, string instanceId) : base(parent, CLASS_ID, instanceId)
        {
            // There is exactly one element, and Title reads it through CurrentElement.
            Elements = new Element[] { new CompSourceBDFuncLayerElement(this) };
            CurrentElement = Elements[0];

            m_control = new ComponentControl(this, new CompSourceBDFuncLayerList());
        }

        public static Component Alloc(Component parent, string instanceId)
        {
            return new CompSourceBDFuncLayer(parent, instanceId);
        }

        /// <summary>
        /// Throws KeyNotFoundException for any ID that is not a funcItems key.
        /// </summary>
        public int GetFuncKeyIndex(string instanceId)
        {
            return funcItems[instanceId];
        }

        /// <summary>
        /// Returns null until the element's Update has set its title.
        /// </summary>
        public string Title()
        {
            return (CurrentElement as CompSourceBDFuncLayerElement)?.title;
        }
    }
}
