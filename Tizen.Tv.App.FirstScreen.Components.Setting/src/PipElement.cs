/*
 * Accelerator element for picture-in-picture that owns one PipMenuItem and rebuilds UIJson from
 * its UI type and a dim flag, where the dim flag is the inverse of the last applied enable state.
 */
using System.Collections.Generic;
using Tizen.Tv.App.FirstScreen.Components;
using PMDefs = Tizen.Tv.App.FirstScreen.PMDefs;

namespace Tizen.Tv.App.FirstScreen.Components.Setting
{
    internal sealed class PipElement : SettingAcceleratorElementBase
    {
        private ResourcePip.EUIType uiType;
        private bool flagDim = false;

        public PipElement(
            Components.Component parent,
            ResourcePip.EUIType type,
            bool enable
        ) : base(parent)
        {
            Menu = new List<Presentation.MenuItem>();
            Menu.Add(new PipMenuItem(enable));
            uiType = type;
            flagDim = !enable;
        }

        public override void Update()
        {
            UIJson = ResourcePip.Data(uiType, flagDim);
        }

        public override void UpdateEnable(bool enable)
        {
            // Returns early when the state is unchanged. Otherwise the menu items get the new
            // state before flagDim and UIJson are refreshed.
            if (enable == !flagDim) {
                return;
            }

            if (Menu != null) {
                foreach (Presentation.MenuItem item in Menu) {
                    item.Enable = enable;
                    item.Update();
                }
            }

            flagDim = !enable;
            UIJson = ResourcePip.Data(uiType, flagDim);
        }
    }
}
