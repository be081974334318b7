/*
 * Menu entry that, when selected, reports the selection against its parent element and launches
 * the network speaker app with "window" set to "eden". That is the same launch
 * SetupSurroundMenuItem performs; only the title text and voice command id differ.
 */
using System.Collections.Generic;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Core.Util;
using static Tizen.Tv.App.CoBA.Components.Setting.ResourceSoundOutput;

namespace Tizen.Tv.App.CoBA.Components.Setting
{
	public sealed class EditSurroundMenuItem : CompSettingMenuBase
	{
		private Element parent;

		public EditSurroundMenuItem(Element parent)
		{
			this.parent = parent;
			this.ID = "EditSurround";
		}

		public override void Update()
		{
			this.Title = ResourceSoundOutput.Text(TextType.EditSurround);
		}

		public override string VoiceMenuCommandSid()
        {
			return "TV_SID_EDIT_SURROUDN";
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
