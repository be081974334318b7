/*
 * Configures a horizontal playback slider with a text indicator and a tooltip above the track,
 * applied on top of the SliderStyle defaults (focus frames, track colors, thumb). MainTextStyle
 * defaults to a black text style name and is copied into the attributes on each build.
 */
using Tizen.NUI;

namespace Tizen.TV.NUI
{
    public class CSliderPlaybackWhite : SliderStyle
    {
        public CSliderPlaybackWhite()
        {
            MainTextStyle = "R_BLACKTEXT_TITLE2";
        }

        public string MainTextStyle { get; set; }

        internal override Control.Attributes GetStyleAttribute(Size newSize, bool enlargeState, EnlargeType enlargeType, bool highContrastState)
        {
            Slider.Attributes ctrlAttrs = base.GetStyleAttribute(newSize, enlargeState, enlargeType, highContrastState) as Slider.Attributes;
            ctrlAttrs.style = Slider.StyleType.SliderPlayback_White;
            ctrlAttrs.Direction = Slider.DirectionType.Horizontal;

            // The indicator box is 100x48 units, sized for text rather than an icon.
            ctrlAttrs.IndicatorSize = new Size(100 * Constants.UiScaleRate, 48 * Constants.UiScaleRate, 0f);

            ctrlAttrs.indicatorStyle = Slider.IndicatorStyle.Text;
            ctrlAttrs.TooltipPos = Slider.TooltipPosition.Top;
            ctrlAttrs.textStyle = MainTextStyle;
            ctrlAttrs.IndicatorTextAttrs = new TextAttributes()
            {
                VerticalAlignment = VerticalAlignment.Center,
            };
            // There are 8 units between the track and the sub text, and 16 units between the track
            // and the indicator.
            ctrlAttrs.spaceBetweenTrackAndSubText = 8 * Constants.UiScaleRate;
            ctrlAttrs.SpaceBetweenTrackAndIndicator = 16 * Constants.UiScaleRate;
            return ctrlAttrs;
        }
    }
}
