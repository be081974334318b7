/*
 * Shows the current sound mode as a settings item and, on each selection, switches the device to
 * the next available mode. The list of modes comes either from the external sound bar bridge or
 * from the Avoc service, depending on whether an external speaker is in use, and each mode is
 * turned into an element through two lookup tables filled once in the constructor. GenerateData
 * builds the mode list, GenerateElements snapshots it into Elements and finds the active entry,
 * and ToggleSoundMode advances through that snapshot; all three share autoLock. Speaker, source,
 * picture-mode and config changes are subscribed in Run and dropped in OnExit, while Avoc
 * sound-mode changes are followed only while the item is unfocused; each of these events requests
 * a rebuild through UpdateAllElements.
 */
#define TRACE

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Tizen.TV.Connectivity.ExternalSpeaker;
using Tizen.TV.Multimedia;
using Tizen.TV.System.Avoc;
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Common.Wrapper.Config;
using Tizen.Tv.App.FirstScreen.Components.Constant;
using Tizen.Tv.App.FirstScreen.Manager.Source;
using Tizen.Tv.App.FirstScreen.Presentation;

namespace Tizen.Tv.App.FirstScreen.Components.Setting
{
    public sealed class CompSettingSoundMode : CompSettingAcceleratorBase, IConfigStrListener, IConfigIntListener
    {
        public static readonly string CLASS_ID = "s/setting.layer.soundmode";

        /// <summary>
        /// The integer values are cast straight to the Avoc and sound bar mode types when reading,
        /// listing and setting modes, so changing a value changes which device mode is requested or
        /// recognised.
        /// </summary>
        private enum ESoundMode
        {
            Standard = 1,
            Music = 2,
            Movie = 3,
            ClearVoice = 4,
            Optimize = 16,
            Amplify = 5,
            Senior = 14,
            Game = 13,

            SoundBarStandard = 100,
            SoundBarMusic = 101,
            SoundBarSpeech = 102,
            SoundBarSport = 103,
            SoundBarMovie = 104,
            SoundBarNight = 105,
            SoundBarSurround = 106,
            SoundBarSmart = 107,
            SoundBarGame = 108,
        };

        /// <summary>
        /// Splits the modes into the two groups that GenerateSoundNormalElements and
        /// GenerateSoundBarElements filter on.
        /// </summary>
        private enum ESoundType
        {
            Normal = 0,
            SoundBar
        };

        /// <summary>
        /// One entry of the displayed list: the device mode and the element created for it by
        /// ElementBySoundMode.
        /// </summary>
        private struct SoundModeData
        {
            public ESoundMode soundMode;
            public Presentation.Element element;
        }

        /// <summary>
        /// Records whether OnAvocSoundModeChanged is subscribed, so OnFocused and OnUnfocused add
        /// or remove the handler at most once instead of stacking subscriptions.
        /// </summary>
        private bool flagAvocRegister = false;

        /// <summary>
        /// Filled once by InitializeSoundTypeData; the normal mode list is built by enumerating the
        /// entries marked Normal here.
        /// </summary>
        private Dictionary<ESoundMode, ESoundType> soundTypeData = new Dictionary<ESoundMode, ESoundType>();
        private Dictionary<ESoundMode, ResourceSoundMode.EUIType> soundUiData = new Dictionary<ESoundMode, ResourceSoundMode.EUIType>();

        /// <summary>
        /// Rebuilt by GenerateData, possibly on a worker thread, with keys 0, 1, 2 and so on in
        /// list order; GenerateElements reads entries by those keys.
        /// </summary>
        private Dictionary<int, SoundModeData> soundModeData = new Dictionary<int, SoundModeData>();
        /// <summary>
        /// Snapshot that Elements was built from. ToggleSoundMode indexes into this rather than
        /// soundModeData, so currentIndex always refers to the list the user is looking at even
        /// after a background refresh.
        /// </summary>
        private Dictionary<int, SoundModeData> copySoundModeData = new Dictionary<int, SoundModeData>();

        /// <summary>
        /// Position of the active mode in Elements and copySoundModeData; set by GenerateElements
        /// and advanced by ToggleSoundMode.
        /// </summary>
        private int currentIndex = 0;

        /// <summary>
        /// Held so UnregisterUpdateHandler can pass the same delegate instance that was registered.
        /// </summary>
        private SourceManager.CurrentSourceEvent delegateCurrentSourceEvent = null;

        public CompSettingSoundMode(Component parent, string instanceId) : base(parent, CLASS_ID, instanceId)
        {
            using (var checkTime = new CheckTime("CompSettingSoundMode Constructor"))
            {
                // Both lookup tables must be filled before GenerateData, which filters
                // soundTypeData and creates elements through soundUiData; GenerateElements then
                // needs the list GenerateData produced.
                InitializeSoundTypeData();
                InitializeSoundUiData();
                GenerateData();
                GenerateElements();
            }
        }

        public override void UpdateByOnShow()
        {
            Logger.Debug();
            base.UpdateByOnShow();
            UpdateAllElements();
        }

        ~CompSettingSoundMode()
        {
            Logger.Debug("Destructor");
        }

        public static Component Alloc(Component parent, string instanceId)
        {
            return new CompSettingSoundMode(parent, instanceId);
        }

        /// <summary>
        /// Each Run adds event handlers with +=, so it must be matched by OnExit; a second Run
        /// without OnExit would deliver every event twice.
        /// </summary>
        public override void Run(int syncCount = 0)
        {
            base.Run(syncCount);
            RegisterUpdateHandler();
            lock (autoLock)
            {
                UpdateElements();
            }
        }

        public override void OnExit()
        {
            base.OnExit();
            Logger.Debug();
            UnregisterUpdateHandler();
            Avocd.SoundModeChanged -= OnAvocSoundModeChanged;
        }

        /// <summary>
        /// Returns true only when the caller is "org.tizen.menu" and the app-control data is a JSON
        /// object whose "type" is "equalizer", e.g. {"type":"equalizer"}; any other caller, empty
        /// data or other type gives false.
        /// </summary>
        public override bool WantToMaintainLastFocus()
        {
            var callerAppId = Util.Singleton<Common.Vdb>.GetInstance().Data(CompSettingConstantManager.VCONFKEY_CALLER_APPID);
            Logger.Debug($"CallerAppId: {callerAppId}");
            if (callerAppId != "org.tizen.menu")
                return false;

            var appControlData = Util.Singleton<Common.Vdb>.GetInstance().Data(CompSettingConstantManager.VCONFKEY_APP_CONTROL_DATA);
            Logger.Debug($"AppControlData: {appControlData}");
            if (appControlData == null || appControlData == "")
                return false;

            var data = JsonConvert.DeserializeObject<Dictionary<string, string>>(appControlData);
            if (data.ContainsKey("type") && data["type"] == "equalizer")
                return true;

            return false;
        }

        public override string VoiceSelectCommandSid()
        {
            return "SID_SOUND_MODE";
        }

        /// <summary>
        /// While focused, external sound-mode changes are ignored; OnSelected changes the mode
        /// itself and refreshes the item directly.
        /// </summary>
        public override void OnFocused(Presentation.Element element)
        {
            base.OnFocused(element);
            if (flagAvocRegister)
            {
                Avocd.SoundModeChanged -= OnAvocSoundModeChanged;
                flagAvocRegister = false;
            }
        }

        /// <summary>
        /// Once focus leaves, sound-mode changes made elsewhere trigger a full rebuild again.
        /// </summary>
        public override void OnUnfocused(Presentation.Element element)
        {
            base.OnUnfocused(element);
            if (!flagAvocRegister)
            {
                Avocd.SoundModeChanged += OnAvocSoundModeChanged;
                flagAvocRegister = true;
            }
        }

        /// <summary>
        /// Runs under autoLock so the toggle and the element refresh cannot interleave with
        /// GenerateElements from a background refresh.
        /// </summary>
        public override void OnSelected(Presentation.Element element)
        {
            lock (autoLock)
            {
                base.OnSelected(element);

                var currentSoundMode = CurrentSoundMode();
                var flagCurSoundModeGame = (currentSoundMode == ESoundMode.Game);

                // When ShowDisableInfomation returns true, the selection ends here and the mode is
                // left unchanged.
                if (SoundModeCommon.ShowDisableInfomation(flagCurSoundModeGame))
                    return;

                ToggleSoundMode();

                // update frontend
                CurrentElement = Elements[currentIndex];
                // Menu items are refreshed so each recomputes its enabled state for the newly
                // selected mode.
                if (CurrentElement?.Menu != null)
                {
                    foreach (MenuItem item in CurrentElement.Menu)
                    {
                        (item as SoundModeMenuItem)?.UpdateEnable();
                    }
                }
                UpdateItem();
                KPIManager.SendSelect(this);
            }
        }

        /// <summary>
        /// An enum value with no name in ESoundMode formats as its number, so an undefined device
        /// mode 50 gives "SM_50".
        /// </summary>
        public override string AcceleratorInfo()
        {
            return "SM_" + CurrentSoundMode(); // ex) SM_Standard, SM_Game, SM_SoundBarGame, SM_SoundBarStandard, SM_SoundBarSurround, SM_SoundBarSpeech...
        }

        /// <summary>
        /// Every handler registered here ends in UpdateAllElements. The Avoc sound-mode event is
        /// not included; it follows focus instead.
        /// </summary>
        private void RegisterUpdateHandler()
        {
            Audio.speakerChanged += OnSpeakerChanged;
            Avocd.PictureModeChanged += OnAvocPictureModeChanged;
            delegateCurrentSourceEvent = new SourceManager.CurrentSourceEvent(OnCurrentSourceChanged);
            SourceManager.GetInstance().RegisterEventHandler(delegateCurrentSourceEvent);
            ConfigAdapter.GetInstance().RegisterConfigIntChanged(ConfigAdapter.EIntKey.EqualizerSet, this);
            ConfigAdapter.GetInstance().RegisterConfigIntChanged(ConfigAdapter.EIntKey.AvocSoundModeMusic, this);
            ConfigAdapter.GetInstance().RegisterConfigIntChanged(ConfigAdapter.EIntKey.ExtSpkHandShaking, this);
            ConfigAdapter.GetInstance().RegisterConfigStrChanged(ConfigAdapter.EStrKey.EarcCurSoundMode, this);
            ConfigAdapter.GetInstance().RegisterConfigStrChanged(ConfigAdapter.EStrKey.EarcCurSoundOutMode, this);
        }

        /// <summary>
        /// Mirrors RegisterUpdateHandler key for key; the source handler is removed using the
        /// delegate stored there.
        /// </summary>
        private void UnregisterUpdateHandler()
        {
            Audio.speakerChanged -= OnSpeakerChanged;
            Avocd.PictureModeChanged -= OnAvocPictureModeChanged;
            SourceManager.GetInstance().UnregisterEventHandler(delegateCurrentSourceEvent);
            delegateCurrentSourceEvent = null;
            ConfigAdapter.GetInstance().UnregisterConfigIntChanged(ConfigAdapter.EIntKey.EqualizerSet, this);
            ConfigAdapter.GetInstance().UnregisterConfigIntChanged(ConfigAdapter.EIntKey.AvocSoundModeMusic, this);
            ConfigAdapter.GetInstance().UnregisterConfigIntChanged(ConfigAdapter.EIntKey.ExtSpkHandShaking, this);
            ConfigAdapter.GetInstance().UnregisterConfigStrChanged(ConfigAdapter.EStrKey.EarcCurSoundMode, this);
            ConfigAdapter.GetInstance().UnregisterConfigStrChanged(ConfigAdapter.EStrKey.EarcCurSoundOutMode, this);
        }

        private void OnSpeakerChanged(object sender, SpeakerSelectionChangeEvent e)
        {
            Logger.Debug();
            UpdateAllElements();
        }

        /// <summary>
        /// The key and value are only logged; any registered int key leads to the same full
        /// rebuild.
        /// </summary>
        public void OnChange(ConfigAdapter.EIntKey key, int changedValue)
        {
            Logger.Debug($"OnCommonConfigChanged key : {key.ToString()} /changedValue: {changedValue.ToString()}");
            UpdateAllElements();
        }

        /// <summary>
        /// Same as the int overload: any registered string key leads to a full rebuild.
        /// </summary>
        public void OnChange(ConfigAdapter.EStrKey key, string changedValue)
        {
            Logger.Debug($"OnCommonConfigChanged key : {key.ToString()} /changedValue: {changedValue.ToString()}");
            UpdateAllElements();
        }

        private void OnCurrentSourceChanged(object sender, CurrentSourceEventArgs e)
        {
            Logger.Debug($"OnCurrentSourceChanged sourceID: {e?.sourceID}");
            UpdateAllElements();
        }

        private void OnAvocSoundModeChanged(object sender, AvocSoundModeChangedEventArgs e)
        {
            Logger.Debug();
            UpdateAllElements();
        }

        private void OnAvocPictureModeChanged(object sender, AvocPictureModeChangedEventArgs e)
        {
            Logger.Debug();
            UpdateAllElements();
        }

        /// <summary>
        /// Skips all refreshes while the device is in standby power state, so no device queries are
        /// made then.
        /// </summary>
        private void UpdateAllElements()
        {
            Logger.Debug();
            if (IsStandByMode())
            {
                Logger.Debug("Skip update stand by powerstate");
                return;
            }

            // The async method runs synchronously only until its first await, so this lock covers
            // just starting the background work; GenerateData takes the lock again itself.
            lock (autoLock)
            {
                UpdateAllElementsAsync();
            }
        }

        /// <summary>
        /// GenerateData, which queries the device, runs on a thread-pool thread; Elements is
        /// rebuilt only after it finishes. Overlapping refreshes each clear and refill
        /// soundModeData under the lock, and GenerateElements copies whatever list is complete when
        /// it runs.
        /// </summary>
        private async void UpdateAllElementsAsync()
        {
            await Task.Run(() =>
            {
                GenerateData();
            });

            lock (autoLock)
            {
                GenerateElements();
                UpdateElements();
                UpdateItem();
            }
        }

        /// <summary>
        /// Dictionary.Add throws on a repeated key, so this must run only once per instance, as it
        /// does from the constructor.
        /// </summary>
        private void InitializeSoundTypeData()
        {
            soundTypeData.Add(ESoundMode.Standard, ESoundType.Normal); // Standard
            soundTypeData.Add(ESoundMode.Music, ESoundType.Normal); // Music
            soundTypeData.Add(ESoundMode.Movie, ESoundType.Normal); // Movie
            soundTypeData.Add(ESoundMode.ClearVoice, ESoundType.Normal); // ClearVoice
            soundTypeData.Add(ESoundMode.Optimize, ESoundType.Normal); // Optimize
            soundTypeData.Add(ESoundMode.Amplify, ESoundType.Normal); // Amplify
            soundTypeData.Add(ESoundMode.Senior, ESoundType.Normal); // Senior
            soundTypeData.Add(ESoundMode.Game, ESoundType.Normal); // Game
            soundTypeData.Add(ESoundMode.SoundBarStandard, ESoundType.SoundBar); // SoundBarStandard   STANDARD
            soundTypeData.Add(ESoundMode.SoundBarMusic, ESoundType.SoundBar); // SoundBarMusic       MUSIC
            soundTypeData.Add(ESoundMode.SoundBarSpeech, ESoundType.SoundBar); // SoundBarSpeech     SPEECH
            soundTypeData.Add(ESoundMode.SoundBarSport, ESoundType.SoundBar); // SoundBarSport       SPORT
            soundTypeData.Add(ESoundMode.SoundBarMovie, ESoundType.SoundBar); // SoundBarMovie       MOVIE
            soundTypeData.Add(ESoundMode.SoundBarNight, ESoundType.SoundBar); // SoundBarNight       NIGHT
            soundTypeData.Add(ESoundMode.SoundBarSurround, ESoundType.SoundBar); // SoundBarSurround SURROUND
            soundTypeData.Add(ESoundMode.SoundBarSmart, ESoundType.SoundBar); // SoundBarSmart       SMART
            soundTypeData.Add(ESoundMode.SoundBarGame, ESoundType.SoundBar); // SoundBarGame         GAME
        }

        /// <summary>
        /// A mode missing from this table still gets an element, but with the sound bar standard UI
        /// type chosen by ElementBySoundMode.
        /// </summary>
        private void InitializeSoundUiData()
        {
            soundUiData.Add(ESoundMode.Standard, ResourceSoundMode.EUIType.Standard); // Standard
            soundUiData.Add(ESoundMode.Music, ResourceSoundMode.EUIType.Music); // Music
            soundUiData.Add(ESoundMode.Movie, ResourceSoundMode.EUIType.Movie); // Movie
            soundUiData.Add(ESoundMode.ClearVoice, ResourceSoundMode.EUIType.ClearVoice); // ClearVoice
            soundUiData.Add(ESoundMode.Optimize, ResourceSoundMode.EUIType.Optimize); // Optimize
            soundUiData.Add(ESoundMode.Amplify, ResourceSoundMode.EUIType.Amplify); // Amplify
            soundUiData.Add(ESoundMode.Senior, ResourceSoundMode.EUIType.Senior); // Senior
            soundUiData.Add(ESoundMode.Game, ResourceSoundMode.EUIType.Game); // Game
            soundUiData.Add(ESoundMode.SoundBarStandard, ResourceSoundMode.EUIType.SoundbarStandard); // SoundBarStandard   STANDARD
            soundUiData.Add(ESoundMode.SoundBarMusic, ResourceSoundMode.EUIType.SoundbarMusic); // SoundBarMusic       MUSIC
            soundUiData.Add(ESoundMode.SoundBarSpeech, ResourceSoundMode.EUIType.SoundbarSpeech); // SoundBarSpeech     SPEECH
            soundUiData.Add(ESoundMode.SoundBarSport, ResourceSoundMode.EUIType.SoundbarSport); // SoundBarSport       SPORT
            soundUiData.Add(ESoundMode.SoundBarMovie, ResourceSoundMode.EUIType.SoundbarMovie); // SoundBarMovie       MOVIE
            soundUiData.Add(ESoundMode.SoundBarNight, ResourceSoundMode.EUIType.SoundbarNight); // SoundBarNight       NIGHT
            soundUiData.Add(ESoundMode.SoundBarSurround, ResourceSoundMode.EUIType.SoundbarSurround); // SoundBarSurround SURROUND
            soundUiData.Add(ESoundMode.SoundBarSmart, ResourceSoundMode.EUIType.SoundbarSmart); // SoundBarSmart       SMART
            soundUiData.Add(ESoundMode.SoundBarGame, ResourceSoundMode.EUIType.SoundbarGame); // SoundBarGame         GAME
        }

        /// <summary>
        /// Recomputes settingEnable first, so every element created below is built with the current
        /// enabled state.
        /// </summary>
        private void GenerateData()
        {
            Logger.Debug("GenerateData entered");

            lock (autoLock)
            {
                UpdateEnableStatus();
                soundModeData.Clear();

                int count = 0;
                // The source is decided by FlagSoundBarMode at this moment; the return value is
                // the number of entries added, which matches soundModeData.Count.
                if (FlagSoundBarMode())
                {
                    // sound bar
                    count = GenerateSoundBarElements();
                }
                else
                {
                    // normal
                    count = GenerateSoundNormalElements();
                }

                // Force to add default data
                if (soundModeData.Count == 0)
                {
                    // When no mode is available the list still gets Standard at key 0, because
                    // count is 0 when nothing was added; this keeps Elements non-empty and the
                    // modulo in ToggleSoundMode from dividing by zero.
                    var data = new SoundModeData();
                    data.soundMode = ESoundMode.Standard;
                    data.element = ElementBySoundMode(ESoundMode.Standard);
                    soundModeData.Add(count++, data);
                }
            }
        }

        /// <summary>
        /// The loop reads copySoundModeData[idx] for idx from 0 to Count - 1, which relies on
        /// GenerateData using consecutive keys from 0.
        /// </summary>
        private void GenerateElements()
        {
            lock (autoLock)
            {
                Logger.Debug($"GenerateElements soundModeData count: {soundModeData?.Count}");
                copySoundModeData.Clear();
                copySoundModeData = new Dictionary<int, SoundModeData>(soundModeData);

                // Asks the device again for the active mode; if the same mode appears twice in the
                // list, the later index wins.
                var soundMode = CurrentSoundMode();
                currentIndex = 0;
                Elements = new Presentation.Element[copySoundModeData.Count];
                for (int idx = 0; idx < copySoundModeData.Count; idx++)
                {
                    Elements[idx] = copySoundModeData[idx].element;
                    // If the device reports a mode that is not in the list, currentIndex stays at
                    // the 0 set above, and the first element is shown.
                    if (soundMode == copySoundModeData[idx].soundMode)
                    {
                        currentIndex = idx;
                    }
                }

                Logger.Debug($"currentIndex: {currentIndex}");
                // Elements always has at least one entry after GenerateData, so index 0 is valid
                // even when no mode matched.
                CurrentElement = Elements[currentIndex];
            }
        }

        /// <summary>
        /// True only when the output route is not the TV speaker and the external speaker handshake
        /// value is non-zero; with a handshake value of 0 the result is false on any route. Each
        /// caller queries this afresh.
        /// </summary>
        private bool FlagSoundBarMode()
        {
            ConfigAdapter.GetInstance().GetConfigInt(ConfigAdapter.EIntKey.ExtSpkHandShaking, out var extSpeakerHandshaking);

            Logger.Debug("extSpeakerHandshaking: " + extSpeakerHandshaking);
            var speakerSelection = (SoundTvOutputRoute)7;
            Audio.SoundManagerGetSpeakerSelection(ref speakerSelection);

            Logger.Debug("speakerSelection: " + speakerSelection.ToString());
            if (speakerSelection != SoundTvOutputRoute.SoundTvOutputSpeaker && extSpeakerHandshaking != 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Keeps the device's order and drops values that are not sound bar modes; e.g. a reported
        /// 3 casts to Movie, which is a Normal mode, so it is skipped.
        /// </summary>
        private int GenerateSoundBarElements()
        {
            var modeArray = SSCBridgeAPI.GetModeList();
            var soundModeList = modeArray.ToList();
            var count = 0;

            var soundModes = soundTypeData.Where(p => p.Value == ESoundType.SoundBar).Select(p => p.Key);
            foreach (var mode in soundModeList)
            {
                var soundMode = (ESoundMode)mode;
                Logger.Debug($"mode: {mode}, ESoundMode: {soundMode}");
                if (!soundModes.Contains(soundMode))
                {
                    Logger.Debug($"soundModeList do not contain {soundMode}");
                    continue;
                }

                var data = new SoundModeData();
                data.soundMode = soundMode;
                data.element = ElementBySoundMode(soundMode);
                soundModeData.Add(count++, data);
            }

            return count;
        }

        /// <summary>
        /// Asks Avoc about each Normal mode in turn and keeps only those for which the check
        /// returns 1; the deadlock check wraps the whole loop.
        /// </summary>
        private int GenerateSoundNormalElements()
        {
            var count = 0;

            var soundModes = soundTypeData.Where(p => p.Value == ESoundType.Normal).Select(p => p.Key);
            using (new CheckDeadlock("AvocCheckSoundModeByMode"))
            {
                foreach (var mode in soundModes)
                {
                    if ((int)Avocd.AvocCheckSoundModeByMode((LibavocEnum.AvocAudioSoundModee)mode) == 1)
                    {
                        var data = new SoundModeData();
                        data.soundMode = mode;
                        data.element = ElementBySoundMode(mode);
                        soundModeData.Add(count++, data);
                    }
                    else
                    {
                        Logger.Debug("soundMode disalbe: " + mode.ToString());
                    }
                }
            }

            return count;
        }

        /// <summary>
        /// Creates a new element on each call, so every rebuild replaces all element objects; the
        /// current settingEnable is captured at creation.
        /// </summary>
        private Presentation.Element ElementBySoundMode(ESoundMode soundMode)
        {
            if (soundUiData.ContainsKey(soundMode))
            {
                return new SoundModeElement(this, soundUiData[soundMode], settingEnable);
            }

            Logger.Debug("Wrong Sound Mode: " + soundMode.ToString());
            return new SoundModeElement(this, ResourceSoundMode.EUIType.SoundbarStandard, settingEnable);
        }

        /// <summary>
        /// Falls back to Standard when the Avoc read fails or any exception is thrown. On the sound
        /// bar path the raw value is cast without validation, so it may be a number with no
        /// ESoundMode name.
        /// </summary>
        private ESoundMode CurrentSoundMode()
        {
            var soundMode = ESoundMode.Standard;
            try
            {
                if (FlagSoundBarMode())
                {
                    var currentMode = SSCBridgeAPI.GetMode();
                    soundMode = (ESoundMode)currentMode;
                    Logger.Debug($"currentMode: {currentMode} /soundMode: {soundMode}");
                }
                else
                {
                    using (new CheckDeadlock("AvocGetSoundMode"))
                    {
                        // Overwritten by the out parameter; Standard is returned anyway if the
                        // call reports an error.
                        var aSoundMode = (LibavocEnum.AvocAudioSoundModee)ESoundMode.Standard; // default
                        if (Avocd.AvocGetSoundMode(out aSoundMode, LibavocEnum.AvocSaveTypee.AVOC_SAVE_TYPE_CURRENT) != (int)LibavocEnum.AvocErrore.AVOC_ERROR_NONE)
                        {
                            Logger.Error("AvocGetSoundMode is failed");
                            return soundMode;
                        }
                        soundMode = (ESoundMode)aSoundMode;
                        Logger.Debug($"currentMode: {aSoundMode} /soundMode: {soundMode}");
                    }
                }
            }
            catch (Exception e)
            {
                Logger.Exception(e);
            }

            return soundMode;
        }

        private void ToggleSoundMode()
        {
            // Advances to the next mode and wraps to index 0 after the last one. With four modes,
            // index 3 moves to (3 + 1) % 4 = 0. The modes are those Elements was built from, not a
            // list a refresh has rebuilt since; GenerateData always leaves at least one entry, so
            // the count is never zero here.
            currentIndex = (currentIndex + 1) % copySoundModeData.Count;
            Logger.Debug("Set soundMode: " + copySoundModeData[currentIndex].soundMode.ToString());
            // Failures are only logged and currentIndex is not rolled back, so OnSelected still
            // moves the display to the new index.
            try
            {
                if (FlagSoundBarMode())
                {
                    // A non-zero result from SetMode counts as failure.
                    if (SSCBridgeAPI.SetMode((SoundmodeType)copySoundModeData[currentIndex].soundMode) != 0)
                    {
                        Logger.Debug("SSCBridgeAPI.SetMode is failed");
                    }
                }
                else
                {
                    using (new CheckDeadlock("AvocSetSoundMode"))
                    {
                        if (Avocd.AvocSetSoundMode((LibavocEnum.AvocAudioSoundModee)copySoundModeData[currentIndex].soundMode, LibavocEnum.AvocSaveTypee.AVOC_SAVE_TYPE_CURRENT) != (int)LibavocEnum.AvocErrore.AVOC_ERROR_NONE)
                        {
                            Logger.Error("AvocSetSoundMode is failed");
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Logger.Exception(e);
            }
        }

        private void OnExtSpeakerHandshakingChanged(ConfigAdapter.EIntKey key, int changedValue)
        {
            Logger.Debug("key: " + key.ToString() + " /changedValue: " + changedValue.ToString());
            UpdateAllElements();
        }

        /// <summary>
        /// Returns true only when settingEnable actually changes. With flagByOnShow set it returns
        /// false without touching the state.
        /// </summary>
        public override bool UpdateEnableStatus(bool flagByOnShow = false)
        {
            if (flagByOnShow)
            {
                Logger.Debug("Will be update by current compoent OnShow Event");
                return false;
            }

            bool flagEnable = true;
            var currentSoundMode = CurrentSoundMode();
            // Game mode disables the item regardless of the menu checks below.
            if (currentSoundMode == ESoundMode.Game)
            {
                flagEnable = false;
            }

            if (flagEnable)
            {
                // The menu checks apply only when both queries succeed; then the item is enabled
                // if either menu is enabled, e.g. sound mode off and external sound mode on gives
                // true. If either query fails, flagEnable stays true.
                if (CompSettingEnableChecker.GetInstance().FlagMenuEnable(CompSettingEnableChecker.SOUND_MODE_MENU_ID, out var flagSoundMode) &&
                    CompSettingEnableChecker.GetInstance().FlagMenuEnable(CompSettingEnableChecker.EXTERNAL_SOUND_MODE_MENU_ID, out var flagExternalSoundMode))
                {
                    flagEnable = flagSoundMode || flagExternalSoundMode;
                }
            }

            Logger.Debug($"flagEnable: {flagEnable}");

            if (settingEnable == flagEnable)
            {
                Logger.Debug("Do nothing same enable status");
                return false;
            }

            settingEnable = flagEnable;
            return true;
        }
    }

} // Tizen.Tv.App.FirstScreen.Components.Setting
