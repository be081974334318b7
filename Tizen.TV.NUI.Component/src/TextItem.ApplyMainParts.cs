/*
 * Merges incoming attribute sets into the stored textItemAttrs, then pushes the stored values onto
 * the item's child views. The two Update methods copy only fields that are set (HasValue or
 * non-null), so a partial update leaves every other stored value as it was. ApplyAttributes then
 * runs the per-part apply steps in a fixed order, each reading the merged textItemAttrs. The
 * layout of the main icon and main text depends on the style from StyleTypeState and on state
 * shared across the partial class: selectedType, mainIconType, componentTypes, isSelected,
 * isFocused and the check box. Widths come from subtracting the space reserved by
 * UsedSpaceForStyle and UsedSpaceByCheckBox.
 */
#define TV_NUI_INFO

using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.NUI
{
	public partial class TextItem : Control
	{
        /// <summary>
        /// Read by ApplyBgView and ApplyMainTextSize; when it is Optional, the Expand styles can
        /// show the selected background, and the check icon's width is handed back to the main
        /// text.
        /// </summary>
        private SelectedTypes selectedType;

        #region Animation

        /// <summary>
        /// Merges animation settings into textItemAttrs.AnimationAttrs one property at a time. A
        /// null AnimationAttrs in the input returns with nothing changed, and each nullable value
        /// is copied only when it HasValue. For example, input that sets only FocusInScale changes
        /// that one value and keeps every duration, opacity and offset stored earlier. The input
        /// attrs must not be null, since it is dereferenced without a check.
        /// </summary>
        private void UpdateAnimationAttrs(Attributes attrs)
        {
            TNLog.I("Update Animation Attributes");
            if (attrs.AnimationAttrs == null)
            {
                return;
            }

            // The target is created on first use so that the assignments below have an object to
            // write into; without it the first partial update would throw on the first copied
            // value.
            if (textItemAttrs.AnimationAttrs == null)
            {
                textItemAttrs.AnimationAttrs = new AnimationAttributes();
            }

            if (attrs.AnimationAttrs.FocusedInScaleDuration.HasValue)
            {
                textItemAttrs.AnimationAttrs.FocusedInScaleDuration = attrs.AnimationAttrs.FocusedInScaleDuration.Value;
            }

            if (attrs.AnimationAttrs.FocusedInOpacityDuration.HasValue)
            {
                textItemAttrs.AnimationAttrs.FocusedInOpacityDuration = attrs.AnimationAttrs.FocusedInOpacityDuration.Value;
            }

            if (attrs.AnimationAttrs.FocusedOutScaleDuration.HasValue)
            {
                textItemAttrs.AnimationAttrs.FocusedOutScaleDuration = attrs.AnimationAttrs.FocusedOutScaleDuration.Value;
            }

            if (attrs.AnimationAttrs.FocusedOutOpacityDuration.HasValue)
            {
                textItemAttrs.AnimationAttrs.FocusedOutOpacityDuration = attrs.AnimationAttrs.FocusedOutOpacityDuration.Value;
            }

            if (attrs.AnimationAttrs.FocusInScale.HasValue)
            {
                textItemAttrs.AnimationAttrs.FocusInScale = attrs.AnimationAttrs.FocusInScale.Value;
            }

            if (attrs.AnimationAttrs.FocusOutScale.HasValue)
            {
                textItemAttrs.AnimationAttrs.FocusOutScale = attrs.AnimationAttrs.FocusOutScale.Value;
            }

            if (attrs.AnimationAttrs.FocusInOpacity.HasValue)
            {
                textItemAttrs.AnimationAttrs.FocusInOpacity = attrs.AnimationAttrs.FocusInOpacity.Value;
            }

            if (attrs.AnimationAttrs.FocusOutOpacity.HasValue)
            {
                textItemAttrs.AnimationAttrs.FocusOutOpacity = attrs.AnimationAttrs.FocusOutOpacity.Value;
            }

            if (attrs.AnimationAttrs.DimInOpacity.HasValue)
            {
                textItemAttrs.AnimationAttrs.DimInOpacity = attrs.AnimationAttrs.DimInOpacity.Value;
            }
            
            if (attrs.AnimationAttrs.DimOutOpacity.HasValue)
            {
                textItemAttrs.AnimationAttrs.DimOutOpacity = attrs.AnimationAttrs.DimOutOpacity.Value;
            }

            if (attrs.AnimationAttrs.SelectedDurationFirst.HasValue)
            {
                textItemAttrs.AnimationAttrs.SelectedDurationFirst = attrs.AnimationAttrs.SelectedDurationFirst.Value;
            }

            if (attrs.AnimationAttrs.SelectedDurationSecond.HasValue)
            {
                textItemAttrs.AnimationAttrs.SelectedDurationSecond = attrs.AnimationAttrs.SelectedDurationSecond.Value;
            }

            if (attrs.AnimationAttrs.SelectedScaleFirst.HasValue)
            {
                textItemAttrs.AnimationAttrs.SelectedScaleFirst = attrs.AnimationAttrs.SelectedScaleFirst.Value;
            }

            if (attrs.AnimationAttrs.SelectedScaleSecond.HasValue)
            {
                textItemAttrs.AnimationAttrs.SelectedScaleSecond = attrs.AnimationAttrs.SelectedScaleSecond.Value;
            }

            if (attrs.AnimationAttrs.SelectedInOpacity.HasValue)
            {
                textItemAttrs.AnimationAttrs.SelectedInOpacity = attrs.AnimationAttrs.SelectedInOpacity.Value;
            }

            if (attrs.AnimationAttrs.SelectedOutOpacity.HasValue)
            {
                textItemAttrs.AnimationAttrs.SelectedOutOpacity = attrs.AnimationAttrs.SelectedOutOpacity.Value;
            }

            if (attrs.AnimationAttrs.SelectedInOffsetX.HasValue)
            {
                textItemAttrs.AnimationAttrs.SelectedInOffsetX = attrs.AnimationAttrs.SelectedInOffsetX.Value;
            }

            if (attrs.AnimationAttrs.SelectedOutOffsetX.HasValue)
            {
                textItemAttrs.AnimationAttrs.SelectedOutOffsetX = attrs.AnimationAttrs.SelectedOutOffsetX.Value;
            }
        }
        #endregion

        #region Apply Attributes

        /// <summary>
        /// Same merge rule as UpdateAnimationAttrs, applied to the internal layout and style
        /// fields: a nullable value is copied only when it HasValue and a reference is copied only
        /// when non-null. As a result, a caller can never clear a stored value back to null through
        /// this method. attrs must not be null. Nothing is applied to the views here; the new
        /// values take effect only when ApplyAttributes runs.
        /// </summary>
        private void UpdateInternalAttrs(Attributes attrs)
        {
            TNLog.I("Update Internal Attributes");
            if (attrs.typeState.HasValue)
            {
                textItemAttrs.typeState = attrs.typeState;
            }

            if (attrs.parentGap.HasValue)
            {
                textItemAttrs.parentGap = attrs.parentGap;
            }

            if (attrs.siblingGap.HasValue)
            {
                textItemAttrs.siblingGap = attrs.siblingGap;
            }

            if (attrs.siblingGap2.HasValue)
            {
                textItemAttrs.siblingGap2 = attrs.siblingGap2;
            }

            if (attrs.informationGap.HasValue)
            {
                textItemAttrs.informationGap = attrs.informationGap;
            }
            
            if (attrs.mainTextStyle != null)
            {
                textItemAttrs.mainTextStyle = attrs.mainTextStyle;
            }

            if (attrs.subText1Style != null)
            {
                textItemAttrs.subText1Style = attrs.subText1Style;
            }

            if (attrs.subText2Style != null)
            {
                textItemAttrs.subText2Style = attrs.subText2Style;
            }

            if (attrs.iconTextStyle != null)
            {
                textItemAttrs.iconTextStyle = attrs.iconTextStyle;
            }

            if (attrs.textAreaRatio.HasValue)
            {
                textItemAttrs.textAreaRatio = attrs.textAreaRatio;
            }

            if (attrs.mainSubTextGap.HasValue)
            {
                textItemAttrs.mainSubTextGap = attrs.mainSubTextGap;
            }

            if (attrs.iconTextGap.HasValue)
            {
                textItemAttrs.iconTextGap = attrs.iconTextGap;
            }

            if (attrs.checkIconGap.HasValue)
            {
                textItemAttrs.checkIconGap = attrs.checkIconGap;
            }

            if (attrs.enlargeState.HasValue)
            {
                textItemAttrs.enlargeState = attrs.enlargeState;
            }

            if (attrs.highContrastState.HasValue)
            {
                textItemAttrs.highContrastState = attrs.highContrastState;
            }

            if (attrs.mainTextHeight.HasValue)
            {
                textItemAttrs.mainTextHeight = attrs.mainTextHeight;
            }

            if (attrs.subText1Height.HasValue)
            {
                textItemAttrs.subText1Height = attrs.subText1Height;
            }

            if (attrs.checkIconWidth.HasValue)
            {
                textItemAttrs.checkIconWidth = attrs.checkIconWidth;
            }

            if (attrs.checkIconPosition != null)
            {
                textItemAttrs.checkIconPosition = attrs.checkIconPosition;
            }

            if (attrs.bgColorForSelectedOptional != null)
            {
                textItemAttrs.bgColorForSelectedOptional = attrs.bgColorForSelectedOptional;
            }

            if (attrs.normalOptionalBorder != null)
            {
                textItemAttrs.normalOptionalBorder = attrs.normalOptionalBorder;
            }

            if (attrs.normalOptionalBorderFor9Patch != null)
            {
                textItemAttrs.normalOptionalBorderFor9Patch = attrs.normalOptionalBorderFor9Patch;
            }

            if (attrs.normalOptionalURL != null)
            {
                textItemAttrs.normalOptionalURL = attrs.normalOptionalURL;
            }
        }

        /// <summary>
        /// Values merged by UpdateInternalAttrs and UpdateAnimationAttrs reach the views only
        /// through this call. The background and list line are applied first, then the icons, then
        /// the texts, and finally components, check box and animation.
        /// </summary>
        private void ApplyAttributes()
        {
            TNLog.I("Apply Attributes");
            //Apply bgView
            ApplyBgView();

            //Apply listLineView
            ApplyListLineView();

            ApplyMainIcon();

            ApplyCheckIcon();

            ApplyInformationIcon();

            ApplyMainText();

            ApplySubText1();

            ApplySubText2();

            ApplyIconText();

            ApplyComponents();

            ApplyCheckBox();

            ApplyAnimation();
        }

        /// <summary>
        /// Chooses the background image from the state. Focus takes priority. Otherwise, the
        /// selected image is used only when the item is selected and either the style is
        /// WhiteSingleline05 or WhiteSingleline06, or the style is one of the three Expand styles
        /// with selectedType Optional. Every other case gets the normal image. Returns at once when
        /// no background view exists.
        /// </summary>
        private void ApplyBgView()
        {
            if (backgroundView == null)
            {
                return;
            }


            TNLog.I("Apply BGView");

            if (isFocused)
            {
                UpdateBGImage(CurrentState.Focused);
            }
            else
            {
                var stateType = StyleTypeState();
                // Example trace: isSelected is true, the style is WhiteSingleline02_Expand and
                // selectedType is not Optional, so the condition fails and the normal image is
                // used.
                if (isSelected && (stateType == TypeState.WhiteSingleline05
                    || stateType == TypeState.WhiteSingleline06
                    || ((stateType == TypeState.WhiteSingleline01_Expand
                    || stateType == TypeState.WhiteSingleline02_Expand
                    || stateType == TypeState.WhiteMultiline01_Expand) && selectedType == SelectedTypes.Optional)))
                {
                    // A focus-out animation that is still playing is stopped with the Cancel end
                    // action before the selected image is set, so it does not keep running over
                    // the selected background.
                    if (focusOutAni != null)
                    {
                        if (focusOutAni.State == AnimationPlayer.States.Playing)
                        {
                            focusOutAni.Stop(AnimationPlayer.EndActions.Cancel);
                        }
                    }

                    UpdateBGImage(CurrentState.Selected);
                }
                else
                {
                    UpdateBGImage(CurrentState.Normal);
                }
            }

            // Set after every branch, so whatever opacity the view held before is overwritten with
            // fully opaque.
            backgroundView.Opacity = 1.0f;
        }

        /// <summary>
        /// InitializeListLineView is called before the null checks, so it runs even when no list
        /// line attributes are stored; the image and size are then set only from the parts that are
        /// present.
        /// </summary>
        private void ApplyListLineView()
        {
            InitializeListLineView();

            TNLog.I("Apply ListLineView");

            if (textItemAttrs.ListLineImageAttrs == null || listLineView == null)
            {
                return;
            }

            if (textItemAttrs.ListLineImageAttrs.ResourceURL != null)
            {
                string url = textItemAttrs.ListLineImageAttrs.ResourceURL;
                TNLog.I("url = " + url);
                listLineView.SetImage(url);
            }

            if (textItemAttrs.ListLineImageAttrs.Size != null)
            {
                float width = textItemAttrs.ListLineImageAttrs.Size.Width;
                float height = textItemAttrs.ListLineImageAttrs.Size.Height;
                TNLog.I("width = " + width + ", height = " + height);
                // The float size is truncated by the int cast, so a width of 1919.7 becomes 1919.
                listLineView.Size2D = new Size2D((int)width, (int)height);
            }
        }

        /// <summary>
        /// Sets the main icon's image, size, position and visibility. The image comes from
        /// mainIconURL when set, and otherwise from the attribute ResourceURL. When mainIconSize is
        /// set, it gives the size, and a styled item computes its own position. Without
        /// mainIconSize, both size and position come from MainIconAttrs. In every positioned case,
        /// x is pushed right by UsedSpaceByCheckBox. Returns before initialising anything when
        /// MainIconAttrs is null.
        /// </summary>
        private void ApplyMainIcon()
        {
            if (textItemAttrs.MainIconAttrs == null)
            {
                return;
            }

            InitializeMainIcon();

            TNLog.I("Apply MainIcon");

            if (mainIconURL != null)
            {
                TNLog.I("mainIconURL = " + mainIconURL);
                mainIcon.SetImage(mainIconURL);
            }
            else
            {
                if (textItemAttrs.MainIconAttrs.ResourceURL != null)
                {
                    string url = textItemAttrs.MainIconAttrs.ResourceURL;
                    TNLog.I("MainIconAttrs.ResourceURL = " + url);
                    mainIcon.SetImage(url);
                }
            }

            var stateType = StyleTypeState();
            TNLog.I("typeState = " + stateType);

            if (mainIconSize != null)
            {
                int width = mainIconSize.Width;
                int height = mainIconSize.Height;
                TNLog.I("mainIconSize, width = " + width + ", height = " + height);
                mainIcon.Size2D = new Size2D(width, height);

                // The item's own height, used as the box in which the icon is centred vertically.
                float componentHeight = Size2D.Height;
                float paddingLeft = 0.0f;
                float paddingTop = 0.0f;

                //calculate padding top according to type.
                if (stateType != TypeState.None)
                {
                    // For styled items the left inset is parentGap, or 0 when it is unset; the
                    // attribute Position is ignored on this path.
                    if (textItemAttrs.parentGap.HasValue)
                    {
                        paddingLeft = textItemAttrs.parentGap.Value;
                    }

                    if ((stateType == TypeState.WhiteMultiline01
                        || stateType == TypeState.WhiteMultiline01_Expand)
                        && mainIconType == MainIconTypes.Small)
                    {
                        float mainTextHeight = 0.0f;
                        if (textItemAttrs.mainTextHeight.HasValue)
                        {
                            mainTextHeight = textItemAttrs.mainTextHeight.Value;
                        }

                        float subText1Height = 0.0f;
                        if (textItemAttrs.subText1Height.HasValue)
                        {
                            subText1Height = textItemAttrs.subText1Height.Value;
                        }

                        float mainSubTextGap = 0.0f;
                        if (textItemAttrs.mainSubTextGap.HasValue)
                        {
                            mainSubTextGap = textItemAttrs.mainSubTextGap.Value;
                        }

                        // Centres the stacked main text, gap and sub text in the item, then
                        // centres the icon on the main text line. Example: item 120, main text 40,
                        // sub text 30, gap 10, icon 24 gives (120-40-30-10)/2 + (40-24)/2 = 20 + 8
                        // = 28.
                        paddingTop = (componentHeight - mainTextHeight - subText1Height - mainSubTextGap) / 2 + (mainTextHeight - height) / 2;
                    }
                    else
                    {
                        // Plain vertical centring in the item; an item of height 120 with an icon
                        // of height 48 gives (120-48)/2 = 36.
                        paddingTop = (componentHeight - height) / 2;
                    }

                    TNLog.I("mainIconHeight = " + height + ", x = " + paddingLeft + ", y = " + paddingTop);
                }
                else
                {
                    // With style None and no attribute Position, both insets stay 0, so the icon
                    // sits at the top left apart from the check box shift.
                    if (textItemAttrs.MainIconAttrs.Position != null)
                    {
                        paddingLeft = textItemAttrs.MainIconAttrs.Position.X;
                        paddingTop = textItemAttrs.MainIconAttrs.Position.Y;
                    }
                }

                TNLog.I("x = " + paddingLeft + ", y = " + paddingTop);
                mainIcon.Position = new Position(paddingLeft + UsedSpaceByCheckBox(), paddingTop, 0);
            }
            else
            {
                // On this path the position is written only when a Position is present; otherwise
                // the icon keeps whatever position it already had.
                if (textItemAttrs.MainIconAttrs.Size != null)
                {
                    float width = textItemAttrs.MainIconAttrs.Size.Width;
                    float height = textItemAttrs.MainIconAttrs.Size.Height;
                    TNLog.I("MainIconAttrs.Size, width = " + width + ", height = " + height);
                    mainIcon.Size2D = new Size2D((int)width, (int)height);
                }

                if (textItemAttrs.MainIconAttrs.Position != null)
                {
                    float paddingLeft = textItemAttrs.MainIconAttrs.Position.X;
                    float paddingTop = textItemAttrs.MainIconAttrs.Position.Y;
                    TNLog.I("x = " + paddingLeft + ", y = " + paddingTop);
                    mainIcon.Position = new Position(paddingLeft + UsedSpaceByCheckBox(), paddingTop, 0);
                }
            }

            TNLog.I("isMainIconEnabled = " + isMainIconEnabled);
            // Because && binds tighter than ||, the Small check applies only to the two
            // Multiline01 styles; the listed single-line styles follow isMainIconEnabled
            // regardless of icon type. Styles not matched by either branch leave the icon's
            // visibility unchanged.
            if (stateType == TypeState.WhiteSingleline01
                || stateType == TypeState.WhiteSingleline01_Expand
                || stateType == TypeState.WhiteSingleline03
                || stateType == TypeState.WhiteSingleline05
                || stateType == TypeState.WhiteSingleline06
                || (stateType == TypeState.WhiteMultiline01
                    || stateType == TypeState.WhiteMultiline01_Expand) 
                && mainIconType == MainIconTypes.Small)
            {
                if (isMainIconEnabled)
                {
                    mainIcon.Show();
                }
                else
                {
                    mainIcon.Hide();
                }
            }
            else if ((stateType == TypeState.WhiteMultiline01 
                || stateType == TypeState.WhiteMultiline01_Expand) 
                && mainIconType == MainIconTypes.Large)
            {
                mainIcon.Show();
            }

            // For right-to-left layouts the relayout runs last, after the left-to-right size and
            // position above have been set.
            if (uiDirection == UIDirection.RTL)
            {
                RelayoutMainIcon();
            }
        }

        /// <summary>
        /// Returns before InitializeMainText when no main text attributes exist, so no main text
        /// view is set up. The size step records mainTextWidth before the position, content, scroll
        /// and markup steps run.
        /// </summary>
        private void ApplyMainText()
        {
            if (textItemAttrs.MainTextAttrs == null)
            {
                return;
            }

            InitializeMainText();
            TNLog.I("Apply MainText");

            ApplyMainTextSize();

            ApplyMainTextPosition();

            ApplyMainTextContent();

            ApplyMainTextCommonAttrs();

            UpdateMainTextScroll();

            ApplyMainTextMarkup();
        }

        /// <summary>
        /// Starts from the attribute size, or 0 by 0 when absent, and narrows the width by the
        /// space that other parts reserve for the current style. Height is never adjusted. Styles
        /// outside both lists, including None, keep the attribute width unchanged; for None the
        /// offset is 0 anyway.
        /// </summary>
        private void ApplyMainTextSize()
        {
            if (mainText == null || textItemAttrs.MainTextAttrs == null)
            {
                return;
            }

            TNLog.I("Apply MainText Size");

            var stateType = StyleTypeState();
            float offsetWidth = 0.0f;
            if (stateType != TypeState.None)
            {
                offsetWidth = UsedSpaceForStyle(stateType);
                TNLog.I("offsetWidth = " + offsetWidth);
            }

            float width = 0.0f;
            float height = 0.0f;

            if (textItemAttrs.MainTextAttrs.Size != null)
            {
                width = textItemAttrs.MainTextAttrs.Size.Width;
                height = textItemAttrs.MainTextAttrs.Size.Height;

                TNLog.I("width = " + width + ", height = " + height);
            }
            
            if (stateType == TypeState.WhiteSingleline03
                || stateType == TypeState.WhiteSingleline04
                || stateType == TypeState.WhiteSingleline05)
            {
                // With WhiteSingleline05 and no sub text view, the main text takes the sub text's
                // space and its gap. Example: width 1000, offset 200 and gap 20 give 1000 - 200 +
                // 20 = 820.
                if (stateType == TypeState.WhiteSingleline05 && subText1 == null)
                {
                    float mainSubTextGap = 0.0f;
                    if (textItemAttrs.mainSubTextGap.HasValue)
                    {
                        mainSubTextGap = textItemAttrs.mainSubTextGap.Value;
                    }

                    width = width - offsetWidth + mainSubTextGap;
                    TNLog.I("width = " + width + "type is WhiteSingleline05, subText1 is null, mainText will extend to the SubText1's space.");
                }
                else
                {
                    // The ratio comes from mainTextOccupyRatio first, then textAreaRatio, then
                    // defaults to 1.0. Example: width 1000, offset 200 and ratio 0.6 give (1000 -
                    // 200) * 0.6 = 480.
                    float textAreaRatio = 1.0f;
                    if (mainTextOccupyRatio.HasValue)
                    {
                        textAreaRatio = mainTextOccupyRatio.Value;
                    }
                    else
                    {
                        if (textItemAttrs.textAreaRatio.HasValue)
                        {
                            textAreaRatio = textItemAttrs.textAreaRatio.Value;
                        }
                    }

                    width = (width - offsetWidth) * textAreaRatio;
                    TNLog.I("width = " + width + ", ratio = " + textAreaRatio);
                }
            }
            else if (stateType == TypeState.WhiteSingleline01
                     || stateType == TypeState.WhiteSingleline01_Expand
                     || stateType == TypeState.WhiteSingleline02
                     || stateType == TypeState.WhiteSingleline02_Expand
                     || stateType == TypeState.WhiteSingleline06
                     || stateType == TypeState.WhiteMultiline01
                     || stateType == TypeState.WhiteMultiline01_Expand
                     || stateType == TypeState.WhiteMultiline02
                     || stateType == TypeState.WhiteMultiline03)
            {
                // For these styles the text gets everything left after the offset. With
                // selectedType Optional, the check icon's share is added back; it is nonzero only
                // for WhiteSingleline01_Expand, or WhiteMultiline01_Expand with a small icon.
                width = width - offsetWidth;
                if (selectedType == SelectedTypes.Optional)
                {
                    width += UsedSpaceForCheckIcon(stateType);
                }
            }

            TNLog.I("result Size, width = " + width + ", height = " + height);
            // The view size is truncated to whole pixels, but mainTextWidth keeps the unrounded
            // float, so the two can differ by the fraction.
            mainText.Size2D = new Size2D((int)width, (int)height);

            mainTextWidth = width;
        }

        /// <summary>
        /// Returns check icon width plus siblingGap for WhiteSingleline01_Expand, or
        /// WhiteMultiline01_Expand with a small icon, and 0 for every other case. The width here
        /// comes from CheckIconAttrs.Size, while UsedSpaceForStyle reads the separate
        /// checkIconWidth field. Example: width 40 and gap 12 give 52.
        /// </summary>
        private float UsedSpaceForCheckIcon(TypeState state)
        {
            float widthUsed = 0.0f;
            if (state == TypeState.WhiteSingleline01_Expand
                || (state == TypeState.WhiteMultiline01_Expand && mainIconType == MainIconTypes.Small))
            {
                float checkIconWidth = 0.0f;
                if (textItemAttrs.CheckIconAttrs != null)
                {
                    if (textItemAttrs.CheckIconAttrs.Size != null)
                    {
                        checkIconWidth = textItemAttrs.CheckIconAttrs.Size.Width;
                    }
                }

                float siblingGap = 0.0f;
                if (textItemAttrs.siblingGap.HasValue)
                {
                    siblingGap = textItemAttrs.siblingGap.Value;
                }

                widthUsed = checkIconWidth + siblingGap;
            }

            return widthUsed;
        }

        /// <summary>
        /// Sums the horizontal space reserved beside the main text. The base is the main icon's
        /// space plus the check box's space. WhiteSingleline06 adds a component width and
        /// siblingGap. The Multiline01 styles with a small icon add checkIconWidth and siblingGap.
        /// WhiteMultiline02, WhiteMultiline03 and the Multiline01 styles with a large icon add
        /// nothing more. Every other style adds the information icon's space.
        /// </summary>
        private float UsedSpaceForStyle(TypeState state)
        {
            float widthUsed = 0.0f;

            widthUsed = UsedSpaceByMainIcon(state) + UsedSpaceByCheckBox();

            TNLog.I("add UsedSpaceByMainIcon, widthUsed = " + widthUsed);

            if (state == TypeState.WhiteSingleline06)
            {
                float siblingGap = 0.0f;
                if (textItemAttrs.siblingGap.HasValue)
                {
                    siblingGap = textItemAttrs.siblingGap.Value;
                }

                // An explicit componentWidth wins but counts only when a component type is set.
                // Without it, the width comes from the attributes of a progress bar, switch or
                // slider; any other type adds nothing.
                if (componentWidth.HasValue)
                {
                    if (componentTypes != ComponentTypes.None)
                    {
                        widthUsed += componentWidth.Value;
                        TNLog.I("componentWidth = " + componentWidth.Value);
                    }
                }
                else
                {
                    if (componentTypes == ComponentTypes.ProgressBar)
                    {
                        if (textItemAttrs.ProgressBarViewAttrs != null)
                        {
                            float progressBarWidth = 0.0f;
                            if (textItemAttrs.ProgressBarViewAttrs.Size != null)
                            {
                                progressBarWidth = textItemAttrs.ProgressBarViewAttrs.Size.Width;
                            }

                            widthUsed += progressBarWidth;
                            TNLog.I("ProgressBar width = " + progressBarWidth);
                        }
                    }
                    else if (componentTypes == ComponentTypes.Switch)
                    {
                        if (textItemAttrs.SwitchViewAttrs != null)
                        {
                            float switchWidth = 0.0f;
                            if (textItemAttrs.SwitchViewAttrs.Size != null)
                            {
                                switchWidth = textItemAttrs.SwitchViewAttrs.Size.Width;
                            }

                            widthUsed += switchWidth;
                            TNLog.I("Switch width = " + switchWidth);
                        }
                    }
                    else if (componentTypes == ComponentTypes.Slider)
                    {
                        if (textItemAttrs.SliderViewAttrs != null)
                        {
                            float sliderWidth = 0.0f;
                            if (textItemAttrs.SliderViewAttrs.Size != null)
                            {
                                sliderWidth = textItemAttrs.SliderViewAttrs.Size.Width;
                            }

                            widthUsed += sliderWidth;
                            TNLog.I("Slider width = " + sliderWidth);
                        }
                    }
                }

                // siblingGap is added for this style even when no component width was counted.
                // Example: icon space 80, no check box, switch 100 and gap 12 give 192.
                widthUsed += siblingGap;
            }
            else if (state == TypeState.WhiteMultiline01
                     || state == TypeState.WhiteMultiline01_Expand
                     || state == TypeState.WhiteMultiline02
                     || state == TypeState.WhiteMultiline03)
            {
                if ((state == TypeState.WhiteMultiline01
                     || state == TypeState.WhiteMultiline01_Expand)
                    && mainIconType == MainIconTypes.Small)
                {
                    float checkIconWidth = 0.0f;
                    if (textItemAttrs.checkIconWidth.HasValue)
                    {
                        checkIconWidth = textItemAttrs.checkIconWidth.Value;
                    }

                    float siblingGap = 0.0f;
                    if (textItemAttrs.siblingGap.HasValue)
                    {
                        siblingGap = textItemAttrs.siblingGap.Value;
                    }

                    widthUsed += checkIconWidth + siblingGap;
                }
            }
            else
            {
                widthUsed += UsedSpaceByInformationIcon(state);
                TNLog.I("add UsedSpaceByInformationIcon, widthUsed = " + widthUsed);
            }

            return widthUsed;
        }

        /// <summary>
        /// Space taken by the edit-mode check box: siblingGap plus its attribute width. Missing
        /// attributes count as 0, and unlike the other methods here a null textItemAttrs is
        /// tolerated.
        /// </summary>
        private float UsedSpaceByCheckBox()
        {
            float widthUsed = 0.0f;

            float siblingGap = 0.0f;
            if (textItemAttrs != null)
            {
                if (textItemAttrs.siblingGap.HasValue)
                {
                    siblingGap = textItemAttrs.siblingGap.Value;
                }
            }

            float checkBoxWidth = 0.0f;
            if (textItemAttrs != null)
            {
                if (textItemAttrs.CheckBoxViewAttrs != null)
                {
                    if (textItemAttrs.CheckBoxViewAttrs.Size != null)
                    {
                        checkBoxWidth = textItemAttrs.CheckBoxViewAttrs.Size.Width;
                    }
                }
            }

            // Both conditions are needed: a check box that exists outside edit mode reserves
            // nothing, so the main icon and text move back to the left. Example: gap 12 and width
            // 48 give 60.
            if (checkBox != null && isEditabled)
            {
                widthUsed = siblingGap + checkBoxWidth;
            }
            else
            {
                widthUsed = 0.0f;
            }

            return widthUsed;
        }
        #endregion
    }
}
