/*
 * Computes the attributes of a white multiline image item with the same background, main image,
 * 84-pixel text band and progress bar as the first multiline style. It has no sub image, and its
 * lower row is split into two sub texts: the left one is aligned to Begin and the right one to
 * End. Sizes and positions are single values rather than two-entry arrays, and all alignments are
 * fixed.
 */
using Tizen.NUI;
namespace Tizen.TV.NUI
{
    public class CImageItemWhiteMultiline02 : ImageItemStyle
    {
        #region Override GetTypeAttr Function
        internal override Control.Attributes GetStyleAttribute(Size newSize, bool enlargeState, EnlargeType enlargeType, bool highContrastState)
        {
            ImageItem.Attributes controlAttrs = base.GetStyleAttribute(newSize, enlargeState, enlargeType, highContrastState) as ImageItem.Attributes;
            TNLog.I("width = " + newSize.Width + ", height = " + newSize.Height);
            float width = newSize.Width-4.0f;
            float height = newSize.Height-4.0f;

            controlAttrs.typeState = ImageItem.TypeState.WhiteMultiline02;

            controlAttrs.mainTextStyle = "R_BLACKTEXT_CALLOUT1";
            controlAttrs.subText1Style = "R_BLACKTEXT_CAPTION";
            controlAttrs.subText2Style = "R_BLACKTEXT_CAPTION";

            controlAttrs.BGImageAttrs.URLArray[0] = Style.GetResourcePath() + "component/c_imageitem/c_imageitem_white_bg_normal_multline_nui_9patch.png";
            if(highContrastState == false)
            {
                // In high contrast only the second background entry changes; the first stays the
                // same.
                controlAttrs.BGImageAttrs.URLArray[1] = Style.GetResourcePath() + "component/c_imageitem/c_imageitem_white_bg_focus_multline_nui_9patch.png";
            }
            else
            {
                controlAttrs.BGImageAttrs.URLArray[1] = Style.GetResourcePath() + "component/c_imageitem/c_imageitem_white_bg_focus_multline_highcontrast_9patch.png";
            }

            controlAttrs.BGImageAttrs.borderArrayFor9Patch[0] = new Vector4(8.0f, 8.0f, 88.0f, 8.0f);
            controlAttrs.BGImageAttrs.borderArrayFor9Patch[1] = new Vector4(13.0f, 13.0f, 98.0f, 18.0f);

            controlAttrs.MainImageAttrs = new ImageItem.ImageAttributes
            {
                Size = new Size(width, height - 84.0f + 1.0f, 0.0f),
                Position = new Position(0.0f, 0.0f, 0.0f)
            };

            float mainTextHeight = 44.0f;
            float subText1Height = 28.0f;
            // Both heights are multiplied by 1.2 before any position is derived from them, so the
            // centring below uses the enlarged values.
            if (enlargeState == true)
            {
                mainTextHeight *= 1.2f;
                subText1Height *= 1.2f;
            }
            // Main text spans from x=20 to width - 20 and is vertically centred with the sub text
            // row in the 84-pixel band, as in the first multiline style.
            controlAttrs.MainTextAttrs = new ImageItem.TextAttributes
            {
                HorizontalAlignment = HorizontalAlignment.Begin,
                VerticalAlignment = VerticalAlignment.Center,
                Size = new Size(width - 40.0f, mainTextHeight, 0.0f),
                Position = new Position(20.0f, height - 84.0f + (84.0f - mainTextHeight - subText1Height) / 2.0f, 0.0f)
            };

            // Each sub text gets half of the width left after the 20-pixel side margins and a
            // 10-pixel gap; for width 296 that is (296 - 50) / 2 = 123.
            controlAttrs.SubText1Attrs = new ImageItem.TextAttributes
            {
                HorizontalAlignment = HorizontalAlignment.Begin,
                VerticalAlignment = VerticalAlignment.Center,
                Size = new Size((width - 40 - 10) / 2.0f, subText1Height, 0.0f),
                Position = new Position(20.0f, height - 84.0f + (84.0f - mainTextHeight - subText1Height) / 2.0f + mainTextHeight, 0.0f)
            };

            // Starts after the left sub text and the 10-pixel gap, at 123 + 30 = 153 for width
            // 296. Its right edge then lands at 276, which is width - 20 and matches the main
            // text's right edge.
            controlAttrs.SubText2Attrs = new ImageItem.TextAttributes
            {
                HorizontalAlignment = HorizontalAlignment.End,
                VerticalAlignment = VerticalAlignment.Center,
                Size = new Size((width - 40 - 10) / 2.0f, subText1Height, 0.0f),
                Position = new Position((width - 40 - 10) / 2.0f + 20.0f+10.0f, height - 84.0f + (84.0f - mainTextHeight - subText1Height) / 2.0f + mainTextHeight, 0.0f)
            };

            // Ends 4 pixels above the text band top, with 12 pixels of inset on each side.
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
