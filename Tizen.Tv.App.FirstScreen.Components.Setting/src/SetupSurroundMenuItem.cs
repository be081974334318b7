/*
 * A menu entry added for multiroom link speakers whose model is outside the M2–M5/S2 list. It
 * shows a localized SetupSurround title and, when selected, launches the network speaker app at
 * the "eden" window.
 */
using System.Collections.Generic;

using Tizen.Tv.App.FirstScreen.Common;

namespace Tizen.Tv.App.FirstScreen.Components.Setting
{
    public sealed class SetupSurroundMenuItem : CompSettingMenuBase
    {
        public override void Update()
        {
            Title = ResourceSoundOutput.Text(ResourceSoundOutput.ETextType.SetupSurround);
        }

        public override string VoiceMenuCommandSid()
        {
            return "COM_TV_SID_SURROUND_SETUP";
        }

        public override void OnSelected()
        {
            base.OnSelected();

            Dictionary<string, string> paramPairs = new Dictionary<string, string>();
            // This is the same window value that EditSurroundMenuItem sends, so both open the same
            // screen of the launched app.
            paramPairs.Add("window", "eden");

            AppLauncher.LaunchApp("org.tizen.NetworkSpeaker", paramPairs);
        }
    }
}
