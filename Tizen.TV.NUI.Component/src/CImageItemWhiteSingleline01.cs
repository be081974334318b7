/*
 * Builds attributes for a white single-line image item. The main image fills the area above a
 * 60-pixel band that holds one main text line, with a 38-pixel sub image centred vertically in the
 * band. The background image used in high contrast for the first entry comes from a settable
 * property, as does the main text alignment, and both are read on each GetStyleAttribute call.
 */
using Tizen.NUI;
namespace Tizen.TV.NUI
{
    public class CImageItemWhiteSingleline01 : ImageItemStyle
    {
        private HorizontalAlignment mainTextHorizontalAlignment = HorizontalAlignment.Begin;
        /// <summary>
        /// Defaults to the same image that the normal branch uses for entry 0; it is read only when
        /// highContrastState is true.
        /// </summary>
        private string highContrastBGImageURL = Style.GetResourcePath() + "component/c_imageitem/c_imageitem_white_bg_normal_singleline_nui_9patch.png";

        public HorizontalAlignment MainTextHorizontalAlignment
        {
            set { mainTextHorizontalAlignment = value; }
            get { return mainTextHorizontalAlignment; }
        }

        public string HighContrastBGImageURL
        {
            set { highContrastBGImageURL = value; }
            get { return highContrastBGImageURL; }
        }

        #region Override GetTypeAttr Function
        internal override Control.Attributes GetStyleAttribute(Size newSize, bool enlargeState, EnlargeType enlargeType, bool highContrastState)
        {
            ImageItem.Attributes controlAttrs = base.GetStyleAttribute(newSize, enlargeState, enlargeType, highContrastState) as ImageItem.Attributes;
            TNLog.I("width = " + newSize.Width + ", height = " + newSize.Height);
            float width = newSize.Width - 4.0f;
            float height = newSize.Height - 4.0f;

            controlAttrs.typeState = ImageItem.TypeState.WhiteSingleline01;

            controlAttrs.mainTextStyle = "R_BLACKTEXT_CALLOUT1";

            // Unlike the multiline styles, both background entries switch here, and in high
            // contrast entry 0 comes from HighContrastBGImageURL.
            if (highContrastState == false)
            {
                controlAttrs.BGImageAttrs.URLArray[0] = Style.GetResourcePath() + "component/c_imageitem/c_imageitem_white_bg_normal_singleline_nui_9patch.png";
                controlAttrs.BGImageAttrs.URLArray[1] = Style.GetResourcePath() + "component/c_imageitem/c_imageitem_white_bg_focus_singleline_9patch.png";
            }
            else
            {
                controlAttrs.BGImageAttrs.URLArray[0] = highContrastBGImageURL;
                controlAttrs.BGImageAttrs.URLArray[1] = Style.GetResourcePath() + "component/c_imageitem/c_imageitem_white_bg_focus_singleline_highcontrast_9patch.png";
            }

            controlAttrs.BGImageAttrs.borderArrayFor9Patch[0] = new Vector4(8.0f, 8.0f, 64.0f, 8.0f);
            controlAttrs.BGImageAttrs.borderArrayFor9Patch[1] = new Vector4(13.0f, 13.0f, 74.0f, 18.0f);

            // Stops at the top of the 60-pixel band, overlapping it by one pixel.
            controlAttrs.MainImageAttrs = new ImageItem.ImageAttributes
            {
                Size = new Size(width, height - 60.0f + 1.0f, 0.0f),
                Position = new Position(0.0f, 0.0f, 0.0f)
            };

            // The 11 is (60 - 38) / 2, which centres the image vertically in the band.
            controlAttrs.SubImageAttrs = new ImageItem.ImageAttributes
            {
                Size = new Size(38.0f, 38.0f, 0.0f),
                Position = new Position(20.0f, height - 60.0f + 11.0f, 0.0f)
            };

            controlAttrs.MainTextAttrs = new ImageItem.TextAttributes
            {
                HorizontalAlignment = mainTextHorizontalAlignment,
                VerticalAlignment = VerticalAlignment.Center
            };

            // A single line of 40, or 48 when enlarged, centred in the 60-pixel band.
            float mainTextHeight = 40.0f;
            if (enlargeState == true)
            {
                mainTextHeight *= 1.2f;
            }
            controlAttrs.MainTextAttrs.size[0] = new Size2D((int)(width - 40.0f), (int)mainTextHeight);
            // Entry 1 starts at x=68 (20 + 38 + 10), past the sub image, and is 48 narrower than
            // entry 0, so both entries end at width - 20.
            controlAttrs.MainTextAttrs.size[1] = new Size2D((int)(width - 40.0f - 38 - 10.0f), (int)mainTextHeight);
            // Centred in the band: for height 246 this is 186 + 10 = 196, and when enlarged to 48
            // the offset becomes 6.
            controlAttrs.MainTextAttrs.position[0] = new Position(20.0f, height - 60.0f + (60.0f - mainTextHeight) / 2.0f, 0.0f);
            controlAttrs.MainTextAttrs.position[1] = new Position(68.0f, height - 60.0f + (60.0f - mainTextHeight) / 2.0f, 0.0f);

            return controlAttrs;
        }
        #endregion
    }
}
