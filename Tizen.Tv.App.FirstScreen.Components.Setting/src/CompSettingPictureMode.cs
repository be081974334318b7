/*
 * Builds and maintains the picture-mode setting tile, whose elements are the picture modes the
 * user can cycle through. The constructor fills two lookup tables (mode to category, mode to UI
 * type) and then calls GenerateElements. GenerateElements lists only the current mode when it is a
 * Dim mode, the PC modes when the PC check passes, and otherwise falls back to UpdateNormalData.
 * Selecting the tile advances currentIndex cyclically and asks Avocd to store the next mode. Run
 * creates a 2-second timer and subscribes to picture-mode, config and source events, and OnExit
 * unsubscribes them. Each event reaches UpdateAllElements, which defers the rebuild through the
 * timer while the display reads as off, then regenerates the elements on a worker task.
 */
using System;
using System.Threading.Tasks;
using System.Linq;
using System.Collections.Generic;
using Tizen.TV.System.Avoc;

using Ws = Tizen.Tv.App.FirstScreen.Common.Wrapper;
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Domain.Library;
using Tizen.Tv.App.FirstScreen.Manager.Source;
using Tizen.Tv.App.FirstScreen.Presentation;
using Tizen.Tv.App.FirstScreen.Presentation.Library;
using Tizen.Tv.App.FirstScreen.Components;
using Newtonsoft.Json;

namespace Tizen.Tv.App.FirstScreen.Components.Setting
{
    public sealed partial class CompSettingPictureMode : CompSettingAcceleratorBase, Ws.Config.IConfigIntListener, ITimer
    {
        /// <summary>
        /// Identifier passed to the base constructor; Alloc builds instances with it.
        /// </summary>
        public static readonly string CLASS_ID = "s/setting.layer.picturemode";

        /// <summary>
        /// Kept in a field so UnregisterUpdateHandler can remove the same delegate instance that
        /// RegisterUpdateHandler added.
        /// </summary>
        private SourceManager.CurrentSourceEvent delegateCurrentSourceEvent = null;

        /// <summary>
        /// Delay for one deferred update; OnTimer returns false, so each Start gives a single
        /// callback.
        /// </summary>
        private static readonly uint TIMER_UPDATE_DELAY = 2000;  // 2 seconds

        /// <summary>
        /// Category of each picture mode; UpdateDimData and UpdatePcData filter this table by value
        /// to decide which modes the tile offers.
        /// </summary>
        private Dictionary<PictureModeCommon.EPictureMode, EPictureType> pictureTypeData = new Dictionary<PictureModeCommon.EPictureMode, EPictureType>();
        /// <summary>
        /// Several modes share a UI type, e.g. CalNightHdr is drawn as CalNight, Entertain as
        /// Dynamic and HdrPlus as SdrPlus.
        /// </summary>
        private Dictionary<PictureModeCommon.EPictureMode, ResourcePictureMode.EUIType> pictureUiData = new Dictionary<PictureModeCommon.EPictureMode, ResourcePictureMode.EUIType>();
        /// <summary>
        /// Keyed by list position 0..n-1, so a key is also the index of the matching entry in
        /// Elements.
        /// </summary>
        private Dictionary<int, PictureModeData> pictureModeData = new Dictionary<int, PictureModeData>();

        /// <summary>
        /// Position in Elements and pictureModeData of the mode shown as current; reset to 0 on
        /// every rebuild.
        /// </summary>
        private int currentIndex = 0;
        private CSTimer updateTimer = null;
        /// <summary>
        /// True while a deferred update waits on updateTimer; while set, UpdateAllElements returns
        /// at once.
        /// </summary>
        private bool timerInProgress = false;

        public CompSettingPictureMode(Component parent, string instanceId) : base(parent, CLASS_ID, instanceId)
        {
            // Both tables must be filled before GenerateElements, which reads them to classify
            // modes and build elements.
            InitializePictureTypeData();
            InitializePictureUiData();
            GenerateElements();
        }
        ~CompSettingPictureMode()
        {
        }

        public override void Run(int syncCount = 0)
        {
            base.Run(syncCount);
            try
            {
                // The timer is created here rather than in the constructor; SetHandler makes
                // OnTimer its callback.
                updateTimer = BPI.GetInstance().GetLibrary().GetTimer(TIMER_UPDATE_DELAY);
                updateTimer.SetHandler(this);
            }
            catch (Exception e)
            {
                Logger.Error($"Can't create timer {e.Message}");
            }
            // Registered after the timer exists, because the handlers can reach UpdateAllElements,
            // which starts the timer.
            RegisterUpdateHandler();
            lock (autoLock)
            {
                // Elements already exist from the constructor, so this only refreshes their
                // display.
                UpdateElements();
            }
        }
        public override void OnExit()
        {
            base.OnExit();
            // Removes the four subscriptions made in RegisterUpdateHandler.
            UnregisterUpdateHandler();
        }
        public override void UpdateByOnShow()
        {
            Logger.Debug("UpdateByOnShow");

            base.UpdateByOnShow();

            UpdateAllElements();
        }
        public override string VoiceSelectCommandSid()
        {
            return "UID_P_MODE";
        }

        public override bool WantToMaintainLastFocus()
        {
           // Focus is kept only when the caller is the menu app and its app-control JSON has
           // "type" equal to "backlight"; e.g. {"type":"backlight"} gives true, while
           // {"type":"sound"} or an empty string gives false.
           string callerAppId = Vdb.GetInstance().Data(Vdb.StringKey.CallerAppId);
            Logger.Debug($"CallerAppId: {callerAppId}");
            if (callerAppId != "org.tizen.menu")
            {
                return false;
            }

            string appControlData = Vdb.GetInstance().Data(Vdb.StringKey.AppControlData);
            Logger.Debug($"AppControlData: {appControlData}");
            if (appControlData == null || appControlData == "")
            {
                return false;
            }

            // The app-control data is read as a flat string-to-string JSON object.
            var aCData = JsonConvert.DeserializeObject<Dictionary<string, string>>(appControlData);
            if(aCData.ContainsKey("type") && aCData["type"] == "backlight")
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
                base.OnSelected(element);
                // When disable information is shown, the selection stops after the base handling
                // and the mode is not changed.
                if (PictureModeCommon.ShowDisableInfomation())
                {
                    return;
                }
                // TogglePictureMode moves currentIndex to the next entry, and CurrentElement is
                // then set to match it before the item is redrawn.
                TogglePictureMode();
                CurrentElement = Elements[currentIndex];
                UpdateItem();

                // Reported only after the mode has been switched.
                KPIManager.SendSelect(this);
            }
        }

        public override string AcceleratorInfo()
        {
            // Produces "PM_" plus the enum name of the current mode, e.g. "PM_Movie".
            return "PM_" + PictureModeCommon.CurrentPictureMode().ToString();
        }

        private void RegisterUpdateHandler()
        {
            Avocd.PictureModeChanged += OnAvocPictureModeChanged;
            // Both config keys are delivered to OnChange, which tells them apart.
            Ws.Config.ConfigAdapter.GetInstance().RegisterConfigIntChanged(Ws.Config.ConfigAdapter.EIntKey.PmState, this);
            Ws.Config.ConfigAdapter.GetInstance().RegisterConfigIntChanged(Ws.Config.ConfigAdapter.EIntKey.DisplayStatus, this);

            // Stored so the identical delegate can be unregistered in OnExit.
            delegateCurrentSourceEvent = new SourceManager.CurrentSourceEvent(OnCurrentSourceChanged);
            SourceManager.GetInstance().RegisterEventHandler(delegateCurrentSourceEvent);
        }
        private void UnregisterUpdateHandler()
        {
            Avocd.PictureModeChanged -= OnAvocPictureModeChanged;
            Ws.Config.ConfigAdapter.GetInstance().UnregisterConfigIntChanged(Ws.Config.ConfigAdapter.EIntKey.PmState, this);
            Ws.Config.ConfigAdapter.GetInstance().UnregisterConfigIntChanged(Ws.Config.ConfigAdapter.EIntKey.DisplayStatus, this);
            SourceManager.GetInstance().UnregisterEventHandler(delegateCurrentSourceEvent);
            delegateCurrentSourceEvent = null;
        }
        public void OnChange(Ws.Config.ConfigAdapter.EIntKey key, int changedValue)
        {
            Logger.Debug($"OnCommonConfigChanged key : {key} /changedValue: {changedValue}");
            switch (key)
            {
                // A picture-mode state change always requests a full rebuild.
                case Ws.Config.ConfigAdapter.EIntKey.PmState:
                    UpdateAllElements();
                    break;
                case Ws.Config.ConfigAdapter.EIntKey.DisplayStatus:
                    // Only the value 1 is handled, and only when an update is queued; the pending
                    // timer is stopped and the update runs now instead of waiting.
                    if (changedValue == 1 && timerInProgress)
                    {   //When display is on and we queued update request with timer, then cancel this timer and update now. SEE-21054.
                        updateTimer.Stop(true);
                        // Cleared before the call, otherwise UpdateAllElements would see the
                        // pending flag and return without updating.
                        timerInProgress = false;
                        UpdateAllElements();
                    }
                    break;
                default:
                    break;
            }
        }
        private void OnCurrentSourceChanged(object sender, CurrentSourceEventArgs e)
        {
            Logger.Debug("OnCurrentSourceChanged sourceID: " + e?.sourceID);
            UpdateAllElements();
        }
        private void OnAvocPictureModeChanged(object sender, AvocPictureModeChangedEventArgs e)
        {
            Logger.Debug("OnAvocPictureModeChanged ");

            // The bounds check keeps pictureModeData[currentIndex] valid. If the mode at
            // currentIndex already equals the reported one (e.g. after this tile set it), the
            // rebuild is skipped.
            if (pictureModeData != null && pictureModeData.Count > currentIndex)
            {
                PictureModeCommon.EPictureMode currentPictureMode = PictureModeCommon.CurrentPictureMode();
                Logger.Debug($"currentPictureMode: {currentPictureMode}, pictureModeData[currentIndex].pictureMode: {pictureModeData[currentIndex].pictureMode}");
                if (pictureModeData[currentIndex].pictureMode == currentPictureMode)
                {
                    Logger.Debug("Same Mode do not update");
                    return;
                }
            }
            UpdateAllElements();
        }

        private void UpdateAllElements()
        {
            Logger.Debug("UpdateAllElements");

            // No rebuild happens in standby.
            if (IsStandByMode())
            {
                Logger.Debug("Skip update stand by powerstate");
                return;
            }
            Logger.Debug($"timerInProgress:{timerInProgress}");
            // A queued update is already pending, so this request is dropped; OnTimer will rebuild
            // later.
            if (timerInProgress)
            {
                return;
            }
            int result = 0;
            // Failing to read DisplayStatus is treated the same as a value of 0 (display off): the
            // rebuild is postponed by TIMER_UPDATE_DELAY.
            if (!(Ws.Config.ConfigAdapter.GetInstance().GetConfigInt(Ws.Config.ConfigAdapter.EIntKey.DisplayStatus, out result)) || result == 0)
            {   //When display is off, queue update request and call timer. SEE-21054
                updateTimer.Start();
                timerInProgress = true;
                return;
            }
            lock (autoLock)
            {
                // The lock covers only starting the async method; its worker-thread part takes
                // autoLock again inside GenerateElements.
                UpdateAllElementsAsync();
            }
        }

        private async void UpdateAllElementsAsync()
        {
            Logger.Debug("UpdateAllElementsAsync");

            // GenerateElements queries Avocd, so it runs on a thread-pool task instead of the
            // calling thread.
            await Task.Run(() =>
            {
                GenerateElements();
            });

            // After the await, the elements and item are refreshed under autoLock.
            lock (autoLock)
            {
                UpdateElements();
                UpdateItem();
            }
        }

        private void InitializePictureTypeData()
        {
            pictureTypeData.Add(PictureModeCommon.EPictureMode.Dynamic, EPictureType.NormalType);
            pictureTypeData.Add(PictureModeCommon.EPictureMode.Standard, EPictureType.NormalType);
            pictureTypeData.Add(PictureModeCommon.EPictureMode.Natural, EPictureType.NormalType);
            pictureTypeData.Add(PictureModeCommon.EPictureMode.Movie, EPictureType.NormalType);

            pictureTypeData.Add(PictureModeCommon.EPictureMode.CalNight, EPictureType.CalType);
            pictureTypeData.Add(PictureModeCommon.EPictureMode.CalDay, EPictureType.CalType);
            pictureTypeData.Add(PictureModeCommon.EPictureMode.CalNightHdr, EPictureType.CalType);
            pictureTypeData.Add(PictureModeCommon.EPictureMode.CalDayHdr, EPictureType.CalType);

            pictureTypeData.Add(PictureModeCommon.EPictureMode.Entertain, EPictureType.PcType);
            pictureTypeData.Add(PictureModeCommon.EPictureMode.PcStandard, EPictureType.PcType);

            pictureTypeData.Add(PictureModeCommon.EPictureMode.Senior, EPictureType.Dim);
            pictureTypeData.Add(PictureModeCommon.EPictureMode.Game, EPictureType.Dim);
            pictureTypeData.Add(PictureModeCommon.EPictureMode.GameHdr, EPictureType.Dim);

            pictureTypeData.Add(PictureModeCommon.EPictureMode.PcGame, EPictureType.Dim);
            pictureTypeData.Add(PictureModeCommon.EPictureMode.PcGameHdr, EPictureType.Dim);

            pictureTypeData.Add(PictureModeCommon.EPictureMode.SdrPlus, EPictureType.Dim);
            pictureTypeData.Add(PictureModeCommon.EPictureMode.HdrPlus, EPictureType.Dim);

            pictureTypeData.Add(PictureModeCommon.EPictureMode.SeeColors, EPictureType.Dim);
        }

        private void InitializePictureUiData()
        {
            pictureUiData.Add(PictureModeCommon.EPictureMode.Dynamic, ResourcePictureMode.EUIType.Dynamic);
            pictureUiData.Add(PictureModeCommon.EPictureMode.Standard, ResourcePictureMode.EUIType.Standard);
            pictureUiData.Add(PictureModeCommon.EPictureMode.Natural, ResourcePictureMode.EUIType.Natural);
            pictureUiData.Add(PictureModeCommon.EPictureMode.Movie, ResourcePictureMode.EUIType.Movie);

            pictureUiData.Add(PictureModeCommon.EPictureMode.CalNight, ResourcePictureMode.EUIType.CalNight);
            pictureUiData.Add(PictureModeCommon.EPictureMode.CalDay, ResourcePictureMode.EUIType.CalDay);
            pictureUiData.Add(PictureModeCommon.EPictureMode.CalNightHdr, ResourcePictureMode.EUIType.CalNight);
            pictureUiData.Add(PictureModeCommon.EPictureMode.CalDayHdr, ResourcePictureMode.EUIType.CalDay);

            pictureUiData.Add(PictureModeCommon.EPictureMode.Entertain, ResourcePictureMode.EUIType.Dynamic);
            pictureUiData.Add(PictureModeCommon.EPictureMode.PcStandard, ResourcePictureMode.EUIType.Standard);

            pictureUiData.Add(PictureModeCommon.EPictureMode.Senior, ResourcePictureMode.EUIType.Senior);
            pictureUiData.Add(PictureModeCommon.EPictureMode.Game, ResourcePictureMode.EUIType.Game);
            pictureUiData.Add(PictureModeCommon.EPictureMode.PcGame, ResourcePictureMode.EUIType.Game);
            pictureUiData.Add(PictureModeCommon.EPictureMode.GameHdr, ResourcePictureMode.EUIType.GameHdr);
            pictureUiData.Add(PictureModeCommon.EPictureMode.PcGameHdr, ResourcePictureMode.EUIType.GameHdr);

            pictureUiData.Add(PictureModeCommon.EPictureMode.SdrPlus, ResourcePictureMode.EUIType.SdrPlus);
            pictureUiData.Add(PictureModeCommon.EPictureMode.HdrPlus, ResourcePictureMode.EUIType.SdrPlus);

            pictureUiData.Add(PictureModeCommon.EPictureMode.SeeColors, ResourcePictureMode.EUIType.SeeColors);
        }

        private void GenerateElements()
        {
            lock (autoLock)
            {
                // Runs the enable check before any element is built; each new element receives
                // settingEnable.
                UpdateEnableStatus(false);

                currentIndex = 0;
                pictureModeData.Clear();

                // Priority is Dim, then PC, then normal; the first builder that returns true
                // supplies the whole list.
                if (!UpdateDimData())
                {
                    if (!UpdatePcData())
                    {
                        UpdateNormalData();
                    }
                }
                // If the current mode is not in the list, currentIndex stays 0. E.g. with
                // [Entertain, PcStandard] and current PcStandard, currentIndex becomes 1.
                PictureModeCommon.EPictureMode currentPictureMode = PictureModeCommon.CurrentPictureMode();
                Elements = new Element[pictureModeData.Count];
                for (int i = 0; i < pictureModeData.Count; ++i)
                {
                    Elements[i] = pictureModeData[i].element;
                    if (currentPictureMode == pictureModeData[i].pictureMode)
                    {
                        currentIndex = i;
                    }
                }
                Logger.Debug($"currentIndex: {currentIndex}");
                CurrentElement = Elements[currentIndex];
            }
        }
        private bool UpdateDimData()
        {
            PictureModeCommon.EPictureMode currentPictureMode = PictureModeCommon.CurrentPictureMode();
            // When the current mode is a Dim mode, the list holds only that mode at key 0, so
            // toggling gives (0 + 1) % 1 = 0 and the tile cannot cycle.
            var enumerateDimData = pictureTypeData.Where(p => p.Value == EPictureType.Dim).Select(p => p.Key);
            foreach (PictureModeCommon.EPictureMode dimModes in enumerateDimData)
            {
                if (dimModes == currentPictureMode)
                {
                    var data = new PictureModeData()
                    {
                        pictureMode = dimModes,
                        element = ElementByPictureMode(dimModes)
                    };
                    pictureModeData.Add(0, data);
                    Logger.Debug("Dim Picture mode: " + dimModes.ToString());
                    return true;
                }
            }
            return false;
        }
        private bool UpdatePcData()
        {
            if (!FlagPcPictureMode())
            {
                return false;
            }

            // Keys count up from 0, so they match the indexes GenerateElements uses.
            int i = 0;
            var enumeratePcData = pictureTypeData.Where(p => p.Value == EPictureType.PcType).Select(p => p.Key);
            foreach (PictureModeCommon.EPictureMode pcModes in enumeratePcData)
            {
                var data = new PictureModeData()
                {
                    pictureMode = pcModes,
                    element = ElementByPictureMode(pcModes)
                };
                pictureModeData.Add(i++, data);
            }
            return true;
        }
        private bool FlagPcPictureMode()
        {
            using (new CheckDeadlock("FlagPcPictureMode"))
            {
                try
                {
                    // Asks Avocd about one fixed mode value. AVOC_ERROR_NONE and
                    // AVOC_ERROR_INVALID_MODE both count as PC modes being available; any other
                    // result or an exception yields false.
                    LibavocEnum.AvocErrore result = Avocd.AvocCheckPictureModeByMode((LibavocEnum.AvocPictureModee)65541);
                    Logger.Debug("AvocCheckPictureModeByMode return: " + result.ToString());
                    if (result != LibavocEnum.AvocErrore.AVOC_ERROR_NONE && result != LibavocEnum.AvocErrore.AVOC_ERROR_INVALID_MODE)
                    {
                        Logger.Debug("GetPcPictureMode return false");
                        return false;
                    }

                    Logger.Debug("GetPcPictureMode return true");
                    return true;
                }
                catch (Exception e)
                {
                    Logger.Exception(e);
                    return false;
                }
            }
        }

        private Element ElementByPictureMode(PictureModeCommon.EPictureMode pictureMode)
        {
            // A mode without a UI mapping is logged and drawn with the Dynamic UI type.
            if (pictureUiData.ContainsKey(pictureMode))
            {
                return new PictureModeElement(this, pictureUiData[pictureMode], settingEnable);
            }
            else
            {
                Logger.Debug("Wrong Picture Mode: " + pictureMode.ToString());
                return new PictureModeElement(this, ResourcePictureMode.EUIType.Dynamic, settingEnable);
            }
        }
        private void TogglePictureMode()
        {
            using (new CheckDeadlock("TogglePictureMode"))
            {
                try
                {
                    // Wraps around the end of the list; e.g. with 3 entries, index 2 becomes (2 +
                    // 1) % 3 = 0.
                    currentIndex = (currentIndex + 1) % pictureModeData.Count;
                    Logger.Debug("Set pictureMode: "
                        + pictureModeData[currentIndex].pictureMode.ToString());

                    // The common mode enum is cast straight to the Avoc enum, so the mode is sent
                    // by its numeric value and saved with the store save type.
                    var ret = Avocd.AvocSetPictureMode(
                        (LibavocEnum.AvocPictureModee)pictureModeData[currentIndex].pictureMode, LibavocEnum.AvocSaveTypee.AVOC_SAVE_TYPE_STORE);
                    // The result is only logged; currentIndex has already moved whatever Avocd
                    // returns.
                    Logger.Debug("AvocSetPictureMode return: " + ret.ToString());
                }
                catch (Exception e)
                {
                    Logger.Exception(e);
                }
            }
        }

        /// <summary>
        /// Check Enable/Disable and information for picture mode
        /// </summary>
        /// <returns> true if Enable do not update UI</returns>
        public override bool UpdateEnableStatus(bool flagByOnShow = false)
        {
            // With flagByOnShow set, the check is skipped and false is returned, because the
            // OnShow handling performs it.
            if (flagByOnShow)
            {
                Logger.Debug("Will be update by current compoent OnShow Event");
                return false;
            }

            // Otherwise the check is delegated to the base overload with the picture-mode menu id.
            return UpdateEnableStatus(CompSettingEnableChecker.PICTURE_MODE_MENU_ID);
        }

        /// <summary>
        /// Implement FirstScreen.Presentation.Library.ITimer.OnTimer.
        /// is called when updateTimer timeout with 2s.
        /// </summary>
        /// <returns>return is true, update timer is repeated every 2s.</returns>
        /// FirstScreen.Presentation.Library.CSTimer.SetHandler()
        public bool OnTimer()
        {
            Logger.Debug("OnTimer");
            // The rebuild is started and the pending flag cleared under the same lock, so
            // UpdateAllElements can queue again afterwards.
            lock (autoLock)
            {
                UpdateAllElementsAsync();
                timerInProgress = false;
            }
            // Returning false keeps the timer from repeating.
            return false;
        }
        private enum EPictureType
        {
            NormalType,
            CalType,
            PcType,
            Dim
        }
        /// <summary>
        /// Pairs a mode with the element drawn for it; being a struct, the dictionary stores
        /// copies.
        /// </summary>
        private struct PictureModeData
        {
            public PictureModeCommon.EPictureMode pictureMode;
            public Element element;
        }
    }
}
