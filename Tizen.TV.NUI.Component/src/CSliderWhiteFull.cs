/*
 * Configures a full-width horizontal white slider with a text indicator above the track, on top of
 * the SliderStyle defaults. Its text is aligned to the end of a 100x48 box and placed 16 units
 * from the track, and no sub-text spacing is set.
 */
using Tizen.NUI;

namespace Tizen.TV.NUI
{
    public class CSliderWhiteFull : SliderStyle
    {
        public CSliderWhiteFull()
        {
            MainTextStyle = "R_BLACKTEXT_TITLE2";
        }

        public string MainTextStyle { get; set; }

        internal override Control.Attributes GetStyleAttribute(Size newSize, bool enlargeState, EnlargeType enlargeType, bool highContrastState)
        {
            Slider.Attributes ctrlAttrs = base.GetStyleAttribute(newSize, enlargeState, enlargeType, highContrastState) as Slider.Attributes;
            ctrlAttrs.style = Slider.StyleType.Slider_WhiteFull;
            ctrlAttrs.Direction = Slider.DirectionType.Horizontal;
            
            ctrlAttrs.IndicatorSize = new Size(100 * Constants.UiScaleRate, 48 * Constants.UiScaleRate, 0.0f);

            ctrlAttrs.indicatorStyle = Slider.IndicatorStyle.Text;
            ctrlAttrs.TooltipPos = Slider.TooltipPosition.Top;
            ctrlAttrs.textStyle = MainTextStyle;

            // End alignment pushes the indicator text toward the track's far side inside its box.
            ctrlAttrs.IndicatorTextAttrs = new TextAttributes()
            {
                HorizontalAlignment = HorizontalAlignment.End,
                VerticalAlignment = VerticalAlignment.Center,
            };

            ctrlAttrs.SpaceBetweenTrackAndIndicator = 16 * Constants.UiScaleRate;
            return ctrlAttrs;
        }
    }
}
