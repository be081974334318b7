/*
 * Builds one sound output accelerator entry from a SoundOutputElementData. Update rebuilds the
 * context menu first and then the UI JSON. The menu depends on the output type and on whether
 * Bluetooth is enabled. For a multiroom link it also depends on whether ACM allows entering its
 * settings, and on the model name. The UI JSON combines a UI type, a subtitle and, for multiroom
 * links only, a loading flag read from config. The UI type is resolved by checking the output type
 * first, then the device name, then the model name.
 */
using System;
using System.Collections.Generic;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Core;
using static Tizen.Tv.App.CoBA.Components.Setting.ResourceSoundOutput;
using Tizen.TV.Network.Speaker;
using Tizen.Network.Bluetooth;
using Tizen.Network.Connection;
using System.Timers;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.Components.Setting
{
    internal sealed class SoundOutputElement : SettingAcceleratorElementBase
    {
        public enum SoundOutput
        {
            TvSpeaker,
            ExternalSpeaker,
            Receiver,
            SoundShare,
            MultiroomLink,
            BluetoothHeadSet
        }

        public class SoundOutputElementData
        {
            public SoundOutput soundOutputType;
            public string deviceName;
            public string modelName;
            public bool multiRoomSelected = false;
            public int multiRoomId = 0;
        }
        /// <summary>
        /// Value of the MrtHpLine config that marks a multiroom speaker as loading. Only an exact 2
        /// sets flagLoading.
        /// </summary>
        static private readonly int MULTI_ROOM_SPEAKER_LOADING = 2;

        private SoundOutputElementData soundOutputElementData;

        public SoundOutputElement(Component parent, SoundOutputElementData data) : base(parent)
        {
            this.soundOutputElementData = data;
        }

        public override void Update()
        {
            // Menu is rebuilt from scratch on every Update. It can end up null, an empty list, or
            // a list of new item instances.
            GenerateMenu();
            UIJson = UIData(this.soundOutputElementData);
        }

        private void GenerateMenu()
        {
            bool isBluetoothSupport = FlagSupportBt();
            Menu = new List<MenuItem>();
            // Sound share and Bluetooth headset always get Disconnect followed by the device list,
            // even when Bluetooth reads as disabled.
            switch(soundOutputElementData.soundOutputType)
            {
                case SoundOutput.SoundShare:
                case SoundOutput.BluetoothHeadSet:
                    Menu.Add(new DisconnectMenuItem(this, soundOutputElementData.deviceName));
                    Menu.Add(new BluetoothDeviceMenuItem(this));
                    break;
                case SoundOutput.MultiroomLink:
                {
                    // If ACM refuses multiroom link settings, the entry falls back to the same
                    // menu as any other output type.
                    if (AcmApi.CanEnterMultiroomLinkSettings())
                        GenerateMultiRoomLinkMenu(isBluetoothSupport);
                    else
                        GenerateDefaultMenu(isBluetoothSupport);
                    break;
                }
                default:
                    GenerateDefaultMenu(isBluetoothSupport);
                    break;
            }

            // Runs after every branch, including when GenerateDefaultMenu has set Menu to null.
            ChangeMenuVisibility();
        }

        private void GenerateDefaultMenu(bool btSupport)
        {
            if(btSupport)
            {
                Menu.Add(new BluetoothDeviceMenuItem(this));
            }
            else
            {
                // Without Bluetooth the default menu becomes null rather than an empty list. The
                // multiroom link path instead keeps the list, even if nothing is added.
                Menu = null;
            }
        }

        private void GenerateMultiRoomLinkMenu(bool btSupport)
        {
            FSLogger.Debug("soundOutputElementData.modelName: " + soundOutputElementData.modelName);
            // Order is the Bluetooth list first (only when enabled), then the surround items. For
            // example, "M3" gives [device list, Disable, Edit], while "MA" or a null model gives
            // [device list, Setup].
            if (btSupport)
                Menu.Add(new BluetoothDeviceMenuItem(this));
            switch (soundOutputElementData.modelName)
            {
                case "M2":
                case "M3":
                case "M4":
                case "M5":
                case "S2":
                    Menu.Add(new DisableSurroundMenuItem(this));
                    Menu.Add(new EditSurroundMenuItem(this));
                    break;
                default:
                    Menu.Add(new SetupSurroundMenuItem(this));
                    break;
            }
        }

        private bool FlagSupportBt()
        {
            // Every exception while reading the adapter state counts as Bluetooth disabled. The
            // enabled flag is read twice, once for the log and once for the return value.
            using(new CheckDeadlock("FlagSupportBt"))
            {
                try
                {
                    FSLogger.Debug(string.Format("IsBluetoothEnabled: {0}", BluetoothAdapter.IsBluetoothEnabled));
                    return BluetoothAdapter.IsBluetoothEnabled;
                }
                catch(InvalidOperationException e)
                {
                    FSLogger.Debug(string.Format("InvalidOperationException: {0}", e));
                    return false;
                }
                catch(NotSupportedException e)
                {
                    FSLogger.Debug(string.Format("NotSupportedException: {0}", e));
                    return false;
                }
                catch(Exception e)
                {
                    FSLogger.Exception(e);
                    return false;
                }
            }
        }

        private string UIData(SoundOutputElementData soundOutputElementData)
        {
            FSLogger.Debug("soundOutputType: " + soundOutputElementData.soundOutputType);
            FSLogger.Debug("deviceName: " + soundOutputElementData.deviceName);
            FSLogger.Debug("modelName: " + soundOutputElementData.modelName);
            ResourceSoundOutput.InputData inputData = new ResourceSoundOutput.InputData();
            inputData.uiType = GenerateUiType(soundOutputElementData);
            inputData.subtitle = GenerateSubtile(soundOutputElementData);
            // flagLoading is set only for multiroom links. Other types keep whatever default
            // InputData gives it.
            if (soundOutputElementData.soundOutputType == SoundOutput.MultiroomLink)
            {
                int hpLineOut;
                FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.MrtHpLine, out hpLineOut);
                // For example, MrtHpLine 2 gives true, while 0 or 1 gives false.
                inputData.flagLoading = hpLineOut == MULTI_ROOM_SPEAKER_LOADING;
            }
            FSLogger.Debug("uiType: " + inputData.uiType);
            FSLogger.Debug("subtitle: " + inputData.subtitle);
            FSLogger.Debug("flagLoading: " + inputData.flagLoading);
            return ResourceSoundOutput.Data(inputData);
        }

        private UIType GenerateUiType(SoundOutputElementData soundOutputElementData)
        {
            // The output type wins only for TvSpeaker and ExternalSpeaker. For example, type
            // Receiver with deviceName "Soundbar" gives SoundBar. A device name "Living room" with
            // model "S2" gives SurrondSoundBar. An unknown name and model log an error and give
            // Speaker.
            switch (soundOutputElementData.soundOutputType)
            {
                case SoundOutput.TvSpeaker:
                    return UIType.Tv;
                case SoundOutput.ExternalSpeaker:
                    return UIType.Optical;
            }
            FSLogger.Debug("soundOutputElementData.deviceName: " + soundOutputElementData.deviceName);
            switch (soundOutputElementData.deviceName)
            {
                case "BT Audio Devices":
                    return UIType.BtAudioDevice;
                case "BT Headphone":
                    return UIType.Headphone;
                case "BT SoundShare":
                    return UIType.BtAudioSpeaker;
                case "Receiver":
                    return UIType.Receiver;
                case "Ambient360":
                    return UIType.Ambient360;
                case "Multiroom":
                    return UIType.Speaker;
                case "Soundbar":
                    return UIType.SoundBar;
            }
            FSLogger.Debug("soundOutputElementData.modelName: " + soundOutputElementData.modelName);
            switch (soundOutputElementData.modelName)
            {
                case "SD":
                    return UIType.Receiver;
                case "SA":
                    return UIType.SoundBar;
                case "MA":
                    return UIType.Ambient360;
                case "MR":
                    return UIType.Radient360;
                case "MD":
                case "MM":
                    return UIType.Speaker;
                case "M2":
                case "M3":
                case "M4":
                case "M5":
                    return UIType.Speaker;
                case "S2":
                    return UIType.SurrondSoundBar;
                case "BA":
                    return UIType.BtAudioSpeaker;
                case "VL":
                    return UIType.VL;
                default:
                    FSLogger.Error("Cannot Set UI Type");
                    return UIType.Speaker;
            }
        }


        private string ExternalSpeakerTitle()
        {
            string opticalName = Singleton<Tizen.TV.Service.CoBA.Core.Manager.MbrManager>.GetInstance().GetOpticalSourceName();
            // A known optical source name takes priority. It is placed into the
            // OpticalMixWithDeviceName format, or shown bare if that resource is empty.
            if (!string.IsNullOrEmpty(opticalName))
            {
                FSLogger.Debug("opticalName: " + opticalName);
                string olicalMixWithDeviceName = ResourceSoundOutput.Text(ResourceSoundOutput.TextType.OpticalMixWithDeviceName);
                if (string.IsNullOrEmpty(olicalMixWithDeviceName))
                {
                    FSLogger.Error("OpticalMixWithDeviceName is null");
                    return opticalName;
                }
                return string.Format(olicalMixWithDeviceName, opticalName);
            }
            ResourceSoundOutput.TextType textType = TextType.AudioOutOptical;
            int hpLineOut;
            bool supportOptical;
            FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.MCHEDEN_AUD_HPLINEOUT_SUBJACK_STATUS, out hpLineOut);
            FSConfigAdapter.GetInstance().GetConfigBool(FSConfigAdapter.BoolKey.SpdifSupport, out supportOptical);

            bool weSupportOptical = true;
            // Only an exact 2 for the subjack status clears weSupportOptical. Any other value,
            // including 0, leaves it true.
            if (hpLineOut == 2)
            {
                weSupportOptical = false;
            }

            // Outcome by case: SPDIF supported and status 2 gives Optical; supported and another
            // status gives AudioOutOptical; unsupported and another status gives AudioOut;
            // unsupported and status 2 gives AudioOutOptical.
            if (supportOptical)
            {
                if(!weSupportOptical)
                {
                    textType = TextType.Optical;
                }
            }
            else
            {
                if(weSupportOptical)
                {
                    textType = TextType.AudioOut;
                }
            }
            FSLogger.Debug(string.Format("hpLineOut: {0}, supportOptical: {1}, textType: {2}", hpLineOut, supportOptical, textType));
            return ResourceSoundOutput.Text(textType);
        }


        private string GenerateSubtile(SoundOutputElementData soundOutputElementData)
        {
            switch (soundOutputElementData.soundOutputType)
            {
                case SoundOutput.TvSpeaker:
                    return ResourceSoundOutput.Text(ResourceSoundOutput.TextType.TvSpeaker);
                case SoundOutput.ExternalSpeaker:
                    return ExternalSpeakerTitle();
            }
            // Only this device name is swapped for localized text. Any other device name, null
            // included, is returned exactly as stored.
            if (soundOutputElementData.deviceName == "BT Audio Devices")
            {
                return ResourceSoundOutput.Text(ResourceSoundOutput.TextType.BtAudioDevices);
            }
            return soundOutputElementData.deviceName;
        }
    }
}
