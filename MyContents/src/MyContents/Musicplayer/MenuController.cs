/*
 * Switches the settings menu items that are disabled for this app. Both methods first clear the
 * app's disabled list; enabling leaves it empty, while disabling then adds a fixed list of items.
 * Each method sets the menu refresh Vconf key to 1 so the menu reloads.
 */
using MyContents.Common;
using Tizen.TV.Service.Settings;
using Tizen.TV.System;

namespace MyContents.Musicplayer
{
    public static class MenuController
    {
        public static void enableMusicPlayerMenu()
        {
            Logger.E(" enableMusicMenu ");
            Settings.RemoveDisabledItemsByAppname("com.quavilor.tv.mycontents");
            Vconf.SetInt("db/menu/refresh_menu", 1);
        }

        public static void disableMusicPlayerMenu()
        {
            Logger.E(" disableMusicMenu ");
            // Clearing first makes the disabled set exactly this list instead of adding to
            // whatever was disabled before.
            Settings.RemoveDisabledItemsByAppname("com.quavilor.tv.mycontents");
            string[] menuList = { "picture", "broadcasting", "sound-customizer", "3d", "energy-saving", "setup",
                                  "self-diagnosis-reset", "softwareupdate", "rgb-onlymode", "voice_tutorial",
                                  "motion_tutorial", "smart-control-tutorial", "game-mode", "pip","picturesize",
                                  "mls","signal-information","game-mode-auto","game-mode-setting"};
            Settings.DisableItemsByList(menuList, menuList.Length, "com.quavilor.tv.mycontents");
            Vconf.SetInt("db/menu/refresh_menu", 1);
        }
    }
}
