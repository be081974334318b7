/*
 * A settings menu entry that opens the Bluetooth audio device list. Its title is a localized
 * format string filled with one fixed character, and selecting it launches a separate app with
 * this package's name as a launch parameter.
 */
using System.Collections.Generic;

using Tizen.Tv.App.FirstScreen.Common;

namespace Tizen.Tv.App.FirstScreen.Components.Setting
{
    public sealed class BluetoothDeviceMenuItem : CompSettingMenuBase
    {
        public override void Update()
        {
            // The localized text is used as a format string whose {0} slot receives the fixed
            // character; a format without {0} simply drops it.
            Title = string.Format(ResourceSoundOutput.Text(ResourceSoundOutput.ETextType.BtDeviceList), "\uF008");
        }

        public override string VoiceMenuCommandSid()
        {
            return "TV_SID_SPEAKER_LIST";
        }

        public override void OnSelected()
        {
            base.OnSelected();

            Dictionary<string, string> paramPairs = new Dictionary<string, string>();
            // The relocate key carries this app's own package name to the launched app.
            paramPairs.Add("__K_RELOCATE_BELOW", DB.PACKAGE_NAME);
            AppLauncher.LaunchApp("org.tizen.btaudiolist", paramPairs);
        }
    }
}
