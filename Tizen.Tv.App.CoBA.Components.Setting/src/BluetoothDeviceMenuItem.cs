/*
 * Menu entry that opens the Bluetooth audio device list app when selected. It first reports the
 * selection together with its parent element, then passes this package's name under the
 * "__K_RELOCATE_BELOW" key. Its title is read again from the sound output text resources each time
 * Update runs.
 */
using System.Collections.Generic;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Core.Util;
using static Tizen.Tv.App.CoBA.Components.Setting.ResourceSoundOutput;

namespace Tizen.Tv.App.CoBA.Components.Setting
{
	public sealed class BluetoothDeviceMenuItem : CompSettingMenuBase
	{
		private Element parent;

		public BluetoothDeviceMenuItem(Element parent)
		{
			this.parent = parent;
            this.ID = "SpeakerList";
		}

		public override void Update()
		{
			this.Title = ResourceSoundOutput.Text(TextType.BtDeviceList);
		}

		public override string VoiceMenuCommandSid()
        {
			return "TV_SID_SPEAKER_LIST";
		}

        public override void OnSelected()
        {
            base.OnSelected();
            KPIManager.SendMenuSelect(this, parent);
            var args = new Dictionary<string, string>();
            args.Add("__K_RELOCATE_BELOW", DB.PACKAGE_NAME);
            AppLauncher.LaunchApp("org.tizen.btaudiolist", args);
        }
    }
}
