/*
 * Lays out a white two-line text item: a main text row over a sub text row, centered vertically as
 * one block. It also places a left icon, a check icon beside the main row, and up to four
 * information icons aligned right on the sub row. The TextItemStyle base attributes are fetched
 * first, then gaps, the selection animation and geometry are written over them. Both row heights
 * grow by 1.2 when enlarged, and every vertical position is derived from those heights, so the
 * block stays centered in either state.
 */
using Tizen.Applications;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.NUI
{
    public class CTextItemWhiteMultiline01 : TextItemStyle
    {
        /// <summary>
        /// Copied into the attributes at the end of each build, so later changes apply on the next
        /// call.
        /// </summary>
        public string SubText1Style { get; set; }

        public CTextItemWhiteMultiline01()
        {
            SubText1Style = "R_BLACKTEXT_BODY2";
        }

        internal override Control.Attributes GetStyleAttribute(Size newSize, bool enlargeState, EnlargeType enlargeType, bool highContrastState)
        { // WhiteMultiline 01 Style
            // Uses the full passed size; no margin is subtracted here.
            float newWidth = newSize.Width;
            float newHeight = newSize.Height;

            TextItem.Attributes ctrlAttrs = base.GetStyleAttribute(newSize, enlargeState, enlargeType, highContrastState) as TextItem.Attributes;
            ctrlAttrs.typeState = TextItem.TypeState.WhiteMultiline01;

            ctrlAttrs.parentGap = 20 * Constants.UiScaleRate;
            ctrlAttrs.siblingGap = 10 * Constants.UiScaleRate;
            ctrlAttrs.siblingGap2 = 30 * Constants.UiScaleRate;
            ctrlAttrs.informationGap = 2 * Constants.UiScaleRate;
            ctrlAttrs.mainSubTextGap = 1 * Constants.UiScaleRate;

            // During selection, scale goes from 1.0 to 1.08 and opacity from 1 to 0 over two
            // stages with durations of 167 and 417.
            ctrlAttrs.AnimationAttrs.SelectedDurationFirst = 167;
            ctrlAttrs.AnimationAttrs.SelectedDurationSecond = 417;
            ctrlAttrs.AnimationAttrs.SelectedScaleFirst = 1.0f;
            ctrlAttrs.AnimationAttrs.SelectedScaleSecond = 1.08f;
            ctrlAttrs.AnimationAttrs.SelectedInOpacity = 1.0f;
            ctrlAttrs.AnimationAttrs.SelectedOutOpacity = 0.0f;

            // A 39-unit icon, 20 units from the left and vertically centered: y =
            // (newHeight-39)/2. The empty ResourceURL leaves it without an image.
            ctrlAttrs.MainIconAttrs = new ImageAttributes
            {
                Size = new Size(39 * Constants.UiScaleRate, 39 * Constants.UiScaleRate, 0f),
                Position = new Position(20 * Constants.UiScaleRate, (newHeight - 39 * Constants.UiScaleRate) / 2, 0),
                ResourceURL = "",
            };

            // The main row is 48 and the sub row 40, becoming 57.6 and 48 when enlarged.
            float mainTextheight = 48 * Constants.UiScaleRate;
            float subText1Height = 40 * Constants.UiScaleRate;
            if (enlargeState)
            {
                mainTextheight *= 1.2f;
                subText1Height *= 1.2f;
            }

            ctrlAttrs.MainTextAttrs.HorizontalAlignment = HorizontalAlignment.Begin;
            ctrlAttrs.MainTextAttrs.VerticalAlignment = VerticalAlignment.Center;
            ctrlAttrs.MainTextAttrs.Size = new Size(newWidth - 20 * Constants.UiScaleRate - 20 * Constants.UiScaleRate, mainTextheight, 0f);
            // The block top is (H - main - sub - 1)/2, where 1 is the main-to-sub gap. For
            // example, H = 120 at scale 1 gives (120-48-40-1)/2 = 15.5.
            ctrlAttrs.MainTextAttrs.Position = new Position(20 * Constants.UiScaleRate, (newHeight - mainTextheight - subText1Height - 1 * Constants.UiScaleRate) / 2, 0);
            ctrlAttrs.MainTextAttrs.Text = null;

            // The sub row starts right after the main row plus the 1-unit gap. In the example that
            // is 15.5+48+1 = 64.5.
            ctrlAttrs.SubText1Attrs = new TextAttributes()
            {
                HorizontalAlignment = HorizontalAlignment.Begin,
                VerticalAlignment = VerticalAlignment.Center,
                Size = new Size(newWidth - 20 * Constants.UiScaleRate - 20 * Constants.UiScaleRate, subText1Height, 0f),
                Position = new Position(20 * Constants.UiScaleRate, (newHeight - mainTextheight - subText1Height - 1 * Constants.UiScaleRate) / 2 + 1 * Constants.UiScaleRate + mainTextheight, 0),
                Text = null,
            };
            ctrlAttrs.CheckIconAttrs = new ImageAttributes
            {
                Size = new Size(26 * Constants.UiScaleRate, 26 * Constants.UiScaleRate, 0f),
                ResourceURL = Style.GetResourcePath() + "icon/r_icon_xs/r_icon_xs_check.png"
            };
            ctrlAttrs.InformationIconAttrs = new TextItem.InformationIconAttributes();
            // Four icons are placed right to left with x = W - 20 - (26(i+1) + 2i). So i=0 is at
            // W-46 and i=1 at W-74, leaving a 2-unit gap that matches informationGap.
            for (int i = 0; i < 4; i++)
            {
                ctrlAttrs.InformationIconAttrs.IconAttributesArray[i].Size = new Size(26 * Constants.UiScaleRate, 26 * Constants.UiScaleRate, 0f);
                // Each icon is centered on the sub row, at its top plus (40-26)/2 = 7 units at
                // scale 1.
                ctrlAttrs.InformationIconAttrs.IconAttributesArray[i].Position = new Position(newWidth - 20 * Constants.UiScaleRate - (26 * (i + 1) + (2 * i)) * Constants.UiScaleRate, (newHeight - mainTextheight - subText1Height - 1 * Constants.UiScaleRate) / 2 + 1 * Constants.UiScaleRate + mainTextheight + (subText1Height - 26 * Constants.UiScaleRate) / 2, 0);
                ctrlAttrs.InformationIconAttrs.IconAttributesArray[i].ResourceURL = null;
            }

            // The final heights are stored so the enlarged values travel with the attributes.
            ctrlAttrs.mainTextHeight = mainTextheight;
            ctrlAttrs.subText1Height = subText1Height;

            ctrlAttrs.checkIconWidth = 26 * Constants.UiScaleRate;
            // The check icon shares x = W-46 with the first information icon but sits on the main
            // row, centered at block top plus (48-26)/2 = 11 units at scale 1.
            ctrlAttrs.checkIconPosition = new Position(newWidth - 20 * Constants.UiScaleRate - 26 * Constants.UiScaleRate, (newHeight - mainTextheight - 1 * Constants.UiScaleRate - subText1Height) / 2 + (mainTextheight - 26 * Constants.UiScaleRate) / 2, 0);
                
            ctrlAttrs.subText1Style = SubText1Style;
            return ctrlAttrs;
        }
    }
}
