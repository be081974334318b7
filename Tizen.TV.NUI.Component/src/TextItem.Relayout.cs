/*
 * Lays out a TextItem's child views for left-to-right and right-to-left text. It places the check
 * icon, copies stored switch, slider and progress bar values into those controls, and shows or
 * hides the progress bar by focus. When the parent's UI direction changes,
 * OnUIDirectionChangedEvent stores the new direction and RelayoutChildren mirrors each child in
 * turn. Each Relayout method anchors its child to the top-right or top-left corner and negates
 * PositionX, so an offset measured from one edge becomes the same offset from the other. Each call
 * flips the sign again, so mirroring must happen once per real direction change.
 */
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.NUI
{
    public partial class TextItem : Control
    {
        #region Private Methods

        /// <summary>
        /// Works out the check icon's position in left-to-right terms. An explicit Position in the
        /// check icon attributes wins. Otherwise the style type and main icon type choose between a
        /// formula built from gaps and icon sizes and a fixed checkIconPosition. In right-to-left
        /// layout the result is then mirrored.
        /// </summary>
        private void ApplyCheckIconPosition()
        {
            // With no check icon view or no check icon attributes there is nothing to place, and
            // the current position is left unchanged.
            if (checkIcon == null || textItemAttrs.CheckIconAttrs == null)
            {
                return;
            }

            TNLog.I("Apply CheckIcon Position");

            // Stays at (0, 0) when no branch below sets it. This happens for style types outside
            // both lists, or for the small-icon WhiteMultiline01 case when checkIconPosition is
            // null.
            float positionX = 0;
            float positionY = 0;

            if (textItemAttrs.CheckIconAttrs.Position != null)
            {
                positionX = textItemAttrs.CheckIconAttrs.Position.X;
                positionY = textItemAttrs.CheckIconAttrs.Position.Y;

                TNLog.I("CheckIconAttrs.Position, x = " + positionX + ", y = " + positionY);
            }
            else
            {
                TypeState typeState = StyleTypeState();
                // WhiteMultiline01 and its expanded form join this group only with a Large main
                // icon. With a Small icon they take the next branch, and any other main icon type
                // leaves the position at (0, 0).
                if (typeState == TypeState.WhiteSingleline02 ||
                    typeState == TypeState.WhiteSingleline02_Expand ||
                    typeState == TypeState.WhiteSingleline04 ||
                    ((typeState == TypeState.WhiteMultiline01 || typeState == TypeState.WhiteMultiline01_Expand) && mainIconType == MainIconTypes.Large) ||
                    typeState == TypeState.WhiteMultiline02 ||
                    typeState == TypeState.WhiteMultiline03)
                {
                    // Size2D.Height is stored as a float, so the centering below divides in
                    // floating point and keeps half-pixel results.
                    float height = Size2D.Height;
                    float parentGap = 0.0f;
                    // Missing gap values count as zero rather than blocking placement.
                    if (textItemAttrs.parentGap.HasValue)
                    {
                        parentGap = textItemAttrs.parentGap.Value;
                    }
                    float checkIconGap = 0.0f;
                    if (textItemAttrs.checkIconGap.HasValue)
                    {
                        checkIconGap = textItemAttrs.checkIconGap.Value;
                    }

                    float iconWidth = 0;
                    float iconHeight = 0;
                    if (textItemAttrs.CheckIconAttrs.Size != null)
                    {
                        iconWidth = textItemAttrs.CheckIconAttrs.Size.Width;
                        iconHeight = textItemAttrs.CheckIconAttrs.Size.Height;
                    }
                    float mainIconWidth = 0;
                    float mainIconHeight = 0;
                    // A mainIconSize set on this item takes precedence over the style's
                    // MainIconAttrs size. If neither is present, both sizes stay 0, so y becomes
                    // height / 2 plus the gap.
                    if (mainIconSize != null)
                    {
                        mainIconWidth = mainIconSize.Width;
                        mainIconHeight = mainIconSize.Height;

                        TNLog.I("mainIconSize != null, mainIconWidth = " + mainIconWidth + ", mainIconHeight = " + mainIconHeight);
                    }
                    else if (textItemAttrs.MainIconAttrs != null)
                    {
                        if (textItemAttrs.MainIconAttrs.Size != null)
                        {
                            mainIconWidth = textItemAttrs.MainIconAttrs.Size.Width;
                            mainIconHeight = textItemAttrs.MainIconAttrs.Size.Height;

                            TNLog.I("MainIconAttrs.Size != null, mainIconWidth = " + mainIconWidth + ", mainIconHeight = " + mainIconHeight);
                        }
                    }

                    // Example: parentGap 20, main icon width 100, check icon width 30,
                    // checkIconGap 5 and no checkbox space give x = 20 + 100 - 30 - 5 + 0 = 85.
                    // With height 200 and main icon height 100, y = (200 - 100) / 2 + 5 = 55.
                    positionX = parentGap + mainIconWidth - iconWidth - checkIconGap + UsedSpaceByCheckBox();
                    positionY = (height - mainIconHeight) / 2.0f + checkIconGap;

                    TNLog.I("x = " + positionX + ", y = " + positionY);
                }
                else if ((typeState == TypeState.WhiteMultiline01 || typeState == TypeState.WhiteMultiline01_Expand) && mainIconType == MainIconTypes.Small)
                {
                    if (textItemAttrs.checkIconPosition != null)
                    {
                        positionX = textItemAttrs.checkIconPosition.X;
                        positionY = textItemAttrs.checkIconPosition.Y;
                    }
                }
            }

            // Z is always 0. Only X and Y come from the branches above.
            checkIcon.Position = new Position(positionX, positionY, 0.0f);

            // The position was just set in left-to-right terms, so RTL needs one mirroring pass:
            // an X of 85 becomes -85, measured from the top-right anchor. LTR makes no call here,
            // so anchoring for LTR relies on whatever was set before.
            if (uiDirection == UIDirection.RTL)
            {
                RelayoutCheckIcon();
            }
        }

        /// <summary>
        /// Maps the boolean switchState onto the Switch's On/Off state. If the switch has not been
        /// created yet, the call does nothing.
        /// </summary>
        private void UpdateSwitchState()
        {
            if (switchObj == null)
            {
                return;
            }

            TNLog.I("Update Switch state = " + switchState.ToString());

            switchObj.CurrentState = switchState ? Switch.OnOffStates.On : Switch.OnOffStates.Off;
        }

        private void UpdateSliderMinValue()
        {
            // The null check must come before the cast below, because casting a null nullable
            // value to int throws. An unset value therefore leaves the slider's current minimum in
            // place.
            if (slider == null || sliderMinValue == null)
            {
                return;
            }

            TNLog.I("Update Slider min value = " + sliderMinValue);
            slider.MinValue = (int)sliderMinValue;
        }

        private void UpdateSliderMaxValue()
        {
            // Same guard as the minimum: without a stored maximum or a slider, nothing changes.
            if (slider == null || sliderMaxValue == null)
            {
                return;
            }

            TNLog.I("Update Slider max value = " + sliderMaxValue);
            slider.MaxValue = (int)sliderMaxValue;
        }

        private void UpdateSliderCurrentValue()
        {
            // Same guard: the slider keeps its current value until both the slider and a stored
            // value exist.
            if (slider == null || sliderCurrentValue == null)
            {
                return;
            }

            TNLog.I("Update Slider current value = " + sliderCurrentValue);
            slider.CurrentValue = (int)sliderCurrentValue;
        }

        /// <summary>
        /// Copies the stored maximum to the progress bar, with no cast. If the value is unset or
        /// the bar is missing, the call does nothing.
        /// </summary>
        private void UpdateProgressBarMaxValue()
        {
            if (progressBarMaxValue == null || progressBar == null)
            {
                return;
            }

            TNLog.I("Update ProgressBar max value = " + progressBarMaxValue.Value);
            progressBar.MaxValue = progressBarMaxValue.Value;
        }

        /// <summary>
        /// Same pattern for the minimum.
        /// </summary>
        private void UpdateProgressBarMinValue()
        {
            if (progressBarMinValue == null || progressBar == null)
            {
                return;
            }

            TNLog.I("Update ProgressBar min value = " + progressBarMinValue.Value);
            progressBar.MinValue = progressBarMinValue.Value;
        }

        /// <summary>
        /// Same pattern for the current value.
        /// </summary>
        private void UpdateProgressBarCurrentValue()
        {
            if (progressBarCurrentValue == null || progressBar == null)
            {
                return;
            }

            TNLog.I("Update ProgressBar current value = " + progressBarCurrentValue.Value);
            progressBar.CurrentValue = progressBarCurrentValue.Value;
        }

        /// <summary>
        /// Acts only for the WhiteMultiline02 style with an existing progress bar. When the
        /// component type is ProgressBar, the bar is visible only while the item is focused. When
        /// the type is None, it is always hidden. Any other component type leaves visibility as it
        /// is.
        /// </summary>
        private void UpdateProgressBarByState()
        {
            TypeState typeState = StyleTypeState();
            if (typeState == TypeState.WhiteMultiline02 && progressBar != null)
            {
                if (componentTypes == ComponentTypes.ProgressBar)
                {
                    if (isFocused)
                    {
                        progressBar.Show();
                    }
                    else
                    {
                        progressBar.Hide();
                    }
                }
                else if (componentTypes == ComponentTypes.None)
                {
                    progressBar.Hide();
                }
            }
        }

        /// <summary>
        /// Mirrors the checkbox for the current direction. Example: in LTR, PositionX 40 with a
        /// top-left anchor means 40 from the left edge. Switching to RTL anchors top-right and sets
        /// -40, which means 40 in from the right edge. Switching back restores 40 with a top-left
        /// anchor. A direction that is neither RTL nor LTR changes nothing.
        /// </summary>
        private void RelayoutCheckBox()
        {
            if (checkBox == null)
            {
                return;
            }

            // Makes the position measure from the child's pivot point, so a TopRight pivot lines
            // up the child's right edge with the parent's right edge.
            checkBox.PositionUsesPivotPoint = true;
            if (uiDirection == UIDirection.RTL)
            {
                checkBox.ParentOrigin = ParentOrigin.TopRight;
                checkBox.PivotPoint = PivotPoint.TopRight;
                checkBox.PositionX = -checkBox.PositionX;
            }
            else if (uiDirection == UIDirection.LTR)
            {
                checkBox.ParentOrigin = ParentOrigin.TopLeft;
                checkBox.PivotPoint = PivotPoint.TopLeft;
                checkBox.PositionX = -checkBox.PositionX;
            }
        }

        /// <summary>
        /// Applies the same anchor-and-negate mirroring as RelayoutCheckBox to the main icon. If
        /// the icon is missing, nothing happens.
        /// </summary>
        private void RelayoutMainIcon()
        {
            if (mainIcon == null)
            {
                return;
            }

            mainIcon.PositionUsesPivotPoint = true;
            if (uiDirection == UIDirection.RTL)
            {
                mainIcon.ParentOrigin = ParentOrigin.TopRight;
                mainIcon.PivotPoint = PivotPoint.TopRight;
                mainIcon.PositionX = -mainIcon.PositionX;
            }
            else if (uiDirection == UIDirection.LTR)
            {
                mainIcon.ParentOrigin = ParentOrigin.TopLeft;
                mainIcon.PivotPoint = PivotPoint.TopLeft;
                mainIcon.PositionX = -mainIcon.PositionX;
            }
        }

        /// <summary>
        /// Same mirroring for the main text view.
        /// </summary>
        private void RelayoutMainText()
        {
            if (mainText == null)
            {
                return;
            }

            mainText.PositionUsesPivotPoint = true;
            if (uiDirection == UIDirection.RTL)
            {
                mainText.ParentOrigin = ParentOrigin.TopRight;
                mainText.PivotPoint = PivotPoint.TopRight;
                mainText.PositionX = -mainText.PositionX;
            }
            else if (uiDirection == UIDirection.LTR)
            {
                mainText.ParentOrigin = ParentOrigin.TopLeft;
                mainText.PivotPoint = PivotPoint.TopLeft;
                mainText.PositionX = -mainText.PositionX;
            }
        }

        /// <summary>
        /// Same mirroring for the first sub text.
        /// </summary>
        private void RelayoutSubText1()
        {
            if (subText1 == null)
            {
                return;
            }

            subText1.PositionUsesPivotPoint = true;
            if (uiDirection == UIDirection.RTL)
            {
                subText1.ParentOrigin = ParentOrigin.TopRight;
                subText1.PivotPoint = PivotPoint.TopRight;
                subText1.PositionX = -subText1.PositionX;
            }
            else if (uiDirection == UIDirection.LTR)
            {
                subText1.ParentOrigin = ParentOrigin.TopLeft;
                subText1.PivotPoint = PivotPoint.TopLeft;
                subText1.PositionX = -subText1.PositionX;
            }
        }

        /// <summary>
        /// Same mirroring for the second sub text.
        /// </summary>
        private void RelayoutSubText2()
        {
            if (subText2 == null)
            {
                return;
            }

            subText2.PositionUsesPivotPoint = true;
            if (uiDirection == UIDirection.RTL)
            {
                subText2.ParentOrigin = ParentOrigin.TopRight;
                subText2.PivotPoint = PivotPoint.TopRight;
                subText2.PositionX = -subText2.PositionX;
            }
            else if (uiDirection == UIDirection.LTR)
            {
                subText2.ParentOrigin = ParentOrigin.TopLeft;
                subText2.PivotPoint = PivotPoint.TopLeft;
                subText2.PositionX = -subText2.PositionX;
            }
        }

        /// <summary>
        /// Same mirroring for the icon text.
        /// </summary>
        private void RelayoutIconText()
        {
            if (iconText == null)
            {
                return;
            }

            iconText.PositionUsesPivotPoint = true;
            if (uiDirection == UIDirection.RTL)
            {
                iconText.ParentOrigin = ParentOrigin.TopRight;
                iconText.PivotPoint = PivotPoint.TopRight;
                iconText.PositionX = -iconText.PositionX;
            }
            else if (uiDirection == UIDirection.LTR)
            {
                iconText.ParentOrigin = ParentOrigin.TopLeft;
                iconText.PivotPoint = PivotPoint.TopLeft;
                iconText.PositionX = -iconText.PositionX;
            }
        }

        /// <summary>
        /// Same mirroring for the check icon. ApplyCheckIconPosition also calls this in RTL after
        /// setting a fresh left-to-right position.
        /// </summary>
        private void RelayoutCheckIcon()
        {
            if (checkIcon == null)
            {
                return;
            }

            checkIcon.PositionUsesPivotPoint = true;
            if (uiDirection == UIDirection.RTL)
            {
                checkIcon.ParentOrigin = ParentOrigin.TopRight;
                checkIcon.PivotPoint = PivotPoint.TopRight;
                checkIcon.PositionX = -checkIcon.PositionX;
            }
            else if (uiDirection == UIDirection.LTR)
            {
                checkIcon.ParentOrigin = ParentOrigin.TopLeft;
                checkIcon.PivotPoint = PivotPoint.TopLeft;
                checkIcon.PositionX = -checkIcon.PositionX;
            }
        }

        /// <summary>
        /// Same mirroring for the progress bar.
        /// </summary>
        private void RelayoutProgressBar()
        {
            if (progressBar == null)
            {
                return;
            }

            progressBar.PositionUsesPivotPoint = true;
            if (uiDirection == UIDirection.RTL)
            {
                progressBar.ParentOrigin = ParentOrigin.TopRight;
                progressBar.PivotPoint = PivotPoint.TopRight;
                progressBar.PositionX = -progressBar.PositionX;
            }
            else if (uiDirection == UIDirection.LTR)
            {
                progressBar.ParentOrigin = ParentOrigin.TopLeft;
                progressBar.PivotPoint = PivotPoint.TopLeft;
                progressBar.PositionX = -progressBar.PositionX;
            }
        }

        /// <summary>
        /// Same mirroring for the switch.
        /// </summary>
        private void RelayoutSwitch()
        {
            if (switchObj == null)
            {
                return;
            }

            switchObj.PositionUsesPivotPoint = true;
            if (uiDirection == UIDirection.RTL)
            {
                switchObj.ParentOrigin = ParentOrigin.TopRight;
                switchObj.PivotPoint = PivotPoint.TopRight;
                switchObj.PositionX = -switchObj.PositionX;
            }
            else if (uiDirection == UIDirection.LTR)
            {
                switchObj.ParentOrigin = ParentOrigin.TopLeft;
                switchObj.PivotPoint = PivotPoint.TopLeft;
                switchObj.PositionX = -switchObj.PositionX;
            }
        }

        /// <summary>
        /// Same mirroring for the slider.
        /// </summary>
        private void RelayoutSlider()
        {
            if (slider == null)
            {
                return;
            }

            slider.PositionUsesPivotPoint = true;
            if (uiDirection == UIDirection.RTL)
            {
                slider.ParentOrigin = ParentOrigin.TopRight;
                slider.PivotPoint = PivotPoint.TopRight;
                slider.PositionX = -slider.PositionX;
            }
            else if (uiDirection == UIDirection.LTR)
            {
                slider.ParentOrigin = ParentOrigin.TopLeft;
                slider.PivotPoint = PivotPoint.TopLeft;
                slider.PositionX = -slider.PositionX;
            }
        }

        /// <summary>
        /// Mirrors the three optional trailing controls. Each method skips itself when its control
        /// has not been created, so items without them are unaffected.
        /// </summary>
        private void RelayoutComponent()
        {
            RelayoutProgressBar();
            RelayoutSwitch();
            RelayoutSlider();
        }

        /// <summary>
        /// Mirrors every non-null information icon the same way as the other children. Null entries
        /// are skipped. PositionUsesPivotPoint is set only inside the RTL and LTR branches, so
        /// other direction values leave the icons untouched.
        /// </summary>
        private void RelayoutInformationIcon()
        {
            if (informationIconArray == null)
            {
                return;
            }

            int arrayLength = informationIconArray.Length;
            TNLog.I("informationIconArray.Length = " + arrayLength);

            for (int i = 0; i < arrayLength; i++)
            {
                if (informationIconArray[i] != null)
                {
                    if (uiDirection == UIDirection.RTL)
                    {
                        informationIconArray[i].PositionUsesPivotPoint = true;
                        informationIconArray[i].ParentOrigin = ParentOrigin.TopRight;
                        informationIconArray[i].PivotPoint = PivotPoint.TopRight;
                        informationIconArray[i].PositionX = -informationIconArray[i].PositionX;
                    }
                    else if (uiDirection == UIDirection.LTR)
                    {
                        informationIconArray[i].PositionUsesPivotPoint = true;
                        informationIconArray[i].ParentOrigin = ParentOrigin.TopLeft;
                        informationIconArray[i].PivotPoint = PivotPoint.TopLeft;
                        informationIconArray[i].PositionX = -informationIconArray[i].PositionX;
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds the selection slide animations of the information view for the current
        /// direction. The in animation runs from time 0 to the first duration, and the out
        /// animation from the first duration to the sum of both. Example in RTL: durations 200 and
        /// 300 with in offset 30 and out offset 0 animate PositionX to -30 over 0 to 200, then to 0
        /// over 200 to 500.
        /// </summary>
        private void RelayoutAnimation()
        {
            // Returns early if the view, either animation or the animation attributes are missing,
            // so no partial animation is set up.
            if (informationRootView == null || selectedInAni == null || selectedOutAni == null || textItemAttrs.AnimationAttrs == null)
            {
                return;
            }

            // Missing durations and offsets default to 0. A zero duration makes that animation
            // segment empty.
            int selectedDurationFirst = 0;
            int selectedDurationSecond = 0;
            if (textItemAttrs.AnimationAttrs.SelectedDurationFirst != null)
            {
                // The cast to int drops any fractional part of the configured duration.
                selectedDurationFirst = (int)textItemAttrs.AnimationAttrs.SelectedDurationFirst.Value;
                TNLog.I("selectedDurationFirst = " + selectedDurationFirst);
            }
            if (textItemAttrs.AnimationAttrs.SelectedDurationSecond != null)
            {
                selectedDurationSecond = (int)textItemAttrs.AnimationAttrs.SelectedDurationSecond.Value;
                TNLog.I("selectedDurationSecond = " + selectedDurationSecond);
            }
            float selectedInOffsetX = 0.0f;
            float selectedOutOffsetX = 0.0f;
            if (textItemAttrs.AnimationAttrs.SelectedInOffsetX != null)
            {
                selectedInOffsetX = textItemAttrs.AnimationAttrs.SelectedInOffsetX.Value;
                TNLog.I("selectedInOffsetX = " + selectedInOffsetX);
            }
            if (textItemAttrs.AnimationAttrs.SelectedOutOffsetX != null)
            {
                selectedOutOffsetX = textItemAttrs.AnimationAttrs.SelectedOutOffsetX.Value;
                TNLog.I("selectedOutOffsetX = " + selectedOutOffsetX);
            }

            if (uiDirection == UIDirection.RTL)
            {
                // Negating the target offsets makes the view slide toward the opposite edge in
                // RTL, matching the mirrored anchoring of the other children.
                selectedInAni.AnimateTo(informationRootView, "PositionX", -selectedInOffsetX, 0, selectedDurationFirst, AnimationCurve.Basic);
                selectedOutAni.AnimateTo(informationRootView, "PositionX", -selectedOutOffsetX, selectedDurationFirst, selectedDurationFirst + selectedDurationSecond, AnimationCurve.Basic);

                TNLog.I("isSelected = " + isSelected.ToString() + ", selectedInOffsetX = " + selectedInOffsetX + ", selectedOutOffsetX = " + selectedOutOffsetX);

                // Mirrors the view's current X like the other children, so its resting position
                // also flips with the direction.
                informationRootView.PositionX = -informationRootView.PositionX;
            }
            else if (uiDirection == UIDirection.LTR)
            {
                selectedInAni.AnimateTo(informationRootView, "PositionX", selectedInOffsetX, 0, selectedDurationFirst, AnimationCurve.Basic);
                selectedOutAni.AnimateTo(informationRootView, "PositionX", selectedOutOffsetX, selectedDurationFirst, selectedDurationFirst + selectedDurationSecond, AnimationCurve.Basic);

                TNLog.I("isSelected = " + isSelected.ToString() + ", selectedInOffsetX = " + selectedInOffsetX + ", selectedOutOffsetX = " + selectedOutOffsetX);

                informationRootView.PositionX = -informationRootView.PositionX;
            }
        }

        /// <summary>
        /// Runs every per-child relayout in a fixed sequence. Each step is null-guarded, so
        /// children that do not exist are skipped and the remaining steps still run.
        /// </summary>
        private void RelayoutChildren()
        {
            RelayoutCheckBox();
            RelayoutMainIcon();
            RelayoutMainText();
            RelayoutSubText1();
            RelayoutSubText2();
            RelayoutIconText();
            RelayoutCheckIcon();
            RelayoutInformationIcon();
            RelayoutComponent();
            RelayoutAnimation();
        }

        /// <summary>
        /// Handles a direction change from the parent. If the direction has not changed, it returns
        /// without relayout, because relaying out again would negate every child's X a second time
        /// while keeping the same anchors.
        /// </summary>
        private void OnUIDirectionChangedEvent(object sender, ControlBase.DirectionChangedEventArgs e)
        {
            if (uiDirection == e.ParentUIDirection)
            {
                return;
            }

            // The new direction must be stored before RelayoutChildren, since every relayout
            // method reads uiDirection to pick its anchor.
            uiDirection = e.ParentUIDirection;
            TNLog.I("UIDirection callback, uiDirection = " + uiDirection);

            RelayoutChildren();
        }

        #endregion Private Methods
    }
}
