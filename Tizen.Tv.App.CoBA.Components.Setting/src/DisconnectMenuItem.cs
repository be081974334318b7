/*
 * Menu entry that disconnects Bluetooth audio after the user confirms. Selecting it shows a
 * two-button dialog. The confirm callback disconnects every connected bonded device that has an
 * audio profile. The boolean outcome travels through FSEventManager to ShowResultMessageBox, which
 * shows a one-button dialog. That dialog shows either the completion text, with deviceName filled
 * in, or the failure text. deviceName is used only for the displayed text. It does not limit which
 * devices get disconnected.
 */
using System;
using System.Collections.Generic;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.Network.Bluetooth;
using static Tizen.Tv.App.CoBA.Components.Setting.ResourceSoundOutput;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.Components.Setting
{
    public sealed class DisconnectMenuItem : CompSettingMenuBase
    {
        private string deviceName;
        private Element parent;

        public DisconnectMenuItem(Element parent, string deviceName)
        {
            this.parent = parent;
            this.ID = "Disconnect";
            this.deviceName = deviceName;
        }

        public override void Update()
        {
            this.Title = ResourceSoundOutput.Text(TextType.Disconnect);
        }

        public override string VoiceMenuCommandSid()
        {
            return "COM_TV_SID_DISCONNECT";
        }

        public override void OnSelected()
        {
            base.OnSelected();
            KPIManager.SendMenuSelect(this, parent);
            ShowConfirmMessageBox();
        }

        private void ShowConfirmMessageBox()
        {
            // The first button shows the Disconnect text and runs OnDisConnectButtonSelected. The
            // second shows the Cancel text and has no callback, so it only closes the dialog.
            string btnCancel = ResourceSoundOutput.Text(TextType.Disconnect);
            string btnDisconnect = ResourceSoundOutput.Text(TextType.Cancel);
            List<MessageBox.Button> btns = new List<MessageBox.Button>()
            {
                new MessageBox.Button(btnCancel, OnDisConnectButtonSelected),
                new MessageBox.Button(btnDisconnect, null)
            };
            string title = ResourceSoundOutput.Text(TextType.Disconnect);
            string contents = ResourceSoundOutput.Text(TextType.DisconnectContents);
            // If the resource is missing, a fixed fallback string is shown. Otherwise the {0}
            // placeholder in the resource is filled with deviceName.
            if (string.IsNullOrEmpty(contents))
            {
                FSLogger.Error("DisconnectContents does not exist");
                contents = "DisconnectContents Does Not Exist";
            }
            else
            {
                contents = string.Format(contents, deviceName);
            }
            MessageBox alert = new MessageBox(title, contents, btns);
            alert.Show();
        }

        private void OnDisConnectButtonSelected()
        {
            bool result = DisconnectDevice();
            FSLogger.Debug("OnDisConnectButtonSelected result: " + result);
            // The result is wrapped as the event object's first param, and ShowResultMessageBox
            // casts param[0] back to bool.
            FSEventManager.Send(ShowResultMessageBox, new FSEventManager.Object(this, result));
        }

        private bool DisconnectDevice()
        {
            FSLogger.Debug("DisconnectDevice");
            bool result = false;
            // The loop does not stop at the first match, so every connected device with an audio
            // profile is disconnected. The result is true if at least one was. It is false when no
            // bonded device is connected or none has an audio profile.
            IEnumerable<BluetoothDevice> bondedDevices = BluetoothAdapter.GetBondedDevices();
            foreach (BluetoothDevice device in bondedDevices)
            {
                if(!device.IsConnected)
                {
                    continue;
                }
                BluetoothAudio btAudio = null;
                btAudio = device.GetProfile<BluetoothAudio>();
                if (btAudio == null)
                {
                    continue;
                }
                // The device state config string is written before each disconnect call, once per
                // matching device.
                FSConfigAdapter.GetInstance().SetConfigStr(FSConfigAdapter.StrKey.DUDB_BT_DEVICE_STATE_TYPE, "bt_msg_set_dontuse");
                btAudio.Disconnect(BluetoothAudioProfileType.All);
                result = true;
            }
            return result;
        }

        private void ShowResultMessageBox(FSEventManager.Object obj)
        {
            bool result = (bool)obj.param[0];
            FSLogger.Debug("Result: " + result);
            string btnDisconnect = ResourceSoundOutput.Text(TextType.Ok);
            List<MessageBox.Button> btns = new List<MessageBox.Button>()
                                           {
                new MessageBox.Button(btnDisconnect, null)
            };
            string title = ResourceSoundOutput.Text(TextType.Disconnect);
            MessageBox alert = new MessageBox(title, ContentsText(result), btns, 0);
            alert.Show();
        }

        private string ContentsText(bool result)
        {
            if(result)
            {
                // DisconnectCompelete is a format string whose {0} receives deviceName. A false
                // result instead shows the generic Failed text with no name.
                return string.Format(ResourceSoundOutput.Text(TextType.DisconnectCompelete), deviceName);
            }
            return ResourceSoundOutput.Text(TextType.Failed);
        }
    }
}
