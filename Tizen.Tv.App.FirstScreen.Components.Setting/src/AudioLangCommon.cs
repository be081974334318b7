/*
 * Decides whether the audio language menu is blocked and, if so, shows a message box built from
 * localized strings with a title, a not-available text and one OK button. It asks the shared
 * enable checker twice, once per menu id, and builds the popup only when both queries succeed.
 */
using System.Collections.Generic;
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Presentation;
using static Tizen.Tv.App.FirstScreen.Presentation.MessageBox;
using ResourceAudioLang = Tizen.Tv.App.FirstScreen.Components.Setting.ResourceAudioLang;
using Button = Tizen.Tv.App.FirstScreen.Presentation.MessageBox.Button;

namespace Tizen.Tv.App.FirstScreen.Components.Setting
{
    public sealed class AudioLangCommon
    {
        /// <summary>
        ///     Check if the menu is disable
        /// </summary>
        public static bool ShowDisableInfomation(bool flagDim)
        {
            if (!CompSettingEnableChecker.GetInstance()
                .FlagMenuEnable(CompSettingEnableChecker.AUDIO_LANGUAGE_DVB_MENU_ID, out var dvbEnable))
            {
                Logger.Error("CompSettingEnableChecker.FlagMenuEnable return false");
                return false;
            }

            if (!CompSettingEnableChecker.GetInstance()
                .FlagMenuEnable(CompSettingEnableChecker.AUDIO_LANGUAGE_ISDB_MENU_ID, out var isdbEnable))
            {
                Logger.Error("CompSettingEnableChecker.FlagMenuEnable return false");
                return false;
            }

            // Because & binds tighter than &&, this reads (dvbEnable & isdbEnable) && !flagDim:
            // with both flags true and flagDim false no popup appears, while flagDim true or
            // either flag false leads to the popup.
            if (dvbEnable & isdbEnable && false == flagDim)
            {
                return false;
            }

            List<Button> buttons = new List<Button>()
                {new Button(ResourceAudioLang.Text(ResourceAudioLang.ETextType.Ok))};
            string title = ResourceAudioLang.Text(ResourceAudioLang.ETextType.AudioLanguage);
            string description = ResourceAudioLang.Text(ResourceAudioLang.ETextType.FunctionNotAvailable);
            var mb = new MessageBox(title, description, buttons);

            mb.Show();
            return true;
        }
    }
}
