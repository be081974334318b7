/*
 * Provides the attributes shared by the text item styles. GetStyleAttribute fills a fresh
 * TextItem.Attributes with background images, a full-width list line, focus and dim animation, an
 * empty main-text block and a check box. It then records the enlarge, high-contrast and
 * main-text-style settings. Subclasses call it first and then overwrite or add to the result, so
 * values set here are defaults they may replace.
 */
using Tizen.NUI;

namespace Tizen.TV.NUI
{
    public class TextItemStyle : Style
    {
        public string MainTextStyle { get; set; }

        public TextItemStyle()
        {
            MainTextStyle = "R_BLACKTEXT_TITLE2";
        }

        internal override Control.Attributes GetStyleAttribute(Size newSize, bool enlargeState, EnlargeType enlargeType, bool highContrastState)
        {
            TextItem.Attributes attribute = new TextItem.Attributes();

            float width = newSize.Width;
            float height = newSize.Height;

            // Step1. Set Background attributes
            attribute.BGImageAttrs = new TextItem.BGImageAttributes();
            // Background slots 0 and 1 are filled here, by file name the normal transparent image
            // and the focus highlight 9-patch. Derived styles fill slot 2.
            attribute.BGImageAttrs.Border[0] = new Vector4(0, 0, 0, 0);
            attribute.BGImageAttrs.Border[1] = new Vector4(7, 12, 7, 12);
            attribute.BGImageAttrs.URLArray[0] = GetResourcePath() + "component/c_textitem/c_textitem_normal_transparentbg.png";
            attribute.BGImageAttrs.URLArray[1] = GetResourcePath() + "highlight/r_highlight_bg_focus_9patch.png";
            // BorderFor9Patch is an array separate from Border, with its own value for each slot.
            attribute.BGImageAttrs.BorderFor9Patch[0] = new Vector4(4, 4, 5, 5);
            attribute.BGImageAttrs.BorderFor9Patch[1] = new Vector4(14, 14, 20, 20);

            // Step1~3. Set ListLineImageAttrs
            attribute.ListLineImageAttrs = new ImageAttributes()
            {
                ResourceURL = GetResourcePath() + "component/c_textitem/c_textitem_white_single_line.png",
                Size        = new Size(width, 2, 0),
            };

            // Step4. Set AnimationAttributes
            attribute.AnimationAttrs = new TextItem.AnimationAttributes()
            {
                FocusedInScaleDuration   = 600,
                FocusedInOpacityDuration = (uint)Constants.DURATION_20FRAME,
                FocusedOutScaleDuration = 850,
                FocusedOutOpacityDuration = (uint)Constants.DURATION_20FRAME,

                FocusInScale    = 1.08f,
                FocusOutScale   = 1.0f,
                FocusInOpacity  = 1.0f,
                FocusOutOpacity = 0.0f,

                DimOpacityDuration = (uint)Constants.DURATION_20FRAME,
                DimInOpacity  = 0.4f,
                DimOutOpacity = 1.0f,
            };

            // Step5. Set MainTextAttrs
            attribute.MainTextAttrs = new TextAttributes();

            // Step6. Set CheckBoxViewAttrs
            attribute.CheckBoxViewAttrs = new TextItem.CheckBoxViewAttributes();
            // The check box takes its attributes from StyleSet by name and sits 38x38 at x = 20,
            // centred vertically. Height 100 gives y = 31, the same box the derived styles give
            // the main icon.
            attribute.CheckBoxViewAttrs.CheckBoxAttrs = StyleSet.GetAttribute("C_Checkbox_White", null, enlargeState, enlargeType, highContrastState) as CheckBox.Attributes;
            attribute.CheckBoxViewAttrs.Size = new Size(38, 38, 0);
            attribute.CheckBoxViewAttrs.Position = new Position(20, (height - 38) / 2, 0);

            // Step7. Set enlargeState, highContrastState
            attribute.enlargeState = enlargeState;
            attribute.highContrastState = highContrastState;

            // MainTextStyle is read at call time, so changing the property affects only attributes
            // built afterwards.
            attribute.mainTextStyle = MainTextStyle;

            return attribute;
        }
    }
}
