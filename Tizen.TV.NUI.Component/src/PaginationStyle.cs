/*
 * Builds the page-indicator settings for a pagination control in small and medium sizes. Each
 * style sets the dot size and gap, a normal dot image, and two 20-frame image sequences, one for
 * focus-in and one for focus-out, each at 60 FPS. High-contrast mode takes every image from
 * separate high-contrast folders with their own file prefixes. Unknown names return null, and
 * Instance lazily creates a shared object.
 */
namespace Tizen.TV.NUI
{
    /// <summary>
    /// PaginationStyle class, the pagination uses this class internally.
    /// </summary>
    /// <since_tizen> 8 </since_tizen>
    internal class PaginationStyle : Style
    {
        /// <summary>
        /// Shared object, null until the getter first runs; the public constructor still lets other
        /// code create separate instances.
        /// </summary>
        private static PaginationStyle instance = null;
        /// <summary>
        /// The instance of PaginationStyle class.
        /// </summary>
        /// <since_tizen> 8 </since_tizen>
        public static PaginationStyle Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new PaginationStyle();
                }

                return instance;
            }
        }

        public PaginationStyle()
        {
        }

        /// <summary>
        /// newSize and the enlarge settings are not read; the style name and high-contrast state
        /// alone select the result.
        /// </summary>
        internal override Control.Attributes GetAttr(string style, Tizen.NUI.Size newSize, bool enlargeState, EnlargeType enlargeType, bool highContrastState)
        {
            Pagination.Attributes attributes = new Pagination.Attributes();
            switch (style)
            {
                case "C_Pagination_WhiteSmall":
                    {
                        // Small dots are 9 x 9 with a gap of 8; the medium style below uses 15 x
                        // 15 and a gap of 14.
                        attributes.IndicatorSize = new Tizen.NUI.Size(9, 9);
                        attributes.IndicatorGap = 8;
                        if (highContrastState)
                        {
                            attributes.IndicatorNormalBG = Style.GetResourcePath() + "component/c_pagination/c_pagination_highcontast_small_dot_normal.png";
                            // The array size and the loop bound are both 20 and must stay equal.
                            attributes.IndicatorFocusInImages = new string[20];
                            for (var i = 0; i < 20; i++)
                            {
                                // Indices below 10 get an extra 0 so every file number has two
                                // digits: frame 3 ends in _03.png and frame 12 in _12.png.
                                if (i < 10)
                                {
                                    attributes.IndicatorFocusInImages[i] = Style.GetResourcePath() + "component/c_pagination/highcontrast_start/small/c_pagination_highcontrastsmall_start_dot_0" + i + ".png";
                                }
                                else
                                {
                                    attributes.IndicatorFocusInImages[i] = Style.GetResourcePath() + "component/c_pagination/highcontrast_start/small/c_pagination_highcontrastsmall_start_dot_" + i + ".png";
                                }
                            }
                            attributes.IndicatorFocusInFPS = 60;
                            // The focus-out frames come from the matching end folder, with the
                            // same count and numbering as the focus-in frames.
                            attributes.IndicatorFocusOutImages = new string[20];
                            for (var i = 0; i < 20; i++)
                            {
                                if (i < 10)
                                {
                                    attributes.IndicatorFocusOutImages[i] = Style.GetResourcePath() + "component/c_pagination/highcontrast_end/small/c_pagination_highcontrastsmall_end_dot_0" + i + ".png";
                                }
                                else
                                {
                                    attributes.IndicatorFocusOutImages[i] = Style.GetResourcePath() + "component/c_pagination/highcontrast_end/small/c_pagination_highcontrastsmall_end_dot_" + i + ".png";
                                }
                            }
                            // Each sequence carries its own FPS, set right after its frames are
                            // filled.
                            attributes.IndicatorFocusOutFPS = 60;
                        }
                        else
                        {
                            // The non-high-contrast images use the start and end folders with
                            // their own file prefix; the frame count, numbering and FPS match the
                            // high-contrast branch.
                            attributes.IndicatorNormalBG = Style.GetResourcePath() + "component/c_pagination/c_paganation_small_dot_normal.png";
                            attributes.IndicatorFocusInImages = new string[20];
                            for (var i = 0; i < 20; i++)
                            {
                                if (i < 10)
                                {
                                    attributes.IndicatorFocusInImages[i] = Style.GetResourcePath() + "component/c_pagination/start/small/c_paganation_whitesmall_start_dot_0" + i + ".png";
                                }
                                else
                                {
                                    attributes.IndicatorFocusInImages[i] = Style.GetResourcePath() + "component/c_pagination/start/small/c_paganation_whitesmall_start_dot_" + i + ".png";
                                }
                            }
                            attributes.IndicatorFocusInFPS = 60;
                            attributes.IndicatorFocusOutImages = new string[20];
                            for (var i = 0; i < 20; i++)
                            {
                                if (i < 10)
                                {
                                    attributes.IndicatorFocusOutImages[i] = Style.GetResourcePath() + "component/c_pagination/end/small/c_paganation_whitesmall_end_dot_0" + i + ".png";
                                }
                                else
                                {
                                    attributes.IndicatorFocusOutImages[i] = Style.GetResourcePath() + "component/c_pagination/end/small/c_paganation_whitesmall_end_dot_" + i + ".png";
                                }
                            }
                            attributes.IndicatorFocusOutFPS = 60;
                        }
                        break;
                    }
                case "C_Pagination_WhiteMedium":
                    {
                        // The medium style repeats the small one's structure, with larger dots, a
                        // larger gap and images from the medium subfolders.
                        attributes.IndicatorSize = new Tizen.NUI.Size(15, 15);
                        attributes.IndicatorGap = 14;
                        if (highContrastState)
                        {
                            // The high-contrast medium images come from the medium subfolders of
                            // the high-contrast start and end folders.
                            attributes.IndicatorNormalBG = Style.GetResourcePath() + "component/c_pagination/c_pagination_highcontast_medium_dot_normal.png";
                            attributes.IndicatorFocusInImages = new string[20];
                            for (var i = 0; i < 20; i++)
                            {
                                if (i < 10)
                                {
                                    attributes.IndicatorFocusInImages[i] = Style.GetResourcePath() + "component/c_pagination/highcontrast_start/medium/c_pagination_highcontrastmedium_start_dot_0" + i + ".png";
                                }
                                else
                                {
                                    attributes.IndicatorFocusInImages[i] = Style.GetResourcePath() + "component/c_pagination/highcontrast_start/medium/c_pagination_highcontrastmedium_start_dot_" + i + ".png";
                                }
                            }
                            attributes.IndicatorFocusInFPS = 60;
                            attributes.IndicatorFocusOutImages = new string[20];
                            for (var i = 0; i < 20; i++)
                            {
                                if (i < 10)
                                {
                                    attributes.IndicatorFocusOutImages[i] = Style.GetResourcePath() + "component/c_pagination/highcontrast_end/medium/c_pagination_highcontrastmedium_end_dot_0" + i + ".png";
                                }
                                else
                                {
                                    attributes.IndicatorFocusOutImages[i] = Style.GetResourcePath() + "component/c_pagination/highcontrast_end/medium/c_pagination_highcontrastmedium_end_dot_" + i + ".png";
                                }
                            }
                            attributes.IndicatorFocusOutFPS = 60;
                        }
                        else
                        {
                            // The white medium images follow the same 20-frame, two-digit pattern
                            // as the small ones.
                            attributes.IndicatorNormalBG = Style.GetResourcePath() + "component/c_pagination/c_paganation_medium_dot_normal.png";
                            attributes.IndicatorFocusInImages = new string[20];
                            for (var i = 0; i < 20; i++)
                            {
                                if (i < 10)
                                {
                                    attributes.IndicatorFocusInImages[i] = Style.GetResourcePath() + "component/c_pagination/start/medium/c_paganation_whitemedium_start_dot_0" + i + ".png";
                                }
                                else
                                {
                                    attributes.IndicatorFocusInImages[i] = Style.GetResourcePath() + "component/c_pagination/start/medium/c_paganation_whitemedium_start_dot_" + i + ".png";
                                }
                            }
                            attributes.IndicatorFocusInFPS = 60;
                            attributes.IndicatorFocusOutImages = new string[20];
                            for (var i = 0; i < 20; i++)
                            {
                                if (i < 10)
                                {
                                    attributes.IndicatorFocusOutImages[i] = Style.GetResourcePath() + "component/c_pagination/end/medium/c_paganation_whitemedium_end_dot_0" + i + ".png";
                                }
                                else
                                {
                                    attributes.IndicatorFocusOutImages[i] = Style.GetResourcePath() + "component/c_pagination/end/medium/c_paganation_whitemedium_end_dot_" + i + ".png";
                                }
                            }
                            attributes.IndicatorFocusOutFPS = 60;
                        }
                        break;
                    }
                default:
                    {
                        // Unrecognised names return null, so no indicator images are built.
                        return null;
                    }
            }

            return attributes;
        }
    }
}
