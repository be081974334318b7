/*
 * Shows the current sound mode as one settings accelerator and moves to the next available mode
 * each time it is selected. The available modes come from one of two sources. When
 * FlagSoundBarMode reports an external soundbar, they come from the soundbar's reported list.
 * Otherwise they are the normal modes that the audio service check accepts. GenerateData fills
 * soundModeData, and GenerateElements snapshots it into copySoundModeData and Elements, setting
 * currentIndex to the active mode. Run subscribes to speaker, picture, audio-scene, source and
 * config changes, and most of these rebuild the list through UpdateAllElements; OnExit
 * unsubscribes. The sound-mode-changed events are subscribed only while the accelerator is
 * unfocused.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using Newtonsoft.Json;

using Tizen.TV.Connectivity.ExternalSpeaker;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.Core.Manager;

using Tizen.TV.Multimedia;
using Tizen.TV.System.Avoc;
using LibavocEnum = Tizen.TV.System.Avoc.LibavocEnum;

namespace Tizen.Tv.App.CoBA.Components.Setting
{
    /// <summary>
    /// Implements the config, enable-checker and TV signal listener interfaces so the same instance
    /// can be passed to each registration in RegisterUpdateHandler and UnregisterUpdateHandler.
    /// </summary>
    public sealed class CompSettingSoundMode : CompSettingAcceleratorBase,
        IConfigStrListener, IConfigIntListener,
        IEnableListener, ITvsSignalListener
    {
        /// <summary>
        /// Passed to the base constructor as the class id of this component.
        /// </summary>
        public static readonly string CLASS_ID = "s/setting.layer.soundmode";

        /// <summary>
        /// The numeric values are cast directly to and from LibavocEnum.AvocAudioSoundModee and
        /// SoundmodeType in CurrentSoundMode, ToggleSoundMode and GenerateSoundNormalElements. Each
        /// number is therefore exactly what is sent and received, and the values must not be
        /// renumbered even where they are not sequential.
        /// </summary>
        private enum SoundMode
        {
            Standard = 1,
            Music = 2,
            Movie = 3,
            ClearVoice = 4,
            Optimize = 16,
            Amplify = 5,
            Game = 13,
            SoundbarStandard = 100,
            SoundbarMusic = 101,
            SoundbarSpeech = 102,
            SoundbarSport = 103,
            SoundbarMovie = 104,
            SoundbarNight = 105,
            SoundbarSurround = 106,
            SoundbarSmart = 107,
            SoundbarGame = 108,
            SoundbarAdaptive = 109,
        }

        /// <summary>
        /// Decides which source a mode belongs to: Normal modes are checked against the audio
        /// service, and Soundbar modes are matched against the soundbar's list.
        /// </summary>
        private enum SoundType
        {
            Normal,
            Soundbar,
        }

        /// <summary>
        /// Pairs a mode with the element built for it, so a list position gives both the value to
        /// set and the element to show.
        /// </summary>
        private struct SoundModeData
        {
            public SoundMode soundMode;
            public Element element;
        }

        /// <summary>
        /// Tracks whether OnAvocSoundModeChanged and OnExternalSoundModeChanged are subscribed, so
        /// that each += and -= in Register/UnregisterUpdateHandler and OnFocused/OnUnfocused
        /// happens at most once and no handler is attached twice.
        /// </summary>
        private bool flagRegisterSoundModeChanged = false;

        /// <summary>
        /// Filled once in the constructor and filtered by value in GenerateSoundBarElements and
        /// GenerateSoundNormalElements.
        /// </summary>
        private Dictionary<SoundMode, SoundType> soundTypeData =
            new Dictionary<SoundMode, SoundType>();
        /// <summary>
        /// Has the same keys as soundTypeData; ElementBySoundMode falls back to the
        /// SoundbarStandard UI type for any mode not found here.
        /// </summary>
        private Dictionary<SoundMode, ResourceSoundMode.UIType> soundUiData =
            new Dictionary<SoundMode, ResourceSoundMode.UIType>();

        /// <summary>
        /// Keys run from 0 to Count-1 with no gaps. GenerateElements and ToggleSoundMode (through
        /// the snapshot) index the dictionary by position and depend on this.
        /// </summary>
        private Dictionary<int, SoundModeData> soundModeData =
            new Dictionary<int, SoundModeData>();
        /// <summary>
        /// Snapshot taken when elements are built, so that rebuilding Elements is not affected by a
        /// later GenerateData clearing soundModeData, and ToggleSoundMode steps through the modes
        /// Elements holds.
        /// </summary>
        private Dictionary<int, SoundModeData> copySoundModeData =
            new Dictionary<int, SoundModeData>();

        /// <summary>
        /// Position of the active mode in both Elements and copySoundModeData. GenerateElements
        /// resets it and ToggleSoundMode advances it.
        /// </summary>
        private int currentIndex = 0;

        /// <summary>
        /// Kept so that UnregisterUpdateHandler passes the same delegate instance that was
        /// registered.
        /// </summary>
        private SourceManager.CurrentSourceEvent delegateCurrentSourceEvent = null;


        /// <summary>
        /// The order matters. Both lookup tables must be filled before GenerateData filters them,
        /// and GenerateElements reads the soundModeData that GenerateData has just built.
        /// </summary>
        public CompSettingSoundMode(Component parent, string instanceId)
            : base(parent, CLASS_ID, instanceId)
        {
            using (new CheckTime("CompSettingSoundMode Constructor"))
            {
                InitializeSoundTypeData();
                InitializeSoundUiData();

                GenerateData();
                GenerateElements();
            }
        }

        /// <summary>
        /// Rebuilds the mode list each time the accelerator is shown, because the speaker or the
        /// available modes may have changed while it was hidden.
        /// </summary>
        public override void UpdateByOnShow()
        {
            FSLogger.Debug("UpdateByOnShow");
            base.UpdateByOnShow();

            UpdateAllElements();
        }

        ~CompSettingSoundMode()
        {
            FSLogger.Debug("Destructor");
        }

        public static Component Alloc(Component parent, string instanceId)
        {
            return new CompSettingSoundMode(parent, instanceId);
        }

        /// <summary>
        /// Subscribes first so that later changes trigger rebuilds, then refreshes the elements
        /// under the shared lock.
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

        /// <summary>
        /// Mirrors Run by removing every subscription that RegisterUpdateHandler added.
        /// </summary>
        public override void OnExit()
        {
            base.OnExit();
            FSLogger.Debug("OnExit");

            UnregisterUpdateHandler();
        }

        /// <summary>
        /// Returns true only in two cases: the caller is org.tizen.ug-load, or the caller is
        /// org.tizen.menu and its app control JSON has "type" equal to "equalizer". For example,
        /// {"type":"equalizer"} gives true, while {"type":"other"}, an empty string or any other
        /// caller gives false.
        /// </summary>
        public override bool WantToMaintainLastFocus()
        {
            string callerAppId = Singleton<Vdb>.GetInstance().Data(
                Vdb.StringKey.CallerAppId);
            FSLogger.Debug("CallerAppId: " + callerAppId);

            if (callerAppId == "org.tizen.ug-load")
            {
                return true;
            }
            else if (callerAppId == "org.tizen.menu")
            {
                string appControlData = Singleton<Vdb>.GetInstance().Data(
                    Vdb.StringKey.AppControlData);
                FSLogger.Debug("AppControlData: " + appControlData);

                if (appControlData == null || appControlData == "")
                {
                    return false;
                }

                Dictionary<string, string> appControl = JsonConvert
                    .DeserializeObject<Dictionary<string, string>>(appControlData);

                if (appControl.ContainsKey("type"))
                {
                    if (appControl["type"] == "equalizer")
                    {
                        return true;
                    }
                }

                return false;
            }

            return false;
        }

        public override string VoiceSelectCommandSid()
        {
            return "SID_SOUND_MODE";
        }

        /// <summary>
        /// Refreshes the menu items of the focused element. It then drops the sound-mode-changed
        /// subscriptions for as long as focus stays here. While focused, OnSelected updates
        /// CurrentElement itself rather than relying on a rebuild triggered by the mode change it
        /// causes. OnUnfocused subscribes again.
        /// </summary>
        public override void OnFocused(Element element)
        {
            base.OnFocused(element);

            if (UpdateMenuEnable())
            {
                UpdateItem();
            }

            if (flagRegisterSoundModeChanged)
            {
                Avocd.SoundModeChanged -= OnAvocSoundModeChanged;
                SSCBridgeAPI.SoundmodeChanged -= OnExternalSoundModeChanged;

                flagRegisterSoundModeChanged = false;
            }
        }

        /// <summary>
        /// Restores the sound-mode-changed subscriptions removed by OnFocused, so that changes made
        /// elsewhere rebuild the list again.
        /// </summary>
        public override void OnUnfocused(Element element)
        {
            base.OnUnfocused(element);

            if (!flagRegisterSoundModeChanged)
            {
                Avocd.SoundModeChanged += OnAvocSoundModeChanged;
                SSCBridgeAPI.SoundmodeChanged += OnExternalSoundModeChanged;

                flagRegisterSoundModeChanged = true;
            }
        }

        /// <summary>
        /// Everything runs under autoLock, so a background rebuild cannot swap Elements or the
        /// snapshot between the toggle and the element lookup.
        /// </summary>
        public override void OnSelected(Element element)
        {
            lock (autoLock)
            {
                base.OnSelected(element);

                SoundMode selectedMode = CurrentSoundMode();
                // When ShowDisableInfomation returns true, given whether the current mode is Game,
                // the selection ends here: the mode is not changed and no KPI is sent.
                if (SoundModeCommon.ShowDisableInfomation(
                    selectedMode == SoundMode.Game))
                {
                    return;
                }

                ToggleSoundMode();

                // ToggleSoundMode has advanced currentIndex, and Elements shares positions with
                // copySoundModeData, so this selects the element for the mode just sent.
                CurrentElement = Elements[currentIndex];
                UpdateMenuEnable();
                UpdateItem();

                KPIManager.SendSelect(this);
            }
        }

        /// <summary>
        /// Returns true if at least one SoundModeMenuItem of the current element reports an enable
        /// change; the results are ORed, so every item is still updated. Returns false when there
        /// is no current element or menu.
        /// </summary>
        private bool UpdateMenuEnable()
        {
            bool flagUpdate = false;

            if (CurrentElement?.Menu != null)
            {
                foreach (MenuItem menu in CurrentElement.Menu)
                {
                    if (menu is SoundModeMenuItem soundModeMenu)
                    {
                        flagUpdate |= soundModeMenu.UpdateEnable();
                    }
                }
            }

            return flagUpdate;
        }

        /// <summary>
        /// Gives "SM_" plus the enum name, for example "SM_Music". A value returned by the audio
        /// service or soundbar that is not a named member prints as its number instead.
        /// </summary>
        public override string AcceleratorInfo()
        {
            return "SM_" + CurrentSoundMode().ToString();
        }

        /// <summary>
        /// Registers the listeners for everything that can change the mode list or the enable
        /// state. It ends with UpdateEnable so the enable state is current straight after
        /// registration.
        /// </summary>
        private void RegisterUpdateHandler()
        {
            FSLogger.Debug("RegisterUpdateHandler");

            Singleton<TVServiceManager>.GetInstance().RegisterTvsSignalHandler(this);

            Audio.speakerChanged += OnSpeakerChanged;
            Avocd.PictureModeChanged += OnAvocPictureModeChanged;
            Avocd.AiAudioSceneBased += OnAvocAudioSceneChanged;

            delegateCurrentSourceEvent = OnCurrentSourceChanged;
            SourceManager.GetInstance().RegisterEventHandler(delegateCurrentSourceEvent);

            FSConfigAdapter.GetInstance().RegisterConfigIntChanged(
                FSConfigAdapter.IntKey.AI_TECH_SUPPORT, this);
            FSConfigAdapter.GetInstance().RegisterConfigIntChanged(
                FSConfigAdapter.IntKey.SYSTEM_MODESET, this);
            FSConfigAdapter.GetInstance().RegisterConfigIntChanged(
                FSConfigAdapter.IntKey.ExtSpkHandShaking, this);
            FSConfigAdapter.GetInstance().RegisterConfigStrChanged(
                FSConfigAdapter.StrKey.CONTENTS_DATE0TIME, this);
            FSConfigAdapter.GetInstance().RegisterConfigStrChanged(
                FSConfigAdapter.StrKey.CONTENTS_DATE1TIME, this);

            Singleton<CompSettingEnableChecker>.GetInstance().
                RegisterEnableChanged(CompSettingEnableChecker.SOUND_MODE_MENU_ID, this);
            Singleton<CompSettingEnableChecker>.GetInstance().
                RegisterEnableChanged(CompSettingEnableChecker.EXTERNAL_SOUND_MODE_MENU_ID, this);

            // The guard prevents a second subscription if OnUnfocused has already attached these
            // handlers.
            if (!flagRegisterSoundModeChanged)
            {
                Avocd.SoundModeChanged += OnAvocSoundModeChanged;
                SSCBridgeAPI.SoundmodeChanged += OnExternalSoundModeChanged;

                flagRegisterSoundModeChanged = true;
            }

            UpdateEnable();
        }

        /// <summary>
        /// Every registration here pairs with one in RegisterUpdateHandler; a new listener added
        /// there needs a matching removal here.
        /// </summary>
        private void UnregisterUpdateHandler()
        {
            FSLogger.Debug("UnregisterUpdateHandler");

            Singleton<TVServiceManager>.GetInstance().UnregisterTvsSignalHandler(this);

            Audio.speakerChanged -= OnSpeakerChanged;
            Avocd.PictureModeChanged -= OnAvocPictureModeChanged;
            Avocd.AiAudioSceneBased -= OnAvocAudioSceneChanged;

            SourceManager.GetInstance().UnregisterEventHandler(delegateCurrentSourceEvent);
            delegateCurrentSourceEvent = null;

            FSConfigAdapter.GetInstance().UnregisterConfigIntChanged(
                FSConfigAdapter.IntKey.AI_TECH_SUPPORT, this);
            FSConfigAdapter.GetInstance().UnregisterConfigIntChanged(
                FSConfigAdapter.IntKey.SYSTEM_MODESET, this);
            FSConfigAdapter.GetInstance().UnregisterConfigIntChanged(
                FSConfigAdapter.IntKey.ExtSpkHandShaking, this);
            FSConfigAdapter.GetInstance().UnregisterConfigStrChanged(
                FSConfigAdapter.StrKey.CONTENTS_DATE0TIME, this);
            FSConfigAdapter.GetInstance().UnregisterConfigStrChanged(
                FSConfigAdapter.StrKey.CONTENTS_DATE1TIME, this);

            Singleton<CompSettingEnableChecker>.GetInstance().
                UnregisterEnableChanged(CompSettingEnableChecker.SOUND_MODE_MENU_ID, this);
            Singleton<CompSettingEnableChecker>.GetInstance().
                UnregisterEnableChanged(CompSettingEnableChecker.EXTERNAL_SOUND_MODE_MENU_ID, this);

            if (flagRegisterSoundModeChanged)
            {
                Avocd.SoundModeChanged -= OnAvocSoundModeChanged;
                SSCBridgeAPI.SoundmodeChanged -= OnExternalSoundModeChanged;

                flagRegisterSoundModeChanged = false;
            }
        }

        private void OnSpeakerChanged(object sender, SpeakerSelectionChangeEvent e)
        {
            FSLogger.Debug("OnSpeakerChanged");
            UpdateAllElements();
        }

        private void OnAvocAudioSceneChanged(object sender, AvocAiAudioSceneBasedEventArgs e)
        {
            FSLogger.Debug(string.Format("OnAvocAudioSceneChanged: {0}", e?.Option));
            UpdateAllElements();
        }

        /// <summary>
        /// Every registered int key (AI tech support, system modeset and external speaker
        /// handshaking) leads to a full rebuild, because each of them can change which modes are
        /// offered.
        /// </summary>
        public void OnChange(FSConfigAdapter.IntKey key, int changedValue)
        {
            FSLogger.Debug(
                "OnCommonConfigChanged key : " + key.ToString() +
                " /changedValue: " + changedValue.ToString());
            UpdateAllElements();
        }

        public void OnChange(FSConfigAdapter.StrKey key, string changedValue)
        {
            FSLogger.Debug(
                "OnCommonConfigChanged key : " + key.ToString() +
                " /changedValue: " + changedValue.ToString());
            UpdateAllElements();
        }

        private void OnCurrentSourceChanged(object sender, CurrentSourceEventArgs e)
        {
            FSLogger.Debug("OnCurrentSourceChanged sourceID: " + e?.sourceID);
            UpdateAllElements();
        }

        private void OnAvocSoundModeChanged(object sender, AvocSoundModeChangedEventArgs e)
        {
            FSLogger.Debug("OnAvocSoundModeChanged");
            UpdateAllElements();
        }

        private void OnExternalSoundModeChanged(
            object sender, Tizen.TV.Connectivity.ExternalSpeaker.SoundmodeEventArgs e)
        {
            FSLogger.Debug("OnExternalSoundModeChanged");
            UpdateAllElements();
        }

        private void OnAvocPictureModeChanged(object sender, AvocPictureModeChangedEventArgs e)
        {
            FSLogger.Debug("OnAvocPictureModeChanged");
            UpdateAllElements();
        }

        /// <summary>
        /// Skips the rebuild while in standby. The lock only covers starting the async method up to
        /// its first await; GenerateData takes the lock again on its own worker thread.
        /// </summary>
        private void UpdateAllElements()
        {
            FSLogger.Debug("UpdateAllElements");

            if (IsStandByMode())
            {
                FSLogger.Debug("Skip update stand by powerstate");
                return;
            }

            lock (autoLock)
            {
                UpdateAllElementsAsync();
            }
        }

        /// <summary>
        /// GenerateData runs on a thread-pool task because it queries the audio service or
        /// soundbar. After the await, the elements and enable state are rebuilt from the new
        /// soundModeData under autoLock.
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
                UpdateEnable();
            }
        }

        /// <summary>
        /// Assigns each mode to the list it may appear in; the keys here determine which modes the
        /// two generators can ever produce.
        /// </summary>
        private void InitializeSoundTypeData()
        {
            soundTypeData.Add(SoundMode.Standard, SoundType.Normal);
            soundTypeData.Add(SoundMode.Music, SoundType.Normal);
            soundTypeData.Add(SoundMode.Movie, SoundType.Normal);
            soundTypeData.Add(SoundMode.ClearVoice, SoundType.Normal);
            soundTypeData.Add(SoundMode.Optimize, SoundType.Normal);
            soundTypeData.Add(SoundMode.Amplify, SoundType.Normal);
            soundTypeData.Add(SoundMode.Game, SoundType.Normal);

            soundTypeData.Add(SoundMode.SoundbarStandard, SoundType.Soundbar);
            soundTypeData.Add(SoundMode.SoundbarMusic, SoundType.Soundbar);
            soundTypeData.Add(SoundMode.SoundbarSpeech, SoundType.Soundbar);
            soundTypeData.Add(SoundMode.SoundbarSport, SoundType.Soundbar);
            soundTypeData.Add(SoundMode.SoundbarMovie, SoundType.Soundbar);
            soundTypeData.Add(SoundMode.SoundbarNight, SoundType.Soundbar);
            soundTypeData.Add(SoundMode.SoundbarSurround, SoundType.Soundbar);
            soundTypeData.Add(SoundMode.SoundbarSmart, SoundType.Soundbar);
            soundTypeData.Add(SoundMode.SoundbarGame, SoundType.Soundbar);
            soundTypeData.Add(SoundMode.SoundbarAdaptive, SoundType.Soundbar);
        }

        private void InitializeSoundUiData()
        {
            soundUiData.Add(SoundMode.Standard, ResourceSoundMode.UIType.Standard);
            soundUiData.Add(SoundMode.Music, ResourceSoundMode.UIType.Music);
            soundUiData.Add(SoundMode.Movie, ResourceSoundMode.UIType.Movie);
            soundUiData.Add(SoundMode.ClearVoice, ResourceSoundMode.UIType.ClearVoice);
            soundUiData.Add(SoundMode.Optimize, ResourceSoundMode.UIType.Optimize);
            soundUiData.Add(SoundMode.Amplify, ResourceSoundMode.UIType.Amplify);
            soundUiData.Add(SoundMode.Game, ResourceSoundMode.UIType.Game);

            soundUiData.Add(SoundMode.SoundbarStandard, ResourceSoundMode.UIType.SoundbarStandard);
            soundUiData.Add(SoundMode.SoundbarMusic, ResourceSoundMode.UIType.SoundbarMusic);
            soundUiData.Add(SoundMode.SoundbarSpeech, ResourceSoundMode.UIType.SoundbarSpeech);
            soundUiData.Add(SoundMode.SoundbarSport, ResourceSoundMode.UIType.SoundbarSport);
            soundUiData.Add(SoundMode.SoundbarMovie, ResourceSoundMode.UIType.SoundbarMovie);
            soundUiData.Add(SoundMode.SoundbarNight, ResourceSoundMode.UIType.SoundbarNight);
            soundUiData.Add(SoundMode.SoundbarSurround, ResourceSoundMode.UIType.SoundbarSurround);
            soundUiData.Add(SoundMode.SoundbarSmart, ResourceSoundMode.UIType.SoundbarSmart);
            soundUiData.Add(SoundMode.SoundbarGame, ResourceSoundMode.UIType.SoundbarGame);
            soundUiData.Add(SoundMode.SoundbarAdaptive, ResourceSoundMode.UIType.SoundbarAdaptive);
        }

        /// <summary>
        /// Rebuilds soundModeData from exactly one source. Keys start at 0 and count up with no
        /// gaps.
        /// </summary>
        private void GenerateData()
        {
            FSLogger.Debug("GenerateData entered");

            lock (autoLock)
            {
                soundModeData.Clear();

                int count = 0;
                if (FlagSoundBarMode())
                {
                    count = GenerateSoundBarElements();
                }
                else
                {
                    count = GenerateSoundNormalElements();
                }

                // Guarantees at least one entry. Without it, Elements would be empty, and
                // ToggleSoundMode's modulo would divide by zero. When nothing was added, count is
                // 0, so Standard is stored under key 0.
                if (soundModeData.Count == 0)
                {
                    SoundModeData data;
                    data.soundMode = SoundMode.Standard;
                    data.element = ElementBySoundMode(SoundMode.Standard);

                    soundModeData.Add(count++, data);
                }
            }
        }

        /// <summary>
        /// Takes a snapshot so that a later GenerateData clearing soundModeData cannot change what
        /// Elements shows or what ToggleSoundMode steps through. For example, with the list
        /// [Standard, Music, Movie] and Movie active, currentIndex becomes 2. If the active mode is
        /// not in the list, currentIndex stays 0.
        /// </summary>
        private void GenerateElements()
        {
            lock (autoLock)
            {
                FSLogger.Debug(string.Format(
                    "GenerateElements soundModeData count: {0}", soundModeData?.Count));

                copySoundModeData.Clear();
                copySoundModeData = new Dictionary<int, SoundModeData>(soundModeData);

                SoundMode currentMode = CurrentSoundMode();
                currentIndex = 0;

                Elements = new Element[copySoundModeData.Count];
                for (int i = 0; i < copySoundModeData.Count; i++)
                {
                    // The indexer relies on the keys running from 0 to Count-1, which both
                    // generators and the fallback in GenerateData ensure.
                    Elements[i] = copySoundModeData[i].element;

                    if (currentMode == copySoundModeData[i].soundMode)
                    {
                        currentIndex = i;
                    }
                }

                FSLogger.Debug(string.Format("currentIndex: {0}", currentIndex));
                CurrentElement = Elements[currentIndex];
            }
        }

        /// <summary>
        /// Returns true only when two conditions hold together: the speaker selection differs from
        /// the enum's default value, and the ExtSpkHandShaking config is nonzero. Either one alone
        /// gives false and selects the normal-mode path.
        /// </summary>
        private bool FlagSoundBarMode()
        {
            FSConfigAdapter.GetInstance().GetConfigInt(
                FSConfigAdapter.IntKey.ExtSpkHandShaking, out int extSpeakerHandshaking);
            FSLogger.Debug("extSpeakerHandshaking: " + extSpeakerHandshaking.ToString());

            SoundTvOutputRoute speakerSelection = SoundTvOutputRoute.SoundTvOutputSpeaker;
            Audio.SoundManagerGetSpeakerSelection(ref speakerSelection);
            FSLogger.Debug("speakerSelection: " + speakerSelection.ToString());

            if (speakerSelection != default(SoundTvOutputRoute) &&
                extSpeakerHandshaking != 0)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Keeps the soundbar's own order. Each reported integer is cast to SoundMode and kept only
        /// if soundTypeData marks it as a Soundbar mode, so normal or unknown values are logged and
        /// dropped. Returns the number of entries added.
        /// </summary>
        private int GenerateSoundBarElements()
        {
            int[] modeList = SSCBridgeAPI.GetModeList();
            List<int> soundModeList = modeList.ToList();

            int count = 0;

            IEnumerable<SoundMode> soundBarType = soundTypeData
                .Where(p => p.Value == SoundType.Soundbar)
                .Select(p => p.Key);

            foreach (int mode in soundModeList)
            {
                SoundMode soundMode = (SoundMode)mode;
                FSLogger.Debug(string.Format("mode: {0}, ESoundMode: {1}", mode, soundMode));

                if (!soundBarType.Contains(soundMode))
                {
                    FSLogger.Debug(
                        string.Format("soundModeList do not contain {0}", soundMode));
                    continue;
                }

                SoundModeData data;
                data.soundMode = soundMode;
                data.element = ElementBySoundMode(soundMode);

                soundModeData.Add(count++, data);
            }

            return count;
        }

        /// <summary>
        /// Starts from every Normal mode in soundTypeData. It then removes Optimize when the
        /// AiTechSupport config can be read and is true, and keeps each remaining mode according to
        /// the audio service check. Returns the number added.
        /// </summary>
        private int GenerateSoundNormalElements()
        {
            int count = 0;

            try
            {
                List<SoundMode> soundModeList = soundTypeData
                    .Where(p => p.Value == SoundType.Normal)
                    .Select(p => p.Key)
                    .ToList();

                // Optimize is removed only when GetConfigBool succeeds and the value is true; a
                // failed read leaves Optimize in the candidate list.
                if (FSConfigAdapter.GetInstance().GetConfigBool(
                    FSConfigAdapter.BoolKey.AiTechSupport, out bool aiTechSupport))
                {
                    if (aiTechSupport)
                    {
                        FSLogger.Debug("aiTechSupport model remove Optimize");
                        soundModeList.Remove(SoundMode.Optimize);
                    }
                }

                using (new CheckDeadlock("AvocCheckSoundModeByMode"))
                {
                    foreach (SoundMode soundMode in soundModeList)
                    {
                        // A mode is added only when AvocCheckSoundModeByMode returns exactly
                        // AVOC_ERROR. Any other result is logged as disabled and the mode is
                        // skipped.
                        if (Avocd.AvocCheckSoundModeByMode(
                            (LibavocEnum.AvocAudioSoundModee)soundMode) !=
                                LibavocEnum.AvocErrore.AVOC_ERROR)
                        {
                            FSLogger.Debug(string.Format("soundMode disalbe: {0}", soundMode));
                        }
                        else
                        {
                            SoundModeData data;
                            data.soundMode = soundMode;
                            data.element = ElementBySoundMode(soundMode);

                            soundModeData.Add(count++, data);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                FSLogger.Exception(ex);
            }

            return count;
        }

        /// <summary>
        /// Each call builds a new element, so every rebuild replaces the elements rather than
        /// reusing them.
        /// </summary>
        private Element ElementBySoundMode(SoundMode soundMode)
        {
            if (soundUiData.ContainsKey(soundMode))
            {
                return new SoundModeElement(this, soundUiData[soundMode], settingEnable);
            }

            FSLogger.Debug("Wrong Sound Mode: " + soundMode.ToString());
            return new SoundModeElement(
                this, ResourceSoundMode.UIType.SoundbarStandard, settingEnable);
        }

        /// <summary>
        /// Reads the active mode from the soundbar or the audio service, following the same
        /// FlagSoundBarMode test as GenerateData. It returns Standard if the audio service call
        /// reports an error or any exception is thrown.
        /// </summary>
        private SoundMode CurrentSoundMode()
        {
            SoundMode soundMode = SoundMode.Standard;

            try
            {
                if (FlagSoundBarMode())
                {
                    SoundmodeType currentMode = SSCBridgeAPI.GetMode();
                    soundMode = (SoundMode)currentMode;
                    FSLogger.Debug("currentMode: " + currentMode.ToString() +
                        " /soundMode: " + soundMode);
                }
                else
                {
                    using (new CheckDeadlock("AvocGetSoundMode"))
                    {
                        LibavocEnum.AvocAudioSoundModee currentMode =
                            (LibavocEnum.AvocAudioSoundModee)SoundMode.Standard;
                        // The stored value is requested with AVOC_SAVE_TYPE_STORE, and only
                        // AVOC_ERROR_NONE counts as success; on failure soundMode stays Standard.
                        if (Avocd.AvocGetSoundMode(
                            out currentMode, LibavocEnum.AvocSaveTypee.AVOC_SAVE_TYPE_STORE) !=
                                (int)LibavocEnum.AvocErrore.AVOC_ERROR_NONE)
                        {
                            FSLogger.Error("AvocGetSoundMode is failed");
                        }
                        else
                        {
                            soundMode = (SoundMode)currentMode;
                            FSLogger.Debug("currentMode: " + currentMode.ToString() +
                                " /soundMode: " + soundMode);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                FSLogger.Exception(ex);
            }

            return soundMode;
        }

        /// <summary>
        /// Advances to the next entry and wraps around. For example, with 3 entries index 2 becomes
        /// (2 + 1) % 3 = 0. The snapshot always has at least one entry, so the modulo is safe. A
        /// failed set call is only logged, and currentIndex stays advanced.
        /// </summary>
        private void ToggleSoundMode()
        {
            currentIndex = (currentIndex + 1) % copySoundModeData.Count;
            FSLogger.Debug("Set soundMode: " + copySoundModeData[currentIndex].soundMode.ToString());

            try
            {
                // The destination is re-checked at the moment of setting, so the value goes to
                // whichever device FlagSoundBarMode reports now.
                if (FlagSoundBarMode())
                {
                    if (SSCBridgeAPI.SetMode(
                        (SoundmodeType)copySoundModeData[currentIndex].soundMode) != 0)
                    {
                        FSLogger.Debug("SSCBridgeAPI.SetMode is failed");
                    }
                }
                else
                {
                    using (new CheckDeadlock("AvocSetSoundMode"))
                    {
                        if (Avocd.AvocSetSoundMode(
                            (LibavocEnum.AvocAudioSoundModee)copySoundModeData[currentIndex].soundMode,
                                LibavocEnum.AvocSaveTypee.AVOC_SAVE_TYPE_STORE) !=
                                    (int)LibavocEnum.AvocErrore.AVOC_ERROR_NONE)
                        {
                            FSLogger.Error("AvocSetSoundMode is failed");
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                FSLogger.Exception(ex);
            }
        }

        private void OnExtSpeakerHandshakingChanged(
            FSConfigAdapter.IntKey key, int changedValue)
        {
            FSLogger.Debug(
                "key: " + key.ToString() + " /changedValue: " + changedValue.ToString());
            UpdateAllElements();
        }

        /// <summary>
        /// Asks the enable checker to recompute both menu ids before UpdateEnableStatus reads their
        /// cached results.
        /// </summary>
        public override void UpdateEnable()
        {
            Singleton<CompSettingEnableChecker>.GetInstance().UpdateMenuEnable(
                CompSettingEnableChecker.SOUND_MODE_MENU_ID);
            Singleton<CompSettingEnableChecker>.GetInstance().UpdateMenuEnable(
                CompSettingEnableChecker.EXTERNAL_SOUND_MODE_MENU_ID);

            UpdateEnableStatus();
        }

        /// <summary>
        /// An enable-state change from the checker only recomputes the enable status and does not
        /// rebuild the mode list.
        /// </summary>
        public void OnChange(string key, bool changedValue)
        {
            FSLogger.Debug(string.Format("key: {0}, changedValue: {1}", key, changedValue));
            UpdateEnableStatus();
        }

        /// <summary>
        /// Disabled whenever the current mode is Game. Otherwise it is enabled if either cached
        /// menu flag is true; for example, the sound mode flag false and the external flag true
        /// gives enabled.
        /// </summary>
        private void UpdateEnableStatus()
        {
            bool flagEnable = true;

            SoundMode currentMode = CurrentSoundMode();
            if (currentMode == SoundMode.Game)
            {
                flagEnable = false;
            }

            if (flagEnable)
            {
                Singleton<CompSettingEnableChecker>.GetInstance().
                    FlagMenuEnableCache(
                        CompSettingEnableChecker.SOUND_MODE_MENU_ID, out bool flagEnableSM);
                Singleton<CompSettingEnableChecker>.GetInstance().
                    FlagMenuEnableCache(
                        CompSettingEnableChecker.EXTERNAL_SOUND_MODE_MENU_ID, out bool flagEnableExternalSM);

                flagEnable = flagEnableSM || flagEnableExternalSM;
            }

            SetEnableStatus(flagEnable);
        }

        /// <summary>
        /// Only CABLE_CARD_ONLINE recomputes the enable status; all other signals are ignored.
        /// </summary>
        public void OnTvsSignalReceived(Tizen.TV.Broadcast.TVService.Types.SignalType signal)
        {
            switch (signal)
            {
                case Tizen.TV.Broadcast.TVService.Types.SignalType.CABLE_CARD_ONLINE:
                    UpdateEnableStatus();
                    break;
                default:
                    break;
            }
        }
    }
}
