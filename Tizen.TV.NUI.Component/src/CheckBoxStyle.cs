/*
 * Produces CheckBox.Attributes presets for three checkbox styles through a lazily created single
 * instance. Every call first builds the parts shared by all styles. These are a 38x38 box, the
 * four still images for checked and unchecked in enabled and disabled states, and two 20-frame
 * image sequences for the check and uncheck animations. High-contrast assets are swapped in when
 * highContrastState is set. The switch then leaves those as they are for "C_Checkbox_White", or
 * adds four-state backgrounds, padding, spacing and text for the two text styles. Any other style
 * returns null. The multiline style also places the text after the box and sets vertical padding.
 */
using Tizen.NUI;

namespace Tizen.TV.NUI
{
    internal class CheckBoxStyle : Style
    {
        private static CheckBoxStyle instance = null;
        public static CheckBoxStyle Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new CheckBoxStyle();
                }
                return instance;
            }
        }

        private CheckBoxStyle()
        {
        }

        /// <summary>
        /// Computed once when the type is initialised, so every later call uses the resource path
        /// known at that moment.
        /// </summary>
        private static readonly string checkBoxImgPath = GetResourcePath() + "component/c_checkbox/";
        private static readonly string checkBoxTextStyle = "R_BLACKTEXT_TITLE2";
        /// <summary>
        /// These counts set the array lengths and the frame numbers in the file names, 00 through
        /// 19.
        /// </summary>
        private static readonly int checkInFrameCount = 20;
        private static readonly int checkOutFrameCount = 20;
        /// <summary>
        /// This is the gap between box and text. The multiline text position also uses it.
        /// </summary>
        private static readonly int spacing = 12;

        internal override Control.Attributes GetAttr(string style, Size newSize, bool enlargeState, EnlargeType enlargeType, bool highContrastState)
        {
            CheckBox.Attributes attr = new CheckBox.Attributes();
            // The same Size object is given to BoxSize and all four still images. Changing it in
            // place resizes all of them at once.
            Size boxSize = new Size(38.0f, 38.0f, 0.0f);
            attr.BoxSize = boxSize;
            //Check Image
            attr.CheckImageAttributes = new ImageAttributes()
            {
                ResourceURL = checkBoxImgPath + "c_checkbox_white_check.png",
                Size = boxSize,
            };
            // The URL is replaced after construction, so the high-contrast image keeps the same
            // shared size.
            if(highContrastState)
            {
                attr.CheckImageAttributes.ResourceURL = checkBoxImgPath + "c_checkbox_highcontrast_check.png";
            }
            //UnCheck Image
            attr.UnCheckImageAttributes = new ImageAttributes()
            {
                ResourceURL = checkBoxImgPath + "c_checkbox_white_uncheck.png",
                Size = boxSize,
            };
            if(highContrastState)
            {
                attr.UnCheckImageAttributes.ResourceURL = checkBoxImgPath + "c_checkbox_highcontrast_uncheck.png";
            }
            //Disabled Check Image
            attr.DisabledCheckImageAttributes = new ImageAttributes()
            {
                ResourceURL = checkBoxImgPath + "c_checkbox_white_disabled_check.png",
                Size = boxSize,
            };
            if(highContrastState)
            {
                attr.DisabledCheckImageAttributes.ResourceURL = checkBoxImgPath + "c_checkbox_highcontrast_disabled_check.png";
            }
            //Disabled Uncheck Image
            attr.DisabledUnCheckImageAttributes = new ImageAttributes()
            {
                ResourceURL = checkBoxImgPath + "c_checkbox_white_disabled_uncheck.png",
                Size = boxSize,
            };
            if(highContrastState)
            {
                attr.DisabledUnCheckImageAttributes.ResourceURL = checkBoxImgPath + "c_checkbox_highcontrast_disabled_uncheck.png";
            }

            attr.CheckInImageArray = new string[checkInFrameCount];
            for (int index = 0; index < checkInFrameCount; index++)
            {
                // The D2 format zero-pads to two digits, so index 7 becomes
                // "c_checkbox_white_check_07.png".
                attr.CheckInImageArray[index] = checkBoxImgPath + "check/c_checkbox_white_check_" + string.Format("{0:D2}", index) + ".png";
                if(highContrastState)
                {
                    // In high contrast the white frame path just written is overwritten with a
                    // file from a separate folder.
                    attr.CheckInImageArray[index] = checkBoxImgPath + "highcontrast_check/c_checkbox_highcontrast_check_" + string.Format("{0:D2}", index) + ".png";
                }
            }
            attr.CheckOutImageArray = new string[checkOutFrameCount];
            // Built the same way as the check-in frames, but from the uncheck folders.
            for (int index = 0; index < checkOutFrameCount; index++)
            {
                attr.CheckOutImageArray[index] = checkBoxImgPath + "uncheck/c_checkbox_white_uncheck_" + string.Format("{0:D2}", index) + ".png";
                if(highContrastState)
                {
                    attr.CheckOutImageArray[index] = checkBoxImgPath + "highcontrast_uncheck/c_checkbox_highcontrast_uncheck_" + string.Format("{0:D2}", index) + ".png";
                }
            }

            switch (style)
            {
                case "C_Checkbox_White":
                {
                    TNLog.I("Set C_Checkbox_White");
                    break;
                }
                case "C_Checkbox_WhiteText":
                case "C_Checkbox_WhiteTextMultiline":
                {
                    TNLog.I("Set " + style);
                    // Slots follow the inline comments: 0 normal, 1 focused, 2 disabled, 3
                    // disabled-focused. BackgroundImageSpritSize entries 0 and 2 stay null,
                    // because only the focused 9-patch backgrounds get a sprite size.
                    attr.BackgroundImageAttributes = new ImageAttributes[4];
                    attr.BackgroundImageSpritSize = new float[4][];
                    attr.BackgroundImageAttributes[0] = new ImageAttributes() // background for normal
                    {
                        ResourceURL = GetResourcePath() + "component/c_textitem/c_textitem_normal_transparentbg.png",
                        Border = new Rectangle(4, 4, 5, 5)
                    };
                    attr.BackgroundImageAttributes[2] = new ImageAttributes() // background for disabled
                    {
                        ResourceURL = GetResourcePath() + "component/c_textitem/c_textitem_normal_transparentbg.png",
                        Border = new Rectangle(4, 4, 5, 5)
                    };
                    attr.BackgroundImageAttributes[1] = new ImageAttributes() // background for focused
                    {
                        ResourceURL = GetResourcePath() + "highlight/r_highlight_bg_focus_9patch.png",
                        Border = new Rectangle(14, 14, 20, 20)
                    };
                    // This sprite size goes with the 14/14/20/20 border of the focus image.
                    attr.BackgroundImageSpritSize[1] = new float []{7.0f,7.0f,12.0f,12.0f};
                    attr.BackgroundImageAttributes[3] = new ImageAttributes() // background for disabled focused
                    {
                        ResourceURL = GetResourcePath() + "highlight/r_highlight_bg_focus_9patch.png",
                        Border = new Rectangle(14, 14, 20, 20)
                    };
                    attr.BackgroundImageSpritSize[3] = new float []{7.0f,7.0f,12.0f,12.0f};
                    // Padding indices 0 to 3 become 12, 20, 0 and 0. The multiline style later
                    // replaces indices 2 and 3.
                    attr.Padding[0] = 12.0f;
                    attr.Padding[1] = 20.0f;
                    attr.Padding[2] = 0.0f;
                    attr.Padding[3] = 0.0f;
                    attr.Spacing = spacing;

                    // Text slots use the same state order as the backgrounds: Normal, Focused,
                    // Disable, DisableFocused.
                    attr.TextAttributes = new TextAttributes[4];
                    attr.TextAttributes[0] = FontStyle.GetAttribute(checkBoxTextStyle, "Normal", enlargeState, enlargeType, highContrastState);
                    attr.TextAttributes[1] = FontStyle.GetAttribute(checkBoxTextStyle, "Focused", enlargeState, enlargeType, highContrastState);
                    attr.TextAttributes[2] = FontStyle.GetAttribute(checkBoxTextStyle, "Disable", enlargeState, enlargeType, highContrastState);
                    attr.TextAttributes[3] = FontStyle.GetAttribute(checkBoxTextStyle, "DisableFocused", enlargeState, enlargeType, highContrastState);

                    for(int i = 0; i < 4; i++)
                    {
                        // Auto-scroll is first reset so the FontStyle value is not kept. It is
                        // turned back on only when neither enlarge nor high contrast is active.
                        attr.TextAttributes[i].EnableAutoScroll = false;
                        if( enlargeState == false && highContrastState == false )
                        {
                            attr.TextAttributes[i].EnableAutoScroll = true;
                        }
                    }

                    // String.Equals here is ordinal and case-sensitive, so only the exact
                    // multiline name takes this branch.
                    if (style.Equals("C_Checkbox_WhiteTextMultiline"))
                    {
                        // The text starts after the left padding, the box and the gap: 12 + 38 +
                        // 12 = 62, at y 10.
                        var posX = attr.Padding[0] + boxSize.Width + spacing;
                        var posY = 10;
                        // One Position object is shared by all four text slots.
                        var pos = new Position(posX, posY, 0.0f);

                        attr.EnableMultilineTextState = true;

                        for(int i = 0; i < 4; i++)
                        {
                            attr.TextAttributes[i].Position = pos;
                            attr.TextAttributes[i].MultiLine = true;
                            attr.TextAttributes[i].HorizontalAlignment = HorizontalAlignment.Begin;
                            attr.TextAttributes[i].VerticalAlignment = VerticalAlignment.Center;
                            // Multiline text uses a fixed point size of 20, or 24 in enlarged
                            // text-only mode, instead of the size FontStyle gave.
                            attr.TextAttributes[i].PointSize = 20.0f;
                            if( (enlargeType == EnlargeType.TextOnly) && (enlargeState == true))
                            {
                                attr.TextAttributes[i].PointSize = 24.0f;
                            }
                        }

                        // Padding indices 2 and 3 are set to 10, the same value as posY.
                        attr.Padding[2] = (float)posY;
                        attr.Padding[3] = (float)posY;
                    }
                    break;
                }
                // Any other style returns null, and the shared attributes built above are thrown
                // away.
                default:
                    return null;
            }

            return attr;
        }
    }
}
