/*
 * Builds the look of a tab header for two named variants, from a shared instance created on first
 * use. GetAttr first fills the background highlight and icon placement for every state below
 * Tab.States.StateAll and applies the high-contrast header colors. It then picks text styles by
 * variant name. An unknown name yields null after this work. Every size and offset here comes from
 * a fixed 358 by 80 header, not from the requested size.
 */
using Tizen.NUI;

namespace Tizen.TV.NUI
{
    internal class TabStyle : Style
    {
        /// <summary>
        /// The instance is created on first access and reused afterwards; the private constructor
        /// leaves this property as the only way to get one.
        /// </summary>
        public static TabStyle Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new TabStyle();
                }
                return instance;
            }
        }

        internal override Control.Attributes GetAttr(string style, Tizen.NUI.Size newSize, bool enlargeState, EnlargeType enlargeType, bool highContrastState)
        {
            // The normal header is fully transparent, and the selected header is black at 15%
            // opacity.
            Tab.Attributes attrs = new Tab.Attributes()
            {
                HeaderSize = new Size2D(tabItemNormalWidth, tabItemNormalHeight),
                HeaderColor = new Color(0, 0, 0, 0),
                HeaderSelectedColor = new Color(0, 0, 0, 0.15f)
            };

            int i = 0;
            // background image for states
            for (; i < (int)Tab.States.StateAll; i++)
            {
                // The focus highlight is 14 wider and 20 taller than the header, 372 by 100, and
                // is centered on it so it extends evenly past each edge; the border marks the
                // edges of the 9-patch image that are not stretched.
                ImageAttributes imageAttributes = new ImageAttributes()
                {
                    Size = new Size(tabItemNormalWidth + 14, tabItemNormalHeight + 20, 0),
                    PositionUsesAnchorPoint = true,
                    ParentOrigin = ParentOrigin.Center,
                    AnchorPoint = PivotPoint.Center,
                    ResourceURL = GetResourcePath() + "/highlight/r_highlight_bg_focus_9patch.png",
                    Border = new Rectangle(14, 14, 20, 20),
                    WidthResizePolicy = ResizePolicyType.Fixed,
                    HeightResizePolicy = ResizePolicyType.Fixed
                };

                attrs.HeaderBackgroundAttrs[i] = imageAttributes;
            }

            int y = 0;
            // icon image for states
            for (; y < (int)Tab.States.StateAll; y++)
            {
                // Each icon is placed from the header's top-left corner at 15% of its width and
                // 25% of its height, which is 53.7 by 20, and the icon's center sits on that
                // point.
                ImageAttributes iconAttributes = new ImageAttributes()
                {
                    AnchorPoint = PivotPoint.Center,
                    ParentOrigin = ParentOrigin.TopLeft,
                    Position = new Position(tabItemNormalWidth * 0.15f, tabItemNormalHeight * 0.25f, 0),
                };

                attrs.HeaderIconAttrs[y] = iconAttributes;
            }

            // High contrast raises the normal header alpha to 0.3 and makes the selected header
            // opaque black.
            if (highContrastState)
            {
                attrs.HeaderColor = new Color(0, 0, 0, 0.3f);
                attrs.HeaderSelectedColor = new Color(0, 0, 0, 1.0f);
            }

            switch (style)
            {
                // White tab variant
                case "C_Tab_White":
                    {
                        // Each state first takes the Normal text style and is then overridden for
                        // Focused and Selected, so every other state keeps Normal.
                        for (int x = 0; x < (int)Tab.States.StateAll; x++)
                        {
                            TextAttributes textAttributes = FontStyle.GetAttribute("R_BLACKTEXT_TITLE2", "Normal", enlargeState, enlargeType, highContrastState);

                            if (x == (int)Tab.States.Focused)
                            {
                                textAttributes = FontStyle.GetAttribute("R_BLACKTEXT_TITLE2", "Focused", enlargeState, enlargeType, highContrastState);
                            }

                            if (x == (int)Tab.States.Selected)
                            {
                                textAttributes = FontStyle.GetAttribute("R_BLACKTEXT_TITLE2", "Selected", enlargeState, enlargeType, highContrastState);
                            }

                            // The text uses the same centered 372 by 100 box as the highlight,
                            // then fills its parent and centers its content both ways.
                            textAttributes.Size = new Size(tabItemNormalWidth + 14, tabItemNormalHeight + 20, 0);
                            textAttributes.PositionUsesAnchorPoint = true;
                            textAttributes.ParentOrigin = ParentOrigin.Center;
                            textAttributes.AnchorPoint = PivotPoint.Center;
                            textAttributes.WidthResizePolicy = ResizePolicyType.FillToParent;
                            textAttributes.HeightResizePolicy = ResizePolicyType.FillToParent;
                            textAttributes.HorizontalAlignment = HorizontalAlignment.Center;
                            textAttributes.VerticalAlignment = VerticalAlignment.Center;

                            attrs.HeaderTextAttrs[x] = textAttributes;
                        }

                        return attrs;
                    }

                // Black tab variant
                case "C_Tab_Black":
                    {
                        for (int x = 0; x < (int)Tab.States.StateAll; x++)
                        {
                            // The black variant uses white text by default and switches to black
                            // text only when focused; there is no Selected override, so a selected
                            // tab keeps the white Normal style.
                            TextAttributes textAttributes = FontStyle.GetAttribute("R_WHITETEXT_TITLE2", "Normal", enlargeState, enlargeType, highContrastState);

                            if (x == (int)Tab.States.Focused)
                            {
                                textAttributes = FontStyle.GetAttribute("R_BLACKTEXT_TITLE2", "Focused", enlargeState, enlargeType, highContrastState);
                            }

                            textAttributes.Size = new Size(tabItemNormalWidth + 14, tabItemNormalHeight + 20, 0);
                            textAttributes.PositionUsesAnchorPoint = true;
                            textAttributes.ParentOrigin = ParentOrigin.Center;
                            textAttributes.AnchorPoint = PivotPoint.Center;
                            textAttributes.WidthResizePolicy = ResizePolicyType.FillToParent;
                            textAttributes.HeightResizePolicy = ResizePolicyType.FillToParent;
                            textAttributes.HorizontalAlignment = HorizontalAlignment.Center;
                            textAttributes.VerticalAlignment = VerticalAlignment.Center;

                            attrs.HeaderTextAttrs[x] = textAttributes;
                        }

                        return attrs;
                    }

                default:
                    break;
            }

            // Any style name other than the two variants returns null.
            return null;
        }

        private static TabStyle instance = null;
        /// <summary>
        /// These are the header dimensions that every size and offset above is derived from.
        /// </summary>
        private static readonly int tabItemNormalWidth = 358;
        private static readonly int tabItemNormalHeight = 80;
        private TabStyle() { }
    }
}
