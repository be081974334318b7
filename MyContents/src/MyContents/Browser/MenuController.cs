/*
 * Controls which system settings menu items are disabled for this app. EnableMenu clears all its
 * disabled entries, and DisableMenu replaces them with a fixed list. Both then set a vconf key to
 * 1 to request a menu refresh.
 */
using MyContents.Common;
using Tizen.TV.Service.Settings;
using Tizen.TV.System;

namespace MyContents.Browser
{
    public static class MenuController
    {
        private const string AppPackageName = "com.quavilor.tv.mycontents";
        private const int AppRunningStatus = 1;

        public static void EnableMenu()
        {
            Logger.E("ContentBrowser EnableMenu ");
            Settings.RemoveDisabledItemsByAppname(AppPackageName);
            Vconf.SetInt("db/menu/refresh_menu", 1);

        }
        public static void DisableMenu()
        {
            Logger.E("ContentBrowser DisableMenu " + MyContentsStatusMachine.GetCurrentStatus());
            // Acts only when the status machine reports 1, the running status; otherwise nothing
            // changes.
            if (MyContentsStatusMachine.GetCurrentStatus() == AppRunningStatus)
            {
                // Clears this app's earlier entries first, so the disabled set ends up being the
                // list below.
                Settings.RemoveDisabledItemsByAppname(AppPackageName);
                string[] menuItems = new string[] { "broadcasting", "3d", "energy-saving", "rgb-onlymode", "game-mode", "pip", "picturesize", "signal-information", "av-color-system", "game-mode-auto", "game-mode-setting" };
                Settings.DisableItemsByList(menuItems, menuItems.Length, AppPackageName);

                Vconf.SetInt("db/menu/refresh_menu", 1);
            }
        }
    }
}
