/*
 * Builds the attribute set for a flexible popup from a style name. GetAttr first picks the button
 * layout for one of four named styles: a bottom or right row, the gap between buttons, up to five
 * per-button widths, and a minimum popup size. It raises the requested size to that minimum, then
 * derives the title background, the dim mask and the title text from the result. High-contrast
 * mode swaps the background image and empties the mask. Instance hands out one shared object
 * created on first access, and an unknown style name yields null.
 */
using Tizen.NUI;
using static Tizen.TV.NUI.BaseButton;

namespace Tizen.TV.NUI
{
    /// <summary>
    /// FlexPopupStyle class.
    /// </summary>
    /// <since_tizen> 8 </since_tizen>
    internal class FlexPopupStyle : Style
    {
        /// <summary>
        /// Backing field for Instance; it stays null until the getter first runs and is then reused
        /// for every later call.
        /// </summary>
        private static FlexPopupStyle instance = null;
        /// <summary>
        /// The instance of FlexPopupStyle class.
        /// </summary>
        /// <since_tizen> 8 </since_tizen>
        public static FlexPopupStyle Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new FlexPopupStyle();
                }

                return instance;
            }
        }

        /// <summary>
        /// Returns FlexPopup.Attributes for the four known styles and null for any other. The
        /// returned sizes come from newSize after it has been raised to the style's minimum, so the
        /// popup is never built smaller than that minimum.
        /// </summary>
        internal override Control.Attributes GetAttr(string style, Size newSize, bool enlargeState, EnlargeType enlargeType, bool highContrastState)
        {
            TNLog.D("GetAttr   ++++++++++++++++++++++++");
            FlexPopup.Attributes attributes = new FlexPopup.Attributes();
            // These offsets and the 84-pixel button height are the same for every style; only the
            // values set inside the switch differ.
            attributes.ButtonBottomOffsetY = -48;
            attributes.ButtonRightOffsetX = -58;
            // Five nullable slots, one per possible button. A style that fills fewer slots leaves
            // the rest null; for example, WhiteBottom sets only indices 0 to 2.
            attributes.ButtonWidth = new float?[5];
            attributes.ButtonHeight = 84.0f;
            switch (style)
            {
                case "C_FlexPopupBasic_WhiteBottom":
                    {
                        attributes.ButtonStyle = FlexPopup.ButtonPositionStyle.ButtonBottom;
                        attributes.ButtonGap = 10;
                        attributes.ButtonWidth[0] = 414;
                        attributes.ButtonWidth[1] = 390;
                        attributes.ButtonWidth[2] = 272;
                        // A null size falls back to the style's minimum, which is 970 x 444 for
                        // the bottom-row styles.
                        if (newSize == null)
                        {
                            newSize = new Size(970, 444);
                        }
                        // Each axis is raised on its own and written into the Size object itself,
                        // so a request of 800 x 500 becomes 970 x 500.
                        if (newSize.Width < 970)
                        {
                            newSize.Width = 970;
                        }
                        if (newSize.Height < 444)
                        {
                            newSize.Height = 444;
                        }
                        break;
                    }
                case "C_FlexPopupBasic_WhiteBottomLarge":
                    {
                        // The large bottom variant keeps the same gap and minimum size as the
                        // plain one but fills all five width slots.
                        attributes.ButtonStyle = FlexPopup.ButtonPositionStyle.ButtonBottom;
                        attributes.ButtonGap = 10;
                        attributes.ButtonWidth[0] = 414;
                        attributes.ButtonWidth[1] = 400;
                        attributes.ButtonWidth[2] = 420;
                        attributes.ButtonWidth[3] = 313;
                        attributes.ButtonWidth[4] = 248;
                        if (newSize == null)
                        {
                            newSize = new Size(970, 444);
                        }
                        if (newSize.Width < 970)
                        {
                            newSize.Width = 970;
                        }
                        if (newSize.Height < 444)
                        {
                            newSize.Height = 444;
                        }
                        break;
                    }
                case "C_FlexPopupBasic_WhiteRight":
                    {
                        attributes.ButtonStyle = FlexPopup.ButtonPositionStyle.ButtonRight;
                        attributes.ButtonGap = 16;
                        // The right-row styles give all five buttons one width, 302 here and 362
                        // in the large variant, with a 1288 x 650 minimum.
                        attributes.ButtonWidth[0] = 302;
                        attributes.ButtonWidth[1] = 302;
                        attributes.ButtonWidth[2] = 302;
                        attributes.ButtonWidth[3] = 302;
                        attributes.ButtonWidth[4] = 302;
                        if (newSize == null)
                        {
                            newSize = new Size(1288, 650);
                        }
                        if (newSize.Width < 1288)
                        {
                            newSize.Width = 1288;
                        }
                        if (newSize.Height < 650)
                        {
                            newSize.Height = 650;
                        }
                        break;
                    }
                case "C_FlexPopupBasic_WhiteRightLarge":
                    {
                        attributes.ButtonStyle = FlexPopup.ButtonPositionStyle.ButtonRight;
                        attributes.ButtonGap = 16;
                        attributes.ButtonWidth[0] = 362;
                        attributes.ButtonWidth[1] = 362;
                        attributes.ButtonWidth[2] = 362;
                        attributes.ButtonWidth[3] = 362;
                        attributes.ButtonWidth[4] = 362;
                        if (newSize == null)
                        {
                            newSize = new Size(1288, 650);
                        }
                        if (newSize.Width < 1288)
                        {
                            newSize.Width = 1288;
                        }
                        if (newSize.Height < 650)
                        {
                            newSize.Height = 650;
                        }
                        break;
                    }
                default:
                    {
                        // Unknown styles return here, before any image or text attributes are
                        // built.
                        return null;
                    }
            }
            // Background image of title 
            ImageAttributes bgAttrs = new ImageAttributes()
            {
                ResourceURL = Style.GetResourcePath() + "component/c_popupbasic/c_popup_title_bg_9patch.png",
                Border = new Rectangle(482, 481, 218, 219),
                Size = new Size((int)newSize.Width, (int)newSize.Height, 0),
                MinimumSize = new Size2D((int)newSize.Width, (int)newSize.Height),
                HeightResizePolicy = ResizePolicyType.FitToChildren,
                PositionUsesPivotPoint = true
            };
            // Dim image 
            ImageAttributes maskAttrs = new ImageAttributes()
            {
                ResourceURL = Style.GetResourcePath() + "component/c_popupbasic/c_popup_mask_9patch.png",
                Border = new Rectangle(458, 458, 238, 238),
                MinimumSize = new Size2D((int)newSize.Width, (int)newSize.Height),
                Size = new Size(newSize.Width - 2 * 24, newSize.Height - 2 * 24.5f, 0),
            };
            // The mask built above is inset 24 pixels on each side horizontally and 24.5
            // vertically, so 970 x 444 gives 922 x 395. In high contrast the mask gets an empty
            // URL and a zero size, and the background switches to its high-contrast image.
            if (highContrastState)
            {
                bgAttrs.ResourceURL = Style.GetResourcePath() + "component/c_popupbasic/c_popup_title_highcontrast_bg_9patch.png";
                maskAttrs.ResourceURL = "";
                maskAttrs.Size = new Size(0, 0, 0);
            }
            // The background image of title
            attributes.BgImageAttributes = bgAttrs;
            // Dim image
            attributes.ColorPickMaskImageAttrs = maskAttrs;
            
            // The title text of popup
            TextAttributes titleAttrs = FontStyle.GetAttribute("R_BLACKTEXT_HEADLINE2", "Normal", enlargeState, enlargeType, highContrastState);
            // The title text is a fixed string at this point; it sits at (48, 25) and TitleHeight
            // is 90.
            titleAttrs.Text = "hello dali popup title";
            titleAttrs.Position = new Position(24 * 2, 25, 0);
            attributes.TitleAttributes = titleAttrs;
            attributes.TitleHeight = 45.0f * 2;

            return attributes;
        }
    }
}
