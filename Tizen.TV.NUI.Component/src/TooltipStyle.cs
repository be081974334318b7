/*
 * Builds white tooltip bubble attributes in four variants, from a shared instance created on first
 * use: text only or text with an icon, each in single-line and multi-line form. GetAttr sets the
 * common bubble background, the font, a text length limit of 852 and the arrow images for four
 * directions. It then sizes the bubble from the request, using defaults and a minimum width, and
 * sizes and places the text for each variant. Unknown style names return null.
 */
using Tizen.NUI;

namespace Tizen.TV.NUI
{
    internal class TooltipStyle : Style
    {
        public static TooltipStyle Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new TooltipStyle();
                }
                return instance;
            }
        }

        /// <summary>
        /// All five image paths are resolved once, when the instance is created.
        /// </summary>
        readonly string BackgroundImageResourceURL = GetResourcePath() + "component/c_tooltip/c_tooltip_white_bubble_bg_9patch.png";
        readonly string ArrowBottomImageResourceURL = GetResourcePath() + "component/c_tooltip/c_tooltip_white_bubble_arrow_bottom.png";
        readonly string ArrowTopImageResourceURL = GetResourcePath() + "component/c_tooltip/c_tooltip_white_bubble_arrow_top.png";
        readonly string ArrowLeftImageResourceURL = GetResourcePath() + "component/c_tooltip/c_tooltip_white_bubble_arrow_left.png";
        readonly string ArrowRightImageResourceURL = GetResourcePath() + "component/c_tooltip/c_tooltip_white_bubble_arrow_right.png";

        internal override Control.Attributes GetAttr(string style, Tizen.NUI.Size newSize, bool enlargeState, EnlargeType enlargeType, bool highContrastState)
        {
            // The arrow images are listed in the order bottom, top, left, right; each arrow is 42
            // by 30, with offsets of 22 and 7.
            Tooltip.Attributes attributes = new Tooltip.Attributes()
            {
                BackgroundAttrs = new ImageAttributes()
                {
                    Border = new Rectangle(14, 14, 24, 24),
                    ResourceURL = BackgroundImageResourceURL,
                },
                TextMaxLength = 852,
                TextAttrs = FontStyle.GetAttribute("R_WHITETEXT_TITLE2", "Normal", enlargeState, enlargeType, highContrastState),
                ArrowAttrs = new Tooltip.Attributes.ArrowAttributes()
                {
                    ResourceUrl = new string[]
                    {
                        ArrowBottomImageResourceURL,
                        ArrowTopImageResourceURL,
                        ArrowLeftImageResourceURL,
                        ArrowRightImageResourceURL
                    },
                    XOffset = 22,
                    YOffset = 7,
                    Size = new Size(42, 30, 0),
                }
            };


            // A missing or zero axis falls back to 100 wide or 116 tall, and the width is then
            // raised to at least 50, so a requested 30 by 0 becomes 50 by 116.
            float width = ((newSize != null) && newSize.Width != 0) ? (float)newSize.Width : 100;
            float height = ((newSize != null) && newSize.Height != 0) ? (float)newSize.Height : 116;
            if(width < 50)
            {
                width = 50;
            }

            attributes.BackgroundAttrs.Size = new Size(width, height, 0);
            // Text boxes are a fixed 48 high, whatever the bubble height.
            float textHeight = 48;

            // Text-only variants take 50 units off the bubble width, so a 100-wide bubble gets
            // 50-wide text. Icon variants take off 59 and move the text 34 to the right, past the
            // icon placed at x 28.
            switch (style)
            {
                // White Tooltip
                case "C_Tooltip_White":
                    {
                        // only has text
                        attributes.TextAttrs.Size = new Size(attributes.BackgroundAttrs.Size.Width - 50, textHeight, 0);

                        return attributes;
                    }
                // White Tooltip with Icon
                case "C_Tooltip_WhiteIcon":
                    {
                        // both has text and icon
                        attributes.TextAttrs.Size = new Size(attributes.BackgroundAttrs.Size.Width - 59, textHeight, 0);
                        attributes.TextAttrs.Position = new Position(34, 0, 0);
                        // The icon is given zero size and no image here; only its position is
                        // fixed.
                        attributes.IconAttrs = new ImageAttributes()
                        {
                            Size = new Size(0, 0, 0),
                            Position = new Position(28, 0, 0),
                            // ResourceURL not set
                        };

                        return attributes;
                    }
                // White Tooltip multi-line
                case "C_Tooltip_WhiteMultiLine":
                    {
                        // only has text
                        attributes.TextAttrs.Size = new Size(attributes.BackgroundAttrs.Size.Width - 50, textHeight, 0);

                        // The multi-line variants produce the same values as their single-line
                        // counterparts; only the style names differ.
                        return attributes;
                    }
                // White Tooltip multi-line with icon
                case "C_Tooltip_WhiteMultiLineIcon":
                    {
                        // both has text and icon
                        attributes.IconAttrs = new ImageAttributes()
                        {
                            Size = new Size(0, 0, 0),
                            Position = new Position(28, 0, 0),
                            // ResourceURL not set
                        };

                        attributes.TextAttrs.Size = new Size(attributes.BackgroundAttrs.Size.Width - 59, textHeight, 0);
                        attributes.TextAttrs.Position = new Position(34, 0, 0);

                        return attributes;
                    }

                default:
                    break;
            }

            // Any other style name gets null.
            return null;
        }

        private static TooltipStyle instance = null;
        private TooltipStyle() { }
    }
}
