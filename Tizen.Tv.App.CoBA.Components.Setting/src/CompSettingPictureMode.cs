/*
 * Builds the picture-mode setting entry, a list of elements that each stand for one picture mode,
 * and steps the TV to the next mode in that list when the entry is selected. GenerateData fills
 * pictureModeData from the current mode, using pictureTypeData to decide between a one-entry list
 * for Dim modes and the full normal list. GenerateElements then snapshots that data into
 * copyPictureModeData, builds Elements and finds currentIndex, and TogglePictureMode reads the
 * snapshot. Run registers for Avoc, signal, source, config and enable events, and OnExit
 * unregisters them. Most events lead to UpdateAllElements, which may defer the rebuild on a 2000
 * ms timer, and all shared state is guarded by autoLock.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.BPI.Library;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.Core.Manager;
using Tizen.TV.System.Avoc;
using LibavocEnum = Tizen.TV.System.Avoc.LibavocEnum;
using static Tizen.Tv.App.CoBA.Components.Setting.ResourcePictureMode;
using Type = Tizen.Tv.App.CoBA.Components.Setting.ResourcePictureMode.UIType;

namespace Tizen.Tv.App.CoBA.Components.Setting
{
    public sealed partial class CompSettingPictureMode : CompSettingAcceleratorBase, IConfigIntListener, ITimer, ITvsSignalListener, IEnableListener
    {
        public static readonly string CLASS_ID = "s/setting.layer.picturemode";
        /// <summary>
        /// Wait used by UpdateAllElements when the PipSource config value can't be read or is 0;
        /// the rebuild then happens in OnTimer.
        /// </summary>
        private static readonly uint TIMER_UPDATE_DELAY = 2000; // millsecond

        /// <summary>
        /// Stored so UnregisterUpdateHandler can pass the same delegate instance that was
        /// registered; it is set to null after unregistering.
        /// </summary>
        private SourceManager.CurrentSourceEvent delegateCurrentSourceEvent = null;
        /// <summary>
        /// Classifies each mode; when the current mode is Dim, UpdateDimData makes it the only
        /// entry in the list. Modes missing from this map are treated as not Dim.
        /// </summary>
        private readonly Dictionary<PictureModeCommon.PictureMode, PictureType> pictureTypeData =
            new Dictionary<PictureModeCommon.PictureMode, PictureType>();
        /// <summary>
        /// Maps each mode to the element's UI type, and several modes share one type. For example,
        /// Standard, StandardHdr, PcStandard and PcStandardHdr all map to Type.Standard.
        /// </summary>
        private readonly Dictionary<PictureModeCommon.PictureMode, Type> pictureUiData = new Dictionary<PictureModeCommon.PictureMode, Type>();
        private enum PictureType
        {
            NormalType,
            Dim
        }

        /// <summary>
        /// Pairs a mode with the element that shows it, so one list position gives both the mode to
        /// set and the element to display.
        /// </summary>
        private struct PictureModeData
        {
            public PictureModeCommon.PictureMode pictureMode;
            public Element element;
        }

        /// <summary>
        /// Keyed by list position 0..Count-1 and rebuilt by GenerateData, possibly on a worker
        /// thread.
        /// </summary>
        private Dictionary<int, PictureModeData> pictureModeData = new Dictionary<int, PictureModeData>();
        /// <summary>
        /// Snapshot of pictureModeData taken in GenerateElements; Elements and TogglePictureMode
        /// index into this copy, not into the live dictionary.
        /// </summary>
        private Dictionary<int, PictureModeData> copyPictureModeData =new Dictionary<int, PictureModeData>();

        /// <summary>
        /// Position of the current mode in Elements and the snapshot. GenerateElements sets it, and
        /// TogglePictureMode advances it.
        /// </summary>
        private int currentIndex = 0;

        private CSTimer updateTimer = null;
        /// <summary>
        /// True from the moment the deferred-update timer is started until OnTimer runs or the
        /// PipSource change stops the timer; while it is true, UpdateAllElements does nothing.
        /// </summary>
        private bool timerInProgress = false;

        /// <inheritdoc />
        public CompSettingPictureMode(Component parent, string instanceId) : base(parent, CLASS_ID, instanceId)
        {
            // The order matters: GenerateData reads pictureTypeData and builds elements from
            // pictureUiData, and GenerateElements reads what GenerateData produced.
            InitializePictureTypeData();
            InitializePictureUiData();
            GenerateData();
            GenerateElements();
        }

        /// <inheritdoc />
        ~CompSettingPictureMode()
        {
        }

        /// <inheritdoc />
        public override void Run(int syncCount = 0)
        {
            base.Run(syncCount);
            try
            {
                // If creating the timer throws, the error is logged and Run carries on, leaving
                // updateTimer null.
                updateTimer = BPIFactory.GetInstance().GetLibrary().GetTimer(TIMER_UPDATE_DELAY);
                updateTimer.SetHandler(this);
            }
            catch (Exception e)
            {
                FSLogger.Error("Can't create timer " + e.Message);
            }
            // Event handlers are attached before the first UpdateElements, so a change that
            // arrives during start-up still triggers a rebuild.
            RegisterUpdateHandler();
            lock (autoLock)
            {
                UpdateElements();
            }
        }

        /// <inheritdoc />
        public override void OnExit()
        {
            base.OnExit();
            // Detaches the handlers attached in RegisterUpdateHandler, so no rebuild runs after
            // exit.
            UnregisterUpdateHandler();
        }
        /// <inheritdoc />
        public override void UpdateByOnShow()
        {
            FSLogger.Debug("UpdateByOnShow");
            base.UpdateByOnShow();
            // Rebuilds the list whenever the entry is shown, subject to the standby and timer
            // checks in UpdateAllElements.
            UpdateAllElements();
        }
        public override string VoiceSelectCommandSid()
        {
            return "UID_P_MODE";
        }
        /// <inheritdoc />
        public override bool WantToMaintainLastFocus()
        {
            // Returns true only when the caller is "org.tizen.menu" and the app-control data is a
            // JSON object whose "type" is "backlight", for example {"type":"backlight"}. Any other
            // caller, empty data or other type gives false.
            string callerAppId = Singleton<Vdb>.GetInstance().Data(Vdb.StringKey.CallerAppId);
            FSLogger.Debug("CallerAppId: " + callerAppId);
            if (callerAppId != "org.tizen.menu")
            {
                return false;
            }
            string appControlData = Singleton<Vdb>.GetInstance().Data(Vdb.StringKey.AppControlData);
            FSLogger.Debug("AppControlData: " + appControlData);
            if (appControlData == null || appControlData == "")
            {
                return false;
            }
            // Expects a flat JSON object of string values.
            Dictionary<string, string> parsedInputs = JsonConvert.DeserializeObject<Dictionary<string, string>>(appControlData);
            if (parsedInputs.ContainsKey("type") && parsedInputs["type"] == "backlight")
            {
                return true;
            }
            return false;
        }
        public static Component Alloc(Component parent, string instanceId)
        {
            return new CompSettingPictureMode(parent, instanceId);
        }

        public override void OnSelected(Element element)
        {
            lock (autoLock)
            {
                // If ShowDisableInfomation returns true, the method returns before anything is
                // toggled.
                base.OnSelected(element);

                // Check Enable
                if (PictureModeCommon.ShowDisableInfomation())
                {
                    return;
                }

                // Toggle
                TogglePictureMode();

                // Update
                base.CurrentElement = base.Elements[currentIndex];
                // By now TogglePictureMode has moved currentIndex to the next mode and
                // CurrentElement points at its element. The menu items are then refreshed for that
                // element and the selection is reported.
                UpdateMenuEnable();
                UpdateItem();
                KPIManager.SendSelect(this);
            }
        }

        public override void OnFocused(Element element)
        {
            base.OnFocused(element);
            // Redraws only when at least one menu item reports a change through UpdateMenuEnable.
            if (UpdateMenuEnable())
            {
                UpdateItem();
            }
        }

        /// <summary>
        /// ORs together the results of UpdateEnable from every PictureModeMenuItem in the current
        /// element's menu. It returns false when there is no current element or menu, or when no
        /// item returned true.
        /// </summary>
        private bool UpdateMenuEnable()
        {
            bool result = false;
            if (CurrentElement?.Menu != null)
            {
                foreach (var menu in CurrentElement.Menu)
                {
                    if (menu is PictureModeMenuItem pictureModeMenuItem)
                    {
                        result |= pictureModeMenuItem.UpdateEnable();
                    }
                }
            }
            return result;
        }

        public override string AcceleratorInfo()
        {
            // The enum value is turned into its name, for example "PM_Movie" when the current mode
            // is Movie.
            return "PM_" + PictureModeCommon.CurrentPictureMode();
        }

        private void RegisterUpdateHandler()
        {
            // Sources that trigger a rebuild: Avoc picture-mode, illumination and HDR events, the
            // AiPicture config, the current source, and, through the timer path, the PipSource
            // config. TVS signals and enable changes only refresh the item or the enabled state.
            Singleton<TVServiceManager>.GetInstance().RegisterTvsSignalHandler(this);
            Avocd.PictureModeChanged +=
                OnAvocPictureModeChanged;
            Avocd.AiTechIlluminationStatus +=
                OnAvocIlluminationChanged;
            Avocd.HdrModeChanged += OnAvocHdrModeChanged;
            FSConfigAdapter.GetInstance().RegisterConfigIntChanged(FSConfigAdapter.IntKey.PictureModeCommon_AiPicture, this);
            FSConfigAdapter.GetInstance().RegisterConfigIntChanged(FSConfigAdapter.IntKey.PipSource, this);
            delegateCurrentSourceEvent = new SourceManager.CurrentSourceEvent(OnCurrentSourceChanged);
            SourceManager.GetInstance().RegisterEventHandler(delegateCurrentSourceEvent);
            Singleton<CompSettingEnableChecker>.GetInstance().RegisterEnableChanged(CompSettingEnableChecker.PICTURE_MODE_MENU_ID, this);
            // Applies the enabled state right away instead of waiting for the first enable-change
            // callback.
            UpdateEnable();
        }

        private void UnregisterUpdateHandler()
        {
            Singleton<TVServiceManager>.GetInstance().UnregisterTvsSignalHandler(this);
            Avocd.PictureModeChanged -=
                OnAvocPictureModeChanged;
            Avocd.AiTechIlluminationStatus -=
                OnAvocIlluminationChanged;
            Avocd.HdrModeChanged -= OnAvocHdrModeChanged;
            FSConfigAdapter.GetInstance().UnregisterConfigIntChanged(FSConfigAdapter.IntKey.PictureModeCommon_AiPicture, this);
            FSConfigAdapter.GetInstance().UnregisterConfigIntChanged(FSConfigAdapter.IntKey.PipSource, this);
            // Passes the delegate instance stored during registration.
            SourceManager.GetInstance().UnregisterEventHandler(delegateCurrentSourceEvent);
            delegateCurrentSourceEvent = null;
            Singleton<CompSettingEnableChecker>.GetInstance().RegisterEnableChanged(CompSettingEnableChecker.PICTURE_MODE_MENU_ID, this);
        }

        public void OnTvsSignalReceived(Tizen.TV.Broadcast.TVService.Types.SignalType signal)
        {
            try
            {
                // All other signal types are ignored.
                if (signal != Tizen.TV.Broadcast.TVService.Types.SignalType.Tvs2CoBA_PictureModeChanged)
                {
                    return;
                }
                
                // Check current picture mode
                PictureModeCommon.PictureMode currentMode =
                    PictureModeCommon.CurrentPictureMode();
                FSLogger.Debug(string.Format($"Current Picture Mode: {currentMode}"));

                // A mode with no UI mapping is logged and ignored.
                if (!pictureUiData.ContainsKey(currentMode))
                {
                    FSLogger.Debug(string.Format($"pictureUiData do not contain: {currentMode}"));
                    return;
                }
                FSLogger.Debug(string.Format($"Current Picture UI type: {pictureUiData[currentMode]}"));
                // Only the Game and GameHdr UI types refresh the item on this signal; other modes
                // rely on the Avoc event path.
                if (pictureUiData[currentMode] == UIType.Game
                    || pictureUiData[currentMode] == UIType.GameHdr)
                {
                    UpdateItem();
                }
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
            }
        }

        public void OnChange(FSConfigAdapter.IntKey key, int changedValue)
        {
            FSLogger.Debug(
                string.Format($"OnCommonConfigChanged key : {key} /changedValue: {changedValue}"));

            // AiPicture rebuilds the list. PipSource only matters when a deferred update is
            // pending, and other keys are ignored.
            switch (key)
            {
                case FSConfigAdapter.IntKey.PictureModeCommon_AiPicture:
                    {
                        UpdateAllElements();
                        break;
                    }
                case FSConfigAdapter.IntKey.PipSource:
                    {
                        // When the value becomes 1 while the timer is pending, the timer is
                        // stopped, the flag is cleared first so UpdateAllElements isn't blocked,
                        // and the rebuild runs now.
                        if (changedValue == 1
                            && timerInProgress)
                        {
                            updateTimer.Stop(true);
                            timerInProgress = false;
                            UpdateAllElements();
                        }

                        break;
                    }
                default:
                    {
                        break;
                    }
            }
        }
        private void OnCurrentSourceChanged(object sender,
            CurrentSourceEventArgs e)
        {
            FSLogger.Debug("OnCurrentSourceChanged sourceID: " + e?.sourceID);
            UpdateAllElements();
        }
        private void OnAvocPictureModeChanged(object sender, AvocPictureModeChangedEventArgs e)
        {
            FSLogger.Debug("OnAvocPictureModeChanged ");
            lock (autoLock)
            {
                // After a toggle made in OnSelected, currentIndex already points at the new mode.
                // The resulting change event then finds the same mode at that position and skips
                // the rebuild. The Count check works because keys run from 0 to Count-1.
                if (pictureModeData != null && pictureModeData.Count > currentIndex)
                {
                    PictureModeCommon.PictureMode currentPictureMode =
                        PictureModeCommon.CurrentPictureMode();
                    FSLogger.Debug(string.Format(
                        $"currentPictureMode: {currentPictureMode}, pictureModeData[currentIndex].pictureMode: {pictureModeData[currentIndex].pictureMode}"));
                    if (pictureModeData[currentIndex].pictureMode == currentPictureMode)
                    {
                        FSLogger.Debug("Same Mode do not update");
                        return;
                    }
                }
            }
            // Runs outside the lock when the mode differs, or when the list is empty or shorter
            // than currentIndex.
            UpdateAllElements();
        }
        private void OnAvocIlluminationChanged(object sender, AvocAiTechIlluminationStatusEventArgs e)
        {
            FSLogger.Debug(string.Format($"OnAvoicIlluminationChanged: {e?.Option}"));
            // Illumination and HDR changes can alter which modes apply, so the whole list is
            // rebuilt.
            UpdateAllElements();
        }
        private void OnAvocHdrModeChanged(object sender, AvocHdrModeChangedEventArgs e)
        {
            FSLogger.Debug(string.Format($"OnAvocHdrModeChanged: {e?.Option}"));
            UpdateAllElements();
        }
        /// <summary>
        /// Gate in front of every rebuild. It skips in standby, skips while a deferred update is
        /// pending, and defers for TIMER_UPDATE_DELAY when PipSource can't be read or is 0.
        /// Otherwise it starts the async rebuild.
        /// </summary>
        private void UpdateAllElements()
        {
            FSLogger.Debug("UpdateAllElements");
            // Check stand by mode
            if (IsStandByMode())
            {
                FSLogger.Debug("Skip update stand by powerstate");
                return;
            }

            // Check Timer
            FSLogger.Debug($"timerInProgress:{timerInProgress}");
            // Avoids starting a second timer or rebuilding while one is pending, because OnTimer
            // will rebuild anyway.
            if (timerInProgress)
            {
                return;
            }

            if (!FSConfigAdapter.GetInstance()
                    .GetConfigInt(FSConfigAdapter.IntKey.PipSource, out int inputSource)
                || inputSource == 0)
            {
                updateTimer.Start();
                timerInProgress = true;
                return;
            }
            
            // Update
            lock (autoLock)
            {
                // The lock covers only the start: UpdateAllElementsAsync returns at its first
                // await, so the rebuild finishes later.
                UpdateAllElementsAsync();
            }
        }

        /// <summary>
        /// Because this is async void, callers can't await it, and an exception after the await is
        /// not returned to them. GenerateData runs on the thread pool, and the elements are rebuilt
        /// and the enabled state reapplied under autoLock afterwards.
        /// </summary>
        private async void UpdateAllElementsAsync()
        {
            FSLogger.Debug("UpdateAllElementsAsync");
            // Update data
            await Task.Run(() =>
            {
                GenerateData();
            });

            // The element snapshot and enabled state are updated together under the lock, so
            // readers don't see Elements built from a half-filled pictureModeData.
            lock (autoLock)
            {
                GenerateElements();
                UpdateEnable();
            }
        }

        /// <summary>
        /// Dictionary.Add throws on a duplicate key, so each mode may appear here only once.
        /// </summary>
        private void InitializePictureTypeData()
        {
            // Normal
            pictureTypeData.Add(PictureModeCommon.PictureMode.Dynamic, PictureType.NormalType);

            pictureTypeData.Add(
                PictureModeCommon.PictureMode.Entertain, PictureType.NormalType);

            // DYNAMIC(PC HDR)
            pictureTypeData.Add(
                PictureModeCommon.PictureMode.DynamicPcHdr, PictureType.NormalType);

            pictureTypeData.Add(
                PictureModeCommon.PictureMode.Standard, PictureType.NormalType);

            pictureTypeData.Add(
                PictureModeCommon.PictureMode.StandardHdr, PictureType.NormalType);

            // STANDARD(PC)
            pictureTypeData.Add(
                PictureModeCommon.PictureMode.PcStandard, PictureType.NormalType);

            pictureTypeData.Add(
                PictureModeCommon.PictureMode.PcStandardHdr, PictureType.NormalType);


            pictureTypeData.Add(
                PictureModeCommon.PictureMode.Natural, PictureType.NormalType);
            // MOVIE
            pictureTypeData.Add(
                PictureModeCommon.PictureMode.Movie, PictureType.NormalType);

            pictureTypeData.Add(
                PictureModeCommon.PictureMode.MovieHdr, PictureType.NormalType);

            // CAL NIGHT (SEE COLORS)
            pictureTypeData.Add(
                PictureModeCommon.PictureMode.CalNight, PictureType.NormalType);

            pictureTypeData.Add(
                PictureModeCommon.PictureMode.CalDay, PictureType.NormalType);

            pictureTypeData.Add(
                PictureModeCommon.PictureMode.CalNightHdr, PictureType.NormalType);

            pictureTypeData.Add(
                PictureModeCommon.PictureMode.CalDayHdr, PictureType.NormalType);

            // Dim
            // GAME vs DYNAMIC(GAME)
            pictureTypeData.Add(
                PictureModeCommon.PictureMode.Game, PictureType.Dim);

            // GAME(PC) vs DYNAMIC(GAME) (PC HDR)
            pictureTypeData.Add(
                PictureModeCommon.PictureMode.PcGame, PictureType.Dim);


            // GAME BOOST vs DYNAMIC(GAME)
            pictureTypeData.Add(
                PictureModeCommon.PictureMode.GameBoost, PictureType.Dim);


            // GAME HDR vs DYNAMIC(GAME) (HDR)

            pictureTypeData.Add(
                PictureModeCommon.PictureMode.GameHdr, PictureType.Dim);

            // GAME(PC) vs DYNAMIC(GAME) (PC HDR)
            pictureTypeData.Add(
                PictureModeCommon.PictureMode.PcGameHdr, PictureType.Dim);

            // GAME BOOST vs DYNAMIC(GAME) (HDR)
            pictureTypeData.Add(
                PictureModeCommon.PictureMode.GameBoostHdr, PictureType.Dim);

            // SEE COLORS
            pictureTypeData.Add(
                PictureModeCommon.PictureMode.SeeColors, PictureType.Dim);
        }

        /// <summary>
        /// Every mode in pictureTypeData also appears here. Modes missing from this map fall back
        /// to Type.Dynamic in ElementByPictureMode.
        /// </summary>
        private void InitializePictureUiData()
        {
            // Normal
            pictureUiData.Add(
                PictureModeCommon.PictureMode.Dynamic, Type.Dynamic);

            pictureUiData.Add(
                PictureModeCommon.PictureMode.Entertain, Type.Dynamic);

            // DYNAMIC(PC HDR)
            pictureUiData.Add(
                PictureModeCommon.PictureMode.DynamicPcHdr, Type.Dynamic);

            pictureUiData.Add(
                PictureModeCommon.PictureMode.Standard, Type.Standard);

            pictureUiData.Add(
                PictureModeCommon.PictureMode.StandardHdr, Type.Standard);

            // STANDARD(PC)
            pictureUiData.Add(
                PictureModeCommon.PictureMode.PcStandard, Type.Standard);

            pictureUiData.Add(
                PictureModeCommon.PictureMode.PcStandardHdr, Type.Standard);

            pictureUiData.Add(
                PictureModeCommon.PictureMode.Natural, Type.Natural);

            // MOVIE
            pictureUiData.Add(
                PictureModeCommon.PictureMode.Movie, Type.Movie);

            pictureUiData.Add(
                PictureModeCommon.PictureMode.MovieHdr, Type.Movie);

            // CAL NIGHT (SEE COLORS)
            pictureUiData.Add(
                PictureModeCommon.PictureMode.CalNight, Type.CalNight);

            pictureUiData.Add(
                PictureModeCommon.PictureMode.CalDay, Type.CalDay);

            pictureUiData.Add(
                PictureModeCommon.PictureMode.CalNightHdr, Type.CalNight);

            pictureUiData.Add(
                PictureModeCommon.PictureMode.CalDayHdr, Type.CalDay);

            // Dim
            // GAME vs DYNAMIC(GAME)
            pictureUiData.Add(
                PictureModeCommon.PictureMode.Game, Type.Game);

            // GAME(PC) vs DYNAMIC(GAME) (PC HDR)
            pictureUiData.Add(
                PictureModeCommon.PictureMode.PcGame, Type.Game);


            // GAME BOOST vs DYNAMIC(GAME)
            pictureUiData.Add(
                PictureModeCommon.PictureMode.GameBoost, Type.Game);


            // GAME HDR vs DYNAMIC(GAME) (HDR)
            pictureUiData.Add(
                PictureModeCommon.PictureMode.GameHdr, Type.GameHdr);

            // GAME(PC) vs DYNAMIC(GAME) (PC HDR)
            pictureUiData.Add(
                PictureModeCommon.PictureMode.PcGameHdr, Type.GameHdr);

            // GAME BOOST vs DYNAMIC(GAME) (HDR)
            pictureUiData.Add(
                PictureModeCommon.PictureMode.GameBoostHdr, Type.GameHdr);

            // SEE COLORS
            pictureUiData.Add(
                PictureModeCommon.PictureMode.SeeColors, Type.SeeColors);
        }

        /// <summary>
        /// Rebuilds pictureModeData from the current mode. Keys are consecutive from 0, because
        /// GenerateElements and TogglePictureMode (through the snapshot) index by 0..Count-1.
        /// currentIndex is reset to 0 here; GenerateElements sets it again afterwards.
        /// </summary>
        private void GenerateData()
        {
            FSLogger.Debug("");

            lock (autoLock)
            {
                // Reset before refilling so a shorter new list can't leave currentIndex past its
                // end.
                currentIndex = 0;
                pictureModeData.Clear();
                // Check current picture mode is dim type
                if (UpdateDimData())
                {
                    return;
                }
                // Reached only when the current mode is not a Dim mode.
                UpdateNormalData();
            }
        }

        private void GenerateElements()
        {
            FSLogger.Debug("");

            lock (autoLock)
            {
                FSLogger.Debug(string.Format($"GenerateElements pictureModeData count: {pictureModeData?.Count}"));
                // The old snapshot is emptied and then replaced by a new copy of pictureModeData.
                copyPictureModeData.Clear();
                // Takes a snapshot, so building Elements, and TogglePictureMode after it, read a
                // stable copy even if GenerateData runs again on a worker thread.
                copyPictureModeData = new Dictionary<int, PictureModeData>(pictureModeData);


                // If no entry matches the current mode, currentIndex keeps the value GenerateData
                // left (0), and the first element becomes current.
                PictureModeCommon.PictureMode currentPictureMode =
                    PictureModeCommon.CurrentPictureMode();
                Elements = new Element[copyPictureModeData.Count];
                // Relies on keys 0..Count-1 all being present; a gap would make the dictionary
                // lookup throw.
                for (int i = 0; i < copyPictureModeData.Count; ++i)
                {
                    Elements[i] = copyPictureModeData[i].element;
                    if (currentPictureMode == copyPictureModeData[i].pictureMode)
                    {
                        currentIndex = i;
                    }
                }

                FSLogger.Debug($"currentIndex: {currentIndex}");
                CurrentElement = Elements[currentIndex];
            }
        }

        /// <summary>
        /// If the current mode is a Dim mode, stores it as the single entry at key 0 and returns
        /// true so GenerateData adds nothing more. With one entry, TogglePictureMode computes
        /// (0+1)%1 = 0 and sets the same mode again.
        /// </summary>
        private bool UpdateDimData()
        {
            PictureModeCommon.PictureMode currentMode = PictureModeCommon.CurrentPictureMode();
            // Evaluated lazily while the foreach walks pictureTypeData, so it stays in step with
            // the dictionary's contents.
            var modeDimQuery = from p in pictureTypeData
                where p.Value == PictureType.Dim
                select p.Key;
            foreach (var mode in modeDimQuery)
            {
                if (mode == currentMode)
                {
                    PictureModeData data = new PictureModeData
                    {
                        pictureMode = mode,
                        element = ElementByPictureMode(mode)
                    };
                    pictureModeData.Add(0, data);
                    FSLogger.Debug("Dim Picture mode: " + mode);
                    // Dim state
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Asks Avoc whether the PC standard mode applies. AVOC_ERROR_NONE and
        /// AVOC_ERROR_NOT_FROM_TVVIEW both count as true, and any other code or an exception gives
        /// false.
        /// </summary>
        private bool FlagPcPictureMode()
        {
            using (CheckDeadlock cd = new CheckDeadlock("FlagPcPictureMode"))
            {
                try
                {
                    LibavocEnum.AvocErrore ret = Avocd.AvocCheckPictureModeByMode(
                        LibavocEnum.AvocPictureModee.AVOC_PICTURE_MODE_STANDARD_PC);
                    FSLogger.Debug("AvocCheckPictureModeByMode return: " + ret);
                    if (ret != LibavocEnum.AvocErrore.AVOC_ERROR_NONE &&
                        ret != LibavocEnum.AvocErrore.AVOC_ERROR_NOT_FROM_TVVIEW)
                    {
                        FSLogger.Debug("GetPcPictureMode return false");
                        return false;
                    }
                    FSLogger.Debug("GetPcPictureMode return true");
                    return true;
                }
                catch (Exception e)
                {
                    FSLogger.Exception(e);
                    return false;
                }
            }
        }

        /// <summary>
        /// Builds a fresh element each call, passing the current settingEnable value. A mode with
        /// no UI mapping is logged and shown as Type.Dynamic.
        /// </summary>
        private Element ElementByPictureMode(PictureModeCommon.PictureMode pictureMode)
        {
            if (pictureUiData.ContainsKey(pictureMode))
            {
                return new PictureModeElement(this, pictureUiData[pictureMode], settingEnable);
            }
            FSLogger.Debug("Wrong Picture Mode: " + pictureMode);
            return new PictureModeElement(this, Type.Dynamic, settingEnable);
        }

        /// <summary>
        /// Finds the current mode in the snapshot and moves to the next position, wrapping at the
        /// end. For example, with 3 entries and the current mode at key 2, (2+1)%3 = 0 selects the
        /// first mode. The new mode is then stored through Avoc.
        /// </summary>
        private void TogglePictureMode()
        {
            using (CheckDeadlock cd = new CheckDeadlock("TogglePictureMode"))
            {
                try
                {
                    PictureModeCommon.PictureMode currentMode
                        = PictureModeCommon.CurrentPictureMode();

                    // Get Currnet Index
                    FSLogger.Debug(string.Format($"Previous currentIndex: {currentIndex}"));
                    // FirstOrDefault yields key 0 when the current mode is not in the snapshot, so
                    // the toggle then goes to position 1 (or 0 for a one-entry list). An empty
                    // snapshot makes the modulo below divide by zero, and the catch logs the
                    // error.
                    currentIndex = copyPictureModeData
                        .FirstOrDefault(obj => obj.Value.pictureMode == currentMode).Key;
                    FSLogger.Debug(string.Format($"Adjust currentIndex: {currentIndex}"));
                    // Change next picture mode index
                    currentIndex = (currentIndex + 1) % copyPictureModeData.Count;
                    // The cast that follows converts by underlying numeric value, so each
                    // PictureModeCommon.PictureMode must have the same number as its Avoc
                    // counterpart.
                    FSLogger.Debug(string.Format(
                        $"Set currentIndex: {currentIndex}, pictureMode: {copyPictureModeData[currentIndex].pictureMode}"));
                    // Set picture mode
                    int ret = Avocd.AvocSetPictureMode(
                        (LibavocEnum.AvocPictureModee)copyPictureModeData[currentIndex].pictureMode,
                        LibavocEnum.AvocSaveTypee.AVOC_SAVE_TYPE_STORE);
                    FSLogger.Debug("AvocSetPictureMode return: " + ret);
                }
                catch (Exception e)
                {
                    FSLogger.Exception(e);
                }
            }
        }

        /// <inheritdoc />
        public override void UpdateEnable()
        {
            // Recomputes the menu's enabled state first, then reads the cached result, so the
            // value applied is current.
            Singleton<CompSettingEnableChecker>.GetInstance().UpdateMenuEnable(CompSettingEnableChecker.PICTURE_MODE_MENU_ID);
            Singleton<CompSettingEnableChecker>.GetInstance()
                .FlagMenuEnableCache(CompSettingEnableChecker.PICTURE_MODE_MENU_ID, out bool enable);
            SetEnableStatus(enable);
        }

        /// <inheritdoc />
        public void OnChange(string key, bool changedValue)
        {
            FSLogger.Debug($"key: {key}, changedValue: {changedValue}");
            // Applies the value pushed by the enable checker directly, without recomputing it.
            SetEnableStatus(changedValue);
        }

        /// <summary>
        /// Fires after TIMER_UPDATE_DELAY and runs the rebuild directly, bypassing the PipSource
        /// check in UpdateAllElements. The flag is cleared under the same lock, so later events can
        /// update again.
        /// </summary>
        public bool OnTimer()
        {
            FSLogger.Debug("OnTimer");
            lock (autoLock)
            {
                UpdateAllElementsAsync();
                timerInProgress = false;
            }

            return false;
        }
    }
}
