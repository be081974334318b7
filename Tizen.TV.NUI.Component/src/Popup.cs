/*
 * Builds a modal TV popup control with a background image, a colour-blend mask view, a title label
 * and a row or column of buttons, and routes key, touch and focus input among those buttons.
 * Construction stores the given or styled Attributes and creates the background, mask and title
 * children. Buttons exist only after ButtonCount is set, and OnUpdate re-lays everything out when
 * attributes change. focusedIndex is the state shared by key handling, FocusedButtonIndex, click
 * dispatch and the focus callbacks, while rtlEnable mirrors both the horizontal button order and
 * the meaning of Left and Right.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Tizen.Applications;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.NUI
{
    /// <summary>
    /// Popup class
    /// </summary>
    public class Popup : Control
    {
        /// <summary>
        /// Current attributes that every Update* method reads; OnUpdate replaces it, and TitleText
        /// and SetButtonText write into it.
        /// </summary>
        private Tizen.TV.NUI.Popup.Attributes popupAttrs;
        /// <summary>
        /// Background image child; CreateButton sends it to the bottom so it stays behind all
        /// buttons.
        /// </summary>
        private ImageView bgImage = null;
        /// <summary>
        /// Plain view that only serves as the target of colorBlendEffect; it is sized from
        /// ColorPickMaskImageAttrs and kept just above the background.
        /// </summary>
        private View colorPickMask = null;
        private ColorBlendEffect colorBlendEffect = null;

        private TextLabel titleText = null;
        /// <summary>
        /// Holds exactly buttonCount buttons after CreateButton; it is replaced whenever
        /// ButtonCount changes to a positive value.
        /// </summary>
        private Button[] popupButton = null;
        private int buttonCount = 0;
        /// <summary>
        /// Index focused before the last FocusedButtonIndex change; it is used only to fill
        /// FromIndex of the focus-changed event.
        /// </summary>
        private int previousFocusedIndex = 0;
        /// <summary>
        /// Index of the logically focused button, which persists while the popup itself is
        /// unfocused so OnFocusGained can restore it.
        /// </summary>
        private int focusedIndex = 0;
        /// <summary>
        /// Subscribers to PopupEvent, invoked for button clicks and for arrow keys the popup does
        /// not consume.
        /// </summary>
        private EventHandler<PopupEventArgs> clickCallbacks;
        private EventHandler<FocusChangedEventArgs> focusChangedCbs;
        /// <summary>
        /// True when buttons are laid out and navigated right-to-left; set from the system
        /// direction here and updated by OnUIDirectionChagned.
        /// </summary>
        private bool rtlEnable;
#pragma warning disable CS0067
        /// <summary>
        /// Construtor with attribute parameter
        /// </summary>
        public Popup(Attributes attr) : base(attr, null)
        {
            // Subscribed before anything else so that a later direction change can relay the
            // buttons.
            this.UIDirectionChangedEvent += OnUIDirectionChagned;
            rtlEnable = (SystemProperty.Instance.UIDirection == UIDirection.RTL) ? true : false;

            TNLog.D(" [------enter into Popup constructor with attribute parameter ------]");
            // With a null attr, popupAttrs stays null and no child views are created.
            if (attr != null)
            {
                popupAttrs = attr;
                Initialize();
            }
            else
            {
                TNLog.D(" [------enter into Popup constructor with null attribute parameter ------]");
            }
        }

        /// <summary>
        /// Construtor with style parameter
        /// </summary>
        public Popup(string style) : base(style, null)
        {
            this.UIDirectionChangedEvent += OnUIDirectionChagned;
            rtlEnable = (SystemProperty.Instance.UIDirection == UIDirection.RTL) ? true : false;

            // When the style name resolves to no Popup attributes, an empty Attributes is used and
            // Initialize is skipped, so no background, mask or title children exist.
            Attributes tempAttrs = StyleSet.GetAttribute(style, null) as Attributes;
            if (tempAttrs != null)
            {
                TNLog.D(" [------enter into Popup constructor with style parameter ------]");
                popupAttrs = tempAttrs;
                Initialize();
            }
            else
            {
                popupAttrs = new Attributes();
                TNLog.D(" [------enter into Popup constructor with null style parameter ------]");
            }
        }
#pragma warning restore 0067

        /// <summary>
        /// ButtonCount is count of button in popup
        /// </summary>
        public int ButtonCount
        {
            set
            {
                // Setting the same count again is a no-op, so the existing buttons and their texts
                // survive.
                if(buttonCount != value)
                {
                    // Focus is dropped before the old buttons are removed so the control never
                    // points at a disposed button.
                    FocusedControl = null;
                    // Loops over the old count, because buttonCount is overwritten only after the
                    // old buttons are gone.
                    for (int i = 0; i < buttonCount; i++)
                    {
                        this.Remove(popupButton[i]);
                        popupButton[i].Dispose();
                        popupButton[i] = null;
                    }

                    buttonCount = value;
                    // Focus returns to the first button, because the old index may not exist in
                    // the new set.
                    focusedIndex = 0;

                    // CreateButton builds and adds the buttons, and UpdateButton then positions
                    // them; a count of 0 or less makes both return early.
                    CreateButton();
                    UpdateButton();
                }
            }
        }

        /// <summary>
        /// FocusedButtonIndex is index of focused button
        /// </summary>
        public int FocusedButtonIndex
        {
            get { return focusedIndex; }
            set
            {
                // Out-of-range values are logged and ignored, leaving both focusedIndex and
                // previousFocusedIndex unchanged.
                if (value >= buttonCount || value < 0)
                {
                    TNLog.E("index = " + value + ". Wrong index value. It should be set between 0 and (ButtonCount -1).");
                }
                else
                {
                    previousFocusedIndex = focusedIndex;
                    focusedIndex = value;
                    // When the popup is not focused, only the index is stored; the visual focus,
                    // raise and callback are deferred to OnFocusGained.
                    if (IsFocused)
                    {
                        FocusedControl = popupButton[focusedIndex];
                        // Raising the button to the top draws it above its neighbours, which
                        // matters when focused buttons grow or overlap.
                        popupButton[focusedIndex].RaiseToTop();
                        FocusChangedCallback(previousFocusedIndex, focusedIndex);
                    }
                }
            }
        }

        /// <summary>
        /// TilteText is title text in popup
        /// </summary>
        public string TitleText
        {
            set
            {
                // The text is stored in the attributes first so that UpdateTitleText, which copies
                // all title settings from popupAttrs, applies it.
                popupAttrs.TitleAttrs.Text = value;
                UpdateTitleText();
            }
        }

        /// <summary>
        /// ColorPickColor
        /// if Color is null, special effect will be remove
        /// </summary>
        public Color ColorPickColor
        {
            set
            {
                // Without configured mask attributes or a mask size, the call does nothing at all.
                if (popupAttrs == null ||
                    popupAttrs.ColorPickMaskImageAttrs == null ||
                    popupAttrs.ColorPickMaskImageAttrs.Size == null)
                    return;
                else if (popupAttrs.ColorPickMaskImageAttrs.Size.EqualTo(new Size(0, 0, 0)) ||
                        popupAttrs.ColorPickMaskImageAttrs.ResourceURL == "")
                {
                    TVView.RemoveEffect(colorPickMask, colorBlendEffect);
                    return;
                }

                // The colour is set on the shared effect before it is applied, so reapplying
                // simply retints the same mask.
                colorBlendEffect.SetColor(value);
                TVView.ApplyEffect(colorPickMask, colorBlendEffect);
            }
        }
        /// <summary>
        /// Set index button's text
        /// </summary>
        /// <param name="index"> index that set button's text </param>
        /// <param name="text"> text that want to set </param>
        public void SetButtonText(int index, string text)
        {
            // Every per-button method checks the index against buttonCount first and logs instead
            // of throwing.
            if (index >= buttonCount || index < 0)
            {
                TNLog.E("index = " + index + ". Wrong index value. It should be set between 0 and (ButtonCount -1).");
                return;
            }
            if (popupButton[index] != null)
            {
                if (popupAttrs.ButtonAttrs != null)
                {
                    // Records the text in the single ButtonAttrs object that CreateButton builds
                    // every button from, so it holds the last text set for any index.
                    popupAttrs.ButtonAttrs.TextAttrs.Text = text;
                }
                popupButton[index].Text = text;
            }
        }

        /// <summary>
        /// Get index button's text
        /// </summary>
        /// <param name="index"> want to get button's text </param>
        /// <returns>text that want to get</returns>
        public string GetButtonText(int index)
        {
            if (index >= buttonCount || index < 0)
            {
                TNLog.E("index = " + index + ". Wrong index value. It should be set between 0 and (ButtonCount -1).");
                // Both an invalid index and an empty slot give an empty string, so callers cannot
                // tell those cases apart from a button with no text.
                return "";
            }

            if (popupButton[index] != null)
            {
                return popupButton[index].Text;
            }

            return "";
        }

        /// <summary>
        /// Enable or disable button
        /// </summary>
        /// <param name="index"> index want to set state </param>
        /// <param name="enbale"> enable or disable button ture = enable </param>
        public void EnableButton(int index, bool enbale)
        {
            if (index >= buttonCount || index < 0)
            {
                TNLog.E("index = " + index + ". Wrong index value. It should be set between 0 and (ButtonCount -1).");
                return;
            }

            // Writes straight to the slot without a null check, so it relies on the buttons for
            // this count already being created.
            popupButton[index].StateEnable = enbale;
        }

        /// <summary>
        /// Check button is enabled or disabled
        /// </summary>
        /// <param name="index">index of button want to check</param>
        /// <returns>true = enabled, false = disabled</returns>
        public bool IsButtonEnabled(int index)
        {
            // Starts as true so that an invalid index reports the button as enabled.
            bool flag = true;

            if (index >= buttonCount || index < 0)
            {
                TNLog.E("index = " + index + ". Wrong index value. It should be set between 0 and (ButtonCount -1).");
                return flag;
            }

            flag = popupButton[index].StateEnable;

            return flag;
        }

        /// <summary>
        /// Focus changed event callback
        /// </summary>
        public event EventHandler<FocusChangedEventArgs> FocusChangedEvent
        {
            // Custom accessors keep subscribers in the private delegate that FocusChangedCallback
            // invokes.
            add
            {
                focusChangedCbs += value;
            }
            remove
            {
                focusChangedCbs -= value;
            }
        }

        /// <summary>
        /// Popup event callback
        /// </summary>
		public event EventHandler<PopupEventArgs> PopupEvent
        {
            // Custom accessors keep subscribers in the private delegate used by OnKey and
            // ClickedEvent.
            add
            {
                clickCallbacks += value;
            }
            remove
            {
                clickCallbacks -= value;
            }
        }

        /// <summary>
        /// ButtonBottom lays buttons out in a row along the bottom edge; ButtonRight stacks them in
        /// a column along one side.
        /// </summary>
        public enum ButtonPositionStyle { ButtonBottom, ButtonRight };
        /// <summary>
        /// Kind of PopupEvent: the four key types report arrow keys the popup passed on, and
        /// ButtonClicked reports activation of an enabled button.
        /// </summary>
        public enum EventType { ButtonKeyUp, ButtonKeyDown, ButtonKeyLeft, ButtonKeyRight, ButtonClicked};
        /// <summary>
        /// Index of ButtonWidth for a popup with that many buttons.
        /// </summary>
        public enum ButtonNumber { _1_BUTTON, _2_BUTTON, _3_BUTTON, _4_BUTTON, _5_BUTTON };
        /// <summary>
        /// If this method called, parents control give focus to the lowest control of the focus tree.
        /// this method implements ability of Control.
        /// </summary>
        public override void OnFocusGained()
        {
            // The navigation sound plays whenever the popup gains focus, even if it has no
            // buttons.
            AudioFeedback.Instance.Play(AudioFeedback.Pattern.MoveNavigation);
            if (buttonCount > 0)
            {
                FocusedControl = popupButton[focusedIndex];

                popupButton[focusedIndex].RaiseToTop();
                // A FromIndex of -1 tells subscribers that focus entered the popup from outside
                // rather than from another button.
                FocusChangedCallback(-1, focusedIndex);
            }
        }

        public override void OnFocusLost()
        {
            // A ToIndex of -1 tells subscribers that focus left the popup; focusedIndex itself is
            // kept for the next OnFocusGained.
            FocusedControl = null;
            FocusChangedCallback(focusedIndex, -1);
        }

        /// <summary>
        /// Add voice texts that contains some certain keywords. When there is a part of words indentical with the voice texts, the button will be focused.
        /// </summary>
        /// <param name="index">The index of the button</param>
        /// <param name="voiceCommands">The strings array of words that'll be matched with the part of voice words</param>
        public void SetButtonVoiceTexts(int index, string[] voiceCommands)
        {
            if (index >= buttonCount || index < 0)
            {
                TNLog.E("index = " + index + ". Wrong index value. It should be set between 0 and (ButtonCount -1).");
                return;
            }
            if (popupButton[index] != null)
            {
                // The voice index of each button was pointed at this popup in CreateButton, so a
                // voice match there can focus this button.
                popupButton[index].VoiceTexts = voiceCommands;
            }
        }

        /// <summary>
        /// Add voice tests that contains some cerain keywords. When there is a part of words indentical with the voice texts, the button will be focused.
        /// </summary>
        /// <param name="index">The index of the button</param>
        /// <param name="translateIds">The globalization ids that'll be translated and set to the voice texts</param>
        public void SetButtonTranslateTexts(int index, string[] translateIds)
        {
            if (index >= buttonCount || index < 0)
            {
                TNLog.E("index = " + index + ". Wrong index value. It should be set between 0 and (ButtonCount -1).");
                return;
            }
            if (popupButton[index] != null)
            {
                // Unlike SetButtonVoiceTexts, this passes ids for the button to translate into
                // voice texts.
                popupButton[index].TranslatableVoiceTexts = translateIds;
            }
        }
        public override bool OnKey(Tizen.NUI.Key e)
        {

            TNLog.D("[-----OnKeyPressed--------]");

            // Only key-down events are handled; key-up is always reported as unconsumed.
            if (e.State != Tizen.NUI.Key.StateType.Down)
            {
                return false;
            }

            if (e.KeyPressedName == "Right")
            {
                TNLog.D("[-------right--------before focusedIndex =" + focusedIndex + "----]");
                // A null ButtonStyle counts as ButtonBottom here, so Left and Right move along the
                // row; in ButtonRight style Right is not consumed and raises no event.
                if ((this.popupAttrs.ButtonStyle ?? ButtonPositionStyle.ButtonBottom) == ButtonPositionStyle.ButtonBottom)
                {
                    // In LTR, Right moves to the next index; in RTL the row is mirrored, so Right
                    // moves to the previous one. At the row's end the key falls through
                    // unconsumed.
                    if (focusedIndex < buttonCount - 1 && rtlEnable == false)
                    {
                        this.FocusedButtonIndex += 1;
                        return true;
                    }
                    else if (focusedIndex > 0 && rtlEnable == true)
                    {
                        this.FocusedButtonIndex -= 1;
                        return true;
                    }
                }
            }
            else if (e.KeyPressedName == "Left")
            {
                TNLog.D("[-------Left--------before focusedIndex =" + focusedIndex + "----]");
                if ((this.popupAttrs.ButtonStyle ?? ButtonPositionStyle.ButtonBottom) == ButtonPositionStyle.ButtonBottom)
                {
                    if (focusedIndex > 0 && rtlEnable == false)
                    {
                        this.FocusedButtonIndex -= 1;
                        return true;
                    }
                    else if (focusedIndex < buttonCount - 1 && rtlEnable == true)
                    {
                        this.FocusedButtonIndex += 1;
                        return true;
                    }
                }
                else
                {
                    // In ButtonRight style, Left reports ButtonKeyLeft to subscribers but the
                    // method still returns false, so the key keeps propagating.
                    PopupEventArgs be = new PopupEventArgs
                    {
                        ButtonIndex = focusedIndex,
                        PopupEventType = EventType.ButtonKeyLeft,
                        Key = e,
                    };
                    clickCallbacks?.Invoke(this, be);
                }
            }
            else if (e.KeyPressedName == "Up")
            {
                TNLog.D("[-------Up--------before focusedIndex =" + focusedIndex + "----]");
                // Up and Down compare ButtonStyle directly, so only an explicit ButtonRight moves
                // along the column; a null or ButtonBottom style reports Up as ButtonKeyUp.
                if (this.popupAttrs.ButtonStyle == ButtonPositionStyle.ButtonRight)
                {
                    if (focusedIndex > 0)
                    {
                        this.FocusedButtonIndex -= 1;
                        return true;
                    }
                }
                else
                {
                    if (clickCallbacks != null)
                    {
                        PopupEventArgs be = new PopupEventArgs
                        {
                            ButtonIndex = focusedIndex,
                            PopupEventType = EventType.ButtonKeyUp,
                            Key = e,
                        };
                        clickCallbacks.Invoke(this, be);
                    }
                }
            }
            else if (e.KeyPressedName == "Down")
            {
                TNLog.D("[-------Down--------before focusedIndex =" + focusedIndex + "----]");
                // Down is consumed only in ButtonRight style when a later button exists; otherwise
                // it is not reported and returns false.
                if (this.popupAttrs.ButtonStyle == ButtonPositionStyle.ButtonRight)
                {
                    if (focusedIndex < buttonCount - 1)
                    {
                        this.FocusedButtonIndex += 1;
                        return true;
                    }
                }
            }
            else if (e.KeyPressedName == "Return")
            {
                // Return is forwarded only when the control's focus really is on the logically
                // focused button, and its result becomes this method's result.
                if (FocusedControl != null && FocusedControl == popupButton[focusedIndex])
                {
                    AudioFeedback.Instance.Play(AudioFeedback.Pattern.Select);
                    return FocusedControl.OnKey(e);
                }
            }

            return false;
        }

        protected override void OnUpdate(Control.Attributes attrs)
        {
            // A null result covers both null attrs and attrs of another Control type.
            popupAttrs = attrs as Attributes;
            if (popupAttrs == null)
            {
                // The fallback gives empty sub-attribute objects but skips every Update* call, so
                // the child views keep their previous appearance.
                popupAttrs = new Attributes
                {
                    BgImageAttrs = new ImageAttributes(),
                    TitleAttrs = new TextAttributes(),
                    ColorPickMaskImageAttrs = new ImageAttributes()
                };
            }
            else
            {
                // The title text already on screen is copied into the new attributes, so replacing
                // attributes does not erase a title set through TitleText.
                if (titleText.Text != null)
                {
                    popupAttrs.TitleAttrs.Text = titleText.Text;
                }

                // Order matters only for buttons: UpdateButton uses the popup size and TitleHeight
                // from the new attributes.
                UpdateBackgroundImage();
                UpdateColorPickMask();
                UpdateTitleText();
                UpdateButton();
            }
        }

        protected override void Dispose(DisposeTypes type)
        {
            // Guard against a second dispose.
            if (disposed)
            {
                return;
            }

            // Child views are removed and disposed only on explicit disposal; other dispose types
            // go straight to the base class.
            if (type == DisposeTypes.Explicit)
            {
                if (bgImage != null)
                {
                    this.Remove(bgImage);
                    bgImage.Dispose();
                    bgImage = null;
                }
                if (colorPickMask != null)
                {
                    this.Remove(colorPickMask);
                    colorPickMask.Dispose();
                    colorPickMask = null;
                }

                    if (titleText != null)
                    {
                        this.Remove(titleText);
                        titleText.Dispose();
                        titleText = null;
                    }
                this.UIDirectionChangedEvent -= OnUIDirectionChagned;

                if (popupButton != null)
                {
                    // Buttons are disposed but their slots are not cleared, unlike the other
                    // children.
                    foreach (Button button in popupButton)
                    {
                        if (button != null)
                        {
                            this.Remove(button);
                            button.Dispose();
                        }
                    }
                }
            }
            base.Dispose(type);
        }

        private void Initialize()
        {
            // Marks the popup as modal before any child is added.
            this.StateModalEnable = true;

            // Creation order sets the initial stacking: background first, then mask, then title on
            // top.
            CreateBackgroundImage();
            CreateColorPickMask();
            CreateTitleText();
            TNLog.D("UI Direction is " + this.UIDirection);
        }

        private void CreateBackgroundImage()
        {
            // Centred on the popup so its size alone decides how far it extends.
            bgImage = new ImageView
            {
                PositionUsesPivotPoint = true,
                ParentOrigin = ParentOrigin.Center,
                PivotPoint = PivotPoint.Center
            };
            this.Add(bgImage);

        }

        private void CreateColorPickMask()
        {
            colorPickMask = new View
            {
                PositionUsesPivotPoint = true,
                ParentOrigin = ParentOrigin.Center,
                PivotPoint = PivotPoint.Center
            };
            this.Add(colorPickMask);

            // The effect is created here but applied to colorPickMask only through ColorPickColor.
            colorBlendEffect = new ColorBlendEffect();
        }

        private void UpdateBackgroundImage()
        {
            // Applies whatever BgImageAttrs specify, such as image, size or position, through the
            // shared attribute helper.
            Control.ApplyAttributes(bgImage, popupAttrs.BgImageAttrs);
        }

        private void UpdateColorPickMask()
        {
            colorPickMask.Size = popupAttrs.ColorPickMaskImageAttrs.Size;
            // The mask image is loaded as an NPatch, and SetBorder supplies the stretch borders.
            colorBlendEffect.SetImage(popupAttrs.ColorPickMaskImageAttrs.ResourceURL, ColorBlendEffect.ImageTypes.NPatch);
            colorBlendEffect.SetBorder(popupAttrs.ColorPickMaskImageAttrs.Border);
        }

        private void CreateTitleText()
        {
            // Anchored top-left so that TitleAttrs.Position places it as an offset from the
            // popup's top-left corner.
            titleText = new TextLabel
            {
                PositionUsesPivotPoint = true,
                ParentOrigin = ParentOrigin.TopLeft,
                PivotPoint = PivotPoint.TopLeft,
                VerticalAlignment = VerticalAlignment.Center,
                HorizontalAlignment = HorizontalAlignment.Center,
                MatchSystemLanguageDirection = true
            };
            this.Add(titleText);
        }

        private void UpdateTitleText()
        {
            titleText.Position = popupAttrs.TitleAttrs.Position;
            titleText.FontFamily = popupAttrs.TitleAttrs.FontFamily;
            // PointSize and TitleHeight are read with .Value, so both must be set in the
            // attributes before this runs.
            titleText.PointSize = popupAttrs.TitleAttrs.PointSize.Value;
            titleText.TextColor = popupAttrs.TitleAttrs.TextColor;
            titleText.Text = popupAttrs.TitleAttrs.Text;
            // The label width leaves the same margin on both sides as its X offset, e.g. popup
            // width 1000 and X 40 give a 920-wide label of height TitleHeight.
            titleText.Size = new Size(Size.Width - (popupAttrs.TitleAttrs.Position.X * 2), popupAttrs.TitleHeight.Value, 0);

            #region auto scroll
            // Natural width is the width the whole text needs; it is compared against the laid-out
            // width.
            float cellActorNaturalWidth = titleText.NaturalSize2D.Width;
            float cellActorWidth = titleText.Size2D.Width;
            // Scrolling is turned on only when the text is wider than the label and the attributes
            // give a value, otherwise it is forced off, e.g. a natural width of 1200 in a 920
            // label with EnableAutoScroll true scrolls.
            if (cellActorNaturalWidth > cellActorWidth &&
                popupAttrs.TitleAttrs.EnableAutoScroll.HasValue)
            {
                titleText.EnableAutoScroll = popupAttrs.TitleAttrs.EnableAutoScroll.Value;
            }
            else
            {
                titleText.EnableAutoScroll = false;
            }

            // The remaining scroll settings are copied only when present, so absent values keep
            // the label's current settings.
            if (popupAttrs.TitleAttrs.AutoScrollGap.HasValue)
            {
                titleText.AutoScrollGap = popupAttrs.TitleAttrs.AutoScrollGap.Value;
            }
            if (popupAttrs.TitleAttrs.AutoScrollLoopCount.HasValue)
            {
                titleText.AutoScrollLoopCount = popupAttrs.TitleAttrs.AutoScrollLoopCount.Value;
            }
            if (popupAttrs.TitleAttrs.AutoScrollLoopDelay.HasValue)
            {
                titleText.AutoScrollLoopDelay = popupAttrs.TitleAttrs.AutoScrollLoopDelay.Value;
            }
            if (popupAttrs.TitleAttrs.AutoScrollSpeed.HasValue)
            {
                titleText.AutoScrollSpeed = popupAttrs.TitleAttrs.AutoScrollSpeed.Value;
            }
            if (popupAttrs.TitleAttrs.AutoScrollStopMode.HasValue)
            {
                titleText.AutoScrollStopMode = popupAttrs.TitleAttrs.AutoScrollStopMode.Value;
            }

            #endregion auto scroll
        }

        private void CreateButton()
        {
            // A count of zero or less creates nothing and leaves the previous array in place.
            if (buttonCount <= 0)
                return;

            // A new array is allocated for each count, because its length must equal buttonCount
            // for the index checks elsewhere.
            popupButton = new Button[buttonCount];
            for (int i = 0; i < buttonCount; i++)
            {
                if (popupAttrs.ButtonAttrs != null)
                {
                    // Each button is built from the same ButtonAttrs, with its background colour
                    // taken from the attributes' BGAttrs; without ButtonAttrs a named default
                    // style is used.
                    popupButton[i] = new Button(popupAttrs.ButtonAttrs)
                    {
                        BackgroundColor = popupAttrs.ButtonAttrs.BGAttrs.BackgroundColor,
                    };
                }
                else
                {
                    popupButton[i] = new Button("C_ButtonBasic_WhiteText");
                }
                popupButton[i].Name = "dalibutton" + i;
                // ButtonWidth holds one width per button count, read at buttonCount - 1, e.g. with
                // 2 buttons the width at index 1 is used for each of them.
                popupButton[i].Size = new Size(popupAttrs.ButtonWidth[buttonCount - 1].Value, popupAttrs.ButtonHeight.Value, 0);
                this.Add(popupButton[i]);

                // All buttons share one handler, which works out which button fired from the
                // sender or from focusedIndex.
                popupButton[i].ClickedEvent += ClickedEvent;

                // Each button's voice index points at this popup with its X index, linking voice
                // focus back to the button order.
                popupButton[i].VoiceIndex.TargetControl = this;
                popupButton[i].VoiceIndex.IndexOfXAxis = i;
            }
            // Lowering the mask first and then the background leaves the background lowest and the
            // mask just above it, with the buttons and title in front.
            colorPickMask.LowerToBottom();
            bgImage.LowerToBottom();
        }

        private void UpdateButton()
        {
            // Returns early when there are no buttons or no width table, for example before
            // ButtonCount is first set.
            if (buttonCount == 0 || popupButton.Length == 0 || popupAttrs.ButtonWidth == null)
                return;

            // Left edge of a centred row, e.g. width 1000, two buttons 300 wide and gap 20 give
            // (1000 - 600 - 20) / 2 = 190.
            float buttonLeft = (Size.Width - popupAttrs.ButtonWidth[buttonCount - 1].Value * buttonCount - popupAttrs.ButtonGap.Value * (buttonCount - 1)) / 2;
            // Top of a column centred in the space under the title, e.g. height 600, title 100,
            // three 80-high buttons and gap 10 give 100 + (600 - 100 - 240 - 20) / 2 = 220.
            float buttonTop = popupAttrs.TitleHeight.Value + (Size.Height - popupAttrs.TitleHeight.Value - popupAttrs.ButtonHeight.Value * buttonCount
                            - popupAttrs.ButtonGap.Value * (buttonCount - 1)) / 2;

            // The loop runs over the array length, and empty slots are skipped.
            for(int i = 0; i<popupButton.Length;i++) 
            {
                if (popupButton[i] != null)
                {
                    if ((popupAttrs.ButtonStyle ?? ButtonPositionStyle.ButtonBottom) == ButtonPositionStyle.ButtonBottom)
                    {
                        // In RTL the slot order is reversed, so button 0 takes the rightmost
                        // place.
                        int index = rtlEnable ? buttonCount - i - 1 : i;
                        popupButton[i].Size = new Size(popupAttrs.ButtonWidth[buttonCount - 1].Value, popupAttrs.ButtonHeight.Value, 0);
                        popupButton[i].PositionUsesPivotPoint = false;
                        popupButton[i].ParentOrigin = ParentOrigin.BottomLeft;
                        popupButton[i].PivotPoint = PivotPoint.Center;
                        // With the example above, slot 0 sits at 190 and slot 1 at 190 + 300 + 20
                        // = 510.
                        popupButton[i].PositionX = buttonLeft + index * (popupAttrs.ButtonWidth[buttonCount - 1].Value + popupAttrs.ButtonGap.Value);
                        // With PositionUsesPivotPoint off, position is that of the button's
                        // top-left corner relative to the popup's bottom-left, so the button's
                        // bottom edge lies ButtonBottomOffsetY from the popup's bottom.
                        popupButton[i].PositionY = popupAttrs.ButtonBottomOffsetY.Value - popupAttrs.ButtonHeight.Value;

                    }
                    else if (popupAttrs.ButtonStyle == ButtonPositionStyle.ButtonRight)
                    {
                        popupButton[i].Size = new Size(popupAttrs.ButtonWidth[buttonCount - 1].Value, popupAttrs.ButtonHeight.Value, 0);
                        popupButton[i].PositionUsesPivotPoint = false;
                        popupButton[i].ParentOrigin = rtlEnable ? ParentOrigin.TopLeft : ParentOrigin.TopRight;
                        popupButton[i].PivotPoint = PivotPoint.Center;
                        // In LTR, X = ButtonRightOffsetX - width from the top-right corner; in RTL
                        // the column moves to the top-left corner and X is the offset negated.
                        popupButton[i].PositionX = rtlEnable ? -popupAttrs.ButtonRightOffsetX.Value : popupAttrs.ButtonRightOffsetX.Value - popupAttrs.ButtonWidth[buttonCount - 1].Value;
                        // Vertical order is never mirrored; with the column example, button 1 sits
                        // at 220 + 80 + 10 = 310.
                        popupButton[i].PositionY = buttonTop + i * (popupAttrs.ButtonHeight.Value + popupAttrs.ButtonGap.Value);
                    }
                }
            }
        }

        private void ClickedEvent(object o, Tizen.TV.NUI.Button.ClickEventArgs e)
        {
            TNLog.D("[-------ClickedEvent--------focusedIndex =" + focusedIndex + "----]");
            // With no PopupEvent subscriber, clicks are ignored and a touch does not move focus.
            if (clickCallbacks != null)
            {
                // A touch can hit a button other than the focused one, so the touched button is
                // found and made focused before the event is built.
                if (e.clickType == ClickType.Touch)
                {
                    Tizen.TV.NUI.Button button = o as Tizen.TV.NUI.Button;
                    for (int i = 0; i < popupButton.Length; i++)
                    {
                        if (popupButton[i] == button)
                        {
                            FocusedButtonIndex = i;
                            break;
                        }
                    }
                }

                // Key clicks use the current focusedIndex, and clicks on a disabled button raise
                // no event.
                if (popupButton[focusedIndex].StateEnable)
                {
                    PopupEventArgs be = new PopupEventArgs
                    {
                        ButtonIndex = focusedIndex,
                        PopupEventType = EventType.ButtonClicked,
                        Key = e.EventKey,
                    };
                    clickCallbacks.Invoke(this, be);
                }
            }
        }

        private void FocusChangedCallback(int fromIndex, int toIndex)
        {
            // Skipped with no subscribers; the -1 values sent by OnFocusGained and OnFocusLost
            // pass through unchanged.
            if (focusChangedCbs != null)
            {
                FocusChangedEventArgs fce = new FocusChangedEventArgs
                {
                    FromIndex = fromIndex,
                    ToIndex = toIndex
                };
                focusChangedCbs.Invoke(this, fce);
            }
        }

        /// <summary>
        /// Only explicit LTR or RTL values change the flag. Any other value keeps the current
        /// direction but still relays the buttons.
        /// </summary>
        private void OnUIDirectionChagned(object sender, DirectionChangedEventArgs e)
        {
            // Logs the parent direction at fatal level under the tag test on every direction
            // change.
            Tizen.Log.Fatal("test", "ParentDirection: " + e.ParentUIDirection);
            if (e.ParentUIDirection == UIDirection.LTR)
            {
                rtlEnable = false;
            }
            else if (e.ParentUIDirection == UIDirection.RTL)
            {
                rtlEnable = true;
            }
            // Buttons are relaid even if the flag did not change.
            UpdateButton();
        }

        /// <summary>
        /// Contains attributes for Popup
        /// </summary>
		public class Attributes : Control.Attributes
        {
            /// <summary>
            /// Fixed size of buttons. In this array,
            /// if the number of buttons is N,
            /// the height of N-Lth button must be defined in Nth index of ButtonWidth array.
            /// E.g. If there are are 3 buttuns in the popup, 'ButtonWidth' array should be defined as []{}
            /// In this case, the popup ignores the widht of buttion
            /// [option]
            /// </summary>
			public float?[] ButtonWidth;
            // <summary>
            /// Attributes for Popup Background Image.
            /// [option]
            /// </summary>
			public ImageAttributes BgImageAttrs = null;
            /// <summary>
            /// Attributes for Popup ColorPick Mask Image.
            /// [option]
            /// </summary>
			public ImageAttributes ColorPickMaskImageAttrs = null;
            /// <summary>
            /// Attributes for Popup Title Text.
            /// [option]
            /// </summary>
			public TextAttributes TitleAttrs = null;
            /// <summary>
            /// Attributes for Popup Button.
            /// [option]
            /// </summary>
			public Button.Attributes ButtonAttrs = null;
            /// <summary>
            /// The style of Button in Popup. Default value is button located under the popup view.
            /// [option]
            /// </summary>
			public ButtonPositionStyle? ButtonStyle = null;
            /// <summary>
            /// Fixed height of buttons.
            /// [option]
            /// </summary>
			public float? ButtonHeight = null;
			/// <summary>
			/// TitleHeight sets the title label height and the top of the space where ButtonRight
			/// buttons are centred.
			/// </summary>
			public float? TitleHeight = null;
			/// <summary>
			/// ButtonGap is the spacing between neighbouring buttons in both layouts.
			/// </summary>
			public int? ButtonGap = null;
			/// <summary>
			/// ButtonBottomOffsetY is the vertical offset of a ButtonBottom row's bottom edge from
			/// the popup's bottom.
			/// </summary>
			public int? ButtonBottomOffsetY = null;
			/// <summary>
			/// ButtonRightOffsetX is the horizontal offset of a ButtonRight column from the popup's
			/// side edge, mirrored in RTL.
			/// </summary>
			public int? ButtonRightOffsetX = null;

            /// <summary>
            /// Popup specific Attributes.
            /// </summary>
            public Attributes()
            {
            }

            /// <summary>
            /// Popup specific Attributes.
            /// </summary>
            /// <param name="attrs">Popup specific Attributes.</param>
            public Attributes(Attributes attrs) : base(attrs)
            {
                // A null source leaves every field at its default after the base copy.
                if (attrs == null) return;

                if (attrs.BgImageAttrs != null)
                {
                    // Sub-attribute objects are cloned, so editing the copy, as TitleText and
                    // SetButtonText do, does not change the source.
                    BgImageAttrs = attrs.BgImageAttrs.Clone() as ImageAttributes;
                }

                if (attrs.ColorPickMaskImageAttrs != null)
                {
                    ColorPickMaskImageAttrs = attrs.ColorPickMaskImageAttrs.Clone() as ImageAttributes;
                }

                if (attrs.TitleAttrs != null)
                {
                    TitleAttrs = attrs.TitleAttrs.Clone() as TextAttributes;
                }

                if (attrs.ButtonAttrs != null)
                {
                    ButtonAttrs = attrs.ButtonAttrs.Clone() as Button.Attributes;
                }

                // The width array is cloned, so the copy gets its own array of nullable values.
                this.ButtonWidth = attrs.ButtonWidth?.Clone() as float?[];
                this.ButtonStyle = attrs.ButtonStyle;
                this.ButtonHeight = attrs.ButtonHeight;
                this.TitleHeight = attrs.TitleHeight;
                this.ButtonGap = attrs.ButtonGap;
                this.ButtonBottomOffsetY = attrs.ButtonBottomOffsetY;
                this.ButtonRightOffsetX = attrs.ButtonRightOffsetX;
            }

            /// <summary>
            /// Clone goes through the copy constructor, so it returns a Popup.Attributes with
            /// cloned sub-attributes.
            /// </summary>
            public override Control.Attributes Clone()
            {
                return new Attributes(this);
            }
        }

        /// <summary>
        /// Used to deliver event arguments when the popup event occurs.
        /// </summary>
        public class PopupEventArgs : KeyEventArgs
        {
            /// <summary>
            /// Used to store popup event type.
            /// </summary>
            public EventType PopupEventType;

            /// <summary>
            /// Used to store the index of currently focused button.
            /// </summary>
            public int ButtonIndex = 0;
        }

        /// <summary>
        /// Used to deliver event arguments when the popup event occurs.
        /// </summary>
        public class FocusChangedEventArgs : EventArgs
        {
            /// <summary>
            /// Used to store previous focused Index.
            /// </summary>
            public int FromIndex;

            /// <summary>
            /// Used to store current focused Index.
            /// </summary>
            public int ToIndex;
        }
    } // class Popup
} // namespace Tizen.Tv.NUI
