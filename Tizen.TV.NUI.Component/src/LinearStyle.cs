/*
 * Provides layout values for a linear view. The single style, C_LinearView_Default, sets 70-pixel
 * side padding, 20 pixels between items, 40 between groups and 70 above items. It also sets a
 * preload count of three at the front and back, and image paths for a 2 x 310 group divider and
 * left and right arrows from the local resource folder. Other names return null, and Instance
 * lazily makes one shared object.
 */
using Tizen.NUI;

namespace Tizen.TV.NUI
{
    /// <summary>
    /// LinearStyle class.
    /// </summary>
    /// <since_tizen> 8 </since_tizen>
    internal class LinearStyle : Style
    {
        /// <summary>
        /// Shared object, created on the first read of Instance.
        /// </summary>
        private static LinearStyle instance = null;
        /// <summary>
        /// The instance of LinearStyle class.
        /// </summary>
        /// <since_tizen> 8 </since_tizen>
        public static LinearStyle Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new LinearStyle();
                }

                return instance;
            }
        }

        private LinearStyle()
        {
        }

        /// <summary>
        /// Only the style name affects the result; the size and accessibility arguments are
        /// ignored.
        /// </summary>
        internal override Control.Attributes GetAttr(string style, Size newSize, bool enlargeState, EnlargeType enlargeType, bool highContrastState)
        {
            LinearView.Attributes attributes = new LinearView.Attributes();
            switch (style)
            {
                case "C_LinearView_Default":
                    {
                        attributes.ListLeftPadding = 70;
                        attributes.ListRightPadding = 70;
                        attributes.ItemSpacing = 20;
                        attributes.GroupSpacing = 40;
                        attributes.ItemTopPad = 70;
                        attributes.PreloadFrontItemSize = 3;
                        attributes.PreloadBackItemSize = 3;
                        // The divider and both arrows use the local resource path rather than the
                        // component resource path used by the other styles here.
                        attributes.GroupDividerURL = Style.GetLocalReosurcePath() + "linearview/line/eden_section_division_line.png";
                        attributes.GroupDividerSize = new Size(2, 310);
                        attributes.GroupDividerPosY = 10;
                        attributes.LeftArrowURL = Style.GetLocalReosurcePath() + "linearview/arrow/r_icon_xs_arrow_l.png";
                        attributes.RightArrowURL = Style.GetLocalReosurcePath() + "linearview/arrow/r_icon_xs_arrow_r.png";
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
