/*
 * Provides the "PipSetting" menu entry under a PIP element; selecting it reports KPI, then opens
 * the settings app at the pip-shortcuts location unless the unavailable notice is shown.
 */
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.BPI;

namespace Tizen.Tv.App.CoBA.Components.Setting
{
    public sealed class PipMenuItem : CompSettingMenuBase
    {
        private Element parent;

        public PipMenuItem(Element parent, bool enable) : base()
        {
            this.parent = parent;
            ID = "PipSetting";
            // The item starts enabled; PipElement.UpdateEnable sets Enable later.
            Enable = true;
        }

        public override void Update()
        {
            Title = ResourcePip.Text(ResourcePip.TextType.PipSetup);
        }

        public override string VoiceMenuCommandSid()
        {
            return "TV_SID_PIP_SETUP";
        }

        public override void OnSelected()
        {
            base.OnSelected();

            // KPI is sent before the availability check, so a selection is recorded even when the
            // notice blocks the launch.
            KPIManager.SendMenuSelect(this, parent);
            // Stops here when the unavailable notice was shown.
            if (PipCommon.ShowDisableInfomation()) return;
            // "pip-shortcuts" is the same type value that CompSettingPip.WantToMaintainLastFocus
            // checks in incoming app-control data.
            CompSettingCommon.LaunchSettingApp("pip-shortcuts", CompSettingCommon.RelocateType.Below);
        }
    }
}
