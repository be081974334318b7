/*
 * A menu entry that opens the network speaker app at its DisableSurround window. It has a
 * localized title and a fixed voice command ID, and base selection handling runs before the
 * launch.
 */
using System.Collections.Generic;

using Tizen.Tv.App.FirstScreen.Common;

namespace Tizen.Tv.App.FirstScreen.Components.Setting
{
    public sealed class DisableSurroundMenuItem : CompSettingMenuBase
    {
        public override void Update()
        {
            Title = ResourceSoundOutput.Text(ResourceSoundOutput.ETextType.DisableSurround);
        }
        
        public override string VoiceMenuCommandSid()
        {
            return "COM_SID_DIABLE_SURROUND";
        }
        
        public override void OnSelected()
        {
            base.OnSelected();

            Dictionary<string, string> paramPairs = new Dictionary<string, string>();
            // The window value picks the screen that the launched app opens; the edit and setup
            // surround entries send "eden" to the same app instead.
            paramPairs.Add("window", "DisableSurround");

            AppLauncher.LaunchApp("org.tizen.NetworkSpeaker", paramPairs);
        }
    }
}
