/*
 * Supplies focus-scaling settings for a grid view. The only known style, C_Grid, scales a focused
 * item to 1.2 times its size, using an elastic curve on focus-in and an out curve on focus-out
 * with the shared durations from Constants. Any other style name returns null, and Instance lazily
 * creates one shared object.
 */
using Tizen.NUI;

namespace Tizen.TV.NUI
{
    /// <summary>
    /// GridViewStyle class.
    /// </summary>
    /// <since_tizen> 8 </since_tizen>
    internal class GridViewStyle : Style
    {
        /// <summary>
        /// Created by the first read of Instance and reused for every later call.
        /// </summary>
        private static GridViewStyle instance = null;
        /// <summary>
        /// The instance of GridViewStyle class.
        /// </summary>
        /// <since_tizen> 8 </since_tizen>
        public static GridViewStyle Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new GridViewStyle();
                }

                return instance;
            }
        }


        /// <summary>
        /// newSize, the enlarge settings and high-contrast state are not read; only the style name
        /// decides the result.
        /// </summary>
        internal override Control.Attributes GetAttr(string style, Size newSize, bool enlargeState, EnlargeType enlargeType, bool highContrastState)
        {
            GridView.Attributes attributes = new GridView.Attributes();

            switch (style)
            {
                case "C_Grid":
                    {
                        // A factor of 1.2 means a focused item grows by 20 percent, so 300 wide
                        // becomes 360.
                        attributes.FocusInScaleFactor = 1.2f;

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
                        return null;
                    }
            }
            return attributes;
        }
    }
}
