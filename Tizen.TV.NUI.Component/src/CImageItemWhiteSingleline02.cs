/*
 * Builds the attributes for a white, single-line image item by starting from the ImageItemStyle
 * defaults and then overriding the type, text style, background images and geometry. The base call
 * has to come first, because it creates the BGImageAttrs object that later lines write into. The
 * main image, main text and progress bar are laid out inside the given size minus 2 units on each
 * side. The inline background keeps the full size. The main text's horizontal alignment comes from
 * a settable property that defaults to centered.
 */
using Tizen.Applications;
using Tizen.NUI;

namespace Tizen.TV.NUI
{
    public class CImageItemWhiteSingleline02 : ImageItemStyle
    {
        /// <summary>
        /// Read only inside GetStyleAttribute, so a new value takes effect the next time the
        /// attributes are built.
        /// </summary>
        private HorizontalAlignment mainTextHorizontalAlignment;

        public CImageItemWhiteSingleline02()
        {
            mainTextHorizontalAlignment = HorizontalAlignment.Center;
        }

        public HorizontalAlignment MainTextHorizontalAlignment
        {
            get { return mainTextHorizontalAlignment; }
            set
            {
                mainTextHorizontalAlignment = value;
            }
        }

        internal override Control.Attributes GetStyleAttribute(Size newSize, bool enlargeState, EnlargeType enlargeType, bool highContrastState)
        {
            ImageItem.Attributes ctrlAttrs = base.GetStyleAttribute(newSize, enlargeState, enlargeType, highContrastState) as ImageItem.Attributes;
            TNLog.I("width = " + newSize.Width + ", height = " + newSize.Height);

            // Removes 2 units per side, matching the 2-unit rootMargin set by the base style. For
            // example, a width of 300 at scale 1 gives newWidth 296.
            float newWidth = newSize.Width - 4 * Constants.UiScaleRate;
            float newHeight = newSize.Height - 4 * Constants.UiScaleRate;

            ctrlAttrs.typeState = ImageItem.TypeState.WhiteSingleline02;
            ctrlAttrs.mainTextStyle = "R_WHITETEXT_CALLOUT2";

            // Slot 0 always gets the normal background. Slot 1 gets the focus background, which
            // switches to a high-contrast image when highContrastState is true.
            ctrlAttrs.BGImageAttrs.URLArray[0] = Style.GetResourcePath() + "component/c_imageitem/c_imageitem_white_bg_normal_inline_9patch.png";
            if (!highContrastState)
            {
                ctrlAttrs.BGImageAttrs.URLArray[1] = Style.GetResourcePath() + "component/c_imageitem/c_imageitem_white_bg_focus_inline_nui_9patch.png";
            }
            else
            {
                ctrlAttrs.BGImageAttrs.URLArray[1] = Style.GetResourcePath() + "component/c_imageitem/c_imageitem_white_bg_focus_inline_highcontrast_9patch.png";
            }
            // The 9-patch borders are per slot: 8 on all sides for the normal image, and
            // 13,13,18,18 for the focus image.
            ctrlAttrs.BGImageAttrs.borderArrayFor9Patch[0] = new Vector4(8 * Constants.UiScaleRate, 8 * Constants.UiScaleRate, 8 * Constants.UiScaleRate, 8 * Constants.UiScaleRate);
            ctrlAttrs.BGImageAttrs.borderArrayFor9Patch[1] = new Vector4(13 * Constants.UiScaleRate, 13 * Constants.UiScaleRate, 18 * Constants.UiScaleRate, 18 * Constants.UiScaleRate);

            ctrlAttrs.MainImageAttrs = new ImageItem.ImageAttributes
            {   //size & position update due to focus area base size change.
                Size = new Size(newWidth, newHeight, 0f),
                Position = new Position(0 * Constants.UiScaleRate, 0 * Constants.UiScaleRate, 0),
            };

            // Unlike the main image, this keeps the unshrunk size and is shifted by -2 units on
            // both axes, so it also covers the margin area.
            ctrlAttrs.InlineBGImageAttrs = new ImageItem.ImageAttributes
            {   //size & position update due to focus area base size change.
                Size = new Size(newSize.Width, newSize.Height, 0f),
                Position = new Position(-2 * Constants.UiScaleRate, -2 * Constants.UiScaleRate, 0),
                URL = Style.GetResourcePath() + "component/c_imageitem/c_imageitem_white_bg_normal_inline_dim.png"
            };

            ctrlAttrs.inlineBGImageBorderFor9Patch = new Vector4(10 * Constants.UiScaleRate, 10 * Constants.UiScaleRate, 10 * Constants.UiScaleRate, 0 * Constants.UiScaleRate);

            ctrlAttrs.MainTextAttrs = new ImageItem.TextAttributes
            {
                HorizontalAlignment = mainTextHorizontalAlignment,
                VerticalAlignment = VerticalAlignment.Center,
            };
            // The text row is 40 units tall, or 48 when enlarged.
            float height = 40 * Constants.UiScaleRate;
            if (enlargeState)
            {
                height *= 1.2f;
            }
            // The text width leaves a 20-unit inset on the left and on the right.
            ctrlAttrs.MainTextAttrs.Size = new Size(newWidth - (20 * Constants.UiScaleRate + 20 * Constants.UiScaleRate), height, 0);
            // The text's bottom edge lands 12 units (7+3+2) above newHeight. For example, with
            // newHeight 296, height 40 and scale 1, y = 296-40-12 = 244, so the text ends at 284.
            ctrlAttrs.MainTextAttrs.Position = new Position(20 * Constants.UiScaleRate, newHeight - height - 7 * Constants.UiScaleRate - 3 * Constants.UiScaleRate - 2 * Constants.UiScaleRate, 0);

            // The bar starts at newHeight-12, exactly where the text ends, and is 3 units tall
            // with the same 20-unit insets.
            ctrlAttrs.ProgressBarViewAttrs = new ImageItem.ProgressBarViewAttributes
            {
                Size = new Size(newWidth - (20 * Constants.UiScaleRate + 20 * Constants.UiScaleRate), 3 * Constants.UiScaleRate, 0),
                Position = new Position(20 * Constants.UiScaleRate, newHeight - 7 * Constants.UiScaleRate - 3 * Constants.UiScaleRate - 2 * Constants.UiScaleRate, 0)
            };
            return ctrlAttrs;
        }
    }
}
