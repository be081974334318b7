/*
 * Menu entry that, when selected, reports the selection against its parent element and launches
 * the network speaker app with "window" set to "DisableSurround". Its title is refreshed from the
 * sound output text resources in Update, and it answers the voice command id returned below.
 */
using System.Collections.Generic;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Core.Util;
using static Tizen.Tv.App.CoBA.Components.Setting.ResourceSoundOutput;

namespace Tizen.Tv.App.CoBA.Components.Setting
{
	public sealed class DisableSurroundMenuItem : CompSettingMenuBase
	{
		private Element parent;

		public DisableSurroundMenuItem(Element parent)
		{
			this.parent = parent;
			this.ID = "DisableSurround";
		}

		public override void Update()
		{
			this.Title = ResourceSoundOutput.Text(TextType.DisableSurround);
		}

		public override string VoiceMenuCommandSid()
        {
			return "COM_SID_DIABLE_SURROUND";
		}

        public override void OnSelected()
        {
            base.OnSelected();
            KPIManager.SendMenuSelect(this, parent);
            var args = new Dictionary<string, string>();
            args.Add("window", "DisableSurround");
            AppLauncher.LaunchApp("org.tizen.NetworkSpeaker", args);
        }
    }
}
