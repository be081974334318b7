/*
 * Shows the game mode setting as Off and On elements, plus Auto when the device reports Auto
 * support, and keeps the selected element in step with the mode that Avoc reports for the
 * mirroring save type. Selecting the component steps the mode to the next value through Avoc and
 * then re-reads it. While the component runs (Run to OnExit), Avoc picture and game events, source
 * changes and the GUI ShowFinished event rebuild the elements and reselect the current one. The
 * enabled state is the OR of three cached flags from CompSettingEnableChecker, refreshed by
 * UpdateEnable and by its change callbacks.
 */
using System;
using System.Collections.Generic;
using Common = Tizen.TV.Service.CoBA.Common;
using CoBAServiceCore = Tizen.TV.Service.CoBA.Core;

namespace Tizen.Tv.App.CoBA.Components.Setting
{
    public sealed class CompSettingGameMode : CompSettingAcceleratorBase, Tizen.TV.Service.CoBA.BPI.OnBPIListener, IEnableListener
    {
        public static readonly string CLASS_ID = "s/setting.layer.gamemode";

        /// <summary>
        /// The numeric values Off=0, On=1, Auto=2 serve both as indexes into Elements and as the
        /// value cast to the Avoc game mode enum in ToggleGameMode, so their order matters.
        /// </summary>
        private enum GameMode
        {
            Off = 0,
            On,
            Auto
        }

        /// <summary>
        /// Refreshed by GenerateElements on each rebuild; ToggleGameMode uses it to decide whether
        /// On moves to Auto or back to Off.
        /// </summary>
        private bool autoModeEnable = false;
        /// <summary>
        /// Index of the element last selected from the Avoc mode; OnBPIEvent compares a fresh read
        /// against it to detect an outside change.
        /// </summary>
        private int currentIndex = 0;
        /// <summary>
        /// Kept in a field so that UnregisterUpdateHandler removes the same delegate instance that
        /// RegisterUpdateHandler added.
        /// </summary>
        private CoBAServiceCore.Manager.SourceManager.CurrentSourceEvent delegateCurrentSourceEvent = null;

        public CompSettingGameMode(Tizen.TV.Service.CoBA.Core.Component parent, string instanceId) : base(parent, CLASS_ID, instanceId)
        {
            // Elements must exist before SetCurrentElement indexes into them.
            GenerateElements();
            SetCurrentElement();
        }

        /// <summary>
        /// Maps the Avoc mode to an element index, for example On gives 1 and selects Elements[1];
        /// Auto gives 2, which only exists when three elements were built.
        /// </summary>
        private void SetCurrentElement()
        {
            try
            {
                var gameMode = CurrentGameMode();
                currentIndex = Convert.ToInt32(gameMode);
                Common.FSLogger.Debug($"autoModeEnable: {autoModeEnable}, gameMode: {gameMode}, index: {currentIndex}");
                // With only two elements, Auto (index 2) is out of range and falls back to Off at
                // index 0.
                if (Elements.Length <= currentIndex)
                {
                    // Avoc return game mode as AUTO, but element do not include Auto, just set Off
                    Common.FSLogger.Debug("Avoc return game mode as AUTO, but element do not include Auto, just set Off");
                    currentIndex = 0;
                }
                CurrentElement = Elements[currentIndex];
            }
            catch (Exception e)
            {
                // Any failure is logged and leaves CurrentElement as it was.
                Common.FSLogger.Exception(e);
            }
        }

        /// <summary>
        /// Re-reads the mode each time the GUI finishes showing, and only rebuilds when it differs
        /// from the index last selected.
        /// </summary>
        public void OnBPIEvent(Tizen.TV.Service.CoBA.BPI.BPIEvent e)
        {
            if (e == Tizen.TV.Service.CoBA.BPI.BPIEvent.ShowFinished)
            {
                Common.FSLogger.Debug("GUI ShowFinished");
                var gameMode = CurrentGameMode();
                int index = Convert.ToInt32(gameMode);
                Common.FSLogger.Debug($"index: {index}, currentIndex: {currentIndex}");
                if (index != currentIndex)
                {
                    GenerateElements();
                    SetCurrentElement();
                    UpdateEnable();
                }
            }
        }

        private void GenerateElements()
        {
            // Read again on each call, so a rebuild picks up a change in Auto support.
            autoModeEnable = GameModeCommon.FlagSupportAutoMode();
            Common.FSLogger.Error($"autoModeEnable: {autoModeEnable}");
            // Builds fresh elements each time, all taking the base settingEnable value; every
            // caller calls SetCurrentElement afterwards because the old CurrentElement belongs to
            // the replaced array.
            if (autoModeEnable)
            {
                Elements = new Tizen.TV.Service.CoBA.BPI.Element[3]{
                    new GameModeElement(this, ResourceGameMode.UIType.Off, settingEnable),
                    new GameModeElement(this, ResourceGameMode.UIType.On, settingEnable),
                    new GameModeElement(this, ResourceGameMode.UIType.Auto, settingEnable)
                };
            }
            else
            {
                Elements = new Tizen.TV.Service.CoBA.BPI.Element[2]{
                    new GameModeElement(this, ResourceGameMode.UIType.Off, settingEnable),
                    new GameModeElement(this, ResourceGameMode.UIType.On, settingEnable)
                };
            }
        }

        ~CompSettingGameMode()
        {

        }

        public override void Run(int syncCount  = 0)
        {
            base.Run(syncCount);

            // Handlers are attached only while the component runs and removed in OnExit.
            RegisterUpdateHandler();
        }

        public override void OnExit()
        {
            base.OnExit();

            UnregisterUpdateHandler();
        }

        public static CoBAServiceCore.Component Alloc(CoBAServiceCore.Component parent, string instanceId)
        {
            return new CompSettingGameMode(parent, instanceId);
        }

        /// <summary>
        /// Returns true only when the caller is org.tizen.menu and the app control data is a JSON
        /// object whose "type" is "game-mode-setting" or "device-manager"; any other caller, or
        /// null or empty data, gives false.
        /// </summary>
        public override bool WantToMaintainLastFocus()
        {
            var callerAppId = Common.Singleton<CoBAServiceCore.Vdb>.GetInstance().Data(CoBAServiceCore.Vdb.StringKey.CallerAppId);
            Common.FSLogger.Debug("CallerAppId: " + callerAppId);
            if (callerAppId != "org.tizen.menu")
            {
                return false;
            }

            var controlData = Common.Singleton<CoBAServiceCore.Vdb>.GetInstance().Data(CoBAServiceCore.Vdb.StringKey.AppControlData);
            Common.FSLogger.Debug("AppControlData: " + controlData);
            if (controlData == null || controlData == "")
            {
                return false;
            }

            // The data is parsed as a flat string-to-string dictionary.
            var dataDictionary = Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<string, string>>(controlData);
            if (dataDictionary.ContainsKey("type") && (dataDictionary["type"] == "game-mode-setting" || dataDictionary["type"]== "device-manager"))
            {
                return true;
            }

            return false;
        }

        public override string VoiceSelectCommandSid()
        {
            return "COM_SID_GAME_MODE";
        }

        public override void OnSelected(Tizen.TV.Service.CoBA.BPI.Element element)
        {
            base.OnSelected(element);

            // When ShowDisableInfomation returns true the mode is left unchanged and no KPI is
            // sent.
            if (GameModeCommon.ShowDisableInfomation())
            {
                return;
            }

            ToggleGameMode();
            // The selected element is taken from a fresh Avoc read, so it shows the mode Avoc
            // reports after the set call, not the value ToggleGameMode computed.
            SetCurrentElement();
            UpdateItem();
            CoBAServiceCore.KPIManager.SendSelect(this);
        }

        public override string AcceleratorInfo()
        {
            // Uses the enum name, for example "GA_On" or "GA_Auto".
            return "GA_" + CurrentGameMode().ToString();
        }

        /// <summary>
        /// Subscribes to Avoc picture mode, picture setting and game item events, source changes
        /// and the three enable keys, then syncs the enabled state once.
        /// </summary>
        private void RegisterUpdateHandler()
        {
            Tizen.TV.Service.CoBA.BPI.BPIFactory.GetInstance().RegisterEvent(this);
            Tizen.TV.System.Avoc.Avocd.PictureModeChanged += OnAvocPictureModeChanged;
            Tizen.TV.System.Avoc.Avocd.PictureSettingPeriod += OnAvocPictureSettingChanged;
            Tizen.TV.System.Avoc.Avocd.GameItemChanged += OnAvocGameModeChanged;
            delegateCurrentSourceEvent = new CoBAServiceCore.Manager.SourceManager.CurrentSourceEvent(OnCurrentSourceChanged);
            CoBAServiceCore.Manager.SourceManager.GetInstance().RegisterEventHandler(delegateCurrentSourceEvent);
            Common.Singleton<CompSettingEnableChecker>.GetInstance().RegisterEnableChanged(CompSettingEnableChecker.GAME_MODE, this);
            Common.Singleton<CompSettingEnableChecker>.GetInstance().RegisterEnableChanged(CompSettingEnableChecker.GAME_MODE_AUTO, this);
            Common.Singleton<CompSettingEnableChecker>.GetInstance().RegisterEnableChanged(CompSettingEnableChecker.GAME_MODE_SETTING, this);

            UpdateEnable();
        }

        private void OnAvocGameModeChanged(object sender, Tizen.TV.System.Avoc.AvocGameItemChangedEventArgs e)
        {
            Common.FSLogger.Debug("OnAvocGameModeChanged");
            UpdateCurrentElement();
        }

        private void OnAvocPictureSettingChanged(object sender, Tizen.TV.System.Avoc.AvocPictureSettingPeriodEventArgs e)
        {
            Common.FSLogger.Debug("OnAvocPictureSettingChanged");
            UpdateCurrentElement();
        }

        /// <summary>
        /// Removes each subscription made in RegisterUpdateHandler, clearing the stored source
        /// delegate afterwards.
        /// </summary>
        private void UnregisterUpdateHandler()
        {
            Tizen.TV.Service.CoBA.BPI.BPIFactory.GetInstance().UnregisterEvent(this);
            Tizen.TV.System.Avoc.Avocd.PictureModeChanged -= OnAvocPictureModeChanged;
            Tizen.TV.System.Avoc.Avocd.PictureSettingPeriod -= OnAvocPictureSettingChanged;
            Tizen.TV.System.Avoc.Avocd.GameItemChanged -= OnAvocGameModeChanged;
            CoBAServiceCore.Manager.SourceManager.GetInstance().UnregisterEventHandler(delegateCurrentSourceEvent);
            delegateCurrentSourceEvent = null;
            Common.Singleton<CompSettingEnableChecker>.GetInstance().UnregisterEnableChanged(CompSettingEnableChecker.GAME_MODE, this);
            Common.Singleton<CompSettingEnableChecker>.GetInstance().UnregisterEnableChanged(CompSettingEnableChecker.GAME_MODE_AUTO, this);
            Common.Singleton<CompSettingEnableChecker>.GetInstance().UnregisterEnableChanged(CompSettingEnableChecker.GAME_MODE_SETTING, this);
        }

        private void OnCurrentSourceChanged(object sender, CoBAServiceCore.Manager.CurrentSourceEventArgs e)
        {
            Common.FSLogger.Debug("OnCurrentSourceChanged sourceID: " + (e?.sourceID));
            UpdateCurrentElement();
        }

        private void OnAvocPictureModeChanged(object sender, Tizen.TV.System.Avoc.AvocPictureModeChangedEventArgs e)
        {
            Common.FSLogger.Debug("OnAvocPictureModeChanged");
            UpdateCurrentElement();
        }

        /// <summary>
        /// All Avoc and source events come through here; in standby nothing is rebuilt.
        /// </summary>
        private void UpdateCurrentElement()
        {
            if (IsStandByMode())
            {
                Common.FSLogger.Debug("Skip update stand by powerstate");
                return;
            }

            GenerateElements();
            SetCurrentElement();
            UpdateEnable();
        }

        /// <summary>
        /// Reads the mirroring-save-type mode from Avoc; ON maps to On, AUTO to Auto, and any other
        /// value, a failed call or an exception maps to Off.
        /// </summary>
        private GameMode CurrentGameMode()
        {
            // The Avoc call is wrapped in a CheckDeadlock scope named for this method.
            using (var d = new Common.CheckDeadlock("CurrentGameMode"))
            {
                try
                {
                    Tizen.TV.System.Avoc.LibavocEnum.AvocGameModee gameMode = Tizen.TV.System.Avoc.LibavocEnum.AvocGameModee.AVOC_GAME_MODE_OFF;
                    if (Tizen.TV.System.Avoc.Avocd.AvocGetGameMode(Tizen.TV.System.Avoc.LibavocEnum.AvocSaveTypee.AVOC_SAVE_TYPE_MIRRORING, out gameMode) == (int) Tizen.TV.System.Avoc.LibavocEnum.AvocErrore.AVOC_ERROR_NONE)
                    {
                        Common.FSLogger.Debug("AvocGetGameMode: " + gameMode.ToString());
                        if (gameMode == Tizen.TV.System.Avoc.LibavocEnum.AvocGameModee.AVOC_GAME_MODE_ON)
                        {
                            return GameMode.On;
                        }
                        else if (gameMode == Tizen.TV.System.Avoc.LibavocEnum.AvocGameModee.AVOC_GAME_MODE_AUTO)
                        {
                            return GameMode.Auto;
                        }
                    }
                    else
                    {
                        Common.FSLogger.Error("AvocGetGameMode is failed");
                    }
                    return GameMode.Off;
                }
                catch (Exception e)
                {
                    Common.FSLogger.Exception(e);
                    return GameMode.Off;
                }
            }
        }

        /// <summary>
        /// Steps Off to On, Auto to Off, and On to Auto when Auto is supported or to Off when it is
        /// not.
        /// </summary>
        private GameMode ToggleGameMode()
        {
            var gameMode = CurrentGameMode();
            if (gameMode == GameMode.Off)
            {
                gameMode = GameMode.On;
            }
            else if (gameMode == GameMode.Auto)
            {
                gameMode = GameMode.Off;
            }
            else
            {
                if (autoModeEnable)
                {
                    gameMode = GameMode.Auto;
                }
                else
                {
                    gameMode = GameMode.Off;
                }
            }
            Common.FSLogger.Debug("Set gamemode: " + gameMode.ToString());
            using (new Common.CheckDeadlock("ToggleGameMode AvocSetGameMode"))
            {
                try
                {
                    // The local enum is cast by number to the Avoc enum, so On (1) is sent as the
                    // Avoc value 1.
                    if (Tizen.TV.System.Avoc.Avocd.AvocSetGameMode(Tizen.TV.System.Avoc.LibavocEnum.AvocSaveTypee.AVOC_SAVE_TYPE_MIRRORING, (Tizen.TV.System.Avoc.LibavocEnum.AvocGameModee)gameMode) != (int) Tizen.TV.System.Avoc.LibavocEnum.AvocErrore.AVOC_ERROR_NONE)
                    {
                        // A failed set is only logged; the returned value is still the intended
                        // mode.
                        Common.FSLogger.Error("AvocSetGameMode is failed");
                    }
                }
                catch (Exception e)
                {
                    Common.FSLogger.Exception(e);
                }
            }
            return gameMode;
        }

        /// <summary>
        /// Asks the checker to recompute all three keys before reading their cached flags.
        /// </summary>
        public override void UpdateEnable()
        {
            Common.FSLogger.Debug("UpdateEnable");
            Common.Singleton<CompSettingEnableChecker>.GetInstance().UpdateMenuEnable(CompSettingEnableChecker.GAME_MODE);
            Common.Singleton<CompSettingEnableChecker>.GetInstance().UpdateMenuEnable(CompSettingEnableChecker.GAME_MODE_AUTO);
            Common.Singleton<CompSettingEnableChecker>.GetInstance().UpdateMenuEnable(CompSettingEnableChecker.GAME_MODE_SETTING);
            UpdateEnableStatus();
        }

        /// <summary>
        /// The key and value are only logged; the status is recomputed from all three cached flags.
        /// </summary>
        public void OnChange(string key, bool changedValue)
        {
            Common.FSLogger.Debug($"key: {key}, changedValue: {changedValue}");
            UpdateEnableStatus();
        }

        private void UpdateEnableStatus()
        {
            bool gameEnable;
            Common.Singleton<CompSettingEnableChecker>.GetInstance().FlagMenuEnableCache(CompSettingEnableChecker.GAME_MODE, out gameEnable);
            bool gameAutoEnable;
            Common.Singleton<CompSettingEnableChecker>.GetInstance().FlagMenuEnableCache(CompSettingEnableChecker.GAME_MODE_AUTO, out gameAutoEnable);
            bool gameSettingEnable;
            Common.Singleton<CompSettingEnableChecker>.GetInstance().FlagMenuEnableCache(CompSettingEnableChecker.GAME_MODE_SETTING, out gameSettingEnable);
            // Enabled when any one flag is set, for example false, false, true gives true.
            bool flagEnable = gameEnable | gameAutoEnable | gameSettingEnable;
            Common.FSLogger.Debug($"flagEnable: {flagEnable}, gameEnable: {gameEnable}, gameAutoEnable: {gameAutoEnable}, gameSettingEnable: {gameSettingEnable}");
            SetEnableStatus(flagEnable);
        }
    }
}
