/*
 * Picture settings menu entry whose enabled state comes from CompSettingEnableChecker for
 * PICTURE_EXPERT_SETTING. When enabled, selecting it launches the settings app with the
 * "backlight" target; when disabled, it shows the expert settings notice through
 * PictureModeCommon.
 */
using Tizen.TV.Service.Settings.Information;

using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Components;
using Tizen.Tv.App.FirstScreen.Common.Naviframe;
using Screen = Tizen.Tv.App.FirstScreen.PMDefs.Screen;

namespace Tizen.Tv.App.FirstScreen.Components.Setting
{
    public sealed class PictureModeMenuItem : CompSettingMenuBase
    {
        public PictureModeMenuItem(bool enable)
        {
            bool resultMenuEnable;
            bool ret = CompSettingEnableChecker.GetInstance().FlagMenuEnable(
                    CompSettingEnableChecker.PICTURE_EXPERT_SETTING, out resultMenuEnable);
            // The checker result decides Enable, and if the checker call itself fails, the entry
            // defaults to enabled.
            if (ret) {
                Logger.Debug(string.Format("PICTURE Enable: {0}", this.Enable));
                this.Enable = resultMenuEnable;
            } else {
                this.Enable = true;
            }
        }

        public override void Update()
        {
            Title = ResourcePictureMode.Text(
                ResourcePictureMode.ETextType.Picture);
        }

        public override string VoiceMenuCommandSid()
        {
            return "TV_SID_PICTURE_SETUP";
        }

        public override void OnSelected()
        {
            base.OnSelected();

            // A disabled entry passes the expert settings text as a forced message, so
            // PictureModeCommon shows it without checking the current picture mode.
            if (Enable == true) {
                CompSettingCommon.LaunchSettingApp(
                    "backlight",
                    CompSettingCommon.ERelocateType.Below
                );
            } else {
                PictureModeCommon.ShowDisableInfomation(
                    ResourcePictureMode.Text(
                        ResourcePictureMode.ETextType.ExpertSettings)
                );
            }
        }
    }
}
