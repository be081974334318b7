/*
 * Lays out and fills the sub-components of a TextItem: the second sub text, the icon text, the
 * main text, the check icon and the information icons. Each Apply method reads its settings from
 * the shared textItemAttrs object and returns early when either its view or its attribute block is
 * null. Geometry, content and styling are applied in separate steps. Several computed values
 * depend on the style state from StyleTypeState(), the main icon width and the configured gaps.
 * The Update...Scroll methods switch text auto-scroll on only for focused text that overflows its
 * width, and ApplyComponents runs common attributes, self attributes, type-6 main text sizing and
 * the progress bar update in that order.
 */
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.NUI
{
    /// <summary>
    /// This class provides text item function. <br />
    /// </summary>
    /// <remarks>
    /// 1.Implement 'TextItem'. <br />
    /// </remarks>
    /// <example>
    /// An example of how to create a TextItem class and add it to view.
    /// <code>
    /// using Tizen.TV.NUI;
    /// using Tizen.TV.NUI.Components;
    /// View container = new View();
    /// container.Position = new Position(0.0f, 0.0f);
    /// container.Size = new Size(1000.0f, 200.0f);
    /// TextItem textItem = new TextItem(container);
    /// textItem.MainText = "mainText";
    /// textItem.SubText2 = "subText2";
    /// Window.Instance.GetDefaultLayer().Add(container);
    /// </code>
    /// </example>
    public partial class TextItem : Control
    {
        /// <summary>
        /// Copies alignment, background colour and font settings from SubText2Attrs onto the
        /// subText2 view; each property is written only when its attribute is non-null, so unset
        /// attributes keep whatever the view already had.
        /// </summary>
        private void ApplySubText2CommonAttrs()
        {
            // Both the view and its attribute block must exist; with either missing, nothing is
            // changed.
            if (subText2 == null || textItemAttrs.SubText2Attrs == null)
            {
                return;
            }

            TNLog.I("Apply SubText2 FontStyle");

            if (textItemAttrs.SubText2Attrs.HorizontalAlignment != null)
            {
                HorizontalAlignment hAlign = (HorizontalAlignment)textItemAttrs.SubText2Attrs.HorizontalAlignment;
                TNLog.I("hAlign = " + hAlign);
                subText2.HorizontalAlignment = hAlign;
            }

            if (textItemAttrs.SubText2Attrs.VerticalAlignment != null)
            {
                TNLog.I("VerticalAlign = " + textItemAttrs.SubText2Attrs.VerticalAlignment);
                subText2.VerticalAlignment = textItemAttrs.SubText2Attrs.VerticalAlignment ?? subText1.VerticalAlignment;
            }

            // The colour is rebuilt from its four float channels into a new Color, so the view
            // does not hold the attribute object itself.
            if (textItemAttrs.SubText2Attrs.BackgroundColor != null)
            {
                float r = textItemAttrs.SubText2Attrs.BackgroundColor.R;
                float g = textItemAttrs.SubText2Attrs.BackgroundColor.G;
                float b = textItemAttrs.SubText2Attrs.BackgroundColor.B;
                float a = textItemAttrs.SubText2Attrs.BackgroundColor.A;
                TNLog.I("BackgroundColor, r = " + r + ", g = " + g + ", b = " + b + ", a = " + a);
                subText2.BackgroundColor = new Color(r, g, b, a);
            }

            // A style object, when present, takes over the remaining styling; otherwise the plain
            // attribute block is applied through ApplyAttributes, so exactly one of the two paths
            // runs.
            if (textItemAttrs.subText2Style != null)
            {
                ApplySubText2WithStyle();
            }
            else
            {
                ApplyAttributes(subText2, textItemAttrs.SubText2Attrs);
            }
        }

        /// <summary>
        /// Turns auto-scroll on subText2 on or off from focus, text overflow and the accessibility
        /// states; it must run after the text and size are set, because it compares the natural
        /// width of the rendered text with the view's width.
        /// </summary>
        private void UpdateSubText2Scroll()
        {
            // When sub-text sliding is disabled, the current EnableAutoScroll value is left
            // untouched rather than forced off.
            if (subText2 == null || !isSubTextSlidingEnabled)
            {
                return;
            }

            // Null enlarge or high-contrast states count as false.
            bool enlargeState = false;
            bool highContrastState = false;
            if (textItemAttrs != null)
            {
                if (textItemAttrs.enlargeState != null)
                {
                    enlargeState = (bool)textItemAttrs.enlargeState;
                }
                if (textItemAttrs.highContrastState != null)
                {
                    highContrastState = (bool)textItemAttrs.highContrastState;
                }
            }
            // Either accessibility state forces scrolling off before any width is measured.
            if (enlargeState || highContrastState)
            {
                subText2.EnableAutoScroll = false;
                return;
            }

            TNLog.I("subText2.Text = " + subText2.Text + ", isFocused = " + isFocused);

            // NaturalSize2D is the width the whole text needs, for example 420, and SizeWidth is
            // the space given to it, for example 300; scrolling starts only when the first is
            // larger.
            float naturalWidth = subText2.NaturalSize2D.Width;
            float settingWidth = subText2.SizeWidth;
            TNLog.I("naturalWidth = " + naturalWidth + ", settingWidth = " + settingWidth);

            // An unfocused item never scrolls, even if its text overflows.
            if (isFocused)
            {
                if (naturalWidth > settingWidth)
                {
                    subText2.EnableAutoScroll = true;
                }
                else
                {
                    subText2.EnableAutoScroll = false;
                }
            }
            else
            {
                subText2.EnableAutoScroll = false;
            }
        }

        /// <summary>
        /// Sets the subText2 text, giving the directly assigned subText2Content priority over the
        /// text in SubText2Attrs; when both are null the current text stays.
        /// </summary>
        private void ApplySubText2Content()
        {
            if (subText2 == null)
            {
                return;
            }

            TNLog.I("Apply SubText2 content");

            if (subText2Content != null)
            {
                TNLog.I("subText2Content = " + subText2Content);
                subText2.Text = subText2Content;
            }
            else if (textItemAttrs.SubText2Attrs != null)
            {
                if (textItemAttrs.SubText2Attrs.Text != null)
                {
                    string findText = textItemAttrs.SubText2Attrs.Text;
                    TNLog.I("SubText2Attrs.Text = " + findText);
                    subText2.Text = findText;
                }
            }

            return;
        }

        /// <summary>
        /// Set icon text in TextItem.
        /// </summary>
        private void ApplyIconText()
        {
            // Without IconTextAttrs the icon text is neither created nor changed.
            if (textItemAttrs.IconTextAttrs == null)
            {
                return;
            }

            // The view is initialized first because each of the following steps returns early when
            // iconText is null; size, position, content and common attributes then run in that
            // order.
            InitializeIconText();

            TNLog.I("Apply IconText");

            /* Size of icon text */
            ApplyIconTextSize();

            /* Position of icon text */
            ApplyIconTextPosition();

            /* Content of icon text */
            ApplyIconTextContent();

            /* Other common attributes : align, font style */
            ApplyIconTextCommonAttrs();
        }

        /// <summary>
        /// Computes the icon text size; the height always comes from IconTextAttrs.Size (0 if
        /// unset), while the width depends on the style state.
        /// </summary>
        private void ApplyIconTextSize()
        {
            if (iconText == null || textItemAttrs.IconTextAttrs == null)
            {
                return;
            }

            TNLog.I("Apply IconText Size");

            float iconTextWidth = 0;
            float iconTextHeight = 0;
            if (textItemAttrs.IconTextAttrs.Size != null)
            {
                iconTextWidth = textItemAttrs.IconTextAttrs.Size.Width;
                iconTextHeight = textItemAttrs.IconTextAttrs.Size.Height;
            }

            TypeState state = StyleTypeState();

            // Outside WhiteSingleline04, the width is the main icon width minus one gap on each
            // side, for example 100 - 2 * 10 = 80, so the text fits inside the main icon; the
            // configured width is ignored in that case.
            if (state != TypeState.WhiteSingleline04)
            {
                float mainIconWidth = 0;
                // The runtime mainIconSize field wins over the attribute size; with neither set
                // the width is 0, and a gap then makes the result negative.
                if (mainIconSize != null)
                {
                    mainIconWidth = mainIconSize.Width;
                }
                else if (textItemAttrs.MainIconAttrs != null)
                {
                    if (textItemAttrs.MainIconAttrs.Size != null)
                    {
                        mainIconWidth = textItemAttrs.MainIconAttrs.Size.Width;
                    }
                }

                float iconTextGap = 0;
                if (textItemAttrs.iconTextGap != null)
                {
                    iconTextGap = (float)textItemAttrs.iconTextGap;
                }

                iconTextWidth = mainIconWidth - (iconTextGap * 2);
            }

            TNLog.I("result Size, iconTextWidth = " + iconTextWidth + ", iconTextHeight = " + iconTextHeight);

            // The float values are truncated to int, so 79.6 becomes 79.
            iconText.Size2D = new Size2D((int)(iconTextWidth), (int)(iconTextHeight));
        }

        /// <summary>
        /// Places the icon text; Y always comes from IconTextAttrs.Position (0 if unset), while X
        /// depends on the style state.
        /// </summary>
        private void ApplyIconTextPosition()
        {
            if (iconText == null || textItemAttrs.IconTextAttrs == null)
            {
                return;
            }

            TNLog.I("Apply IconText Size");

            float iconTextX = 0;
            float iconTextY = 0;
            if (textItemAttrs.IconTextAttrs.Position != null)
            {
                iconTextX = textItemAttrs.IconTextAttrs.Position.X;
                iconTextY = textItemAttrs.IconTextAttrs.Position.Y;
            }

            TypeState state = StyleTypeState();

            // Outside WhiteSingleline04, X is rebuilt from the item's edge gap, the icon text gap
            // and any space used by the check box, for example 20 + 10 + UsedSpaceByCheckBox();
            // the configured X is ignored.
            if (state != TypeState.WhiteSingleline04)
            {
                float parentGap = 0;
                if (textItemAttrs.parentGap != null)
                {
                    parentGap = (float)textItemAttrs.parentGap;
                }

                float iconTextGap = 0;
                if (textItemAttrs.iconTextGap != null)
                {
                    iconTextGap = (float)textItemAttrs.iconTextGap;
                }

                iconTextX = parentGap + iconTextGap + UsedSpaceByCheckBox();
            }

            TNLog.I("result Position, iconTextX = " + iconTextX + ", iconTextY = " + iconTextY);

            iconText.Position = new Position(iconTextX, iconTextY, 0);

            // The position is first computed in left-to-right terms, and RelayoutIconText then
            // adjusts it for right-to-left layouts, so this call has to come after the Position
            // assignment.
            if (uiDirection == UIDirection.RTL)
            {
                RelayoutIconText();
            }
        }

        /// <summary>
        /// Applies alignment and font styling to the icon text; unlike the text views, no
        /// background colour is copied here.
        /// </summary>
        private void ApplyIconTextCommonAttrs()
        {
            if (iconText == null || textItemAttrs.IconTextAttrs == null)
            {
                return;
            }

            TNLog.I("Apply IconText FontStyle");

            if (textItemAttrs.IconTextAttrs.HorizontalAlignment != null)
            {
                HorizontalAlignment hAlign = (HorizontalAlignment)textItemAttrs.IconTextAttrs.HorizontalAlignment;
                TNLog.I("hAlign = " + hAlign);
                iconText.HorizontalAlignment = hAlign;
            }

            if (textItemAttrs.IconTextAttrs.VerticalAlignment != null)
            {
                TNLog.I("VerticalAlign = " + textItemAttrs.IconTextAttrs.VerticalAlignment);
                iconText.VerticalAlignment = (textItemAttrs.IconTextAttrs.VerticalAlignment ?? subText1.VerticalAlignment);
            }

            // A style object, when present, is used instead of the plain attribute block, as for
            // the other texts.
            if (textItemAttrs.iconTextStyle != null)
            {
                ApplyIconTextWithStyle();
            }
            else
            {
                ApplyAttributes(iconText, textItemAttrs.IconTextAttrs);
            }
        }

        /// <summary>
        /// Sets the icon text, preferring iconTextContent over IconTextAttrs.Text; when both are
        /// null the text is left unchanged.
        /// </summary>
        private void ApplyIconTextContent()
        {
            if (iconText == null)
            {
                return;
            }

            TNLog.I("Apply IconText content");

            if (iconTextContent != null)
            {
                TNLog.I("iconTextContent = " + iconTextContent);
                iconText.Text = iconTextContent;
            }
            else if (textItemAttrs.IconTextAttrs != null)
            {
                if (textItemAttrs.IconTextAttrs.Text != null)
                {
                    string findText = textItemAttrs.IconTextAttrs.Text;
                    TNLog.I("IconTextAttrs.Text = " + findText);
                    iconText.Text = findText;
                }
            }

            return;
        }

        /// <summary>
        /// Returns the horizontal space the main icon takes before the text, its width plus a
        /// sibling gap, or 0 when the given state does not reserve space for it or MainIconAttrs is
        /// null.
        /// </summary>
        private float MainIconWidthUsed(TypeState state)
        {
            TNLog.I("isMainIconEnabled = " + isMainIconEnabled + ", state = " + state);

            float usedWidth = 0;

            if (textItemAttrs.MainIconAttrs == null)
            {
                return usedWidth;
            }

            // In WhiteSingleline01, 01_Expand, 03, 05 and 06, and in WhiteMultiline01 or its
            // Expand form with a small icon, space is reserved only while the main icon is
            // enabled; WhiteSingleline02, 02_Expand, 04, WhiteMultiline01 with a large icon,
            // WhiteMultiline02 and WhiteMultiline03 reserve it regardless of isMainIconEnabled.
            if ((isMainIconEnabled && state == TypeState.WhiteSingleline01)
            || (isMainIconEnabled && state == TypeState.WhiteSingleline01_Expand)
            || (isMainIconEnabled && state == TypeState.WhiteSingleline03)
            || (isMainIconEnabled && state == TypeState.WhiteSingleline05)
            || (isMainIconEnabled && state == TypeState.WhiteSingleline06)
            || ((isMainIconEnabled && (state == TypeState.WhiteMultiline01 || state == TypeState.WhiteMultiline01_Expand) && mainIconType == MainIconTypes.Small))
            || state == TypeState.WhiteSingleline02
            || state == TypeState.WhiteSingleline02_Expand
            || state == TypeState.WhiteSingleline04
            || ((state == TypeState.WhiteMultiline01 || state == TypeState.WhiteMultiline01_Expand) && mainIconType == MainIconTypes.Large)
            || state == TypeState.WhiteMultiline02
            || state == TypeState.WhiteMultiline03)
            {
                float siblingGap = 0;
                // The large-icon multiline cases and WhiteMultiline02 and 03 use siblingGap2;
                // every other matching state uses siblingGap, and an unset gap counts as 0.
                if (((state == TypeState.WhiteMultiline01 || state == TypeState.WhiteMultiline01_Expand) && mainIconType == MainIconTypes.Large)
                || state == TypeState.WhiteMultiline02
                || state == TypeState.WhiteMultiline03)
                {
                    if (textItemAttrs.siblingGap2 != null)
                    {
                        siblingGap = (float)textItemAttrs.siblingGap2;
                    }
                }
                else
                {
                    if (textItemAttrs.siblingGap != null)
                    {
                        siblingGap = (float)textItemAttrs.siblingGap;
                    }
                }
                TNLog.I("siblingGap = " + siblingGap);

                // As in the icon text sizing, the runtime mainIconSize takes priority over the
                // attribute size.
                float mainIconWidth = 0;
                if (mainIconSize != null)
                {
                    mainIconWidth = mainIconSize.Width;
                    TNLog.I("mainIconWidth = " + mainIconWidth);
                }
                else
                {
                    if (textItemAttrs.MainIconAttrs.Size != null)
                    {
                        mainIconWidth = textItemAttrs.MainIconAttrs.Size.Width;
                        TNLog.I("mainIconWidth = " + mainIconWidth);
                    }
                }

                // For example, an icon 100 wide with a sibling gap of 24 gives 124.
                usedWidth = mainIconWidth + siblingGap;
                TNLog.I("usedWidth = " + usedWidth);
            }
            return usedWidth;
        }

        /// <summary>
        /// Applies alignment, background colour and font styling from MainTextAttrs to the main
        /// text; properties whose attributes are null keep their current values.
        /// </summary>
        private void ApplyMainTextCommonAttrs()
        {
            if (textItemAttrs.MainTextAttrs == null || mainText == null)
            {
                return;
            }

            TNLog.I("Apply MainText FontStyle");

            if (textItemAttrs.MainTextAttrs.HorizontalAlignment != null)
            {
                HorizontalAlignment hAlign = (HorizontalAlignment)textItemAttrs.MainTextAttrs.HorizontalAlignment;
                TNLog.I("hAlign = " + hAlign);
                mainText.HorizontalAlignment = hAlign;
            }

            if (textItemAttrs.MainTextAttrs.VerticalAlignment != null)
            {
                TNLog.I("VerticalAlign = " + textItemAttrs.MainTextAttrs.VerticalAlignment);
                mainText.VerticalAlignment = textItemAttrs.MainTextAttrs.VerticalAlignment ?? mainText.VerticalAlignment;
            }

            if (textItemAttrs.MainTextAttrs.BackgroundColor != null)
            {
                float r = textItemAttrs.MainTextAttrs.BackgroundColor.R;
                float g = textItemAttrs.MainTextAttrs.BackgroundColor.G;
                float b = textItemAttrs.MainTextAttrs.BackgroundColor.B;
                float a = textItemAttrs.MainTextAttrs.BackgroundColor.A;
                TNLog.I("BackgroundColor, r = " + r + ", g = " + g + ", b = " + b + ", a = " + a);
                mainText.BackgroundColor = new Color(r, g, b, a);
            }

            if (textItemAttrs.mainTextStyle != null)
            {
                ApplyMainTextWithStyle();
            }
            else
            {
                ApplyAttributes(mainText, textItemAttrs.MainTextAttrs);
            }
        }

        /// <summary>
        /// Works like UpdateSubText2Scroll, except that it has no sliding flag to check, so only
        /// the accessibility states, focus and overflow decide whether the main text scrolls.
        /// </summary>
        private void UpdateMainTextScroll()
        {
            if (mainText == null)
            {
                return;
            }

            bool enlargeState = false;
            bool highContrastState = false;
            if (textItemAttrs != null)
            {
                if (textItemAttrs.enlargeState != null)
                {
                    enlargeState = (bool)textItemAttrs.enlargeState;
                }
                if (textItemAttrs.highContrastState != null)
                {
                    highContrastState = (bool)textItemAttrs.highContrastState;
                }
            }
            if (enlargeState || highContrastState)
            {
                mainText.EnableAutoScroll = false;
                return;
            }

            TNLog.I("mainText.Text = " + mainText.Text + ", isFocused = " + isFocused);

            float naturalWidth = mainText.NaturalSize2D.Width;
            float settingWidth = mainText.SizeWidth;
            TNLog.I("naturalWidth = " + naturalWidth + ", settingWidth = " + settingWidth);

            if (isFocused)
            {
                if (naturalWidth > settingWidth)
                {
                    mainText.EnableAutoScroll = true;
                }
                else
                {
                    mainText.EnableAutoScroll = false;
                }
            }
            else
            {
                mainText.EnableAutoScroll = false;
            }
        }

        /// <summary>
        /// Sets the main text, preferring mainTextContent over MainTextAttrs.Text; when both are
        /// null the text stays as it is.
        /// </summary>
        private void ApplyMainTextContent()
        {
            if (mainText == null)
            {
                return;
            }

            if (mainTextContent != null)
            {
                TNLog.I("mainTextContent = " + mainTextContent);
                mainText.Text = mainTextContent;
                return;
            }
            else if (textItemAttrs.MainTextAttrs != null)
            {
                if (textItemAttrs.MainTextAttrs.Text != null)
                {
                    string findText = textItemAttrs.MainTextAttrs.Text;
                    TNLog.I("textItemAttrs.MainTextAttrs.Text = " + findText);
                    mainText.Text = findText;
                }
            }
        }

        /// <summary>
        /// Without CheckIconAttrs the check icon is neither created nor changed; otherwise it is
        /// initialized, then given its image, size, position and opacity.
        /// </summary>
        private void ApplyCheckIcon()
        {
            if (textItemAttrs.CheckIconAttrs == null)
            {
                return;
            }

            InitializeCheckIcon();

            TNLog.I("Apply CheckIcon");

            /* Resource URL of icon */
            if (textItemAttrs.CheckIconAttrs.ResourceURL != null)
            {
                string url = textItemAttrs.CheckIconAttrs.ResourceURL;
                TNLog.I("URL = " + url);
                checkIcon.SetImage(url);
            }

            /* Size of icon */
            if (textItemAttrs.CheckIconAttrs.Size != null)
            {
                float width = textItemAttrs.CheckIconAttrs.Size.Width;
                float height = textItemAttrs.CheckIconAttrs.Size.Height;
                TNLog.I("width = " + width + ", height = " + height);
                // Width and height are truncated to whole pixels.
                checkIcon.Size2D = new Size2D((int)width, (int)height);
            }

            /* Position of icon */
            ApplyCheckIconPosition();

            /* Opacity of icon */
            UpdateCheckIconOpacity();
        }

        /// <summary>
        /// Shows the check icon only for a selected item, by opacity rather than by visibility.
        /// </summary>
        private void UpdateCheckIconOpacity()
        {
            if (checkIcon == null)
            {
                return;
            }

            TypeState state = StyleTypeState();

            // In an optional-selection item with one of the three Expand states, the icon stays
            // hidden even when the item is selected.
            if (selectedType == SelectedTypes.Optional && (state == TypeState.WhiteSingleline01_Expand || state == TypeState.WhiteSingleline02_Expand || state == TypeState.WhiteMultiline01_Expand))
            {
                checkIcon.Opacity = 0.0f;
            }
            else
            {
                TNLog.I("isSelected = " + isSelected);

                if (isSelected)
                {
                    checkIcon.Opacity = 1.0f;
                }
                else
                {
                    checkIcon.Opacity = 0.0f;
                }
            }
        }

        /// <summary>
        /// Applies size, position and image to each information icon; it needs the attribute block,
        /// the URL array, the icon view array and the per-icon attribute array all non-null.
        /// </summary>
        private void ApplyInformationIcon()
        {
            if (textItemAttrs.InformationIconAttrs == null || informationIconURLArray == null)
            {
                return;
            }

            if (informationIconArray == null)
            {
                return;
            }

            if (textItemAttrs.InformationIconAttrs.IconAttributesArray == null)
            {
                return;
            }

            // The loop is bounded by the view array, and the same index i is read from
            // IconAttributesArray and informationIconURLArray, so both are expected to be at least
            // as long.
            int iconArrayLength = informationIconArray.Length;
            TNLog.I("Apply InformationIcon, iconArrayLength = " + iconArrayLength);

            for (int i = 0; i < iconArrayLength; ++i)
            {
                // An icon is skipped when either its view or its attribute entry is null.
                if (informationIconArray[i] != null)
                {
                    if (textItemAttrs.InformationIconAttrs.IconAttributesArray[i] != null)
                    {
                        /* Size of icon */
                        if (textItemAttrs.InformationIconAttrs.IconAttributesArray[i].Size != null)
                        {
                            float width = textItemAttrs.InformationIconAttrs.IconAttributesArray[i].Size.Width;
                            float height = textItemAttrs.InformationIconAttrs.IconAttributesArray[i].Size.Height;
                            TNLog.I("width = " + width + ", height = " + height);
                            informationIconArray[i].Size2D = new Size2D((int)width, (int)height);
                        }

                        /* Position of icon */
                        if (textItemAttrs.InformationIconAttrs.IconAttributesArray[i].Position != null)
                        {
                            float x = textItemAttrs.InformationIconAttrs.IconAttributesArray[i].Position.X;
                            float y = textItemAttrs.InformationIconAttrs.IconAttributesArray[i].Position.Y;
                            TNLog.I("x = " + x + ", y = " + y);
                            informationIconArray[i].Position = new Position(x, y, 0);
                        }

                        /* Resource URL of icon */
                        if (textItemAttrs.InformationIconAttrs.IconAttributesArray[i].ResourceURL == null)
                        {
                            // The URL from informationIconURLArray is used only when the attribute
                            // entry has no ResourceURL, so a ResourceURL in the attributes
                            // overrides it; a null URL leaves the current image.
                            string url = informationIconURLArray[i];
                            TNLog.I("informationIconURLArray, i = " + i + ", url = " + url);
                            if (url != null)
                            {
                                informationIconArray[i].SetImage(url);
                            }
                        }
                        else
                        {
                            string url = textItemAttrs.InformationIconAttrs.IconAttributesArray[i].ResourceURL;
                            TNLog.I("IconAttributesArray, i = " + i + ", ResourceURL = " + url);
                            informationIconArray[i].SetImage(url);
                        }
                    }
                }
            }

            // The icons are positioned in left-to-right terms first and then adjusted for
            // right-to-left layouts.
            if (uiDirection == UIDirection.RTL)
            {
                RelayoutInformationIcon();
            }
        }

        /// <summary>
        /// Apply component.
        /// </summary>
        private void ApplyComponents()
        {
            #region Applying covers common attributes

            TNLog.I("Apply Components");

            // Common attributes are applied before each component's own attributes, so any
            // property set in both places ends up with the component's own value.
            ApplyComponentCommonAttrs();

            #endregion Applying covers common attributes

            #region Applying covers type1 ~ 5.

            ApplyComponentsSelfAttrs();

            #endregion Applying covers type1 ~ 5.

            #region Applying covers type6

            TypeState state = StyleTypeState();

            // Only WhiteSingleline06 recalculates the main text size here, and the scroll update
            // follows because it compares against the new SizeWidth.
            if (state == TypeState.WhiteSingleline06)
            {
                ApplyMainTextSize();
                UpdateMainTextScroll();
            }

            // The progress bar is updated after all component attributes in every state.
            UpdateProgressBarByState();

            #endregion Applying covers type6
        }
    }
}
