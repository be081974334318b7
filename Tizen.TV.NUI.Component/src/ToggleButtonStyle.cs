/*
 * Builds toggle button attributes for the white variant, from a shared instance created on first
 * use. GetAttr defaults the size to 82 by 84 and takes a white tooltip from TooltipStyle as wide
 * as the button. It gives every button state the same basic background, then swaps in the focus
 * highlight and, in high contrast, a different normal background. Any other style name returns
 * null after all of this is built.
 */
using Tizen.NUI;

namespace Tizen.TV.NUI
{
    internal class ToggleButtonStyle : Style
    {
        public static ToggleButtonStyle Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new ToggleButtonStyle();
                }
                return instance;
            }
        }

        internal override Control.Attributes GetAttr(string style, Tizen.NUI.Size newSize, bool enlargeState, EnlargeType enlargeType, bool highContrastState)
        {
            if (newSize == null)
            {
                newSize = new Size(82, 84, 0);
            }

            ToggleButton.Attributes attributes = new ToggleButton.Attributes()
            {
                TooltipGapToButton = 4,
            };

            TooltipStyle toolTipStyle = TooltipStyle.Instance;
            // The tooltip is requested at the button width by 116; for the default 82-wide button,
            // TooltipStyle returns an 82 by 116 bubble with 32-wide text. The cast turns a
            // non-tooltip result into null, and the check below replaces that with empty
            // attributes.
            attributes.TooltipAttrs = toolTipStyle.GetAttr("C_Tooltip_White", new Size(newSize.Width, 116, 0), enlargeState, enlargeType, highContrastState) as Tooltip.Attributes;

            if (attributes.TooltipAttrs == null)
            {
                attributes.TooltipAttrs = new Tooltip.Attributes();
            }

            for (int i = 0; i < (int)(ToggleButton.ButtonStates.MAX); i++)
            {
                // Set background image
                ImageAttributes images = new ImageAttributes()
                {
                    ParentOrigin = ParentOrigin.Center,
                    AnchorPoint = PivotPoint.Center,
                    ResourceURL = GetResourcePath() + "component/c_buttonbasic/c_basic_button_white_bg_normal_9patch.png",
                    Border = new Rectangle(4, 4, 5, 5),
                    Size = new Size(newSize.Width + 8, newSize.Height + 10, 0),
                };
                // Each state's image is 8 wider and 10 taller than the button, which is 90 by 94
                // by default.
                attributes.BackgroundAttrsArry[i] = images;
            }

            // For Focused background image
            attributes.BackgroundAttrsArry[(int)(ToggleButton.ButtonStates.FOCUSED)].ResourceURL = GetResourcePath() + "highlight/r_highlight_bg_focus_9patch.png";
            attributes.BackgroundAttrsArry[(int)(ToggleButton.ButtonStates.FOCUSED)].Border = new Rectangle(14, 14, 20, 20);
            // The focus highlight grows by 28 and 40 instead, to 110 by 124 by default, and gets
            // its own border for the highlight image.
            attributes.BackgroundAttrsArry[(int)(ToggleButton.ButtonStates.FOCUSED)].Size = new Size(newSize.Width + 28, newSize.Height + 40,0);

            // Set background image for high contrast mode
            if (highContrastState)
            {
                // Only the normal state changes in high contrast; the focused highlight stays as
                // set above.
                attributes.BackgroundAttrsArry[(int)(ToggleButton.ButtonStates.NORMAL)].ResourceURL = GetResourcePath() + "component/c_buttonbasic/c_basic_button_highcontrast_bg_normal_9patch.png";
                attributes.BackgroundAttrsArry[(int)(ToggleButton.ButtonStates.NORMAL)].Border = new Rectangle(6, 6, 7, 7);
            }

            switch (style)
            {
                // White toggle button variant
                case "C_ButtonToggle_White":
                    {
                        return attributes;
                    }

                default:
                    break;
            }

            return null;
        }

        private static ToggleButtonStyle instance = null;
        private ToggleButtonStyle() { }
    }
}
