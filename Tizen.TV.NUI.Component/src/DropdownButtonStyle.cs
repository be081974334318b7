/*
 * Builds a `DropdownButton.Attributes` from a style name and a target button size. A single shared
 * object is created on the first read of `Instance`. `GetAttr` first takes a tooltip from
 * `TooltipStyle`, then fills five background slots chosen by index and the high-contrast flag,
 * then applies a layout for the named style covering text, leading icon, dropdown arrow and
 * divider line. Every position and size is derived from `newSize`, so one style name lays out
 * differently at each button size. A name outside the six handled styles yields null, not a partly
 * filled object.
 */
using System.Runtime.CompilerServices;
using Tizen.NUI;

namespace Tizen.TV.NUI
{
    internal class DropdownButtonStyle : Style
    {
        /// <summary>
        /// Stays null until `Instance` is first read, then holds the one object that every caller
        /// of `Instance` receives.
        /// </summary>
        private static DropdownButtonStyle instance = null;
        public static DropdownButtonStyle Instance
        {
            get
            {
                // The first read creates the object and later reads return that same object, so
                // nothing is rebuilt per call.
                if (instance == null)
                {
                    instance = new DropdownButtonStyle();
                }
                return instance;
            }
        }

        /// <summary>
        /// Private, so `Instance` is the only way to obtain an object of this class.
        /// </summary>
        private DropdownButtonStyle()
        {
        }

        /// <summary>
        /// `style` selects one of six layouts. `newSize` is the button size that all geometry is
        /// computed from. The enlarge and high-contrast flags are passed on to `TooltipStyle` and
        /// `FontStyle`, and the high-contrast flag also chooses the background images. Each call
        /// builds a fresh attributes object.
        /// </summary>
        internal override Control.Attributes GetAttr(string style, Tizen.NUI.Size newSize, bool enlargeState, EnlargeType enlargeType, bool highContrastState)
        {
            DropdownButton.Attributes attr = new DropdownButton.Attributes();
            attr.TooltipGapToButton = 8;

            var tooltipStyle = TooltipStyle.Instance;
            // The tooltip is requested at the button's width with a fixed height of 116. For
            // example, a 400-wide button asks for a 400x116 tooltip.
            attr.TooltipAttrs = tooltipStyle.GetAttr("C_Tooltip_White", new Tizen.NUI.Size(newSize.Width, 116, 0), enlargeState, enlargeType, highContrastState) as Tooltip.Attributes;
            // `as` gives null when `TooltipStyle` returns null or a different attributes type. An
            // empty `Tooltip.Attributes` is substituted so `TooltipAttrs` is never null
            // afterwards.
            if (attr.TooltipAttrs == null) attr.TooltipAttrs = new Tooltip.Attributes();

            // Slot indices 0 to 4 are the same indices the text branches below pair with the
            // Normal, Focused, Disabled, DisableFocused and Selected font states. Slots 1 and 3
            // get the focus highlight, and the rest get a plain or select background.
            for (int i = 0; i < 5; i++)
            {
                var bg = new ImageAttributes();
                // Center anchoring keeps every background centred on the button, so an image
                // larger than the button overhangs evenly on all sides.
                bg.PositionUsesAnchorPoint = true;
                bg.ParentOrigin = Tizen.NUI.ParentOrigin.Center;
                bg.AnchorPoint = Tizen.NUI.PivotPoint.Center;
                if (i == 1 || i == 3)
                {
                    bg.ResourceURL = GetResourcePath() + "highlight/r_highlight_bg_focus_9patch.png";
                    bg.Border = new Tizen.NUI.Rectangle(14, 14, 20, 20);
                    // The highlight is 14 wider and 24 taller than the button. A 400x84 button
                    // gets a 414x108 highlight that overhangs by 7 left and right and by 12 above
                    // and below.
                    bg.Size = new Tizen.NUI.Size(newSize.Width + 14, newSize.Height + 24, 0);
                }
                else
                {
                    // Normal-contrast slots 0, 2 and 4 keep exactly the button size. Only slot 4
                    // switches to the select image.
                    if (!highContrastState)
                    {
                        if (i == 4) bg.ResourceURL = GetResourcePath() + "component/c_buttonbasic/c_basic_button_white_bg_select_9patch.png";
                        else bg.ResourceURL = GetResourcePath() + "component/c_buttonbasic/c_basic_button_white_bg_normal_9patch.png";
                        bg.Border = new Tizen.NUI.Rectangle(4, 4, 5, 5);
                        bg.Size = new Tizen.NUI.Size(newSize.Width, newSize.Height, 0f);
                    }
                    else
                    {
                        // In high contrast, slot 4 uses a select image with a wider 9-patch border
                        // and a size larger than the button. Slots 0 and 2 use the normal
                        // high-contrast image at button size.
                        if (i == 4)
                        {
                            bg.ResourceURL = GetResourcePath() + "component/c_buttonbasic/c_basic_button_highcontrast_bg_select_9patch.png";
                            bg.Border = new Tizen.NUI.Rectangle(9, 9, 15, 15);
                            // With a 400x84 button this gives 412x106, overhanging by 6
                            // horizontally and 11 vertically around the centre.
                            bg.Size = new Tizen.NUI.Size(newSize.Width + 12, newSize.Height + 22, 0f);
                        }
                        else
                        {
                            bg.ResourceURL = GetResourcePath() + "component/c_buttonbasic/c_basic_button_highcontrast_bg_normal_9patch.png";
                            bg.Border = new Tizen.NUI.Rectangle(6, 6, 7, 7);
                            bg.Size = new Tizen.NUI.Size(newSize.Width, newSize.Height, 0f);
                        }
                    }
                }
                // Indexing requires `BGAttrsArry` to already exist with room for indices 0 to 4,
                // because the method never allocates it.
                attr.BGAttrsArry[i] = bg;
            }

            // A 14x14 arrow size is set before the switch. The two icon-only styles overwrite it,
            // and all other styles keep it.
            attr.DropDownIconAttrs = new ImageAttributes();
            attr.DropDownIconAttrs.Size = new Tizen.NUI.Size(14, 14, 0f);
            switch (style)
            {
                // Text-only layout: the label, arrow and divider are all positioned from the
                // top-left corner using offsets computed from `newSize`.
                case "C_ButtonDropdown_WhiteDown":
                    for (int i = 0; i < 5; i++)
                    {
                        // Index-to-state mapping shared by every text layout: 0 Normal, 1 Focused,
                        // 2 Disabled, 3 DisableFocused, 4 Selected, all under the
                        // `R_BLACKTEXT_TITLE2` key.
                        if (i == 1)
                        {
                            attr.TextAttrsArry[i] = FontStyle.GetAttribute("R_BLACKTEXT_TITLE2", "Focused", enlargeState, enlargeType, highContrastState);
                        }
                        else if (i == 3)
                        {
                            attr.TextAttrsArry[i] = FontStyle.GetAttribute("R_BLACKTEXT_TITLE2", "DisableFocused", enlargeState, enlargeType, highContrastState);
                        }
                        else if (i == 4)
                        {
                            attr.TextAttrsArry[i] = FontStyle.GetAttribute("R_BLACKTEXT_TITLE2", "Selected", enlargeState, enlargeType, highContrastState);
                        }
                        else if (i == 2)
                        {
                            attr.TextAttrsArry[i] = FontStyle.GetAttribute("R_BLACKTEXT_TITLE2", "Disabled", enlargeState, enlargeType, highContrastState);
                        }
                        else
                        {
                            attr.TextAttrsArry[i] = FontStyle.GetAttribute("R_BLACKTEXT_TITLE2", "Normal", enlargeState, enlargeType, highContrastState);
                        }
                        // The following lines dereference the result of `FontStyle.GetAttribute`,
                        // so each state lookup must return an object.
                        attr.TextAttrsArry[i].PositionUsesAnchorPoint = true;
                        attr.TextAttrsArry[i].ParentOrigin = Tizen.NUI.ParentOrigin.TopLeft;
                        attr.TextAttrsArry[i].AnchorPoint = Tizen.NUI.PivotPoint.TopLeft;
                        // The y offset `Height/2 - 24` centres the 48-high text box vertically.
                        // For an 84-high button that is 18, and the text starts 25 from the left
                        // edge.
                        attr.TextAttrsArry[i].Position = new Tizen.NUI.Position(25, newSize.Height / 2 - 24, 0);
                        attr.TextAttrsArry[i].HorizontalAlignment = Tizen.NUI.HorizontalAlignment.Center;
                        attr.TextAttrsArry[i].VerticalAlignment = Tizen.NUI.VerticalAlignment.Center;
                        // Subtracting 126 leaves the right-hand area free for the divider and
                        // arrow. A 400-wide button gives a 274-wide label spanning x 25 to 299.
                        attr.TextAttrsArry[i].Size = new Tizen.NUI.Size(newSize.Width - 126, 48, 0);
                        // Every slot starts with the down arrow. Slot-specific overrides come
                        // after the loop so the loop cannot overwrite them.
                        attr.DropdownIcons[i] = GetResourcePath() + "component/c_buttondropdown/c_buttondropdown_arrow_down.png";
                    }
                    attr.DropDownIconAttrs.ResourceURL = GetResourcePath() + "component/c_buttondropdown/c_buttondropdown_arrow_down.png";
                    attr.DropDownIconAttrs.PositionUsesAnchorPoint = true;
                    attr.DropDownIconAttrs.ParentOrigin = Tizen.NUI.ParentOrigin.TopLeft;
                    attr.DropDownIconAttrs.AnchorPoint = Tizen.NUI.PivotPoint.TopLeft;
                    // The 14x14 arrow sits at `Width - 44` and is centred by `Height/2 - 7`. On a
                    // 400x84 button that is (356, 35), so its right edge is 30 from the button
                    // edge.
                    attr.DropDownIconAttrs.Position = new Tizen.NUI.Position(newSize.Width - 44, newSize.Height / 2 - 7, 0);

                    attr.DropDownLineAttrs = new ImageAttributes();
                    // The 2x64 divider is centred vertically by `Height/2 - 32`, which is 10 for
                    // an 84-high button.
                    attr.DropDownLineAttrs.Size = new Tizen.NUI.Size(2, 64, 0f);
                    attr.DropDownLineAttrs.ResourceURL = GetResourcePath() + "component/c_buttondropdown/c_buttondropdown_bar.png";
                    attr.DropDownLineAttrs.PositionUsesAnchorPoint = true;
                    attr.DropDownLineAttrs.ParentOrigin = Tizen.NUI.ParentOrigin.TopLeft;
                    attr.DropDownLineAttrs.AnchorPoint = Tizen.NUI.PivotPoint.TopLeft;
                    // At `Width - 76` the divider lands at x 324 on a 400-wide button, between the
                    // label's end at 299 and the arrow at 356.
                    attr.DropDownLineAttrs.Position = new Tizen.NUI.Position(newSize.Width - 76, newSize.Height / 2 - 32, 0f);
                    // Slot 4, paired with the Selected font state, shows the opposite arrow
                    // direction from the other slots.
                    attr.DropdownIcons[4] = GetResourcePath() + "component/c_buttondropdown/c_buttondropdown_arrow_up.png";
                    break;
                // Same geometry as `C_ButtonDropdown_WhiteDown`, but with the arrow directions
                // reversed.
                case "C_ButtonDropdown_WhiteUp":
                    for (int i = 0; i < 5; i++)
                    {
                        if (i == 1)
                        {
                            attr.TextAttrsArry[i] = FontStyle.GetAttribute("R_BLACKTEXT_TITLE2", "Focused", enlargeState, enlargeType, highContrastState);
                        }
                        else if (i == 3)
                        {
                            attr.TextAttrsArry[i] = FontStyle.GetAttribute("R_BLACKTEXT_TITLE2", "DisableFocused", enlargeState, enlargeType, highContrastState);
                        }
                        else if (i == 4)
                        {
                            attr.TextAttrsArry[i] = FontStyle.GetAttribute("R_BLACKTEXT_TITLE2", "Selected", enlargeState, enlargeType, highContrastState);
                        }
                        else if (i == 2)
                        {
                            attr.TextAttrsArry[i] = FontStyle.GetAttribute("R_BLACKTEXT_TITLE2", "Disabled", enlargeState, enlargeType, highContrastState);
                        }
                        else
                        {
                            attr.TextAttrsArry[i] = FontStyle.GetAttribute("R_BLACKTEXT_TITLE2", "Normal", enlargeState, enlargeType, highContrastState);
                        }
                        attr.TextAttrsArry[i].PositionUsesAnchorPoint = true;
                        attr.TextAttrsArry[i].ParentOrigin = Tizen.NUI.ParentOrigin.TopLeft;
                        attr.TextAttrsArry[i].AnchorPoint = Tizen.NUI.PivotPoint.TopLeft;
                        attr.TextAttrsArry[i].Position = new Tizen.NUI.Position(25, newSize.Height / 2 - 24, 0);
                        attr.TextAttrsArry[i].HorizontalAlignment = Tizen.NUI.HorizontalAlignment.Center;
                        attr.TextAttrsArry[i].VerticalAlignment = Tizen.NUI.VerticalAlignment.Center;
                        attr.TextAttrsArry[i].Size = new Tizen.NUI.Size(newSize.Width - 126, 48, 0);
                        attr.DropdownIcons[i] = GetResourcePath() + "component/c_buttondropdown/c_buttondropdown_arrow_up.png";
                    }
                    attr.DropDownIconAttrs.ResourceURL = GetResourcePath() + "component/c_buttondropdown/c_buttondropdown_arrow_up.png";
                    attr.DropDownIconAttrs.PositionUsesAnchorPoint = true;
                    attr.DropDownIconAttrs.ParentOrigin = Tizen.NUI.ParentOrigin.TopLeft;
                    attr.DropDownIconAttrs.AnchorPoint = Tizen.NUI.PivotPoint.TopLeft;
                    attr.DropDownIconAttrs.Position = new Tizen.NUI.Position(newSize.Width - 44, newSize.Height / 2 - 7, 0);

                    attr.DropDownLineAttrs = new ImageAttributes();
                    attr.DropDownLineAttrs.Size = new Tizen.NUI.Size(2, 64, 0f);
                    attr.DropDownLineAttrs.ResourceURL = GetResourcePath() + "component/c_buttondropdown/c_buttondropdown_bar.png";
                    attr.DropDownLineAttrs.PositionUsesAnchorPoint = true;
                    attr.DropDownLineAttrs.ParentOrigin = Tizen.NUI.ParentOrigin.TopLeft;
                    attr.DropDownLineAttrs.AnchorPoint = Tizen.NUI.PivotPoint.TopLeft;
                    attr.DropDownLineAttrs.Position = new Tizen.NUI.Position(newSize.Width - 76, newSize.Height / 2 - 32, 0f);
                    // Slot 1 gets a focus variant of the up arrow, and slot 4 flips to the down
                    // arrow. Both assignments must stay after the loop.
                    attr.DropdownIcons[1] = GetResourcePath() + "component/c_buttondropdown/c_buttondropdown_arrow_up_focus.png";
                    attr.DropdownIcons[4] = GetResourcePath() + "component/c_buttondropdown/c_buttondropdown_arrow_down.png";
                    break;
                // Icon-only layout: no text attributes are set, only a leading icon slot per state
                // and an arrow placed at a fixed x instead of relative to the right edge.
                case "C_ButtonDropdown_WhiteIconDown":
                    for (int i = 0; i < 5; i++)
                    {
                        var icon = new ImageAttributes();
                        icon.PositionUsesAnchorPoint = true;
                        icon.ParentOrigin = Tizen.NUI.ParentOrigin.TopLeft;
                        icon.AnchorPoint = Tizen.NUI.PivotPoint.TopLeft;
                        // The icon sits 14 from the left with a y offset of `Height/2 - 19`, which
                        // is 23 for an 84-high button. The icon size is left unset here.
                        icon.Position = new Tizen.NUI.Position(14, newSize.Height / 2 - 19, 0);
                        attr.IconAttrsArry[i] = icon;
                        attr.DropdownIcons[i] = GetResourcePath() + "component/c_buttondropdown/c_buttondropdown_arrow_down.png";
                    }

                    attr.DropDownIconAttrs.ResourceURL = GetResourcePath() + "component/c_buttondropdown/c_buttondropdown_arrow_down.png";
                    attr.DropDownIconAttrs.PositionUsesAnchorPoint = true;
                    attr.DropDownIconAttrs.ParentOrigin = Tizen.NUI.ParentOrigin.TopLeft;
                    attr.DropDownIconAttrs.AnchorPoint = Tizen.NUI.PivotPoint.TopLeft;
                    // The arrow x is fixed at 57 regardless of width. Only its vertical centring,
                    // `Height/2 - 7`, follows the button size.
                    attr.DropDownIconAttrs.Position = new Tizen.NUI.Position(57, newSize.Height / 2 - 7, 0);
                    // Only an exact 82x84 button keeps the 14x14 arrow. Any other size scales the
                    // arrow by width alone.
                    if (newSize.Width == 82 && newSize.Height == 84)
                    {
                        attr.DropDownIconAttrs.Size = new Tizen.NUI.Size(14, 14, 0f);
                    }
                    else
                    {
                        // `Size` components are floats, so the ratio is not truncated. A 164-wide
                        // button gets a 28x28 arrow and a 123-wide one gets 21x21, whatever the
                        // height.
                        attr.DropDownIconAttrs.Size = new Tizen.NUI.Size(newSize.Width / 82 * 14, newSize.Width / 82 * 14, 0f);
                    }
                    // These overrides run after the loop: slot 1 gets the focused down arrow and
                    // slot 4 flips to up.
                    attr.DropdownIcons[1] = GetResourcePath() + "component/c_buttondropdown/c_buttondropdown_arrow_down_focus.png";
                    attr.DropdownIcons[4] = GetResourcePath() + "component/c_buttondropdown/c_buttondropdown_arrow_up.png";
                    break;
                // Mirrors `C_ButtonDropdown_WhiteIconDown` with the arrow directions reversed,
                // including the focused up arrow in slot 1.
                case "C_ButtonDropdown_WhiteIconUp":
                    for (int i = 0; i < 5; i++)
                    {
                        var icon = new ImageAttributes();
                        icon.PositionUsesAnchorPoint = true;
                        icon.ParentOrigin = Tizen.NUI.ParentOrigin.TopLeft;
                        icon.AnchorPoint = Tizen.NUI.PivotPoint.TopLeft;
                        icon.Position = new Tizen.NUI.Position(14, newSize.Height / 2 - 19, 0);
                        attr.IconAttrsArry[i] = icon;
                        attr.DropdownIcons[i] = GetResourcePath() + "component/c_buttondropdown/c_buttondropdown_arrow_up.png";
                    }

                    attr.DropDownIconAttrs.ResourceURL = GetResourcePath() + "component/c_buttondropdown/c_buttondropdown_arrow_up.png";
                    attr.DropDownIconAttrs.PositionUsesAnchorPoint = true;
                    attr.DropDownIconAttrs.ParentOrigin = Tizen.NUI.ParentOrigin.TopLeft;
                    attr.DropDownIconAttrs.AnchorPoint = Tizen.NUI.PivotPoint.TopLeft;
                    attr.DropDownIconAttrs.Position = new Tizen.NUI.Position(57, newSize.Height / 2 - 7, 0);
                    if (newSize.Width == 82 && newSize.Height == 84)
                    {
                        attr.DropDownIconAttrs.Size = new Tizen.NUI.Size(14, 14, 0f);
                    }
                    else
                    {
                        attr.DropDownIconAttrs.Size = new Tizen.NUI.Size(newSize.Width / 82 * 14, newSize.Width / 82 * 14, 0f);
                    }
                    attr.DropdownIcons[1] = GetResourcePath() + "component/c_buttondropdown/c_buttondropdown_arrow_up_focus.png";
                    attr.DropdownIcons[4] = GetResourcePath() + "component/c_buttondropdown/c_buttondropdown_arrow_down.png";
                    break;
                // Icon-plus-text layout. The icon and text are anchored centre-left, so a y offset
                // of 0 centres them vertically at any button height. The arrow and divider keep
                // the top-left geometry of the text-only styles.
                case "C_ButtonDropdown_WhiteDown_Expand":
                    for (int i = 0; i < 5; i++)
                    {
                        var icon = new ImageAttributes();
                        icon.PositionUsesAnchorPoint = true;
                        icon.ParentOrigin = Tizen.NUI.ParentOrigin.CenterLeft;
                        icon.AnchorPoint = Tizen.NUI.PivotPoint.CenterLeft;
                        icon.Size = new Tizen.NUI.Size(38, 38, 0f);
                        // The 38x38 icon starts at x 25 and ends at 63, and the text starts at 73,
                        // leaving a 10-wide gap.
                        icon.Position = new Tizen.NUI.Position(25, 0f, 0f);
                        attr.IconAttrsArry[i] = icon;
                        if (i == 1)
                        {
                            attr.TextAttrsArry[i] = FontStyle.GetAttribute("R_BLACKTEXT_TITLE2", "Focused", enlargeState, enlargeType, highContrastState);
                        }
                        else if (i == 3)
                        {
                            attr.TextAttrsArry[i] = FontStyle.GetAttribute("R_BLACKTEXT_TITLE2", "DisableFocused", enlargeState, enlargeType, highContrastState);
                        }
                        else if (i == 4)
                        {
                            attr.TextAttrsArry[i] = FontStyle.GetAttribute("R_BLACKTEXT_TITLE2", "Selected", enlargeState, enlargeType, highContrastState);
                        }
                        else if (i == 2)
                        {
                            attr.TextAttrsArry[i] = FontStyle.GetAttribute("R_BLACKTEXT_TITLE2", "Disabled", enlargeState, enlargeType, highContrastState);
                        }
                        else
                        {
                            attr.TextAttrsArry[i] = FontStyle.GetAttribute("R_BLACKTEXT_TITLE2", "Normal", enlargeState, enlargeType, highContrastState);
                        }
                        attr.TextAttrsArry[i].PositionUsesAnchorPoint = true;
                        attr.TextAttrsArry[i].ParentOrigin = Tizen.NUI.ParentOrigin.CenterLeft;
                        attr.TextAttrsArry[i].AnchorPoint = Tizen.NUI.PivotPoint.CenterLeft;
                        attr.TextAttrsArry[i].Position = new Tizen.NUI.Position(73, 0f, 0f);
                        attr.TextAttrsArry[i].HorizontalAlignment = Tizen.NUI.HorizontalAlignment.Center;
                        attr.TextAttrsArry[i].VerticalAlignment = Tizen.NUI.VerticalAlignment.Center;
                        // Subtracting 174 shortens the label to make room for the icon. A 400-wide
                        // button gives 226, so the text spans 73 to 299 and ends where the
                        // text-only label ends.
                        attr.TextAttrsArry[i].Size = new Tizen.NUI.Size(newSize.Width - 174, 48, 0);
                        attr.DropdownIcons[i] = GetResourcePath() + "component/c_buttondropdown/c_buttondropdown_arrow_down.png";
                    }
                    attr.DropDownIconAttrs.ResourceURL = GetResourcePath() + "component/c_buttondropdown/c_buttondropdown_arrow_down.png";
                    attr.DropDownIconAttrs.PositionUsesAnchorPoint = true;
                    attr.DropDownIconAttrs.ParentOrigin = Tizen.NUI.ParentOrigin.TopLeft;
                    attr.DropDownIconAttrs.AnchorPoint = Tizen.NUI.PivotPoint.TopLeft;
                    // Same arrow position as the text-only styles: (356, 35) on a 400x84 button.
                    attr.DropDownIconAttrs.Position = new Tizen.NUI.Position(newSize.Width - 44, newSize.Height / 2 - 7, 0);

                    attr.DropDownLineAttrs = new ImageAttributes();
                    attr.DropDownLineAttrs.Size = new Tizen.NUI.Size(2, 64, 0f);
                    attr.DropDownLineAttrs.ResourceURL = GetResourcePath() + "component/c_buttondropdown/c_buttondropdown_bar.png";
                    attr.DropDownLineAttrs.PositionUsesAnchorPoint = true;
                    attr.DropDownLineAttrs.ParentOrigin = Tizen.NUI.ParentOrigin.TopLeft;
                    attr.DropDownLineAttrs.AnchorPoint = Tizen.NUI.PivotPoint.TopLeft;
                    // Same divider position as the text-only styles: x 324, y 10 on a 400x84
                    // button.
                    attr.DropDownLineAttrs.Position = new Tizen.NUI.Position(newSize.Width - 76, newSize.Height / 2 - 32, 0f);
                    // Placed after the loop so the loop does not overwrite them: the focused down
                    // arrow goes in slot 1 and the up arrow in slot 4.
                    attr.DropdownIcons[1] = GetResourcePath() + "component/c_buttondropdown/c_buttondropdown_arrow_down_focus.png";
                    attr.DropdownIcons[4] = GetResourcePath() + "component/c_buttondropdown/c_buttondropdown_arrow_up.png";
                    break;
                // Mirrors `C_ButtonDropdown_WhiteDown_Expand` with the arrow directions reversed.
                case "C_ButtonDropdown_WhiteUp_Expand":
                    for (int i = 0; i < 5; i++)
                    {
                        var icon = new ImageAttributes();
                        icon.PositionUsesAnchorPoint = true;
                        icon.ParentOrigin = Tizen.NUI.ParentOrigin.CenterLeft;
                        icon.AnchorPoint = Tizen.NUI.PivotPoint.CenterLeft;
                        icon.Size = new Tizen.NUI.Size(38, 38, 0f);
                        icon.Position = new Tizen.NUI.Position(25, 0f, 0f);
                        attr.IconAttrsArry[i] = icon;
                        if (i == 1)
                        {
                            attr.TextAttrsArry[i] = FontStyle.GetAttribute("R_BLACKTEXT_TITLE2", "Focused", enlargeState, enlargeType, highContrastState);
                        }
                        else if (i == 3)
                        {
                            attr.TextAttrsArry[i] = FontStyle.GetAttribute("R_BLACKTEXT_TITLE2", "DisableFocused", enlargeState, enlargeType, highContrastState);
                        }
                        else if (i == 4)
                        {
                            attr.TextAttrsArry[i] = FontStyle.GetAttribute("R_BLACKTEXT_TITLE2", "Selected", enlargeState, enlargeType, highContrastState);
                        }
                        else if (i == 2)
                        {
                            attr.TextAttrsArry[i] = FontStyle.GetAttribute("R_BLACKTEXT_TITLE2", "Disabled", enlargeState, enlargeType, highContrastState);
                        }
                        else
                        {
                            attr.TextAttrsArry[i] = FontStyle.GetAttribute("R_BLACKTEXT_TITLE2", "Normal", enlargeState, enlargeType, highContrastState);
                        }
                        attr.TextAttrsArry[i].PositionUsesAnchorPoint = true;
                        attr.TextAttrsArry[i].ParentOrigin = Tizen.NUI.ParentOrigin.CenterLeft;
                        attr.TextAttrsArry[i].AnchorPoint = Tizen.NUI.PivotPoint.CenterLeft;
                        attr.TextAttrsArry[i].Position = new Tizen.NUI.Position(73, 0f, 0f);
                        attr.TextAttrsArry[i].HorizontalAlignment = Tizen.NUI.HorizontalAlignment.Center;
                        attr.TextAttrsArry[i].VerticalAlignment = Tizen.NUI.VerticalAlignment.Center;
                        attr.TextAttrsArry[i].Size = new Tizen.NUI.Size(newSize.Width - 174, 48, 0);
                        attr.DropdownIcons[i] = GetResourcePath() + "component/c_buttondropdown/c_buttondropdown_arrow_up.png";
                    }
                    attr.DropDownIconAttrs.ResourceURL = GetResourcePath() + "component/c_buttondropdown/c_buttondropdown_arrow_up.png";
                    attr.DropDownIconAttrs.PositionUsesAnchorPoint = true;
                    attr.DropDownIconAttrs.ParentOrigin = Tizen.NUI.ParentOrigin.TopLeft;
                    attr.DropDownIconAttrs.AnchorPoint = Tizen.NUI.PivotPoint.TopLeft;
                    attr.DropDownIconAttrs.Position = new Tizen.NUI.Position(newSize.Width - 44, newSize.Height / 2 - 7, 0);

                    attr.DropDownLineAttrs = new ImageAttributes();
                    attr.DropDownLineAttrs.Size = new Tizen.NUI.Size(2, 64, 0f);
                    attr.DropDownLineAttrs.ResourceURL = GetResourcePath() + "component/c_buttondropdown/c_buttondropdown_bar.png";
                    attr.DropDownLineAttrs.PositionUsesAnchorPoint = true;
                    attr.DropDownLineAttrs.ParentOrigin = Tizen.NUI.ParentOrigin.TopLeft;
                    attr.DropDownLineAttrs.AnchorPoint = Tizen.NUI.PivotPoint.TopLeft;
                    attr.DropDownLineAttrs.Position = new Tizen.NUI.Position(newSize.Width - 76, newSize.Height / 2 - 32, 0f);
                    // Slot 1 gets the focused up arrow and slot 4 flips to down. Both must stay
                    // after the loop.
                    attr.DropdownIcons[1] = GetResourcePath() + "component/c_buttondropdown/c_buttondropdown_arrow_up_focus.png";
                    attr.DropdownIcons[4] = GetResourcePath() + "component/c_buttondropdown/c_buttondropdown_arrow_down.png";
                    break;
                // Identical to `C_ButtonDropdown_WhiteDown_Expand` except that the label text is
                // aligned to the start of its box instead of centred.
                case "C_ButtonDropdown_WhiteIcon":
                    for (int i = 0; i < 5; i++)
                    {
                        var icon = new ImageAttributes();
                        icon.PositionUsesAnchorPoint = true;
                        icon.ParentOrigin = Tizen.NUI.ParentOrigin.CenterLeft;
                        icon.AnchorPoint = Tizen.NUI.PivotPoint.CenterLeft;
                        icon.Size = new Tizen.NUI.Size(38, 38, 0f);
                        icon.Position = new Tizen.NUI.Position(25, 0f, 0f);
                        attr.IconAttrsArry[i] = icon;
                        if (i == 1)
                        {
                            attr.TextAttrsArry[i] = FontStyle.GetAttribute("R_BLACKTEXT_TITLE2", "Focused", enlargeState, enlargeType, highContrastState);
                        }
                        else if (i == 3)
                        {
                            attr.TextAttrsArry[i] = FontStyle.GetAttribute("R_BLACKTEXT_TITLE2", "DisableFocused", enlargeState, enlargeType, highContrastState);
                        }
                        else if (i == 4)
                        {
                            attr.TextAttrsArry[i] = FontStyle.GetAttribute("R_BLACKTEXT_TITLE2", "Selected", enlargeState, enlargeType, highContrastState);
                        }
                        else if (i == 2)
                        {
                            attr.TextAttrsArry[i] = FontStyle.GetAttribute("R_BLACKTEXT_TITLE2", "Disabled", enlargeState, enlargeType, highContrastState);
                        }
                        else
                        {
                            attr.TextAttrsArry[i] = FontStyle.GetAttribute("R_BLACKTEXT_TITLE2", "Normal", enlargeState, enlargeType, highContrastState);
                        }
                        attr.TextAttrsArry[i].PositionUsesAnchorPoint = true;
                        attr.TextAttrsArry[i].ParentOrigin = Tizen.NUI.ParentOrigin.CenterLeft;
                        attr.TextAttrsArry[i].AnchorPoint = Tizen.NUI.PivotPoint.CenterLeft;
                        attr.TextAttrsArry[i].Position = new Tizen.NUI.Position(73, 0f, 0f);
                        // `Begin` is the one setting that differs from the `Expand` layouts.
                        attr.TextAttrsArry[i].HorizontalAlignment = Tizen.NUI.HorizontalAlignment.Begin;
                        attr.TextAttrsArry[i].VerticalAlignment = Tizen.NUI.VerticalAlignment.Center;
                        attr.TextAttrsArry[i].Size = new Tizen.NUI.Size(newSize.Width - 174, 48, 0);
                        attr.DropdownIcons[i] = GetResourcePath() + "component/c_buttondropdown/c_buttondropdown_arrow_down.png";
                    }
                    attr.DropDownIconAttrs.ResourceURL = GetResourcePath() + "component/c_buttondropdown/c_buttondropdown_arrow_down.png";
                    attr.DropDownIconAttrs.PositionUsesAnchorPoint = true;
                    attr.DropDownIconAttrs.ParentOrigin = Tizen.NUI.ParentOrigin.TopLeft;
                    attr.DropDownIconAttrs.AnchorPoint = Tizen.NUI.PivotPoint.TopLeft;
                    attr.DropDownIconAttrs.Position = new Tizen.NUI.Position(newSize.Width - 44, newSize.Height / 2 - 7, 0);

                    attr.DropDownLineAttrs = new ImageAttributes();
                    attr.DropDownLineAttrs.Size = new Tizen.NUI.Size(2, 64, 0f);
                    attr.DropDownLineAttrs.ResourceURL = GetResourcePath() + "component/c_buttondropdown/c_buttondropdown_bar.png";
                    attr.DropDownLineAttrs.PositionUsesAnchorPoint = true;
                    attr.DropDownLineAttrs.ParentOrigin = Tizen.NUI.ParentOrigin.TopLeft;
                    attr.DropDownLineAttrs.AnchorPoint = Tizen.NUI.PivotPoint.TopLeft;
                    attr.DropDownLineAttrs.Position = new Tizen.NUI.Position(newSize.Width - 76, newSize.Height / 2 - 32, 0f);
                    // Same slot overrides as `C_ButtonDropdown_WhiteDown_Expand`: the focused down
                    // arrow in slot 1 and the up arrow in slot 4.
                    attr.DropdownIcons[1] = GetResourcePath() + "component/c_buttondropdown/c_buttondropdown_arrow_down_focus.png";
                    attr.DropdownIcons[4] = GetResourcePath() + "component/c_buttondropdown/c_buttondropdown_arrow_up.png";
                    break;
                default:
                    // Unknown style names return null. The background and tooltip work already
                    // done is discarded.
                    return null;
            }
            return attr;
        }

    }
}
