/*
 * Represents one colour-space tile of the setting accelerator. It holds a UI type and a dim flag,
 * owns a single menu item that opens the colour-space setting, and renders its UI JSON from both
 * on Update.
 */
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Core;
using System.Collections.Generic;

namespace Tizen.Tv.App.CoBA.Components.Setting
{
    /// <summary>
    /// Component's Element
    /// </summary>
    internal sealed class ColorSpaceElement : SettingAcceleratorElementBase
    {
        private ResourceColorSpace.UIType uiType;
        /// <summary>
        /// The dim flag is the inverse of the enable flag, and both the constructor and
        /// UpdateEnable set it that way.
        /// </summary>
        private bool flagDim = false;

        public ColorSpaceElement(Component parent, ResourceColorSpace.UIType type, bool enable) : base(parent)
        {
            FSLogger.Debug($"UIType: {type}, enable: {enable}");
            Menu = new List<MenuItem>() { new ColorSpaceMenuItem(this, enable) };
            uiType = type;
            flagDim = !enable;
        }

        public override void Update()
        {
            // The JSON is built from the stored UI type and the current dim flag, so a change made
            // by UpdateEnable appears only after the next Update.
            UIJson = ResourceColorSpace.Data(uiType, flagDim);
            FSLogger.Debug("UIJson: " + UIJson);
        }

        public override void UpdateEnable(bool enable)
        {
            if (Menu != null)
            {
                foreach (MenuItem item in Menu)
                {
                    // Each menu item takes the new enable state and refreshes itself before the
                    // element's own dim flag follows.
                    item.Enable = enable;
                    item.Update();
                }
            }
            flagDim = !enable;
        }
    }
}
