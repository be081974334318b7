using System.Collections.Generic;
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Presentation;

namespace Tizen.Tv.App.FirstScreen.Components.Setting
{
    /// <summary>
    /// SeniorModeElement
    /// </summary>
    internal sealed class SeniorModeElement : SettingAcceleratorElementBase
    {
        /// <summary>UI Type</summary>
        private ResourceSeniorMode.EUIType uiType;
        /// <summary>Dim</summary>
        private bool flagDim = false;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="parent">Parent.</param>
        /// <param name="type">UI Type.</param>
        /// <param name="enable">Enable.</param>
        public SeniorModeElement(Component parent, ResourceSeniorMode.EUIType type, bool enable)
            : base(parent)
        {
            // Create menu
            Menu = new List<MenuItem>();
            // The single menu item is always created; its constructor ignores the enable flag and
            // stays enabled.
            Menu.Add(new SeniorModeMenuItem(enable));

            // Set
            this.uiType = type;
            // Dim is stored inverted: flagDim true means the element is disabled.
            this.flagDim = !enable;
        }

        /// <summary>
        /// Update data
        /// </summary>
        public override void Update()
        {
            // Get resource
            UIJson = ResourceSeniorMode.Data(this.uiType, this.flagDim);
        }

        /// <summary>
        /// Update Dim
        /// </summary>
        /// <param name="enable">Enable</param>
        public override void UpdateEnable(bool enable)
        {
            // check
            if (enable == !flagDim)
            {
                // State already matches, so the UI resource is not rebuilt; only a real change
                // reloads UIJson.
                return;
            }

            // Set
            this.flagDim = !enable;

            // Get resource
            UIJson = ResourceSeniorMode.Data(this.uiType, this.flagDim);
        }
    }
}
