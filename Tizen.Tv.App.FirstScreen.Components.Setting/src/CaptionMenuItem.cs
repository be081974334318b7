/*
 * Caption-options menu item. Selecting it opens the settings app on the "accessibility-shortcuts"
 * page, and its voice sid lets a matching voice command select it.
 */
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Common.Wrapper.Config;
using Tizen.Tv.App.FirstScreen.Presentation;
using Tizen.TV.System.Config;

namespace Tizen.Tv.App.FirstScreen.Components.Setting
{
    /// <summary>
    /// The caption sub menu item
    /// </summary>
    public sealed class CaptionMenuItem : CompSettingMenuBase
    {
        public CaptionMenuItem(bool enable)
        {
            Enable = true;
        }

        public override void Update()
        {
            Title = ResourceCaption.Text(ResourceCaption.ETextType.CaptionOption);
        }

        public override string VoiceMenuCommandSid()
        {
            return "UID_ACCESSIBILITY_SHORTCUTS";
        }

        public override void OnSelected()
        {
            base.OnSelected();

            // Relocation type Below is passed here, unlike the audio-language item, which passes
            // None.
            CompSettingCommon.LaunchSettingApp("accessibility-shortcuts", CompSettingCommon.ERelocateType.Below);
        }
    }
}
