/*
 * Checks whether the caption menu is disabled and, if so, shows a one-button popup about it.
 * Returns true only when that popup was shown.
 */
using System.Collections.Generic;
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Common.Wrapper.Config;
using Tizen.Tv.App.FirstScreen.Presentation;
using static Tizen.Tv.App.FirstScreen.Presentation.MessageBox;

namespace Tizen.Tv.App.FirstScreen.Components.Setting
{
    public sealed class CaptionCommon
    {
        public static bool ShowDisableInfomation()
        {
            bool flagShow = false;
            bool flagEnable;
            // If the checker cannot answer, no popup is shown and false is returned, the same
            // result as when captions are enabled.
            if (CompSettingEnableChecker.GetInstance().FlagMenuEnable(CompSettingEnableChecker.CAPTION_MENU_ID, out flagEnable) == false)
            {
                Logger.Error("CompSettingEnableChecker.FlagMenuEnable return false");
                return flagShow;
            }

            if (flagEnable == false)
            {
                List<Button> buttons = new List<Button>()
                         {
                                                     new Button(ResourceCaption.Text(ResourceCaption.ETextType.Ok), null)
                         };

                string title = ResourceCaption.Text(ResourceCaption.ETextType.Caption);
                string message = ResourceCaption.Text(ResourceCaption.ETextType.FunctionNotAvailable);
                // The only button is OK with a null action, and DimType.Dim is passed for the
                // popup background.
                MessageBox popup = new MessageBox(title, message, buttons, 0, DimType.Dim);
                popup.Show();
                flagShow = true;
            }

            return flagShow;
        }
    }
}
