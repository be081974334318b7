/*
 * Drives the digital-output audio-format setting tile. It asks the Avoc service which of three
 * formats it accepts, builds one element per accepted format under contiguous indices, and marks
 * the element that matches the format the service reports. Selecting the tile moves to the next
 * index, writes that format to the service, may reapply the preferred audio track in some
 * countries, and may show a Dolby Digital Plus notice. Run registers source, speaker and
 * enable-change handlers and OnExit removes them. Source and speaker events rebuild the list,
 * while enable events only change the enable state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.Core.Manager;
using Tizen.TV.Multimedia;
using Tizen.TV.Broadcast.TVService;
using Tizen.TV.Broadcast.TVService.API.Interface;
using Tizen.TV.System.Avoc;
using LibavocEnum = Tizen.TV.System.Avoc.LibavocEnum;
using Tizen.TV.System.Config;
using Types = Tizen.TV.Broadcast.TVService.Types;

namespace Tizen.Tv.App.CoBA.Components.Setting
{
    /// <summary>
    /// ComponentID: s/setting.layer.audioformat
    /// </summary>
    public sealed partial class CompSettingAudioFormat : CompSettingAcceleratorBase, IEnableListener
    {
        /// <summary>
        /// These values are cast directly to and from LibavocEnum.AvocAudioFormate, so each number
        /// must equal the service's value for that format.
        /// </summary>
        enum AudioFormatMode
        {
            Pcm = 3,
            DolbyDigital = 2,
            DolbyDigitalPlus = 5,
        }

        /// <summary>
        /// The digital output audio format the picture and sound service holds now; the tile's modes carry the service's values.
        /// </summary>
        private AudioFormatMode CurrentAudioFormat()
        {
            Avocd.AvocGetAudioFormat(out LibavocEnum.AvocAudioFormate value);
            return (AudioFormatMode)value;
        }

        private const int INVALID_INDEX = -1;
        /// <summary>
        /// Serves both as a key into audioFormatData and as an index into Elements, because both
        /// are built with the same 0..n-1 numbering.
        /// </summary>
        private int currentIndex = 0;
        private SourceManager.CurrentSourceEvent delegateCurrentSourceEvent = null;

        /// <summary>
        /// A fixed map from each format to its UI type. GenerateElements probes the formats by
        /// iterating this map, so it must be filled before the first GenerateElements call.
        /// </summary>
        private Dictionary<AudioFormatMode, ResourceAudioFormat.UIType> audioFormatUiTypeData = new Dictionary<AudioFormatMode, ResourceAudioFormat.UIType>();
        /// <summary>
        /// Keys run 0..n-1 without gaps because the index only advances when a format is accepted.
        /// For example, if DolbyDigital is rejected the map becomes {0: Pcm, 1: DolbyDigitalPlus}.
        /// </summary>
        private Dictionary<int, AudioFormatMode> audioFormatData = new Dictionary<int, AudioFormatMode>();
        /// <summary>
        /// Stays null until IsSupportSetAuido is first read, and then caches the country check for
        /// the life of this instance.
        /// </summary>
        private bool? isSupportSetAudio = null;

        public static readonly string CLASS_ID = "s/setting.layer.audioformat";

        public CompSettingAudioFormat(Component parent, string instanceId)
            : base(parent, CLASS_ID, instanceId)
        {
            // The order matters: the UI map feeds GenerateElements, and SetCurrentElement needs
            // the Elements array that GenerateElements builds.
            InitializeAudioFormatUiData();
            GenerateElements();
            SetCurrentElement();
        }

        public override void Run(int syncCount = 0)
        {
            base.Run(syncCount);
            // Handlers are attached only here and detached in OnExit, so constructing the
            // component alone registers nothing.
            RegisterUpdateHandler();
        }

        private void InitializeAudioFormatUiData()
        {
            audioFormatUiTypeData.Add(AudioFormatMode.Pcm, ResourceAudioFormat.UIType.Pcm);
            audioFormatUiTypeData.Add(AudioFormatMode.DolbyDigital, ResourceAudioFormat.UIType.DolbyDigital);
            audioFormatUiTypeData.Add(AudioFormatMode.DolbyDigitalPlus, ResourceAudioFormat.UIType.DolbyDigitalPlus);
        }

        private void SetCurrentElement()
        {
            try
            {
                // If the reported format is not in the list, the exception below is caught and
                // logged. CurrentElement keeps its old value and currentIndex stays at
                // INVALID_INDEX, so the next toggle computes (-1 + 1) % Count = 0 and picks the
                // first format.
                currentIndex = GetCurrentAudioFormatIndex();
                FSLogger.Debug($"currentIndex: { currentIndex }, Elements.Length: { Elements.Length }");
                if (currentIndex == INVALID_INDEX)
                {
                    throw new Exception("currentIndex is invalid");
                }

                CurrentElement = Elements[currentIndex];
            }
            catch (Exception ex)
            {
                FSLogger.Exception(ex);
            }
        }

        private int GetCurrentAudioFormatIndex()
        {
            AudioFormatMode currentMode = CurrentAudioFormat();
            // Each pair is lifted to a nullable pair, so FirstOrDefault gives null when the mode
            // is missing from the list, and INVALID_INDEX is then returned.
            var findData = audioFormatData.Where(p => p.Value == currentMode).Select(p => (KeyValuePair<int, AudioFormatMode>?)p).FirstOrDefault();
            if (findData == null)
            {
                FSLogger.Debug("findData == null");
                return INVALID_INDEX;
            }

            FSLogger.Debug($"index: { findData.Value.Key }");
            return findData.Value.Key;
        }

        public override void UpdateByOnShow()
        {
            FSLogger.Debug("UpdateByOnShow");
            base.UpdateByOnShow();
            // The list is rebuilt on every show because the set of formats the service accepts can
            // change while the tile is hidden.
            GenerateElements();
            SetCurrentElement();
            UpdateEnable();
        }

        private void GenerateElements()
        {
            currentIndex = 0;
            audioFormatData.Clear();

            int index = 0;
            // The probe calls run inside a CheckDeadlock scope that is disposed after the loop
            // ends.
            using (var audio = new CheckDeadlock("AvocCheckAudioFormat"))
            {
                foreach (KeyValuePair<AudioFormatMode, ResourceAudioFormat.UIType> item in audioFormatUiTypeData)
                {
                    // A format is kept only when the service answers AVOC_ERROR_NONE; any other
                    // code drops it from the list.
                    LibavocEnum.AvocErrore retCheck = Avocd.AvocCheckAudioFormat((LibavocEnum.AvocAudioFormate)item.Key);
                    if (retCheck != LibavocEnum.AvocErrore.AVOC_ERROR_NONE)
                    {
                        FSLogger.Debug($"audioFormatMode disalbe: { item.Key }");
                        continue;
                    }

                    audioFormatData.Add(index++, item.Key);
                }
            }

            // Falls back to a single Pcm entry, so Elements is never empty and the modulo in
            // ToggleAudioFormatMode never divides by zero.
            if (audioFormatData.Count < 1)
            {
                FSLogger.Debug("Add default element");
                audioFormatData.Add(0, AudioFormatMode.Pcm);
            }

            Elements = new Element[audioFormatData.Count];
            for (int i = 0; i < audioFormatData.Count; i++)
            {
                FSLogger.Debug($"Index: { i }, Mode: { audioFormatData[i] }, UIType: { audioFormatUiTypeData[audioFormatData[i]] }");
                // Each new element takes its dim state from the component's current settingEnable
                // value.
                Elements[i] = new AudioFormatElement(this, audioFormatUiTypeData[audioFormatData[i]], this.settingEnable);
            }
        }

        ~CompSettingAudioFormat()
        {
        }

        public override void OnExit()
        {
            base.OnExit();
            UnregisterUpdateHandler();
        }

        public static Component Alloc(Component parent, string instanceId)
        {
            return new CompSettingAudioFormat(parent, instanceId);
        }

        public override string VoiceSelectCommandSid()
        {
            return "TV_SID_SOUND_DIGITAL_OUTPUT_AUDIO_FORMAT";
        }

        public override void OnSelected(Element element)
        {
            base.OnSelected(element);

            // When the disabled message is shown, the method returns before the format changes and
            // before any KPI event is sent.
            if (AudioFormatCommon.ShowDisableInfomation())
                return;

            ToggleAudioFormatMode();
            // Re-reads the format from the service after setting it, so the marked element follows
            // what the service reports even if the set call failed.
            SetCurrentElement();
            UpdateItem();

            KPIManager.SendSelect(this);
        }

        private void ShowConfirmMessage()
        {
            try
            {
                // The notice applies only after a switch to Dolby Digital Plus.
                if (audioFormatData[currentIndex] != AudioFormatMode.DolbyDigitalPlus)
                {
                    return;
                }

                int supportAtmos = 0;
                // A config value of 1 means Atmos is supported, and in that case the notice is
                // skipped.
                FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.SupportAtmos, out supportAtmos);
                FSLogger.Debug($"supportAtmos : { supportAtmos }, if atomos is supported, do not show confirm message");
                if (supportAtmos == 1)
                {
                    return;
                }

                List<MessageBox.Button> buttons = new List<MessageBox.Button>
                {
                    new MessageBox.Button(ResourceAudioFormat.Text(ResourceAudioFormat.TextType.Ok))
                };

                string titleContent = ResourceAudioFormat.Text(ResourceAudioFormat.TextType.AudioFormat);
                string messageContent = ResourceAudioFormat.Text(ResourceAudioFormat.TextType.DolbyDigalPlusConfirm);
                MessageBox messageBox = new MessageBox(titleContent, messageContent, buttons, 0);
                messageBox.Show();
            }
            catch (Exception ex)
            {
                FSLogger.Exception(ex);
            }
        }

        public override string AcceleratorInfo()
        {
            // For example, a service value of 3 yields "AF_Pcm". A value outside the enum prints
            // as its number.
            return "AF_" + this.CurrentAudioFormat().ToString();
        }

        private void RegisterUpdateHandler()
        {
            // The delegate is kept in a field so the same instance can be passed to
            // UnregisterEventHandler later.
            delegateCurrentSourceEvent = new SourceManager.CurrentSourceEvent(OnCurrentSourceChanged);
            SourceManager.GetInstance().RegisterEventHandler(delegateCurrentSourceEvent);

            Audio.speakerChanged += OnSpeakerChanged;
            Singleton<CompSettingEnableChecker>.GetInstance().RegisterEnableChanged(CompSettingEnableChecker.AUDIO_FORMAT, this);
            // Syncs the enable state once at registration, because OnChange only reports later
            // changes.
            UpdateEnable();
        }

        private void UnregisterUpdateHandler()
        {
            SourceManager.GetInstance().UnregisterEventHandler(delegateCurrentSourceEvent);
            this.delegateCurrentSourceEvent = null;

            Audio.speakerChanged -= OnSpeakerChanged;
            Singleton<CompSettingEnableChecker>.GetInstance().UnregisterEnableChanged(CompSettingEnableChecker.AUDIO_FORMAT, this);
        }

        private void OnSpeakerChanged(object sender, SpeakerSelectionChangeEvent e)
        {
            FSLogger.Debug($"OnSpeakerChanged changedSpeaker: {e?.Route}");
            UpdateCurrentElement();
        }

        private void OnCurrentSourceChanged(object sender, CurrentSourceEventArgs e)
        {
            FSLogger.Debug("OnCurrentSourceChanged sourceID: " + e?.sourceID);
            UpdateCurrentElement();
        }

        private void UpdateCurrentElement()
        {
            GenerateElements();
            SetCurrentElement();
            UpdateAll();
        }

        private void ToggleAudioFormatMode()
        {
            FSLogger.Debug($"Previous Index: {currentIndex}, audioFormatData.Count(): {audioFormatData.Count()}");
            // Wraps around the end of the list; with three formats, index 2 becomes 0.
            currentIndex = (currentIndex + 1) % audioFormatData.Count();

            FSLogger.Debug($"Set Index: { currentIndex }, Set Mode: { audioFormatData[currentIndex] }");
            LibavocEnum.AvocErrore retSetAudioFormat;
            using (var audio = new CheckDeadlock("ToggleAudioFormatMode AvocSetAudioFormat"))
            {
                try
                {
                    retSetAudioFormat = Avocd.AvocSetAudioFormat((LibavocEnum.AvocAudioFormate)audioFormatData[currentIndex]);
                    // A failed set is only logged; SetCurrentAudio and the confirm notice still
                    // run afterward.
                    if (retSetAudioFormat != LibavocEnum.AvocErrore.AVOC_ERROR_NONE)
                    {
                        FSLogger.Error("AvocSetColorToneMode is failed");
                    }

                    SetCurrentAudio();
                    ShowConfirmMessage();
                }
                catch (Exception ex)
                {
                    FSLogger.Exception(ex);
                }
            }
        }

        bool IsSupportSetAuido
        {
            get
            {
                // The country setting is read and classified only once; later reads return the
                // cached result.
                if (isSupportSetAudio == null)
                {
                    int systemCountry = 0;
                    FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.CountrySetting, out systemCountry);
                    SystemInfoCountryE systemInfoCountry = (SystemInfoCountryE)systemCountry;
                    FSLogger.Debug($"KEY_COUNTRY_SETTING: { systemCountry } /systemInfoCountry: { systemInfoCountry }");

                    // Only these five countries enable reapplying the audio track; every other
                    // country value gives false.
                    switch (systemInfoCountry)
                    {
                        case SystemInfoCountryE.Japan:
                        case SystemInfoCountryE.Netherlands:
                        case SystemInfoCountryE.Austria:
                        case SystemInfoCountryE.Switzerland:
                        case SystemInfoCountryE.Germany:
                            isSupportSetAudio = true;
                            break;
                        default:
                            isSupportSetAudio = false;
                            break;
                    }
                }

                return (bool)isSupportSetAudio;
            }
        }

        private void SetCurrentAudio()
        {
            if (!IsSupportSetAuido)
            {
                FSLogger.Debug("IsSupportSetAuido is false do nothing");
                return;
            }

            try
            {
                // Reads the preferred audio index from the AV control for the current sound
                // profile. It then fetches that track's information for the current service and
                // selects the track again by the same index.
                Types.Profile currentProfile = CompSettingCommon.CurrentSoundProfie();
                IServiceDataAux serviceDataAux = TVServiceAPI.Instance().CreateServiceDataAux(currentProfile, 0);
                IAVControl avControl = TVServiceAPI.Instance().CreateAVControl(currentProfile, 0);

                uint preferredIndex = 0;
                Types.AudioInformation audioInformation = new Types.AudioInformation();

                avControl.GetPreferredAudio(ref preferredIndex, audioInformation);
                FSLogger.Debug($"GetPreferredAudio preferredIndex: {preferredIndex}");

                ulong currentServiceId = CompSettingCommon.CurrentServiceId(currentProfile);
                serviceDataAux.GetAudio(currentServiceId, preferredIndex, audioInformation);
                FSLogger.Debug($"GetAudio currentServiceId: { currentServiceId }, preferredIndex: { preferredIndex }");
                avControl.SetCurrentAudioByIndex((int)preferredIndex);
            }
            catch (Exception ex)
            {
                FSLogger.Exception(ex);
            }
        }

        public override void UpdateEnable()
        {
            // Refreshes the checker's state before reading its cached flag, so the cache reflects
            // the current conditions.
            Singleton<CompSettingEnableChecker>.GetInstance().UpdateMenuEnable(CompSettingEnableChecker.AUDIO_FORMAT);

            bool flagMenuEnable;
            Singleton<CompSettingEnableChecker>.GetInstance().FlagMenuEnableCache(CompSettingEnableChecker.AUDIO_FORMAT, out flagMenuEnable);
            SetEnableStatus(flagMenuEnable);
        }

        /// <summary>
        /// Called by the enable checker for the AUDIO_FORMAT key registered in
        /// RegisterUpdateHandler; the pushed value is applied without querying the checker again.
        /// </summary>
        public void OnChange(string key, bool changedValue)
        {
            FSLogger.Debug($"key: { key }, changedValue: { changedValue }");
            SetEnableStatus(changedValue);
        }
    }
}
