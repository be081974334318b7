/*
 * Represents one game mode option, built with one settings menu item and turned into UI JSON by
 * ResourceGameMode from its type, a dim flag and, for On only, the current game boost state. The
 * dim flag is always the inverse of the last enable value, and UpdateEnable also pushes that value
 * to each menu item.
 */
using CoBAServiceBPI = Tizen.TV.Service.CoBA.BPI;
using CoBAServiceCommon = Tizen.TV.Service.CoBA.Common;
using CoBAServiceCore = Tizen.TV.Service.CoBA.Core;

using System;
using System.Collections.Generic;
using Tizen.TV.Service.CoBA.BPI;

namespace Tizen.Tv.App.CoBA.Components.Setting
{
    internal sealed class GameModeElement : SettingAcceleratorElementBase
    {
        private ResourceGameMode.UIType uiType;
        /// <summary>
        /// Held as the inverse of enable; UIJson only reflects a new value after the next Update.
        /// </summary>
        private bool flagDim = false;

        public GameModeElement(CoBAServiceCore.Component parent, ResourceGameMode.UIType type, bool enable) : base(parent)
        {
            Menu = new List<CoBAServiceBPI.MenuItem>();
            Menu.Add(new GameModeSettingMenuItem(this, enable));
            ChangeMenuVisibility();
            uiType = type;
            flagDim = !enable;
        }

        public override void Update()
        {
            UIJson = UIData();
        }

        /// <summary>
        /// Each menu item gets the new enable value and refreshes itself before the element's own
        /// dim flag changes.
        /// </summary>
        public override void UpdateEnable(bool enable)
        {
            if (Menu != null)
            {
                foreach (var m in Menu)
                {
                    m.Enable = enable;
                    m.Update();
                }
            }

            flagDim = !enable;
        }

        private String UIData()
        {
            // Only the On element asks Avoc for game boost; all other types pass false.
            switch (uiType)
            {
                case ResourceGameMode.UIType.On:
                    return ResourceGameMode.Data(uiType, flagDim, FlagGameModeBoost());
            }

            return ResourceGameMode.Data(uiType, flagDim, false);
        }

        /// <summary>
        /// Returns true only when AvocGetGameBoost succeeds and reports ON; a failed call or an
        /// exception gives false.
        /// </summary>
        private bool FlagGameModeBoost()
        {
            using (new CoBAServiceCommon.CheckDeadlock("FlagGameModeBoost"))
            {
                try
                {
                    Tizen.TV.System.Avoc.LibavocEnum.AvocSettingOnOffe flag;
                    if (Tizen.TV.System.Avoc.Avocd.AvocGetGameBoost(out flag) == Tizen.TV.System.Avoc.LibavocEnum.AvocErrore.AVOC_ERROR_NONE)
                    {
                        CoBAServiceCommon.FSLogger.Debug($"AvocGetGameBoost: {flag}");
                        return flag == Tizen.TV.System.Avoc.LibavocEnum.AvocSettingOnOffe.AVOC_SETTING_ON;
                    }
                    else
                    {
                        CoBAServiceCommon.FSLogger.Error("AvocGetGameBoost is failed");
                    }
                }
                catch (Exception e)
                {
                    CoBAServiceCommon.FSLogger.Exception(e);
                }
                return false;
            }
        }
    }
}
