/*
 * Supplies switch attributes through one lazily created shared instance. GetAttr recognizes a
 * single style name, fills the on and off animation frame lists with 26 image paths each and sets
 * 60 FPS, and returns null for any other name.
 */
using Tizen.NUI;

namespace Tizen.TV.NUI
{
    /// <summary>
    /// The constructor is private, so the only instance comes from the Instance property.
    /// </summary>
    internal class SwitchStyle : Style
    {
        private static SwitchStyle instance = null;

        private SwitchStyle()
        {
        }

        public static SwitchStyle Instance
        {
            get
            {
                // Created on the first read; every later read returns that same object.
                if (instance == null)
                {
                    instance = new SwitchStyle();
                }
                return instance;
            }
        }

        internal override Control.Attributes GetAttr(string style, Tizen.NUI.Size newSize, bool enlargeState, EnlargeType enlargeType, bool highContrastState)
        {
            Switch.Attributes attributes = new Switch.Attributes()
            {
                FPS = 60
            };
            switch (style)
            {
                case "C_Switch_Whiteh":
                    attributes.OnImageArray = new string[26];
                    for (int i = 0; i < 26; i++)
                    {
                        // Indices below 10 get a leading zero, so i=3 gives "..._03.png" and i=12
                        // gives "..._12.png". Frames therefore run from 00 to 25.
                        if (i < 10)
                        {
                            attributes.OnImageArray[i] =
                                "/usr/share/resources/image/component/c_switch/check/c_switch_check_0"
                                + i + ".png";
                        }
                        else
                        {
                            attributes.OnImageArray[i] =
                                "/usr/share/resources/image/component/c_switch/check/c_switch_check_"
                                + i + ".png";
                        }
                    }

                    // The off frames follow the same two-digit naming, taken from the uncheck
                    // directory.
                    attributes.OffImageArray = new string[26];
                    for (int i = 0; i < 26; i++)
                    {
                        if (i < 10)
                        {
                            attributes.OffImageArray[i] =
                                "/usr/share/resources/image/component/c_switch/uncheck/c_switch_uncheck_0"
                                + i + ".png";
                        }
                        else
                        {
                            attributes.OffImageArray[i] =
                                "/usr/share/resources/image/component/c_switch/uncheck/c_switch_uncheck_"
                                + i + ".png";
                        }
                    }

                    break;

                // Any other style, including null, returns null, so callers must check the result.
                default:
                    return null;
            }

            return attributes;
        }
    }
}
