/*
 * Provides the single menu entry of a colour-space tile. Its title comes from the colour-space
 * text resource, and selecting it reports a menu-select KPI, then either launches the setting app
 * on the colour-space page or shows why the entry is disabled.
 */
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Core;

namespace Tizen.Tv.App.CoBA.Components.Setting
{
    /// <summary>
    /// Menu Item class for ColorSpace.
    /// </summary>
    public sealed class ColorSpaceMenuItem : CompSettingMenuBase
    {
        /// <summary>
        /// The owning element, passed with this item to the KPI report on selection.
        /// </summary>
        private Element parent;
        public ColorSpaceMenuItem(Element parent, bool enable)
        {
            this.parent = parent;
            ID = "ColorSpaceSetting";
            Enable = enable;
        }

        public override void Update()
        {
            Title = ResourceColorSpace.Text(ResourceColorSpace.TextType.ColorSpaceSetting);
        }

        public override string VoiceMenuCommandSid()
        {
            return "TV_SID_PICTURE_COLOR_SPACE_SETTINGS";
        }

        public override void OnSelected()
        {
            base.OnSelected();
            KPIManager.SendMenuSelect(this, parent);

            // Enable is given in the constructor and can be changed later by the owning element's
            // UpdateEnable.
            if (Enable)
            {
                CompSettingCommon.LaunchSettingApp("colorspace-mode", CompSettingCommon.RelocateType.None);
            }
            else
            {
                ColorSpaceCommon.ShowDisableInfomation();
            }
        }
    }
}
