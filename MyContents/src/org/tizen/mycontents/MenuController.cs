/*
 * Greys out system settings menu items for this app or restores them, then writes "1" to
 * db/menu/refresh_menu. EnableMenu clears every item disabled under the app name. DisableMenu
 * disables a fixed list of nine items, and only while MyContentsStatusMachine reports status 1.
 */
using Tizen.TV.Logger;
using Tizen.TV.System;
using Tizen.TV.Service.Settings;

namespace org.tizen.mycontents
{
    public static class MenuController
    {
        public static void EnableMenu()
        {
            Logger.E("ContentBrowser EnableMenu ");
            Settings.RemoveDisabledItemsByAppname("com.quavilor.tv.mycontents");

            Vconf.SetString("db/menu/refresh_menu", "1");
        }

        public static void DisableMenu()
        {
            Logger.E("ContentBrowser DisableMenu " + MyContentsStatusMachine.GetCurrentStatus());
            // For any other status nothing is disabled and the refresh key is not written, so the
            // call does nothing beyond logging.
            if (MyContentsStatusMachine.GetCurrentStatus() == 1)
            {
                Settings.DisableItem("broadcasting", "com.quavilor.tv.mycontents");
                Settings.DisableItem("3d", "com.quavilor.tv.mycontents");
                Settings.DisableItem("energy-saving", "com.quavilor.tv.mycontents");
                Settings.DisableItem("rgb-onlymode", "com.quavilor.tv.mycontents");
                Settings.DisableItem("game-mode", "com.quavilor.tv.mycontents");
                Settings.DisableItem("pip", "com.quavilor.tv.mycontents");
                Settings.DisableItem("picturesize", "com.quavilor.tv.mycontents");
                Settings.DisableItem("signal-information", "com.quavilor.tv.mycontents");
                Settings.DisableItem("av-color-system", "com.quavilor.tv.mycontents");
                Vconf.SetString("db/menu/refresh_menu", "1");
            }
        }

    }
}
