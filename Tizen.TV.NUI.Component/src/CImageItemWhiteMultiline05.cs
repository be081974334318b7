/*
 * Lays out a white inline image item that adds a 68-pixel sub image and a second sub text to the
 * bottom-anchored inline layout. The main image fills the area, a dimming image covers the full
 * given size, and the text lines stack up from the bottom. The main text and both sub texts each
 * carry two size and position entries: entry 0 starts at x=20, and entry 1 starts at x=94 to leave
 * room for the sub image. The two sub texts split their row in half with a 10-pixel gap, the left
 * one aligned to Begin and the right one to End.
 */
using Tizen.NUI;
namespace Tizen.TV.NUI
{
    public class CImageItemWhiteMultiline05 : ImageItemStyle
    {
        #region Override GetTypeAttr Function
        internal override Control.Attributes GetStyleAttribute(Size newSize, bool enlargeState, EnlargeType enlargeType, bool highContrastState)
        {
            ImageItem.Attributes controlAttrs = base.GetStyleAttribute(newSize, enlargeState, enlargeType, highContrastState) as ImageItem.Attributes;
            TNLog.I("---, width = " + newSize.Width + ", height = " + newSize.Height);
            float width = newSize.Width - 4.0f;
            float height = newSize.Height - 4.0f;

            controlAttrs.typeState = ImageItem.TypeState.WhiteMultiline05;

            controlAttrs.mainTextStyle = "R_WHITETEXT_CALLOUT2";
            controlAttrs.subText1Style = "R_WHITETEXT_CAPTION";
            controlAttrs.subText2Style = "R_WHITETEXT_CAPTION";

            controlAttrs.BGImageAttrs.URLArray[0] = Style.GetResourcePath() + "component/c_imageitem/c_imageitem_white_bg_normal_inline_9patch.png";
            if (highContrastState == false)
            {
                controlAttrs.BGImageAttrs.URLArray[1] = Style.GetResourcePath() + "component/c_imageitem/c_imageitem_white_bg_focus_inline_9patch.png";
            }
            else
            {
                controlAttrs.BGImageAttrs.URLArray[1] = Style.GetResourcePath() + "component/c_imageitem/c_imageitem_white_bg_focus_inline_highcontrast_9patch.png";
            }
            controlAttrs.BGImageAttrs.borderArrayFor9Patch[0] = new Vector4(8.0f, 8.0f, 8.0f, 8.0f);
            controlAttrs.BGImageAttrs.borderArrayFor9Patch[1] = new Vector4(13.0f, 13.0f, 18.0f, 18.0f);

            controlAttrs.MainImageAttrs = new ImageItem.ImageAttributes
            {
                Size = new Size(width, height, 0.0f),
                Position = new Position(0.0f, 0.0f, 0.0f)
            };

            // Covers the full given size at -2, -2, so it also spans the 2-pixel margins around
            // the drawable area.
            controlAttrs.InlineBGImageAttrs = new ImageItem.ImageAttributes
            {
                Size = new Size(newSize.Width, newSize.Height, 0.0f),
                Position = new Position(-2.0f, -2.0f, 0.0f),
                URL = Style.GetResourcePath() + "component/c_imageitem/c_imageitem_white_bg_normal_inline_dim.png"
            };
            controlAttrs.inlineBGImageBorderFor9Patch = new Vector4(10.0f, 10.0f, 10.0f, 0.0f);

            float mainTextHeight = 40.0f;
            float subText1Height = 32.0f;
            // Heights are scaled before the sub image position, which depends on them, is
            // computed.
            if (enlargeState ==true)
            {
                mainTextHeight *= 1.2f;
                subText1Height *= 1.2f;
            }
            // Centres the 68-pixel image on the combined text block. With 40 + 32 = 72, the image
            // starts 2 pixels below the main text top, at 164 + 2 = 166 for height 246; when
            // enlarged, 86.4 - 68 gives an offset of 9.2.
            controlAttrs.SubImageAttrs = new ImageItem.ImageAttributes
            {
                Size = new Size(68.0f, 68.0f, 0.0f),
                Position = new Position(20.0f, height - (10.0f + subText1Height + mainTextHeight) + (mainTextHeight + subText1Height - 68.0f) / 2.0f, 0.0f)
            };

            controlAttrs.MainTextAttrs = new ImageItem.TextAttributes
            {
                HorizontalAlignment = HorizontalAlignment.Begin,
                VerticalAlignment = VerticalAlignment.Center
            };
            controlAttrs.MainTextAttrs.size[0] = new Size2D((int)(width - 40.0f), (int)mainTextHeight);
            // Entry 1 starts at 94 (20 + 68 + 6) and is 74 narrower than entry 0, so both entries
            // end at width - 20; the int cast truncates fractions.
            controlAttrs.MainTextAttrs.size[1] = new Size2D((int)(width - 40.0f - 6.0f - 68), (int)mainTextHeight);
            controlAttrs.MainTextAttrs.position[0] = new Position(20.0f, height - (10.0f + subText1Height + mainTextHeight), 0.0f);
            controlAttrs.MainTextAttrs.position[1] = new Position(94, height - (10.0f + subText1Height + mainTextHeight), 0.0f);

            controlAttrs.SubText1Attrs = new ImageItem.TextAttributes
            {
                HorizontalAlignment = HorizontalAlignment.Begin,
                VerticalAlignment = VerticalAlignment.Center
            };
            // Entry 0 halves width - 50, while entry 1 halves what remains after the sub image as
            // well, width - 124; for width 296 these are 123 and 86.
            controlAttrs.SubText1Attrs.size[0] = new Size2D((int)((width - 40.0f - 10.0f) / 2.0f), (int)subText1Height);
            controlAttrs.SubText1Attrs.size[1] = new Size2D((int)((width - 40.0f - 68.0f - 6.0f - 10.0f) / 2.0f), (int)subText1Height);
            // Both entries share the same y, 10 pixels above the bottom; only x moves past the sub
            // image for entry 1.
            controlAttrs.SubText1Attrs.position[0] = new Position(20.0f, height - (10.0f + subText1Height), 0.0f);
            controlAttrs.SubText1Attrs.position[1] = new Position(94.0f, height - (10.0f + subText1Height), 0.0f);

            controlAttrs.SubText2Attrs = new ImageItem.TextAttributes
            {
                HorizontalAlignment = HorizontalAlignment.End,
                VerticalAlignment = VerticalAlignment.Center
            };
            controlAttrs.SubText2Attrs.size[0] = new Size2D((int)((width - 40.0f - 10.0f) / 2.0f), (int)subText1Height);
            controlAttrs.SubText2Attrs.size[1] = new Size2D((int)((width - 40.0f - 68.0f - 6.0f - 10.0f) / 2.0f), (int)subText1Height);
            // Each right sub text starts after its left neighbour plus the 10-pixel gap. For width
            // 296 that is 20 + 123 + 10 = 153 or 94 + 86 + 10 = 190, and both end at 276.
            controlAttrs.SubText2Attrs.position[0] = new Position(30.0f + (width - 40.0f - 10.0f) / 2.0f, height - (10.0f + subText1Height), 0.0f);
            controlAttrs.SubText2Attrs.position[1] = new Position(104.0f + (width - 40.0f - 68.0f - 6.0f - 10.0f) / 2.0f, height - (10.0f + subText1Height), 0.0f);

            // height - 5 - 3 equals the height - 8 of the inline style above, placing the bar
            // under the sub text row.
            controlAttrs.ProgressBarViewAttrs = new ImageItem.ProgressBarViewAttributes
            {
                Size = new Size(width - 40.0f, 3.0f, 0.0f),
                Position = new Position(20.0f, height - 5.0f - 3.0f, 0.0f)
            };

            return controlAttrs;

        }
        #endregion
    }
}
