/*
 * Menu entry with the fixed title "Language Setup" that launches the hotel popup app to show its
 * language popup.
 */
using System;
using System.Collections.Generic;
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Components.Setting;
using Tizen.Tv.App.FirstScreen.Hotel.Common;


namespace Tizen.Tv.App.FirstScreen.Hotel.Components.Setting
{
    class LanguageMenuItem : CompSettingMenuBase
    {
        public override void Update()
        {
            this.Title = "Language Setup";
        }

        public override void OnSelected()
        {
            // Base selection runs first, so its effects happen even when the launch below fails
            // and is only logged.
            base.OnSelected();

            try
            {
                Dictionary<string, string> dict = new Dictionary<string, string>();

                // The extras ask the popup app to relocate below this package and to show the
                // popup type HotelLanguagePopup.
                dict.Add(DEF.APP_EXT_RELOCATE_BELOW, DB.PACKAGE_NAME);
                dict.Add("popuptype", "HotelLanguagePopup");
                AppLauncher.LaunchApp("com.quavilor.ep.hotel-popup", dict, false);
            }
            catch (Exception e)
            {
                Logger.Exception(e);
            }
        }
    }
}
