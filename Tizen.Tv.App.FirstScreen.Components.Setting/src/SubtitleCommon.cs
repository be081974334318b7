/*
 * Decides whether the subtitle menu is blocked. It does this by asking the shared
 * CompSettingEnableChecker instance for the subtitle menu's enable state. When the menu is
 * disabled, it shows a dimmed message box with a single OK button saying the function is not
 * available. The bool result tells the caller whether that notice was shown.
 */
using System.Collections.Generic;
using Tizen.Tv.App.FirstScreen.Framework;
using Tizen.Tv.App.FirstScreen.Presentation;
using Common = Tizen.Tv.App.FirstScreen.Common;

namespace Tizen.Tv.App.FirstScreen.Components.Setting
{
    public sealed class SubtitleCommon
    {
        /// <summary>
        /// 활성화되지 않았을 경우 안내 메시지를 출력한다
        /// </summary>
        /// <returns>If disable infomation is visible then return true,otherwise return false</returns>
        public static bool ShowDisableInfomation()
        {
            bool enable;

            // If the checker cannot report a state, this logs an error and returns false, so no
            // dialog is shown.
            if (!CompSettingEnableChecker.GetInstance().FlagMenuEnable(CompSettingEnableChecker.SUBTITLE_MENU_ID, out enable))
            {
                Common.Logger.Error("CompSettingEnableChecker.FlagMenuEnable return false");
                return false;
            }

            // Enabled menu: nothing to show, and the caller gets false.
            if (enable) { return false; }

            var buttons = new List<MessageBox.Button>
            {
                new MessageBox.Button(ResourceSubtitle.Text(ResourceSubtitle.ETextType.Ok), null),
            };

            var title = ResourceSubtitle.Text(ResourceSubtitle.ETextType.Subtitle);
            var description = ResourceSubtitle.Text(ResourceSubtitle.ETextType.FunctionNotAvailable);

            // The title, description and button label all come from ResourceSubtitle text, and
            // DimType.Dim dims the screen behind the dialog.
            var dialog = new MessageBox(title, description, buttons, 0, MessageBox.DimType.Dim);
            dialog.Show();

            // True here means the notice is now on screen.
            return true;
        }
    }
}
