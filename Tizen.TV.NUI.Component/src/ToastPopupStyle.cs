/*
 * Builds toast popup attributes for the single white variant, from a shared instance created on
 * first use. GetAttr sizes the popup from the requested size and falls back on each axis to 326 by
 * 130. It then picks the background image by contrast mode and sets 44-unit side margins and
 * multi-line body text. Any other style name gets null.
 */
using Tizen.NUI;

namespace Tizen.TV.NUI
{
    internal class ToastPopupStyle : Style
    {
        public static ToastPopupStyle Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new ToastPopupStyle();
                }
                return instance;
            }
        }

        /// <summary>
        /// Both image paths are resolved once, when the instance is built.
        /// </summary>
        readonly string BackgroundImageURL = GetResourcePath() + "component/c_popupbasic/c_popup_bg_9patch.png";
        readonly string HighcontrastBackgroundImageURL = GetResourcePath() + "component/c_popupbasic/c_popup_highcontrast_bg_9patch.png";

        internal override Control.Attributes GetAttr(string style, Tizen.NUI.Size newSize, bool enlargeState, EnlargeType enlargeType, bool highContrastState)
        {
            // Each axis falls back on its own: a requested 500 by 0 gives 500 by 130, and a null
            // size gives 326 by 130. A nonzero width below 326 is kept as it is here, and
            // MinSize2D carries the lower bound.
            float width = (newSize != null && newSize.Width != 0) ? (float)newSize.Width : 326; //The default width and the minimum width
            float height = (newSize != null && newSize.Height != 0) ? (float)newSize.Height : 130; //The default height and the minimum height
            ToastPopup.Attributes attributes = new ToastPopup.Attributes()
            {
                Size = new Size(width, height, 0),
                MinSize2D = new Size2D(326, 130)
            };

            switch (style)
            {
                // White popup variant
                case "C_PopupToast_White":
                    {
                        // The border marks the edges of the 9-patch background image that are not
                        // stretched.
                        attributes.BackgroundAttrs = new ImageAttributes()
                        {
                            Border = new Rectangle(162, 162, 64, 64),
                        };

                        if (highContrastState)
                        {
                            attributes.BackgroundAttrs.ResourceURL = HighcontrastBackgroundImageURL;
                        }
                        else
                        {
                            attributes.BackgroundAttrs.ResourceURL = BackgroundImageURL;
                        }

                        attributes.LeftMargin = 44;
                        attributes.RightMargin = 44;
                        attributes.TextAttrs = FontStyle.GetAttribute("R_BLACKTEXT_BODY1", "Normal", enlargeState, enlargeType, highContrastState);
                        // Multi-line lets the body text wrap inside the popup instead of staying
                        // on one line.
                        attributes.TextAttrs.MultiLine = true;

                        return attributes;
                    }

                default:
                    break;
            }

            return null;
        }

        private static ToastPopupStyle instance = null;
        private ToastPopupStyle() { }
    }
}
