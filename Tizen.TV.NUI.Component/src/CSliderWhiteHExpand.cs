/*
 * Inherits every horizontal white slider setting from CSliderWhiteH, including the arrow images
 * and spacing, and changes only the style type to the expand variant after the base attributes are
 * built.
 */
using Tizen.NUI;

namespace Tizen.TV.NUI
{
    public class CSliderWhiteHExpand : CSliderWhiteH
    {
        public CSliderWhiteHExpand()
        {

        }

        internal override Control.Attributes GetStyleAttribute(Size newSize, bool enlargeState, EnlargeType enlargeType, bool highContrastState)
        {
            Slider.Attributes ctrlAttrs = base.GetStyleAttribute(newSize, enlargeState, enlargeType, highContrastState) as Slider.Attributes;
            ctrlAttrs.style = Slider.StyleType.Slider_WhiteH_Expand;
            return ctrlAttrs;
        }
    }
}
