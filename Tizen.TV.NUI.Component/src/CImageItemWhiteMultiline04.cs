/*
 * Builds attributes for a white inline image item in which the main image fills the whole area and
 * two text lines sit on top of it near the bottom. The text lines are anchored from the bottom
 * edge rather than centred in a band. A dimming image covering the full given size is placed
 * behind the content, and a progress bar sits below the sub text. Both text alignments default to
 * Center and can be changed through the public properties before the attributes are computed.
 */
using Tizen.NUI;
namespace Tizen.TV.NUI
{
    public class CImageItemWhiteMultiline04 : ImageItemStyle
    {
        /// <summary>
        /// Center by default; both values are copied into the text attributes on each call.
        /// </summary>
        private HorizontalAlignment mainTextHorizontalAlignment = HorizontalAlignment.Center;
        private HorizontalAlignment subText1HorizontalAlignment = HorizontalAlignment.Center;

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
            ImageItem.Attributes controlAttrs = base.GetStyleAttribute(newSize, enlargeState, enlargeType, highContrastState) as ImageItem.Attributes;
            TNLog.I("width = " + newSize.Width + ", height = " + newSize.Height);
            float width = newSize.Width - 4.0f;
            float height = newSize.Height - 4.0f;

            controlAttrs.typeState = ImageItem.TypeState.WhiteMultiline04;

            controlAttrs.mainTextStyle = "R_WHITETEXT_CALLOUT2";
            controlAttrs.subText1Style = "R_WHITETEXT_CAPTION";

            controlAttrs.BGImageAttrs.URLArray[0] = Style.GetResourcePath() + "component/c_imageitem/c_imageitem_white_bg_normal_inline_9patch.png";
            if (highContrastState == false)
            {
                controlAttrs.BGImageAttrs.URLArray[1] = Style.GetResourcePath() + "component/c_imageitem/c_imageitem_white_bg_focus_inline_9patch.png";
            }
            else
            {
                controlAttrs.BGImageAttrs.URLArray[1] = Style.GetResourcePath() + "component/c_imageitem/c_imageitem_white_bg_focus_inline_highcontrast_9patch.png";
            }
            // The inline backgrounds use 8 or 13 for the third component, where the multiline band
            // styles use 88 or 98.
            controlAttrs.BGImageAttrs.borderArrayFor9Patch[0] = new Vector4(8.0f, 8.0f, 8.0f, 8.0f);
            controlAttrs.BGImageAttrs.borderArrayFor9Patch[1] = new Vector4(13.0f, 13.0f, 18.0f, 18.0f);

            // No text band is reserved, so the main image covers the whole drawable area.
            controlAttrs.MainImageAttrs = new ImageItem.ImageAttributes
            {
                Size = new Size(width, height, 0.0f),
                Position = new Position(0.0f, 0.0f, 0.0f)
            };

            // Uses the untrimmed newSize shifted by -2, so it also covers the 2-pixel margin on
            // each side that width and height leave out.
            controlAttrs.InlineBGImageAttrs = new ImageItem.ImageAttributes
            {
                Size = new Size(newSize.Width, newSize.Height, 0.0f),
                Position = new Position(-2.0f, -2.0f, 0.0f),
                URL = Style.GetResourcePath() + "component/c_imageitem/c_imageitem_white_bg_normal_inline_dim.png"
            };
            controlAttrs.inlineBGImageBorderFor9Patch = new Vector4(10.0f, 10.0f, 10.0f, 0.0f);

            // The main text is 40 tall here rather than 44, and the sub text 32 rather than 28.
            float mainTextHeight = 40.0f;
            float subText1Height = 32.0f;
            if (enlargeState == true)
            {
                mainTextHeight *= 1.2f;
                subText1Height *= 1.2f;
            }

            // Stacked up from the bottom: for height 246, the sub text starts at 246 - 42 = 204
            // and the main text at 246 - 82 = 164, leaving 10 pixels below the sub text. When
            // enlarged, the heights become 48 and 38.4 and both lines move up.
            controlAttrs.MainTextAttrs = new ImageItem.TextAttributes
            {
                HorizontalAlignment = mainTextHorizontalAlignment,
                VerticalAlignment = VerticalAlignment.Center,
                Size = new Size(width - 40.0f, mainTextHeight, 0.0f),
                Position = new Position(20.0f, height - (10.0f + subText1Height + mainTextHeight), 0.0f)
            };

            controlAttrs.SubText1Attrs = new ImageItem.TextAttributes
            {
                HorizontalAlignment = subText1HorizontalAlignment,
                VerticalAlignment = VerticalAlignment.Center,
                Size = new Size(width - 40.0f, subText1Height, 0.0f),
                Position = new Position(20.0f, height - (10.0f + subText1Height), 0.0f)
            };

            // Inset 20 on each side like the texts and placed at height - 8, inside the 10-pixel
            // gap under the sub text; for height 246 it spans y 238 to 241.
            controlAttrs.ProgressBarViewAttrs = new ImageItem.ProgressBarViewAttributes
            {
                Size = new Size(width - 40.0f, 3.0f, 0.0f),
                Position = new Position(20.0f, height - 8.0f, 0.0f)
            };


            return controlAttrs;

        }
        #endregion
    }
}
