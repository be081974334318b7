/*
 * Accelerator element for captions that holds a single CaptionMenuItem. It builds its UI JSON from
 * the UI type and a dim flag, which is always the inverse of the enabled state.
 */
using System.Collections.Generic;
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Common.Wrapper.Config;
using Tizen.Tv.App.FirstScreen.Presentation;
using Tizen.TV.System.Config;

namespace Tizen.Tv.App.FirstScreen.Components.Setting
{
    internal sealed class CaptionElement : SettingAcceleratorElementBase
    {
        private ResourceCaption.EUIType uiType;
        private bool flagDim = false;

        public CaptionElement(Component parent, ResourceCaption.EUIType type, bool enable) : base(parent)
        {
            Menu = new List<MenuItem>();
            Menu.Add(new CaptionMenuItem(enable));
            uiType = type;
            // An element created with enable false starts dimmed.
            flagDim = !enable;
        }

        public override void Update()
        {
            UIJson = ResourceCaption.Data(uiType, flagDim);
        }

        /// <summary>
        /// UIJson is rebuilt only when the enabled state actually changes. For example, with
        /// flagDim false, UpdateEnable(true) returns early, while UpdateEnable(false) sets flagDim
        /// to true and regenerates the JSON.
        /// </summary>
        public override void UpdateEnable(bool enable)
        {
            if (enable == !flagDim)
            {
                return;
            }

            flagDim = !enable;
            UIJson = ResourceCaption.Data(uiType, flagDim);
        }
    }
}
