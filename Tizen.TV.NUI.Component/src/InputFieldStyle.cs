/*
 * Builds the background images for an input field, one for each of five button states. GetAttr
 * first creates five centred, fixed-size image entries at the requested size. It then enlarges the
 * focused entry, sets the 9-patch borders and picks white or high-contrast images for each state.
 * Only after that does it check the style name, returning null for anything other than the white
 * single-line and multiline styles, which receive identical settings. Instance hands out one
 * object made through the private constructor.
 */
using Tizen.NUI;

namespace Tizen.TV.NUI
{
    /// <summary>
    /// The class of InputFieldStyle.
    /// </summary>
    /// <since_tizen> 8 </since_tizen>
    internal class InputFieldStyle : Style
    {
        /// <summary>
        /// Holds the shared instance, which is set once on first access.
        /// </summary>
        private static InputFieldStyle instance = null;
        /// <summary>
        /// The instance of InputFieldStyle class.
        /// </summary>
        /// <since_tizen> 8 </since_tizen>
        public static InputFieldStyle Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new InputFieldStyle();
                }

                return instance;
            }
        }

        /// <summary>
        /// Private, so Instance is the only way for outside code to obtain the style object.
        /// </summary>
        private InputFieldStyle()
        {
        }

        /// <summary>
        /// newSize must not be null, because its Width and Height are read for every entry before
        /// the style name is checked.
        /// </summary>
        internal override Control.Attributes GetAttr(string style, Size newSize, bool enlargeState, EnlargeType enlargeType, bool highContrastState)
        {
            InputField.Attributes attributes = new InputField.Attributes();
            // The entries are addressed below by casting BaseButton.State values to int, so each
            // of the five states used must map to an index from 0 to 4.
            for (int i = 0; i < 5; i++)
            {
                ImageAttributes BackgroundAttrs = new ImageAttributes()
                {
                    ParentOrigin = ParentOrigin.Center,
                    AnchorPoint = PivotPoint.Center,
                    WidthResizePolicy = ResizePolicyType.Fixed,
                    HeightResizePolicy = ResizePolicyType.Fixed,
                    Size = new Size(newSize.Width, newSize.Height, 0)
                };
                attributes.BackgroundAttrsArry[i] = BackgroundAttrs;
            }
            // The focused background is 16 wider and 24 taller than the others, so 400 x 60
            // becomes 416 x 84. It also gets the 14/14/20/20 border, while the other four states
            // share 6/6/10/10.
            attributes.BackgroundAttrsArry[(int)BaseButton.State.Focused].Size = new Size(newSize.Width + 16, newSize.Height + 24, 0);
            attributes.BackgroundAttrsArry[(int)BaseButton.State.Normal].Border = new Rectangle(6, 6, 10, 10);
            attributes.BackgroundAttrsArry[(int)BaseButton.State.Focused].Border = new Rectangle(14, 14, 20, 20);
            attributes.BackgroundAttrsArry[(int)BaseButton.State.Selected].Border = new Rectangle(6, 6, 10, 10);
            attributes.BackgroundAttrsArry[(int)BaseButton.State.Disabled].Border = new Rectangle(6, 6, 10, 10);
            attributes.BackgroundAttrsArry[(int)BaseButton.State.NormalSelected].Border = new Rectangle(6, 6, 10, 10);
            // Both branches set the same five states from different image sets; in both,
            // NormalSelected reuses the normal-state image.
            if (highContrastState)
            {
                attributes.BackgroundAttrsArry[(int)BaseButton.State.Normal].ResourceURL = Style.GetResourcePath() + "component/c_inputfield/c_inputfield_highcontrast_bg_normal_9patch.png";
                attributes.BackgroundAttrsArry[(int)BaseButton.State.Focused].ResourceURL = Style.GetResourcePath() + "component/c_inputfield/c_inputfield_highcontrast_bg_focus_9patch.png";
                attributes.BackgroundAttrsArry[(int)BaseButton.State.Selected].ResourceURL = Style.GetResourcePath() + "component/c_inputfield/c_inputfield_highcontrast_bg_selected_9patch.png";
                attributes.BackgroundAttrsArry[(int)BaseButton.State.Disabled].ResourceURL = Style.GetResourcePath() + "component/c_inputfield/c_inputfield_highcontrast_bg_disable_9patch.png";
                attributes.BackgroundAttrsArry[(int)BaseButton.State.NormalSelected].ResourceURL = Style.GetResourcePath() + "component/c_inputfield/c_inputfield_highcontrast_bg_normal_9patch.png";
            }
            else
            {
                attributes.BackgroundAttrsArry[(int)BaseButton.State.Normal].ResourceURL = Style.GetResourcePath() + "component/c_inputfield/c_inputfield_white_bg_normal_9patch.png";
                attributes.BackgroundAttrsArry[(int)BaseButton.State.Focused].ResourceURL = Style.GetResourcePath() + "component/c_inputfield/c_inputfield_white_bg_focus_9patch.png";
                attributes.BackgroundAttrsArry[(int)BaseButton.State.Selected].ResourceURL = Style.GetResourcePath() + "component/c_inputfield/c_inputfield_white_bg_selected_9patch.png";
                attributes.BackgroundAttrsArry[(int)BaseButton.State.Disabled].ResourceURL = Style.GetResourcePath() + "component/c_inputfield/c_inputfield_white_bg_disable_9patch.png";
                attributes.BackgroundAttrsArry[(int)BaseButton.State.NormalSelected].ResourceURL = Style.GetResourcePath() + "component/c_inputfield/c_inputfield_white_bg_normal_9patch.png";
            }
            // The style is checked last, so for an unknown name all the work above is done and
            // null is returned.
            switch (style)
            {
                // Both names fall through to the same break and receive identical attributes.
                case "C_InputField_White":
                case "C_InputField_WhiteMultiline":
                    {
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
