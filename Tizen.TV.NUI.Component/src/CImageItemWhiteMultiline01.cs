/*
 * Builds the layout attributes for a white multiline image item. GetStyleAttribute takes the base
 * ImageItem attributes for the given size and overwrites the type state, text style names,
 * background URLs and 9-patch borders. It then places a main image above an 84-pixel text band
 * that holds a main text line and a sub text line, along with a 68-pixel sub image and a 3-pixel
 * progress bar. The two public alignment properties are read on each call, so a change takes
 * effect the next time the attributes are computed.
 */
using Tizen.NUI;
namespace Tizen.TV.NUI
{
    public class CImageItemWhiteMultiline01 : ImageItemStyle
    {
        /// <summary>
        /// Defaults to Begin and is copied into MainTextAttrs on every GetStyleAttribute call.
        /// </summary>
        private HorizontalAlignment mainTextHorizontalAlignment = HorizontalAlignment.Begin;
        private HorizontalAlignment subText1HorizontalAlignment = HorizontalAlignment.Begin;

        public HorizontalAlignment MainTextHorizontalAlignment
        {
            set { mainTextHorizontalAlignment = value; }
            get { return mainTextHorizontalAlignment; }
        }

        public HorizontalAlignment SubText1HorizontalAlignment
        {
            set { subText1HorizontalAlignment = value; }
            get { return subText1HorizontalAlignment; }
        }

        #region Override GetTypeAttr Function
        internal override Control.Attributes GetStyleAttribute(Size newSize, bool enlargeState, EnlargeType enlargeType, bool highContrastState)
        {
            // Relies on the base returning ImageItem.Attributes; with any other type the as cast
            // gives null and the first member write below throws.
            ImageItem.Attributes controlAttrs = base.GetStyleAttribute(newSize, enlargeState, enlargeType, highContrastState) as ImageItem.Attributes;
            TNLog.I("width = " + newSize.Width + ", height = " + newSize.Height);
            // The drawable area is the given size less 4 in each direction; for example, 300x250
            // gives width 296 and height 246.
            float width = newSize.Width-4.0f;
            float height = newSize.Height-4.0f;

            controlAttrs.typeState = ImageItem.TypeState.WhiteMultiline01;

            controlAttrs.mainTextStyle = "R_BLACKTEXT_CALLOUT1";
            controlAttrs.subText1Style = "R_BLACKTEXT_CAPTION";

            controlAttrs.BGImageAttrs.URLArray[0] = Style.GetResourcePath() + "component/c_imageitem/c_imageitem_white_bg_normal_multline_nui_9patch.png";
            // Only the second background entry depends on high contrast; the first is the same in
            // both states.
            if (highContrastState == false)
            {
                controlAttrs.BGImageAttrs.URLArray[1] = Style.GetResourcePath() + "component/c_imageitem/c_imageitem_white_bg_focus_multline_9patch.png";
            }
            else
            {
                controlAttrs.BGImageAttrs.URLArray[1] = Style.GetResourcePath() + "component/c_imageitem/c_imageitem_white_bg_focus_multline_highcontrast_9patch.png";
            }
            controlAttrs.BGImageAttrs.borderArrayFor9Patch[0] = new Vector4(8.0f, 8.0f, 88.0f, 8.0f);
            controlAttrs.BGImageAttrs.borderArrayFor9Patch[1] = new Vector4(13.0f, 13.0f, 98.0f, 18.0f);

            // The main image fills the width and stops at the top of the 84-pixel text band,
            // overlapping it by one pixel; for height 246 it is 163 tall.
            controlAttrs.MainImageAttrs = new ImageItem.ImageAttributes
            {
                Size = new Size(width, height - 84.0f + 1.0f, 0.0f),
                Position = new Position(0.0f, 0.0f, 0.0f)
            };

            float mainTextHeight = 44.0f;
            float subText1Height = 28.0f;
            // Enlarged text is 1.2 times taller, giving 52.8 and 33.6. Together that is 86.4, more
            // than the 84-pixel band, so the centring offset below becomes -1.2 and the text block
            // reaches slightly past the band.
            if (enlargeState==true)
            {
                mainTextHeight *= 1.2f;
                subText1Height *= 1.2f;
            }
            controlAttrs.MainTextAttrs = new ImageItem.TextAttributes
            {
                HorizontalAlignment = mainTextHorizontalAlignment,
                VerticalAlignment = VerticalAlignment.Center
            };
            // Entry 0 spans from x=20 to width-20. Entry 1 starts at x=80 (6 + 68 + 6), clear of
            // the sub image at x=6, and is 90 narrower. The int casts truncate, so an enlarged
            // 52.8 becomes 52.
            controlAttrs.MainTextAttrs.size[0] = new Size2D((int)(width - 40), (int)mainTextHeight);
            controlAttrs.MainTextAttrs.size[1] = new Size2D((int)(width - 6 - 68 - 6 - 10), (int)mainTextHeight);
            // Centres the two text lines together in the band: for height 246 and unenlarged text,
            // 162 + (84 - 72) / 2 = 168, and the sub text then starts at 168 + 44 = 212.
            controlAttrs.MainTextAttrs.position[0] = new Position(20.0f, height - 84.0f + (84.0f - mainTextHeight - subText1Height) / 2.0f, 0.0f);
            controlAttrs.MainTextAttrs.position[1] = new Position(80.0f, height - 84.0f + (84.0f - mainTextHeight - subText1Height) / 2.0f, 0.0f);

            controlAttrs.SubText1Attrs = new ImageItem.TextAttributes
            {
                HorizontalAlignment = subText1HorizontalAlignment,
                VerticalAlignment = VerticalAlignment.Center
            };
            controlAttrs.SubText1Attrs.size[0] = new Size2D((int)(width - 40), (int)subText1Height);
            controlAttrs.SubText1Attrs.size[1] = new Size2D((int)(width - 6 - 68 - 6 - 10), (int)subText1Height);
            controlAttrs.SubText1Attrs.position[0] = new Position(20.0f, height - 84.0f + (84.0f - mainTextHeight - subText1Height) / 2.0f + mainTextHeight, 0.0f);
            controlAttrs.SubText1Attrs.position[1] = new Position(80.0f, height - 84.0f + (84.0f - mainTextHeight - subText1Height) / 2.0f + mainTextHeight, 0.0f);

            // Centred vertically in the text band at height - 84 + 8, which is 170 for height 246.
            controlAttrs.SubImageAttrs = new ImageItem.ImageAttributes
            {
                Size = new Size(68.0f, 68.0f, 0.0f),
                Position = new Position(6.0f, height - 84.0f + (84.0f - 68.0f) / 2.0f, 0.0f)
            };

            // Inset 12 on each side and ending 4 pixels above the band top; for height 246 it
            // spans y 155 to 158.
            controlAttrs.ProgressBarViewAttrs = new ImageItem.ProgressBarViewAttributes
            {
                Size = new Size(width - 24.0f, 3.0f, 0.0f),
                Position = new Position(12.0f, height - 84.0f - 4.0f - 3.0f, 0.0f)
            };

            return controlAttrs;
        }
        #endregion
    }
}
