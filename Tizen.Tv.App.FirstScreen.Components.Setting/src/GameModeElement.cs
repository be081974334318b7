/*
 * Game mode accelerator entry with a single menu item. Its dim flag is the inverse of enabled, and
 * UIJson is rebuilt from ResourceGameMode for the fixed UI type whenever Update runs or the
 * enabled state really changes.
 */
using System.Collections.Generic;
using Tizen.Tv.App.FirstScreen.Presentation;
using ResourceGameMode = Tizen.Tv.App.FirstScreen.Components.Setting.ResourceGameMode;

namespace Tizen.Tv.App.FirstScreen.Components.Setting
{
    internal sealed class GameModeElement : SettingAcceleratorElementBase
    {
        private ResourceGameMode.EUIType uiType;
        private bool flagDim = false;
        public GameModeElement(Components.Component parent, ResourceGameMode.EUIType type, bool enable) : base(parent)
        {
            Menu = new List<MenuItem>();
            Menu.Add(new GameModeSettingMenuItem(enable));
            uiType = type;
            flagDim = !enable;
        }
        public override void Update()
        {
            UIJson = ResourceGameMode.Data(uiType, flagDim);
        }
        public override void UpdateEnable(bool enable)
        {
            // Returns early when enable already matches the current state, so UIJson is only
            // rebuilt on a real change.
            if(enable == !flagDim)
            {
                return;
            }
            else
            {
                flagDim = !enable;
                UIJson = ResourceGameMode.Data(uiType, flagDim);
            }
        }
    }
}
