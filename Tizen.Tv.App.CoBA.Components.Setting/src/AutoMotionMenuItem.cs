/*
 * Builds the menu item under a motion smoothing tile, which sends a KPI selection event when
 * chosen. When enabled, it opens the motion smoothing settings page; otherwise it asks
 * AutoMotionCommon to show the disabled information.
 */
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;

namespace Tizen.Tv.App.CoBA.Components.Setting
{
    public sealed class AutoMotionMenuItem : CompSettingMenuBase
    {
        // parent: AutoMotionElement
        private Element parent;

        public AutoMotionMenuItem(Tizen.TV.Service.CoBA.BPI.Element parent, bool enable)
        {
            this.parent = parent;
            // Do not use this.ParentElement = parent; 
            // if it is used because it prevents KPI information for the parent to be output
            ID = "AutoMotionSetting";
            Enable = enable;
        }

        public override void Update()
        {
            Title = ResourceAutoMotion.Text(ResourceAutoMotion.TextType.AutoMotionSetting);

        }

        public override string VoiceMenuCommandSid()
        {
            return "TV_SID_PICTURE_AUTO_MOTION_PLUS_SETTINGS";
        }

        public override void OnSelected()
        {
            base.OnSelected();
            KPIManager.SendMenuSelect(this, parent);

            // Uses the Enable value set at construction or later by
            // AutoMotionElement.UpdateEnable.
            if (Enable)
            {
                CompSettingCommon.LaunchSettingApp("auto-motion-plus-mode", CompSettingCommon.RelocateType.None);
            }
            else
                AutoMotionCommon.ShowDisableInfomation();

        }
    }
}
