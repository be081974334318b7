/*
 * Represents the network tile's single element, which carries a status menu item and a settings
 * menu item. Update rebuilds UIJson from the stored UI type and flagDim. UpdateEnable pushes the
 * enable state into both menu items, refreshes them, and stores the dim flag for the next Update.
 */
using System.Collections.Generic;

using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Core;

using FSLogger = Tizen.TV.Service.CoBA.Common.FSLogger;

namespace Tizen.Tv.App.CoBA.Components.Setting
{
    internal sealed class NetworkElement : SettingAcceleratorElementBase
    {
        private ResourceNetwork.UIType uiType;
        private bool flagDim;

        public NetworkElement(Component parent, ResourceNetwork.UIType type, bool enable) : base(parent)
        {
            flagDim = false;
            Menu = new List<MenuItem>()
            {
                new NetworkStatusMenuItem(this, enable),
                new NetworkSettingsMenuItem(this, enable)
            };
            ChangeMenuVisibility();
            uiType = type;
            // Disabled means dimmed. The menu items created above receive the same enable value
            // directly.
            flagDim = (enable) == false;
            FSLogger.Debug("EUIType: " + uiType.ToString());
        }

        public override void Update()
        {
            UIJson = ResourceNetwork.Data(uiType, flagDim);
        }

        public override void UpdateEnable(bool enable)
        {
            if (Menu != null)
            {
                foreach (MenuItem item in Menu)
                {
                    item.Enable = enable;
                    item.Update();
                }
            }
            flagDim = (enable == false);
        }
    }
}
