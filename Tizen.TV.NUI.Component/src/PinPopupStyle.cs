/*
 * Builds the attributes for the PIN entry popup. It reuses the pin-box background and asterisk
 * images of the PIN field, sized and indexed by PinField.StateType. Unlike the field style, it
 * derives the content area and text widths from the requested popup size. It also adds a per-state
 * scale animation set. The style name chooses between a one-line layout with body text and a
 * two-line layout with one text per line. An unknown name returns null.
 */
using Tizen.NUI;

namespace Tizen.TV.NUI
{
    internal class PinPopupStyle : Style
    {
        private static PinPopupStyle instance = null;
        public static PinPopupStyle Instance
        {
            get
            {
                if( instance == null )
                {
                    instance = new PinPopupStyle();
                }

                return instance;
            }
        }

        private const int pinBgStateCount = 3;
        private const int pinAsteriskStateCount = 2;

        /// <summary>
        /// Private, so Instance is the only way to obtain this style.
        /// </summary>
        private PinPopupStyle()
        {
        }

        internal override Control.Attributes GetAttr( string style, Tizen.NUI.Size newSize, bool enlargeState, EnlargeType enlargeType, bool highContrastState )
        {
            PinPopup.Attributes attributes = new PinPopup.Attributes();

            // newSize must be non-null. Its width and height drive the content area and the text
            // widths below.
            float width = newSize.Width;
            float height = newSize.Height;
            TNLog.D( "style = " + style + ", width = " + width + ", height = " + height );

            // The content area starts 140 pixels from the top and stops 130 pixels above the
            // bottom. For example, a height of 440 gives 440 - 140 - 130 = 170. Heights below 270
            // produce a negative value, which is passed on unchanged.
            float heightOfContainView = height - 140.0f - 130.0f;
            attributes.containViewAttrs = new ViewAttributes { Size = new Size( width, heightOfContainView ), Position = new Position( 0, 140 ) };
            attributes.pinHeight = 64.0f;

            attributes.PinBgImageAttrs = new ImageAttributes[pinBgStateCount];
            // Uses the same state layout as the PIN field: only the Focused index gets the 80x88
            // image with 14/20 borders, and the others get 64x64 with 6/10.
            for( int i = 0; i < pinBgStateCount; ++i )
            {
                attributes.PinBgImageAttrs[i] = new ImageAttributes();

                if( i == (int)PinField.StateType.Focused )
                {
                    attributes.PinBgImageAttrs[i].Size = new Size( 80, 88 );
                    attributes.PinBgImageAttrs[i].Border = new Rectangle( 14, 14, 20, 20 );
                }
                else
                {
                    attributes.PinBgImageAttrs[i].Size = new Size( 64, 64 );
                    attributes.PinBgImageAttrs[i].Border = new Rectangle( 6, 6, 10, 10 );
                }
            }

            // Only the image paths follow high-contrast mode; the sizes above stay the same in
            // both modes.
            if( !highContrastState )
            {
                attributes.PinBgImageAttrs[(int)PinField.StateType.Normal].ResourceURL = GetResourcePath() + "component/c_inputfield/c_inputfield_white_bg_normal_9patch.png";
                attributes.PinBgImageAttrs[(int)PinField.StateType.Focused].ResourceURL = GetResourcePath() + "component/c_inputfield/c_inputfield_white_bg_focus_9patch.png";
                attributes.PinBgImageAttrs[(int)PinField.StateType.Selected].ResourceURL = GetResourcePath() + "component/c_inputfield/c_inputfield_white_bg_selected_9patch.png";
            }
            else
            {
                attributes.PinBgImageAttrs[(int)PinField.StateType.Normal].ResourceURL = GetResourcePath() + "component/c_inputfield/c_inputfield_highcontrast_bg_normal_9patch.png";
                attributes.PinBgImageAttrs[(int)PinField.StateType.Focused].ResourceURL = GetResourcePath() + "component/c_inputfield/c_inputfield_highcontrast_bg_focus_9patch.png";
                attributes.PinBgImageAttrs[(int)PinField.StateType.Selected].ResourceURL = GetResourcePath() + "component/c_inputfield/c_inputfield_highcontrast_bg_selected_9patch.png";
            }

            attributes.PinAsteriskImageAttrs = new ImageAttributes[pinAsteriskStateCount];
            // The Focused index gets the 20x20 focus asterisk and the other gets the 18x18 normal
            // one, whatever the contrast mode.
            for( int i = 0; i < pinAsteriskStateCount; ++i )
            {
                attributes.PinAsteriskImageAttrs[i] = new ImageAttributes();

                if( i == (int)PinField.StateType.Focused )
                {
                    attributes.PinAsteriskImageAttrs[i].Size = new Size( 20, 20 );
                    attributes.PinAsteriskImageAttrs[i].ResourceURL = GetResourcePath() + "component/c_pin/c_pin_white_asterisk_focus.png";
                }
                else
                {
                    attributes.PinAsteriskImageAttrs[i].Size = new Size( 18, 18 );
                    attributes.PinAsteriskImageAttrs[i].ResourceURL = GetResourcePath() + "component/c_pin/c_pin_white_asterisk_normal.png";
                }
            }

            // All five phases use DURATION_20FRAME and differ only in scale. Focused grows to
            // 1.15, selected to 1.1 and normal returns to 1.0. Hiding an asterisk scales it to 0,
            // and showing it scales it back to 1.0.
            attributes.AnimationAttrs = new PinPopup.AnimationAttributes
            {
                NormalAniDuration = (uint)Constants.DURATION_20FRAME,
                NormalAniScaleRatio = 1.0f,
                FocusedAniDuration = (uint)Constants.DURATION_20FRAME,
                FocusedAniScaleRatio = 1.15f,
                SelectedAniDuration = (uint)Constants.DURATION_20FRAME,
                SelectedAniScaleRatio = 1.1f,
                ShowAsteriskAniDuration = (uint)Constants.DURATION_20FRAME,
                ShowAsteriskAniScaleRatio = 1.0f,
                HideAsteriskAniDuration = (uint)Constants.DURATION_20FRAME,
                HideAsteriskAniScaleRatio = 0.0f
            };

            attributes.textStyle = "R_BLACKTEXT_BODY1";
            attributes.enlargeState = enlargeState;
            attributes.highContrastState = highContrastState;

            // The contents text is 180 pixels narrower than the popup, for example 966 → 786. Its
            // height is 0.
            attributes.ContentsTextAttrs = new TextAttributes { Size = new Size( width - 180.0f, 0 ) };

            switch (style)
            {
                case "C_PIN1Line_White":
                    {
                        // The body text is 100 pixels narrower than the popup, for example 966 →
                        // 866, and sits at the origin.
                        attributes.BodyTextAttrs = new TextAttributes { Size = new Size( width - 100.0f, 0 ), Position = new Position( 0, 0 ) };

                        attributes.PinPosition = new Position[(int)PinField.PinCount.PinCount_1Line];
                        // The same x offsets as the PIN field (steps of 72 around zero), but at y
                        // 28 instead of 20.
                        attributes.PinPosition[0] = new Position( -108, 28 );
                        attributes.PinPosition[1] = new Position( -36, 28 );
                        attributes.PinPosition[2] = new Position( 36, 28 );
                        attributes.PinPosition[3] = new Position( 108, 28 );
                        break;
                    }
                case "C_PIN2Line_White":
                    {
                        // The two-line layout sets no BodyTextAttrs. Instead it sets a text per
                        // line, each 100 pixels narrower than the popup, plus a 120-pixel pin area
                        // height.
                        attributes.pinAreaHeight = 120.0f;
                        attributes.Pin1LineTextAttrs = new TextAttributes { Size = new Size( width - 100.0f, 0 ) };
                        attributes.Pin2LineTextAttrs = new TextAttributes { Size = new Size( width - 100.0f, 0 ) };

                        attributes.PinPosition = new Position[(int)PinField.PinCount.PinCount_2Line];
                        // The array length comes from PinCount_2Line, which must be at least 8.
                        // Entries 4–7 repeat the offsets of entries 0–3.
                        attributes.PinPosition[0] = new Position( -108, 28 );
                        attributes.PinPosition[1] = new Position( -36, 28 );
                        attributes.PinPosition[2] = new Position( 36, 28 );
                        attributes.PinPosition[3] = new Position( 108, 28 );
                        attributes.PinPosition[4] = new Position( -108, 28 );
                        attributes.PinPosition[5] = new Position( -36, 28 );
                        attributes.PinPosition[6] = new Position( 36, 28 );
                        attributes.PinPosition[7] = new Position( 108, 28 );
                        break;
                    }
                default:
                    {
                        // An unknown style returns null, discarding everything built above,
                        // including the animation set.
                        return null;
                    }
            }

            return attributes;
        }
    }
}
