/*
 * Builds the sound output card of the settings accelerator. Update first rebuilds the action menu
 * and then renders the card JSON, both from the same SoundOutputElementData. The menu depends on
 * the output type, on whether Bluetooth is enabled and, for multiroom links, on whether ACM allows
 * entering its settings and on the speaker model. The JSON combines a UI type, a subtitle and, for
 * multiroom links only, a loading flag read from config. Menu can end up null on the default path
 * when Bluetooth is off.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;

using Tizen.Network.Bluetooth;
using Tizen.TV.Network.Speaker;

using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Common.Util;
using Tizen.Tv.App.FirstScreen.Common.Wrapper.Config;

using Tizen.Tv.App.FirstScreen.Manager.Source;
using Tizen.Tv.App.FirstScreen.Presentation;

namespace Tizen.Tv.App.FirstScreen.Components.Setting
{
    internal sealed partial class SoundOutputElement : SettingAcceleratorElementBase
    {
        /// <summary>
        /// Only the reference given to the constructor is kept, so changes the holder makes to this
        /// object are picked up on the next Update.
        /// </summary>
        private SoundOutputElementData soundOutputElementData;

        public SoundOutputElement(Component parent, SoundOutputElementData data) : base(parent)
        {
            soundOutputElementData = data;
        }

        public override void Update()
        {
            GenerateMenu();
            UIJson = UIData(soundOutputElementData);
        }

        private void GenerateMenu()
        {
            bool flagSupportBt = FlagSupportBt();

            // A new list is created on every rebuild, so entries from an earlier Update never pile
            // up.
            Menu = new List<MenuItem>();

            switch (soundOutputElementData.soundOutputType)
            {
                // Bluetooth outputs always get Disconnect followed by the device list entry,
                // whether or not the adapter reports Bluetooth as enabled.
                case ESoundOutput.SoundShare:
                case ESoundOutput.BluetoothHeadSet:
                    {
                        Menu.Add(new DisconnectMenuItem(soundOutputElementData.deviceName));
                        Menu.Add(new BluetoothDeviceMenuItem());
                        break;
                    }
                case ESoundOutput.MultiroomLink:
                    {
                        // When multiroom link settings cannot be entered, a multiroom output falls
                        // back to the same menu as a plain speaker.
                        if (AcmApi.CanEnterMultiroomLinkSettings())
                            GenerateMultiRoomLinkMenu(flagSupportBt);
                        else
                            GenerateDefaultMenu(flagSupportBt);

                        break;
                    }
                default:
                    {
                        GenerateDefaultMenu(flagSupportBt);
                        break;
                    }
            }
        }
                
        /// <summary>
        /// With Bluetooth off, this replaces Menu with null rather than leaving an empty list, so
        /// the element then has no menu at all.
        /// </summary>
        private void GenerateDefaultMenu(bool btSupport)
        {
            if (btSupport)
            {
                Menu.Add(new BluetoothDeviceMenuItem());
            }
            else
            {
                Menu = null;
            }
        }

        private void GenerateMultiRoomLinkMenu(bool btSupport)
        {
            Logger.Debug("soundOutputElementData.modelName: " + soundOutputElementData.modelName ?? "null");
            // Unlike the default path, Bluetooth being off does not null the menu here, and one of
            // the surround branches always adds an entry, so this menu is never empty.
            if (btSupport)
            {
                Menu.Add(new BluetoothDeviceMenuItem());
            }

            // Models M2–M5 and S2 get the disable and edit surround entries, and any other model,
            // including null, gets setup surround. For example, "M3" with Bluetooth on yields the
            // device list, disable surround and edit surround.
            switch (soundOutputElementData.modelName)
            {
                case "M2":
                case "M3":
                case "M4":
                case "M5":
                case "S2":
                    {
                        Menu.Add(new DisableSurroundMenuItem());
                        Menu.Add(new EditSurroundMenuItem());
                        break;
                    }
                default:
                    {
                        Menu.Add(new SetupSurroundMenuItem());
                        break;
                    }
            }
        }
        
        private bool FlagSupportBt()
        {
            // The adapter query runs inside a CheckDeadlock scope that is disposed on every exit,
            // including the return from inside the try.
            using (new CheckDeadlock("FlagSupportBt"))
            {
                // Any failure to query the adapter counts as Bluetooth unavailable, so the method
                // returns false instead of throwing. The two expected exception types are logged
                // at debug level and anything else is logged as an exception.
                try
                {
                    Logger.Debug(String.Format("IsBluetoothEnabled: {0}", BluetoothAdapter.IsBluetoothEnabled));
                    return BluetoothAdapter.IsBluetoothEnabled;
                }
                catch (InvalidOperationException e)
                {
                    Logger.Debug(String.Format("InvalidOperationException: {0}", e));
                }
                catch (NotSupportedException e)
                {
                    Logger.Debug(String.Format("NotSupportedException: {0}", e));
                }
                catch (Exception e)
                {
                    Logger.Exception(e);
                }
            }

            return false;
        }

        private string UIData(SoundOutputElementData soundOutputElementData)
        {
            Logger.Debug("soundOutputType: " + soundOutputElementData.soundOutputType.ToString());
            Logger.Debug("deviceName: " + soundOutputElementData.deviceName ?? "null");
            Logger.Debug("modelName: " + soundOutputElementData.modelName ?? "null");

            var inputData = new ResourceSoundOutput.InputData();

            // uiType and subtitle are always set, while flagLoading is assigned only for multiroom
            // links and is otherwise left as InputData has it.
            inputData.uiType = GenerateUiType(soundOutputElementData);
            inputData.subtitle = GenerateSubtile(soundOutputElementData);

            if (soundOutputElementData.soundOutputType == SoundOutputElement.ESoundOutput.MultiroomLink)
            {
                int mbrStatus = 0;
                // The out value replaces the initial 0. For example, an MbrStatus of 2 gives
                // flagLoading true, and 0 or 1 gives false.
                ConfigAdapter.GetInstance().GetConfigInt(ConfigAdapter.EIntKey.MbrStatus, out mbrStatus);

                inputData.flagLoading = mbrStatus == MULTI_ROOM_SPEAKER_LOADING;
            }

            Logger.Debug("uiType: " + inputData.uiType.ToString());
            Logger.Debug("subtitle: " + inputData.subtitle ?? "null");
            Logger.Debug("flagLoading: " + inputData.flagLoading.ToString());
            
            return ResourceSoundOutput.Data(inputData);
        }

        /// <summary>
        /// The UI type is resolved in three stages that stop at the first match: the output type
        /// for TV and external speakers, then exact device names, then model codes. Unmatched data
        /// is logged as an error and falls back to HeaderMultiroomOther. For example, a
        /// Receiver-type output named "Soundbar" gets SoundBar.
        /// </summary>
        private ResourceSoundOutput.EUIType GenerateUiType(SoundOutputElementData soundOutputElementData)
        {
            switch (soundOutputElementData.soundOutputType)
            {
                case ESoundOutput.TvSpeaker:
                    return ResourceSoundOutput.EUIType.Tv;
                case ESoundOutput.ExternalSpeaker:
                    return ResourceSoundOutput.EUIType.Speaker;
            }

            Logger.Debug(String.Format("soundOutputElementData.deviceName: {0}", soundOutputElementData.deviceName));
            // Names must match exactly, so any other spelling or case falls through to the model
            // code check.
            switch (soundOutputElementData.deviceName)
            {
                case "BT Audio Devices":
                    return ResourceSoundOutput.EUIType.BtAudioDevice;
                case "BT Headphone":
                    return ResourceSoundOutput.EUIType.Headphone;
                case "BT SoundShare":
                    return ResourceSoundOutput.EUIType.HeaderSoundShare;
                case "Receiver":
                    return ResourceSoundOutput.EUIType.Receiver;
                case "Ambient360":
                    return ResourceSoundOutput.EUIType.Ambient360;
                case "Multiroom":
                    return ResourceSoundOutput.EUIType.HeaderMultiroomT;
                case "Soundbar":
                    return ResourceSoundOutput.EUIType.SoundBar;
            }

            Logger.Debug(String.Format("soundOutputElementData.modelName: {0}", soundOutputElementData.modelName));
            // A null or unknown model code matches no case and reaches the fallback below.
            switch (soundOutputElementData.modelName)
            {
                case "SD":
                    return ResourceSoundOutput.EUIType.Receiver;
                case "SA":
                    return ResourceSoundOutput.EUIType.SoundBar;
                case "MA":
                    return ResourceSoundOutput.EUIType.Ambient360;
                case "MR":
                    return ResourceSoundOutput.EUIType.HeaderMultiroomR;
                case "MD":
                case "MM":
                    return ResourceSoundOutput.EUIType.HeaderMultiroomOther;
                case "M2":
                case "M3":
                case "M4":
                case "M5":
                    return ResourceSoundOutput.EUIType.HeaderMultiroomT;
                case "S2":
                    return ResourceSoundOutput.EUIType.HeaderMultiroomSoundBar;
                case "BA":
                    return ResourceSoundOutput.EUIType.HeaderSoundShare;
                case "VL":
                    return ResourceSoundOutput.EUIType.HeaderStorePackAppImage;
            }
            Logger.Error("Cannot Set UI Type");
            return ResourceSoundOutput.EUIType.HeaderMultiroomOther;
        }
        
        /// <summary>
        /// Picks the subtitle for the external speaker output. An optical source name from
        /// MbrManager wins, and otherwise the text depends on the configured local set.
        /// </summary>
        private string ExternalSpeakerTitle()
        {
            string opticalName = Singleton<MbrManager>.GetInstance().GetOpticalSourceName();
            if (string.IsNullOrEmpty(opticalName) == false)
            {
                Logger.Debug(String.Format("opticalName: {0}", opticalName));

                string result = ResourceSoundOutput.Text(ResourceSoundOutput.ETextType.OpticalMixWithDeviceName);
                // If the optical-mix format resource is missing, the raw optical name is returned
                // rather than formatting a missing string.
                if (string.IsNullOrEmpty(result))
                {
                    Logger.Error("OpticalMixWithDeviceName is null");
                    return opticalName;
                }

                // The optical source name fills the {0} slot of the localized optical-mix text.
                return string.Format(result, opticalName);
            }
            else
            {
                string country = null;
                ConfigAdapter.GetInstance().GetConfigStr(ConfigAdapter.EStrKey.LocalSet, out country);

                Logger.Debug("localSet: " + country ?? "null");
                
                bool supportOptical = false;
                // Only the CHI_DTV and HKG_DTV local sets read the optical-out support flag, and
                // both outcomes of that flag return the AuidoOut text. Every other local set,
                // including null, gets AudioOutOptical.
                if (country == "CHI_DTV" || country == "HKG_DTV")
                {
                    ConfigAdapter.GetInstance().GetConfigBool(ConfigAdapter.EBoolKey.FnSupportOpticalOutEumsLocale, out supportOptical);
                    Logger.Debug("supportOptical: " + supportOptical.ToString());

                    if (supportOptical)
                    {
                        return ResourceSoundOutput.Text(ResourceSoundOutput.ETextType.AuidoOut);
                    }
                    else
                    {
                        return ResourceSoundOutput.Text(ResourceSoundOutput.ETextType.AuidoOut);
                    }
                }
                else
                {
                    return ResourceSoundOutput.Text(ResourceSoundOutput.ETextType.AudioOutOptical);
                }
            }

        }
        
        /// <summary>
        /// The TV speaker uses a fixed localized title and the external speaker uses
        /// ExternalSpeakerTitle. Every other type shows the device name unchanged, except the "BT
        /// Audio Devices" placeholder, which is swapped for its localized text. A null device name
        /// gives a null subtitle.
        /// </summary>
        private string GenerateSubtile(SoundOutputElementData soundOutputElementData)
        {
            switch (soundOutputElementData.soundOutputType)
            {
                case ESoundOutput.TvSpeaker:
                    return ResourceSoundOutput.Text(ResourceSoundOutput.ETextType.TvSpeaker);
                case ESoundOutput.ExternalSpeaker:
                    return ExternalSpeakerTitle();
            }

            if (soundOutputElementData.deviceName == "BT Audio Devices")
            {
                return ResourceSoundOutput.Text(ResourceSoundOutput.ETextType.BtAudioDevices);
            }
            else
                return soundOutputElementData.deviceName;
        }
    }
}
