using System;
using System.Collections.Generic;

namespace Tizen.TV.NUI
{
    /// <summary>
    /// The entry the application (TVUIApplication) creates by name when it starts: it registers the
    /// toolkit's styles under the names the controls are made with, and on clean up stops the voice
    /// service.
    /// </summary>
    public class ComponentEntry : IComponent
    {
        /// <summary>
        /// Style names and the style instance each one reads its attributes from. A style class
        /// serves every name of its switch.
        /// </summary>
        private static Dictionary<string, Style> BuiltinStyles()
        {
            Dictionary<string, Style> styles = new Dictionary<string, Style>();
            Add(styles, BannerStyle.Instance, "C_Banner");
            Add(styles, ButtonStyle.Instance, "C_ButtonBasic_WhiteText", "C_ButtonBasic_WhiteText_Expand", "C_ButtonBasic_WhiteIcon");
            Add(styles, CheckBoxStyle.Instance, "C_Checkbox_White", "C_Checkbox_WhiteText", "C_Checkbox_WhiteTextMultiline");
            Add(styles, DateTimeInfoStyle.Instance, "C_DateTimeInfo");
            Add(styles, DropdownButtonStyle.Instance, "C_ButtonDropdown_WhiteDown", "C_ButtonDropdown_WhiteUp", "C_ButtonDropdown_WhiteIconDown", "C_ButtonDropdown_WhiteIconUp", "C_ButtonDropdown_WhiteDown_Expand", "C_ButtonDropdown_WhiteUp_Expand", "C_ButtonDropdown_WhiteIcon");
            Add(styles, DropdownStyle.Instance, "C_Dropdown_WhiteDown", "C_Dropdown_WhiteUp", "C_Dropdown_WhiteDown_Expand", "C_Dropdown_WhiteUp_Expand", "C_Dropdown_WhiteIcon");
            Add(styles, FlexPopupStyle.Instance, "C_FlexPopupBasic_WhiteBottom", "C_FlexPopupBasic_WhiteBottomLarge", "C_FlexPopupBasic_WhiteRight", "C_FlexPopupBasic_WhiteRightLarge");
            Add(styles, GridViewStyle.Instance, "C_Grid");
            Add(styles, InputFieldStyle.Instance, "C_InputField_White", "C_InputField_WhiteMultiline");
            Add(styles, LinearStyle.Instance, "C_LinearView_Default");
            Add(styles, ListViewStyle.Instance, "C_ListBasic_White");
            Add(styles, LoadingStyle.Instance, "C_Loading_WhiteXsmall", "C_Loading_WhiteSmall", "C_Loading_WhiteMedium", "C_Loading_WhiteLarge", "C_Loading_BlackXsmall", "C_Loading_BlackSmall", "C_Loading_BlackMedium", "C_Loading_BlackLarge");
            Add(styles, OptionListStyle.Instance, "C_ListOption_White");
            Add(styles, PaginationStyle.Instance, "C_Pagination_WhiteSmall", "C_Pagination_WhiteMedium");
            Add(styles, PickerStyle.Instance, "C_DatePicker_White", "C_TimePicker_White");
            Add(styles, PinFieldStyle.Instance, "C_PINFIELD1Line_White", "C_PINFIELD2Line_White");
            Add(styles, PinPopupStyle.Instance, "C_PIN1Line_White", "C_PIN2Line_White");
            Add(styles, PopupStyle.Instance, "C_PopupBasic_WhiteBottom", "C_PopupBasic_WhiteRight", "C_PopupBasic_WhiteBottomLarge", "C_PopupBasic_WhiteRightLarge");
            Add(styles, ProgressBarStyle.Instance, "C_ProgressBar_White", "C_ProgressBar_WhiteBuffering", "C_ProgressBar_WhiteRecording", "C_ProgressBar_WhiteTimeShift", "C_ProgressBar_Black", "C_ProgressBar_BlackBuffering", "C_ProgressBar_BlackRecording", "C_ProgressBar_BlackTimeShift");
            Add(styles, ProgressCircleStyle.Instance, "C_ProgressCircle_WhiteSmall", "C_ProgressCircle_WhiteMedium", "C_ProgressCircle_WhiteLarge", "C_ProgressCircle_BlackSmall", "C_ProgressCircle_BlackMedium", "C_ProgressCircle_BlackLarge");
            Add(styles, RadioButtonStyle.Instance, "C_RadioButton_White", "C_RadioButton_WhiteText");
            Add(styles, ScrollBarStyle.Instance, "C_ScrollBar_WhiteH", "C_ScrollBar_WhiteV", "C_ScrollBar_BlackH", "C_ScrollBar_BlackV");
            Add(styles, SpinControlStyle.Instance, "C_SpinControl_White");
            Add(styles, StepIndicatorStyle.Instance, "C_StepIndicator_White");
            Add(styles, SwitchStyle.Instance, "C_Switch_Whiteh");
            Add(styles, TabStyle.Instance, "C_Tab_White", "C_Tab_Black");
            Add(styles, ToastPopupStyle.Instance, "C_PopupToast_White");
            Add(styles, ToggleButtonStyle.Instance, "C_ButtonToggle_White");
            Add(styles, TooltipStyle.Instance, "C_Tooltip_White", "C_Tooltip_WhiteIcon", "C_Tooltip_WhiteMultiLine", "C_Tooltip_WhiteMultiLineIcon");
            Add(styles, new CTextItemWhiteMultiline01(), "C_TextItem_WhiteMultiline01");
            Add(styles, new CTextItemWhiteMultiline01Expand(), "C_TextItem_WhiteMultiline01_Expand");
            Add(styles, new CTextItemWhiteSingleline01(), "C_TextItem_WhiteSingleline01");
            Add(styles, new CTextItemWhiteSingleline03(), "C_TextItem_WhiteSingleline03");
            Add(styles, new CTextItemWhiteSingleline05(), "C_TextItem_WhiteSingleline05");
            Add(styles, new CTextItemWhiteSingleline06(), "C_TextItem_WhiteSingleline06");
            Add(styles, new CImageItemWhiteMultiline01(), "C_ImageItem_WhiteMultiline01");
            Add(styles, new CImageItemWhiteMultiline02(), "C_ImageItem_WhiteMultiline02");
            Add(styles, new CImageItemWhiteMultiline03(), "C_ImageItem_WhiteMultiline03");
            Add(styles, new CImageItemWhiteMultiline04(), "C_ImageItem_WhiteMultiline04");
            Add(styles, new CImageItemWhiteMultiline05(), "C_ImageItem_WhiteMultiline05");
            Add(styles, new CImageItemWhiteSingleline01(), "C_ImageItem_WhiteSingleline01");
            Add(styles, new CImageItemWhiteSingleline02(), "C_ImageItem_WhiteSingleline02");
            Add(styles, new CSliderWhiteH(), "C_Slider_WhiteH");
            Add(styles, new CSliderWhiteHExpand(), "C_Slider_WhiteH_Expand");
            Add(styles, new CSliderWhiteV(), "C_Slider_WhiteV");
            Add(styles, new CSliderWhiteFull(), "C_Slider_WhiteFull");
            Add(styles, new CSliderPlaybackWhite(), "C_SliderPlayback_White");
            return styles;
        }

        private static void Add(Dictionary<string, Style> styles, Style style, params string[] names)
        {
            foreach (string name in names)
            {
                styles[name] = style;
            }
        }

        private static bool registered = false;

        public ComponentEntry()
        {
        }

        /// <summary>
        /// Registers the styles once a process: a second application start finds them there.
        /// </summary>
        public void Initialize()
        {
            if (registered)
            {
                return;
            }

            foreach (KeyValuePair<string, Style> style in BuiltinStyles())
            {
                StyleSet.RegisterStyle(style.Key, style.Value);
            }
            registered = true;
        }

        public void CleanUp()
        {
        }
    }
}
