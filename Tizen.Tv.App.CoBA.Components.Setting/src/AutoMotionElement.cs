/*
 * Holds one motion smoothing tile entry for a single UI type, with one menu item beneath it.
 * Update rebuilds the tile's UI JSON from the UI type and the dim flag, and UpdateEnable pushes a
 * new enabled state to the menu item and keeps the dim flag for the next Update.
 */
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;
using static Tizen.TV.Service.CoBA.Common.FSConfigAdapter;

namespace Tizen.Tv.App.CoBA.Components.Setting
{
    internal sealed class AutoMotionElement : SettingAcceleratorElementBase
    {
        private ResourceAutoMotion.UIType uiType;
        private bool flagDim;

        public AutoMotionElement(Tizen.TV.Service.CoBA.Core.Component parent, ResourceAutoMotion.UIType type, bool enable) : base(parent)
        {
            flagDim = false;
            FSLogger.Debug($"UIType: {type}, enable: {enable}");
            Menu = new System.Collections.Generic.List<Tizen.TV.Service.CoBA.BPI.MenuItem>
            {
                new AutoMotionMenuItem(this, enable),
            };

            uiType = type;
            // The dim flag is the inverse of the enable argument and feeds ResourceAutoMotion.Data
            // in Update.
            flagDim = !enable;
        }

        public override void Update()
        {
            UIJson = ResourceAutoMotion.Data(uiType, flagDim);
            FSLogger.Debug($"UIJson: {UIJson}");
        }

        public override void UpdateEnable(bool enable)
        {
            if (Menu != null)
            {
                foreach (var item in Menu)
                {
                    item.Enable = enable;
                    // Each item's Update is rerun after its Enable changes so its title is
                    // refreshed.
                    item.Update();
                }
            }
            // The dim flag is stored but UIJson changes only on the next Update call.
            flagDim = !enable;
        }
    }
}
