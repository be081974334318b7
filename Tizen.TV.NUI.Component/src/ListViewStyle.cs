/*
 * Builds a list view's attributes for the C_ListBasic_White style. These include a basic scroll
 * animation, top and bottom shadow images that follow the parent's width, side margins scaled from
 * the requested width, and focus scaling with elastic-in and out curves. High-contrast mode
 * selects different shadow images and a taller top shadow. Other style names return null.
 * OptionListStyle asks for this same style name and subtracts the resulting Margin when it sizes
 * its items.
 */
using Tizen.NUI;

namespace Tizen.TV.NUI
{
    /// <summary>
    /// ListViewStyle class.
    /// </summary>
    /// <since_tizen> 8 </since_tizen>
    internal class ListViewStyle : Style
    {
        /// <summary>
        /// Shared object, created on the first read of Instance.
        /// </summary>
        private static ListViewStyle instance = null;
        /// <summary>
        /// The instance of ListViewStyle class.
        /// </summary>
        /// <since_tizen> 8 </since_tizen>
        public static ListViewStyle Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new ListViewStyle();
                }

                return instance;
            }
        }

        private ListViewStyle()
        {
        }

        /// <summary>
        /// For the known style newSize must not be null, since its Width feeds the shadow sizes and
        /// the margins.
        /// </summary>
        internal override Control.Attributes GetAttr(string style, Size newSize, bool enlargeState, EnlargeType enlargeType, bool highContrastState)
        {
            ListView.Attributes attributes = new ListView.Attributes();

            switch (style)
            {
                case "C_ListBasic_White":
                    {
                        attributes.ScrollAnimationAttrs = new AnimationAttributes
                        {
                            CurveType = AnimationCurve.Basic,
                            Duration = 100
                        };
                        // With FillToParent the width follows the parent; the Size width from
                        // newSize is still set below.
                        ImageAttributes TopShadowImageAttrs = new ImageAttributes()
                        {
                            ParentOrigin = ParentOrigin.TopCenter,
                            AnchorPoint = PivotPoint.TopCenter,
                            PositionUsesAnchorPoint = true,
                            WidthResizePolicy = ResizePolicyType.FillToParent
                        };
                        // The top shadow is 40 high in high contrast and 30 otherwise. The bottom
                        // shadow below is 30 in both modes, and only its image changes.
                        if (highContrastState)
                        {
                            TopShadowImageAttrs.Size = new Size(newSize.Width, 40, 0);
                            TopShadowImageAttrs.ResourceURL = Style.GetResourcePath() + "component/c_listbasic/c_listbasic_list_shadow_top_highcontrast.png";
                        }
                        else
                        {
                            TopShadowImageAttrs.Size = new Size(newSize.Width, 30, 0);
                            TopShadowImageAttrs.ResourceURL = Style.GetResourcePath() + "component/c_listbasic/c_listbasic_list_shadow_top.png";
                        }
                        attributes.TopShadowImageAttrs = TopShadowImageAttrs;

                        ImageAttributes BottomShadowImageAttrs = new ImageAttributes()
                        {
                            ParentOrigin = ParentOrigin.BottomCenter,
                            AnchorPoint = PivotPoint.BottomCenter,
                            PositionUsesAnchorPoint = true,
                            WidthResizePolicy = ResizePolicyType.FillToParent
                        };
                        if (highContrastState)
                        {
                            BottomShadowImageAttrs.Size = new Size(newSize.Width, 30, 0);
                            BottomShadowImageAttrs.ResourceURL = Style.GetResourcePath() + "component/c_listbasic/c_listbasic_list_shadow_bottom_highcontrast.png";
                        }
                        else
                        {
                            BottomShadowImageAttrs.Size = new Size(newSize.Width, 30, 0);
                            BottomShadowImageAttrs.ResourceURL = Style.GetResourcePath() + "component/c_listbasic/c_listbasic_list_shadow_bottom.png";
                        }
                        attributes.BottomShadowImageAttrs = BottomShadowImageAttrs;
                        // The left and right margins are 4 percent of the width plus 7, and top
                        // and bottom are 15.2; a 1000-wide list gets 47 on each side.
                        attributes.Margin = new Vector4(newSize.Width * 0.04f + 7, 15.2f, newSize.Width * 0.04f + 7, 15.2f);
                        // A focused item grows by 8 percent, so 500 wide becomes 540.
                        attributes.FocusInScaleFactor = 1.08f;
                        attributes.FocusInScaleAnimationAttrs = new AnimationAttributes()
                        {
                            CurveType = AnimationCurve.Elastic,
                            Duration = Constants.DURATION_FOCUS_IN
                        };
                        attributes.FocusOutScaleAnimationAttrs = new AnimationAttributes()
                        {
                            CurveType = AnimationCurve.Out,
                            Duration = Constants.DURATION_FOCUS_OUT
                        };
                        break;
                    }
                default:
                    {
                        // Unrecognised names return null before any shadow or margin is built.
                        return null;
                    }
            }

            return attributes;
        }
    }
}
