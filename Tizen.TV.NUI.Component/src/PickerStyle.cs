/*
 * Builds the attribute sets for the date and time picker styles and hands them out through one
 * lazily created shared instance. GetAttr fills a Picker.Attributes with a nine-patch background,
 * a separator image, spin sizing, gap and margins. It then asks StyleSet for the
 * "C_SpinControl_White" attributes, so every spin inside a picker uses that one spin-control
 * style. An unknown style name returns the attributes object with nothing set, not null.
 */
using Tizen.NUI;

namespace Tizen.TV.NUI
{
    internal class PickerStyle : Style
    {
        /// <summary>
        /// Created on the first read of Instance and reused by every later read.
        /// </summary>
        private static PickerStyle instance = null;
        public  static PickerStyle Instance
        {
            get
            {
                if( instance == null )
                {
                    instance = new PickerStyle();
                }
                return instance;
            }
        }

        internal override Control.Attributes GetAttr( string style, Tizen.NUI.Size newSize, bool enlargeState, EnlargeType enlargeType, bool highContrastState )
        {
            Picker.Attributes attributes= new Picker.Attributes();
            switch (style)
            {
                case "C_DatePicker_White":
                    {
                        attributes.PickerBgAttr = new ImageAttributes { ResourceURL = GetResourcePath() + "component/c_datepicker/c_picker_white_bg_9patch.png", Size = new Size(582, 128), Border = new Rectangle(8, 8, 10, 10) };
                        attributes.SlashAttr = new ImageAttributes { ResourceURL = GetResourcePath() + "component/c_datepicker/c_datepicker_white_slash.png", Size = new Size(13, 84) };
                        attributes.SpinSize = new Size(160, 84);
                        attributes.SpinGap = 8;
                        attributes.MarginX = 22;
                        attributes.MarginY = 22;
                        // The spin style is fetched with fixed arguments (no size, enlarge off,
                        // TextOnly, high contrast off) rather than this method's own parameters.
                        // The "as" cast gives null if StyleSet returns anything other than
                        // SpinControl.Attributes.
                        attributes.SpinAttributes = StyleSet.GetAttribute("C_SpinControl_White", null, false, EnlargeType.TextOnly, false) as SpinControl.Attributes;
                        break;
                    }
                case "C_TimePicker_White":
                    {
                        // The background, spin size, gap and margins match the date picker
                        // exactly. Only the separator image differs, and StringArray is added.
                        attributes.PickerBgAttr = new ImageAttributes { ResourceURL = GetResourcePath() + "component/c_datepicker/c_picker_white_bg_9patch.png", Size = new Size(582, 128), Border = new Rectangle(8, 8, 10, 10) };
                        attributes.SlashAttr = new ImageAttributes { ResourceURL = GetResourcePath() + "component/c_timepicker/c_timepicker_white_colon.png", Size = new Size(13, 84) };
                        attributes.SpinSize = new Size(160, 84);
                        attributes.SpinGap = 8;
                        attributes.MarginX = 22;
                        attributes.MarginY = 22;
                        // Two fixed labels, set only for the time picker. The date picker leaves
                        // StringArray unset.
                        attributes.StringArray = new[] {
                            "AM",
                            "PM"
                        };
                        attributes.SpinAttributes = StyleSet.GetAttribute( "C_SpinControl_White", null, false, EnlargeType.TextOnly, false ) as SpinControl.Attributes;
                        break;
                    }
                // Unlike the other style classes here, an unknown name does not return null. The
                // caller gets a fresh Picker.Attributes with no fields assigned.
                default:
                    {
                        break;
                    }
            }
            return attributes;
        }
    }


}
