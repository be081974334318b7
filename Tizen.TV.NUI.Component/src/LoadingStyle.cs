/*
 * Turns a loading style name into the frame list for a frame-by-frame loading animation. Each of
 * the eight styles covers white or black in extra-small, small, medium and large sizes. Each fills
 * 36 image paths from its own resource folder, numbered 00 to 35, and all share an FPS of 60 set
 * before the switch. Unknown names return null. Instance lazily creates one shared object through
 * the private constructor.
 */
using System.Dynamic;

namespace Tizen.TV.NUI
{
    /// <summary>
    /// The class of LoadingStyle.
    /// </summary>
    /// <since_tizen> 8 </since_tizen>
    internal class LoadingStyle : Style
    {
        /// <summary>
        /// Shared object; it stays null until Instance is first read.
        /// </summary>
        private static LoadingStyle instance = null;
        /// <summary>
        /// The instance of LoadingStyle class.
        /// </summary>
        /// <since_tizen> 8 </since_tizen>
        public static LoadingStyle Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new LoadingStyle();
                }

                return instance;
            }
        }

        /// <summary>
        /// Private, so outside code can only reach the style through Instance.
        /// </summary>
        private LoadingStyle()
        {
        }

        /// <summary>
        /// Only the style name is read; newSize, the enlarge settings and high-contrast state have
        /// no effect, so the same frames are used in every mode.
        /// </summary>
        internal override Control.Attributes GetAttr(string style, Tizen.NUI.Size newSize, bool enlargeState, EnlargeType enlargeType, bool highContrastState)
        {
            TNLog.D("loading GetAttr()");
            // FPS is set once for all styles and reaches the caller only when the style is known,
            // since unknown names return null.
            Loading.Attributes attributes = new Loading.Attributes() { FPS = 60 };
            switch (style)
            {
                case "C_Loading_WhiteXsmall":
                    {
                        // The array length and the loop bound must stay equal; every style uses 36
                        // frames.
                        attributes.ImageArray = new string[36];
                        for (int i = 0; i < 36; i++)
                        {
                            // The {0:00} format pads the index to two digits, so frame 0 becomes
                            // loading_whitexs_00.png and frame 35 becomes loading_whitexs_35.png.
                            attributes.ImageArray[i] = Style.GetResourcePath() + "component/c_loading/loading_whitexs/loading_whitexs_" + string.Format("{0:00}", i) + ".png";
                        }
                        break;
                    }
                case "C_Loading_WhiteSmall":
                    {
                        attributes.ImageArray = new string[36];
                        for (int i = 0; i < 36; i++)
                        {
                            attributes.ImageArray[i] = Style.GetResourcePath() + "component/c_loading/loading_whites/loading_whites_" + string.Format("{0:00}", i) + ".png";
                        }
                        break;
                    }
                case "C_Loading_WhiteMedium":
                    {
                        attributes.ImageArray = new string[36];
                        for (int i = 0; i < 36; i++)
                        {
                            attributes.ImageArray[i] = Style.GetResourcePath() + "component/c_loading/loading_whitem/loading_whitem_" + string.Format("{0:00}", i) + ".png";
                        }
                        break;
                    }
                case "C_Loading_WhiteLarge":
                    {
                        attributes.ImageArray = new string[36];
                        for (int i = 0; i < 36; i++)
                        {
                            attributes.ImageArray[i] = Style.GetResourcePath() + "component/c_loading/loading_whitel/loading_whitel_" + string.Format("{0:00}", i) + ".png";
                        }
                        break;
                    }
                // The black variants follow the same 36-frame pattern, each with its own folder
                // and file prefix.
                case "C_Loading_BlackXsmall":
                    {
                        attributes.ImageArray = new string[36];
                        for (int i = 0; i < 36; i++)
                        {
                            attributes.ImageArray[i] = Style.GetResourcePath() + "component/c_loading/loading_blackxs/loading_blackxs_" + string.Format("{0:00}", i) + ".png";
                        }
                        break;
                    }
                case "C_Loading_BlackSmall":
                    {
                        attributes.ImageArray = new string[36];
                        for (int i = 0; i < 36; i++)
                        {
                            attributes.ImageArray[i] = Style.GetResourcePath() + "component/c_loading/loading_blacks/loading_blacks_" + string.Format("{0:00}", i) + ".png";
                        }
                        break;
                    }
                case "C_Loading_BlackMedium":
                    {
                        attributes.ImageArray = new string[36];
                        for (int i = 0; i < 36; i++)
                        {
                            attributes.ImageArray[i] = Style.GetResourcePath() + "component/c_loading/loading_blackm/loading_blackm_" + string.Format("{0:00}", i) + ".png";
                        }
                        break;
                    }
                case "C_Loading_BlackLarge":
                    {
                        attributes.ImageArray = new string[36];
                        for (int i = 0; i < 36; i++)
                        {
                            attributes.ImageArray[i] = Style.GetResourcePath() + "component/c_loading/loading_blackl/loading_blackl_" + string.Format("{0:00}", i) + ".png";
                        }
                        break;
                    }
                default:
                    {
                        // Unrecognised names return null instead of an empty frame list.
                        return null;
                    }
            }
            
            return attributes;
        }
    }
}
