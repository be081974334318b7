/*
 * Configures a horizontal white slider whose indicators are images: arrows and minus/plus signs at
 * each end. Each of the four public ImageURL fields holds a default path and a high-contrast path,
 * both filled in the constructor. GetStyleAttribute picks one of each pair using
 * highContrastState. Callers may replace these fields before the attributes are built.
 */
using Tizen.NUI;

namespace Tizen.TV.NUI
{
    public class CSliderWhiteH : SliderStyle
    {
        /// <summary>
        /// Low means the left or minus end and high means the right or plus end. An ImageURL entry
        /// that is never set reads back as null.
        /// </summary>
        public SliderStyle.ImageURL IndicatorLowArrowImageURL;
        public SliderStyle.ImageURL IndicatorHighArrowImageURL;
        public SliderStyle.ImageURL IndicatorLowSignImageURL;
        public SliderStyle.ImageURL IndicatorHighSignImageURL;

        public CSliderWhiteH()
        {
            // Both slots are filled, so either contrast state resolves to a real path.
            IndicatorLowArrowImageURL = new SliderStyle.ImageURL();
            IndicatorLowArrowImageURL[false] = Style.GetResourcePath() + "component/c_slider/c_slider_white_arrow_left.png";
            IndicatorLowArrowImageURL[true] = Style.GetResourcePath() + "component/c_slider/c_slider_highcontrast_white_arrow_left.png";

            IndicatorHighArrowImageURL = new SliderStyle.ImageURL();
            IndicatorHighArrowImageURL[false] = Style.GetResourcePath() + "component/c_slider/c_slider_white_arrow_right.png";
            IndicatorHighArrowImageURL[true] = Style.GetResourcePath() + "component/c_slider/c_slider_highcontrast_white_arrow_right.png";

            IndicatorLowSignImageURL = new SliderStyle.ImageURL();
            IndicatorLowSignImageURL[false] = Style.GetResourcePath() + "component/c_slider/c_slider_white_arrow_minus.png";
            IndicatorLowSignImageURL[true] = Style.GetResourcePath() + "component/c_slider/c_slider_highcontrast_white_arrow_minus.png";

            IndicatorHighSignImageURL = new SliderStyle.ImageURL();
            IndicatorHighSignImageURL[false] = Style.GetResourcePath() + "component/c_slider/c_slider_white_arrow_plus.png";
            IndicatorHighSignImageURL[true] = Style.GetResourcePath() + "component/c_slider/c_slider_highcontrast_white_arrow_plus.png";
        }

        internal override Control.Attributes GetStyleAttribute(Size newSize, bool enlargeState, EnlargeType enlargeType, bool highContrastState)
        {
            Slider.Attributes ctrlAttrs = base.GetStyleAttribute(newSize, enlargeState, enlargeType, highContrastState) as Slider.Attributes;
            ctrlAttrs.style = Slider.StyleType.Slider_WhiteH;
            ctrlAttrs.Direction = Slider.DirectionType.Horizontal;

            // A square 42-unit indicator fits the arrow and sign images. The text variants use
            // 100x48.
            ctrlAttrs.IndicatorSize= new Size(42 * Constants.UiScaleRate, 42 * Constants.UiScaleRate, 0f);

            ctrlAttrs.IndicatorType = Slider.IndicatorTypes.Arrow;
            ctrlAttrs.indicatorStyle = Slider.IndicatorStyle.Image;
            ctrlAttrs.TooltipPos = Slider.TooltipPosition.Top;
            // The bool indexer returns the high-contrast path when highContrastState is true,
            // otherwise the default path.
            ctrlAttrs.IndicatorLowArrowImageURL = IndicatorLowArrowImageURL[highContrastState];
            ctrlAttrs.IndicatorHighArrowImageURL = IndicatorHighArrowImageURL[highContrastState];
            ctrlAttrs.IndicatorLowSignImageURL = IndicatorLowSignImageURL[highContrastState];
            ctrlAttrs.IndicatorHighSignImageURL = IndicatorHighSignImageURL[highContrastState];

            // This 11-unit gap is tighter than the 16 units used by the text-indicator sliders.
            ctrlAttrs.SpaceBetweenTrackAndIndicator = 11 * Constants.UiScaleRate;
            return ctrlAttrs;
        }
    }
}
