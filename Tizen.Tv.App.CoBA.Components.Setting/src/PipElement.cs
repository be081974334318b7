/*
 * Represents one PIP accelerator element for a fixed UI type, owning a single PipMenuItem. flagDim
 * holds the negated enable state and feeds the UI JSON built in Update.
 */
using System.Collections.Generic;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.BPI;

namespace Tizen.Tv.App.CoBA.Components.Setting
{
    internal sealed class PipElement : SettingAcceleratorElementBase
    {
        private ResourcePip.UIType uiType;
        private bool flagDim = false;

        public PipElement(Component parent, ResourcePip.UIType type, bool enable) : base(parent)
        {
            Menu = new List<MenuItem>();
            Menu.Add(new PipMenuItem(this, enable));
            ChangeMenuVisibility();
            this.uiType = type;
            flagDim = !enable;
        }

        public override void Update()
        {
            // Rebuilds UIJson from the UI type and the current dim flag.
            UIJson = ResourcePip.Data(uiType, flagDim);
        }

        public override void UpdateEnable(bool enable)
        {
            if(Menu != null)
            {
                foreach (MenuItem menu in Menu)
                {
                    menu.Enable = enable;
                    menu.Update();
                }
            }
            // The new dim flag takes effect only at the next Update call; this method does not
            // rebuild UIJson.
            flagDim = !enable;
        }
    }
}
