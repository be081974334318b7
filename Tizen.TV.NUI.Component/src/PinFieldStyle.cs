/*
 * Produces the layout and image attributes for the PIN entry field, served as one lazily created
 * instance whose constructor is private. GetAttr first fills the parts shared by both styles:
 * per-state background nine-patches chosen by high-contrast mode, two asterisk images, the text
 * style and the state flags. The style switch then adds the text areas and one position per PIN
 * box, with the array length taken from PinField.PinCount. An unknown style name returns null, and
 * the shared parts built earlier are discarded.
 */
using Tizen.NUI;

namespace Tizen.TV.NUI
{
    internal class PinFieldStyle : Style
    {
        private static PinFieldStyle instance = null;
        public static PinFieldStyle Instance
        {
            get
            {
                if( instance == null )
                {
                    instance = new PinFieldStyle();
                }

                return instance;
            }
        }

        /// <summary>
        /// Lengths of the per-state image tables. The tables are indexed by PinField.StateType
        /// values, so each state index used below (Normal, Focused, Selected for backgrounds) must
        /// be smaller than its count.
        /// </summary>
        private const int pinBgStateCount = 3;
        private const int pinAsteriskStateCount = 2;

        /// <summary>
        /// Private, so Instance is the only way to obtain this style.
        /// </summary>
        private PinFieldStyle()
        {
        }

        internal override Control.Attributes GetAttr( string style, Tizen.NUI.Size newSize, bool enlargeState, EnlargeType enlargeType, bool highContrastState )
        {
            PinField.Attributes attributes = new PinField.Attributes();

            // Width and height feed only the debug log, and every size below is fixed. newSize
            // must still be non-null, because its members are read here.
            float width = newSize.Width;
            float height = newSize.Height;
            TNLog.D( "style = " + style + ", width = " + width + ", height = " + height );

            attributes.containViewAttrs = new ViewAttributes { Position = new Position( 0, 0 ) };
            attributes.pinHeight = 64.0f;

            attributes.PinBgImageAttrs = new ImageAttributes[pinBgStateCount];
            // Only the index equal to StateType.Focused gets the larger 80x88 image with 14/20
            // nine-patch borders. Every other index gets 64x64 with 6/10 borders.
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

            // Sizes were already set by the loop above. Only the image paths depend on
            // high-contrast mode, switching all three states between the white and highcontrast
            // nine-patch sets.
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
            // The Focused index gets the 20x20 focus asterisk and the other index gets the 18x18
            // normal one. Unlike the backgrounds, these paths do not change with high contrast.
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

            // The fixed text style name is stored together with the caller's enlarge and
            // high-contrast flags.
            attributes.textStyle = "R_BLACKTEXT_BODY1";
            attributes.enlargeState = enlargeState;
            attributes.highContrastState = highContrastState;

            switch (style)
            {
                case "C_PINFIELD1Line_White":
                    {
                        attributes.Pin1LineTextAttrs = new TextAttributes { Size = new Size( 842, 0 ), Position = new Position( 0, 30 ) };

                        // One position per PIN box, with the array length from PinCount_1Line. The
                        // x offsets step by 72 (-108, -36, 36, 108), symmetric about zero, all at
                        // y 20.
                        attributes.PinPosition = new Position[(int)PinField.PinCount.PinCount_1Line];
                        attributes.PinPosition[0] = new Position( -108, 20 );
                        attributes.PinPosition[1] = new Position( -36, 20 );
                        attributes.PinPosition[2] = new Position( 36, 20 );
                        attributes.PinPosition[3] = new Position( 108, 20 );
                        break;
                    }
                case "C_PINFIELD2Line_White":
                    {
                        // The two-line layout adds a 120-pixel pin area height and a second text
                        // area. The second text area gets no Position.
                        attributes.pinAreaHeight = 120.0f;
                        attributes.Pin1LineTextAttrs = new TextAttributes { Size = new Size( 842, 0 ), Position = new Position( 0, 30 ) };
                        attributes.Pin2LineTextAttrs = new TextAttributes { Size = new Size( 842, 0 ) };

                        // The array length comes from PinCount_2Line, which must be at least 8 for
                        // these writes. Entries 4–7 carry the same offsets as entries 0–3.
                        attributes.PinPosition = new Position[(int)PinField.PinCount.PinCount_2Line];
                        attributes.PinPosition[0] = new Position( -108, 20 );
                        attributes.PinPosition[1] = new Position( -36, 20 );
                        attributes.PinPosition[2] = new Position( 36, 20 );
                        attributes.PinPosition[3] = new Position( 108, 20 );
                        attributes.PinPosition[4] = new Position( -108, 20 );
                        attributes.PinPosition[5] = new Position( -36, 20 );
                        attributes.PinPosition[6] = new Position( 36, 20 );
                        attributes.PinPosition[7] = new Position( 108, 20 );
                        break;
                    }
                default:
                    {
                        return null;
                    }
            }

            return attributes;
        }
    }
}
