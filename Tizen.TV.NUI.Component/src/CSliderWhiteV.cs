/*
 * Configures a vertical white slider with image indicators. The low end uses a downward arrow and
 * minus sign, the high end an upward arrow and plus sign, and the tooltip sits to the right of the
 * track. As with the horizontal variant, each public ImageURL field holds a default and a
 * high-contrast path, and the build selects one per highContrastState.
 */
using Tizen.NUI;

namespace Tizen.TV.NUI
{
    public class CSliderWhiteV : SliderStyle
    {
        /// <summary>
        /// Low is the bottom or minus end and high is the top or plus end. These fields can be
        /// replaced before GetStyleAttribute runs.
        /// </summary>
        public SliderStyle.ImageURL IndicatorLowArrowImageURL;
        public SliderStyle.ImageURL IndicatorHighArrowImageURL;
        public SliderStyle.ImageURL IndicatorLowSignImageURL;
        public SliderStyle.ImageURL IndicatorHighSignImageURL;

        public CSliderWhiteV()
        {
            // The default and high-contrast images for the low arrow have differently worded file
            // names, but both point downward.
            IndicatorLowArrowImageURL = new SliderStyle.ImageURL();
            IndicatorLowArrowImageURL[false] = Style.GetResourcePath() + "component/c_slider/c_slider_white_arrow_bottom.png";
            IndicatorLowArrowImageURL[true]  = Style.GetResourcePath() + "component/c_slider/c_slider_highcontrast_white_arrow_down.png";

            IndicatorHighArrowImageURL = new SliderStyle.ImageURL();
            IndicatorHighArrowImageURL[false] = Style.GetResourcePath() + "component/c_slider/c_slider_white_arrow_top.png";
            IndicatorHighArrowImageURL[true]  = Style.GetResourcePath() + "component/c_slider/c_slider_highcontrast_white_arrow_top.png";

            IndicatorLowSignImageURL = new SliderStyle.ImageURL();
            IndicatorLowSignImageURL[false] = Style.GetResourcePath() + "component/c_slider/c_slider_white_arrow_minus.png";
            IndicatorLowSignImageURL[true] = Style.GetResourcePath() + "component/c_slider/c_slider_highcontrast_white_arrow_minus.png";

            IndicatorHighSignImageURL = new SliderStyle.ImageURL();
            IndicatorHighSignImageURL[false] = Style.GetResourcePath() + "component/c_slider/c_slider_white_arrow_plus.png";
            IndicatorHighSignImageURL[true]  = Style.GetResourcePath() + "component/c_slider/c_slider_highcontrast_white_arrow_plus.png";
        }

        internal override Control.Attributes GetStyleAttribute(Size newSize, bool enlargeState, EnlargeType enlargeType, bool highContrastState)
        {
            Slider.Attributes ctrlAttrs = base.GetStyleAttribute(newSize, enlargeState, enlargeType, highContrastState) as Slider.Attributes;
            ctrlAttrs.style = Slider.StyleType.Slider_WhiteV;
            // Vertical direction is why the tooltip goes to the Right instead of the Top.
            ctrlAttrs.Direction = Slider.DirectionType.Vertical;

            // Same 42-unit square indicator as the horizontal image slider.
            ctrlAttrs.IndicatorSize = new Size(42 * Constants.UiScaleRate, 42 * Constants.UiScaleRate, 0f);

            ctrlAttrs.IndicatorType = Slider.IndicatorTypes.Arrow;
            ctrlAttrs.indicatorStyle = Slider.IndicatorStyle.Image;
            ctrlAttrs.TooltipPos = Slider.TooltipPosition.Right;
            // The indexer with highContrastState chooses between the two paths stored in each
            // pair.
            ctrlAttrs.IndicatorLowArrowImageURL = IndicatorLowArrowImageURL[highContrastState];
            ctrlAttrs.IndicatorHighArrowImageURL = IndicatorHighArrowImageURL[highContrastState];
            ctrlAttrs.IndicatorLowSignImageURL = IndicatorLowSignImageURL[highContrastState];
            ctrlAttrs.IndicatorHighSignImageURL = IndicatorHighSignImageURL[highContrastState];

            // Keeps an 11-unit gap between the track and the arrow indicators.
            ctrlAttrs.SpaceBetweenTrackAndIndicator = 11 * Constants.UiScaleRate;

            return ctrlAttrs;
        }
    }
}
