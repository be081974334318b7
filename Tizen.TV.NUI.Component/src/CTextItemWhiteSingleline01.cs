using Tizen.NUI;

namespace Tizen.TV.NUI
{
    public class CTextItemWhiteSingleline01 : TextItemStyle
    {
        public CTextItemWhiteSingleline01()
        {
        }

        internal override Control.Attributes GetStyleAttribute(Size newSize, bool enlargeState, EnlargeType enlargeType, bool highContrastState)
        {
            float width = newSize.Width;
            float height = newSize.Height;

            TextItem.Attributes textItemAttributes = base.GetStyleAttribute(newSize, enlargeState, enlargeType, highContrastState) as TextItem.Attributes;

            textItemAttributes.typeState = TextItem.TypeState.WhiteSingleline01;
            textItemAttributes.parentGap = 20;
            textItemAttributes.siblingGap = 10;
            textItemAttributes.informationGap = 2;

            // Step2. Set MainIconAttrs
            textItemAttributes.MainIconAttrs = new ImageAttributes();
            textItemAttributes.MainIconAttrs.Size = new Size(38, 38, 0);
            textItemAttributes.MainIconAttrs.Position = new Position(20, (height - 38) / 2, 0);
            textItemAttributes.MainIconAttrs.ResourceURL = "";

            // Step3. Set MainTextAttrs
            float mainTextHeight = 48;
            if (enlargeState == true)
            {
                mainTextHeight *= 1.2f;
            }
            textItemAttributes.MainTextAttrs.HorizontalAlignment = Tizen.NUI.HorizontalAlignment.Begin;
            textItemAttributes.MainTextAttrs.VerticalAlignment = Tizen.NUI.VerticalAlignment.Center;
            // Spans from x=20 to width - 20; the main icon and information icons are taken off it.
            textItemAttributes.MainTextAttrs.Size = new Size(width - 40, mainTextHeight, 0);
            textItemAttributes.MainTextAttrs.Position = new Position(20, (height - mainTextHeight) / 2, 0);
            textItemAttributes.MainTextAttrs.Text = null;

            // Step4. Set InformationIconAttrs
            textItemAttributes.InformationIconAttrs = new TextItem.InformationIconAttributes();
            for (int i = 0; i < 4; i++)
            {
                // Icons run right to left from width - 20, each 26 wide with a 2 gap
                // (informationGap).
                textItemAttributes.InformationIconAttrs.IconAttributesArray[i].Size = new Size(26, 26, 0);
                textItemAttributes.InformationIconAttrs.IconAttributesArray[i].Position = new Position((width - 20) - ((26 * (i + 1)) + (2 * i)), (height - 26) / 2, 0);
                textItemAttributes.InformationIconAttrs.IconAttributesArray[i].ResourceURL = null;
            }
            return textItemAttributes;
        }
    }
}
