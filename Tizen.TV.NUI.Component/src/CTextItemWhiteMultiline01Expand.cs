/*
 * Extends the white multiline text item with the expand type and an optional white normal
 * background. It sets a zero optional border, a 4,4,5,5 9-patch border and the background image
 * path. It then zeroes the third background border and sets a translucent black color for the
 * selected optional state.
 */
using Tizen.NUI;

namespace Tizen.TV.NUI
{
    public class CTextItemWhiteMultiline01Expand : CTextItemWhiteMultiline01
    {
        public CTextItemWhiteMultiline01Expand()
        {
        }

        internal override Control.Attributes GetStyleAttribute(Size newSize, bool enlargeState, EnlargeType enlargeType, bool highContrastState)
        {
            TextItem.Attributes ctrlAttrs = base.GetStyleAttribute(newSize, enlargeState, enlargeType, highContrastState) as TextItem.Attributes;
            ctrlAttrs.typeState = TextItem.TypeState.WhiteMultiline01_Expand;

            ctrlAttrs.normalOptionalBorder = new Vector4(0 * Constants.UiScaleRate, 0 * Constants.UiScaleRate, 0 * Constants.UiScaleRate, 0 * Constants.UiScaleRate);
            ctrlAttrs.normalOptionalBorderFor9Patch = new Vector4(4 * Constants.UiScaleRate, 4 * Constants.UiScaleRate, 5 * Constants.UiScaleRate, 5 * Constants.UiScaleRate);
            ctrlAttrs.normalOptionalURL = Style.GetResourcePath() + "component/c_textitem/c_textitem_normal_whitebg.png";
            // Replaces the entry at index 2 of the base background borders with all zeros.
            ctrlAttrs.BGImageAttrs.Border[2] = new Vector4(0 * Constants.UiScaleRate, 0 * Constants.UiScaleRate, 0 * Constants.UiScaleRate, 0 * Constants.UiScaleRate);
            
            // Black at 8% alpha, which gives a faint tint over the white background when selected.
            ctrlAttrs.bgColorForSelectedOptional = new Color(0f, 0f, 0f, 0.08f);
            
            return ctrlAttrs;
        }
    }
}
