/*
 * Composes a dropdown's attributes from two other shared style builders. The option list is always
 * built from `OptionListStyle` at the dropdown's size plus 6 in width. The style name then selects
 * a matching `DropdownButtonStyle` layout at a fixed height of 84, together with the direction in
 * which the list opens. Unknown names give null.
 */
using System.Runtime.CompilerServices;
using Tizen.NUI;

namespace Tizen.TV.NUI
{
    internal class DropdownStyle : Style
    {
        /// <summary>
        /// Null until `Instance` is first read. After that, every read returns this same object.
        /// </summary>
        private static DropdownStyle instance = null;
        public static DropdownStyle Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new DropdownStyle();
                }
                return instance;
            }
        }

        private DropdownStyle()
        {
        }

        internal override Control.Attributes GetAttr(string style, Tizen.NUI.Size newSize, bool enlargeState, EnlargeType enlargeType, bool highContrastState)
        {
            Dropdown.Attributes attr = new Dropdown.Attributes();

            var dropdownButtonStyle = DropdownButtonStyle.Instance;
            var optionListStyle = OptionListStyle.Instance;
            // The option list is built before the switch, so this work happens even for a style
            // name that then returns null. A 300x400 dropdown requests a 306x400 list.
            attr.OptionlistAttrs = optionListStyle.GetAttr("C_ListOption_White", new Tizen.NUI.Size(newSize.Width + 6, newSize.Height, 0f), enlargeState, enlargeType, highContrastState) as OptionList.Attributes;
            // Replaces a null or wrongly typed result with empty list attributes.
            if (attr.OptionlistAttrs == null) attr.OptionlistAttrs = new OptionList.Attributes();
            switch (style)
            {
                case "C_Dropdown_WhiteDown":
                    // The button always gets the dropdown's width and a height of 84, regardless
                    // of `newSize.Height`.
                    attr.DropdownButtonAttrs = dropdownButtonStyle.GetAttr("C_ButtonDropdown_WhiteDown", new Tizen.NUI.Size(newSize.Width, 84, 0f), enlargeState, enlargeType, highContrastState) as DropdownButton.Attributes;
                    attr.ListPosition = Dropdown.ListPosition.Down;
                    break;
                case "C_Dropdown_WhiteUp":
                    attr.DropdownButtonAttrs = dropdownButtonStyle.GetAttr("C_ButtonDropdown_WhiteUp", new Tizen.NUI.Size(newSize.Width, 84, 0f), enlargeState, enlargeType, highContrastState) as DropdownButton.Attributes;
                    attr.ListPosition = Dropdown.ListPosition.Up;
                    break;
                case "C_Dropdown_WhiteDown_Expand":
                    attr.DropdownButtonAttrs = dropdownButtonStyle.GetAttr("C_ButtonDropdown_WhiteDown_Expand", new Tizen.NUI.Size(newSize.Width, 84, 0f), enlargeState, enlargeType, highContrastState) as DropdownButton.Attributes;
                    attr.ListPosition = Dropdown.ListPosition.Down;
                    break;
                case "C_Dropdown_WhiteUp_Expand":
                    attr.DropdownButtonAttrs = dropdownButtonStyle.GetAttr("C_ButtonDropdown_WhiteUp_Expand", new Tizen.NUI.Size(newSize.Width, 84, 0f), enlargeState, enlargeType, highContrastState) as DropdownButton.Attributes;
                    attr.ListPosition = Dropdown.ListPosition.Up;
                    break;
                case "C_Dropdown_WhiteIcon":
                    attr.DropdownButtonAttrs = dropdownButtonStyle.GetAttr("C_ButtonDropdown_WhiteIcon", new Tizen.NUI.Size(newSize.Width, 84, 0f), enlargeState, enlargeType, highContrastState) as DropdownButton.Attributes;
                    attr.ListPosition = Dropdown.ListPosition.Down;
                    break;
                default:
                    // Names outside these five cases return null, and the option list built above
                    // is dropped.
                    return null;
            }
            return attr;
        }

    }
}
