/*
 * Supplies the data for the edit-device popup: all menu strings, localized, as one flat JSON
 * object, and the icon triple for a chosen device type. Both tables key device types by
 * EEditMenuItem names, so the enum and the tables must list the same members.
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
        /* Specific Part : Source Destination Management */
        private static readonly Dictionary<string, Tuple<string, string, string>> editMenuResourceTable = new Dictionary<string, Tuple<string, string, string>> {
            { EEditMenuItem.CABLE_BOX.ToString(), new Tuple<string, string, string> (
                    // industry icon
                    SHARED_BASE_PATH + "Resource/source/accelerator/default/r_icon_device_l_stbitpu.png",
                    BASE_PATH + "Resource/source/launcher/small/eden_lt_icon_stbip_f.png",
                    BASE_PATH + "Resource/source/launcher/small/eden_lt_icon_stbip.png"
            ) },
            { EEditMenuItem.GAME_CONSOLE.ToString(), new Tuple<string, string, string> (
                    // industry icon
                    SHARED_BASE_PATH + "Resource/source/accelerator/default/r_icon_device_l_gamepad.png",
                    BASE_PATH + "Resource/source/launcher/small/eden_lt_icon_gameconsole_f.png",
                    BASE_PATH + "Resource/source/launcher/small/eden_lt_icon_gameconsole.png"
            ) },
            { EEditMenuItem.PC.ToString(), new Tuple<string, string, string> (
                    // industry icon
                    SHARED_BASE_PATH + "Resource/source/accelerator/default/r_icon_device_l_pc.png",
                    BASE_PATH + "Resource/source/launcher/small/eden_lt_icon_pc_f.png",
                    BASE_PATH + "Resource/source/launcher/small/eden_lt_icon_pc.png"
            ) },
            { EEditMenuItem.DISC_PLAYER.ToString(), new Tuple<string, string, string> (
                // industry icon
                SHARED_BASE_PATH + "Resource/source/accelerator/default/r_icon_device_l_discplayer.png",
                BASE_PATH + "Resource/source/launcher/small/eden_lt_icon_bdp_f.png",
                BASE_PATH + "Resource/source/launcher/small/eden_lt_icon_bdp.png"
            ) },
            { EEditMenuItem.HOME_THEATER.ToString(), new Tuple<string, string, string> (
                // industry icon
                SHARED_BASE_PATH + "Resource/source/accelerator/default/r_icon_device_l_tvhometheater.png",
                BASE_PATH + "Resource/source/launcher/small/eden_lt_icon_tvhts_f.png",
                BASE_PATH + "Resource/source/launcher/small/eden_lt_icon_tvhts.png"
            ) },
        };

        /// <summary>
        /// Mixes fixed popup labels (popupTitle, deviceIcon, editName, ok) with one entry per
        /// device type. EditMenu writes every entry, and EditMenuItemTitle reads the device-type
        /// entries.
        /// </summary>
        private static readonly Dictionary<string, string> editMenuResource = new Dictionary<string, string> {
            { "popupTitle", "TV_SID_EDIT_DEVICE_TYPE" },
            { "deviceIcon", "TV_SID_DEVICE_ICON" },
            { "editName", "COM_SID_EDIT_NAME" },
            { "ok", "UID_OK" },
            { EEditMenuItem.CABLE_BOX.ToString(), "TV_SID_SOURCE_CABLE_BOX" },
            { EEditMenuItem.GAME_CONSOLE.ToString(), "TV_SID_GAME_CONSOLE" },
            { EEditMenuItem.PC.ToString(), "UID_SOURCE_PC" },
            { EEditMenuItem.DISC_PLAYER.ToString(), "COM_TV_BLU_RAY_PLAYER"},
            { EEditMenuItem.HOME_THEATER.ToString(), "TV_SID_HOME_THEATER_SYSTEM" },
        };

        /// <summary>
        /// JSON for EditMenu UI
        /// EditMenu Layer handle only UI String Resource
        /// Json defines string UI Configuration Root
        /// </summary>
        /// <returns>JSON defined EditMenu UI String</returns>
        public static string EditMenu()
        {
            // A new dictionary keeps editMenuResource unchanged and holds display text in place of
            // IDs.
            Dictionary<string, string> editMenuInfo = new Dictionary<string, string>();

            foreach (KeyValuePair<string, string> item in editMenuResource) {
                // Add cannot collide here, because the keys come from a dictionary. An ID the
                // resources lack is written as null instead of being skipped.
                editMenuInfo.Add(
                    item.Key,
                    ResourceHelper.Text(item.Value)
                );
            }

            return Newtonsoft.Json.JsonConvert.SerializeObject(editMenuInfo);
        }

        /// <summary>
        /// Fills info with (industry icon, focused launcher icon, unfocused launcher icon), or with
        /// null after a caught failure.
        /// </summary>
        public static void GetEditMenuResource(EEditMenuItem itemType, out Tuple<string, string, string> info)
        {
            try
            {
                // An unedited source has no selected item, so it gets the common icons.
                if(itemType == EEditMenuItem.None)
                {
                   // An unedited source has no industry icon, so the first item is null and the
                   // launcher icons come from the common set.
                   info = new Tuple<string, string, string>(
                            // No industry icon
                            null,
                            commonSourceLauncherIcons.Item1, // common focused icon
                            commonSourceLauncherIcons.Item2 // common unfocused icon
                    );
                }
                else
                {
                    // All five device types have entries. Only a value cast from outside the enum
                    // misses: for example, (EEditMenuItem)7 becomes "7", which is logged and gives
                    // null.
                    info = editMenuResourceTable[itemType.ToString()];
                }
                // Returning here skips the final assignment, which runs only when a catch was
                // taken.
                return;
            }
            catch (KeyNotFoundException e)
            {
                Log.Debug("KeyNotFoundException : "+ e);
            }
            catch (Exception e)
            {
                Log.Exception(e);
            }

            // Required so that the out parameter is assigned on every path out of the method.
            info = null;
        }
    }
}
