/*
 * Builds the attributes for the basic popup: a background nine-patch and an inner mask sized from
 * the requested popup size, a title text taken from the font style table, and button geometry. The
 * style name decides whether buttons sit along the bottom or the right edge. It also sets the gap
 * between buttons and a width for each button count. High-contrast mode swaps the background image
 * and removes the mask. An unknown style name returns null.
 */
using Tizen.NUI;

namespace Tizen.TV.NUI
{
    internal class PopupStyle : Style
    {
        private static PopupStyle instance = null;
        public  static PopupStyle Instance
        {
            get
            {
                if( instance == null )
                {
                    instance = new PopupStyle();
                }
                return instance;
            }
        }

        internal override Control.Attributes GetAttr( string style, Tizen.NUI.Size newSize, bool enlargeState, EnlargeType enlargeType, bool highContrastState )
        {
            TNLog.D( "GetAttr   ++++++++++++++++++++++++" );
            Popup.Attributes attributes = new Popup.Attributes();

            // A null size falls back to 966x440, so callers may leave it out. Every size below is
            // derived from this value.
            if( null == newSize )
            {
                newSize = new Size( 966, 440 );
            }

            ImageAttributes bgImageAttrs = new ImageAttributes{ ResourceURL = GetResourcePath() + "component/c_popupbasic/c_popup_title_bg_9patch.png",
                Border = new Rectangle( 482, 481, 218, 219 ), Size = new Size( newSize.Width, newSize.Height ) };
            // The mask is 48 pixels narrower and 49 pixels shorter than the popup. For the default
            // 966x440 that gives 918x391.
            ImageAttributes colorPickMaskImageAttrs = new ImageAttributes { ResourceURL = GetResourcePath() + "component/c_popupbasic/c_popup_mask_9patch.png",
                Border = new Rectangle( 458, 458, 238, 238 ), Size = new Size( newSize.Width-48, newSize.Height-49 ) };
            // High contrast clears the mask path and zeroes its size, leaving only the
            // high-contrast background.
            if( highContrastState )
            {
                bgImageAttrs.ResourceURL = GetResourcePath() + "component/c_popupbasic/c_popup_title_highcontrast_bg_9patch.png";
                colorPickMaskImageAttrs.ResourceURL = "";
                colorPickMaskImageAttrs.Size = new Size( 0, 0 );
            }

            attributes.BgImageAttrs = bgImageAttrs;
            attributes.ColorPickMaskImageAttrs = colorPickMaskImageAttrs;

            // FontStyle supplies the text settings for "R_BLACKTEXT_HEADLINE2" in its "Normal"
            // state, following the enlarge and high-contrast flags. The text and position are then
            // overwritten on the returned object.
            TextAttributes textAttributes = FontStyle.GetAttribute( "R_BLACKTEXT_HEADLINE2", "Normal", enlargeState, enlargeType, highContrastState );
            textAttributes.Text = "hello dali popup title";
            textAttributes.Position = new Position( 48, 25 );
            attributes.TitleAttrs = textAttributes;
            attributes.TitleHeight = 90;
            attributes.ButtonBottomOffsetY = -48;
            attributes.ButtonRightOffsetX = -58;
            // Five nullable slots, indexed by Popup.ButtonNumber. Slots a style does not fill stay
            // null; for example, "C_PopupBasic_WhiteBottom" fills only the first three.
            attributes.ButtonWidth = new float?[5];
            attributes.ButtonHeight = 84;

            switch (style)
            {
                // Bottom layouts use a 10-pixel gap, and the width shrinks as the count grows:
                // 414, 390, 272.
                case "C_PopupBasic_WhiteBottom":
                    {
                        attributes.ButtonStyle = Popup.ButtonPositionStyle.ButtonBottom;
                        attributes.ButtonGap = 10;
                        attributes.ButtonWidth[(int)Popup.ButtonNumber._1_BUTTON] = 414;
                        attributes.ButtonWidth[(int)Popup.ButtonNumber._2_BUTTON] = 390;
                        attributes.ButtonWidth[(int)Popup.ButtonNumber._3_BUTTON] = 272;
                        break;
                    }
                // Right layouts use a 16-pixel gap and give every button count the same 302 width.
                case "C_PopupBasic_WhiteRight":
                    {
                        attributes.ButtonStyle = Popup.ButtonPositionStyle.ButtonRight;
                        attributes.ButtonGap = 16;
                        attributes.ButtonWidth[(int)Popup.ButtonNumber._1_BUTTON] = 302;
                        attributes.ButtonWidth[(int)Popup.ButtonNumber._2_BUTTON] = 302;
                        attributes.ButtonWidth[(int)Popup.ButtonNumber._3_BUTTON] = 302;
                        attributes.ButtonWidth[(int)Popup.ButtonNumber._4_BUTTON] = 302;
                        attributes.ButtonWidth[(int)Popup.ButtonNumber._5_BUTTON] = 302;
                        break;
                    }
                // The large bottom variant fills all five counts with different widths: 414, 400,
                // 420, 313, 248.
                case "C_PopupBasic_WhiteBottomLarge":
                    {
                        attributes.ButtonStyle = Popup.ButtonPositionStyle.ButtonBottom;
                        attributes.ButtonGap = 10;
                        attributes.ButtonWidth[(int)Popup.ButtonNumber._1_BUTTON] = 414;
                        attributes.ButtonWidth[(int)Popup.ButtonNumber._2_BUTTON] = 400;
                        attributes.ButtonWidth[(int)Popup.ButtonNumber._3_BUTTON] = 420;
                        attributes.ButtonWidth[(int)Popup.ButtonNumber._4_BUTTON] = 313;
                        attributes.ButtonWidth[(int)Popup.ButtonNumber._5_BUTTON] = 248;
                        break;
                    }
                // The large right variant matches the right layout except for a uniform 362 width.
                case "C_PopupBasic_WhiteRightLarge":
                    {
                        attributes.ButtonStyle = Popup.ButtonPositionStyle.ButtonRight;
                        attributes.ButtonGap = 16;
                        attributes.ButtonWidth[(int)Popup.ButtonNumber._1_BUTTON] = 362;
                        attributes.ButtonWidth[(int)Popup.ButtonNumber._2_BUTTON] = 362;
                        attributes.ButtonWidth[(int)Popup.ButtonNumber._3_BUTTON] = 362;
                        attributes.ButtonWidth[(int)Popup.ButtonNumber._4_BUTTON] = 362;
                        attributes.ButtonWidth[(int)Popup.ButtonNumber._5_BUTTON] = 362;
                        break;
                    }
                default:
                    {
                        // An unknown style returns null, so the background and title built above
                        // are dropped.
                        return null;
                    }
            }
            return attributes;
        }
    }
}
