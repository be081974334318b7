/*
 * Builds a modal TV popup: a fixed-width background image stacks, top to bottom, a padding strip,
 * a centred title label, a container for caller-supplied content views, a row or column of up to
 * five buttons, and a bottom padding strip, with a color-tinted mask view laid over the
 * background. The constructors resolve the attributes and call Initialize, which must create the
 * background first because every later builder returns early without it. Buttons exist only after
 * ButtonCount is set, and every index-based method checks against that count. OnUpdate re-applies
 * attributes, clamps the size and sizes the content container to its children. Key presses move
 * focusedIndex among the buttons according to ButtonStyle and text direction, raise FlexPopupEvent
 * for clicks and for keys the buttons do not take, and report focus moves through
 * FocusChangedEvent.
 */
using System;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.NUI
{
    /// <summary>
    /// The FlexPopup class is a UI and User experience component.
    /// The FlexPopup enables users to make a specific decision or require explicit numerical inputs.
    /// It is available to be used in conjunction with Normal Popups or TV Popups.
    /// </summary>
    public class FlexPopup : Control
    {
        /// <summary>Specifies the attributes of a Flex popup.</summary>
        public class Attributes : Control.Attributes
        {
            /// <summary>
            /// One width per possible button count, read at index ButtonCount - 1, so every button
            /// in a popup gets the same width: with 3 buttons all of them use ButtonWidth[2]. The
            /// array needs at least ButtonCount entries, and that entry must have a value when the
            /// buttons are created.
            /// </summary>
            public float?[] ButtonWidth;

            /// <summary>
            /// Also supplies MinimumSize, which decides whether the view tree is built at all and
            /// is the lower bound OnUpdate clamps the popup size to.
            /// </summary>
            public ImageAttributes BgImageAttributes = null;
            /// <summary>
            /// Size, resource URL and border for the tinted overlay; a zero size or an empty URL
            /// makes ColorPickColor remove the tint.
            /// </summary>
            public ImageAttributes ColorPickMaskImageAttrs = null;
            public TextAttributes TitleAttributes = null;
            /// <summary>
            /// Template for every button; when it is null, CreateButton uses a named style instead.
            /// </summary>
            public Button.Attributes ButtonAttributes = null;
            /// <summary>
            /// Chooses between a horizontal button row under the content (ButtonBottom) and a
            /// button column beside it (ButtonRight); it also decides which arrow keys move focus
            /// and which are reported through FlexPopupEvent.
            /// </summary>
            public ButtonPositionStyle? ButtonStyle = null;
            public float? ButtonHeight = null;
            /// <summary>
            /// Height used for the title label's minimum size; it must have a value whenever the
            /// title is updated.
            /// </summary>
            public float? TitleHeight = null;
            /// <summary>
            /// Total spacing between neighbouring buttons; CreateButton gives each button half of
            /// it on both sides, so 20 yields 10 per side and 20 between two buttons.
            /// </summary>
            public int? ButtonGap = null;
            public int? ButtonBottomOffsetY = null;
            public int? ButtonRightOffsetX = null;

            /// <summary>The basic constructor.</summary>
            public Attributes()
            {
            }

            /// <summary>Copy constructor.</summary>
            /// <param name="attrs">Instance of an Attributes class.</param>
            public Attributes(Attributes attrs) : base(attrs)
            {
                // With null, the copy keeps the defaults. Image, text and button attributes are
                // cloned so the copy does not share them with the source. ButtonWidth is copied
                // into a new array.
                if (null == attrs) return;

                // Clone copies the array, so later edits to either array do not affect the other;
                // the elements are nullable floats, so the copy holds its own values.
                ButtonWidth = attrs.ButtonWidth?.Clone() as float?[];

                if (attrs.BgImageAttributes != null)
                    BgImageAttributes = attrs.BgImageAttributes.Clone() as ImageAttributes;

                if (attrs.ColorPickMaskImageAttrs != null)
                    ColorPickMaskImageAttrs = attrs.ColorPickMaskImageAttrs.Clone() as ImageAttributes;

                if (attrs.TitleAttributes != null)
                    TitleAttributes = attrs.TitleAttributes.Clone() as TextAttributes;

                if (attrs.ButtonAttributes != null)
                    ButtonAttributes = attrs.ButtonAttributes.Clone() as Button.Attributes;

                // Nullable value fields are copied by value and need no clone.
                ButtonStyle = attrs.ButtonStyle;
                ButtonHeight = attrs.ButtonHeight;
                TitleHeight = attrs.TitleHeight;
                ButtonGap = attrs.ButtonGap;
                ButtonBottomOffsetY = attrs.ButtonBottomOffsetY;
                ButtonRightOffsetX = attrs.ButtonRightOffsetX;
            }

			/// <inheritdoc/>
            /// <returns>Clone attributes instance.</returns>
            public override Control.Attributes Clone()
            {
                // Goes through the copy constructor, so the clone gets its own image, text and
                // button attribute objects and its own ButtonWidth array.
                return new Attributes(this);
            }
        }

        /// <summary>Specifies the event arguments for a key.</summary>
        public class FlexPopupEventArgs : View.KeyEventArgs
        {
            /// <summary>
            /// Says which key or click produced the event; the key itself travels in the inherited
            /// Key field.
            /// </summary>
            public EventType FlexPopupEventType;
            /// <summary>
            /// Filled from focusedIndex for every event raised in this class, including clicks.
            /// </summary>
            public int ButtonIndex = 0;
        }

        /// <summary>Specifies the Event Type.</summary>
        public enum EventType
        {
            /// <summary>
            /// Values placed in FlexPopupEventArgs.FlexPopupEventType by OnKey and ClickedEvent.
            /// </summary>
            ButtonKeyUp,
            ButtonKeyDown,
            ButtonKeyLeft,
            ButtonKeyRight,
            ButtonClicked
        }

        /// <summary>Specifies the position where the buttons are placed.</summary>
        public enum ButtonPositionStyle {
            /// <summary>
            /// CreateContentsView, CreateButtomView and CreateButton all branch on these values; a
            /// null ButtonStyle takes neither branch in those builders.
            /// </summary>
            ButtonBottom = 0,
            ButtonRight = 1,
        };

        /// <summary>Event arguments that passed via the FocusChanged signal.</summary>
        public class FocusChangedEventArgs : EventArgs
        {
            /// <summary>
            /// Index before the move; OnFocusGained passes -1 here when focus enters the popup.
            /// </summary>
            public int FromIndex;
            /// <summary>
            /// Index after the move; OnFocusLost passes -1 here when focus leaves the popup.
            /// </summary>
            public int ToIndex;
        }

        /// <summary>
        /// Fixed pixel layout: the background is 966 wide and the content and button areas are 918,
        /// which is 966 less the 24 start and 24 end margins the content container gets in
        /// ButtonBottom style.
        /// </summary>
        private readonly int bgImageWidth = 966;
        private readonly int topPaddingHeight = 24;
        private readonly int contentsViewContainerWidth = 918;
        private readonly ushort contentsViewContainerMarginStart = 24;
        private readonly ushort contentsViewContainerMarginEnd = 24;
        private readonly ushort contentsViewContainerPaddingStart = 40;
        private readonly ushort contentsViewContainerPaddingEnd = 40;
        private readonly ushort contentsViewContainerPaddingBottom = 20;
        /// <summary>
        /// The button area height of 120 equals its top padding 8, plus the inner container height
        /// 84, plus its bottom padding 28.
        /// </summary>
        private readonly int buttomViewWidth = 918;
        private readonly int buttomViewHeight = 120;
        private readonly ushort buttomViewPaddingTop = 8;
        private readonly ushort buttomViewPaddingBottom = 28;
        private readonly int buttomViewContainerWidth = 918;
        private readonly int buttomViewContainerHeight = 84;
        private readonly int buttomPaddingWidth = 918;
        private readonly int buttomPaddingHeight = 24;
        private readonly int titleTextViewWidth = 966;
        private readonly int titleTextViewHeight = 90;
        private readonly int titleTextLabelWidth = 966;
        private readonly int titleTextLabelHeight = 90;
        /// <summary>
        /// Bounds checked by the ButtonCount setter; a count outside 1..5 throws.
        /// </summary>
        private readonly int buttonMaxCount = 5;
        private readonly int buttonMinCount = 1;

        /// <summary>
        /// Kept only to pass the old index to FocusChangedEvent when FocusedButtonIndex changes.
        /// </summary>
        private int previousFocusedIndex = 0;
        private int focusedIndex = 0;
        /// <summary>
        /// Created by CreateButton with exactly flexPopupButtonCount slots and null until
        /// ButtonCount is first set; the index checks against a count of 0 reject every index, so
        /// the array is not touched before then.
        /// </summary>
        private Button[] flexpopupButton;
        /// <summary>
        /// Zero until ButtonCount is set; every index check compares against this value.
        /// </summary>
        private int flexPopupButtonCount = 0;
        /// <summary>
        /// The attributes currently applied; replaced by OnUpdate and changed in place by TitleText
        /// and SetButtonText.
        /// </summary>
        private Attributes flexpopupAttrs;
        private View topPadding;
        private View buttomPadding;
        private View titleTextView;
        private View contentsViewContainer;
        private View buttomView;
        private View buttomViewContainer;
        private ImageView bgImage;
        private View colorPickMask;
        private ColorBlendEffect colorBlendEffect;
        private TextLabel titleTextLabel;
        /// <summary>
        /// Half of ButtonGap, recomputed for each button in CreateButton.
        /// </summary>
        private ushort buttonGap;
        /// <summary>
        /// Backing delegates for the custom event accessors, invoked directly by OnKey,
        /// ClickedEvent and FocusChangedCallback.
        /// </summary>
        private EventHandler<FlexPopupEventArgs> clickCallbacks;
        private EventHandler<FocusChangedEventArgs> focusChangedCbs;
        /// <summary>
        /// True when the UI runs right to left, which reverses Left and Right in ButtonBottom
        /// style. Read from the system at construction and updated by OnUIDirectionChagned.
        /// </summary>
        private bool rtlEnable;

        /// <summary>Creates a FlexPopup with the attributes passed as parameters.</summary>
        /// <param name="attr">The attributes of a FlexPopup.</param>
        public FlexPopup(Attributes attr) :base((Control.Attributes)attr, null )
        {
            // Subscribed first; Dispose with DisposeTypes.Explicit is where it is removed.
            UIDirectionChangedEvent += OnUIDirectionChagned;
            rtlEnable = SystemProperty.Instance.UIDirection == UIDirection.RTL;

            TNLog.D(" [------enter into FlexPopup constructor with attribute parameter ------]");

            // Null attributes throw after the base constructor has run, so no popup is returned
            // without attributes.
            if (attr != null)
            {
                flexpopupAttrs = attr;
                Initialize();
            }
            else
            {
                throw new ArgumentNullException("enter into FlexPopup constructor with null attribute parameter.");
            }
        }

        /// <summary>Creates a FlexPopup with the style passed as a parameter.</summary>
        /// <param name="style">The name of the style as defined in xml.</param>
        public FlexPopup(string style) : base(style ,null)
        {
            UIDirectionChangedEvent += OnUIDirectionChagned;
            rtlEnable = SystemProperty.Instance.UIDirection == UIDirection.RTL;

            // Looks the style up by name with only text enlarged; a name that does not resolve to
            // FlexPopup.Attributes throws instead of building the popup.
            var attr = StyleSet.GetAttribute(style, null, false, EnlargeType.TextOnly);
            if (attr is Attributes attrs)
            {
                TNLog.I(" [------enter into FlexPopup constructor with style parameter ------]");

                flexpopupAttrs = attrs;
                Initialize();
            }
            else
            {
                throw new Exception("Invalid Style name: [" + style + "]");
            }

            // Only the style constructor centres the popup on its parent; the attribute
            // constructor leaves the default origin and pivot.
            PositionUsesPivotPoint = true;
            ParentOrigin = Tizen.NUI.ParentOrigin.Center;
            PivotPoint = Tizen.NUI.PivotPoint.Center;
        }

        /// <summary>Sets the number of a Flex popup. A maximum of 5 buttons can be displayed.</summary>
        /// <param name="count">Number of buttons.</param>
        /// <exception cref="ArgumentOutOfRangeException">If incorrect parameters passed in.</exception>
        public int ButtonCount
        {
            // Rebuilds every button from scratch: enabled states and voice texts set on the old
            // buttons are not carried over, and focus returns to index 0.
            set
            {
                if (value > buttonMaxCount || value < buttonMinCount)
                    throw new ArgumentOutOfRangeException($"invalid buttonCount {value}");

                // Setting the current count again does nothing and keeps the existing buttons.
                if (flexPopupButtonCount == value)
                    return;

                // Focus is cleared before the buttons are disposed, so FocusedControl does not
                // point at a disposed button; on the first call the count is 0 and the loop does
                // nothing.
                FocusedControl = null;
                for (int i = 0; i < flexPopupButtonCount; i++)
                {
                    buttomViewContainer.Remove(flexpopupButton[i]);
                    flexpopupButton[i].Dispose();
                    flexpopupButton[i] = null;
                }

                flexPopupButtonCount = value;
                focusedIndex = 0;
                // CreateButton reads flexPopupButtonCount, so the count must be stored first.
                CreateButton();
            }
        }

        /// <summary>Gets or sets the index of the focused button of a Flex popup.</summary>
        /// <param name="index">The index of button.</param>
        public int FocusedButtonIndex
        {
            get
            {
                return focusedIndex;
            }

            set
            {
                // Allowed range is 0..ButtonCount-1; with no buttons every value throws.
                if (value >= flexPopupButtonCount || value < 0)
                {
                    throw new ArgumentOutOfRangeException("index = " + value + ". Wrong index value. It should be set between 0 and (ButtonCount -1).");
                }

                previousFocusedIndex = focusedIndex;
                focusedIndex = value;

                // When the popup is not focused only the index is stored; OnFocusGained later
                // moves focus to it and reports the move with -1 as the source.
                if (IsFocused)
                {
                    FocusedControl = flexpopupButton[focusedIndex];
                    // Raises the focused button above its siblings in the button container.
                    flexpopupButton[focusedIndex].RaiseToTop();
                    FocusChangedCallback(previousFocusedIndex, focusedIndex);
                }
            }
        }

        /// <summary>Sets the text of the title of a Flex popup.</summary>
        /// <param name="text">The text.</param>
        public string TitleText
        {
            set
            {
                // The text is stored in the attributes as well as shown, so UpdateTitleText
                // reapplies it; TitleAttributes must not be null here.
                flexpopupAttrs.TitleAttributes.Text = value;
                UpdateTitleText();
            }
        }

        /// <summary>Sets the color for Color Pick Mask of a Flex popup.</summary>
        public Color ColorPickColor
        {
            set
            {
                // Without mask attributes or a mask size the call is ignored.
                if (null == flexpopupAttrs || flexpopupAttrs.ColorPickMaskImageAttrs == null || flexpopupAttrs.ColorPickMaskImageAttrs.Size == null)
                    return;

                // A zero size or an empty resource URL removes the tint instead of applying it.
                if (flexpopupAttrs.ColorPickMaskImageAttrs.Size.EqualTo(new Size(0, 0, 0)) ||
                    flexpopupAttrs.ColorPickMaskImageAttrs.ResourceURL == "")
                {
                    TVView.RemoveEffect(colorPickMask, colorBlendEffect);
                    return;
                }

                // The effect's image and border come from UpdateColorPickMask, which OnUpdate
                // calls; this setter only changes the color and re-applies the effect to the mask
                // view.
                colorBlendEffect.SetColor(value);
                TVView.ApplyEffect(colorPickMask, colorBlendEffect);
            }
        }

        /// <summary>Sets the text of the button of a Flex popup.</summary>
        /// <param name="index">Index of the button.</param>
        /// <param name="text">The text.</param>
        public void SetButtonText(int index, string text)
        {
            // Same bounds rule as FocusedButtonIndex: 0..ButtonCount-1.
            if (index >= flexPopupButtonCount || index < 0)
            {
                throw new ArgumentOutOfRangeException("index = " + index + ". " + "Wrong index value. It should be set between 0 and (ButtonCount -1).");
            }

            TNLog.I("index = " + index + ". ");

            if (flexpopupButton[index] != null)
            {
                // The text is also written into ButtonAttributes, the object CreateButton builds
                // every button from.
                if (flexpopupAttrs.ButtonAttributes != null)
                {
                    flexpopupAttrs.ButtonAttributes.TextAttrs.Text = text;
                }

                flexpopupButton[index].Text = text;
            }
        }

        /// <summary>Gets a text of button of a Flex popup.</summary>
        /// <param name="index">The index of button.</param>
        /// <returns>Text of the button.</returns>
        public string GetButtonText(int index)
        {
            if (index >= flexPopupButtonCount || index < 0)
            {
                throw new ArgumentOutOfRangeException("index = " + index + ". Wrong index value. It should be set between 0 and (ButtonCount -1).");
            }

            // An empty slot yields an empty string rather than throwing.
            if (flexpopupButton[index] != null)
            {
                return flexpopupButton[index].Text;
            }
            else
            {
                return "";
            }
        }

        /// <summary>Sets the state of the button of a Flex popup.</summary>
        /// <param name="index">Index of the button.</param>
        /// <param name="enable">Enable or disable the button.</param>
        public void EnableButton(int index, bool enable)
        {
            if (index >= flexPopupButtonCount || index < 0)
            {
                throw new ArgumentOutOfRangeException("index = " + index + ". Wrong index value. It should be set between 0 and (ButtonCount -1).");
            }

            // CreateButton fills a slot for every index below the count, so the bounds check is
            // the only guard here.
            flexpopupButton[index].StateEnable = enable;
        }

        /// <summary>Gets the state of the button of a Flex popup.</summary>
        /// <param name="index">Index of the button.</param>
        /// <returns>True if the button is enable, false if it is disable.</returns>
        public bool IsButtonEnabled(int index)
        {
            // The initial true is replaced as soon as the index passes the check.
            bool isEnable = true;
            if (index >= flexPopupButtonCount || index < 0)
            {
                throw new ArgumentOutOfRangeException("index = " + index + ". Wrong index value. It should be set between 0 and (ButtonCount -1).");
            }

            isEnable = flexpopupButton[index].StateEnable;
            return isEnable;
        }

        /// <summary>
        /// Raised with FromIndex -1 when focus enters and ToIndex -1 when it leaves; moves between
        /// buttons carry both indexes.
        /// </summary>
        public event EventHandler<FocusChangedEventArgs> FocusChangedEvent
        {
            add
            {
                focusChangedCbs += value;
            }

            remove
            {
                focusChangedCbs -= value;
            }
        }

        /// <summary>An event for the FlexPopupEvent signal which can be used to connect a callback function.</summary>
        public event EventHandler<FlexPopupEventArgs> FlexPopupEvent
        {
            // Receives button clicks and the arrow keys that OnKey reports instead of turning into
            // focus moves.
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
        /// This function will be called when FlexPopup is focused.
        /// Users must not call this function externally.
        /// </summary>
        /// <since_tizen> 8 </since_tizen>
        public override void OnFocusGained()
        {
            // Focus entering the popup plays the navigation sound, then hands focus to the button
            // at focusedIndex, which is 0 after ButtonCount is set unless FocusedButtonIndex
            // changed it.
            AudioFeedback.Instance.Play(AudioFeedback.Pattern.MoveNavigation);

            if (flexPopupButtonCount > 0)
            {
                FocusedControl = flexpopupButton[focusedIndex];
                flexpopupButton[focusedIndex].RaiseToTop();
                FocusChangedCallback(-1, focusedIndex);
            }
        }

        /// <summary>
        /// This function will be called when FlexPopup is unfocused.
        /// Users must not call this function externally.
        /// </summary>
        /// <since_tizen> 8 </since_tizen>
        public override void OnFocusLost()
        {
            // Clears the inner focus and reports a move from the current button to -1;
            // focusedIndex itself is kept, so focus comes back to the same button next time.
            FocusedControl = null;
            FocusChangedCallback(focusedIndex, -1);
        }

        /// <summary>Sets the voice command text of the button of a Flex popup.</summary>
        /// <param name="index">Index of the button.</param>
        /// <param name="voiceCommands">An array of voice command for the button.</param>
        public void SetButtonVoiceTexts(int index, string[] voiceCommands)
        {
            if (index >= flexPopupButtonCount || index < 0)
            {
                throw new ArgumentOutOfRangeException("index = " + index + ". Wrong index value. It should be set between 0 and (ButtonCount -1).");
            }

            if (flexpopupButton[index] != null)
            {
                flexpopupButton[index].VoiceTexts = voiceCommands;
            }
         }

        /// <summary>Sets the voice command translated text(only support network voice engine) of the button of a Flex popup.</summary>
        /// <param name="index">Index of the button.</param>
        /// <param name="translateIds">An array of voice command translated ID for the button.</param>
        public void SetButtonTranslateTexts(int index, string[] translateIds)
        {
            if (index >= flexPopupButtonCount || index < 0)
            {
                throw new ArgumentOutOfRangeException("index = " + index + ". Wrong index value. It should be set between 0 and (ButtonCount -1).");
            }

            if (flexpopupButton[index] != null)
            {
                flexpopupButton[index].TranslatableVoiceTexts = translateIds;
            }
        }

        /// <summary>
        /// This function will be called when a KeyEvent is received while FlexPopup is focused.
        /// </summary>
        /// <param name="e">A KeyEvent is passed to a function in order to control the button of a Flex popup.</param>
        /// <returns>
        /// True if the event is consumed.
        /// False if the event is not consumed and then propagated to parent.
        /// </returns>
        /// <since_tizen> 8 </since_tizen>
        public override bool OnKey(Tizen.NUI.Key e)
        {
            TNLog.D("[-----OnKeyPressed--------]");

            var state = e.State;

            // Only key-down events are handled; key releases return false and propagate to the
            // parent.
            if (state != Key.StateType.Down)
            {
                return false;
            }

            if (e.KeyPressedName == "Right")
            {
                TNLog.D($"[-------right--------before focusedIndex ={focusedIndex}----]");

                // In ButtonBottom style Right moves focus toward higher indexes in left-to-right
                // UI and toward lower ones in right-to-left, so focus follows the visual order. At
                // the end of the row it falls through to false: with 3 buttons at index 2 in LTR,
                // Right propagates to the parent.
                if (flexpopupAttrs.ButtonStyle ==  ButtonPositionStyle.ButtonBottom)
                {
                    if ((focusedIndex < flexPopupButtonCount - 1) && !rtlEnable)
                    {
                        FocusedButtonIndex = FocusedButtonIndex + 1;
                        return true;
                    }
                    else if(focusedIndex > 0 && rtlEnable)
                    {
                        FocusedButtonIndex = FocusedButtonIndex - 1;
                        return true;
                    }
                }
            }
            else if (e.KeyPressedName == "Left")
            {
                TNLog.D($"[-------Left--------before focusedIndex ={focusedIndex}----]");

                // Mirror of Right. In any other style, including a null ButtonStyle, Left is
                // reported as ButtonKeyLeft through FlexPopupEvent and still returns false, so the
                // parent sees it too.
                if (flexpopupAttrs.ButtonStyle == ButtonPositionStyle.ButtonBottom)
                {
                    if (focusedIndex > 0 && !rtlEnable)
                    {
                        FocusedButtonIndex = FocusedButtonIndex - 1;
                        return true;
                    }
                    else if (focusedIndex < flexPopupButtonCount - 1 && rtlEnable)
                    {
                        FocusedButtonIndex = FocusedButtonIndex + 1;
                        return true;
                    }
                }
                else
                {
                    FlexPopupEventArgs be = new FlexPopupEventArgs
                    {
                        ButtonIndex = focusedIndex,
                        FlexPopupEventType = EventType.ButtonKeyLeft,
                        Key = e
                    };

                    clickCallbacks?.Invoke(this, be);
                }
            }
            else if (e.KeyPressedName == "Up")
            {
                TNLog.D($"[-------Up--------before focusedIndex ={focusedIndex}----]");

                // Up moves focus toward index 0 in ButtonRight style; in every other style it is
                // reported as ButtonKeyUp, again returning false.
                if (flexpopupAttrs.ButtonStyle == ButtonPositionStyle.ButtonRight)
                {
                    if (focusedIndex > 0)
                    {
                        FocusedButtonIndex = FocusedButtonIndex - 1;
                        return true;
                    }
                }
                else if (clickCallbacks != null)
                {
                    FlexPopupEventArgs be = new FlexPopupEventArgs
                    {
                        ButtonIndex = focusedIndex,
                        FlexPopupEventType = EventType.ButtonKeyUp,
                        Key = e
                    };

                    clickCallbacks(this, be);
                }
            }
            else if (e.KeyPressedName == "Down")
            {
                TNLog.D($"[-------Down--------before focusedIndex ={focusedIndex}----]");

                // Down moves focus only in ButtonRight style and is not reported as an event.
                if (flexpopupAttrs.ButtonStyle == ButtonPositionStyle.ButtonRight)
                {
                    if (focusedIndex < flexPopupButtonCount - 1)
                    {
                        FocusedButtonIndex = FocusedButtonIndex + 1;
                        return true;
                    }
                }
            }
            else if (e.KeyPressedName == "Return")
            {
                // Return is forwarded only when the inner focus is the button at focusedIndex;
                // that button's OnKey result decides whether the key is consumed, and its click
                // then reaches ClickedEvent.
                if (FocusedControl != null && FocusedControl == flexpopupButton[focusedIndex])
                {
                    AudioFeedback.Instance.Play(AudioFeedback.Pattern.Select);

                    return FocusedControl.OnKey(e);
                }
            }

            return false;
        }

        /// <summary>
        /// Applies a new attribute set: a null or other attribute type resets to empty defaults
        /// without touching the views; otherwise the title, background, mask and layout are
        /// refreshed.
        /// </summary>
        protected override void OnUpdate(Control.Attributes attrs)
        {
            TNLog.I("OnUpdate [ " + Size2D.Width + " x " + Size2D.Height + "]");

            //update flexpopup.
            flexpopupAttrs = attrs as FlexPopup.Attributes;

            if (flexpopupAttrs == null)
            {
                flexpopupAttrs = new FlexPopup.Attributes();
                flexpopupAttrs.BgImageAttributes = new ImageAttributes();
                flexpopupAttrs.TitleAttributes = new TextAttributes();
                flexpopupAttrs.ColorPickMaskImageAttrs = new ImageAttributes();
            }
            else
            {
                // Without title attributes nothing is refreshed.
                if (flexpopupAttrs.TitleAttributes == null || flexpopupAttrs.BgImageAttributes.MinimumSize == null)
                    return;

                // The text on screen is copied into the new attributes, so a title set through
                // TitleText survives the update.
                if (titleTextLabel.Text != null)
                {
                    flexpopupAttrs.TitleAttributes.Text = titleTextLabel.Text;
                }

                //if FlexPopup is resized to be samller than BgImageAttributes.MinimumSize, FlexPopup should be same as BgImageAttributes.MinimumSize.
                if (Size2D.Width < flexpopupAttrs.BgImageAttributes.MinimumSize.Width ||
                           Size2D.Height < flexpopupAttrs.BgImageAttributes.MinimumSize.Height)
                {
                    // Both dimensions are replaced, not only the short one: with a minimum of
                    // 966x400, a 966x300 popup becomes 966x400.
                    Size2D = flexpopupAttrs.BgImageAttributes.MinimumSize;
                }

                // Background first, then the mask, whose position is read from
                // bgImage.CurrentPosition, then the title.
                UpdateBackgroundImage();
                UpdateColorPickMask();
                UpdateTitleText();

                //explicit layout define.
                LayoutUtil.RequestLayout(contentsViewContainer);
                LayoutUtil.RequestLayout(bgImage);
                LayoutUtil.RequestLayout(buttomViewContainer);

                // Content height is the sum of each child's fixed height specification: children
                // of 100 and 60 give 160, which becomes the container's fixed height whenever it
                // differs from the current one.
                int totalChilderHeight = 0;

                for (uint i = 0; i < contentsViewContainer.GetChildCount(); i++)
                {
                    var contentChild = contentsViewContainer.GetChildAt(i);
                    totalChilderHeight += LayoutUtil.GetLayoutHeightSpecificationFixed(contentChild);
                }

                if (totalChilderHeight != LayoutUtil.GetLayoutHeightSpecificationFixed(contentsViewContainer))
                    LayoutUtil.SetLayoutHeightSpecificationFixed(contentsViewContainer, totalChilderHeight);
            }
        }

        protected override void Dispose(DisposeTypes type)
        {
            // A second call returns at once.
            if (disposed)
            {
                return;
            }

            // Views are detached from their parents before being disposed, and inner views go
            // before their containers: the title label before titleTextView, the buttons before
            // buttomViewContainer, that before buttomView, and bgImage last.
            if (type == DisposeTypes.Explicit)
            {
                //Release your own managed resources here.
                //You should release all of your own disposable objects here.
                if (colorPickMask != null)
                {
                    this.Remove(colorPickMask);
                    colorPickMask.Dispose();
                    colorPickMask = null;
                }

                if (titleTextLabel != null)
                {
                    titleTextView.Remove(titleTextLabel);
                    titleTextLabel.Dispose();
                    titleTextLabel = null;
                }

                if (topPadding != null)
                {
                    bgImage.Remove(topPadding);
                    topPadding.Dispose();
                    topPadding = null;
                }

                if (buttomPadding != null)
                {
                    bgImage.Remove(buttomPadding);
                    buttomPadding.Dispose();
                    buttomPadding = null;
                }

                if (titleTextView != null)
                {
                    bgImage.Remove(titleTextView);
                    titleTextView.Dispose();
                    titleTextView = null;
                }

                if (contentsViewContainer != null)
                {
                    bgImage.Remove(contentsViewContainer);
                    contentsViewContainer.Dispose();
                    contentsViewContainer = null;
                }

                // Buttons are disposed here as well as in the ButtonCount setter; empty slots are
                // skipped.
                if (flexpopupButton != null)
                {
                    foreach (Button bt in flexpopupButton)
                    {
                        if (bt != null)
                        {
                            buttomViewContainer.Remove(bt);
                            bt.Dispose();
                        }
                    }

                    flexpopupButton = null;
                }

                if (buttomViewContainer != null)
                {
                    buttomView.Remove(buttomViewContainer);
                    buttomViewContainer.Dispose();
                    buttomViewContainer = null;
                }

                if (buttomView != null)
                {
                    bgImage.Remove(buttomView);
                    buttomView.Dispose();
                    buttomView = null;
                }

                if (bgImage != null)
                {
                    this.Remove(bgImage);
                    bgImage.Dispose();
                    bgImage = null;
                }

                // Undoes the subscription made in the constructors.
                UIDirectionChangedEvent -= OnUIDirectionChagned;
            }

            // The base class runs for both explicit and implicit disposal.
            base.Dispose(type);
        }

        private void Initialize()
        {
            // Makes the popup modal.
            StateModalEnable = true;

            // Order matters: the title, content and button builders return early when bgImage is
            // null, so the background must come first; the color mask does not depend on it.
            CreateBackgroundImage();
            CreateColorPickMask();
            CreateTitleText();
            CreateContentsView();
            CreateButtomView();
        }

        private void CreateBackgroundImage()
        {
            // Without a MinimumSize there is no background and, through the early returns in the
            // other builders, no title, content or button views either.
            if (flexpopupAttrs?.BgImageAttributes?.MinimumSize == null)
            {
                return;
            }

            bgImage = new ImageView
            {
                PositionUsesPivotPoint = true,
                ParentOrigin = Tizen.NUI.ParentOrigin.TopLeft,
                PivotPoint = Tizen.NUI.PivotPoint.TopLeft,
                SizeWidth = bgImageWidth
            };
            // Width stays at 966 while the height wraps the stacked children.
            LayoutUtil.SetLayoutHeightSpecificationAsWrapConent(bgImage);

            Control.ApplyAttributes(bgImage, this.flexpopupAttrs.BgImageAttributes);

            this.Add(bgImage);
            // The vertical layout stacks children in the order they are added: topPadding,
            // titleTextView, contentsViewContainer, buttomView and buttomPadding, following the
            // call order in Initialize.
            LayoutUtil.SetLayout(bgImage, LayoutUtil.LayoutType.ALIGN_TOP_N_ORIENTATION_VERTICAL);

            // The top strip is as wide as the background's minimum width and 24 high.
            topPadding = new View
            {
                PositionUsesPivotPoint = true,
                PivotPoint = Tizen.NUI.PivotPoint.TopCenter,
                ParentOrigin = Tizen.NUI.ParentOrigin.TopCenter,
                Size2D = new Size2D(flexpopupAttrs.BgImageAttributes.MinimumSize.Width, topPaddingHeight)
            };

            bgImage.Add(topPadding);
        }

        private void CreateContentsView()
        {
            if (bgImage == null)
            {
                return;
            }

            contentsViewContainer = new View
            {
                PositionUsesPivotPoint = true,
                SizeWidth = contentsViewContainerWidth
            };
            LayoutUtil.SetLayoutHeightSpecificationAsWrapConent(contentsViewContainer);
            LayoutUtil.SetLayoutWidthSpecificationFixed(contentsViewContainer, contentsViewContainerWidth);

            // In ButtonBottom style the 918 width plus 24 margin per side fills the 966
            // background, the 40 side padding leaves 838 for content, and the 20 bottom padding
            // separates it from the buttons.
            if (flexpopupAttrs.ButtonStyle == ButtonPositionStyle.ButtonBottom)
            {
                contentsViewContainer.Margin = new Extents(contentsViewContainerMarginStart, contentsViewContainerMarginEnd,
                                                                0, 0);
                contentsViewContainer.Padding = new Extents(contentsViewContainerPaddingStart, contentsViewContainerPaddingEnd,
                                         0, contentsViewContainerPaddingBottom);

                contentsViewContainer.ParentOrigin = Tizen.NUI.ParentOrigin.TopLeft;
                contentsViewContainer.PivotPoint = Tizen.NUI.PivotPoint.TopLeft;
            }
            else if (flexpopupAttrs.ButtonStyle == ButtonPositionStyle.ButtonRight)
            {
                // In ButtonRight style the container is centred with no margin or padding.
                contentsViewContainer.ParentOrigin = Tizen.NUI.ParentOrigin.Center;
                contentsViewContainer.PivotPoint = Tizen.NUI.PivotPoint.Center;
            }

            bgImage.Add(contentsViewContainer);
            LayoutUtil.SetLayout(contentsViewContainer, LayoutUtil.LayoutType.ALIGN_TOP_N_ORIENTATION_VERTICAL);
            LayoutUtil.SetLayoutingRequired(contentsViewContainer, true);
        }

        private void CreateButtomView()
        {
            if (bgImage == null)
            {
                return;
            }

            buttomView = new View
            {
                PositionUsesPivotPoint = true,
                ParentOrigin = Tizen.NUI.ParentOrigin.TopCenter,
                PivotPoint = Tizen.NUI.PivotPoint.TopCenter,
                Size2D = new Size2D(buttomViewWidth, buttomViewHeight),
                Padding = new Extents(0, 0, buttomViewPaddingTop, buttomViewPaddingBottom)
            };
            // Fixed specifications keep the button area at 918 by 120 whatever it holds.
            LayoutUtil.SetLayoutWidthSpecificationFixed(buttomView, buttomViewWidth);
            LayoutUtil.SetLayoutHeightSpecificationFixed(buttomView, buttomViewHeight);

            buttomViewContainer = new View
            {
                PositionUsesPivotPoint = true,
                Size2D = new Size2D(buttomViewContainerWidth, buttomViewContainerHeight)
            };
            LayoutUtil.SetLayoutWidthSpecificationFixed(buttomViewContainer, buttomViewContainerWidth);
            LayoutUtil.SetLayoutHeightSpecificationFixed(buttomViewContainer, buttomViewContainerHeight);

            if (flexpopupAttrs.ButtonStyle == ButtonPositionStyle.ButtonBottom)
            {
                buttomViewContainer.ParentOrigin = Tizen.NUI.ParentOrigin.TopCenter;
                buttomViewContainer.PivotPoint = Tizen.NUI.PivotPoint.TopCenter;
            }
            else if (flexpopupAttrs.ButtonStyle == ButtonPositionStyle.ButtonRight)
            {
                // In ButtonRight style the button container is pinned to the left-centre of its
                // parent and shifted 18 pixels right; in ButtonBottom it hangs from the top
                // centre.
                buttomViewContainer.ParentOrigin = Tizen.NUI.ParentOrigin.CenterLeft;
                buttomViewContainer.PivotPoint = Tizen.NUI.PivotPoint.CenterLeft;

                buttomViewContainer.Position2D = new Position2D(18, 0);
            }

            bgImage.Add(buttomView);
            LayoutUtil.SetLayout(buttomView, LayoutUtil.LayoutType.ALIGN_TOP);

            buttomView.Add(buttomViewContainer);
            // Buttons are placed horizontally and centred; the margins set in CreateButton give
            // the spacing.
            LayoutUtil.SetLayout(buttomViewContainer, LayoutUtil.LayoutType.ALIGN_CENTERHORIZONTAL_ORIENTATION_HORIZONTAL);
            LayoutUtil.SetLayoutingRequired(buttomViewContainer, true);

            //buttom padding
            buttomPadding = new View
            {
                PositionUsesPivotPoint = true,
                ParentOrigin = Tizen.NUI.ParentOrigin.TopCenter,
                PivotPoint = Tizen.NUI.PivotPoint.TopCenter,
                Size2D = new Size2D(buttomPaddingWidth, buttomPaddingHeight)
            };
            // A 918 by 24 strip below the buttons closes the vertical stack.
            LayoutUtil.SetLayoutWidthSpecificationFixed(buttomPadding, buttomPaddingWidth);
            LayoutUtil.SetLayoutHeightSpecificationFixed(buttomPadding, buttomPaddingHeight);

            bgImage.Add(buttomPadding);
            LayoutUtil.SetLayout(buttomPadding, LayoutUtil.LayoutType.DEFAULT);
        }

        private void CreateColorPickMask()
        {
            // The mask is a child of the popup itself, a sibling of bgImage outside the stacked
            // layout; UpdateColorPickMask sizes and positions it over the background.
            colorPickMask = new View
            {
                PositionUsesPivotPoint = true,
                ParentOrigin = Tizen.NUI.ParentOrigin.TopLeft,
                PivotPoint = Tizen.NUI.PivotPoint.TopLeft
            };
            Add(colorPickMask);

            // Created once and reused; ColorPickColor applies or removes it.
            colorBlendEffect = new ColorBlendEffect();
        }

        private void UpdateBackgroundImage()
        {
            // Re-applies the background attributes to the existing image view without recreating
            // it.
            Control.ApplyAttributes(bgImage, flexpopupAttrs.BgImageAttributes);
        }

        private void UpdateColorPickMask()
        {
            // The mask takes its size from the attributes and its position from the background's
            // current position at the time of the update.
            colorPickMask.Size = flexpopupAttrs.ColorPickMaskImageAttrs.Size;
            colorPickMask.Position = bgImage.CurrentPosition;

            // The mask image is drawn as a nine-patch with the configured border.
            colorBlendEffect.SetImage(flexpopupAttrs.ColorPickMaskImageAttrs.ResourceURL, ColorBlendEffect.ImageTypes.NPatch);
            colorBlendEffect.SetBorder(flexpopupAttrs.ColorPickMaskImageAttrs.Border);
        }

        private void CreateTitleText()
        {
            if (bgImage == null)
            {
                return;
            }

            // A 966 by 90 box that holds the title label at its top centre.
            titleTextView = new View
            {
                Size2D = new Size2D(titleTextViewWidth, titleTextViewHeight),
                PositionUsesPivotPoint = true,
                ParentOrigin = Tizen.NUI.ParentOrigin.TopCenter,
                PivotPoint = Tizen.NUI.PivotPoint.TopCenter
            };

            bgImage.Add(titleTextView);
            LayoutUtil.SetLayout(titleTextView, LayoutUtil.LayoutType.DEFAULT);

            // The label fills the box, centres its text both ways and follows the system language
            // direction.
            titleTextLabel = new TextLabel
            {
                PositionUsesPivotPoint = true,
                Size2D = new Size2D(titleTextLabelWidth, titleTextLabelHeight),
                ParentOrigin = Tizen.NUI.ParentOrigin.TopCenter,
                PivotPoint = Tizen.NUI.PivotPoint.TopCenter,
                VerticalAlignment = VerticalAlignment.Center,
                HorizontalAlignment = HorizontalAlignment.Center,
                MatchSystemLanguageDirection = true
            };
            titleTextView.Add(titleTextLabel);
            LayoutUtil.SetLayout(titleTextLabel, LayoutUtil.LayoutType.DEFAULT);
        }

        private void UpdateTitleText()
        {
            // Requires TitleAttributes with PointSize and a TitleHeight, both read through Value,
            // which throws when the nullable is empty.
            float textLabelWidth = 0;

            // Set FontFamily
            titleTextLabel.FontFamily = flexpopupAttrs.TitleAttributes.FontFamily;

            // Set PointSize
            titleTextLabel.PointSize = flexpopupAttrs.TitleAttributes.PointSize.Value;

            // Set TextColor
            titleTextLabel.TextColor = flexpopupAttrs.TitleAttributes.TextColor;

            // Set Text
            titleTextLabel.Text = flexpopupAttrs.TitleAttributes.Text;

            // Set the minimum size of TextLabel
            titleTextLabel.MinimumSize = new Size2D((int)(Size.Width - flexpopupAttrs.TitleAttributes.Position.X * 2), (int)flexpopupAttrs.TitleHeight.Value);

            // The minimum width leaves the title's X offset free on both sides: a 966-wide popup
            // with Position.X 40 gives 886. The effective width is the larger of the label's size
            // and that minimum, and auto scroll follows EnableAutoScroll only when the natural
            // text width exceeds it: natural 1200 against 966 uses the setting, natural 500 turns
            // scrolling off.
            float contentWidth = titleTextLabel.NaturalSize2D.Width;
            if (titleTextLabel.Size2D.Width > titleTextLabel.MinimumSize.Width)
                textLabelWidth = titleTextLabel.Size2D.Width;
            else
                textLabelWidth = titleTextLabel.MinimumSize.Width;

            if (contentWidth > textLabelWidth && flexpopupAttrs.TitleAttributes.EnableAutoScroll != null)
            {
                // Set EnableAutoScroll
                titleTextLabel.EnableAutoScroll = (bool)flexpopupAttrs.TitleAttributes.EnableAutoScroll;
            }
            else
            {
                // Disable AutoScroll
                titleTextLabel.EnableAutoScroll = false;
            }

            // Set AutoScrollGap
            if (flexpopupAttrs.TitleAttributes.AutoScrollGap != null)
            {
                // The remaining scroll settings are applied only when set, so unset ones keep the
                // label's previous values.
                titleTextLabel.AutoScrollGap = (float)flexpopupAttrs.TitleAttributes.AutoScrollGap;
            }

            // Set AutoScrollLoopCount
            if (flexpopupAttrs.TitleAttributes.AutoScrollLoopCount != null)
            {
                titleTextLabel.AutoScrollLoopCount = (int)flexpopupAttrs.TitleAttributes.AutoScrollLoopCount;
            }

            // Set AutoScrollLoopDelay
            if (flexpopupAttrs.TitleAttributes.AutoScrollLoopDelay != null)
            {
                titleTextLabel.AutoScrollLoopDelay = (float)flexpopupAttrs.TitleAttributes.AutoScrollLoopDelay;
            }

            // Set AutoScrollSpeed
            if (flexpopupAttrs.TitleAttributes.AutoScrollSpeed != null)
            {
                titleTextLabel.AutoScrollSpeed = (int)flexpopupAttrs.TitleAttributes.AutoScrollSpeed;
            }

            // Set AutoScrollStopMode
            if (flexpopupAttrs.TitleAttributes.AutoScrollStopMode != null)
            {
                titleTextLabel.AutoScrollStopMode = (AutoScrollStopMode)flexpopupAttrs.TitleAttributes.AutoScrollStopMode;
            }
        }


        private void CreateButton()
        {
            // A new array sized to the current count replaces the old one, and the loop fills
            // every slot.
            flexpopupButton = new Button[flexPopupButtonCount];

            for (int i = 0; i < flexPopupButtonCount; i++)
			{
               // Buttons take the configured button attributes and their background color; without
               // attributes a named style is used.
               if(flexpopupAttrs.ButtonAttributes != null)
               {
                    flexpopupButton[i] = new Button(flexpopupAttrs.ButtonAttributes)
                    {
                        BackgroundColor = flexpopupAttrs.ButtonAttributes.BGAttrs.BackgroundColor
                    };
                }
                else
                {
                    flexpopupButton[i] = new Button("C_ButtonBasic_WhiteText");
                }

                // Names follow the index: dalibutton0, dalibutton1 and so on.
                flexpopupButton[i].Name = "dalibutton" + i;
                // Width comes from ButtonWidth at count - 1 and height from ButtonHeight; each is
                // set as the view size and as a fixed layout specification, so both must have
                // values.
                flexpopupButton[i].Size = new Size(flexpopupAttrs.ButtonWidth[flexPopupButtonCount - 1].Value, flexpopupAttrs.ButtonHeight.Value, 0f);
                LayoutUtil.SetLayoutHeightSpecificationFixed(flexpopupButton[i], (int)flexpopupAttrs.ButtonHeight.Value);
                LayoutUtil.SetLayoutWidthSpecificationFixed(flexpopupButton[i], (int)flexpopupAttrs.ButtonWidth[flexPopupButtonCount - 1].Value);

                if (flexpopupAttrs.ButtonStyle == ButtonPositionStyle.ButtonBottom)
                {
                    // Integer division: a ButtonGap of 15 gives 7 per side and 14 between
                    // neighbours; a null gap gives 0.
                    buttonGap = (ushort)((flexpopupAttrs.ButtonGap ?? 0) / 2);
                    flexpopupButton[i].Margin = new Extents(buttonGap, buttonGap, 0, 0);
					
                }
                else if (flexpopupAttrs.ButtonStyle == ButtonPositionStyle.ButtonRight)
                {
                    // ButtonRight applies the same half gap through FlexMargin instead of Margin.
                    buttonGap = (ushort)((flexpopupAttrs.ButtonGap ?? 0) / 2);					
                    flexpopupButton[i].FlexMargin = new Vector4(0.0f, buttonGap, 0.0f, buttonGap);
                }

				buttomViewContainer.Add(flexpopupButton[i]);

                // Every button feeds the same handler, which reports focusedIndex.
                flexpopupButton[i].ClickedEvent += ClickedEvent;

                // Voice control targets the popup and finds each button by its X index.
                flexpopupButton[i].VoiceIndex.TargetControl = this;
                flexpopupButton[i].VoiceIndex.IndexOfXAxis = i;
            }

            // Lowering the mask and then the background leaves bgImage as the lowest child of the
            // popup, with the mask directly above it.
            colorPickMask.LowerToBottom();
            bgImage.LowerToBottom();
        }

        private void ClickedEvent(object o, Button.ClickEventArgs e)
        {
            TNLog.D($"[-------ClickedEvent--------focusedIndex ={focusedIndex}----]");
            // Nothing is raised without subscribers or when the focused button is disabled; the
            // reported index is focusedIndex, and the sender is not examined.
            if (clickCallbacks != null)
            {
                if (flexpopupButton[focusedIndex].StateEnable)
                {
                    FlexPopupEventArgs be = new FlexPopupEventArgs
                    {
                        ButtonIndex = focusedIndex,
                        FlexPopupEventType = EventType.ButtonClicked,
                        Key = e.EventKey
                    };

                    clickCallbacks(this, be);
                }
            }
        }

        /// <summary>
        /// -1 on either side marks focus entering or leaving the popup.
        /// </summary>
        private void FocusChangedCallback(int fromIndex, int toIndex)
        {
            if (focusChangedCbs != null)
            {
                FocusChangedEventArgs be = new FocusChangedEventArgs
                {
                    FromIndex = fromIndex,
                    ToIndex = toIndex
                };

                focusChangedCbs(this, be);
            }
        }

        private void OnUIDirectionChagned(object sender, DirectionChangedEventArgs e)
        {
            Tizen.Log.Fatal("test", "ParentDirection: " + e.ParentUIDirection);

            // Only an explicit LTR or RTL value changes rtlEnable; any other value leaves it as it
            // was.
            if (e.ParentUIDirection == UIDirection.LTR)
            {
                rtlEnable = false;
            }
            else if (e.ParentUIDirection == UIDirection.RTL)
            {
                rtlEnable = true;
            }
        }

        public void AddItem(View item)
        {
            // Items join the vertical stack inside the content container, which exists only when
            // the background was created; OnUpdate later sizes the container from the items' fixed
            // heights.
            contentsViewContainer.Add(item);
            LayoutUtil.RequestLayout(contentsViewContainer);
        }

        public void RemoveItem(View item)
        {
            // Removal requests a relayout; the container's fixed height is recalculated at the
            // next OnUpdate.
            contentsViewContainer.Remove(item);
            LayoutUtil.RequestLayout(contentsViewContainer);
        }
    }
}
