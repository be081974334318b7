using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Tizen.TV.System.Avoc;
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Common.Util;
using Tizen.Tv.App.FirstScreen.Manager.Source;
using Tizen.Tv.App.FirstScreen.Presentation;

namespace Tizen.Tv.App.FirstScreen.Components.Setting
{
    /// <summary>
    /// Quick-access game mode setting (FirstScreen's, built from CoBA's): the element list holds Off and On,
    /// plus Auto when the engine supports it, and the selected element tracks the mode read from Avoc.
    /// </summary>
    public sealed class CompSettingGameMode : CompSettingAcceleratorBase, OnBPIListener
    {
        public static readonly string CLASS_ID = "s/setting.layer.gamemode";

        /// <summary>
        /// Values double as element indexes: Off=0, On=1, Auto=2, matching the order GenerateElements builds.
        /// </summary>
        private enum GameMode
        {
            Off = 0,
            On,
            Auto
        }

        private bool autoModeEnable = false;
        private int currentIndex = 0;
        private SourceManager.CurrentSourceEvent delegateCurrentSourceEvent = null;

        public CompSettingGameMode(Component parent, string instanceId) : base(parent, CLASS_ID, instanceId)
        {
            GenerateElements();
            SetCurrentElement();
        }

        public static Component Alloc(Component parent, string instanceId)
        {
            return new CompSettingGameMode(parent, instanceId);
        }

        private void SetCurrentElement()
        {
            try
            {
                var gameMode = CurrentGameMode();
                currentIndex = Convert.ToInt32(gameMode);
                Logger.Debug($"autoModeEnable: {autoModeEnable}, gameMode: {gameMode}, index: {currentIndex}");
                // With only two elements, an Auto reading gives index 2, past the end: Off is shown.
                if (Elements.Length <= currentIndex)
                {
                    Logger.Debug("Avoc return game mode as AUTO, but element do not include Auto, just set Off");
                    currentIndex = 0;
                }
                CurrentElement = Elements[currentIndex];
            }
            catch (Exception e)
            {
                Logger.Exception(e);
            }
        }

        public void OnBPIEvent(BPIEvent e)
        {
            if (e == BPIEvent.ShowFinished)
            {
                // The mode is reread each time the bar finishes showing; the list is rebuilt only when it moved.
                var gameMode = CurrentGameMode();
                int index = Convert.ToInt32(gameMode);
                Logger.Debug($"index: {index}, currentIndex: {currentIndex}");
                if (index != currentIndex)
                {
                    UpdateCurrentElement();
                }
            }
        }

        private void GenerateElements()
        {
            autoModeEnable = GameModeCommon.FlagSupportAutoMode();
            Logger.Debug($"autoModeEnable: {autoModeEnable}");
            if (autoModeEnable)
            {
                Elements = new Element[3] {
                    new GameModeElement(this, ResourceGameMode.EUIType.Off, settingEnable),
                    new GameModeElement(this, ResourceGameMode.EUIType.On, settingEnable),
                    new GameModeElement(this, ResourceGameMode.EUIType.Auto, settingEnable)
                };
            }
            else
            {
                Elements = new Element[2] {
                    new GameModeElement(this, ResourceGameMode.EUIType.Off, settingEnable),
                    new GameModeElement(this, ResourceGameMode.EUIType.On, settingEnable)
                };
            }
        }

        public override void Run(int syncCount = 0)
        {
            base.Run(syncCount);
            RegisterUpdateHandler();
        }

        public override void OnExit()
        {
            base.OnExit();
            UnregisterUpdateHandler();
        }

        public override void UpdateByOnShow()
        {
            base.UpdateByOnShow();
            UpdateCurrentElement();
        }

        public override bool WantToMaintainLastFocus()
        {
            var callerAppId = Singleton<Vdb>.GetInstance().Data(Vdb.StringKey.CallerAppId);
            Logger.Debug("CallerAppId: " + callerAppId);
            // Focus is kept only when the menu app launched this, for the game mode or device manager request.
            if (callerAppId != "org.tizen.menu")
            {
                return false;
            }

            var controlData = Singleton<Vdb>.GetInstance().Data(Vdb.StringKey.AppControlData);
            Logger.Debug("AppControlData: " + controlData);
            if (controlData == null || controlData == "")
            {
                return false;
            }

            var dataDictionary = JsonConvert.DeserializeObject<Dictionary<string, string>>(controlData);
            return dataDictionary.ContainsKey("type") && (dataDictionary["type"] == "game-mode-setting" || dataDictionary["type"] == "device-manager");
        }

        public override string VoiceSelectCommandSid()
        {
            return "COM_SID_GAME_MODE";
        }

        public override void OnSelected(Element element)
        {
            lock (autoLock)
            {
                base.OnSelected(element);

                // While the mode is unusable, the notice is shown and the mode stays.
                if (GameModeCommon.ShowDisableInfomation())
                {
                    return;
                }

                // The mode is reread from Avoc after setting it, so the tile shows the stored mode.
                ToggleGameMode();
                SetCurrentElement();
                UpdateItem();
                KPIManager.SendSelect(this);
            }
        }

        public override string AcceleratorInfo()
        {
            return "GA_" + CurrentGameMode().ToString();
        }

        private void RegisterUpdateHandler()
        {
            BPI.GetInstance().RegisterEvent(this);
            Avocd.PictureModeChanged += OnAvocChanged;
            Avocd.PictureSettingPeriod += OnAvocChanged;
            Avocd.GameItemChanged += OnAvocChanged;
            delegateCurrentSourceEvent = new SourceManager.CurrentSourceEvent(OnCurrentSourceChanged);
            SourceManager.GetInstance().RegisterEventHandler(delegateCurrentSourceEvent);
            UpdateEnableStatus();
        }

        private void UnregisterUpdateHandler()
        {
            BPI.GetInstance().UnregisterEvent(this);
            Avocd.PictureModeChanged -= OnAvocChanged;
            Avocd.PictureSettingPeriod -= OnAvocChanged;
            Avocd.GameItemChanged -= OnAvocChanged;
            SourceManager.GetInstance().UnregisterEventHandler(delegateCurrentSourceEvent);
            delegateCurrentSourceEvent = null;
        }

        private void OnAvocChanged(object sender, EventArgs e)
        {
            Logger.Debug("OnAvocChanged");
            UpdateCurrentElement();
        }

        private void OnCurrentSourceChanged(object sender, CurrentSourceEventArgs e)
        {
            Logger.Debug("OnCurrentSourceChanged sourceID: " + e?.sourceID);
            UpdateCurrentElement();
        }

        private void UpdateCurrentElement()
        {
            // In standby the engine state is not read, so the element list is left unchanged.
            if (IsStandByMode())
            {
                Logger.Debug("Skip update stand by powerstate");
                return;
            }

            lock (autoLock)
            {
                GenerateElements();
                SetCurrentElement();
                UpdateEnableStatus();
                UpdateElements();
                UpdateItem();
            }
        }

        /// <summary>
        /// Any failure or unknown value reads as Off, so callers always get a valid index.
        /// </summary>
        private GameMode CurrentGameMode()
        {
            using (new CheckDeadlock("CurrentGameMode"))
            {
                try
                {
                    if (Avocd.AvocGetGameMode(LibavocEnum.AvocSaveTypee.AVOC_SAVE_TYPE_MIRRORING, out LibavocEnum.AvocGameModee gameMode) == (int)LibavocEnum.AvocErrore.AVOC_ERROR_NONE)
                    {
                        Logger.Debug("AvocGetGameMode: " + gameMode.ToString());
                        if (gameMode == LibavocEnum.AvocGameModee.AVOC_GAME_MODE_ON)
                        {
                            return GameMode.On;
                        }
                        else if (gameMode == LibavocEnum.AvocGameModee.AVOC_GAME_MODE_AUTO)
                        {
                            return GameMode.Auto;
                        }
                    }
                    else
                    {
                        Logger.Error("AvocGetGameMode is failed");
                    }
                    return GameMode.Off;
                }
                catch (Exception e)
                {
                    Logger.Exception(e);
                    return GameMode.Off;
                }
            }
        }

        /// <summary>
        /// Cycle: Off to On, On to Auto when supported or else Off, and Auto to Off.
        /// </summary>
        private void ToggleGameMode()
        {
            var gameMode = CurrentGameMode();
            if (gameMode == GameMode.Off)
            {
                gameMode = GameMode.On;
            }
            else if (gameMode == GameMode.On && autoModeEnable)
            {
                gameMode = GameMode.Auto;
            }
            else
            {
                gameMode = GameMode.Off;
            }
            Logger.Debug("Set gamemode: " + gameMode.ToString());
            using (new CheckDeadlock("ToggleGameMode AvocSetGameMode"))
            {
                try
                {
                    // A failure is only logged; the tile shows what Avoc reads back.
                    if (Avocd.AvocSetGameMode(LibavocEnum.AvocSaveTypee.AVOC_SAVE_TYPE_MIRRORING, (LibavocEnum.AvocGameModee)gameMode) != (int)LibavocEnum.AvocErrore.AVOC_ERROR_NONE)
                    {
                        Logger.Error("AvocSetGameMode is failed");
                    }
                }
                catch (Exception e)
                {
                    Logger.Exception(e);
                }
            }
        }

        /// <summary>
        /// The tile is enabled when any one of game mode, its auto mode or its settings is usable.
        /// </summary>
        public override bool UpdateEnableStatus(bool flagByOnShow = false)
        {
            bool flagEnable = GameModeCommon.FlagGameModeEnable();
            Logger.Debug($"flagEnable: {flagEnable}");
            if (settingEnable == flagEnable)
            {
                return false;
            }
            settingEnable = flagEnable;
            UpdateEnableItem();
            return true;
        }
    }
}
