/*
 * Maps each activity mode to a triple of icon paths (industry icon, focused launcher icon,
 * unfocused launcher icon), looked up by the mode's enum name. Several modes share one triple.
 */
using System;
using System.Collections.Generic;

namespace Tizen.Tv.App.FirstScreen.Components.Source
{
    // Inside the namespace, so that Log is this alias and not the platform's Tizen.Log.
    using Log = Tizen.Tv.App.FirstScreen.Common.Logger;
    /// <summary>
    /// The ResourceSource.
    /// Resource resource handling in this
    /// </summary>
    public static partial class ResourceSource
    {
        /// <summary>
        /// The member names are the keys of activityModeResourceTable through ToString, so renaming
        /// a member changes its key.
        /// </summary>
        public enum EMbrActivityMode
        {
            STB = 0,
            BD,
            HTSOut,
            HTSIn,
            STBHTS,
            BDHTS,
            OTT,
            OTTHTS,
        }

        /// <summary>
        /// Same triple layout as editMenuResourceTable. BD pairs the set-top industry icon with the
        /// disc-player launcher icons, and every mode from HTSOut on shares the home-theater set.
        /// </summary>
        private static readonly Dictionary<string, Tuple<string, string, string>> activityModeResourceTable = new Dictionary<string, Tuple<string, string, string>> {
            { EMbrActivityMode.STB.ToString(), new Tuple<string, string, string> (
                // industry icon
                SHARED_BASE_PATH + "Resource/source/accelerator/default/r_icon_device_l_stbitpu.png",
                BASE_PATH + "Resource/source/launcher/small/eden_lt_icon_stbip_f.png",
                BASE_PATH + "Resource/source/launcher/small/eden_lt_icon_stbip.png"
            ) },
            { EMbrActivityMode.BD.ToString(), new Tuple<string, string, string> (
                // industry icon
                SHARED_BASE_PATH + "Resource/source/accelerator/default/r_icon_device_l_stbitpu.png",
                BASE_PATH + "Resource/source/launcher/small/eden_lt_icon_bdp_f.png",
                BASE_PATH + "Resource/source/launcher/small/eden_lt_icon_bdp.png"
            ) },
            { EMbrActivityMode.HTSOut.ToString(), new Tuple<string, string, string> (
                // industry icon
                SHARED_BASE_PATH + "Resource/source/accelerator/default/r_icon_device_l_tvhometheater.png",
                BASE_PATH + "Resource/source/launcher/small/eden_lt_icon_tvhts_f.png",
                BASE_PATH + "Resource/source/launcher/small/eden_lt_icon_tvhts.png"
            ) },
            { EMbrActivityMode.HTSIn.ToString(), new Tuple<string, string, string> (
                // industry icon
                SHARED_BASE_PATH + "Resource/source/accelerator/default/r_icon_device_l_tvhometheater.png",
                BASE_PATH + "Resource/source/launcher/small/eden_lt_icon_tvhts_f.png",
                BASE_PATH + "Resource/source/launcher/small/eden_lt_icon_tvhts.png"
            ) },
            { EMbrActivityMode.STBHTS.ToString(), new Tuple<string, string, string> (
                // industry icon
                SHARED_BASE_PATH + "Resource/source/accelerator/default/r_icon_device_l_tvhometheater.png",
                BASE_PATH + "Resource/source/launcher/small/eden_lt_icon_tvhts_f.png",
                BASE_PATH + "Resource/source/launcher/small/eden_lt_icon_tvhts.png"
            ) },
            { EMbrActivityMode.BDHTS.ToString(), new Tuple<string, string, string> (
                // industry icon
                SHARED_BASE_PATH + "Resource/source/accelerator/default/r_icon_device_l_tvhometheater.png",
                BASE_PATH + "Resource/source/launcher/small/eden_lt_icon_tvhts_f.png",
                BASE_PATH + "Resource/source/launcher/small/eden_lt_icon_tvhts.png"
            ) },
            { EMbrActivityMode.OTT.ToString(), new Tuple<string, string, string> (
                // industry icon
                SHARED_BASE_PATH + "Resource/source/accelerator/default/r_icon_device_l_tvhometheater.png",
                BASE_PATH + "Resource/source/launcher/small/eden_lt_icon_tvhts_f.png",
                BASE_PATH + "Resource/source/launcher/small/eden_lt_icon_tvhts.png"
            ) },
            { EMbrActivityMode.OTTHTS.ToString(), new Tuple<string, string, string> (
                // industry icon
                SHARED_BASE_PATH + "Resource/source/accelerator/default/r_icon_device_l_tvhometheater.png",
                BASE_PATH + "Resource/source/launcher/small/eden_lt_icon_tvhts_f.png",
                BASE_PATH + "Resource/source/launcher/small/eden_lt_icon_tvhts.png"
            ) },
        };

        /// <summary>
        /// Gives the triple for a mode, or null after a logged failure.
        /// </summary>
        public static void GetActivityModeResource(EMbrActivityMode modeType, out Tuple<string, string, string> info)
        {
            try {
                // All eight modes have entries, so only a value cast from outside the enum misses
                // and is logged.
                info = activityModeResourceTable[modeType.ToString()];
                return;
            } catch (KeyNotFoundException e) {
                Log.Debug("KeyNotFoundException : "+ e);
            } catch (Exception e) {
                Log.Exception(e);
            }

            // Reached only after a catch, so the out parameter is always assigned.
            info = null;
        }
    }
}
