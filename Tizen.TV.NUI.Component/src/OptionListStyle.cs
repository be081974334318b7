/*
 * Assembles a dropdown option list partly from other styles. It sets a 9-patch background that
 * fills the parent, an optional cover image and a fixed margin. It then fetches list and item
 * attributes through StyleSet for C_ListBasic_White and C_TextItem_WhiteSingleline01, each sized
 * from newSize minus the margins. High-contrast mode swaps the background image and leaves out the
 * cover. Only C_ListOption_White is known; other names return null.
 */
using Tizen.NUI;

namespace Tizen.TV.NUI
{
    /// <summary>
    /// OptionListStyle class.
    /// </summary>
    /// <since_tizen> 8 </since_tizen>
    internal class OptionListStyle : Style
    {
        /// <summary>
        /// Shared object, created by the first read of Instance.
        /// </summary>
        private static OptionListStyle instance = null;
        /// <summary>
        /// The instance of OptionListStyle class.
        /// </summary>
        /// <since_tizen> 8 </since_tizen>
        public static OptionListStyle Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new OptionListStyle();
                }

                return instance;
            }
        }

        public OptionListStyle()
        {
        }

        /// <summary>
        /// newSize must not be null for the known style, because its Width and Height size the
        /// cover, the list and the items.
        /// </summary>
        internal override Control.Attributes GetAttr(string style, Size newSize, bool enlargeState, EnlargeType enlargeType, bool highContrastState)
        {
            OptionList.Attributes attributes = new OptionList.Attributes();
            switch (style)
            {
                case "C_ListOption_White":
                    {
                        ImageAttributes BGImageAttrs = new ImageAttributes()
                        {
                            ParentOrigin = ParentOrigin.TopLeft,
                            AnchorPoint = PivotPoint.TopLeft,
                            WidthResizePolicy = ResizePolicyType.FillToParent,
                            HeightResizePolicy = ResizePolicyType.FillToParent
                        };
                        if (highContrastState)
                        {
                            BGImageAttrs.ResourceURL = Style.GetResourcePath() + "component/c_listdropdown/c_list_dropdown_highcontrast_bg_9patch.png";
                        }
                        else
                        {
                            BGImageAttrs.ResourceURL = Style.GetResourcePath() + "component/c_listdropdown/c_list_dropdown_bg_9patch.png";
                        }
                        // Both background images use the same 7/7/10/10 border.
                        BGImageAttrs.Border = new Rectangle(7, 7, 10, 10);
                        attributes.BGImageAttrs = BGImageAttrs;

                        // note: OptionList don't support CoverImageAttrs in highcontrast mode.
                        if (!highContrastState)
                        {
                            // The cover is 8 narrower than newSize and 173 high, placed at (4, 6)
                            // from the top-left.
                            ImageAttributes CoverImageAttrs = new ImageAttributes()
                            {
                                ParentOrigin = ParentOrigin.TopLeft,
                                AnchorPoint = PivotPoint.TopLeft,
                                Size = new Size(newSize.Width - 8, 173, 0),
                                Position = new Position(4, 6, 0),
                                ResourceURL = Style.GetResourcePath() + "component/c_listdropdown/c_list_dropdown_bg_cover_9patch.png",
                                Border = new Rectangle(8, 8, 86, 86),
                            };
                            attributes.CoverImageAttrs = CoverImageAttrs;
                        }
                        // The 15/10/15/10 margin is why the inner list below receives newSize
                        // minus 30 in width and minus 20 in height.
                        attributes.Margin = new Vector4(15, 10, 15, 10);
                        attributes.ListAttrs = StyleSet.GetAttribute("C_ListBasic_White", new Size(newSize.Width - 30, newSize.Height - 20, 0),
                            enlargeState, enlargeType, highContrastState) as ListView.Attributes;
                        // The item width also subtracts the list's own left and right margins,
                        // Margin[0] and Margin[2]. For a 600-wide option list, the list is 570; if
                        // its margins follow ListViewStyle they are 570 * 0.04 + 7 = 29.8 each, so
                        // each item is 600 - 30 - 59.6 = 510.4 wide and 80 high. When ListAttrs is
                        // null, the ?? 0 leaves the width at newSize minus 30.
                        attributes.ItemAttrs = StyleSet.GetAttribute("C_TextItem_WhiteSingleline01", new Size(newSize.Width - 30 - ((attributes.ListAttrs?.Margin[0] ?? 0) + (attributes.ListAttrs?.Margin[2] ?? 0)), 80, 0),
                            enlargeState, enlargeType, highContrastState) as TextItem.Attributes;
                        break;
                    }
                default:
                    {
                        // Unrecognised names return null before StyleSet is consulted.
                        return null;
                    }
            }

            return attributes;
        }
    }
}
