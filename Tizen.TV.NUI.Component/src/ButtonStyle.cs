/*
 * Builds Button.Attributes presets for three basic-button styles through a lazily created single
 * instance. Each call first fills the parts shared by every style. These are the tooltip
 * attributes from TooltipStyle, five background image entries sized to newSize, a larger focus
 * background in slot 1 and a high-contrast normal background in slot 0. The style switch then
 * fills per-slot text or icon attributes. Index 1 is paired with the "Focused" font state, 3 with
 * "DisableFocused", 4 with "Selected", and 0 and 2 with "Normal". An unknown style returns null,
 * and the attributes built so far are discarded.
 */
using Tizen.NUI;

namespace Tizen.TV.NUI
{
    internal class ButtonStyle : Style
    {
        private static ButtonStyle instance = null;
        public static ButtonStyle Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new ButtonStyle();
                }
                return instance;
            }
        }

        private ButtonStyle()
        {
        }

        internal override Control.Attributes GetAttr(string style, Size newSize, bool enlargeState, EnlargeType enlargeType, bool highContrastState)
        {
            TNLog.I("ButtonStyle Attributes ++++++++++++++++++++++++");
            Button.Attributes attr = new Button.Attributes()
            {
                TooltipGapToButton = 8.0f,
            };

            TooltipStyle tooltipstyle = TooltipStyle.Instance;
            // The tooltip keeps the button's width but has a fixed height of 116. If TooltipStyle
            // returns null or another type, the as-cast yields null and default tooltip attributes
            // are used instead.
            attr.TooltipAttrs = tooltipstyle.GetAttr("C_Tooltip_White", new Size(newSize.Width, 116, 0.0f), enlargeState, enlargeType, highContrastState) as Tooltip.Attributes;
            if (attr.TooltipAttrs == null)
            {
                attr.TooltipAttrs = new Tooltip.Attributes();
            }

            //Background
            for (int index = 0; index < 5; index++)
            {
                // A new ImageAttributes is made on each pass, so the five slots never share an
                // object and the later overrides of slots 0 and 1 touch only those slots. This
                // loop assumes BGAttrsArry already holds at least five slots.
                ImageAttributes bgAttr = new ImageAttributes()
                {
                    PositionUsesAnchorPoint = true,
                    ParentOrigin = ParentOrigin.Center,
                    AnchorPoint = PivotPoint.Center,
                    ResourceURL = GetResourcePath() + "component/c_buttonbasic/c_basic_button_white_bg_normal_9patch.png",
                    Border = new Rectangle(4, 4, 5, 5),
                    Size = new Size(newSize.Width, newSize.Height, 0.0f),
                };
                TNLog.I("ButtonStyle BgAttr ++++++++++++++++++++++++" + (newSize.Width + 8.0f));
                attr.BGAttrsArry[index] = bgAttr;
            }
            //Focus
            attr.BGAttrsArry[1].ResourceURL = GetResourcePath() + "highlight/r_highlight_bg_focus_9patch.png";
            // The focus background uses its own 9-patch border and is 14 wider and 24 taller than
            // the button. A 300x80 button gets a 314x104 focus image, centred on the button.
            attr.BGAttrsArry[1].Border = new Rectangle(14, 14, 20, 20);
            attr.BGAttrsArry[1].Size = new Size(newSize.Width + 14.0f, newSize.Height + 24.0f, 0.0f);

            if(highContrastState)
            {
                // High contrast swaps only the normal background in slot 0. The other slots keep
                // the white or focus images set above.
                attr.BGAttrsArry[0].ResourceURL = GetResourcePath() + "component/c_buttonbasic/c_basic_button_highcontrast_bg_normal_9patch.png";
                attr.BGAttrsArry[0].Border = new Rectangle(6, 6, 7, 7);
            }
            switch (style)
            {
                // Uses the TITLE2 text style with a fixed 48-high box, 42 narrower than the
                // button. A 300-wide button gets 258-wide text.
                case "C_ButtonBasic_WhiteText":
                {
                    TNLog.I("C_BUTTONBASIC_WHITETEXT   ++++++++++++++++++++++++");
                    //Text
                    for (int index = 0; index < 5; index++)
                    {
                        if (index == 1)
                            attr.TextAttrsArry[index] = FontStyle.GetAttribute("R_BLACKTEXT_TITLE2", "Focused", enlargeState, enlargeType, highContrastState);
                        else if (index == 3 )
                            attr.TextAttrsArry[index] = FontStyle.GetAttribute("R_BLACKTEXT_TITLE2", "DisableFocused", enlargeState, enlargeType, highContrastState);
                        else if (index == 4 )
                            attr.TextAttrsArry[index] = FontStyle.GetAttribute("R_BLACKTEXT_TITLE2", "Selected", enlargeState, enlargeType, highContrastState);
                        else
                            attr.TextAttrsArry[index] = FontStyle.GetAttribute("R_BLACKTEXT_TITLE2", "Normal", enlargeState, enlargeType, highContrastState);
                        // Each text box is centred in the button and its text is centred within
                        // the box.
                        attr.TextAttrsArry[index].HorizontalAlignment = HorizontalAlignment.Center;
                        attr.TextAttrsArry[index].VerticalAlignment = VerticalAlignment.Center;
                        attr.TextAttrsArry[index].PositionUsesAnchorPoint = true;
                        attr.TextAttrsArry[index].ParentOrigin = ParentOrigin.Center;
                        attr.TextAttrsArry[index].AnchorPoint = PivotPoint.Center;
                        TNLog.I("C_BUTTONBASIC_WHITETEXT   ++++++++++++++++++++++++" + newSize.Width);
                        attr.TextAttrsArry[index].Size = new Size(newSize.Width - 42.0f, 48, 0.0f);
                    }

                    return attr;
                }

                // Same slot-to-state mapping as the plain text style, but using the smaller BODY2
                // text style.
                case "C_ButtonBasic_WhiteText_Expand":
                {
                    TNLog.I("C_BUTTONBASIC_WHITETEXT_EXPAND   ++++++++++++++++++++++++");
                    //Text
                    for (int index = 0; index < 5; index++)
                    {
                        if (index == 1)
                            attr.TextAttrsArry[index] = FontStyle.GetAttribute("R_BLACKTEXT_BODY2", "Focused", enlargeState, enlargeType, highContrastState);
                        else if (index == 3)
                            attr.TextAttrsArry[index] = FontStyle.GetAttribute("R_BLACKTEXT_BODY2", "DisableFocused", enlargeState, enlargeType, highContrastState);
                        else if (index == 4)
                            attr.TextAttrsArry[index] = FontStyle.GetAttribute("R_BLACKTEXT_BODY2", "Selected", enlargeState, enlargeType, highContrastState);
                        else
                            attr.TextAttrsArry[index] = FontStyle.GetAttribute("R_BLACKTEXT_BODY2", "Normal", enlargeState, enlargeType, highContrastState);
                        attr.TextAttrsArry[index].HorizontalAlignment = HorizontalAlignment.Center;
                        attr.TextAttrsArry[index].VerticalAlignment = VerticalAlignment.Center;
                        attr.TextAttrsArry[index].PositionUsesAnchorPoint = true;
                        attr.TextAttrsArry[index].ParentOrigin = ParentOrigin.Center;
                        attr.TextAttrsArry[index].AnchorPoint = PivotPoint.Center;
                        TNLog.I("C_BUTTONBASIC_WHITETEXT_EXPAND   ++++++++++++++++++++++++" + newSize.Width);
                        // Only enlarged text-only mode gets a taller text box, 44 instead of 36.
                        // Other enlarge modes keep 36.
                        if ((enlargeState == true) && (enlargeType == EnlargeType.TextOnly))
                        {
                            attr.TextAttrsArry[index].Size = new Size(newSize.Width - 42.0f, 44, 0.0f);
                        }
                        else
                        {
                            attr.TextAttrsArry[index].Size = new Size(newSize.Width - 42.0f, 36, 0.0f);
                        }

                    }

                    return attr;
                }

                // Each of the five icon slots gets a centred placement but no image or size. Text
                // slots are left as Button.Attributes created them.
                case "C_ButtonBasic_WhiteIcon":
                {
                    TNLog.I("C_BUTTONBASIC_WHITEICON   ++++++++++++++++++++++++");
                    //Icon
                    for (int index = 0; index < 5; index++)
                    {
                        ImageAttributes iconAttr = new ImageAttributes()
                        {
                            PositionUsesAnchorPoint = true,
                            ParentOrigin = ParentOrigin.Center,
                            AnchorPoint = PivotPoint.Center
                        };
                        attr.IconAttrsArry[index] = iconAttr;
                    }
                    return attr;
                }
            }

            // Reached only for style names not handled above.
            return null;
        }
    }
}
