using Tizen.NUI;

namespace Tizen.TV.NUI
{
    public class CTextItemWhiteSingleline03 : TextItemStyle
    {
        public string SubText1Style { get; set; }
        public CTextItemWhiteSingleline03()
        {
            SubText1Style = "R_BLACKTEXT_TITLE2";
        }

        internal override Control.Attributes GetStyleAttribute(Size newSize, bool enlargeState, EnlargeType enlargeType, bool highContrastState)
        {
            float width = newSize.Width;
            float height = newSize.Height;

            TextItem.Attributes textItemAttributes = base.GetStyleAttribute(newSize, enlargeState, enlargeType, highContrastState) as TextItem.Attributes;

            textItemAttributes.typeState = TextItem.TypeState.WhiteSingleline03;
            textItemAttributes.parentGap = 20;
            textItemAttributes.siblingGap = 10;
            textItemAttributes.informationGap = 2;
            textItemAttributes.textAreaRatio = 0.5f;
            textItemAttributes.mainSubTextGap = 10;

            // Step2. Set MainIconAttrs
            textItemAttributes.MainIconAttrs = new ImageAttributes();
            textItemAttributes.MainIconAttrs.Size = new Size(38, 38, 0);
            textItemAttributes.MainIconAttrs.Position = new Position(20, (height - 38) / 2, 0);
            textItemAttributes.MainIconAttrs.ResourceURL = "";

            // Step3. Set MainTextAttrs
            float mainTextHeight = 48;
            float subText1Height = 48;
            if (enlargeState == true)
            {
                mainTextHeight *= 1.2f;
                subText1Height *= 1.2f;
            }
            textItemAttributes.MainTextAttrs.HorizontalAlignment = Tizen.NUI.HorizontalAlignment.Begin;
            textItemAttributes.MainTextAttrs.VerticalAlignment = Tizen.NUI.VerticalAlignment.Center;
            // The main text takes textAreaRatio of this box and the sub text, after mainSubTextGap,
            // the rest, so both end 20 before the item's end (or before the information icons).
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
                // Icons run right to left from width - 20, each 26 wide with a 2 gap
                // (informationGap).
                textItemAttributes.InformationIconAttrs.IconAttributesArray[i].Size = new Size(26, 26, 0);
                textItemAttributes.InformationIconAttrs.IconAttributesArray[i].Position = new Position((width - 20) - ((26 * (i + 1)) + (2 * i)), (height - 26) / 2, 0);
                textItemAttributes.InformationIconAttrs.IconAttributesArray[i].ResourceURL = null;
            }
            textItemAttributes.subText1Style = SubText1Style;
            return textItemAttributes;
        }
    }
}
