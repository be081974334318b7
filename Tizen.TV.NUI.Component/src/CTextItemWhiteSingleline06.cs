/*
 * Builds the layout attributes for a single-line text item whose right side can carry a progress
 * bar, a switch or a slider. GetStyleAttribute takes the shared attributes from TextItemStyle and
 * overwrites the type, gaps, selected-state background and animation. It then places a main icon
 * and a main text. Last, it fetches each embedded control's own attributes from StyleSet by name
 * and positions that control. All three controls are configured on every call.
 */
using Tizen.NUI;

namespace Tizen.TV.NUI
{
    public class CTextItemWhiteSingleline06 : TextItemStyle
    {

        public CTextItemWhiteSingleline06()
        {
        }

        internal override Control.Attributes GetStyleAttribute(Size newSize, bool enlargeState, EnlargeType enlargeType, bool highContrastState)
        {
            float width = newSize.Width;
            float height = newSize.Height;
            // Relies on the base returning TextItem.Attributes; MainTextAttrs is reused from it
            // rather than recreated.
            TextItem.Attributes textItemAttributes = base.GetStyleAttribute(newSize, enlargeState, enlargeType, highContrastState) as TextItem.Attributes;

            textItemAttributes.typeState = TextItem.TypeState.WhiteSingleline06;
            textItemAttributes.parentGap = 20;
            textItemAttributes.siblingGap = 10;

            textItemAttributes.BGImageAttrs.Border[2] = new Vector4(0, 0, 0, 0);
            if (highContrastState == true)
            {
                textItemAttributes.BGImageAttrs.URLArray[2] = GetResourcePath() + "component/c_textitem/c_textitem_highcontrast_bg_select_9patch.png";
            }
            else
            {
                textItemAttributes.BGImageAttrs.URLArray[2] = GetResourcePath() + "component/c_textitem/c_textitem_bg_select_9patch.png";
            }
            textItemAttributes.AnimationAttrs.SelectedDurationFirst = 167;
            textItemAttributes.AnimationAttrs.SelectedDurationSecond = 417;
            textItemAttributes.AnimationAttrs.SelectedScaleFirst = 1.0f;
            textItemAttributes.AnimationAttrs.SelectedScaleSecond = 1.08f;
            textItemAttributes.AnimationAttrs.SelectedInOpacity = 1.0f;
            textItemAttributes.AnimationAttrs.SelectedOutOpacity = 0.0f;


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
            // With no sub text, the main text spans the full width minus the two 20 margins, such
            // as 460 for width 500. It is centred vertically on a height of 48, or 57.6 when
            // enlarged.
            textItemAttributes.MainTextAttrs.Size = new Size(width - 40, mainTextHeight, 0);
            textItemAttributes.MainTextAttrs.Position = new Position(20, (height - mainTextHeight) / 2, 0);
            textItemAttributes.MainTextAttrs.Text = null;

            TextItem.ProgressBarViewAttributes progressBarViewAttrs = new TextItem.ProgressBarViewAttributes();
            // Each embedded control's attributes come from StyleSet with a null size and the same
            // enlarge and contrast flags. The as cast leaves the field null if the named style
            // yields a different attribute type.
            progressBarViewAttrs.ProgressBarAttrs = StyleSet.GetAttribute("C_ProgressBar_White", null, enlargeState, enlargeType, highContrastState) as ProgressBar.Attributes;
            progressBarViewAttrs.Size = new Size(100, 3, 0);
            // The progress bar, switch and slider each end at width - 20 and are centred
            // vertically. For width 1000 and height 100 they start at x = 880, 920 and 780, with y
            // = 48.5, 10 and 29.
            progressBarViewAttrs.Position = new Position(width - 20 - 100, (height - 3) / 2, 0);
            textItemAttributes.ProgressBarViewAttrs = progressBarViewAttrs;

            TextItem.SwitchViewAttributes switchViewAttrs = new TextItem.SwitchViewAttributes();
            switchViewAttrs.SwitchAttrs = StyleSet.GetAttribute("C_Switch_Whiteh", null, enlargeState, enlargeType, highContrastState) as Switch.Attributes;
            switchViewAttrs.Size = new Size(60, 80, 0);
            switchViewAttrs.Position = new Position(width - 20 - 60, (height - 80) / 2, 0);
            textItemAttributes.SwitchViewAttrs = switchViewAttrs;

            TextItem.SliderViewAttributes sliderViewAttrs = new TextItem.SliderViewAttributes();
            sliderViewAttrs.SliderAttrs = StyleSet.GetAttribute("C_Slider_WhiteH", null, enlargeState, enlargeType, highContrastState) as Slider.Attributes;
            sliderViewAttrs.Size = new Size(200, 42, 0);
            sliderViewAttrs.Position = new Position(width - 20 - 200, (height - 42) / 2, 0);
            textItemAttributes.SliderViewAttrs = sliderViewAttrs;

            return textItemAttributes;
        }
    }
}
