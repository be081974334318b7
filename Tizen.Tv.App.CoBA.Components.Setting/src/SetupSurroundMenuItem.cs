/*
 * Menu entry that, when selected, reports the selection against its parent element and launches
 * the network speaker app with "window" set to "eden". That is the same window
 * EditSurroundMenuItem opens; this entry has its own SetupSurround title and voice command id.
 */
using System.Collections.Generic;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Core.Util;
using static Tizen.Tv.App.CoBA.Components.Setting.ResourceSoundOutput;

namespace Tizen.Tv.App.CoBA.Components.Setting
{
	public sealed class SetupSurroundMenuItem : CompSettingMenuBase
	{
		private Element parent;

		public SetupSurroundMenuItem(Element parent)
		{
			this.parent = parent;
			this.ID = "SetupSurround";
		}

		public override void Update()
		{
			this.Title = ResourceSoundOutput.Text(TextType.SetupSurround);
		}

		public override string VoiceMenuCommandSid()
        {
			return "COM_TV_SID_SURROUND_SETUP";
		}

        public override void OnSelected()
        {
            base.OnSelected();
            KPIManager.SendMenuSelect(this, parent);
            var args = new Dictionary<string, string>();
            args.Add("window", "eden");
            AppLauncher.LaunchApp("org.tizen.NetworkSpeaker", args);
        }
    }
}
