/*
 * Menu item that, when selected, reports the selection against its parent element and opens the
 * settings app at its accessibility shortcuts page, placed below. Update refreshes its title from
 * the caption text resources.
 */
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Core;

namespace Tizen.Tv.App.CoBA.Components.Setting
{
    /// <summary>
    /// SettingCaptionOnOff menu Item
    /// </summary>
    public sealed class CaptionMenuItem : CompSettingMenuBase
    {
        private Element parent;
        public CaptionMenuItem(Element parent, bool enable)
        {
            this.parent = parent;
            // Every instance gets this same fixed ID, whatever the parent.
            ID = "CaptionSetting";
            Enable = true;
        }

        public override void Update()
        {
            Title = ResourceCaption.Text(ResourceCaption.TextType.CaptionOption);
        }

        public override string VoiceMenuCommandSid()
        {
            return "UID_ACCESSIBILITY_SHORTCUTS";
        }

        public override void OnSelected()
        {
            base.OnSelected();
            KPIManager.SendMenuSelect(this, parent);
            CompSettingCommon.LaunchSettingApp("accessibility-shortcuts", CompSettingCommon.RelocateType.Below);
        }
    }
}
