using Tizen.Network.Bluetooth;
using Tizen.TV.Multimedia;
using Tizen.TV.Network.TVConnection;
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Common.Wrapper.Config;
using Tizen.Tv.App.FirstScreen.Presentation;

namespace Tizen.Tv.App.FirstScreen.Components.Setting
{
    /// <summary>
    /// SeniorModeMenuItem
    /// </summary>
    public sealed class SeniorModeMenuItem : CompSettingMenuBase
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="enable">Enable</param>
        public SeniorModeMenuItem(bool enable)
        {
            // Default enable4senior
            Enable = true;
        }

        /// <summary>
        /// Update data
        /// </summary>
        public override void Update()
        {
            // Seniormode
            Title = ResourceSeniorMode.Text(ResourceSeniorMode.ETextType.SeniorMode);
        }

        /// <summary>
        /// Voice Menu Command
        /// </summary>
        /// <returns>string menu command</returns>
        public override string VoiceMenuCommandSid()
        {
            // Voice command string id for this menu entry; it must match the id the voice service
            // expects.
            return "UID_ACCESSIBILITY_SHORTCUTS";
        }

        /// <summary>
        /// On Selected
        /// </summary>
        public override void OnSelected()
        {
            // Log KPI
            base.OnSelected();

            // Launch accessibility-shortcuts
            CompSettingCommon.LaunchSettingApp("accessibility-shortcuts", CompSettingCommon.ERelocateType.Below);
        }
    }
}
