/*
 * Menu element for one caption state, holding a single menu item and a dim flag that is the
 * inverse of the enable value. Update rebuilds the UI data from the fixed UI type and that flag.
 */
using System.Collections.Generic;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;

namespace Tizen.Tv.App.CoBA.Components.Setting
{
    /// <summary>
    /// SettingCaptionOnOff menu element
    /// </summary>
    internal sealed class CaptionElement : SettingAcceleratorElementBase
    {
        private ResourceCaption.UIType uiType;
        private bool flagDim = false;

        public CaptionElement(Component parent, ResourceCaption.UIType type, bool enable) : base(parent)
        {
            Menu = new List<MenuItem>();
            Menu.Add(new CaptionMenuItem(this, enable));
            ChangeMenuVisibility();

            uiType = type;
            flagDim = !enable;
        }

        public override void Update()
        {
            UIJson = ResourceCaption.Data(uiType, flagDim);
        }

        public override void UpdateEnable(bool enable)
        {
            FSLogger.Debug($"enable: {enable}, flagDim: {flagDim}");
            // This only records the flag, and the UI data picks it up on the next Update.
            flagDim = !enable;
        }
    }
}
