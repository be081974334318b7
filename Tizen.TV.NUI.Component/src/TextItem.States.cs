/*
 * Keeps a list item's visuals in step with its focus, selection and enabled flags, using the style
 * type taken from textItemAttrs. Each Update*State method restyles the text views for the new
 * flags, then starts the matching animation pair: focusInAni/focusOutAni for the background,
 * selectedInAni/selectedOutAni for the slide and check icon, dimInAni/dimOutAni for enabling.
 * Before each pair member plays, the other is cancelled if it is running. The isTriggeredByFosucIn
 * flag links PlayFocusedAnimation and OnFocusOutAniFinished when focus returns during a focus-out.
 * The two UpdateComponentsBy* methods re-run size, position and scroll for the parts that the
 * current type shows.
 */
namespace Tizen.TV.NUI
{
    /// <summary>
    /// The TextItem component that supports text and an icon in the List.
    /// </summary>
    /// <since_tizen> 3 </since_tizen>
    public partial class TextItem : Control
    {
        /// <summary>
        /// Builds the selection animations and sets the current position and check icon opacity to
        /// match isSelected. Both animations share one duration, the sum of the two configured
        /// durations. Selecting slides the information view in the first window, then fades the
        /// check icon in the second. Deselecting does the reverse: the icon fades first, then the
        /// view slides back.
        /// </summary>
        private void ApplySelectAnimation()
        {
            // Without both animation objects and the animation attributes there is nothing to
            // bind, so the item keeps its current position and opacity.
            if (selectedInAni == null || selectedOutAni == null || textItemAttrs.AnimationAttrs == null)
            {
                return;
            }

            // Each unset nullable attribute falls back to 0, so a missing scale, duration or
            // offset behaves as zero.
            float selectedScaleFirst = 0;
            if (textItemAttrs.AnimationAttrs.SelectedScaleFirst != null)
            {
                selectedScaleFirst = (float)textItemAttrs.AnimationAttrs.SelectedScaleFirst;
            }

            float selectedScaleSecond = 0;
            if (textItemAttrs.AnimationAttrs.SelectedScaleSecond != null)
            {
                selectedScaleSecond = (float)textItemAttrs.AnimationAttrs.SelectedScaleSecond;
            }

            int selectedDurationFirst = 0;
            int selectedDurationSecond = 0;
            int selectedDuration = 0;

            if (textItemAttrs.AnimationAttrs.SelectedDurationFirst != null)
            {
                selectedDurationFirst = (int)textItemAttrs.AnimationAttrs.SelectedDurationFirst;
                TNLog.I("selectedDurationFirst = " + selectedDurationFirst);
            }

            if (textItemAttrs.AnimationAttrs.SelectedDurationSecond != null)
            {
                selectedDurationSecond = (int)textItemAttrs.AnimationAttrs.SelectedDurationSecond;
                TNLog.I("selectedDurationSecond = " + selectedDurationSecond);
            }

            // Start to In animation values
            float selectedInOffsetX = 0;
            float selectedOutOffsetX = 0;

            if (textItemAttrs.AnimationAttrs.SelectedInOffsetX != null)
            {
                selectedInOffsetX = (float)textItemAttrs.AnimationAttrs.SelectedInOffsetX;
                TNLog.I("selectedInOffsetX = " + selectedInOffsetX);
            }

            if (textItemAttrs.AnimationAttrs.SelectedOutOffsetX != null)
            {
                selectedOutOffsetX = (float)textItemAttrs.AnimationAttrs.SelectedOutOffsetX;
                TNLog.I("selectedOutOffsetX = " + selectedOutOffsetX);
            }

            // The slide is bound only when the information view exists; the check icon part below
            // is handled separately.
            if (informationRootView != null)
            {
                // The slide to the selected offset runs from 0 to the first duration and leaves
                // the second window free for the icon fade.
                selectedInAni.AnimateTo(informationRootView, "PositionX", selectedInOffsetX,
                    0, selectedDurationFirst, AnimationCurve.Basic);

                // When deselecting, the slide back starts after the first window, once the icon
                // has faded out.
                selectedOutAni.AnimateTo(informationRootView, "PositionX", selectedOutOffsetX,
                    selectedDurationFirst, selectedDurationFirst + selectedDurationSecond, AnimationCurve.Basic);

                TNLog.I("isSelected = " + isSelected + ", selectedInOffsetX = " + selectedInOffsetX + ", selectedOutOffsetX = " + selectedOutOffsetX);

                // The view jumps to the offset for the current state, so an item built or restyled
                // while selected already sits in place without playing anything.
                if (isSelected)
                {
                    informationRootView.PositionX = selectedInOffsetX;
                }
                else
                {
                    informationRootView.PositionX = selectedOutOffsetX;
                }
            }

            // Worked example: first = 200 and second = 300 give 500. The in-animation slides over
            // 0–200 and fades the icon in over 200–500. The out-animation fades the icon out over
            // 0–200 and slides back over 200–500.
            selectedDuration = selectedDurationFirst + selectedDurationSecond;
            TNLog.I("selectedDuration = " + selectedDuration);

            selectedInAni.Duration = selectedDuration;
            selectedOutAni.Duration = selectedDuration;

            // An unset opacity stays 0, so a missing SelectedInOpacity leaves the check icon
            // invisible even when selected.
            float selectedInOpacity = 0.0f;
            float selectedOutOpacity = 0.0f;

            if (textItemAttrs.AnimationAttrs.SelectedInOpacity != null)
            {
                selectedInOpacity = (float)textItemAttrs.AnimationAttrs.SelectedInOpacity;
            }

            if (textItemAttrs.AnimationAttrs.SelectedOutOpacity != null)
            {
                selectedOutOpacity = (float)textItemAttrs.AnimationAttrs.SelectedOutOpacity;
            }

            if (checkIcon != null)
            {
                TNLog.I("checkIcon != null, bind checkIcon to selected in animation.");

                // The fade-in starts only after the slide's first window and ends at the full
                // shared duration.
                selectedInAni.AnimateTo(checkIcon, "Opacity", selectedInOpacity,
                    selectedDurationFirst, selectedDuration, AnimationCurve.Basic);

                // The fade-out uses the first window, before the view slides back.
                selectedOutAni.AnimateTo(checkIcon, "Opacity", selectedOutOpacity,
                    0, selectedDurationFirst, AnimationCurve.Basic);

                TNLog.I("isSelected = " + isSelected + ", selectedInOpacity = " + selectedInOpacity + ", selectedOutOpacity = " + selectedOutOpacity);

                TypeState typeState = StyleTypeState();

                // For the Optional selection type on the three Expand styles, the check icon stays
                // hidden in every state. PlaySelectedAnimation skips these types too, so the
                // opacity set here is never animated.
                if (selectedType == SelectedTypes.Optional &&
                    (typeState == TypeState.WhiteSingleline01_Expand ||
                    typeState == TypeState.WhiteSingleline02_Expand ||
                    typeState == TypeState.WhiteMultiline01_Expand))
                {
                    checkIcon.Opacity = 0.0f;
                }
                else
                {
                    if (isSelected)
                    {
                        checkIcon.Opacity = selectedInOpacity;
                    }
                    else
                    {
                        checkIcon.Opacity = selectedOutOpacity;
                    }
                }
            }
        }

        // Callback when focus out animation is finished.
        private void OnFocusOutAniFinished(object source, global::System.EventArgs e)
        {
            // Runs when the focus-out animation ends and picks the background image the item rests
            // on. Every branch that gets past this check resets background opacity to 1.0, undoing
            // any fade the focus animations applied.
            if (textItemAttrs.BGImageAttrs == null)
            {
                return;
            }

            TNLog.I("set background image to normal image");

            // In this case, focus in ani was called before focus out ani is finished.
            if (isTriggeredByFosucIn)
            {
                // The flag is set in PlayFocusedAnimation just before it cancels a running
                // focus-out. It is cleared here so that a later, normal focus-out end takes the
                // resting-image path.
                isTriggeredByFosucIn = false;

                UpdateBGImage(CurrentState.Focused);
                backgroundView.Opacity = 1.0f;
            }
            else
            {
                // An unselected item always falls back to the Normal image.
                if (!isSelected)
                {
                    UpdateBGImage(CurrentState.Normal);
                    backgroundView.Opacity = 1.0f;
                }
                else
                {
                    TypeState typeState = StyleTypeState();

                    // Selected WhiteSingleline05 and WhiteSingleline06 keep the Selected image
                    // after losing focus, while most other selected types drop back to Normal.
                    switch (typeState)
                    {
                        case TypeState.WhiteSingleline05:
                        case TypeState.WhiteSingleline06:
                            {
                                UpdateBGImage(CurrentState.Selected);
                                backgroundView.Opacity = 1.0f;
                            }
                            break;

                        default:
                            {
                                // The Optional Expand styles are the other case that keeps the
                                // Selected image. It is the same set PlayFocusedAnimation tests,
                                // so the image chosen here matches the one it sets directly.
                                if (typeState == TypeState.WhiteSingleline01_Expand && selectedType == SelectedTypes.Optional ||
                                    typeState == TypeState.WhiteSingleline02_Expand && selectedType == SelectedTypes.Optional ||
                                    typeState == TypeState.WhiteMultiline01_Expand && selectedType == SelectedTypes.Optional)
                                {
                                    UpdateBGImage(CurrentState.Selected);
                                    backgroundView.Opacity = 1.0f;
                                }
                                else
                                {
                                    UpdateBGImage(CurrentState.Normal);
                                    backgroundView.Opacity = 1.0f;
                                }
                            }
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Refreshes the item after a focus change. The text styles are re-applied first because
        /// their look depends on isFocused. Then the scroll state of each text, the progress bar
        /// and finally the background are updated.
        /// </summary>
        private void UpdateFocusedState()
        {
            TNLog.I("Update Focused state");

            // Update contents
            ApplyMainTextWithStyle();
            ApplySubText1WithStyle();
            ApplySubText2WithStyle();
            ApplyIconTextWithStyle();

            UpdateMainTextScroll();
            UpdateSubText1Scroll();
            UpdateSubText2Scroll();

            // Update progress bar
            UpdateProgressBarByState();

            // Update focused Bg image
            UpdateBgImageByFocusChanged();
        }

        /// <summary>
        /// WhiteMultiline01_Expand with the Optional normal type rebuilds the background view
        /// directly instead of animating; all other types go through the focus animations.
        /// </summary>
        private void UpdateBgImageByFocusChanged()
        {
            TypeState typeState = StyleTypeState();

            if (normalType == NormalTypes.Optional && typeState == TypeState.WhiteMultiline01_Expand)
            {
                ApplyBgView();
            }
            else
            {
                PlayFocusedAnimation();
            }
        }

        /// <summary>
        /// Drives the background across focus changes from isFocused, isSelected and the style
        /// type. Focus-in usually shows the Focused image at opacity 0 and plays focusInAni.
        /// Focus-out plays focusOutAni, whose finish handler picks the resting image.
        /// </summary>
        private void PlayFocusedAnimation()
        {
            if (textItemAttrs.BGImageAttrs == null)
            {
                return;
            }

            TNLog.I("Play Focused Animation");

            // Both the image URL list and the border must be set; otherwise no image is swapped
            // and no animation plays.
            if (textItemAttrs.BGImageAttrs.URLArray != null &&
                textItemAttrs.BGImageAttrs.Border != null)
            {
                if (isFocused == true)
                {
                    // Focus came back while a focus-out was still playing. That animation is
                    // cancelled and the flag tells OnFocusOutAniFinished to restore the Focused
                    // image rather than the resting one.
                    if (focusOutAni != null && focusOutAni.State == AnimationPlayer.States.Playing)
                    {
                        isTriggeredByFosucIn = true;
                        focusOutAni.Stop(AnimationPlayer.EndActions.Cancel);
                    }
                    else
                    {
                        if (!isSelected)
                        {
                            // Normal -> Focused(FocusIn) (without selected)
                            UpdateBGImage(CurrentState.Focused);

                            // Opacity starts at 0 so the focus-in animation can bring the Focused
                            // image up from invisible.
                            backgroundView.Opacity = 0.0f;
                            if (focusInAni != null)
                            {
                                focusInAni.Play();
                            }
                        }
                        else
                        {
                            TypeState typeState = StyleTypeState();

                            // Because && binds tighter than ||, this reads as 05, or 06, or any of
                            // the three Expand styles when the selection type is Optional. These
                            // selected types switch straight to the Focused image at full opacity
                            // with no fade.
                            if (typeState == TypeState.WhiteSingleline05 ||
                                typeState == TypeState.WhiteSingleline06 ||
                                typeState == TypeState.WhiteSingleline01_Expand && selectedType == SelectedTypes.Optional ||
                                typeState == TypeState.WhiteSingleline02_Expand && selectedType == SelectedTypes.Optional ||
                                typeState == TypeState.WhiteMultiline01_Expand && selectedType == SelectedTypes.Optional)
                            {
                                UpdateBGImage(CurrentState.Focused);

                                backgroundView.Opacity = 1.0f;
                            }
                            else
                            {
                                UpdateBGImage(CurrentState.Focused);

                                backgroundView.Opacity = 0.0f;
                                if (focusInAni != null)
                                {
                                    focusInAni.Play();
                                }
                            }
                        }
                    }
                }
                else
                {
                    // A focus-in still running is cancelled first, so it cannot override the
                    // focus-out result.
                    if (focusInAni != null && focusInAni.State == AnimationPlayer.States.Playing)
                    {
                        focusInAni.Stop(AnimationPlayer.EndActions.Cancel);
                    }

                    if (isSelected)
                    {
                        TypeState typeState = StyleTypeState();
                        // Same type set as the focus-in branch: these selected items get the
                        // Selected image at once and skip the fade-out.
                        if (typeState == TypeState.WhiteSingleline05 || typeState == TypeState.WhiteSingleline06 ||
                            typeState == TypeState.WhiteSingleline01_Expand && selectedType == SelectedTypes.Optional ||
                            typeState == TypeState.WhiteSingleline02_Expand && selectedType == SelectedTypes.Optional ||
                            typeState == TypeState.WhiteMultiline01_Expand && selectedType == SelectedTypes.Optional)
                        {
                            // Focused -> Focused(FocusOut) (with Selected)
                            UpdateBGImage(CurrentState.Selected);

                            backgroundView.Opacity = 1.0f;
                        }
                        else
                        {
                            // For other selected types the focus-out animation plays, and
                            // OnFocusOutAniFinished then chooses Normal for them.
                            if (focusOutAni != null)
                            {
                                focusOutAni.Play();
                            }
                        }
                    }
                    else
                    {
                        // Focused -> Normal(FocusOut) (without selected)
                        if (focusOutAni != null)
                        {
                            focusOutAni.Play();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Refreshes the item after a selection change. It sets the check icon's starting opacity,
        /// re-applies text styles and the background (both depend on isSelected), then plays the
        /// selection animation.
        /// </summary>
        private void UpdateSelectedState()
        {
            TNLog.I("Update Selected state");

            // The Optional Expand styles keep the icon hidden. For all other types, the opacity
            // set below is the starting point that the selection animation moves away from.
            if (checkIcon != null)
            {
                TypeState typeState = StyleTypeState();

                // selectedType is Optional
                if (selectedType == SelectedTypes.Optional &&
                    (typeState == TypeState.WhiteSingleline01_Expand ||
                    typeState == TypeState.WhiteSingleline02_Expand ||
                    typeState == TypeState.WhiteMultiline01_Expand))
                {
                    TNLog.I("selectedType is Optional");

                    checkIcon.Opacity = 0.0f;
                }
                else
                {
                    // Selecting starts the icon at 0 so selectedInAni can fade it in; deselecting
                    // starts it at 1.0 so selectedOutAni can fade it out.
                    if (isSelected == true)
                    {
                        // The icon is raised above its siblings so the fading-in check is drawn
                        // over the other parts of the item.
                        checkIcon.RaiseToTop();

                        TNLog.I("show CheckIcon");

                        checkIcon.Opacity = 0.0f;
                    }
                    else
                    {
                        TNLog.I("Hide CheckIcon");

                        checkIcon.Opacity = 1.0f;
                    }
                }
            }

            // Update contents
            ApplyMainTextWithStyle();
            ApplySubText1WithStyle();
            ApplySubText2WithStyle();
            ApplyIconTextWithStyle();
            // The background is rebuilt here as well, since the selected state can change which
            // image it shows.
            ApplyBgView();

            PlaySelectedAnimation();
        }

        /// <summary>
        /// Plays the selection animation that matches isSelected, cancelling the opposite one first
        /// so the two never run together on the same properties.
        /// </summary>
        private void PlaySelectedAnimation()
        {
            TNLog.I("Play Selected Animation, isSelected = " + isSelected);

            TypeState typeState = StyleTypeState();

            // The same Optional Expand set is skipped, matching the hidden check icon in
            // UpdateSelectedState and ApplySelectAnimation.
            if (selectedType == SelectedTypes.Optional &&
                (typeState == TypeState.WhiteSingleline01_Expand ||
                typeState == TypeState.WhiteSingleline02_Expand ||
                typeState == TypeState.WhiteMultiline01_Expand))
            {
                return;
            }

            if (isSelected)
            {
                // A deselect still in progress is cancelled before the select animation starts,
                // and the reverse happens in the other branch.
                if (selectedOutAni != null && selectedOutAni.State == AnimationPlayer.States.Playing)
                {
                    selectedOutAni.Stop(AnimationPlayer.EndActions.Cancel);
                }
                if (selectedInAni != null)
                {
                    selectedInAni.Play();
                }
            }
            else
            {
                if (selectedInAni != null && selectedInAni.State == AnimationPlayer.States.Playing)
                {
                    selectedInAni.Stop(AnimationPlayer.EndActions.Cancel);
                }
                if (selectedOutAni != null)
                {
                    selectedOutAni.Play();
                }
            }
        }

        /// <summary>
        /// Refreshes text styles for the new enabled flag, which decides between the Focused and
        /// DisableFocused looks while focused, then plays the dim animation.
        /// </summary>
        private void UpdateEnabledState()
        {
            TNLog.I("Update Enabled state");

            // Update contents
            ApplyMainTextWithStyle();
            ApplySubText1WithStyle();
            ApplySubText2WithStyle();
            ApplyIconTextWithStyle();

            PlayEnableAnimation();
        }

        /// <summary>
        /// Enabling plays dimOutAni and disabling plays dimInAni. Each first cancels its
        /// counterpart if it is still playing, so quick toggles end in the state that was requested
        /// last.
        /// </summary>
        private void PlayEnableAnimation()
        {
            TNLog.I("Play Enabled Animation");

            if (isEnabled)
            {
                // Dim In -> Dim Out
                if (dimInAni != null && dimInAni.State == AnimationPlayer.States.Playing)
                {
                    dimInAni.Stop(AnimationPlayer.EndActions.Cancel);
                }
                if (dimOutAni != null)
                {
                    dimOutAni.Play();
                }
            }
            else
            {
                // Dim Out -> Dim In
                if (dimOutAni != null && dimOutAni.State == AnimationPlayer.States.Playing)
                {
                    dimOutAni.Stop(AnimationPlayer.EndActions.Cancel);
                }
                if (dimInAni != null)
                {
                    dimInAni.Play();
                }
            }
        }

        /// <summary>
        /// Returns the style type stored in textItemAttrs, or None when the attributes or the type
        /// are unset. Callers that test specific types then take their default paths, and the two
        /// UpdateComponentsBy* methods return early on None.
        /// </summary>
        private TypeState StyleTypeState()
        {
            TypeState typeState = TypeState.None;

            if (textItemAttrs != null)
            {
                if (textItemAttrs.typeState != null)
                {
                    typeState = (TypeState)textItemAttrs.typeState;
                }
            }

            return typeState;
        }

        /// <summary>
        /// Looks up the main text's attributes for the current state and applies them. It does
        /// nothing unless the attributes, the style name and the view are all present. The three
        /// methods below follow the same pattern for their own views.
        /// </summary>
        private void ApplyMainTextWithStyle()
        {
            if (textItemAttrs.MainTextAttrs == null ||
                textItemAttrs.mainTextStyle == null || mainText == null)
            {
                return;
            }

            // Unset enlarge and high-contrast flags count as false.
            bool enlargeState = false;
            if (textItemAttrs.enlargeState != null)
            {
                enlargeState = (bool)textItemAttrs.enlargeState;
            }

            bool highContrastState = false;
            if (textItemAttrs.highContrastState != null)
            {
                highContrastState = (bool)textItemAttrs.highContrastState;
            }

            string style = textItemAttrs.mainTextStyle;
            TNLog.I("Apply MainText with style, style = " + style + ", enlargeState = " + enlargeState + ", highContrastState = " + highContrastState);

            TextAttributes applyAttributes = new TextAttributes();
            // Focus wins over selection. A focused item picks Focused or DisableFocused by
            // isEnabled, while an unfocused one picks Selected or Normal whatever isEnabled is.
            // Example: unfocused, selected and disabled gives "Selected".
            if (isFocused)
            {
                if (isEnabled)
                {
                    applyAttributes = FontStyle.GetAttribute(style, "Focused", enlargeState, EnlargeType.TextOnly, highContrastState);
                }
                else
                {
                    applyAttributes = FontStyle.GetAttribute(style, "DisableFocused", enlargeState, EnlargeType.TextOnly, highContrastState);
                }
            }
            else if (isSelected)
            {
                applyAttributes = FontStyle.GetAttribute(style, "Selected", enlargeState, EnlargeType.TextOnly, highContrastState);
            }
            else
            {
                applyAttributes = FontStyle.GetAttribute(style, "Normal", enlargeState, EnlargeType.TextOnly, highContrastState);
            }


            // Whatever attributes the lookup returned are pushed onto the main text view in one
            // step.
            ApplyAttributes(mainText, applyAttributes);
        }

        /// <summary>
        /// Same state-to-style choice as the main text, applied to subText1 using its own style
        /// name.
        /// </summary>
        private void ApplySubText1WithStyle()
        {
            if (textItemAttrs.SubText1Attrs == null || subText1 == null ||
                textItemAttrs.subText1Style == null)
            {
                return;
            }

            bool enlargeState = false;
            if (textItemAttrs.enlargeState != null)
            {
                enlargeState = (bool)textItemAttrs.enlargeState;
            }

            bool highContrastState = false;
            if (textItemAttrs.highContrastState != null)
            {
                highContrastState = (bool)textItemAttrs.highContrastState;
            }

            string style = textItemAttrs.subText1Style;
            TNLog.I("Update SubText1 with style, style = " + style + ", enlargeState = " + enlargeState + ", highContrastState = " + highContrastState);

            TextAttributes applyAttributes = new TextAttributes();
            if (isFocused)
            {
                if (isEnabled)
                {
                    applyAttributes = FontStyle.GetAttribute(style, "Focused", enlargeState, EnlargeType.TextOnly, highContrastState);
                }
                else
                {
                    applyAttributes = FontStyle.GetAttribute(style, "DisableFocused", enlargeState, EnlargeType.TextOnly, highContrastState);
                }
            }
            else if (isSelected)
            {
                applyAttributes = FontStyle.GetAttribute(style, "Selected", enlargeState, EnlargeType.TextOnly, highContrastState);
            }
            else
            {
                applyAttributes = FontStyle.GetAttribute(style, "Normal", enlargeState, EnlargeType.TextOnly, highContrastState);
            }


            ApplyAttributes(subText1, applyAttributes);
        }

        /// <summary>
        /// Same state-to-style choice, applied to subText2; it returns early if the view, its
        /// attributes or its style name is missing.
        /// </summary>
        private void ApplySubText2WithStyle()
        {
            if (subText2 == null || textItemAttrs.SubText2Attrs == null ||
                textItemAttrs.subText2Style == null)
            {
                return;
            }

            bool enlargeState = false;
            if (textItemAttrs.enlargeState != null)
            {
                enlargeState = (bool)textItemAttrs.enlargeState;
            }

            bool highContrastState = false;
            if (textItemAttrs.highContrastState != null)
            {
                highContrastState = (bool)textItemAttrs.highContrastState;
            }

            string style = textItemAttrs.subText2Style;
            TNLog.I("Update SubText2 with style, style = " + style + ", enlargeState = " + enlargeState + ", highContrastState = " + highContrastState);

            TextAttributes applyAttributes = new TextAttributes();
            if (isFocused)
            {
                if (isEnabled)
                {
                    applyAttributes = FontStyle.GetAttribute(style, "Focused", enlargeState, EnlargeType.TextOnly, highContrastState);
                }
                else
                {
                    applyAttributes = FontStyle.GetAttribute(style, "DisableFocused", enlargeState, EnlargeType.TextOnly, highContrastState);
                }
            }
            else if (isSelected)
            {
                applyAttributes = FontStyle.GetAttribute(style, "Selected", enlargeState, EnlargeType.TextOnly, highContrastState);
            }
            else
            {
                applyAttributes = FontStyle.GetAttribute(style, "Normal", enlargeState, EnlargeType.TextOnly, highContrastState);
            }

            ApplyAttributes(subText2, applyAttributes);
        }

        /// <summary>
        /// Same state-to-style choice, applied to the icon text using iconTextStyle.
        /// </summary>
        private void ApplyIconTextWithStyle()
        {
            if (textItemAttrs.IconTextAttrs == null || iconText == null ||
                textItemAttrs.iconTextStyle == null)
            {
                return;
            }

            bool enlargeState = false;
            if (textItemAttrs.enlargeState != null)
            {
                enlargeState = (bool)textItemAttrs.enlargeState;
            }

            bool highContrastState = false;
            if (textItemAttrs.highContrastState != null)
            {
                highContrastState = (bool)textItemAttrs.highContrastState;
            }

            string style = textItemAttrs.iconTextStyle;
            TNLog.I("Update IconText with style, style = " + style + ", enlargeState = " + enlargeState + ", highContrastState = " + highContrastState);

            TextAttributes applyAttributes = new TextAttributes();
            if (isFocused)
            {
                if (isEnabled)
                {
                    applyAttributes = FontStyle.GetAttribute(style, "Focused", enlargeState, EnlargeType.TextOnly, highContrastState);
                }
                else
                {
                    applyAttributes = FontStyle.GetAttribute(style, "DisableFocused", enlargeState, EnlargeType.TextOnly, highContrastState);
                }
            }
            else if (isSelected)
            {
                applyAttributes = FontStyle.GetAttribute(style, "Selected", enlargeState, EnlargeType.TextOnly, highContrastState);
            }
            else
            {
                applyAttributes = FontStyle.GetAttribute(style, "Normal", enlargeState, EnlargeType.TextOnly, highContrastState);
            }


            ApplyAttributes(iconText, applyAttributes);
        }

        /// <summary>
        /// Re-lays out the text parts after the main icon is switched on or off. Each part is
        /// sized, placed and rescrolled only for the types that show it. Example: WhiteSingleline04
        /// updates the main text, subText1, the check icon position and the icon text, but not
        /// subText2.
        /// </summary>
        private void UpdateComponentsByMainIconEnabled()
        {
            TypeState typeState = StyleTypeState();

            TNLog.I("typeState = " + typeState);

            // With no type there is no layout to follow, so nothing is touched.
            if (typeState == TypeState.None)
            {
                return;
            }

            // The main text is updated for every type, because the icon's space changes its room.
            ApplyMainTextSize();
            ApplyMainTextPosition();
            UpdateMainTextScroll();

            // subText1 exists only in these types, so single-line types 01 and 02 skip it.
            switch (typeState)
            {
                case TypeState.WhiteSingleline03:
                case TypeState.WhiteSingleline04:
                case TypeState.WhiteSingleline05:
                case TypeState.WhiteMultiline01:
                case TypeState.WhiteMultiline01_Expand:
                case TypeState.WhiteMultiline02:
                case TypeState.WhiteMultiline03:
                    {
                        ApplySubText1Size();
                        ApplySubText1Position();
                        UpdateSubText1Scroll();
                        break;
                    }
            }

            // Only Multiline02 and Multiline03 have a second sub text.
            if (typeState == TypeState.WhiteMultiline02 ||
                typeState == TypeState.WhiteMultiline03)
            {
                ApplySubText2Size();
                ApplySubText2Position();
                UpdateSubText2Scroll();
            }

            // These types carry a check icon whose position depends on the main icon.
            switch (typeState)
            {
                case TypeState.WhiteSingleline02:
                case TypeState.WhiteSingleline02_Expand:
                case TypeState.WhiteSingleline04:
                case TypeState.WhiteMultiline01:
                case TypeState.WhiteMultiline01_Expand:
                case TypeState.WhiteMultiline02:
                case TypeState.WhiteMultiline03:
                    {
                        ApplyCheckIconPosition();
                        break;
                    }
            }

            // Icon text is sized and placed only for WhiteSingleline04 and WhiteMultiline02.
            if (typeState == TypeState.WhiteSingleline04 ||
                typeState == TypeState.WhiteMultiline02)
            {
                ApplyIconTextSize();
                ApplyIconTextPosition();
            }
        }

        /// <summary>
        /// Re-lays out the text parts after the information icon is switched on or off. Unlike the
        /// main-icon case, it never moves the main text, and in some types it only resizes parts.
        /// Example: WhiteMultiline02 leaves the main text alone, resizes subText1 without moving
        /// it, and resizes and moves subText2.
        /// </summary>
        private void UpdateComponentsByInformationIconEnabled()
        {
            TypeState typeState = StyleTypeState();

            if (typeState == TypeState.None)
            {
                return;
            }

            // In multi-line types the main text is unaffected by the information icon. In every
            // other type it is resized and rescrolled but keeps its position.
            switch (typeState)
            {
                case TypeState.WhiteMultiline01:
                case TypeState.WhiteMultiline01_Expand:
                case TypeState.WhiteMultiline02:
                case TypeState.WhiteMultiline03:
                    // Nothing to do
                    break;

                default:
                    {
                        ApplyMainTextSize();
                        UpdateMainTextScroll();
                        break;
                    }
            }

            // In these types subText1 gets a new size and position and is rescrolled.
            switch (typeState)
            {
                case TypeState.WhiteSingleline03:
                case TypeState.WhiteSingleline04:
                case TypeState.WhiteSingleline05:
                case TypeState.WhiteMultiline01:
                case TypeState.WhiteMultiline01_Expand:
                    {
                        ApplySubText1Size();
                        ApplySubText1Position();
                        UpdateSubText1Scroll();
                        break;
                    }
            }
            // In WhiteMultiline02, subText1 keeps its position and only changes size, while
            // subText2 is both resized and moved.
            if (typeState == TypeState.WhiteMultiline02)
            {
                ApplySubText1Size();
                ApplySubText2Size();
                ApplySubText2Position();
                UpdateSubText1Scroll();
                UpdateSubText2Scroll();
            }
            else if (typeState == TypeState.WhiteMultiline03)
            {
                // In WhiteMultiline03 only subText1 is resized and rescrolled; subText2 is left as
                // it is.
                ApplySubText1Size();
                UpdateSubText1Scroll();
            }
        }
    }
}
