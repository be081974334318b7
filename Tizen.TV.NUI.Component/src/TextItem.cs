/*
 * Builds the child views of a TextItem on demand under rootView and merges incoming attribute sets
 * into the stored textItemAttrs. Most creators check their field first, so calling them again does
 * nothing once the view exists. The progress bar, switch and slider are exclusive: each creator
 * disposes the other two before making its own. UpdateAttributes checks for null, then passes the
 * same Attributes object to per-part merge methods. Image and component parts copy only their
 * non-null fields, while text parts are replaced whole by a clone. rootView must exist before any
 * creator runs, and informationRootView must exist before the information icons are built.
 */
using System.Collections.Generic;

using Tizen.NUI;
using Tizen.NUI.BaseComponents;


namespace Tizen.TV.NUI
{
    public partial class TextItem : Control
    {
        /// <summary>
        /// Creates the divider image only when none exists and the list-line flag is on. If the
        /// flag is off, the call does nothing, and turning it on later needs another call. The line
        /// fills the parent's width, keeps a fixed height, and is pinned bottom-left, so its height
        /// setting alone decides how far it reaches up from the bottom edge.
        /// </summary>
        private void InitializeListLineView()
        {
            if (listLineView == null && isListLineEnabled == true)
            {
                TNLog.I("Create ListLineView", "InitializeListLineView");
                listLineView = new Tizen.NUI.BaseComponents.ImageView()
                {
                    WidthResizePolicy = ResizePolicyType.FillToParent,
                    HeightResizePolicy = ResizePolicyType.Fixed,
                    PositionUsesPivotPoint = true,
                    ParentOrigin = ParentOrigin.BottomLeft,
                    PivotPoint = PivotPoint.BottomLeft,
                    Name = "ListLineView",
                };
                rootView.Add((Tizen.NUI.BaseComponents.View)listLineView);
            }
        }
        /// <summary>
        /// Creates the main icon once; later calls return at the null check. It uses a fixed size
        /// and is anchored top-left, so the size and position from MainIconAttrs place it relative
        /// to rootView's top-left corner.
        /// </summary>
        private void InitializeMainIcon()
        {
            if (mainIcon != null)
            {
                return;
            }
            TNLog.I("Create MainIcon", "InitializeMainIcon");
            mainIcon = new Tizen.NUI.BaseComponents.ImageView()
            {
                WidthResizePolicy = ResizePolicyType.Fixed,
                HeightResizePolicy = ResizePolicyType.Fixed,
                PositionUsesPivotPoint = true,
                ParentOrigin = ParentOrigin.TopLeft,
                PivotPoint = PivotPoint.TopLeft,
                Name = "MainIcon",
            };
            rootView.Add((Tizen.NUI.BaseComponents.View)mainIcon);
            // Moves the icon above the siblings already added to rootView, so text labels created
            // earlier do not draw over it.
            mainIcon.RaiseToTop();
        }
        /// <summary>
        /// Creates the main label once, anchored top-left with a fixed size.
        /// MatchSystemLanguageDirection lets the label follow the system's text direction instead
        /// of a fixed left-to-right layout.
        /// </summary>
        private void InitializeMainText()
        {
            if (mainText != null)
            {
                return;
            }
            TNLog.I("Create MainText", "InitializeMainText");
            mainText = new Tizen.NUI.BaseComponents.TextLabel()
            {
                WidthResizePolicy = ResizePolicyType.Fixed,
                HeightResizePolicy = ResizePolicyType.Fixed,
                PositionUsesPivotPoint = true,
                ParentOrigin = ParentOrigin.TopLeft,
                PivotPoint = PivotPoint.TopLeft,
                Name = "MainText",
                MatchSystemLanguageDirection = true
            };
            rootView.Add((Tizen.NUI.BaseComponents.View)mainText);
        }
        /// <summary>
        /// Creates the first sub label, with one extra rule tied to the style state. The state is
        /// read once and used both for the skip test and for the later relayout.
        /// </summary>
        private void InitializeSubText1()
        {
            if (subText1 != null)
            {
                return;
            }
            TypeState state = StyleTypeState();
            // In the WhiteSingleline05 style, with no content set for sub text 1, no label is made
            // and the field stays null. A later call, once content exists, will create it.
            if (state == TypeState.WhiteSingleline05 && this.subText1Content == null)
            {
                return;
            }
            TNLog.I("Create SubText1", "InitializeSubText1");
            subText1 = new Tizen.NUI.BaseComponents.TextLabel()
            {
                WidthResizePolicy = ResizePolicyType.Fixed,
                HeightResizePolicy = ResizePolicyType.Fixed,
                PositionUsesPivotPoint = true,
                ParentOrigin = ParentOrigin.TopLeft,
                PivotPoint = PivotPoint.TopLeft,
                Name = "SubText1",
                MatchSystemLanguageDirection = true
            };
            rootView.Add((Tizen.NUI.BaseComponents.View)subText1);
            // Only in the WhiteSingleline05 style, adding sub text 1 is followed by reapplying the
            // main text size and refreshing its scroll. The main label is therefore recomputed
            // after the new sibling is already in rootView.
            if (state == TypeState.WhiteSingleline05)
            {
                ApplyMainTextSize();
                UpdateMainTextScroll();
            }
        }
        /// <summary>
        /// Creates the second sub label once, with the same fixed-size, top-left setup and
        /// language-direction matching as the other labels.
        /// </summary>
        private void InitializeSubText2()
        {
            if (subText2 != null)
            {
                return;
            }
            TNLog.I("Create SubText2", "InitializeSubText2");
            subText2 = new Tizen.NUI.BaseComponents.TextLabel()
            {
                WidthResizePolicy = ResizePolicyType.Fixed,
                HeightResizePolicy = ResizePolicyType.Fixed,
                PositionUsesPivotPoint = true,
                ParentOrigin = ParentOrigin.TopLeft,
                PivotPoint = PivotPoint.TopLeft,
                Name = "SubText2",
                MatchSystemLanguageDirection = true
            };
            rootView.Add((Tizen.NUI.BaseComponents.View)subText2);
        }
        /// <summary>
        /// Creates the icon label once and raises it above existing siblings, as is done for the
        /// main and check icons.
        /// </summary>
        private void InitializeIconText()
        {
            if (iconText != null)
            {
                return;
            }
            TNLog.I("Create IconText", "InitializeIconText");
            iconText = new Tizen.NUI.BaseComponents.TextLabel()
            {
                WidthResizePolicy = ResizePolicyType.Fixed,
                HeightResizePolicy = ResizePolicyType.Fixed,
                PositionUsesPivotPoint = true,
                ParentOrigin = ParentOrigin.TopLeft,
                PivotPoint = PivotPoint.TopLeft,
                Name = "IconText",
                MatchSystemLanguageDirection = true
            };
            rootView.Add((Tizen.NUI.BaseComponents.View)iconText);
            iconText.RaiseToTop();
        }
        /// <summary>
        /// Creates the check icon once, anchored top-left with a fixed size, and raises it above
        /// the views already in rootView.
        /// </summary>
        private void InitializeCheckIcon()
        {
            if (checkIcon != null)
            {
                return;
            }
            TNLog.I("Create CheckIcon", "InitializeCheckIcon");
            checkIcon = new Tizen.NUI.BaseComponents.ImageView()
            {
                WidthResizePolicy = ResizePolicyType.Fixed,
                HeightResizePolicy = ResizePolicyType.Fixed,
                PositionUsesPivotPoint = true,
                ParentOrigin = ParentOrigin.TopLeft,
                PivotPoint = PivotPoint.TopLeft,
                Name = "CheckIcon"
            };
            rootView.Add((Tizen.NUI.BaseComponents.View)checkIcon);
            checkIcon.RaiseToTop();

        }
        /// <summary>
        /// Creates the container for the information icons. It fills rootView and is centred on it.
        /// There is no null guard here, unlike the other creators, so each call adds another view
        /// and reassigns the field.
        /// </summary>
        private void InitializeInformationRootView()
        {
            TNLog.I("Create InformationRootView", "InitializeInformationRootView");
            informationRootView = new Tizen.NUI.BaseComponents.View()
            {
                WidthResizePolicy = ResizePolicyType.FillToParent,
                HeightResizePolicy = ResizePolicyType.FillToParent,
                PositionUsesPivotPoint = true,
                ParentOrigin = ParentOrigin.Center,
                PivotPoint = PivotPoint.Center,
                Name = "InformationRootView"
            };
            rootView.Add((Tizen.NUI.BaseComponents.View)informationRootView);
        }
        /// <summary>
        /// Rebuilds the information icons to match the URL array. Existing icons are removed from
        /// informationRootView and disposed first, then one new fixed-size, top-left image is
        /// created per URL. A null URL array returns at once and leaves any existing icons
        /// untouched.
        /// </summary>
        private void InitializeInformationIcon()
        {
            if (informationIconURLArray == null)
            {
                return;
            }

            int urlArrayLength = informationIconURLArray.Length;
            TNLog.I("Create InformationIcon, urlArrayLength = " + urlArrayLength, "InitializeInformationIcon");
            // At most four icons are allowed. With five URLs the method logs and returns before
            // the teardown, so the previous icons stay as they were.
            if (urlArrayLength < 0 || urlArrayLength > 4)
            {
                TNLog.I("urlArrayLength is out of range.", "InitializeInformationIcon");
                return;
            }

            int newLength = 0;
            if (informationIconArray == null)
            {
                newLength = urlArrayLength;
            }
            else
            {
                // Each old icon is detached from informationRootView before it is disposed, and
                // its slot is cleared. The array reference is then dropped, so nothing keeps
                // pointing at disposed views.
                int iconArrayLength = informationIconArray.Length;
                TNLog.I("iconArrayLength = " + iconArrayLength + ", urlArrayLength = " + urlArrayLength, "InitializeInformationIcon");
                for (uint i = 0; i < iconArrayLength; i++)
                {
                    informationRootView.Remove((Tizen.NUI.BaseComponents.View)informationIconArray[i]);
                    informationIconArray[i].Dispose();
                    informationIconArray[i] = null;
                }
                informationIconArray = null;
                newLength = urlArrayLength;
            }

            TNLog.I("newLength = " + newLength, "InitializeInformationIcon");
            // With an empty URL array the old icons are still torn down, but no new array is made
            // and informationIconArray stays null. For example, three URLs give three new images
            // in slots 0 to 2.
            if (newLength > 0)
            {
                informationIconArray = new Tizen.NUI.BaseComponents.ImageView[newLength];
                for (int i = 0; i < newLength; i++)
                {      
                    informationIconArray[i] = new Tizen.NUI.BaseComponents.ImageView()
                        {
                            WidthResizePolicy = ResizePolicyType.Fixed,
                            HeightResizePolicy = ResizePolicyType.Fixed,
                            PositionUsesPivotPoint = true,
                            ParentOrigin = ParentOrigin.TopLeft,
                            PivotPoint = PivotPoint.TopLeft
                        };
                    // Each icon is raised before it is added to informationRootView, so the raise
                    // runs before the icon has a parent.
                    informationIconArray[i].RaiseToTop();
                    informationRootView.Add(informationIconArray[i]);
                }
            }
        }
        /// <summary>
        /// Makes the progress bar the one active control. Any switch or slider is removed from
        /// rootView and disposed first. An existing progress bar is kept rather than rebuilt, so
        /// repeated calls keep the same instance.
        /// </summary>
        private void InitializeProgressBar()
        {
            if (switchObj != null)
            {
                rootView.Remove(switchObj);
                switchObj.Dispose();
                switchObj = null;
            }

            if (slider != null)
            {
                rootView.Remove(slider);
                slider.Dispose();
                slider = null;
            }

            if (progressBar == null)
            {
                progressBar = new ProgressBar
                {
                    WidthResizePolicy = ResizePolicyType.Fixed,
                    HeightResizePolicy = ResizePolicyType.Fixed,
                };
                rootView.Add(progressBar);
                progressBar.RaiseToTop();
            }
        }
        /// <summary>
        /// Makes the switch the one active control. Any progress bar or slider is detached and
        /// disposed first, and an existing switch is reused.
        /// </summary>
        private void InitializeSwitch()
        {
            if (progressBar != null)
            {
                rootView.Remove(progressBar);
                progressBar.Dispose();
                progressBar = null;
            }

            if (slider != null)
            {
                rootView.Remove(slider);
                slider.Dispose();
                slider = null;
            }

            if (switchObj == null)
            {
                // The switch is built from a null argument and gets only a fixed size here. Its
                // size and position are expected to come from the stored SwitchViewAttrs.
                switchObj = new Switch(null)
                {
                    WidthResizePolicy = ResizePolicyType.Fixed,
                    HeightResizePolicy = ResizePolicyType.Fixed,
                };
                rootView.Add(switchObj);
                switchObj.RaiseToTop();
            }
        }
        /// <summary>
        /// Makes the slider the one active control. Any progress bar or switch is detached and
        /// disposed first, and an existing slider is reused.
        /// </summary>
        private void InitializeSlider()
        {
            if (progressBar != null)
            {
                rootView.Remove(progressBar);
                progressBar.Dispose();
                progressBar = null;
            }

            if (switchObj != null)
            {
                rootView.Remove(switchObj);
                switchObj.Dispose();
                switchObj = null;
            }

            if (slider == null)
            {
                // The cast gives the null argument the type Slider.Attributes, which fixes the
                // constructor overload the call binds to.
                slider = new Slider((Slider.Attributes)null)
                {
                    WidthResizePolicy = ResizePolicyType.Fixed,
                    HeightResizePolicy = ResizePolicyType.Fixed,
                };
                rootView.Add(slider);
                slider.RaiseToTop();
            }
        }
        /// <summary>
        /// Creates the check box only in editable mode and only once. When the flag is false, no
        /// check box exists and the field stays null.
        /// </summary>
        private void InitializeCheckBox()
        {
            if (checkBox == null && isEditabled == true)
            {
                TNLog.I("create CheckBox", "InitializeCheckBox");
                checkBox = new CheckBox
                {
                    WidthResizePolicy = ResizePolicyType.Fixed,
                    HeightResizePolicy = ResizePolicyType.Fixed,
                    PositionUsesPivotPoint = true,
                    ParentOrigin = ParentOrigin.TopLeft,
                    PivotPoint = PivotPoint.TopLeft,
                };
                rootView.Add(checkBox);
            }
        }

        /// <summary>
        /// Creates each animation player only if its field is null, so repeated calls keep the
        /// existing players and their settings.
        /// </summary>
        private void InitializeAnimation()
        {
            TNLog.I("Create Animation", "InitializeAnimation");

            if (focusInAni == null)
            {
                focusInAni = new AnimationPlayer(AnimatorType.NUIAnimator);
                focusInAni.MotionType = TVMotionType.FocusIn;
            }

            if (focusOutAni == null)
            {
                focusOutAni = new AnimationPlayer(AnimatorType.NUIAnimator);
                focusOutAni.MotionType = TVMotionType.FocusOut;
                // The handler is attached inside the null guard, so it is added only once, when
                // the player is created. Repeated calls cannot subscribe it twice.
                focusOutAni.Finished += OnFocusOutAniFinished;
            }

            if (dimInAni == null)
            {
                // The dim players are bound to rootView when they are built. The focus and select
                // players get only their motion type here, with no target view.
                dimInAni = new AnimationPlayer(rootView, TVMotionType.DimIn, AnimatorType.NUIAnimator);
            }

            if (dimOutAni == null)
            {
                dimOutAni = new AnimationPlayer(rootView, TVMotionType.DimOut, AnimatorType.NUIAnimator);
            }

            if (selectedInAni == null)
            {
                selectedInAni = new AnimationPlayer(AnimatorType.NUIAnimator);
                selectedInAni.MotionType = TVMotionType.SelectIn;
            }

            if (selectedOutAni == null)
            {
                selectedOutAni = new AnimationPlayer(AnimatorType.NUIAnimator);
                selectedOutAni.MotionType = TVMotionType.SelectOut;
            }
        }
        
        /// <summary>
        /// Merges a new attribute set into textItemAttrs. A null argument does nothing. Otherwise
        /// each part merge runs in turn, and each one skips itself when its part of attrs is null.
        /// A call that carries only MainTextAttrs therefore changes only the stored main text
        /// settings.
        /// </summary>
        private void UpdateAttributes(Attributes attrs)
        {
            TNLog.I("Update Attributes", "UpdateAttributes");

            if (attrs == null)
            {
                return;
            }

            // The background merge runs first, then the list line, then the icons and text parts.
            // Components, animation and internal settings follow in that fixed order.
            UpdateBGViewAttrs(attrs);

            UpdateListLineViewAttrs(attrs);
            UpdateMainIconAttrs(attrs);
            UpdateCheckIconAttrs(attrs);
            UpdateInformationIconAttrs(attrs);
            UpdateMainTextAttrs(attrs);
            UpdateSubText1Attrs(attrs);
            UpdateSubText2Attrs(attrs);
            UpdateIconTextAttrs(attrs);

            UpdateComponentsAttrs(attrs);
            UpdateAnimationAttrs(attrs);
            UpdateInternalAttrs(attrs);
        }

        /// <summary>
        /// Creates the stored background attributes on first use, then copies only the fields that
        /// are set in attrs. For example, if attrs gives only Size, the stored URLArray, Border and
        /// BorderFor9Patch keep their earlier values. Values are assigned by reference, not copied.
        /// </summary>
        private void UpdateBGViewAttrs(Attributes attrs)
        {
            if (attrs.BGImageAttrs == null)
            {
                return;
            }
            if (textItemAttrs.BGImageAttrs == null)
            {
                textItemAttrs.BGImageAttrs = new BGImageAttributes();
            }
            TNLog.I("Update BGView Attributes", "UpdateBGViewAttrs");
            if (attrs.BGImageAttrs.URLArray != null)
            {
                textItemAttrs.BGImageAttrs.URLArray = attrs.BGImageAttrs.URLArray;
            }
            if (attrs.BGImageAttrs.Border != null)
            {
                textItemAttrs.BGImageAttrs.Border = attrs.BGImageAttrs.Border;
            }
            if (attrs.BGImageAttrs.Size != null)
            {
                textItemAttrs.BGImageAttrs.Size = attrs.BGImageAttrs.Size;
            }
            if (attrs.BGImageAttrs.BorderFor9Patch != null)
            {
                textItemAttrs.BGImageAttrs.BorderFor9Patch = attrs.BGImageAttrs.BorderFor9Patch;
            }
        }

        /// <summary>
        /// Same merge rule for the list line: the stored object is created on first use, and only a
        /// non-null ResourceURL or Size overwrites the stored one.
        /// </summary>
        private void UpdateListLineViewAttrs(Attributes attrs)
        {
            if (attrs.ListLineImageAttrs == null)
            {
                return;
            }
            if (textItemAttrs.ListLineImageAttrs == null)
            {
                textItemAttrs.ListLineImageAttrs = new ImageAttributes();
            }
            TNLog.I("Update ListLineView Attributes", "UpdateListLineViewAttrs");
            if (attrs.ListLineImageAttrs.ResourceURL != null)
            {
                textItemAttrs.ListLineImageAttrs.ResourceURL = attrs.ListLineImageAttrs.ResourceURL;
            }
            if (attrs.ListLineImageAttrs.Size != null)
            {
                textItemAttrs.ListLineImageAttrs.Size = attrs.ListLineImageAttrs.Size;
            }
        }

        /// <summary>
        /// Merges the main icon's size, position and resource URL. Each field is copied only when
        /// it is non-null, so a partial update keeps the rest.
        /// </summary>
        private void UpdateMainIconAttrs(Attributes attrs)
        {
            if (attrs.MainIconAttrs == null)
            {
                return;
            }
            if (textItemAttrs.MainIconAttrs == null)
            {
                textItemAttrs.MainIconAttrs = new ImageAttributes();
            }
            TNLog.I("Update MainIcon Attributes", "UpdateMainIconAttrs");
            if (attrs.MainIconAttrs.Size != null)
            {
                textItemAttrs.MainIconAttrs.Size = attrs.MainIconAttrs.Size;
            }
            if (attrs.MainIconAttrs.Position != null)
            {
                textItemAttrs.MainIconAttrs.Position = attrs.MainIconAttrs.Position;
            }
            if (attrs.MainIconAttrs.ResourceURL != null)
            {
                textItemAttrs.MainIconAttrs.ResourceURL = attrs.MainIconAttrs.ResourceURL;
            }
        }
        /// <summary>
        /// Text parts do not merge field by field. Once MainTextAttrs is present, the stored value
        /// is replaced by its Clone() cast to TextAttributes. Any field that is null in the
        /// incoming object ends up null in the stored one, even if it was set before.
        /// </summary>
        private void UpdateMainTextAttrs(Attributes attrs)
        {
            if (attrs.MainTextAttrs == null)
            {
                return;
            }
            if (textItemAttrs.MainTextAttrs == null)
            {
                textItemAttrs.MainTextAttrs = new TextAttributes();
            }
            TNLog.I("Update MainText Attributes", "UpdateMainTextAttrs");
            textItemAttrs.MainTextAttrs = attrs.MainTextAttrs.Clone() as TextAttributes;
        }
        /// <summary>
        /// Same whole-replacement rule for sub text 1: the stored attributes become a clone of the
        /// incoming ones.
        /// </summary>
        private void UpdateSubText1Attrs(Attributes attrs)
        {
            if (attrs.SubText1Attrs == null)
            {
                return;
            }
            if (textItemAttrs.SubText1Attrs == null)
            {
                textItemAttrs.SubText1Attrs = new TextAttributes();
            }
            TNLog.I("Update SubText1 Attributes", "UpdateSubText1Attrs");
            textItemAttrs.SubText1Attrs = attrs.SubText1Attrs.Clone() as TextAttributes;
        }
        /// <summary>
        /// Same whole-replacement rule for sub text 2.
        /// </summary>
        private void UpdateSubText2Attrs(Attributes attrs)
        {
            if (attrs.SubText2Attrs == null)
            {
                return;
            }
            if (textItemAttrs.SubText2Attrs == null)
            {
                textItemAttrs.SubText2Attrs = new TextAttributes();
            }
            TNLog.I("Update SubText2 Attributes", "UpdateSubText2Attrs");
            textItemAttrs.SubText2Attrs = attrs.SubText2Attrs.Clone() as TextAttributes;
        }
        /// <summary>
        /// Same whole-replacement rule for the icon text.
        /// </summary>
        private void UpdateIconTextAttrs(Attributes attrs)
        {
            if (attrs.IconTextAttrs == null)
            {
                return;
            }
            if (textItemAttrs.IconTextAttrs == null)
            {
                textItemAttrs.IconTextAttrs = new TextAttributes();
            }
            TNLog.I("Update IconText Attributes", "UpdateIconTextAttrs");
            textItemAttrs.IconTextAttrs = attrs.IconTextAttrs.Clone() as TextAttributes;
        }
        /// <summary>
        /// Merges the check icon's size, position and resource URL field by field, like the main
        /// icon. A field left null keeps its stored value.
        /// </summary>
        private void UpdateCheckIconAttrs(Attributes attrs)
        {
            if (attrs.CheckIconAttrs == null)
            {
                return;
            }
            if (textItemAttrs.CheckIconAttrs == null)
            {
                textItemAttrs.CheckIconAttrs = new ImageAttributes();
            }
            TNLog.I("Update CheckIcon Attributes", "UpdateCheckIconAttrs");
            if (attrs.CheckIconAttrs.Size != null)
            {
                textItemAttrs.CheckIconAttrs.Size = attrs.CheckIconAttrs.Size;
            }
            if (attrs.CheckIconAttrs.Position != null)
            {
                textItemAttrs.CheckIconAttrs.Position = attrs.CheckIconAttrs.Position;
            }
            if (attrs.CheckIconAttrs.ResourceURL != null)
            {
                textItemAttrs.CheckIconAttrs.ResourceURL = attrs.CheckIconAttrs.ResourceURL;
            }
        }

        /// <summary>
        /// Merges per-icon size, position and URL from the incoming array into the entries of the
        /// stored array with the same index. It writes into the stored array's elements, so those
        /// entries must already exist for every index being merged.
        /// </summary>
        private void UpdateInformationIconAttrs(Attributes attrs)
        {
            if (attrs.InformationIconAttrs == null)
            {
                return;
            }
            if (textItemAttrs.InformationIconAttrs == null)
            {
                textItemAttrs.InformationIconAttrs = new InformationIconAttributes();
            }
            TNLog.I("Update InformationIcon Attributes", "UpdateInformationIconAttrs");
            if (attrs.InformationIconAttrs.IconAttributesArray != null)
            {
                int length = attrs.InformationIconAttrs.IconAttributesArray.Length;
                TNLog.I("IconAttributesArray, length = " + length, "UpdateInformationIconAttrs");
                // Entries past the fourth are ignored. With six incoming entries, only indices 0
                // to 3 are merged, which matches the four-icon limit in InitializeInformationIcon.
                if (length > 4) length = 4;
                for (uint i = 0; i < length; i++)
                {
                    TNLog.I("i = " + i, "UpdateInformationIconAttrs");
                    // A null entry leaves the stored entry at that index unchanged, so an array
                    // like {null, x} updates only the second icon.
                    if (attrs.InformationIconAttrs.IconAttributesArray[i] == null)
                    {
                        continue;
                    }
                    if (attrs.InformationIconAttrs.IconAttributesArray[i].Size != null)
                    {
                        textItemAttrs.InformationIconAttrs.IconAttributesArray[i].Size = attrs.InformationIconAttrs.IconAttributesArray[i].Size;
                    }
                    if (attrs.InformationIconAttrs.IconAttributesArray[i].Position != null)
                    {
                        textItemAttrs.InformationIconAttrs.IconAttributesArray[i].Position = attrs.InformationIconAttrs.IconAttributesArray[i].Position;
                    }
                    if (attrs.InformationIconAttrs.IconAttributesArray[i].ResourceURL != null)
                    {
                        textItemAttrs.InformationIconAttrs.IconAttributesArray[i].ResourceURL = attrs.InformationIconAttrs.IconAttributesArray[i].ResourceURL;
                    }
                }
            }
        }

        /// <summary>
        /// Merges the settings for the progress bar, switch, slider and check box. Each block runs
        /// on its own and follows the same rule: the stored holder is created on first use, then
        /// the inner attributes, size and position are copied only when they are non-null.
        /// </summary>
        private void UpdateComponentsAttrs(Attributes attrs)
        {
            if (attrs.ProgressBarViewAttrs != null)
            {
                if (textItemAttrs.ProgressBarViewAttrs == null)
                {
                    textItemAttrs.ProgressBarViewAttrs = new ProgressBarViewAttributes();
                }
                TNLog.I("Update ProgressBar Attributes", "UpdateComponentsAttrs");
                if (attrs.ProgressBarViewAttrs.ProgressBarAttrs != null)
                {
                    textItemAttrs.ProgressBarViewAttrs.ProgressBarAttrs = attrs.ProgressBarViewAttrs.ProgressBarAttrs;
                }
                if (attrs.ProgressBarViewAttrs.Size != null)
                {
                    textItemAttrs.ProgressBarViewAttrs.Size = attrs.ProgressBarViewAttrs.Size;
                }
                if (attrs.ProgressBarViewAttrs.Position != null)
                {
                    textItemAttrs.ProgressBarViewAttrs.Position = attrs.ProgressBarViewAttrs.Position;
                }
            }
            // Switch settings are stored even when the active control is the progress bar or
            // slider, so they are ready if the switch is created later.
            if (attrs.SwitchViewAttrs != null)
            {
                if (textItemAttrs.SwitchViewAttrs == null)
                {
                    textItemAttrs.SwitchViewAttrs = new SwitchViewAttributes();
                }
                TNLog.I("Update Switch Attributes", "UpdateComponentsAttrs");
                if (attrs.SwitchViewAttrs.SwitchAttrs != null)
                {
                    textItemAttrs.SwitchViewAttrs.SwitchAttrs = attrs.SwitchViewAttrs.SwitchAttrs;
                }
                if (attrs.SwitchViewAttrs.Size != null)
                {
                    textItemAttrs.SwitchViewAttrs.Size = attrs.SwitchViewAttrs.Size;
                }
                if (attrs.SwitchViewAttrs.Position != null)
                {
                    textItemAttrs.SwitchViewAttrs.Position = attrs.SwitchViewAttrs.Position;
                }
            }
            // Slider settings are merged the same way, whichever control is active.
            if (attrs.SliderViewAttrs != null)
            {
                if (textItemAttrs.SliderViewAttrs == null)
                {
                    textItemAttrs.SliderViewAttrs = new SliderViewAttributes();
                }
                TNLog.I("Update Slider Attributes", "UpdateComponentsAttrs");
                if (attrs.SliderViewAttrs.SliderAttrs != null)
                {
                    textItemAttrs.SliderViewAttrs.SliderAttrs = attrs.SliderViewAttrs.SliderAttrs;
                }
                if (attrs.SliderViewAttrs.Size != null)
                {
                    textItemAttrs.SliderViewAttrs.Size = attrs.SliderViewAttrs.Size;
                }
                if (attrs.SliderViewAttrs.Position != null)
                {
                    textItemAttrs.SliderViewAttrs.Position = attrs.SliderViewAttrs.Position;
                }
            }
            // Check box settings are merged even when the item is not editable and no check box
            // exists.
            if (attrs.CheckBoxViewAttrs != null)
            {
                if (textItemAttrs.CheckBoxViewAttrs == null)
                {
                    textItemAttrs.CheckBoxViewAttrs = new CheckBoxViewAttributes();
                }
                TNLog.I("Update CheckBox Attributes", "UpdateComponentsAttrs");
                if (attrs.CheckBoxViewAttrs.CheckBoxAttrs != null)
                {
                    textItemAttrs.CheckBoxViewAttrs.CheckBoxAttrs = attrs.CheckBoxViewAttrs.CheckBoxAttrs;
                }
                if (attrs.CheckBoxViewAttrs.Size != null)
                {
                    textItemAttrs.CheckBoxViewAttrs.Size = attrs.CheckBoxViewAttrs.Size;
                }
                if (attrs.CheckBoxViewAttrs.Position != null)
                {
                    textItemAttrs.CheckBoxViewAttrs.Position = attrs.CheckBoxViewAttrs.Position;
                }
            }
        }
    }
}
