extern alias HwDigitalDefs;
using PMDefs = HwDigitalDefs::Tizen.Tv.App.FirstScreen.PMDefs;

using Tizen.TV.Service.Settings.Information;
using Tizen.Tv.App.FirstScreen.Components;
using Screen = Tizen.Tv.App.FirstScreen.PMDefs.Screen;
using Tizen.Tv.App.FirstScreen.Common;

using Tizen.Tv.App.FirstScreen.Presentation;
using Tizen.Tv.App.FirstScreen.Components.CompMenu;

using Widget = Tizen.Tv.App.FirstScreen.Common.Widget;

namespace Tizen.Tv.App.FirstScreen.Components.Setting
{
    /// <summary>
    /// Menu entry that launches the picture-in-picture shortcut settings page, or explains why it
    /// cannot when picture-in-picture is not available.
    /// </summary>
    public sealed class PipMenuItem : CompSettingMenuBase
    {
        public PipMenuItem(bool enable)
        {
            // The entry starts enabled regardless of the argument; selecting it asks the checker
            // whether picture-in-picture is available.
            this.Enable = true;
        }

        public override void Update()
        {
            Title = ResourcePip.Text(ResourcePip.ETextType.Pip);
        }

        public override string VoiceMenuCommandSid()
        {
            return "TV_SID_PIP_SETUP";
        }

        public override void OnSelected()
        {
            base.OnSelected();
            // Stops here when the unavailable message was shown.
            if (PipCommon.ShowDisableInfomation())
            {
                return;
            }
            CompSettingCommon.LaunchSettingApp(
                "pip-shortcuts",
                CompSettingCommon.ERelocateType.Below
            );
        }
    }
}
