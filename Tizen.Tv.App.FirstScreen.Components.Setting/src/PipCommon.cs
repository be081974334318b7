/*
 * Shows a one-button "not available" box for picture-in-picture when CompSettingEnableChecker
 * reports the PIP menu disabled. It returns true only when the box was shown, so the caller knows
 * to stop.
 */
using System.Collections.Generic;

using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Components;
using Tizen.Tv.App.FirstScreen.Presentation;
using static Tizen.Tv.App.FirstScreen.Presentation.MessageBox;

namespace Tizen.Tv.App.FirstScreen.Components.Setting
{
    public sealed class PipCommon
    {
        public static bool ShowDisableInfomation()
        {
            bool ret = CompSettingEnableChecker.GetInstance().FlagMenuEnable(
                    CompSettingEnableChecker.PIP_MENU_ID,
                    out bool resultMenuEnable);
            // A checker failure is logged and returns false, the same result as an enabled menu,
            // so the caller goes on as if picture-in-picture were available.
            if (ret == false) {
                Logger.Error("CompSettingEnableChecker.FlagMenuEnable return false");
                return false;
            }
            if (resultMenuEnable == true) {
                return false;
            }

            List<Button> buttonList = new List<Button>() {
                new Button(ResourcePip.Text(ResourcePip.ETextType.Ok)),
            };
            string title = ResourcePip.Text(ResourcePip.ETextType.PipSetup);
            string message = ResourcePip.Text(ResourcePip.ETextType.PipIsNotAvaliable);
            var messageBox = new MessageBox(title,
                    message, buttonList, 0);

            messageBox.Show();
            return true;
        }
    }
}
