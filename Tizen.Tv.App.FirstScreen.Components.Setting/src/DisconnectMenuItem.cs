/*
 * A menu entry that asks for confirmation and then disconnects Bluetooth audio. Selecting it shows
 * a Disconnect/Cancel box, and only Disconnect has a handler. That handler walks every bonded
 * device, disconnects each connected one that exposes an audio profile, and posts the boolean
 * outcome through EventManager at high priority. The posted handler then shows a second box with
 * either a completion text naming the device or a generic failure text. The device name from the
 * constructor feeds only the message texts; it does not choose which device is disconnected.
 */
using System.Collections.Generic;

using Tizen.Tv.App.FirstScreen.Common;
using static Tizen.Tv.App.FirstScreen.Common.EventManager;
using Tizen.Tv.App.FirstScreen.Common.Wrapper.Config;

using Tizen.Tv.App.FirstScreen.Presentation;
using static Tizen.Tv.App.FirstScreen.Presentation.MessageBox;

using Tizen.Network.Bluetooth;

namespace Tizen.Tv.App.FirstScreen.Components.Setting
{
    public sealed class DisconnectMenuItem : CompSettingMenuBase
    {
        private string deviceName;

        public DisconnectMenuItem(string deviceName)
        {
            this.deviceName = deviceName;
        }

        public override void Update()
        {
            Title = ResourceSoundOutput.Text(ResourceSoundOutput.ETextType.Disconnect);
        }

        public override string VoiceMenuCommandSid()
        {
            return "COM_TV_SID_DISCONNECT";
        }

        public override void OnSelected()
        {
            base.OnSelected();

            ShowConfirmMessageBox();
        }

        private void ShowConfirmMessageBox()
        {
            string buttonDisconnect = ResourceSoundOutput.Text(ResourceSoundOutput.ETextType.Disconnect);
            string buttonCancel = ResourceSoundOutput.Text(ResourceSoundOutput.ETextType.Cancel);

            // Cancel has a null callback, so choosing it runs no code in this class.
            List<Button> buttons = new List<Button>
            {
                new Button(buttonDisconnect, OnDisConnectButtonSelected), new Button(buttonCancel, null)
            };


            string title = ResourceSoundOutput.Text(ResourceSoundOutput.ETextType.Disconnect);
            string contents = ResourceSoundOutput.Text(ResourceSoundOutput.ETextType.DisconnectContents);
 
            // If the localized body text is missing, the error is logged and a fixed English
            // message is shown instead of calling string.Format on an empty format.
            if (string.IsNullOrEmpty(contents))
            {
                Logger.Error("DisconnectContents does not exist");
                contents = "DisconnectContents Does Not Exist";
            }
            else
            {
                // The localized text is a format whose {0} receives the device name, so a name of
                // "Buds" lands wherever the resource places {0}.
                contents = string.Format(contents, deviceName);
            }
            
            MessageBox messageBox = new MessageBox(title, contents, buttons, 0);
            messageBox.Show();
        }

        private void OnDisConnectButtonSelected()
        {
            bool result = DisconnectDevice();

            Logger.Debug("OnDisConnectButtonSelected result: " + result.ToString());
            // The result is not shown here. It is boxed into an EventManager Object with param[0]
            // = result and posted at high priority to ShowResultMessageBox, which unpacks it.
            EventManager.Send<Object>(ShowResultMessageBox, new Object(this, new object[] { result }), Priority.High, "OnDisConnectButtonSelected");
        }
        
        private bool DisconnectDevice()
        {
            Logger.Debug("DisconnectDevice");
            // This stays false unless some connected device had an audio profile, so having no
            // connected audio device leads to the failure message.
            bool isDisconnected = false;
            
            var devices = BluetoothAdapter.GetBondedDevices();
            foreach (var device in devices)
            {
                if (device.IsConnected)
                {
                    BluetoothAudio audio = null;
                    audio = device.GetProfile<BluetoothAudio>();

                    // Connected devices without an audio profile are skipped and do not count
                    // toward the result.
                    if (audio == null)
                    {
                        continue;
                    }

                    // The config string is written before each disconnect call, once for every
                    // device that gets disconnected.
                    ConfigAdapter.GetInstance().SetConfigStr(ConfigAdapter.EStrKey.SysBtIssueType, "bt_msg_set_dontuse");
                    audio.Disconnect(BluetoothAudioProfileType.All);
                    // This is set after Disconnect returns, so it records that a disconnect was
                    // issued for at least one device.
                    isDisconnected = true;
                }
            }
            
            return isDisconnected;
        }

        private void ShowResultMessageBox(Object obj)
        {
            // The cast expects param[0] to be the boxed bool placed there by
            // OnDisConnectButtonSelected; any other content makes the cast throw.
            bool result = (bool)obj.param[0];
            Logger.Debug("Result: " + result.ToString());

            string buttonOK = ResourceSoundOutput.Text(ResourceSoundOutput.ETextType.Ok);
            List<Button> buttons = new List<Button>
            {
                new Button(buttonOK, null)
            };
            string title = ResourceSoundOutput.Text(ResourceSoundOutput.ETextType.Disconnect);
            MessageBox messageBox = new MessageBox(title, ContentsText(result), buttons, 0);
            messageBox.Show();
        }

        /// <summary>
        /// On success the completion text is formatted with the constructor's device name; on
        /// failure the generic failed text is returned without a name.
        /// </summary>
        private string ContentsText(bool result)
        {
            if (result)
            {
                return string.Format(ResourceSoundOutput.Text(ResourceSoundOutput.ETextType.DisconnectCompelete), deviceName);
            }
            else
                return ResourceSoundOutput.Text(ResourceSoundOutput.ETextType.Failed);
        }
    }
}
