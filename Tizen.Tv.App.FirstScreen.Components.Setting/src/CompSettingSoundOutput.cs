/*
 * Builds the list of sound output choices (TV speaker, an HDMI receiver, a Bluetooth device,
 * network multiroom speakers and external speaker) from config strings and audio APIs, and cycles
 * through them when the setting is selected. Each press moves the highlighted index at once, and a
 * 500 ms timer applies the chosen route only after presses stop. Config, speaker-route and source
 * events rebuild or refresh the list, and all of this shares the fields under autoLock. A
 * per-target delay after each applied change makes later presses be ignored until the
 * speaker-changed event arrives or the delay runs out.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading.Tasks;
using Tizen.Network.WiFi;
using Tizen.TV.Connectivity.ExternalSpeaker;
using Tizen.TV.Multimedia;
using Tizen.TV.Network.Speaker;
using Tizen.TV.Network.TVConnection;
using Tizen.TV.System.Hdmicec;
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Common.Util;
using Tizen.Tv.App.FirstScreen.Common.Wrapper.Config;
using Tizen.Tv.App.FirstScreen.Components;
using Tizen.Tv.App.FirstScreen.Manager.Source;
using Tizen.Tv.App.FirstScreen.Presentation;
using Tizen.Tv.App.FirstScreen.Presentation.Library;

namespace Tizen.Tv.App.FirstScreen.Components.Setting
{
    public sealed class CompSettingSoundOutput : CompSettingAcceleratorBase, IConfigIntListener, IConfigStrListener, IMbrStateChangedListener, ITimer
    {
        public static readonly string CLASS_ID = "s/setting.layer.soundoutput";

        #region Private Static Field
        /// <summary>
        /// Quiet period after the last press before ToggleSoundOutput runs; each new press restarts
        /// it.
        /// </summary>
        private static readonly uint TIMER_DELAY = 500; // ms
        #endregion

        /// <summary>
        /// Multiroom id kept between ShowPushDirectPopup and its OK callback, which takes no
        /// arguments.
        /// </summary>
        private int directPopupId;
        /// <summary>
        /// Added to a multiroom id before writing KeymenuSpeakerSelected, e.g. id 3 is written as
        /// 1003.
        /// </summary>
        private readonly int MULTI_ROOM_EXCEPT_LOADING_MAGIC_NUMBER = 1000;
        /// <summary>
        /// Added on top of the 1000 offset when the push-direct popup is confirmed, e.g. id 3 is
        /// written as 11003.
        /// </summary>
        private readonly int MULTI_ROOM_PUSH_DIRECT_MAGIC_NUMBER = 10000;
        /// <summary>
        /// Value from GetSpksConnectionTypeByID that sends the choice through the push-direct popup
        /// instead of a direct config write.
        /// </summary>
        private readonly int CONNECTION_SUPPORT_PUSH_DIRECT = 1;
        private readonly int MULTI_ROOM_SPEAKER_LOADING = 2;

        #region Private Fields
        private CSTimer timer = null;
        /// <summary>
        /// Select-ignore windows in ms, chosen by the target route in ToggleSoundOutput: 3000 for a
        /// BT headset, 1500 for multiroom, 1000 for the rest.
        /// </summary>
        readonly private double IGNORE_SELECT_NORMAL_DELAY = 1000;
        readonly private double IGNORE_SELECT_BT_DELAY = 3000;
        readonly private double IGNORE_SELECT_MULTIROOM_DELAY = 1500;
        /// <summary>
        /// With selectDelay starting at 0, the first press is never ignored.
        /// </summary>
        private DateTime lastSelectTime = DateTime.Now;
        private double selectDelay = 0;

        /// <summary>
        /// Keyed 0..Count-1 in insertion order, so it is used like a list and index i matches
        /// Elements[i].
        /// </summary>
        private Dictionary<int, SoundOutputData> soundOutputData = new Dictionary<int, SoundOutputData>();
        /// <summary>
        /// Index before the last press; ToggleSoundOutput compares it with currentIndex to spot a
        /// repeated choice and to undo a refused multiroom switch.
        /// </summary>
        private int previousIndex = 0;
        private int currentIndex = 0;
        private bool flagFocus = false;
        #endregion

        /// <summary>
        /// The list is built and the current route is located before the toggle timer exists, so
        /// nothing can fire against an empty list.
        /// </summary>
        public CompSettingSoundOutput(Component parent, string instanceId) : base(parent, CLASS_ID, instanceId)
        {
            GenerateElements();

            UpdateCurrentElement();

            timer = BPI.GetInstance().GetLibrary().GetTimer(TIMER_DELAY);
            timer.SetHandler(this);
        }

        public override void Run(int syncCount = 0)
        {
            base.Run(syncCount);

            // The list is refreshed first and the handlers are registered afterwards, so events
            // only arrive once the list is current.
            lock (autoLock)
            {
                UpdataAllInformation();
            }

            RegisterUpdateHandler();
        }

        public override void OnExit()
        {
            base.OnExit();

            UnregisterUpdateHandler();
        }

        public override void UpdateByOnShow()
        {
            Logger.Debug("UpdateByOnShow", "UpdateByOnShow");

            base.UpdateByOnShow();

            UpdateAllElements();
        }

        ~CompSettingSoundOutput()
        {

        }

        // CSFSD-3160 [750 ATSC] No focus when entering sound output upon returning from the BT Selection screen.
        public override bool WantToMaintainLastFocus()
        {
            var callerAppId = Singleton<Vdb>.GetInstance().Data(Vdb.StringKey.CallerAppId);
            Logger.Debug("CallerAppId: " + callerAppId);

            // bt speaker selection or multi room app only
            if (callerAppId != "org.tizen.btaudiolist" && callerAppId != "org.tizen.NetworkSpeaker")
            {
                return false;
            }

            var appControlData = Singleton<Vdb>.GetInstance().Data(Vdb.StringKey.AppControlData);
            Logger.Debug("AppControlData: " + appControlData);

            // exit operation button press
            if ((appControlData == null || appControlData == "") || appControlData == "{}")
            {
                return true;
            }

            return false;
        }

        public override string VoiceSelectCommandSid()
        {
            return "COM_BDP_SID_SOUND_MODE_TEXT";
        }

        public override void OnFocused(Element element)
        {
            base.OnFocused(element);
            flagFocus = true;
        }

        public override void OnUnfocused(Element element)
        {
            base.OnUnfocused(element);
            flagFocus = false;
        }

        private void RegisterUpdateHandler()
        {
            // network speaker
            ConfigAdapter.GetInstance().RegisterConfigIntChanged(ConfigAdapter.EIntKey.NetworkSpeakerDevicelistSaveFlag, this);
            ConfigAdapter.GetInstance().RegisterConfigIntChanged(ConfigAdapter.EIntKey.NetworkSpeakerPlayerStatusChanged, this);
            ConfigAdapter.GetInstance().RegisterConfigIntChanged(ConfigAdapter.EIntKey.HdmiArcCnSpeakerDetailInformationChanged, this);

            // bt
            ConfigAdapter.GetInstance().RegisterConfigStrChanged(ConfigAdapter.EStrKey.BtDevice, this);
            ConfigAdapter.GetInstance().RegisterConfigStrChanged(ConfigAdapter.EStrKey.ReceiverDevice, this);

            Audio.speakerChanged += this.OnSpeakerChanged;
            Singleton<MbrManager>.GetInstance().RegisterEventHandler(this);
        }

        private void UnregisterUpdateHandler()
        {
            ConfigAdapter.GetInstance().UnregisterConfigIntChanged(ConfigAdapter.EIntKey.NetworkSpeakerDevicelistSaveFlag, this);
            ConfigAdapter.GetInstance().UnregisterConfigIntChanged(ConfigAdapter.EIntKey.HdmiArcCnSpeakerDetailInformationChanged, this);
            ConfigAdapter.GetInstance().UnregisterConfigIntChanged(ConfigAdapter.EIntKey.NetworkSpeakerPlayerStatusChanged, this);

            ConfigAdapter.GetInstance().UnregisterConfigStrChanged(ConfigAdapter.EStrKey.BtDevice, this);
            ConfigAdapter.GetInstance().UnregisterConfigStrChanged(ConfigAdapter.EStrKey.ReceiverDevice, this);

            Audio.speakerChanged -= this.OnSpeakerChanged;
            Singleton<MbrManager>.GetInstance().UnregisterEventHandler(this);
        }

        public void OnMbrStateChanged(MbrStateChangedEventArgs eventArgs)
        {
            Logger.Debug(string.Format("[{0}] {1}); {2} {3}", InstanceID, eventArgs.EventType, eventArgs.Source, eventArgs.OldSource));
            // Other MBR event types are ignored; only a completed or changed source rebuilds the
            // list.
            if (eventArgs.EventType == EMbrStateEvent.ON_SOURCE_COMPLETED || eventArgs.EventType == EMbrStateEvent.ON_SOURCE_CHANGED)
            {
                UpdateAllElements();
            }
        }

        private void OnSpeakerChanged(object sender, SpeakerSelectionChangeEvent e)
        {
            var changedSpeaker = e.Route;
            Logger.Debug("OnSpeakerChanged flagFocus: " + flagFocus + ", changedSpeaker: " + changedSpeaker);
            // The route change has been reported, so the select-ignore window set by
            // ToggleSoundOutput ends here.
            selectDelay = 0;

            // While focused, only the information is refreshed on the current list; when not
            // focused the whole list is rebuilt in the background.
            if (flagFocus)
            {
                lock (autoLock)
                {
                    UpdataAllInformation();
                }
            }
            else
            {
                UpdateAllElements();
            }
        }

        private bool UpdateCurrentElement()
        {
            // Finds the list entry for the route reported by the audio manager and makes it the
            // current element; errors are logged and give false.
            try
            {
                var currentSoundOutput = SoundOutput();

                Logger.Debug("currentSoundOutput: " + currentSoundOutput + ", count: " + soundOutputData.Count);
                // When several entries have the same type, the last match wins; if nothing
                // matches, currentIndex keeps its old value.
                for (int i = 0; i < soundOutputData.Count; ++i)
                {
                    if (currentSoundOutput != soundOutputData[i].soundOutputData.soundOutputType)
                    {
                        Logger.Debug("index:" + i + ",  soundOutputType: " + soundOutputData[i].soundOutputData.soundOutputType);
                        continue;
                    }
                    else if (currentSoundOutput == SoundOutputElement.ESoundOutput.MultiroomLink)
                    {
                        Logger.Debug("index:" + i + ",  multiRoomSelected: " + soundOutputData[i].soundOutputData.multiRoomSelected);
                        if (soundOutputData[i].soundOutputData.multiRoomSelected)
                        {
                            currentIndex = i;
                        }
                        continue;
                    }
                    else
                    {
                        currentIndex = i;
                    }
                }

                Logger.Debug("currentIndex: " + currentIndex);

                CurrentElement = Elements[currentIndex];
            }
            catch (Exception e)
            {
                Logger.Error("UpdateCurrentElement failed: " + e.Message);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Callback when config int value was changed
        /// </summary>
        public void OnChange(ConfigAdapter.EIntKey key, int changedValue)
        {
            Logger.Debug("OnCommonConfigChanged key : " + key.ToString() + " /changedValue: " + changedValue.ToString());
            UpdateAllElements();
        }

        /// <summary>
        /// Callback when config string value was changed
        /// </summary>
        public void OnChange(ConfigAdapter.EStrKey key, string changedValue)
        {
            Logger.Debug("OnCommonConfigChanged key : " + key.ToString() + " /changedValue: " + changedValue.ToString());
            UpdateAllElements();
        }

        private void UpdateAllElements()
        {
            Logger.Debug("UpdateAllElements");

            // avoid time stamp issue
            if (IsStandByMode())
            {
                Logger.Debug("Skip update stand by powerstate");
                return;
            }

            // This is a temporary solution to avoid stack overflow.
            lock (autoLock)
            {
                UpdateAllElementsAsync();
            }
        }

        private async void UpdateAllElementsAsync()
        {
            // GenerateElements takes autoLock itself, so rebuilding on a pool thread stays
            // serialized with the other users of the list.
            await Task.Run(() =>
            {
                GenerateElements();
            });

            lock (autoLock)
            {
                UpdataAllInformation();
            }
        }

        private void UpdataAllInformation()
        {
            // Stops a pending toggle first, so a press made within 500 ms before a refresh is
            // dropped rather than applied to a rebuilt list whose indices may differ.
            using (CheckTime timer = new CheckTime("UpdataAllInformation"))
            {
                this.timer.Stop(true);

                UpdateElements();

                UpdateCurrentElement();

                UpdateItem();
            }
        }

        // for component system
        public new static Component Alloc(Component parent, string instanceId)
        {
            return new CompSettingSoundOutput(parent, instanceId);
        }

        #region Override method
        public override void OnSelected(Element element)
        {
            // Presses inside the window set by the last applied toggle are dropped, e.g. 2000 ms
            // after switching to a BT headset (3000 ms window) a press is ignored and at 3100 ms
            // it is accepted.
            var durationSelect = DateTime.Now.Subtract(lastSelectTime).TotalMilliseconds;
            Logger.Debug("selectDelay: " + selectDelay + ", durationSelect: " + durationSelect);
            if (durationSelect < selectDelay)
            {
                Logger.Debug("Ignore OnSelected by select dealy");
                return;
            }

            lock (autoLock)
            {
                base.OnSelected(element);

                previousIndex = currentIndex;
                // Wraps round the list, e.g. with 4 entries index 3 goes to 0; Count is at least 2
                // because the TV speaker and external speaker entries are always added.
                currentIndex = (currentIndex + 1) % soundOutputData.Count;
                CurrentElement = Elements[currentIndex];
                UpdateAll();

                // Restarting the timer on each press means only the index reached after the last
                // press is applied.
                timer.Stop(true);
                timer.Start();
            }
        }

        /// <summary>
        /// Runs after the quiet period and applies the highlighted choice; a KPI select is sent
        /// only when a route change was actually started.
        /// </summary>
        public bool OnTimer()
        {
            lock (autoLock)
            {
                if (ToggleSoundOutput())
                {
                    KPIManager.SendSelect(this);
                }
            }

            // Gives false on every call.
            return false;
        }
        #endregion

        private SoundOutputElement.ESoundOutput SoundOutput()
        {
            // The external-speaker value is only the initial value passed by ref to the audio
            // manager, which fills in the real route.
            var speakerSelection = SoundTvOutputRoute.SoundTvOutputExternalSpeaker;
            Audio.SoundManagerGetSpeakerSelection(ref speakerSelection);
            Logger.Debug("speakerSelection: " + speakerSelection.ToString());

            // If DUAL SPEAKER OUT soundOutput is TV Speaker, not Loudspeaker
            if (speakerSelection == SoundTvOutputRoute.SoundTvOutputDualBtSpeaker)
            {
                speakerSelection = SoundTvOutputRoute.SoundTvOutputSpeaker;
            }

            // Relies on ESoundOutput and SoundTvOutputRoute having matching numeric values;
            // ToggleSoundOutput casts the other way.
            var soundOutput = (SoundOutputElement.ESoundOutput)speakerSelection;
            Logger.Debug("soundOutput: " + soundOutput.ToString());
            return soundOutput;
        }

        public override string AcceleratorInfo()
        {
            // Gives e.g. "SO_TvSpeaker" when the TV speaker is the current route.
            return "SO_" + SoundOutput().ToString();
        }

        #region Toggle Sound Output
        /// <summary>
        /// Rebuilds both the data map and Elements in a fixed order: TV speaker, receiver, BT
        /// device, multiroom speakers, external speaker; currentIndex is reset to 0 until
        /// UpdateCurrentElement runs.
        /// </summary>
        private void GenerateElements()
        {
            lock (autoLock)
            {
                currentIndex = 0;
                soundOutputData.Clear();

                // Add TV Speaker item
                GenerateTvSpeakerData();

                // Add Receiver Item
                GenerateReceiverData();

                // Add BT Audio Item
                GenerateBtDeviceData();

                // Add Multiroom link Item
                GenerateMultiRoomData();

                // Add External Speaker Item
                GenerateExternalSpeakerData();

                // then generate Element
                Elements = new Element[soundOutputData.Count];
                for (int i = 0; i < soundOutputData.Count; ++i)
                {
                    Elements[i] = soundOutputData[i].element;
                }
            }
        }

        private void GenerateTvSpeakerData()
        {
            SoundOutputData temp = new SoundOutputData();

            temp.soundOutputData.soundOutputType = SoundOutputElement.ESoundOutput.TvSpeaker;

            temp.element = new SoundOutputElement(this, temp.soundOutputData);
            soundOutputData.Add(soundOutputData.Count, temp);
        }

        private void GenerateReceiverData()
        {
            // The receiver string is newline-separated: connection type first, then name fields;
            // empty lines are dropped.
            string recevierInfomation;
            ConfigAdapter.GetInstance().GetConfigStr(
                ConfigAdapter.EStrKey.ReceiverDevice, out recevierInfomation);

            Logger.Debug("recevierInfomation: " + recevierInfomation);

            var deviceInformation = recevierInfomation.Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
            Logger.Debug("deviceInformation's Length: " + deviceInformation.Length);

            // No data means no receiver entry; connection type 1 also hides it.
            if (deviceInformation.Length == 0)
            {
                return;
            }
            else if (Int32.Parse(deviceInformation[0]) == 1) // Connection Type
            {
                Logger.Debug("Connection Type is 1, Do not Add Receiver");
                return;
            }
            else
            {
                SoundOutputData temp = new SoundOutputData();
                temp.soundOutputData.soundOutputType = SoundOutputElement.ESoundOutput.Receiver;

                switch (deviceInformation.Length)
                {
                    // Three fields give name and model, e.g. "0\nAVR\nX100" gives name AVR and
                    // model X100; with four fields the third is skipped and the model is taken
                    // from the fourth.
                    case 3: // Regacy
                        {
                            temp.soundOutputData.deviceName = deviceInformation[1];
                            temp.soundOutputData.modelName = deviceInformation[2];
                            break;
                        }
                    case 4:
                        temp.soundOutputData.deviceName = deviceInformation[1];
                        temp.soundOutputData.modelName = deviceInformation[3];
                        break;
                    // One or two fields, or more than four, still add an entry with the name
                    // "Receiver" and no model.
                    default:
                        Logger.Error("Wrong length!!!");
                        temp.soundOutputData.deviceName = "Receiver";
                        break;
                }

                Logger.Debug("deviceName: " + temp.soundOutputData.deviceName);
                Logger.Debug("modelName: " + temp.soundOutputData.modelName);

                temp.element = new SoundOutputElement(this, temp.soundOutputData);
                soundOutputData.Add(soundOutputData.Count, temp);
            }
        }

        private void GenerateBtDeviceData()
        {
            string btInformation;
            ConfigAdapter.GetInstance().GetConfigStr(
                ConfigAdapter.EStrKey.BtDevice, out btInformation);

            var deviceInformation = btInformation.Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
            Logger.Debug("deviceInformation's Length: " + deviceInformation.Length);

            // A type-only or empty string adds no BT entry.
            if (deviceInformation.Length <= 1)
            {
                return;
            }
            else
            {
                SoundOutputData temp = new SoundOutputData();

                // Type 2 becomes a Bluetooth headset entry; any other number becomes a Sound Share
                // entry.
                if (Int32.Parse(deviceInformation[0]) == 2) //BT_SPEAKER_PAIRED
                {
                    temp.soundOutputData.soundOutputType = SoundOutputElement.ESoundOutput.BluetoothHeadSet;
                }
                else
                {
                    temp.soundOutputData.soundOutputType = SoundOutputElement.ESoundOutput.SoundShare;
                }

                Logger.Debug("deviceInformation[0]: " + deviceInformation[0] + " /type: " + temp.soundOutputData.soundOutputType.ToString());

                // Same field layout as the receiver string; two fields, or five or more, fall back
                // to a fixed default name.
                switch (deviceInformation.Length)
                {
                    case 3:
                        temp.soundOutputData.deviceName = deviceInformation[1];
                        temp.soundOutputData.modelName = deviceInformation[2];
                        break;
                    case 4:
                        temp.soundOutputData.deviceName = deviceInformation[1];
                        temp.soundOutputData.modelName = deviceInformation[3];
                        break;
                    default:
                        Logger.Error("Wrong length!!!");
                        temp.soundOutputData.deviceName = "BT Audio Devices";
                        break;
                }

                temp.element = new SoundOutputElement(this, temp.soundOutputData);
                soundOutputData.Add(soundOutputData.Count, temp);
            }
        }

        private void GenerateMultiRoomData()
        {
            // Nothing is added when network speakers are disabled or the list count is below 1.
            if (!AcmApi.FlagEnableNetworkSpeaker())
            {
                Logger.Debug("NetworkSpeaker Disable");
                return;
            }

            var netSpkListInfo = AcmApi.GetNetSpkListInfo(out var count);
            Logger.Debug("Network Count: " + count);

            if (count < 1)
                return;

            foreach (var network in netSpkListInfo)
            {
                var temp = new SoundOutputData();

                temp.soundOutputData.soundOutputType = SoundOutputElement.ESoundOutput.MultiroomLink;
                temp.soundOutputData.deviceName = network.m_strListName;
                temp.soundOutputData.modelName = network.m_strSpeakerType;
                // A speaker counts as selected only when m_nSelected is 2; UpdateCurrentElement
                // uses this flag to pick among multiroom entries.
                temp.soundOutputData.multiRoomSelected = (network.m_nSelected == 2);
                temp.soundOutputData.multiRoomId = network.m_nID;

                Logger.Debug("deviceName: " + temp.soundOutputData.deviceName);
                Logger.Debug("modelName: " + temp.soundOutputData.modelName);
                Logger.Debug("multiRoomSelected: " + network.m_nSelected);
                Logger.Debug("multiRoomId: " + temp.soundOutputData.multiRoomId);

                temp.element = new SoundOutputElement(this, temp.soundOutputData);
                soundOutputData.Add(soundOutputData.Count, temp);
            }
        }

        private void GenerateExternalSpeakerData()
        {
            // deviceName is set when changed external speaker
            SoundOutputData temp = new SoundOutputData();

            temp.soundOutputData.soundOutputType = SoundOutputElement.ESoundOutput.ExternalSpeaker;
            temp.soundOutputData.deviceName = "";
            temp.soundOutputData.modelName = "";

            temp.element = new SoundOutputElement(this, temp.soundOutputData);
            soundOutputData.Add(soundOutputData.Count, temp);
        }

        /// <summary>
        /// Applies the entry at currentIndex to the audio route; returns false when nothing was
        /// changed.
        /// </summary>
        private bool ToggleSoundOutput()
        {
            var currentSoundOutput = SoundOutput();
            Logger.Debug("currentSoundOutput: " + currentSoundOutput);
            Logger.Debug("currentIndex: " + currentIndex + ", previousIndex: " + previousIndex);
            // Converts the entry type back to a route value for the audio and CEC calls.
            var soundOutput = (SoundTvOutputRoute)soundOutputData[currentIndex].soundOutputData.soundOutputType;
            Logger.Debug("soundOutput: " + soundOutputData[currentIndex].soundOutputData.soundOutputType.ToString());
            Logger.Debug("speakerSelection: " + soundOutput.ToString());

            // duplicated selection => exception op
            if ((int)currentSoundOutput == (int)soundOutput && currentIndex == previousIndex)
            {
                Logger.Debug("same speaker do not toggle");
                return false;
            }

            // select item
            lastSelectTime = DateTime.Now;
            switch (soundOutput)
            {
                case SoundTvOutputRoute.SoundTvOutputMultiroomLink:
                    selectDelay = IGNORE_SELECT_MULTIROOM_DELAY;
                    break;
                case SoundTvOutputRoute.SoundTvOutputBtHeadset:
                    selectDelay = IGNORE_SELECT_BT_DELAY;
                    break;
                default:
                    selectDelay = IGNORE_SELECT_NORMAL_DELAY;
                    break;
            }
            Logger.Debug("lastSelectTime: " + lastSelectTime + ", selectDelay: " + selectDelay);

            // Switching to the receiver first turns it on over HDMI-CEC, then routes audio to it.
            if (soundOutput == SoundTvOutputRoute.SoundTvOutputReceiver)
            {
                HdmiCec.CecSetReceiverOn();
                Audio.SoundManagerSetSpeakerSelection(soundOutput);
            }
            else if (soundOutput == SoundTvOutputRoute.SoundTvOutputMultiroomLink)
            {
                // If the multiroom switch is refused, the highlight goes back to the previous
                // entry and the list information is refreshed.
                if (!SelectMultiRoomSpeaker(previousIndex))
                {
                    currentIndex = previousIndex;
                    UpdataAllInformation();
                    return false;
                }
            }
            else
            {
                // Leaving the receiver for any other non-multiroom route turns the receiver off
                // over HDMI-CEC before rerouting.
                if (currentSoundOutput == SoundOutputElement.ESoundOutput.Receiver)
                {
                    HdmiCec.CecSetReceiverOff();
                }

                Audio.SoundManagerSetSpeakerSelection(soundOutput);

                // ACR sound_output is changed to DS when current output is SS 
                // If ACR sound_output is changed to DS, need to change ACR sound_output to SS
                if (soundOutput == SoundTvOutputRoute.SoundTvOutputSpeaker)
                {
                    Logger.Debug("SoundManagerSetMasterMute as false");
                    Audio.SoundManagerSetMasterMute(false);
                }
            }

            return true;
        }

        /// <summary>
        /// Moves the selected flag from the previous entry to the current one and asks for the
        /// speaker by id, either by direct config write or by the push-direct popup; the parameter
        /// hides the field of the same name.
        /// </summary>
        private bool SelectMultiRoomSpeaker(int previousIndex)
        {
            // If the entry being left is the active multiroom link, the switch goes ahead only
            // when the link can be cancelled.
            if (soundOutputData[previousIndex].soundOutputData.multiRoomSelected)
            {
                if (!AcmApi.CanCancelMultiroomLink())
                {
                    Logger.Debug("Can not cancle multiroom link ignore select key");
                    return false;
                }
            }

            // The flags change before the popup is shown, so they stay changed whichever popup
            // button is chosen.
            soundOutputData[previousIndex].soundOutputData.multiRoomSelected = false;
            soundOutputData[currentIndex].soundOutputData.multiRoomSelected = true;

            var connectionType = AcmApi.GetSpksConnectionTypeByID(soundOutputData[currentIndex].soundOutputData.multiRoomId);
            Logger.Debug("GetSpksConnectionTypeByID: " + connectionType);
            if (connectionType == CONNECTION_SUPPORT_PUSH_DIRECT)
            {
                ShowPushDirectPopup(soundOutputData[currentIndex].soundOutputData.multiRoomId);
            }
            else
            {
                var currentSoundOutput = SoundOutput();
                if (currentSoundOutput == SoundOutputElement.ESoundOutput.Receiver)
                {
                    HdmiCec.CecSetReceiverOff();
                }

                // Written as id + 1000, e.g. id 5 gives 1005.
                ConfigAdapter.GetInstance().SetConfigInt(ConfigAdapter.EIntKey.KeymenuSpeakerSelected, soundOutputData[currentIndex].soundOutputData.multiRoomId + MULTI_ROOM_EXCEPT_LOADING_MAGIC_NUMBER);
            }

            return true;
        }

        /// <summary>
        /// The OK button carries the callback and Cancel has none, so Cancel only closes the popup.
        /// </summary>
        private void ShowPushDirectPopup(int id)
        {
            directPopupId = id;
            Logger.Debug("ShowPushDirectPopup directPopupId: " + directPopupId);
            var noButtonStr = ResourceSoundOutput.Text(ResourceSoundOutput.ETextType.Cancel);
            var yesButtonStr = ResourceSoundOutput.Text(ResourceSoundOutput.ETextType.Ok);

            var buttons = new List<MessageBox.Button>()
            {
                new MessageBox.Button(yesButtonStr, OnAutoSettingButtonSelected),
                new MessageBox.Button(noButtonStr, null)
            };

            var title = ResourceSoundOutput.Text(ResourceSoundOutput.ETextType.SetupGuide);
            var content = ResourceSoundOutput.Text(ResourceSoundOutput.ETextType.PushDirectMessage);

            var popup = new MessageBox(title, content, buttons, 0, MessageBox.DimType.Transparent);
            popup.Show();
        }

        /// <summary>
        /// On OK, turns off an active receiver and writes id + 10000 + 1000 for the id saved in
        /// directPopupId.
        /// </summary>
        private void OnAutoSettingButtonSelected()
        {
            Logger.Debug("OnAutoSettingButtonSelected directPopupId: " + directPopupId);
            var currentSoundOutput = SoundOutput();
            Logger.Debug("currentSoundOutput: " + currentSoundOutput);
            if (currentSoundOutput == SoundOutputElement.ESoundOutput.Receiver)
            {
                HdmiCec.CecSetReceiverOff();
            }
            ConfigAdapter.GetInstance().SetConfigInt(ConfigAdapter.EIntKey.KeymenuSpeakerSelected, directPopupId + MULTI_ROOM_PUSH_DIRECT_MAGIC_NUMBER + MULTI_ROOM_EXCEPT_LOADING_MAGIC_NUMBER);
        }


        #endregion

        /// <summary>
        /// Pairs each list entry's data with the element built from it; the map index is also the
        /// Elements index.
        /// </summary>
        private class SoundOutputData
        {
            public Element element;
            public SoundOutputElement.SoundOutputElementData soundOutputData = new SoundOutputElement.SoundOutputElementData();
        }
    }
}
