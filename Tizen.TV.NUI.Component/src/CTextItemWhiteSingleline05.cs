/*
 * Builds the layout attributes for a single-line text item with a main text on the left and a
 * second text on the right in the same band, plus four small information icons packed against the
 * right edge. GetStyleAttribute takes the shared attributes from TextItemStyle first. It then
 * overwrites the type, gaps, selected-state background and animation, and places the icon, both
 * texts and the information icons from the requested size. SubText1Style is copied into the result
 * last.
 */
using Tizen.NUI;

namespace Tizen.TV.NUI
{
    public class CTextItemWhiteSingleline05 : TextItemStyle
    {
        public string SubText1Style { get; set; }
        public CTextItemWhiteSingleline05()
        {
            SubText1Style = "R_BLACKTEXT_TITLE2";
        }

        internal override Control.Attributes GetStyleAttribute(Size newSize, bool enlargeState, EnlargeType enlargeType, bool highContrastState)
        {
            float width = newSize.Width;
            float height = newSize.Height;

            // The base call supplies background slots 0 and 1, the focus animation, the check box
            // and an empty MainTextAttrs. The cast relies on the base returning
            // TextItem.Attributes, or every following line would dereference null.
            TextItem.Attributes textItemAttributes = base.GetStyleAttribute(newSize, enlargeState, enlargeType, highContrastState) as TextItem.Attributes;

            textItemAttributes.typeState = TextItem.TypeState.WhiteSingleline05;
            textItemAttributes.parentGap = 20;
            textItemAttributes.siblingGap = 10;
            textItemAttributes.informationGap = 2;
            textItemAttributes.textAreaRatio = 0.5f;
            textItemAttributes.mainSubTextGap = 10;

            // Slot 2 of the background holds the selected-state image with a zero border. The
            // high-contrast flag only switches which image file is used.
            textItemAttributes.BGImageAttrs.Border[2] = new Vector4(0, 0, 0, 0);
            if (highContrastState == true)
            {
                textItemAttributes.BGImageAttrs.URLArray[2] = GetResourcePath() + "component/c_textitem/c_textitem_highcontrast_bg_select_9patch.png";
            }
            else
            {
                textItemAttributes.BGImageAttrs.URLArray[2] = GetResourcePath() + "component/c_textitem/c_textitem_bg_select_9patch.png";
            }

            // Selection runs in two phases, 167 then 417, with scales 1.0 and 1.08 and opacities 1
            // and 0 at its two ends.
            textItemAttributes.AnimationAttrs.SelectedDurationFirst = 167;
            textItemAttributes.AnimationAttrs.SelectedDurationSecond = 417;
            textItemAttributes.AnimationAttrs.SelectedScaleFirst = 1.0f;
            textItemAttributes.AnimationAttrs.SelectedScaleSecond = 1.08f;
            textItemAttributes.AnimationAttrs.SelectedInOpacity = 1.0f;
            textItemAttributes.AnimationAttrs.SelectedOutOpacity = 0.0f;

            // Step2. Set MainIconAttrs
            textItemAttributes.MainIconAttrs = new ImageAttributes();
            textItemAttributes.MainIconAttrs.Size   = new Size(38, 38, 0);
            textItemAttributes.MainIconAttrs.Position = new Position(20, (height - 38) / 2, 0);
            textItemAttributes.MainIconAttrs.ResourceURL = "";

            // Step3. Set MainTextAttrs
            float mainTextHeight = 48;
            // Both text heights start at 48 and become 57.6 when enlarged. The positions below
            // centre on that height, so height 100 gives y = 26, or 21.2 when enlarged.
            float subText1Height = 48;
            if(enlargeState == true)
            {
                mainTextHeight *= 1.2f;
                subText1Height *= 1.2f;
            }
            textItemAttributes.MainTextAttrs.HorizontalAlignment = Tizen.NUI.HorizontalAlignment.Begin;
            textItemAttributes.MainTextAttrs.VerticalAlignment = Tizen.NUI.VerticalAlignment.Center;
            // Main and sub text share one box that starts 20 in and is width - 50 wide (450 for
            // width 500). Only Begin versus End alignment tells them apart.
            textItemAttributes.MainTextAttrs.Size = new Size(width - 40 - 10, mainTextHeight, 0);
            textItemAttributes.MainTextAttrs.Position = new Position(20, (height - mainTextHeight) / 2, 0);
            textItemAttributes.MainTextAttrs.Text = null;

            // Step4. Set SubText1Attrs
            textItemAttributes.SubText1Attrs = new TextAttributes();
            textItemAttributes.SubText1Attrs.HorizontalAlignment = Tizen.NUI.HorizontalAlignment.End;
            textItemAttributes.SubText1Attrs.VerticalAlignment = Tizen.NUI.VerticalAlignment.Center;
            textItemAttributes.SubText1Attrs.Size = new Size(width - 40 - 10, subText1Height, 0);
            textItemAttributes.SubText1Attrs.Position = new Position(20, (height - subText1Height) / 2, 0);
            textItemAttributes.SubText1Attrs.Text = null;

            // Step5. Set InformationIconAttrs

            textItemAttributes.InformationIconAttrs = new TextItem.InformationIconAttributes();
            for (int i = 0; i < 4; i++)
            {
                textItemAttributes.InformationIconAttrs.IconAttributesArray[i].Size = new Size(26, 26, 0);
                // Icons run right to left from width - 20 with a gap of 2. For width 500, i = 0..3
                // gives x = 454, 426, 398 and 370. This 2 is a literal, so changing informationGap
                // does not move them.
                textItemAttributes.InformationIconAttrs.IconAttributesArray[i].Position = new Position((width - 20) - ((26 * (i + 1)) + (2 * i)), (height - 26) / 2, 0);
                textItemAttributes.InformationIconAttrs.IconAttributesArray[i].ResourceURL = null;
            }
            textItemAttributes.subText1Style = SubText1Style;
            return textItemAttributes;
        }
    }
}
