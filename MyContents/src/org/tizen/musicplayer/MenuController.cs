/*
 * Switches settings menu items on and off for this app through Tizen Settings. After each change,
 * both methods write "1" to a vconf menu-refresh key.
 */
using Tizen.TV.Service.Settings;
using Tizen.TV.System;

namespace org.tizen.musicplayer
{
    public static class MenuController
    {
        public static void enableMusicPlayerMenu()
        {
            Logger.E(" enableMusicMenu ");
            // Enabling clears every item disabled for this app rather than undoing a chosen list.
            Settings.RemoveDisabledItemsByAppname("com.quavilor.tv.mycontents");
            Vconf.SetString("db/menu/refresh_menu", "1");
        }

        public static void disableMusicPlayerMenu()
        {
            Logger.E(" disableMusicMenu ");
            // The app's earlier disabled items are cleared first, so the fixed list below is
            // applied from a clean state. After that, the refresh flag is written.
            Settings.RemoveDisabledItemsByAppname("com.quavilor.tv.mycontents");
            Settings.DisableItem("picture", "com.quavilor.tv.mycontents");
            Settings.DisableItem("broadcasting", "com.quavilor.tv.mycontents");
            Settings.DisableItem("sound-customizer", "com.quavilor.tv.mycontents");
            Settings.DisableItem("3d", "com.quavilor.tv.mycontents");
            Settings.DisableItem("energy-saving", "com.quavilor.tv.mycontents");
            Settings.DisableItem("setup", "com.quavilor.tv.mycontents");
            Settings.DisableItem("self-diagnosis-reset", "com.quavilor.tv.mycontents");
            Settings.DisableItem("softwareupdate", "com.quavilor.tv.mycontents");

            Settings.DisableItem("rgb-onlymode", "com.quavilor.tv.mycontents");

            Settings.DisableItem("voice_tutorial", "com.quavilor.tv.mycontents");
            Settings.DisableItem("motion_tutorial", "com.quavilor.tv.mycontents");
            Settings.DisableItem("smart-control-tutorial", "com.quavilor.tv.mycontents");
            Settings.DisableItem("game-mode", "com.quavilor.tv.mycontents");
            Settings.DisableItem("pip", "com.quavilor.tv.mycontents");
            Settings.DisableItem("picturesize", "com.quavilor.tv.mycontents");
            Settings.DisableItem("mls", "com.quavilor.tv.mycontents");
            Settings.DisableItem("signal-information", "com.quavilor.tv.mycontents");

            Vconf.SetString("db/menu/refresh_menu", "1");
        }
    }
}
