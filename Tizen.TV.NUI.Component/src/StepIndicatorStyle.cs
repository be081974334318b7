/*
 * Supplies the attributes for a step indicator in its "C_StepIndicator_White" look, and returns
 * null for any other style name. It sets up a normal and a focused step label, left and right
 * arrow icons with text placed beside them, and a 20-entry table of check-image paths. High
 * contrast swaps each arrow image and the whole check-image folder. The shared instance is created
 * on first access to Instance.
 */
namespace Tizen.TV.NUI
{
    using Tizen.NUI;

    internal class StepIndicatorStyle : Style
    {
        private static StepIndicatorStyle instance = null;

        public static StepIndicatorStyle Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new StepIndicatorStyle();
                }

                return instance;
            }
        }

        internal override Control.Attributes GetAttr(string style, Tizen.NUI.Size newSize, bool enlargeState, EnlargeType enlargeType, bool highContrastState)
        {
            // Unlike the spin control style, this object is discarded and null is returned when
            // the style name does not match.
            StepIndicator.Attributes attrs = new StepIndicator.Attributes();
            switch (style)
            {
                case "C_StepIndicator_White":
                    {
                        string resPath = Style.GetResourcePath();

                        // The normal step label is 52 px tall and the focused one uses a larger
                        // font at 72 px, both 70 px wide.
                        TextAttributes steptext1 = FontStyle.GetAttribute("R_BLACKTEXT_BODY1", "Normal", enlargeState, enlargeType, highContrastState);
                        steptext1.Size = new Tizen.NUI.Size(70, 52, 0);
                        attrs.NormalStepTextAtr = steptext1;

                        TextAttributes steptext2 = FontStyle.GetAttribute("R_BLACKTEXT_TITLE2", "Normal", enlargeState, enlargeType, highContrastState);
                        steptext2.Size = new Tizen.NUI.Size(70, 72, 0);
                        attrs.FocusStepTextAttr = steptext2;

                        ImageAttributes leftScrollArrow = new ImageAttributes()
                        {
                            ResourceURL = resPath + "component/c_slider/c_slider_white_arrow_left.png",
                        };
                        // The default arrow image is set first and replaced only in high-contrast
                        // mode.
                        if (highContrastState)
                        {
                             leftScrollArrow.ResourceURL = resPath + "component/c_slider/c_slider_highcontrast_white_arrow_left.png";
                        }

                        leftScrollArrow.Size = new Tizen.NUI.Size(42, 42, 0);
                        attrs.LeftArrowIconAttr = leftScrollArrow;

                        ImageAttributes rightScrollArrow = new ImageAttributes()
                        {
                            ResourceURL = resPath + "component/c_slider/c_slider_white_arrow_right.png",
                        };
                        if (highContrastState)
                        {
                             rightScrollArrow.ResourceURL = resPath + "component/c_slider/c_slider_highcontrast_white_arrow_right.png";
                        }
                        rightScrollArrow.Size = new Tizen.NUI.Size(42, 42, 0);
                        attrs.RightArrowIconAttr = rightScrollArrow;

                        TextAttributes leftText = FontStyle.GetAttribute("R_BLACKTEXT_TITLE2", "Normal", enlargeState, enlargeType, highContrastState);
                        leftText.Size = new Tizen.NUI.Size(120, 48, 0);
                        leftText.Text = "";
                        // This reads the arrow size assigned just above, so it must come after it.
                        // The left text starts 42 px right of the origin, just past the arrow.
                        leftText.Position = new Position(attrs.LeftArrowIconAttr.Size.Width, 0, 0);
                        attrs.LeftTextAttr = leftText;

                        TextAttributes rightText = FontStyle.GetAttribute("R_BLACKTEXT_TITLE2", "Normal", enlargeState, enlargeType, highContrastState);
                        rightText.Size = new Tizen.NUI.Size(120, 48, 0);
                        rightText.Text = "";
                        // Negating the 42 px arrow width shifts the right text left by the arrow's
                        // width.
                        rightText.Position = new Position(-attrs.RightArrowIconAttr.Size.Width, 0, 0);
                        attrs.RightTextAttr = rightText;

                        // Indexes 0–19 get file names with two-digit suffixes from 00 to 19.
                        attrs.CheckImageArray = new string[20];

                        // The path here already ends in "_0", so adding i gives a zero-padded
                        // suffix. For example, i = 3 yields "c_stepindicator_check_03.png".
                        for (int i = 0; i < 10; i++)
                        {
                            string imagefilename = resPath + "component/c_stepindicator/check/c_stepindicator_check_0";
                            if (highContrastState)
                            {
                                 imagefilename = resPath + "component/c_stepindicator/highcontrast_check/c_stepindicator_highcontrast_check_0";
                            }
                            imagefilename += i.ToString();
                            imagefilename += ".png";

                            attrs.CheckImageArray[i] = imagefilename;
                        }
                        // Two-digit values need no padding. For example, i = 12 in high contrast
                        // yields "highcontrast_check/c_stepindicator_highcontrast_check_12.png".
                        for (int i = 10; i < 20; i++)
                        {
                            string imagefilename = resPath + "component/c_stepindicator/check/c_stepindicator_check_";
                            if (highContrastState)
                            {
                                 imagefilename = resPath + "component/c_stepindicator/highcontrast_check/c_stepindicator_highcontrast_check_";
                            }
                            imagefilename += i.ToString();
                            imagefilename += ".png";

                            attrs.CheckImageArray[i] = imagefilename;
                        }
                        attrs.StepSize = new Tizen.NUI.Size(120, 101, 0);
                    }
                    break;
                default:
                    return null;
            }
            return attrs;
        }

        /// <summary>
        /// Being private, this constructor leaves Instance as the way the class creates its object.
        /// </summary>
        private StepIndicatorStyle()
        {

        }
    }
}
