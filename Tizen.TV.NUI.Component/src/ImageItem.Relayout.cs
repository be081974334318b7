/*
 * Refreshes an ImageItem's child views from its current state. It shows or hides the loading
 * indicator or progress circle, and copies nullable progress values into the progress circle and
 * bar. It restyles the main and two sub text labels from FontStyle lookups chosen by the focus,
 * selection and enabled flags, and decides whether the main text auto-scrolls. It also re-anchors
 * the sub image, texts and sub icon for the layout direction. The methods share the instance flags
 * isFocused, isSelected, isEnabled, enableScroll and uiDirection plus imageItemAttrs.
 * ApplyMainTextAttrsByStyle must set enableScroll before it calls UpdateMainTextScroll, which
 * reads that field.
 */
#define TV_NUI_INFO
using System;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.NUI
{
    /// <summary>
    /// This provides the view containing seven components which are "Main Image", "Main Text", "Sub Image", "Sub Text1", "Sub Text2", "Main Icon" and "Sub Icon".
    /// </summary>
    public partial class ImageItem : Control
    {
        /// <summary>
        /// When loading is enabled, the root view is shown and exactly one indicator is made
        /// visible according to loadingType; a loadingType other than Loading or ProgressCircle
        /// shows the root but leaves both indicators as they were. When disabled, everything is
        /// hidden. Each child is null-checked on its own, so this can run before any of them has
        /// been created.
        /// </summary>
        private void UpdateLoadingState()
        {
            TNLog.I("update LoadingView, isLoadingEnabled = " + isLoadingEnabled.ToString() + ", loadingType = " + loadingType);

            if (isLoadingEnabled == true)
            {
                if (loadingRootView != null)
                {
                    loadingRootView.Show();
                }

                // The circle is hidden here so that the animated loading view and the progress
                // circle are never shown together.
                if (loadingType == LoadingTypes.Loading)
                {
                    if (loading != null)
                    {
                        loading.Show();
                        loading.Play();
                    }
                    if (progressCircle != null)
                    {
                        progressCircle.Hide();
                    }
                }
                else if (loadingType == LoadingTypes.ProgressCircle)
                {
                    if (progressCircle != null)
                    {
                        progressCircle.Show();
                    }

                    // Stop is called as well as Hide so the loading animation is halted, not only
                    // made invisible, while the progress circle is in use.
                    if (loading != null)
                    {
                        loading.Stop();
                        loading.Hide();
                    }
                }
            }
            else
            {
                // Disabled state: the root and both indicators are hidden regardless of
                // loadingType, and the loading animation is stopped.
                if (loadingRootView != null)
                {
                    loadingRootView.Hide();
                }

                if (loading != null)
                {
                    loading.Stop();
                    loading.Hide();
                }
                if (progressCircle != null)
                {
                    progressCircle.Hide();
                }
            }
        }

        /// <summary>
        /// Each progress updater returns without change while its nullable value is unset or its
        /// target view is null, so it must be called again once both exist for the value to take
        /// effect.
        /// </summary>
        private void UpdateProgressCircleMaxValue()
        {
            if (progressCircleMaxValue == null || progressCircle == null)
            {
                return;
            }

            TNLog.I("update ProgressCircle max value = " + progressCircleMaxValue.Value);
            progressCircle.MaxValue = progressCircleMaxValue.Value;
        }

        /// <summary>
        /// Same guard as the max-value updater; the current value is copied as given, with no
        /// clamping against the max value here.
        /// </summary>
        private void UpdateProgressCircleCurrentValue()
        {
            if (progressCircleCurrentValue == null || progressCircle == null)
            {
                return;
            }

            TNLog.I("update ProgressCircle current value = " + progressCircleCurrentValue.Value);
            progressCircle.CurrentValue = progressCircleCurrentValue.Value;
        }

        /// <summary>
        /// Writes the bar's max value only when both the stored value and the bar exist.
        /// </summary>
        private void UpdateProgressBarMaxValue()
        {
            if (progressBarMaxValue == null || progressBar == null)
            {
                return;
            }

            TNLog.I("update ProgressBar max value = " + progressBarMaxValue.Value);
            progressBar.MaxValue = progressBarMaxValue.Value;
        }

        /// <summary>
        /// Writes the bar's min value only when both the stored value and the bar exist; the min
        /// and max are set by separate calls, in no fixed order.
        /// </summary>
        private void UpdateProgressBarMinValue()
        {
            if (progressBarMinValue == null || progressBar == null)
            {
                return;
            }

            TNLog.I("update ProgressBar min value = " + progressBarMinValue.Value);
            progressBar.MinValue = progressBarMinValue.Value;
        }

        /// <summary>
        /// Writes the bar's current value only when both the stored value and the bar exist.
        /// </summary>
        private void UpdateProgressBarCurrentValue()
        {
            if (progressBarCurrentValue == null || progressBar == null)
            {
                return;
            }

            TNLog.I("update ProgressBar current value = " + progressBarCurrentValue.Value);
            progressBar.CurrentValue = progressBarCurrentValue.Value;
        }

        /// <summary>
        /// Re-applies the state-dependent style to all three labels; each apply method checks its
        /// own preconditions, so a missing label or style skips only that label.
        /// </summary>
        private void UpdateTextStyleByState()
        {
            ApplyMainTextAttrsByStyle();
            ApplySubText1AttrsByStyle();
            ApplySubText2AttrsByStyle();
        }

        /// <summary>
        /// Chooses a FontStyle state and copies the resulting attributes onto mainText. Focus takes
        /// precedence over selection, and isEnabled matters only when focused. For example,
        /// focused, disabled and selected gives "DisableFocused", while unfocused, disabled and
        /// selected gives "Selected". Returns early if the main text attributes, the label or the
        /// style name is null.
        /// </summary>
        private void ApplyMainTextAttrsByStyle()
        {
            if (imageItemAttrs.MainTextAttrs == null || mainText == null || imageItemAttrs.mainTextStyle == null)
            {
                return;
            }

            // A null enlargeState is treated as not enlarged.
            bool isEnlarge = false;
            if (imageItemAttrs.enlargeState != null)
            {
                isEnlarge = imageItemAttrs.enlargeState.Value;
            }

            string fontStyle = imageItemAttrs.mainTextStyle;
            TNLog.I("update mainText style = " + fontStyle + ", isFocused = " + isFocused.ToString() +
                ", isSelected = " + isSelected.ToString() + ", isEnabled = " + isEnabled.ToString() +
                ", enlargeState = " + isEnlarge.ToString());

            // This default instance is always replaced by one of the four GetAttribute calls
            // below.
            Tizen.TV.NUI.TextAttributes attr = new Tizen.TV.NUI.TextAttributes();
            if (isFocused == true)
            {
                if (isEnabled == true)
                {
                    attr = FontStyle.GetAttribute(fontStyle, "Focused", isEnlarge, EnlargeType.TextOnly, false);
                }
                else
                {
                    attr = FontStyle.GetAttribute(fontStyle, "DisableFocused", isEnlarge, EnlargeType.TextOnly, false);
                }

            }
            else if (isSelected == true)
            {
                attr = FontStyle.GetAttribute(fontStyle, "Selected", isEnlarge, EnlargeType.TextOnly, false);
            }
            else
            {
                attr = FontStyle.GetAttribute(fontStyle, "Normal", isEnlarge, EnlargeType.TextOnly, false);
            }

            // font family
            if (attr.FontFamily != null)
            {
                TNLog.I("FontFamily = " + attr.FontFamily);
                // Each attribute is applied only when the style supplies it, so an omitted
                // attribute leaves the label's previous value in place.
                mainText.FontFamily = attr.FontFamily;
            }

            // font size
            if (attr.PointSize != null)
            {
                TNLog.I("PointSize = " + attr.PointSize);
                mainText.PointSize = attr.PointSize.Value;
            }

            // font color
            TypeState type = StyleTypeState();
            // For the three white type states, focus forces opaque white text and the style's
            // TextColor is ignored; in every other case the style's color is used when present.
            if ((isFocused == true) && (type == TypeState.WhiteSingleline02 || type == TypeState.WhiteMultiline04 || type == TypeState.WhiteMultiline05))
            {
                mainText.TextColor = new Color(1.0f, 1.0f, 1.0f, 1.0f); // White
            }
            else
            {
                if (attr.TextColor != null)
                {
                    float r = attr.TextColor.R;
                    float g = attr.TextColor.G;
                    float b = attr.TextColor.B;
                    float a = attr.TextColor.A;
                    TNLog.I("TextColor, r = " + r + ", g = " + g + ", b = " + b + ", a = " + a);

                    // The color is rebuilt from its four components rather than assigned directly.
                    mainText.TextColor = new Color(r, g, b, a);
                }
            }

            // stroke color
            int thickness = 0;
            // Thickness defaults to 0 when the style has none, but it is used only if an outline
            // color is also given.
            if (attr.OutstrokeThickness != null)
            {
                thickness = attr.OutstrokeThickness.Value;
            }

            if (attr.OutstrokeColor != null)
            {
                float r = attr.OutstrokeColor.R;
                float g = attr.OutstrokeColor.G;
                float b = attr.OutstrokeColor.B;
                float a = attr.OutstrokeColor.A;

                TNLog.I("OutstrokeColor, r = " + r + ", g = " + g + ", b = " + b + ", a = " + a +
                    ", thickness = " + thickness);

                // The outline is sent as a property map with "color" and "width" keys; without a
                // color, no outline is built at all.
                PropertyMap outline = new PropertyMap();
                outline.Add("color", new PropertyValue(new Color(r, g, b, a)));
                outline.Add("width", new PropertyValue(thickness));
                mainText.Outline = outline;
            }
            else
            {
                // With no outline color, any outline left by an earlier state is cleared and
                // written back; nothing is written when the map is already empty.
                PropertyMap outline = mainText.Outline;
                if (outline.Empty() == false)
                {
                    // disable Outline
                    outline.Clear();
                    mainText.Outline = outline;
                }
            }

            // AutoScroll
            if (attr.AutoScrollSpeed != null)
            {
                // The auto-scroll settings are each optional and are copied only when present;
                // missing ones keep their earlier values on the label.
                Int32 speed = attr.AutoScrollSpeed.Value;
                TNLog.I("speed = " + speed);
                mainText.AutoScrollSpeed = speed;
            }

            if (attr.AutoScrollLoopDelay != null)
            {
                float delay = attr.AutoScrollLoopDelay.Value;
                TNLog.I("delay = " + delay);
                mainText.AutoScrollLoopDelay = delay;
            }

            if (attr.AutoScrollStopMode != null)
            {
                AutoScrollStopMode mode = attr.AutoScrollStopMode.Value;
                TNLog.I("mode = " + mode);
                mainText.AutoScrollStopMode = mode;
            }

            if (attr.AutoScrollGap != null)
            {
                float gap = attr.AutoScrollGap.Value;
                TNLog.I("gap = " + gap);
                mainText.AutoScrollGap = gap;
            }

            if (attr.AutoScrollLoopCount != null)
            {
                int count = attr.AutoScrollLoopCount.Value;
                TNLog.I("count = " + count);
                mainText.AutoScrollLoopCount = count;
            }

            if (attr.EnableAutoScroll != null)
            {
                // enableScroll is stored rather than applied directly. If the style gives no
                // EnableAutoScroll, the field keeps whatever an earlier state set.
                enableScroll = attr.EnableAutoScroll.Value;
                TNLog.I("enableScroll = " + enableScroll.ToString());
            }

            // Must run after enableScroll is updated above, because UpdateMainTextScroll decides
            // from that field.
            UpdateMainTextScroll();
        }

        /// <summary>
        /// Styles subText1 the same way as the main text, but with no white-on-focus override and
        /// no auto-scroll settings.
        /// </summary>
        void ApplySubText1AttrsByStyle()
        {
            if (imageItemAttrs.SubText1Attrs == null || subText1 == null || imageItemAttrs.subText1Style == null)
            {
                return;
            }

            bool isEnlarge = false;
            if (imageItemAttrs.enlargeState != null)
            {
                isEnlarge = imageItemAttrs.enlargeState.Value;
            }

            string fontStyle = imageItemAttrs.subText1Style;
            TNLog.I("update subText1 style = " + fontStyle + ", isFocused = " + isFocused.ToString() +
                ", isSelected = " + isSelected.ToString() + ", isEnabled = " + isEnabled.ToString() +
                ", enlargeState = " + isEnlarge.ToString());

            // This default instance is always replaced by one of the four state lookups that
            // follow.
            Tizen.TV.NUI.TextAttributes attr = new Tizen.TV.NUI.TextAttributes();
            if (isFocused == true)
            {
                if (isEnabled == true)
                {
                    attr = FontStyle.GetAttribute(fontStyle, "Focused", isEnlarge, EnlargeType.TextOnly, false);
                }
                else
                {
                    attr = FontStyle.GetAttribute(fontStyle, "DisableFocused", isEnlarge, EnlargeType.TextOnly, false);
                }

            }
            else if (isSelected == true)
            {
                attr = FontStyle.GetAttribute(fontStyle, "Selected", isEnlarge, EnlargeType.TextOnly, false);
            }
            else
            {
                attr = FontStyle.GetAttribute(fontStyle, "Normal", isEnlarge, EnlargeType.TextOnly, false);
            }

            // font family
            if (attr.FontFamily != null)
            {
                TNLog.I("FontFamily = " + attr.FontFamily);
                subText1.FontFamily = attr.FontFamily;
            }

            // font size
            if (attr.PointSize != null)
            {
                TNLog.I("PointSize = " + attr.PointSize);
                subText1.PointSize = attr.PointSize.Value;
            }

            // font color
            if (attr.TextColor != null)
            {
                float r = attr.TextColor.R;
                float g = attr.TextColor.G;
                float b = attr.TextColor.B;
                float a = attr.TextColor.A;
                TNLog.I("TextColor, r = " + r + ", g = " + g + ", b = " + b + ", a = " + a);

                subText1.TextColor = new Color(r, g, b, a);
            }

            // stroke color
            int thickness = 0;
            if (attr.OutstrokeThickness != null)
            {
                thickness = attr.OutstrokeThickness.Value;
            }

            // With an outline color, the outline is replaced; otherwise a non-empty outline from
            // an earlier state is cleared.
            if (attr.OutstrokeColor != null)
            {
                float r = attr.OutstrokeColor.R;
                float g = attr.OutstrokeColor.G;
                float b = attr.OutstrokeColor.B;
                float a = attr.OutstrokeColor.A;

                TNLog.I("OutstrokeColor, r = " + r + ", g = " + g + ", b = " + b + ", a = " + a +
                    ", thickness = " + thickness);

                PropertyMap outline = new PropertyMap();
                outline.Add("color", new PropertyValue(new Color(r, g, b, a)));
                outline.Add("width", new PropertyValue(thickness));
                subText1.Outline = outline;
            }
            else
            {
                PropertyMap outline = subText1.Outline;
                if (outline.Empty() == false)
                {
                    // disable Outline
                    outline.Clear();
                    subText1.Outline = outline;
                }
            }
        }

        /// <summary>
        /// Styles subText2 the same way as subText1, from subText2Style and the same focus,
        /// selection and enabled precedence.
        /// </summary>
        private void ApplySubText2AttrsByStyle()
        {
            if (imageItemAttrs.SubText2Attrs == null || subText2 == null || imageItemAttrs.subText2Style == null)
            {
                return;
            }

            bool isEnlarge = false;
            if (imageItemAttrs.enlargeState != null)
            {
                isEnlarge = imageItemAttrs.enlargeState.Value;
            }

            string fontStyle = imageItemAttrs.subText2Style;
            TNLog.I("update subText2 style = " + fontStyle + ", isFocused = " + isFocused.ToString() +
                ", isSelected = " + isSelected.ToString() + ", isEnabled = " + isEnabled.ToString() +
                ", enlargeState = " + isEnlarge.ToString());

            // This default instance is always replaced by one of the four state lookups that
            // follow.
            Tizen.TV.NUI.TextAttributes attr = new Tizen.TV.NUI.TextAttributes();
            if (isFocused == true)
            {
                if (isEnabled == true)
                {
                    attr = FontStyle.GetAttribute(fontStyle, "Focused", isEnlarge, EnlargeType.TextOnly, false);
                }
                else
                {
                    attr = FontStyle.GetAttribute(fontStyle, "DisableFocused", isEnlarge, EnlargeType.TextOnly, false);
                }

            }
            else if (isSelected == true)
            {
                attr = FontStyle.GetAttribute(fontStyle, "Selected", isEnlarge, EnlargeType.TextOnly, false);
            }
            else
            {
                attr = FontStyle.GetAttribute(fontStyle, "Normal", isEnlarge, EnlargeType.TextOnly, false);
            }

            // font family
            if (attr.FontFamily != null)
            {
                TNLog.I("FontFamily = " + attr.FontFamily);
                subText2.FontFamily = attr.FontFamily;
            }

            // font size
            if (attr.PointSize != null)
            {
                TNLog.I("PointSize = " + attr.PointSize);
                subText2.PointSize = attr.PointSize.Value;
            }

            // font color
            if (attr.TextColor != null)
            {
                float r = attr.TextColor.R;
                float g = attr.TextColor.G;
                float b = attr.TextColor.B;
                float a = attr.TextColor.A;
                TNLog.I("TextColor, r = " + r + ", g = " + g + ", b = " + b + ", a = " + a);

                subText2.TextColor = new Color(r, g, b, a);
            }

            // stroke color
            int thickness = 0;
            if (attr.OutstrokeThickness != null)
            {
                thickness = attr.OutstrokeThickness.Value;
            }

            // With an outline color, the outline is replaced; otherwise a non-empty outline from
            // an earlier state is cleared.
            if (attr.OutstrokeColor != null)
            {
                float r = attr.OutstrokeColor.R;
                float g = attr.OutstrokeColor.G;
                float b = attr.OutstrokeColor.B;
                float a = attr.OutstrokeColor.A;

                TNLog.I("OutstrokeColor, r = " + r + ", g = " + g + ", b = " + b + ", a = " + a +
                    ", thickness = " + thickness);

                PropertyMap outline = new PropertyMap();
                outline.Add("color", new PropertyValue(new Color(r, g, b, a)));
                outline.Add("width", new PropertyValue(thickness));
                subText2.Outline = outline;
            }
            else
            {
                PropertyMap outline = subText2.Outline;
                if (outline.Empty() == false)
                {
                    // disable Outline
                    outline.Clear();
                    subText2.Outline = outline;
                }
            }
        }

        /// <summary>
        /// Decides main text auto-scroll in priority order: enlarged or high-contrast turns it off,
        /// enableScroll false turns it off, and otherwise it scrolls only when focused and the text
        /// is wider than the label. Unset nullable states count as false.
        /// </summary>
        private void UpdateMainTextScroll()
        {
            bool enlargeState = false;
            if (imageItemAttrs != null)
            {
                if (imageItemAttrs.enlargeState.HasValue)
                {
                    enlargeState = imageItemAttrs.enlargeState.Value;
                }
            }

            bool highContrastState = false;
            if (imageItemAttrs != null)
            {
                if (imageItemAttrs.highContrastState.HasValue)
                {
                    highContrastState = imageItemAttrs.highContrastState.Value;
                }
            }

            // The two state flags are read before this check, but nothing is changed when there is
            // no main text label.
            if (mainText == null)
            {
                return;
            }

            // Enlarged or high-contrast mode always stops scrolling, even when the style enables
            // it and the text overflows.
            if (enlargeState == true || highContrastState == true)
            {
                mainText.EnableAutoScroll = false;
                return;
            }

            // When the style turned scrolling off, any scroll left from an earlier state is
            // stopped here.
            if (enableScroll == false)
            {
                mainText.EnableAutoScroll = false;
                return;
            }

            TNLog.I("mainText.Text = " + mainText.Text + ", isFocused = " + isFocused.ToString());
            // Compares the width the text naturally needs with the width the label was given. For
            // example, 420 needed against 300 given scrolls when focused, while 280 needed against
            // 300 given does not.
            float naturalWidth = mainText.NaturalSize2D.Width;
            float settingWidth = mainText.SizeWidth;
            TNLog.I("naturalWidth = " + naturalWidth + ", settingWidth = " + settingWidth);

            if (isFocused == true)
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
                // Unfocused items never scroll, so scrolling stops when focus moves away.
                mainText.EnableAutoScroll = false;
            }
        }

        /// <summary>
        /// Anchors subImage to its parent's top-right corner for LTR or top-left for RTL, with the
        /// pivot on the same corner, and negates PositionX. For example, a PositionX of 40 becomes
        /// -40 measured from the chosen corner. Each call negates again, so two calls restore the
        /// original sign. Any other direction still sets PositionUsesPivotPoint but leaves the
        /// anchors unchanged.
        /// </summary>
        private void RelayoutSubImage()
        {
            if (subImage == null)
            {
                return;
            }

            // Initial image setting
            subImage.PositionUsesPivotPoint = true;

            if (uiDirection == UIDirection.LTR)
            {
                subImage.ParentOrigin = ParentOrigin.TopRight;
                subImage.PivotPoint = PivotPoint.TopRight;
                subImage.PositionX = -subImage.PositionX;
            }
            else if (uiDirection == UIDirection.RTL)
            {
                subImage.ParentOrigin = ParentOrigin.TopLeft;
                subImage.PivotPoint = PivotPoint.TopLeft;
                subImage.PositionX = -subImage.PositionX;
            }
        }

        /// <summary>
        /// Re-anchors mainText by the same rules as RelayoutSubImage: the corner follows
        /// uiDirection and PositionX is negated once per call.
        /// </summary>
        private void RelayoutMainText()
        {
            if (mainText == null)
            {
                return;
            }

            mainText.PositionUsesPivotPoint = true;

            if (uiDirection == UIDirection.LTR)
            {
                mainText.ParentOrigin = ParentOrigin.TopRight;
                mainText.PivotPoint = PivotPoint.TopRight;
                mainText.PositionX = -mainText.PositionX;
            }
            else if (uiDirection == UIDirection.RTL)
            {
                mainText.ParentOrigin = ParentOrigin.TopLeft;
                mainText.PivotPoint = PivotPoint.TopLeft;
                mainText.PositionX = -mainText.PositionX;
            }
        }

        /// <summary>
        /// Re-anchors subText1 by the same corner and PositionX negation rules as the sub image.
        /// </summary>
        private void RelayoutSubText1()
        {
            if (subText1 == null)
            {
                return;
            }

            subText1.PositionUsesPivotPoint = true;

            if (uiDirection == UIDirection.LTR)
            {
                subText1.ParentOrigin = ParentOrigin.TopRight;
                subText1.PivotPoint = PivotPoint.TopRight;
                subText1.PositionX = -subText1.PositionX;
            }
            else if (uiDirection == UIDirection.RTL)
            {
                subText1.ParentOrigin = ParentOrigin.TopLeft;
                subText1.PivotPoint = PivotPoint.TopLeft;
                subText1.PositionX = -subText1.PositionX;
            }
        }

        /// <summary>
        /// Re-anchors subText2 by the same corner and PositionX negation rules as the sub image.
        /// </summary>
        private void RelayoutSubText2()
        {
            if (subText2 == null)
            {
                return;
            }

            subText2.PositionUsesPivotPoint = true;

            if (uiDirection == UIDirection.LTR)
            {
                subText2.ParentOrigin = ParentOrigin.TopRight;
                subText2.PivotPoint = PivotPoint.TopRight;
                subText2.PositionX = -subText2.PositionX;
            }
            else if (uiDirection == UIDirection.RTL)
            {
                subText2.ParentOrigin = ParentOrigin.TopLeft;
                subText2.PivotPoint = PivotPoint.TopLeft;
                subText2.PositionX = -subText2.PositionX;
            }
        }

        /// <summary>
        /// Re-anchors subIcon by the same rules; it does nothing when the icon has not been
        /// created.
        /// </summary>
        private void RelayoutSubIcon()
        {
            if (subIcon == null)
            {
                return;
            }

            // Initial image setting
            subIcon.PositionUsesPivotPoint = true;

            if (uiDirection == UIDirection.LTR)
            {
                subIcon.ParentOrigin = ParentOrigin.TopRight;
                subIcon.PivotPoint = PivotPoint.TopRight;
                subIcon.PositionX = -subIcon.PositionX;
            }
            else if (uiDirection == UIDirection.RTL)
            {
                subIcon.ParentOrigin = ParentOrigin.TopLeft;
                subIcon.PivotPoint = PivotPoint.TopLeft;
                subIcon.PositionX = -subIcon.PositionX;
            }
        }
    }
}
