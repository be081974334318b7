/*
 * Lists the available sound outputs (TV speaker, HDMI receiver, Bluetooth device, network
 * multiroom speakers, external speaker) and switches the TV's audio route when the user cycles
 * through them. GenerateElements rebuilds the soundOutputData dictionary under consecutive keys
 * from 0 and mirrors it into Elements, and UpdateCurrentElement then points CurrentElement at the
 * entry that matches the active route. Each select press moves the highlight at once and restarts
 * a timer; only when the timer fires does OnTimer apply the pending index through
 * ToggleSoundOutput, which drives Audio, HDMI-CEC, the multiroom API or a push-direct popup.
 * Config, speaker-change and multiroom events rebuild the list, on the calling thread while
 * focused and on a worker task otherwise, with autoLock guarding the shared index and list state.
 * Run registers these handlers after a first refresh, and OnExit removes them.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.BPI.Library;
using Tizen.TV.Service.CoBA.Core.Manager;
using Tizen.TV.Multimedia;
using Tizen.TV.Network.Speaker;
using Tizen.TV.System;
using Tizen.TV.System.Hdmicec;

namespace Tizen.Tv.App.CoBA.Components.Setting
{
    public sealed class CompSettingSoundOutput : CompSettingAcceleratorBase, IConfigIntListener, IConfigStrListener, IMbrStateChangedListener, ITimer
    {
        public static readonly string CLASS_ID = "s/setting.layer.soundoutput";

        /// <summary>
        /// Multiroom speaker id kept by ShowPushDirectPopup so that OnAutoSettingButtonSelected can
        /// still use it after the popup's button is pressed.
        /// </summary>
        private int directPopupId = 0;
        /// <summary>
        /// Added to a multiroom speaker id before it is written to SelectHostSpeaker; for example,
        /// id 7 is written as 1007.
        /// </summary>
        private readonly int MULTI_ROOM_EXCEPT_LOADING_MAGIC_NUMBER = 1000;
        /// <summary>
        /// Added on top of the 1000 offset when the push-direct popup's auto-setting button is
        /// chosen, so id 7 is written as 11007.
        /// </summary>
        private readonly int MULTI_ROOM_PUSH_DIRECT_MAGIC_NUMBER = 10000;
        /// <summary>
        /// Connection type reported by GetSpksConnectionTypeByID that sends a multiroom selection
        /// through the push-direct popup instead of writing the config directly.
        /// </summary>
        private readonly int CONNECTION_SUPPORT_PUSH_DIRECT = 1;

        /// <summary>
        /// Period handed to the timer library; a select press takes effect only when this timer
        /// fires without another press restarting it.
        /// </summary>
        private static readonly uint TIMER_DELAY = 1000;
        /// <summary>
        /// Sentinel for toSelectIndexByTimer that means no selection is waiting for the timer.
        /// </summary>
        private static readonly int TO_SELECT_TIMER_NONE = -1;
        private CSTimer timer = null;

        //for selectDelay
        private readonly double IGNORE_SELECT_NORMAL_DELAY = 300;
        /// <summary>
        /// Debounce windows in milliseconds, compared with TotalMilliseconds in OnSelected;
        /// ToggleSoundOutput picks one of the three from the route it switches to.
        /// </summary>
        private readonly double IGNORE_SELECT_BT_DELAY = 2000;
        private readonly double IGNORE_SELECT_MULTIROOM_DELAY = 1000;
        /// <summary>
        /// Updated only when ToggleSoundOutput really switches; starting at Now with selectDelay 0
        /// means the first press is never ignored.
        /// </summary>
        private DateTime lastSelectTime = DateTime.Now;
        private double selectDelay = 0;

        /// <summary>
        /// An index's SoundOutputData.
        /// An index is key of the dictionary.
        /// </summary>
        private class SoundOutputData
        {
            /// <summary>
            /// UI element built from soundOutputData below; Elements[i] holds the same object as
            /// soundOutputData[i].element.
            /// </summary>
            public Element element;
            public SoundOutputElement.SoundOutputElementData soundOutputData = new SoundOutputElement.SoundOutputElementData();
        }

        /// <summary>
        /// To manage data of an index.
        /// </summary>
        Dictionary<int, SoundOutputData> soundOutputData = new Dictionary<int, SoundOutputData>();

        /// <summary>
        /// Index of the previous speaker, set by OnSelected
        /// </summary>
        int previousIndex = 0;

        /// <summary>
        /// Index of the current speaker by generateSpekaerList
        /// </summary>
        int currentIndex = 0;
        /// <summary>
        /// Index chosen by the latest select press and not yet applied; while it is set,
        /// UpdataAllInformation skips UpdateItem unless forceUpdate is passed.
        /// </summary>
        int toSelectIndexByTimer = TO_SELECT_TIMER_NONE;

        /// <summary>
        /// FocusFlag
        /// trun        : Element Focused
        /// false       : Element UnFocused
        /// </summary>
        bool flagFocus = false;

        /// <summary>
        /// The constructor for CompSettingSoundOutput.
        /// </summary>
        /// <param name="parent">Parent component.</param>
        /// <param name="instanceId">Instance ID.</param>
        public CompSettingSoundOutput(Component parent, string instanceId) : base(parent, CLASS_ID, instanceId)
        {
            // GenerateElements must run first, because UpdateCurrentElement indexes into the
            // Elements array it builds; the timer is created afterwards and calls back OnTimer
            // through the ITimer handler.
            GenerateElements();
            UpdateCurrentElement();
            timer = BPIFactory.GetInstance().GetLibrary().GetTimer(TIMER_DELAY);
            timer.SetHandler(this);
        }

        /// <summary>
        /// Called when componetent is is ran
        /// </summary>
        /// <param name="syncCount">Sync count.</param>
        public override void Run(int syncCount = 0)
        {
            // The first refresh runs under autoLock before the handlers are registered, so later
            // events rebuild a list that already exists.
            base.Run(syncCount);
            lock (autoLock)
            {
                UpdataAllInformation();
            }
            RegisterUpdateHandler();
        }

        /// <summary>
        /// Called when componetent is is exited
        /// </summary>
        public override void OnExit()
        {
            base.OnExit();
            // Removes every handler that RegisterUpdateHandler added.
            UnregisterUpdateHandler();
        }

        /// <summary>
        /// Called when tv menu is reopened
        /// Menu Language
        /// </summary>
        public override void UpdateByOnShow()
        {
            FSLogger.Debug("UpdateByOnShow");
            base.UpdateByOnShow();
            // Rebuilds the list each time the menu is shown again; UpdateAllElements itself skips
            // the work in standby.
            UpdateAllElements();
        }

        /// <summary>
        /// Called when componetent Destroyed
        /// </summary>
        ~CompSettingSoundOutput()
        {
        }

        public override bool WantToMaintainLastFocus()
        {
            // Returns true only when the caller is one of the two listed apps and it passed no
            // app-control data (null, empty or "{}"); every other case returns false.
            string callerAppId = Singleton<Vdb>.GetInstance().Data(Vdb.StringKey.CallerAppId);
            FSLogger.Debug("CallerAppId: " + callerAppId);

            //If entered by Quick Panel or Other App, Maintain Last Focus
            if (callerAppId != "org.tizen.btaudiolist" && callerAppId != "org.tizen.NetworkSpeaker")
                return false;

            //Because the shell AppControlData contains a value, 
            //in the isDataEmptyStr there's "{}" in determining whether there's no value.
            string appControlData = Singleton<Vdb>.GetInstance().Data(Vdb.StringKey.AppControlData);
            FSLogger.Debug("AppControlData: " + appControlData);

            // if Data is empty, Default Focus Position, otherwise Maintain Last Focus
            if (appControlData == null || appControlData == "" || appControlData == "{}")
                return true;

            //if Data is exist, It goes to the BT_LIST layer. To prevent it, unconditionally enter the Speaker Menu
            return false;
        }

        public override string VoiceSelectCommandSid()
        {
            return "COM_BDP_SID_SOUND_MODE_TEXT";
        }

        /// <summary>
        /// Element is focused
        /// </summary>
        /// <param name="element">Element</param>
        public override void OnFocused(Element element)
        {
            base.OnFocused(element);
            // flagFocus chooses the synchronous refresh path in UpdateAllElements and the
            // info-only refresh in OnSpeakerChanged.
            flagFocus = true;
        }

        /// <summary>
        /// Element is unfocused
        /// </summary>
        /// <param name="element">Element</param>
        public override void OnUnfocused(Element element)
        {
            base.OnUnfocused(element);
            flagFocus = false;
        }

        /// <summary>
        /// RegisterUpdateHandler
        /// </summary>
        private void RegisterUpdateHandler()
        {
            // Five config keys, the audio speaker event and the multiroom manager are watched;
            // UnregisterUpdateHandler must mirror this set exactly, or callbacks keep arriving
            // after exit.
            FSConfigAdapter.GetInstance().RegisterConfigIntChanged(FSConfigAdapter.IntKey.SoundBtAudioConnectionState, this);
            FSConfigAdapter.GetInstance().RegisterConfigIntChanged(FSConfigAdapter.IntKey.NetWorkSpeakerAvailable, this);
            FSConfigAdapter.GetInstance().RegisterConfigIntChanged(FSConfigAdapter.IntKey.MultiRoomNumberOfSpeaker, this);
            FSConfigAdapter.GetInstance().RegisterConfigStrChanged(FSConfigAdapter.StrKey.BluetoothDeviceInformationString, this);
            FSConfigAdapter.GetInstance().RegisterConfigStrChanged(FSConfigAdapter.StrKey.ReceiverDevice, this);
            Audio.speakerChanged += OnSpeakerChanged;
            Singleton<MbrManager>.GetInstance().RegisterEventHandler(this);
        }

        /// <summary>
        /// UnregisterUpdateHandler
        /// </summary>
        private void UnregisterUpdateHandler()
        {
            FSConfigAdapter.GetInstance().UnregisterConfigIntChanged(FSConfigAdapter.IntKey.SoundBtAudioConnectionState, this);
            FSConfigAdapter.GetInstance().UnregisterConfigIntChanged(FSConfigAdapter.IntKey.MultiRoomNumberOfSpeaker, this);
            FSConfigAdapter.GetInstance().UnregisterConfigIntChanged(FSConfigAdapter.IntKey.NetWorkSpeakerAvailable, this);
            FSConfigAdapter.GetInstance().UnregisterConfigStrChanged(FSConfigAdapter.StrKey.BluetoothDeviceInformationString, this);
            FSConfigAdapter.GetInstance().UnregisterConfigStrChanged(FSConfigAdapter.StrKey.ReceiverDevice, this);
            Audio.speakerChanged -= OnSpeakerChanged;
            Singleton<MbrManager>.GetInstance().UnregisterEventHandler(this);
        }

        /// <summary>
        /// 멀티룸에서 받은 정보 상태 변화에 대한 처리
        /// </summary>
        public void OnMbrStateChanged(MbrStateChangedEventArgs eventArgs)
        {
            FSLogger.Debug($"[{InstanceID}] {eventArgs.EventType}); {eventArgs.Source} {eventArgs.OldSource}");
            // Only OPTICAL_ADD and MODIFY trigger a rebuild; other multiroom events are just
            // logged.
            if (eventArgs.EventType == MbrStateEvent.OPTICAL_ADD ||
                eventArgs.EventType == MbrStateEvent.MODIFY)
            {
                UpdateAllElements();
            }
        }

        /// <summary>
        /// 스피커 변경될 때 동작 (Via HDMI CEC responses)
        /// </summary>
        private void OnSpeakerChanged(object sender, SpeakerSelectionChangeEvent e)
        {
            SoundTvOutputRoute changedSpeaker = e.Route;
            FSLogger.Debug($"OnSpeakerChanged flagFocus: {flagFocus}, changedSpeaker: {changedSpeaker}");

            // While focused, only the state of the existing list is refreshed, with no
            // regeneration; when unfocused, UpdateAllElements rebuilds the whole list and also
            // honours standby.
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

        /// <summary>
        /// The current Elemet is updated.
        /// </summary>
        private bool UpdateCurrentElement()
        {
            try
            {
                // Every entry is checked and the last match wins; a multiroom entry counts only if
                // its multiRoomSelected flag is set, because all multiroom entries share one
                // route. Example: entries TV speaker(0), BT(1), speaker A(2, not selected),
                // speaker B(3, selected) with route MultiroomLink give currentIndex 3. If nothing
                // matches, currentIndex keeps its value, which GenerateElements resets to 0. Any
                // exception, for example indexing an empty Elements, is logged and returns false.
                SoundOutputElement.SoundOutput currentSoundOutput = SoundOutput();
                FSLogger.Debug($"currentSoundOutput: {currentSoundOutput}, count: {soundOutputData.Count}");

                // Keys run from 0 to Count-1 because each generator adds under the current Count,
                // so indexing by i is valid.
                for (int i = 0; i < soundOutputData.Count; i++)
                {
                    if (currentSoundOutput != soundOutputData[i].soundOutputData.soundOutputType)
                    {
                        FSLogger.Debug($"index:{i},  soundOutputType: {soundOutputData[i].soundOutputData.soundOutputType}");
                    }
                    else
                    {
                        if (currentSoundOutput == SoundOutputElement.SoundOutput.MultiroomLink)
                        {
                            FSLogger.Debug($"index:{i},  multiRoomSelected: {soundOutputData[i].soundOutputData.multiRoomSelected}");
                            if (soundOutputData[i].soundOutputData.multiRoomSelected)
                            {                                
                                currentIndex = i;
                            }
                        }
                        else
                        {
                            currentIndex = i;
                        }
                    }
                }
                FSLogger.Debug($"currentIndex: {currentIndex}");
                CurrentElement = Elements[currentIndex];
            }
            catch (Exception e)
            {
                FSLogger.Error("UpdateCurrentElement failed: " + e.Message);
                return false;
            }
            return true;
        }

        /// <summary>
        /// int Config value is changed
        /// </summary>
        /// <param name="key"></param>
        /// <param name="changedValue"></param>
        public void OnChange(FSConfigAdapter.IntKey key, int changedValue)
        {
            FSLogger.Debug("OnCommonConfigChanged key : " + key.ToString() + " /changedValue: " + changedValue.ToString());

            // Any change to any registered int key rebuilds the whole list; the value is only
            // logged.
            UpdateAllElements();
        }

        /// <summary>
        /// String Config value is changed
        /// </summary>
        /// <param name="key"></param>
        /// <param name="changedValue"></param>
        public void OnChange(FSConfigAdapter.StrKey key, string changedValue)
        {
            FSLogger.Debug("OnCommonConfigChanged key : " + key.ToString() + " /changedValue: " + changedValue.ToString());

            // Any change to the receiver or Bluetooth info strings rebuilds the list, since both
            // are parsed in GenerateElements.
            UpdateAllElements();
        }

        /// <summary>
        /// Elements is updated(Called by event except for Focus, KeyAction event.)
        /// an operation state is standby, ignore update elements.
        /// </summary>
        private void UpdateAllElements()
        {
            FSLogger.Debug("UpdateAllElements");
            // IsStandByMode comes from the base class; in standby the whole rebuild is skipped.
            if (IsStandByMode())
            {
                FSLogger.Debug("Skip update stand by powerstate");
                return;
            }
            lock (autoLock)
            {
                // C# lock is reentrant, so the nested lock inside GenerateElements does not block
                // this thread.
                if (flagFocus)
                {
                    UpdateAllElementsSync();
                }
                else  //Focus가 없는 경우 Async로 처리함
                {
                    // Runs only until its first await, which releases the lock taken here;
                    // GenerateElements then locks on its own on a worker thread.
                    UpdateAllElementsAsync();
                }
            }           
        }

        private void UpdateAllElementsSync()
        {
            GenerateElements();
            UpdataAllInformation();
        }

        private async void UpdateAllElementsAsync()
        {
            // The lists are built off the calling thread, and the information refresh takes
            // autoLock again afterwards so it sees a finished list.
            await Task.Run(() => GenerateElements());

            lock (autoLock)
            {
                UpdataAllInformation();
            }
        }

        /// <summary>
        /// forceUpdate is passed by ToggleSoundOutput after a rejected multiroom selection, so the
        /// item is redrawn even though toSelectIndexByTimer is still set.
        /// </summary>
        private void UpdataAllInformation(bool forceUpdate = false)
        {
            using (new CheckTime("UpdataAllInformation"))
            {
                UpdateElements();
                UpdateCurrentElement();
                FSLogger.Debug($"toSelectIndexByTimer: {toSelectIndexByTimer}, forceUpdate: {forceUpdate}");
                // UpdateItem is skipped while a selection is pending, so a background refresh
                // leaves alone the highlight the user is cycling.
                if (toSelectIndexByTimer == TO_SELECT_TIMER_NONE || forceUpdate)
                {
                    UpdateItem();
                }
            }            
        }

        /// <summary>
        /// Factory used to create the component with a parent and instance id.
        /// </summary>
        public static Component Alloc(Component parent, string instanceId)
        {
            return new CompSettingSoundOutput(parent, instanceId);
        }

        /// <summary>
        /// Selecutation the element 
        /// </summary>
        /// <param name="element">Element</param>
        public override void OnSelected(Element element)
        {         
            TimeSpan durationSelect = DateTime.Now.Subtract(lastSelectTime);
            FSLogger.Error($"selectDelay: {selectDelay}, durationSelect: {durationSelect.TotalMilliseconds}");

            // Presses that come sooner than selectDelay after the last real switch are dropped;
            // for example, 1500 ms after switching to a Bluetooth headset (2000 ms window) the
            // press is ignored.
            if (durationSelect.TotalMilliseconds < selectDelay)
            {
                FSLogger.Debug("Ignore OnSelected by select dealy");
                return;
            }

            lock (autoLock)
            {
                base.OnSelected(element);

                // previousIndex is captured only on the first press of a burst. With 4 entries and
                // currentIndex 1, three quick presses move through 2, 3 and 0, previousIndex stays
                // 1, and 0 waits for the timer.
                if (toSelectIndexByTimer == TO_SELECT_TIMER_NONE)
                {
                    previousIndex = currentIndex;
                }
                // Wraps back to the first entry after the last one.
                currentIndex = ((currentIndex + 1) % soundOutputData.Count);
                toSelectIndexByTimer = currentIndex;
                CurrentElement = Elements[currentIndex];
                FSLogger.Error($"previousIndex: {previousIndex}, toSelectIndexByTimer: {currentIndex}, Count: {soundOutputData.Count}");
                UpdateAll();
                // Stopping and restarting the timer means only the last press of a burst is
                // applied once the presses stop.
                timer.Stop(true);
                timer.Start();
            }
        }

        /// <summary>
        /// An Accelerator timer is expired
        /// After an Accelerator timer is expired and use it's stored value
        /// </summary>
        public bool OnTimer()
        {
            lock (autoLock)
            {
                // The pending index is cleared whether or not the switch succeeded; the KPI select
                // is sent only when ToggleSoundOutput reports a real change.
                if (ToggleSoundOutput())
                {
                    KPIManager.SendSelect(this);
                }
                toSelectIndexByTimer = TO_SELECT_TIMER_NONE;
            }
            return false;
        }

        /// <summary>
        /// AcceleratorInfo
        /// 동일값 선택전까지 Accelerator 컴포넌트 재생성 금지
        /// </summary>
        /// <returns></returns>
        public override string AcceleratorInfo()
        {
            // Built from the current route, for example "SO_TvSpeaker", so it changes only when
            // the active output type changes.
            return "SO_" + SoundOutput().ToString();
        }

        /// <summary>
        /// Generate data and elements.
        /// </summary>
        private void GenerateElements()
        {
            lock (autoLock) //UI Thread 대응해서 SoundMode 파라미터 보호
            {
                // currentIndex goes back to 0 because the old index may not exist in the new list.
                currentIndex = 0;
                soundOutputData.Clear();
                // The call order fixes the index order: TV speaker, receiver, Bluetooth, multiroom
                // speakers, external speaker.
                GenerateTvSpeakerData();
                GenerateReceiverData();
                GenerateBtDeviceData();
                GenerateMultiRoomData();
                GenerateExternalSpeakerData();

                // Elements is rebuilt in key order, so Elements[i] and soundOutputData[i] always
                // describe the same output.
                Elements = new Element[soundOutputData.Count];
                for (int i = 0; i < soundOutputData.Count; i++)
                {                    
                    Elements[i] = soundOutputData[i].element;
                }
            }
        }

        /// <summary>
        /// TvSpeaker
        /// 월제품에서는 minidict, w enablesoundoutput에서 미지원으로 생성금지
        /// </summary>
        private void GenerateTvSpeakerData()
        {
            // On Wall products no TV speaker entry is made, so the first index goes to the next
            // available output.
            if (FSSystemProperty.IsTheWall)
            {
                FSLogger.Debug("Wall product do not support TV Speaker");
                return;
            }

            SoundOutputData data = new SoundOutputData();
            data.soundOutputData.soundOutputType = SoundOutputElement.SoundOutput.TvSpeaker;
            data.element = new SoundOutputElement(this, data.soundOutputData);
            soundOutputData.Add(soundOutputData.Count, data);
        }

        /// <summary>
        /// Receiver
        /// </summary>
        private void GenerateReceiverData()
        {
            FSConfigAdapter.GetInstance().GetConfigStr(FSConfigAdapter.StrKey.ReceiverDevice, out string receviernformation);

            FSLogger.Debug($"recevierInfomation: {receviernformation}");
            // The config string is split on newlines with empty lines removed; the first line is
            // parsed as the connection type.
            string[] deviceInformation = receviernformation.Split(new Char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);

            FSLogger.Debug("deviceInformation's Length: " + deviceInformation.Length.ToString());
            if (deviceInformation.Length == 0)
            {
                return;
            }
            // Connection type 1 adds no receiver entry.
            if (int.Parse(deviceInformation[0]) == 1)
            {
                FSLogger.Debug("Connection Type is 1, Do not Add Receiver");
                return;
            }

            SoundOutputData data = new SoundOutputData();
            data.soundOutputData.soundOutputType = SoundOutputElement.SoundOutput.Receiver;

            // Example: "2\nAVR\nX100" splits into 3 fields, giving device name AVR and model X100.
            // With 4 fields, the field at 2 is skipped; any other count falls back to the name
            // "Receiver" and leaves the model unset.
            switch (deviceInformation.Length)
            {
                case 3: //0:Type, 1:DeviceName, 2:modelName
                    data.soundOutputData.deviceName = deviceInformation[1];
                    data.soundOutputData.modelName = deviceInformation[2];
                    break;
                case 4: //0:Type, 1:DeviceName, 2:UUID, 3:modelName
                    data.soundOutputData.deviceName = deviceInformation[1];
                    data.soundOutputData.modelName = deviceInformation[3];
                    break;
                default: //Something fail
                    FSLogger.Error("Wrong length!!!");
                    data.soundOutputData.deviceName = "Receiver";
                    break;
            }
            FSLogger.Debug("deviceName: " + data.soundOutputData.deviceName);
            FSLogger.Debug("modelName: " + data.soundOutputData.modelName);
            data.element = new SoundOutputElement(this, data.soundOutputData);
            soundOutputData.Add(soundOutputData.Count, data);
        }

        /// <summary>
        /// BT Audio Device
        /// </summary>
        private void GenerateBtDeviceData()
        {
            FSConfigAdapter.GetInstance().GetConfigStr(FSConfigAdapter.StrKey.BluetoothDeviceInformationString, out string btAudioInformation);

            string[] deviceInformation = btAudioInformation.Split(new Char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);

            FSLogger.Debug("deviceInformation's Length: " + deviceInformation.Length.ToString());
            // At least two lines are needed, the type plus at least one more; otherwise no
            // Bluetooth entry is added.
            if (deviceInformation.Length <= 1)
            {
                return;
            }

            SoundOutputData data = new SoundOutputData();
            // Type 2 becomes a Bluetooth headset and any other type becomes SoundShare, which
            // changes both the route and the debounce window later.
            if (Int32.Parse(deviceInformation[0]) == 2)
            {
                data.soundOutputData.soundOutputType = SoundOutputElement.SoundOutput.BluetoothHeadSet;
            }
            else
            {
                data.soundOutputData.soundOutputType = SoundOutputElement.SoundOutput.SoundShare;
            }
            FSLogger.Debug("deviceInformation[0]: " + deviceInformation[0] + " /type: " +data.soundOutputData.soundOutputType.ToString());

            // Same field layout as the receiver string: name at 1, model at the last index when
            // there are 3 or 4 fields.
            switch (deviceInformation.Length)
            {
                case 3:
                    data.soundOutputData.deviceName = deviceInformation[1];
                    data.soundOutputData.modelName = deviceInformation[2];
                    break;
                case 4:
                    data.soundOutputData.deviceName = deviceInformation[1];
                    data.soundOutputData.modelName = deviceInformation[3];
                    break;
                default:
                    FSLogger.Error("Wrong length!!!");
                    data.soundOutputData.deviceName = "BT Audio Devices";
                    break;
            }
            data.element = new SoundOutputElement(this, data.soundOutputData);
            soundOutputData.Add(soundOutputData.Count, data);
        }

        /// <summary>
        /// Multiroom list
        /// </summary>
        private void GenerateMultiRoomData()
        {
            // One entry is added per network speaker, and only when network speakers are enabled
            // and the API reports at least one.
            if (!AcmApi.FlagEnableNetworkSpeaker())
            {
                FSLogger.Debug("NetworkSpeaker Disable");
                return;
            }

            AcmApi.NetSpkListInfo[] speakers;
            int count;
            speakers = AcmApi.GetNetSpkListInfo(out count);
            FSLogger.Debug("Network Count: " + count.ToString());
            if (count < 1)
            {
                return;
            }

            // The loop walks the returned array, not count.
            foreach (AcmApi.NetSpkListInfo speaker in speakers)
            {
                SoundOutputData data = new SoundOutputData();
                data.soundOutputData.soundOutputType = SoundOutputElement.SoundOutput.MultiroomLink;
                data.soundOutputData.deviceName = speaker.m_strListName;
                data.soundOutputData.modelName = speaker.m_strSpeakerType;
                // Only m_nSelected equal to 2 marks the speaker as selected; UpdateCurrentElement
                // uses this to tell multiroom entries apart.
                data.soundOutputData.multiRoomSelected = speaker.m_nSelected == 2;
                data.soundOutputData.multiRoomId = speaker.m_nID;

                FSLogger.Debug("deviceName: " + data.soundOutputData.deviceName);
                FSLogger.Debug("modelName: " + data.soundOutputData.modelName);
                FSLogger.Debug("multiRoomSelected: " + speaker.m_nSelected);
                FSLogger.Debug("multiRoomId: " + data.soundOutputData.multiRoomId);

                data.element = new SoundOutputElement(this, data.soundOutputData);
                soundOutputData.Add(soundOutputData.Count, data);
            }
        }

        /// <summary>
        /// ExternalSpeaker
        /// </summary>
        private void GenerateExternalSpeakerData()
        {
            // A single external speaker entry with empty name and model.
            if(!ExternalSpeakerAvailable())
            {
                FSLogger.Debug("ExternalSpeaker does not available");
                return;
            }

            SoundOutputData data = new SoundOutputData();
            data.soundOutputData.soundOutputType = SoundOutputElement.SoundOutput.ExternalSpeaker;
            data.soundOutputData.deviceName = "";
            data.soundOutputData.modelName = "";
            data.element = new SoundOutputElement(this, data.soundOutputData);
            soundOutputData.Add(soundOutputData.Count, data);
        }

        private bool ExternalSpeakerAvailable()
        {
            // Returns true if either config read fails, and false only when MrtHpLine is 2 and
            // SPDIF is not supported.
            if (!FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.MrtHpLine, out int mrtHpLine))
            {
                FSLogger.Error("Fail to get Systeminfo of MrtHpLine");
                /* Available returned if CallSettingInfo fail. */
                return true;
            }
            if (!FSConfigAdapter.GetInstance().GetConfigBool(FSConfigAdapter.BoolKey.SpdifSupport, out bool spdifSupport))
            {
                FSLogger.Error("Fail to get Systeminfo of SpdifSupport");
                /* Available returned if CallSettingInfo fail. */
                return true;
            }
            FSLogger.Debug($"MrtHpLine: {mrtHpLine}, SpdifSupport: {spdifSupport}");
            if ((2 == mrtHpLine) && (false == spdifSupport))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Get the current output
        /// </summary>
        /// <returns></returns>
        private SoundOutputElement.SoundOutput SoundOutput()
        {
            /* Read the Stored Info. */
            SoundTvOutputRoute speakerSelection = SoundTvOutputRoute.SoundTvOutputExternalSpeaker;
            // The route is read into a variable that starts as ExternalSpeaker.
            Audio.SoundManagerGetSpeakerSelection(ref speakerSelection);
            FSLogger.Debug("speakerSelection: " + speakerSelection.ToString());

            // HTS OUT is as same as ARC OUT
            if (speakerSelection == SoundTvOutputRoute.SoundTvOutputReceiver)
            {
                // A receiver route is reported as ExternalSpeaker before the cast.
                speakerSelection = SoundTvOutputRoute.SoundTvOutputExternalSpeaker;
            }

            // The cast relies on SoundOutputElement.SoundOutput and SoundTvOutputRoute having
            // matching numeric values; ToggleSoundOutput casts back the same way.
            SoundOutputElement.SoundOutput speaker = (SoundOutputElement.SoundOutput)speakerSelection;
            FSLogger.Debug("soundOutput: " + speaker.ToString());

            return speaker;
        }

        /// <summary>
        /// Toggle current output
        /// </summary>
        /// <returns></returns>
        private bool ToggleSoundOutput()
        {
            try
            {
                /* Read the Stored Info. */
                SoundOutputElement.SoundOutput currentSoundOutput = SoundOutput();
                FSLogger.Debug($"currentSoundOutput: {currentSoundOutput}");

                FSLogger.Error($"currentIndex: {currentIndex}, previousIndex: {previousIndex}, toSelectIndexByTimer: {toSelectIndexByTimer}");
                // The pending entry's type is cast back to a route; the index comes from
                // OnSelected, which is still set when OnTimer calls this.
                SoundTvOutputRoute speakerSelection = (SoundTvOutputRoute)soundOutputData[toSelectIndexByTimer].soundOutputData.soundOutputType;
                FSLogger.Error($"soundOutput: {soundOutputData[toSelectIndexByTimer].soundOutputData.soundOutputType}, speakerSelection: {speakerSelection}");

                // Nothing happens only when both the route and the index equal those before the
                // burst. Moving between two multiroom entries (same route, different index) or
                // cycling back to a different entry still switches.
                if (((int)currentSoundOutput == (int)speakerSelection) && (toSelectIndexByTimer == previousIndex))
                {
                    FSLogger.Debug("same speaker do not toggle");
                    return false;
                }

                // The debounce window starts before the switch is attempted, so even a rejected
                // multiroom attempt blocks presses for 1000 ms.
                lastSelectTime = DateTime.Now;
                switch (speakerSelection)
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
                FSLogger.Debug($"lastSelectTime: {lastSelectTime}, selectDelay: {selectDelay}");

                if (speakerSelection == SoundTvOutputRoute.SoundTvOutputReceiver)
                {
                    // For the receiver, HDMI-CEC is asked to turn the receiver on before the route
                    // is set.
                    HdmiCec.CecSetReceiverOn();
                    Audio.SoundManagerSetSpeakerSelection(speakerSelection);
                }
                else if (speakerSelection == SoundTvOutputRoute.SoundTvOutputMultiroomLink)
                {
                    // On refusal the highlight returns to the entry that was active before the
                    // burst, and the forced refresh redraws it even though the pending index has
                    // not yet been cleared.
                    if(!SelectMultiRoomSpeaker(previousIndex))
                    {
                        currentIndex = previousIndex;
                        UpdataAllInformation(true);
                        return false;
                    }
                }
                else
                {
                    // When leaving a receiver, CEC is told to turn it off before the route
                    // changes.
                    if (currentSoundOutput == SoundOutputElement.SoundOutput.Receiver)
                    {
                        // Prompt for arc off process of receiver device
                        HdmiCec.CecSetReceiverOff();
                    }

                    Audio.SoundManagerSetSpeakerSelection(speakerSelection);

                    // Choosing the TV speaker also clears the master mute.
                    if (speakerSelection == SoundTvOutputRoute.SoundTvOutputSpeaker)
                    {
                        FSLogger.Debug("SoundManagerSetMasterMute as false");
                        Audio.SoundManagerSetMasterMute(false);
                    }
                }

                return true;
            }
            catch (Exception e)
            {
                // Any exception is logged and reported as no change, so OnTimer sends no KPI.
                FSLogger.Error(e);
                return false;
            }
        }

        private bool SelectMultiRoomSpeaker(int previousIndex)
        {
            // If the speaker being left is the linked multiroom speaker, the link must be
            // cancellable, or the selection is refused.
            if(soundOutputData[previousIndex].soundOutputData.multiRoomSelected)
            {
                if (!AcmApi.CanCancelMultiroomLink())
                {
                    FSLogger.Debug("Can not cancle multiroom link ignore select key");
                    return false;
                }
            }

            // The selected flags are moved locally first, so UpdateCurrentElement finds the new
            // entry before the list is regenerated.
            soundOutputData[previousIndex].soundOutputData.multiRoomSelected = false;
            soundOutputData[currentIndex].soundOutputData.multiRoomSelected = true;
            int connectionType = AcmApi.GetSpksConnectionTypeByID(soundOutputData[currentIndex].soundOutputData.multiRoomId);
            FSLogger.Debug($"GetSpksConnectionTypeByID: {connectionType}");
            // Push-direct speakers only open the popup here; nothing is written until the user
            // accepts it.
            if(connectionType == CONNECTION_SUPPORT_PUSH_DIRECT)
            {
                ShowPushDirectPopup(soundOutputData[currentIndex].soundOutputData.multiRoomId);
                return true;
            }

            SoundOutputElement.SoundOutput speaker = SoundOutput();
            if (speaker == SoundOutputElement.SoundOutput.Receiver)
            {
                // Prompt for arc off process of receiver device
                HdmiCec.CecSetReceiverOff();
            }
            // Example: speaker id 7 is written as 1007 to SelectHostSpeaker.
            FSConfigAdapter.GetInstance().SetConfigInt(FSConfigAdapter.IntKey.SelectHostSpeaker, soundOutputData[currentIndex].soundOutputData.multiRoomId + MULTI_ROOM_EXCEPT_LOADING_MAGIC_NUMBER);

            return true;
        }

        private void ShowPushDirectPopup(int id)
        {
            // The id must be stored before the popup opens, because the button callback takes no
            // arguments.
            directPopupId = id;
            FSLogger.Debug($"ShowPushDirectPopup directPopupId: {directPopupId}");

            string sidYesButton = ResourceSoundOutput.Text(ResourceSoundOutput.TextType.AutoSetting);
            string sidNoButton = ResourceSoundOutput.Text(ResourceSoundOutput.TextType.Cancel);

            // The first button runs OnAutoSettingButtonSelected; the cancel button has no
            // callback, so cancelling changes nothing.
            List<MessageBox.Button> buttons = new List<MessageBox.Button>()
            {
                new MessageBox.Button(sidYesButton, OnAutoSettingButtonSelected),
                new MessageBox.Button(sidNoButton, null),
            };

            string sidTitle = ResourceSoundOutput.Text(ResourceSoundOutput.TextType.SetupGuide);
            string sidDesc = ResourceSoundOutput.Text(ResourceSoundOutput.TextType.PushDirectMessage);

            var messageBox = new MessageBox(sidTitle, sidDesc, buttons, 0, DimType.Dim);
            messageBox.Show();
        }

        private void OnAutoSettingButtonSelected()
        {
            FSLogger.Debug($"OnAutoSettingButtonSelected directPopupId: {directPopupId}");

            SoundOutputElement.SoundOutput currentSoundOutput = SoundOutput();
            FSLogger.Debug($"currentSoundOutput: {currentSoundOutput}");

            // If the current route is the receiver, it is turned off over CEC before the speaker
            // is selected, as in the other switch paths.
            if (currentSoundOutput == SoundOutputElement.SoundOutput.Receiver)
            {
                HdmiCec.CecSetReceiverOff();
            }
            // Example: id 7 is written as 7 + 10000 + 1000 = 11007.
            FSConfigAdapter.GetInstance().SetConfigInt(FSConfigAdapter.IntKey.SelectHostSpeaker, directPopupId + MULTI_ROOM_PUSH_DIRECT_MAGIC_NUMBER + MULTI_ROOM_EXCEPT_LOADING_MAGIC_NUMBER);
        }
    }
}
