/*
 * Builds the layout and image attributes for a spin control in its single supported look,
 * "C_SpinControl_White", through a lazily created shared instance. GetAttr fills five parallel
 * entries each for background, up arrow, down arrow and text with identical normal-state values.
 * It then overwrites index 1 with focus resources and a larger background, and points index 4's
 * arrows at the focus images. All sizes derive from the requested size, or 140x64 when none is
 * given, and the margins it reports match the widths it subtracts.
 */
namespace Tizen.TV.NUI
{
    using Tizen.NUI;

    internal class SpinControlStyle : Style
    {
        /// <summary>
        /// Stays null until Instance is first read; every later read returns that same object.
        /// </summary>
        private static SpinControlStyle instance = null;

        public static SpinControlStyle Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new SpinControlStyle();
                }

                return instance;
            }
        }

        /// <summary>
        /// Any style name other than "C_SpinControl_White" returns an empty Attributes object
        /// rather than null.
        /// </summary>
        internal override Control.Attributes GetAttr(string style, Tizen.NUI.Size newSize, bool enlargeState, EnlargeType enlargeType, bool highContrastState)
        {

            TNLog.D("C_SpinControl  ++++++++++++++++++++++++", nameof(GetAttr));
            SpinControl.Attributes attrs = new SpinControl.Attributes();

            // With no size given, every derived width below uses 140x64. For example, the text
            // width becomes 140 - 68 = 72.
            if (newSize is null)
            {
                newSize = new Tizen.NUI.Size(140f, 64f, 0f);
            }

            switch (style)
            {
                case "C_SpinControl_White":
                    {
                        // Each pass creates new attribute objects, so the overrides to indexes 1
                        // and 4 after the loop do not reach the other entries.
                        for (int i = 0; i < 5; i++)
                        {
                            ImageAttributes bg = new ImageAttributes()
                            {
                                Size = new Tizen.NUI.Size(newSize.Width, newSize.Height, 0f),
                                ParentOrigin = ParentOrigin.Center,
                                AnchorPoint = PivotPoint.Center,
                                PositionUsesAnchorPoint = true
                            };
                            // High contrast uses a different nine-patch image and wider borders
                            // (6,6,7,7 instead of 4,4,5,5).
                            if (highContrastState)
                            {
                                bg.Border = new Tizen.NUI.Rectangle(6, 6, 7, 7);
                                bg.ResourceURL = Style.GetResourcePath() + "component/c_buttonbasic/c_basic_button_highcontrast_bg_normal_9patch.png";
                            }
                            else
                            {
                                bg.Border = new Tizen.NUI.Rectangle(4, 4, 5, 5);
                                bg.ResourceURL = Style.GetResourcePath() + "component/c_buttonbasic/c_basic_button_white_bg_normal_9patch.png";
                            }
                            attrs.BGAttrsArry[i] = bg;

                            // The arrow's bottom-right corner sits 14 px left of and 4 px above
                            // the parent's center-right point. The down arrow below mirrors this
                            // with its top-right corner 4 px under it, so the two arrows stack
                            // with an 8 px gap.
                            ImageAttributes arrow_up = new ImageAttributes()
                            {
                                Size = new Tizen.NUI.Size(14f, 14f, 0f),
                                Position = new Tizen.NUI.Position(-14f, -4f, 0f),
                                ParentOrigin = ParentOrigin.CenterRight,
                                AnchorPoint = PivotPoint.BottomRight,
                                PositionUsesAnchorPoint = true,
                                ResourceURL = Style.GetResourcePath() + "component/c_spincontrol/c_spincontrol_white_arrow_up_normal.png",
                            };
                            attrs.UpImageAttrs[i] = arrow_up;

                            ImageAttributes arrow_down = new ImageAttributes()
                            {
                                Size = new Tizen.NUI.Size(14f, 14f, 0f),
                                Position = new Tizen.NUI.Position(-14f, 4f, 0f),
                                ParentOrigin = ParentOrigin.CenterRight,
                                AnchorPoint = PivotPoint.TopRight,
                                PositionUsesAnchorPoint = true,
                                ResourceURL = Style.GetResourcePath() + "component/c_spincontrol/c_spincontrol_white_arrow_down_normal.png",
                            };
                            attrs.DownImageAttrs[i] = arrow_down;

                            TextAttributes text = FontStyle.GetAttribute("R_BLACKTEXT_TITLE2", "Normal", enlargeState, enlargeType, highContrastState);
                            // The text width leaves 68 px for the arrows and padding, the same
                            // amount reported as TextMargin.
                            text.Size = new Tizen.NUI.Size(newSize.Width - 68f, 48f, 0f);
                            text.Position = new Tizen.NUI.Position(10f, 0f, 0f);
                            text.ParentOrigin = ParentOrigin.CenterLeft;
                            text.AnchorPoint = PivotPoint.CenterLeft;
                            text.PositionUsesAnchorPoint = true;
                            text.VerticalAlignment = VerticalAlignment.Center;
                            text.HorizontalAlignment = HorizontalAlignment.Begin;
                            attrs.TextAttrs[i] = text;

                        }

                        // Index 1 gets the highlight nine-patch, grown by 14x24. Because the
                        // background is centered, at the default size it is 154x88 and overhangs 7
                        // px on each side and 12 px above and below.
                        attrs.BGAttrsArry[1].Border = new Tizen.NUI.Rectangle(14, 14, 20, 20);
                        attrs.BGAttrsArry[1].Size = new Tizen.NUI.Size(newSize.Width + 14f, newSize.Height + 24f, 0f);
                        attrs.BGAttrsArry[1].ResourceURL = Style.GetResourcePath() + "highlight/r_highlight_bg_focus_9patch.png";

                        attrs.UpImageAttrs[1].ResourceURL = Style.GetResourcePath() + "component/c_spincontrol/c_spincontrol_white_arrow_up_focus.png";
                        // Index 4 keeps the normal background and text but shows the focus arrow
                        // images.
                        attrs.UpImageAttrs[4].ResourceURL = Style.GetResourcePath() + "component/c_spincontrol/c_spincontrol_white_arrow_up_focus.png";
                        attrs.DownImageAttrs[1].ResourceURL = Style.GetResourcePath() + "component/c_spincontrol/c_spincontrol_white_arrow_down_focus.png";
                        attrs.DownImageAttrs[4].ResourceURL = Style.GetResourcePath() + "component/c_spincontrol/c_spincontrol_white_arrow_down_focus.png";


                        // The focused font replaces the object built in the loop, so its geometry
                        // is set again on the next lines to keep the text in the same place.
                        attrs.TextAttrs[1] = FontStyle.GetAttribute("R_BLACKTEXT_TITLE2", "Focused", enlargeState, enlargeType, highContrastState);
                        attrs.TextAttrs[1].Size = new Tizen.NUI.Size(newSize.Width - 68f, 48f, 0f);
                        attrs.TextAttrs[1].Position = new Tizen.NUI.Position(10f, 0f, 0f);
                        attrs.TextAttrs[1].ParentOrigin = ParentOrigin.CenterLeft;
                        attrs.TextAttrs[1].AnchorPoint = PivotPoint.CenterLeft;
                        attrs.TextAttrs[1].PositionUsesAnchorPoint = true;
                        attrs.TextAttrs[1].VerticalAlignment = VerticalAlignment.Center;
                        attrs.TextAttrs[1].HorizontalAlignment = HorizontalAlignment.Begin;


                        // The mask text is 25 px wider than the main text, because it reserves 43
                        // px instead of 68. At the default size it is 97 px wide, starting 12 px
                        // from the left.
                        TextAttributes maskText = new TextAttributes()
                        {
                            Size = new Tizen.NUI.Size(newSize.Width - 43f, 47f, 0f),
                            Position = new Tizen.NUI.Position(12f, 0f, 0f),
                            ParentOrigin = ParentOrigin.CenterLeft,
                            AnchorPoint = PivotPoint.CenterLeft,
                            PositionUsesAnchorPoint = true,
                        };
                        attrs.MaskTextAttrs = maskText;
                        attrs.TextMargin = 68f;
                        attrs.MaskTextMargin = 43f;

                        // These placeholder strings are handed to the control as the number and
                        // text values used when none is set.
                        attrs.DefaultNumberValue = "-";
                        attrs.DefaultTextValue = "----";
                    }
                    break;
            }
            return attrs;
        }

        /// <summary>
        /// A private constructor means the Instance property is the way this class creates its
        /// object.
        /// </summary>
        private SpinControlStyle()
        {
        }
    }
}
