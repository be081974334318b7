/*
 * A menu entry that opens the network speaker app at its "eden" window, the same target that
 * SetupSurroundMenuItem uses, under a localized EditSurround title and a fixed voice command ID.
 */
using System.Collections.Generic;

using Tizen.Tv.App.FirstScreen.Common;

namespace Tizen.Tv.App.FirstScreen.Components.Setting
{
    public sealed class EditSurroundMenuItem : CompSettingMenuBase
    {
        public override void Update()
        {
            Title = ResourceSoundOutput.Text(ResourceSoundOutput.ETextType.EditSurround);
        }
        
        public override string VoiceMenuCommandSid()
        {
            return "TV_SID_EDIT_SURROUDN";
        }
        
        public override void OnSelected()
        {
            base.OnSelected();

            Dictionary<string, string> paramPairs = new Dictionary<string, string>();
            // Edit and setup send the same window value, so the two entries differ only in their
            // title and voice ID.
            paramPairs.Add("window", "eden");

            AppLauncher.LaunchApp("org.tizen.NetworkSpeaker", paramPairs);
        }
    }
}
