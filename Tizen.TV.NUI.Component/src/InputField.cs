/*
 * Wraps one text-entry control in a background image view: a single-line TextField or a multi-line
 * TextEditor, picked once in Initialize and never swapped, with most properties forwarding to
 * whichever one exists. Focus gain and loss, enabling, and the Return key drive UpdateState, which
 * swaps the background attributes for the state, plays focus motion from a transition table and
 * raises StateChangedEvent. Entering Selected hands key focus to the inner control, and
 * hasInternalControlFocus keeps the outer focus loss that follows from resetting the state. The
 * inner control's input method context reports panel visibility, private commands and resizes
 * through the public events. Text edits raise TextChangedEvent and are passed to TtsService unless
 * playback is blocked or the field is in password mode.
 */
using System;
using System.Collections.Generic;
using Tizen.Applications;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using System.ComponentModel;

namespace Tizen.TV.NUI
{
    /// <summary>
    /// This class displays an interactive component that receives user input, and support multiline or single line.
    /// </summary>
    public class InputField : Control
    {
        /// <summary>
        /// The default character used for masking passwords fields.
        /// This character is not write-able using UTF-8
        /// </summary>
        public static readonly char EmptyPasswordChar = '\0';
        /// <summary>
        /// Applied as the single-line field's MaxLength in Initialize; the multi-line editor gets
        /// no limit here.
        /// </summary>
        private static readonly int specToSetMaximumLengthOfText = 255;
        /// <summary>
        /// Width given to both cursors when the cursor is on; a width of zero is how
        /// IsCursorEnabled hides it.
        /// </summary>
        private static readonly int specCursorWidth = 2;

        /// <summary>
        /// Parent of the inner text control and the image whose attributes change per state;
        /// created in Initialize and released in explicit Dispose.
        /// </summary>
        private ImageView backgroundImage = null;
        /// <summary>
        /// Keyed by (previous state, new state); PlayMotion runs the action only for pairs present,
        /// so unlisted transitions play nothing.
        /// </summary>
        private Dictionary<KeyValuePair<States, States>, Action> stateActionTable;
        private AnimationPlayer focusInAniPlayer = null;
        private AnimationPlayer focusOutAniPlayer = null;
        /// <summary>
        /// Fires every 10 ms while fading cursor alpha; OnSelectedAni advances
        /// selectedAniCurrentTime by the same 10 ms per tick.
        /// </summary>
        private Timer selectedAni = null;
        /// <summary>
        /// Milliseconds elapsed in the current fade; reset to 0 each time a fade starts.
        /// </summary>
        private int selectedAniCurrentTime;
        /// <summary>
        /// Fade length in milliseconds, set to 500 in Initialize.
        /// </summary>
        private int selectedAniDuration;
        /// <summary>
        /// 1 means fade the cursor in; any other value makes OnSelectedAni invert the factor and
        /// fade out.
        /// </summary>
        private float selectedAniTargetValue;
        /// <summary>
        /// Last input panel area reported to a subscriber; starts as an empty Rectangle and becomes
        /// PreviousLayout in the next layout-changed event.
        /// </summary>
        private Rectangle previousLayoutOfInputPanel;
        /// <summary>
        /// Text at the last TextChangedEvent, compared in OnTextChanged so an unchanged text raises
        /// nothing.
        /// </summary>
        private string previousText;
        private bool autoChangeFocusedStateToSelectedState;
        private char passwordChar;
        /// <summary>
        /// State most recently set by UpdateState; its old value becomes PreviousState in the next
        /// StateChangedEventArgs.
        /// </summary>
        private States currentState;
        /// <summary>
        /// One slot per state, indexed by (int)States; StateAll is the count, not a real state.
        /// Slots are filled by SetAttributes, and a null slot leaves the background untouched for
        /// that state.
        /// </summary>
        private ImageAttributes[] backgroundAttrsArray = new ImageAttributes[(int)States.StateAll];

        private EventHandler<StateChangedEventArgs> stateChangedHandler;
        private EventHandler<TextChangedEventArgs> textChangedHandler;
        private EventHandler<InputPanelInputEventArgs> inputPanelInputHandler;
        private EventHandler<InputPanelVisibleEventArgs> inputPanelVisibleHandler;
        private EventHandler<InputPanelSpecificCommandEventArgs> inputPanelSpecificCommandHandler;
        private EventHandler<InputPanelLayoutChangedEventArgs> inputPanelLayoutChangedHandler;
        private EventHandler<MaximumLengthTextReachedEventArgs> maxLengthOfTextReachedHandler;
        /// <summary>
        /// Unlike the other handlers this returns bool; OnIMEKeyEvent asks it only when the
        /// built-in key handling did not consume the key, and returns its answer.
        /// </summary>
        private EventHandlerWithReturnType<object, View.KeyEventArgs, bool> keyEventHandler;

        /// <summary>
        /// When false, focus leads to Dimmed instead of Focused/Selected and focus loss to Disabled
        /// instead of Normal.
        /// </summary>
        private bool isEnabled;
        /// <summary>
        /// Fixed by Initialize; selects which of single and multi exists, and the other stays null
        /// for the object's lifetime.
        /// </summary>
        private bool isMultiline;
        private TextField single;
        private TextEditor multi;
        private InputMethodType inputMethodType;
        private AutoCapitalTypes autoCapitalType;
        /// <summary>
        /// Taken from the inner control in Initialize, so every member using it assumes
        /// construction has completed.
        /// </summary>
        private InputMethodContext imf = null;
        /// <summary>
        /// Set by ShowImf/HideImf and by panel status callbacks; while true, arrow keys are not
        /// used to move focus away.
        /// </summary>
        private bool isImfVisible;
        private bool isFocused;
        /// <summary>
        /// True after Selected moved key focus into the inner control; OnFocusLost then ignores the
        /// outer control's loss of focus until OnTextFocusLost clears it.
        /// </summary>
        private bool hasInternalControlFocus;
        /// <summary>
        /// Passed to the input method context when the panel is shown and when the property
        /// changes; HideImf switches auto-enable off regardless.
        /// </summary>
        private bool enableAutoInputPanel;
        /// <summary>
        /// Read only by OnTextChanged; true stops text from being passed to TtsService.
        /// </summary>
        private bool enableBlockPlayTts;

        /// <summary>
        /// Default Constructor.
        /// </summary>
        public InputField() : base()
        {
            // Builds a single-line field with default state and no attributes.
            Initialize(false);
        }

        /// <summary>
        /// Constructor with setting multiline or single line.
        /// </summary>
        /// <param name="isMultiline">If true, this component could support multiline text. If false, this componet is single line input field.</param>
        /// <param name="attr">The attributes</param>
        [Obsolete("Use alternative attributes constructor")]
        public InputField(bool isMultiline = false, InputField.Attributes attr = null) : base(attr)
        {
            // The flag decides the inner control; attributes go to the base control and reach
            // SetAttributes through OnUpdate.
            Initialize(isMultiline);
        }

        /// <summary>
        /// Constructor with style name, this component depends on the style name to decide supporting multiline.
        /// </summary>
        /// <param name="style">The style name, support "C_InputField_White" and "C_InputField_WhiteMultiline".</param>
        /// <exception cref="NotSupportedException">Not Supported Style</exception>
        public InputField(string style) : base(style)
        {
            // The style is handed to the base first, then mapped to single or multi-line; any
            // other name throws after base construction.
            switch (style)
            {
                case "C_InputField_White":
                    Initialize(false);
                    break;
                case "C_InputField_WhiteMultiline":
                    Initialize(true);
                    break;
                default:
                    throw new NotSupportedException(style + "is not supported");
            }
        }

        /// <summary>
        /// The event will trigger when changing of component's state.
        /// </summary>
        public event EventHandler<StateChangedEventArgs> StateChangedEvent
        {
            add
            {
                // Handlers are kept in private delegate fields so the class can test for
                // subscribers before creating event arguments.
                stateChangedHandler += value;
            }
            remove
            {
                stateChangedHandler -= value;
            }
        }

        /// <summary>
        /// The event will trigger when changing of component's text.
        /// </summary>
        public event EventHandler<TextChangedEventArgs> TextChangedEvent
        {
            add
            {
                // With no subscriber here, OnTextChanged does nothing at all: previousText stays
                // put and nothing is passed to TtsService.
                textChangedHandler += value;
            }
            remove
            {
                textChangedHandler -= value;
            }
        }

        /// <summary>
        /// The event will trigger when receiving user's input from input panel.
        /// </summary>
        public event EventHandler<InputPanelInputEventArgs> InputPanelInputEvent
        {
            add
            {
                inputPanelInputHandler += value;
            }
            remove
            {
                inputPanelInputHandler -= value;
            }
        }

        /// <summary>
        /// The event will trigger when raising or lowering input panel.
        /// </summary>
        public event EventHandler<InputPanelVisibleEventArgs> InputPanelVisibleEvent
        {
            add
            {
                // Raised from OnInputPanelVisibilityChanged when the panel reports Hide, Show or
                // WillShow.
                inputPanelVisibleHandler += value;
            }
            remove
            {
                inputPanelVisibleHandler -= value;
            }
        }

        /// <summary>
        /// The event will trigger when specific command arrive.
        /// </summary>
        public event EventHandler<InputPanelSpecificCommandEventArgs> InputPanelSpecificCommandEvent
        {
            add
            {
                // Raised only for PrivateCommand events from the input method context.
                inputPanelSpecificCommandHandler += value;
            }
            remove
            {
                inputPanelSpecificCommandHandler -= value;
            }
        }

        /// <summary>
        /// The event will trigger when input panel is resized. Info the screen, space or input area change.
        /// </summary>
        public event EventHandler<InputPanelLayoutChangedEventArgs> InputPanelLayoutChangedEvent
        {
            add
            {
                // Raised on panel resize, with the previous and new panel area.
                inputPanelLayoutChangedHandler += value;
            }
            remove
            {
                inputPanelLayoutChangedHandler -= value;
            }
        }

        /// <summary>
        /// The event will trigger when the text count has reached the maximum.
        /// </summary>
        public event EventHandler<MaximumLengthTextReachedEventArgs> MaximumLengthOfTextReachedEvent
        {
            add
            {
                // Only the single-line field subscribes to MaxLengthReached, so a multi-line field
                // never raises this.
                maxLengthOfTextReachedHandler += value;
            }
            remove
            {
                maxLengthOfTextReachedHandler -= value;
            }
        }

        /// <summary>
        /// The event will trigger when user confirms the input field obtains a Key event.  Key events are only provided if the input field gains focus.
        /// </summary>
        /// <pre>KeyEventHandler will be invoked only if the input field has the key input focus.</pre>
        public event EventHandlerWithReturnType<object, View.KeyEventArgs, bool> KeyEvent
        {
            add
            {
                // Fed from key events of the inner text control, not from this control's own base
                // KeyEvent.
                keyEventHandler += value;
            }
            remove
            {
                keyEventHandler -= value;
            }
        }

        /// <summary>
        /// The text in this component.
        /// </summary>
        public string Text
        {
            get
            {
                // Reads from whichever inner control exists; see GetText.
                return GetText();
            }
            set
            {
                SetText(value);
            }
        }

        /// <summary>
        /// The color of text.
        /// </summary>
        public Color TextColor
        {
            get
            {
                if (isMultiline)
                {
                    // The editor exposes its colour as a Vector4, so a Color is rebuilt component
                    // by component; the setter converts back the same way.
                    return new Color(multi.TextColor.R, multi.TextColor.G, multi.TextColor.B, multi.TextColor.A);
                }
                else
                {
                    return single.TextColor;
                }
            }
            set
            {
                if (isMultiline)
                {
                    Color colorValue = value;
                    // Copying into a local Color before reading R, G, B, A mirrors the getter's
                    // conversion.
                    multi.TextColor = new Vector4(colorValue.R, colorValue.G, colorValue.B, colorValue.A);
                }
                else
                {
                    // The single-line field takes a Color directly.
                    single.TextColor = value;
                }
            }
        }

        /// <summary>
        /// The point size of text.
        /// </summary>
        public float TextPointSize
        {
            get
            {
                if (isMultiline)
                {
                    // Size goes straight to the active inner control; the default set in
                    // Initialize is 30 for both.
                    return multi.PointSize;
                }
                else
                {
                    return single.PointSize;
                }
            }
            set
            {
                if (isMultiline)
                {
                    multi.PointSize = value;
                }
                else
                {
                    single.PointSize = value;
                }
            }
        }

        /// <summary>
        /// The family of text font.
        /// </summary>
        public string TextFontFamily
        {
            get
            {
                if (isMultiline)
                {
                    return multi.FontFamily;
                }
                else
                {
                    return single.FontFamily;
                }
            }
            set
            {
                if (isMultiline)
                {
                    multi.FontFamily = value;
                }
                else
                {
                    single.FontFamily = value;
                }
            }
        }

        /// <summary>
        /// The horizontal alignment of text.
        /// </summary>
        public HorizontalAlignment TextHorizontalAlignment
        {
            get
            {
                if (isMultiline)
                {
                    return multi.HorizontalAlignment;
                }
                else
                {
                    return single.HorizontalAlignment;
                }
            }
            set
            {
                if (isMultiline)
                {
                    multi.HorizontalAlignment = value;
                }
                else
                {
                    single.HorizontalAlignment = value;
                }
            }
        }

        /// <summary>
        /// The vertical alignment of text.
        /// </summary>
        /// <exception cref="InvalidOperationException">Multiline couldn't have the vertical alignment</exception>
        public VerticalAlignment TextVerticalAlignment
        {
            get
            {
                if (isMultiline)
                {
                    // The multi-line editor has no vertical alignment here, so both getter and
                    // setter throw for it.
                    throw new InvalidOperationException("Multiline couldn't have the vertical alignment");
                }
                return single.VerticalAlignment;
            }
            set
            {
                if (isMultiline)
                {
                    throw new InvalidOperationException("Multiline couldn't have the vertical alignment");
                }
                else
                {
                    // Single-line default is VerticalAlignment.Center from Initialize.
                    single.VerticalAlignment = value;
                }
            }
        }

        /// <summary>
        /// The flag to automatically change the component state between StatesFocused and StatesSelected.
        /// </summary>
        public bool AutoChangeFocusedStateToSelectedState
        {
            get
            {
                return autoChangeFocusedStateToSelectedState;
            }
            set
            {
                // Read when focus arrives or the field is re-enabled; when false, focus stops at
                // Focused and a Return key press advances to Selected.
                autoChangeFocusedStateToSelectedState = value;
            }
        }

        /// <summary>
        /// The placeholder text when the text is empty. Only for single line.
        /// </summary>
        public string HintText
        {
            get
            {
                if (isMultiline)
                {
                    // Multi-line reads and writes of the hint throw NotImplementedException rather
                    // than returning a default.
                    throw new NotImplementedException("C_InputField_WhiteMultiline style doesn't support this");
                }
                else
                {
                    return single.PlaceholderText;
                }
            }
            set
            {
                if (isMultiline)
                {
                    throw new NotImplementedException("C_InputField_WhiteMultiline style doesn't support this");
                }
                else
                {
                    // Both placeholders get the same text, so the hint reads the same with or
                    // without focus.
                    single.PlaceholderText = value;
                    single.PlaceholderTextFocused = value;
                }
            }
        }

        /// <summary>
        /// The translatable placeholder text when the text is empty.
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        public string TranslatableHintText
        {
            get
            {
                if(isMultiline)
                {
                    // Unlike HintText, this works in both layouts.
                    return multi.TranslatablePlaceholderText;
                }
                else
                {
                    return single.TranslatablePlaceholderText;
                }
            }
            set
            {
                if(isMultiline)
                {
                    multi.TranslatablePlaceholderText = value;
                }
                else
                {
                    single.TranslatablePlaceholderText = value;
                }
            }
        }

        /// <summary>
        /// The color of placeholder text when the text is empty.
        /// </summary>
        public Color HintTextColor
        {
            get
            {
                if (isMultiline)
                {
                    // Multi-line throws; single-line reads the placeholder colour set in
                    // Initialize unless changed.
                    throw new NotImplementedException("C_InputField_WhiteMultiline doesn't support this");
                }
                else
                {
                    return single.PlaceholderTextColor;
                }
            }
            set
            {
                if (isMultiline)
                {
                    throw new NotImplementedException("C_InputField_WhiteMultiline doesn't support this");
                }
                else
                {
                    single.PlaceholderTextColor = value;
                }
            }
        }

        /// <summary>
        /// The cursor is shown when the component has key input focus.
        /// </summary>
        public bool IsCursorEnabled
        {
            get
            {
                if (isMultiline)
                {
                    // Any non-zero width counts as enabled, not only specCursorWidth.
                    return multi.CursorWidth == 0 ? false : true;
                }
                else
                {
                    return single.CursorWidth == 0 ? false : true;
                }
            }
            set
            {
                if (isMultiline)
                {
                    // Turning the cursor back on restores specCursorWidth (2), not any width set
                    // elsewhere.
                    multi.CursorWidth = value == false ? 0 : specCursorWidth;
                }
                else
                {
                    single.CursorWidth = value == false ? 0 : specCursorWidth;
                }
            }
        }

        /// <summary>
        /// To enable or disable the component (enable component, disable component).
        /// </summary>
        public bool IsEnabled
        {
            get
            {
                return isEnabled;
            }
            set
            {
                // Same value returns early, so no state change or event is raised.
                if (value == isEnabled)
                {
                    return;
                }
                isEnabled = value;
                if (isEnabled)
                {
                    // Re-enabling while focused repeats the focus path; with the auto flag on, the
                    // state steps Dimmed→Focused→Selected, neither pair is in the motion table,
                    // and Selected hands key focus to the inner control.
                    if (isFocused)
                    {
                        if (autoChangeFocusedStateToSelectedState)
                        {
                            UpdateState(States.Focused);
                            UpdateState(States.Selected);
                        }
                        else
                        {
                            UpdateState(States.Focused);
                        }
                    }
                    else
                    {
                        UpdateState(States.Normal);
                    }
                }
                else
                {
                    // A disabled field that holds focus shows Dimmed so focus stays visible; an
                    // unfocused one shows Disabled.
                    if (isFocused)
                    {
                        UpdateState(States.Dimmed);
                    }
                    else
                    {
                        UpdateState(States.Disabled);
                    }
                }
            }
        }

        /// <summary>
        /// To enable or disable the ellipsis of text when the input text exceeds the component's size. Only for single line.
        /// </summary>
        public bool Ellipsis
        {
            get
            {
                // Multi-line reads as false and ignores the setter.
                if (!isMultiline && single != null)
                {
                    return single.Ellipsis;
                }
                return false;
            }
            set
            {
                if (!isMultiline && single != null)
                {
                    single.Ellipsis = value;
                }
            }
        }

        /// <summary>
        /// Request to show input panel.
        /// </summary>
        public void ShowInputPanel()
        {
            // ShowImf does nothing when the panel is already marked visible.
            ShowImf();
        }

        /// <summary>
        /// Request to hide input panel.
        /// </summary>
        public void HideInputPanel()
        {
            // HideImf does nothing when the panel is already marked hidden.
            HideImf();
        }

        /// <summary>
        /// Enable or Disable the button on the input panel.
        /// </summary>
        /// <param name="enable">true to enable the button, false to disable the button</param>
        /// <param name="key">The button on input panel</param>
        /// <exception cref="NotSupportedException">Not Supported Button</exception>
        public void EnableMetaKeyAtInputPanel(bool enable, InputPanelMetaKey key)
        {
            // Only Enter maps to an input method call, the return-key state; any other key throws
            // NotSupportedException.
            switch (key)
            {
                case InputPanelMetaKey.Enter:
                    imf.SetReturnKeyState(enable);
                    break;
                default:
                    throw new NotSupportedException(key.ToString() + "is not supported");
            }
        }

        /// <summary>
        /// Send specific protocol to input panel.
        /// </summary>
        /// <param name="protocol">specific protocol string.</param>
        public void SendSpecificDataToInputPanel(string protocol)
        {
            // The protocol string is passed on unchanged as panel user data.
            imf.SetInputPanelUserData(protocol);
        }

        /// <summary>
        /// The input method for input panel, e.g. url or email mode.
        /// </summary>
        /// <exception cref="NotSupportedException">setter doesn't support on multiline style</exception>
        public InputMethodType InputMethodOfInputPanel
        {
            get
            {
                return inputMethodType;
            }
            set
            {
                // Only the setter throws for multi-line; the getter still returns the stored
                // value, Normal by default.
                if (isMultiline)
                {
                    throw new NotSupportedException("C_InputField_WhiteMultiline style doesn't support this");
                }

                // Unchanged value returns before any settings are rebuilt or sent.
                if (inputMethodType == value)
                {
                    return;
                }

                InputMethod imfSetting = new InputMethod();
                PropertyMap hiddenInputSetting = new PropertyMap();

                TNLog.I($"value = {value}");

                // Panel layout follows the value, while the hidden-input mode is Password only for
                // Password; URL and Email keep the Normal mode. Each of the four enum values has a
                // case.
                switch (value)
                {
                    case InputMethodType.Normal:
                        imfSetting.PanelLayout = InputMethod.PanelLayoutType.Normal;
                        hiddenInputSetting.Insert(HiddenInputProperty.Mode, new PropertyValue((int)InputMethodType.Normal));
                        break;
                    case InputMethodType.Password:
                        imfSetting.PanelLayout = InputMethod.PanelLayoutType.Password;
                        hiddenInputSetting.Insert(HiddenInputProperty.Mode, new PropertyValue((int)InputMethodType.Password));
                        break;
                    case InputMethodType.URL:
                        imfSetting.PanelLayout = InputMethod.PanelLayoutType.URL;
                        hiddenInputSetting.Insert(HiddenInputProperty.Mode, new PropertyValue((int)InputMethodType.Normal));
                        break;
                    case InputMethodType.Email:
                        imfSetting.PanelLayout = InputMethod.PanelLayoutType.Email;
                        hiddenInputSetting.Insert(HiddenInputProperty.Mode, new PropertyValue((int)InputMethodType.Normal));
                        break;

                }
                // Both maps are applied before the stored type changes, then the text is
                // reassigned to itself on the next lines.
                single.InputMethodSettings = imfSetting.OutputMap;
                single.HiddenInputSettings = hiddenInputSetting;
                inputMethodType = value;

                // Some IME reset display mask when it need update screen.
                single.Text = single.Text;
            }
        }

        /// <summary>
        /// The auto capital case of text.
        /// </summary>
        public AutoCapitalTypes AutoCapitalType
        {
            get
            {
                return autoCapitalType;
            }
            set
            {
                // A fresh InputMethod carries only the auto-capital choice; there is no early
                // return, so setting the same value resends it.
                InputMethod imfSetting = new InputMethod();
                switch (value)
                {
                    case AutoCapitalTypes.None:
                        imfSetting.AutoCapital = InputMethod.AutoCapitalType.None;
                        break;
                    case AutoCapitalTypes.Word:
                        imfSetting.AutoCapital = InputMethod.AutoCapitalType.Word;
                        break;
                    case AutoCapitalTypes.Sentence:
                        imfSetting.AutoCapital = InputMethod.AutoCapitalType.Sentence;
                        break;
                    case AutoCapitalTypes.AllCharacter:
                        imfSetting.AutoCapital = InputMethod.AutoCapitalType.Allcharacter;
                        break;
                }
                // In multi-line mode single is null, so only the stored value changes and nothing
                // reaches the editor.
                if (single != null)
                {
                    single.InputMethodSettings = imfSetting.OutputMap;
                }
                autoCapitalType = value;
            }
        }

        /// <summary>
        /// The maximum length of input text.
        /// </summary>
        /// <exception cref="NotSupportedException">C_InputField_WhiteMultiline doesn't support this</exception>
        public int MaximumLengthOfText
        {
            get
            {
                if(isMultiline)
                {
                    throw new NotSupportedException("C_InputField_WhiteMultiline doesn't support this");
                }
                // Defaults to 255 from Initialize.
                return single.MaxLength;
            }
            set
            {
                if(isMultiline)
                {
                    throw new NotSupportedException("C_InputField_WhiteMultiline doesn't support this");
                }
                single.MaxLength = value;
            }
        }

        /// <summary>
        /// Enable or disable the state -- automatically show or hide input panel when the state changed between StatesNormal and StatesFocused/StatesSelected.
        /// </summary>
        public bool StateEnableAutoInputPanel
        {
            get
            {
                return enableAutoInputPanel;
            }
            set
            {
                // Unchanged value returns early without contacting the input method context.
                if(enableAutoInputPanel == value)
                {
                    return;
                }
                enableAutoInputPanel = value;
                TNLog.I("enableAutoInputPanel = " + enableAutoInputPanel);
                // Applied to the input method context at once, not only on the next ShowImf.
                imf.AutoEnableInputPanel(enableAutoInputPanel);
            }
        }

        /// <summary>
        /// Enable or disable block tts function.  Disable by default.
        /// </summary>
        public bool StateEnabelBlockPlayTts
        {
            get
            {
                return enableBlockPlayTts;
            }
            set
            {
                // Unchanged value returns early.
                if(enableBlockPlayTts == value)
                {
                    return;
                }
                TNLog.I("enableBlockPlayTts = " + enableBlockPlayTts);
                enableBlockPlayTts = value;
            }
        }

        /// <summary>
        /// Clean up when dispose called in Control baseclass.
        /// </summary>
        protected override void Dispose(DisposeTypes type)
        {
            // A second Dispose call returns here, after the first has already cleared the
            // children.
            if (disposed)
            {
                return;
            }

            // Only explicit disposal detaches handlers and releases children; other dispose types
            // go straight to the base.
            if (type == DisposeTypes.Explicit)
            {
                //Called by User
                this.FocusGained -= this.OnFocusGained;
                this.FocusLost -= this.OnFocusLost;
                base.KeyEvent -= this.OnKeyEvent;

                // Handlers on the input method context are detached while the inner control it
                // came from is still alive.
                imf.Resized -= OnInputPanelResized;
                imf.EventReceived -= OnInputPanelEventReceived;
                imf.StatusChanged -= this.OnInputPanelVisibilityChanged;

                // Mirrors Initialize: only the inner control that was created is unsubscribed, and
                // only the single-line one has MaxLengthReached.
                if (!isMultiline)
                {
                    single.TextChanged -= this.OnSinglelineTextChanged;
                    single.KeyEvent -= this.OnIMEKeyEvent;
                    single.FocusLost -= this.OnTextFocusLost;
                    single.MaxLengthReached -= this.OnMaxLengthReached;
                    // The inner control is removed from the background before disposal; the
                    // background is then removed from this control and released.
                    this.backgroundImage.Remove(single);
                    single.Dispose();
                    single = null;
                }
                else
                {
                    multi.TextChanged -= this.OnMultilineTextChanged;
                    multi.KeyEvent -= this.OnIMEKeyEvent;
                    multi.FocusLost -= this.OnTextFocusLost;
                    this.backgroundImage.Remove(multi);
                    multi.Dispose();
                    multi = null;
                }
                this.Remove(backgroundImage);
                backgroundImage.Dispose();
                backgroundImage = null;

                // Animation players are null-checked before disposal.
                if (focusInAniPlayer != null)
                {
                    focusInAniPlayer.Dispose();
                    focusInAniPlayer = null;
                }

                if (focusOutAniPlayer != null)
                {
                    focusOutAniPlayer.Dispose();
                    focusOutAniPlayer = null;
                }

                // The cursor fade timer loses its tick handler before it is disposed.
                selectedAni.Tick -= this.OnSelectedAni;
                selectedAni.Dispose();
                selectedAni = null;
            }
            base.Dispose(type);
        }

        /// <summary>
        /// Update every setter in the control.
        /// </summary>
        protected override void OnUpdate(Control.Attributes attrs)
        {
            // On the first update the attributes are stored and applied; if they are not
            // InputField.Attributes, SetAttributes receives null and returns.
            if (this.attrs == null)
            {
                this.attrs = attrs;
                SetAttributes(attrs as InputField.Attributes);
            }
            else
            {
                // Later updates apply only a different InputField.Attributes instance; the same
                // reference is skipped.
                InputField.Attributes newAttrs = attrs as InputField.Attributes;
                if (newAttrs != null && !object.ReferenceEquals(this.attrs, newAttrs))
                {
                    SetAttributes(newAttrs);
                }
            }
            // Runs on every update so the current state's background is reapplied; this also
            // raises StateChangedEvent with equal previous and current states, and in Selected
            // moves focus to the inner control again.
            UpdateState(currentState);
        }

        private void SetAttributes(InputField.Attributes attrs)
        {
            // Null attributes leave the per-state array as it was.
            if (attrs == null) return;
            // background
            for (int i = 0; i < (int)States.StateAll; i++)
            {
                backgroundAttrsArray[i] = new ImageAttributes();
                // Each slot takes its own per-state attributes when set, otherwise the shared
                // BackgroundAttrs. Example: only Focused set and BackgroundAttrs = B gives Focused
                // its own entry and the other four states B; if B is null those slots stay null.
                if (attrs.BackgroundAttrsArry[i] != null)
                {
                    backgroundAttrsArray[i] = attrs.BackgroundAttrsArry[i];
                }
                else
                {
                    backgroundAttrsArray[i] = attrs.BackgroundAttrs;
                }
            }
        }

        private void Initialize(bool isMultiline)
        {
            // Defaults: Normal state, enabled, unfocused, auto Selected on, Normal input type,
            // Sentence capitalisation, empty previous text, auto input panel on, TTS blocking off.
            previousLayoutOfInputPanel = new Rectangle();
            this.isMultiline = isMultiline;
            this.currentState = States.Normal;
            this.isEnabled = true;
            this.isFocused = false;
            this.passwordChar = EmptyPasswordChar;
            this.autoChangeFocusedStateToSelectedState = true;
            this.inputMethodType = InputMethodType.Normal;
            this.autoCapitalType = AutoCapitalTypes.Sentence;
            this.previousText = "";
            this.enableAutoInputPanel = true;
            this.enableBlockPlayTts = false;
            Name = "InputField";
            ParentOrigin = ParentOrigin.TopLeft;
            PivotPoint = PivotPoint.Center;
            // The outer control must be focusable to receive FocusGained and start the state
            // machine.
            Focusable = true;

            // Focus and key handlers on the outer control drive state; they are detached in
            // explicit Dispose.
            FocusGained += this.OnFocusGained;
            FocusLost += this.OnFocusLost;
            base.KeyEvent += this.OnKeyEvent;

            // Normal→Focused plays focus-in; Focused→Normal and Selected→Normal play focus-out.
            // Transitions such as Focused→Selected or Normal→Disabled have no entry and play
            // nothing.
            stateActionTable = new Dictionary<KeyValuePair<States, States>, Action>(){
                {new KeyValuePair<States ,States>(States.Normal, States.Focused), PlayFocusInMotion},
                {new KeyValuePair<States ,States>(States.Focused, States.Normal), PlayFocusOutMotion},
                {new KeyValuePair<States ,States>(States.Selected, States.Normal), PlayFocusOutMotion},
            };

            // The background is the sole direct child; the inner text control is added to it, not
            // to this control.
            backgroundImage = new ImageView()
            {
                Name = "InputField.Background",
                PositionUsesPivotPoint = true
            };
            Add(backgroundImage);

            if (!this.isMultiline)
            {
                // Width uses SizeFixedOffsetFromParent with a -44 factor, so the field is 44
                // narrower than the background; height fills it.
                single = new TextField()
                {
                    Name = "InputField.SinglelineText",
                    TextColor = Color.Black,
                    FontFamily = "QuavilorOneUI_600",
                    HorizontalAlignment = HorizontalAlignment.Begin,
                    VerticalAlignment = VerticalAlignment.Center,
                    PointSize = 30,
                    Focusable = true,
                    EnableCursorBlink = true,
                    CursorWidth = specCursorWidth,
                    PrimaryCursorColor = Utility.Hex2Color(0x020202, 1.0f),
                    SecondaryCursorColor = Utility.Hex2Color(0x020202, 1.0f),
                    PlaceholderTextColor = Utility.Hex2Color(0x00000000, 0.5f),
                    WidthResizePolicy = ResizePolicyType.SizeFixedOffsetFromParent,
                    HeightResizePolicy = ResizePolicyType.FillToParent,
                    SizeModeFactor = new Vector3(-44, 0, 0),
                    PositionUsesPivotPoint = true,
                    ParentOrigin = ParentOrigin.Center,
                    PivotPoint = PivotPoint.Center,
                    EnableSelection = true,
                    Ellipsis = false,
                    MatchSystemLanguageDirection = true,
                };
                // The underline colour has all four components at zero, so any underline drawn is
                // invisible.
                PropertyMap map = new PropertyMap();
                map.Insert("color", new PropertyValue(new Vector4(0f, 0f, 0f, 0f)));
                single.Underline = map;
                this.backgroundImage.Add(single);
                // Text, key, focus-loss and max-length handlers are attached here and detached in
                // the matching Dispose branch.
                single.TextChanged += this.OnSinglelineTextChanged;
                single.KeyEvent += this.OnIMEKeyEvent;
                single.FocusLost += this.OnTextFocusLost;
                single.MaxLengthReached += this.OnMaxLengthReached;
                // The 255 limit is set after MaxLengthReached is subscribed.
                single.MaxLength = specToSetMaximumLengthOfText;
                // The input method context is taken from the single-line field.
                imf = single.GetInputMethodContext();
            }
            else
            {
                // Same setup as the single-line field, without vertical alignment, selection or
                // ellipsis options, and with a -40 width offset.
                multi = new TextEditor()
                {
                    Name = "InputField.MultilineText",
                    TextColor = Color.Black,
                    FontFamily = "QuavilorOneUI_600",
                    HorizontalAlignment = HorizontalAlignment.Begin,
                    PointSize = 30,
                    Focusable = true,
                    EnableCursorBlink = true,
                    CursorWidth = specCursorWidth,
                    PrimaryCursorColor = Utility.Hex2Color(0x020202, 1.0f),
                    SecondaryCursorColor = Utility.Hex2Color(0x020202, 1.0f),
                    PlaceholderTextColor = Utility.Hex2Color(0x00000000, 0.5f),
                    WidthResizePolicy = ResizePolicyType.SizeFixedOffsetFromParent,
                    HeightResizePolicy = ResizePolicyType.FillToParent,
                    SizeModeFactor = new Vector3(-40, 0, 0),
                    MatchSystemLanguageDirection = true,
                };
                // Same invisible underline as the single-line branch.
                PropertyMap map = new PropertyMap();
                map.Insert("color", new PropertyValue(new Vector4(0f, 0f, 0f, 0f)));
                multi.Underline = map;
                this.backgroundImage.Add(multi);
                multi.TextChanged += this.OnMultilineTextChanged;
                multi.KeyEvent += this.OnIMEKeyEvent;
                multi.FocusLost += this.OnTextFocusLost;
                // The input method context is taken from the multi-line editor.
                imf = multi.GetInputMethodContext();
            }
            // A 10 ms interval matches the 10 ms step in OnSelectedAni; with a 500 ms duration one
            // fade takes 51 ticks.
            selectedAni = new Timer(10);
            selectedAni.Tick += this.OnSelectedAni;
            selectedAniDuration = 500;

            //initialize animation datas.
            focusInAniPlayer = new AnimationPlayer(this, TVMotionType.FocusIn, AnimatorType.NUIAnimator);
            // Focus-in and focus-out players both target this control and are run by the
            // transition table.
            focusOutAniPlayer = new AnimationPlayer(this, TVMotionType.FocusOut, AnimatorType.NUIAnimator);

            // not to auto popup input panel when component gets or loses focus
            imf.AutoEnableInputPanel(false);
            // Panel status, private command and resize events from the context are translated into
            // this class's events.
            imf.StatusChanged += this.OnInputPanelVisibilityChanged;
            imf.EventReceived += OnInputPanelEventReceived;
            imf.Resized += OnInputPanelResized;

            // The panel starts marked hidden and no internal focus is held.
            isImfVisible = false;
            hasInternalControlFocus = false;
        }

        /// <summary>
        /// The panel area is queried only when someone listens, so previousLayoutOfInputPanel also
        /// advances only then.
        /// </summary>
        private void OnInputPanelResized(object sender, EventArgs e)
        {
            if (inputPanelLayoutChangedHandler != null)
            {
                Rectangle rect = imf.GetInputMethodArea();
                // The event gets the last recorded area and the new one; the new area is stored
                // afterwards for the next resize.
                inputPanelLayoutChangedHandler(this, new InputPanelLayoutChangedEventArgs(previousLayoutOfInputPanel, rect));
                previousLayoutOfInputPanel = rect;
            }
        }

        /// <summary>
        /// Only PrivateCommand is forwarded, with the command text taken from PredictiveString;
        /// other event types are ignored and null is returned as callback data.
        /// </summary>
        private InputMethodContext.CallbackData OnInputPanelEventReceived(object source, InputMethodContext.EventReceivedEventArgs e)
        {
            TNLog.D($"{e.EventData.PredictiveString}");
            switch (e.EventData.EventName)
            {
                case InputMethodContext.EventType.PrivateCommand:
                    inputPanelSpecificCommandHandler?.Invoke(this, new InputPanelSpecificCommandEventArgs(e.EventData.PredictiveString));
                    break;
                default:
                    break;
            }
            return null;
        }

        /// <summary>
        /// The state is re-read from the context rather than from the event arguments.
        /// </summary>
        private void OnInputPanelVisibilityChanged(object sender, InputMethodContext.StatusChangedEventArgs e)
        {
            TNLog.E(imf.GetInputPanelState().ToString());
            switch (imf.GetInputPanelState())
            {
                case InputMethodContext.State.Hide:
                    isImfVisible = false;
                    OnInputPanelVisible(this, new InputPanelVisibleEventArgs(false));
                    break;
                case InputMethodContext.State.Show:
                // WillShow counts as visible, so isImfVisible becomes true before the panel has
                // finished appearing; other states change nothing.
                case InputMethodContext.State.WillShow:
                    isImfVisible = true;
                    OnInputPanelVisible(this, new InputPanelVisibleEventArgs(true));
                    break;
            }
        }

        /// <summary>
        /// Wraps the field's event into this class's argument type; the field's own arguments are
        /// not passed on.
        /// </summary>
        private void OnMaxLengthReached(object sender, TextField.MaxLengthReachedEventArgs e)
        {
            maxLengthOfTextReachedHandler?.Invoke(this, new MaximumLengthTextReachedEventArgs());
        }

        /// <summary>
        /// Handles keys on the outer control: on a Return press while Focused with the auto flag
        /// off, it advances to Selected and consumes the key. Key up and all other keys return
        /// false so they propagate.
        /// </summary>
        private bool OnKeyEvent(object source, View.KeyEventArgs e)
        {
            switch (e.Key.State)
            {
                case Key.StateType.Up:
                    break;
                case Key.StateType.Down:
                    {
                        if (e.Key.KeyPressedName == "Return")
                        {
                            if (currentState == States.Focused && !autoChangeFocusedStateToSelectedState)
                            {
                                UpdateState(States.Selected);
                                return true;
                            }
                        }
                        break;
                    }
            }
            return false;
        }

        /// <summary>
        /// Called when the inner control loses focus; the internal flag is cleared first so later
        /// outer focus losses are handled again.
        /// </summary>
        private void OnTextFocusLost(object sender, EventArgs e)
        {
            hasInternalControlFocus = false;
            LoseFocus();
        }

        /// <summary>
        /// Sets the resting state: Normal when enabled, Disabled otherwise.
        /// </summary>
        private void LoseFocus()
        {
            isFocused = false;
            if (isEnabled)
            {
                UpdateState(States.Normal);
            }
            else
            {
                UpdateState(States.Disabled);
            }
        }

        /// <summary>
        /// When Selected has moved key focus into the inner control, the outer control loses focus
        /// too; returning here keeps the state at Selected.
        /// </summary>
        private void OnFocusLost(object sender, EventArgs e)
        {
            if (hasInternalControlFocus)
            {
                return;
            }
            LoseFocus();
        }

        /// <summary>
        /// Example with the field enabled and the auto flag on, starting from Normal:
        /// Normal→Focused plays focus-in, then Focused→Selected moves key focus into the text
        /// control, giving two StateChanged events.
        /// </summary>
        private void OnFocusGained(object sender, EventArgs e)
        {
            isFocused = true;
            if (isEnabled)
            {
                if (autoChangeFocusedStateToSelectedState)
                {
                    UpdateState(States.Focused);
                    UpdateState(States.Selected);
                }
                else
                {
                    UpdateState(States.Focused);
                }
            }
            else
            {
                //show focus
                UpdateState(States.Dimmed);
            }
        }

        /// <summary>
        /// Handles key presses inside the inner control. Select reports Done and Cancel clears the
        /// text then reports Cancel; both leave ret false, so a KeyEvent subscriber still sees the
        /// key and its return value becomes the result.
        /// </summary>
        private bool OnIMEKeyEvent(object source, View.KeyEventArgs e)
        {
            TNLog.E($"{e.Key.DeviceClass}    {e.Key.DeviceName}     {e.Key.State}     {e.Key.KeyPressedName}");
            bool ret = false;
            if (e.Key.State == Key.StateType.Down)
            {
                switch (e.Key.KeyPressedName)
                {
                    case "Select":
                        OnInputPanelInput(this, new InputPanelInputEventArgs(InputPanelMetaKey.Done));
                        break;
                    case "Cancel":
                        // Clearing the text goes through TextChanged, so a text event comes before
                        // the Cancel notification.
                        Text = "";
                        OnInputPanelInput(this, new InputPanelInputEventArgs(InputPanelMetaKey.Cancel));
                        break;
                    case "Up":
                        // Arrow keys try to move to the neighbour the view has configured for that
                        // direction; see MoveFocusTo.
                        ret = MoveFocusTo(this.UpFocusableView);
                        break;
                    case "Down":
                        ret = MoveFocusTo(this.DownFocusableView);
                        break;
                    case "Left":
                        ret = MoveFocusTo(this.LeftFocusableView);
                        break;
                    case "Right":
                        ret = MoveFocusTo(this.RightFocusableView);
                        break;
                    default:
                        ret = false;
                        break;
                }
            }
            // The subscriber is consulted only when the key was not already consumed by a focus
            // move.
            if (keyEventHandler != null && !ret)
            {
                return keyEventHandler(this, e);
            }
            return ret;
        }

        /// <summary>
        /// Returns false while the panel is visible or when no neighbour exists, so the key stays
        /// with the text control.
        /// </summary>
        private bool MoveFocusTo(View target)
        {
            if (isImfVisible || target == null)
            {
                return false;
            }
            // A disabled InputField neighbour returns true: the key is consumed and focus stays
            // here instead of landing on it.
            if (target is InputField)
            {
                // skip the disabled InputField component
                if (!(target as InputField).IsEnabled)
                {
                    return true;
                }
            }
            // Otherwise the focus manager's result tells the caller whether focus moved.
            return FocusManager.Instance.SetCurrentFocusView(target);
        }

        private void OnStateChange(object sender, StateChangedEventArgs e)
        {
            // The sender passed in, always this control in the shown calls, is forwarded as the
            // event source.
            stateChangedHandler?.Invoke(sender, e);
        }

        private void OnSinglelineTextChanged(object sender, TextField.TextChangedEventArgs e)
        {
            OnTextChanged();
        }

        private void OnMultilineTextChanged(object sender, TextEditor.TextChangedEventArgs e)
        {
            OnTextChanged();
        }

        /// <summary>
        /// Fires only with a subscriber and when the text differs from the last notified text;
        /// previousText is updated after the handler runs.
        /// </summary>
        private void OnTextChanged()
        {
            if (textChangedHandler != null && previousText != Text)
            {
                TextChangedEventArgs args = new TextChangedEventArgs();
                textChangedHandler(this, args);
                previousText = Text;
                // Unless blocked, the full new text is passed to TtsService, but not in password
                // mode; multi-line fields read Normal here since their input type cannot be set.
                if (!enableBlockPlayTts)
                {
                    if (previousText != null)
                    {
                        if (InputMethodOfInputPanel != InputMethodType.Password)
                        {
                            TtsService.GetInstance().Play(previousText);
                        }
                    }
                }
            }
        }

        private void OnInputPanelInput(object sender, InputPanelInputEventArgs e)
        {
            inputPanelInputHandler?.Invoke(sender, e);
        }

        private void OnInputPanelVisible(object sender, InputPanelVisibleEventArgs e)
        {
            inputPanelVisibleHandler?.Invoke(sender, e);
        }

        /// <summary>
        /// Builds the (source, target) key and runs the table action if one exists; missing pairs
        /// are ignored.
        /// </summary>
        private void PlayMotion(States source, States target)
        {
            var key = new KeyValuePair<States, States>(source, target);
            if (stateActionTable.ContainsKey(key))
            {
                stateActionTable[key]();
            }
        }

        /// <summary>
        /// A running focus-out animation is cancelled before focus-in starts, so both do not run at
        /// once.
        /// </summary>
        private void PlayFocusInMotion()
        {
            if (focusOutAniPlayer != null && focusOutAniPlayer.State == AnimationPlayer.States.Playing)
            {
                focusOutAniPlayer.Stop(AnimationPlayer.EndActions.Cancel);
            }
            focusInAniPlayer.Play();
        }

        /// <summary>
        /// Mirror of PlayFocusInMotion: a running focus-in animation is cancelled first.
        /// </summary>
        private void PlayFocusOutMotion()
        {
            if (focusInAniPlayer != null && focusInAniPlayer.State == AnimationPlayer.States.Playing)
            {
                focusInAniPlayer.Stop(AnimationPlayer.EndActions.Cancel);
            }
            focusOutAniPlayer.Play();
        }

        /// <summary>
        /// Cursor starts fully transparent, the elapsed time resets, and the timer raises alpha to
        /// 1.
        /// </summary>
        private void PlaySelectedInMotion()
        {
            SetCursorAlpha(0);
            selectedAniTargetValue = 1.0f;
            selectedAniCurrentTime = 0;
            selectedAni.Start();
        }

        /// <summary>
        /// Cursor starts fully opaque and the timer lowers alpha to 0.
        /// </summary>
        private void PlaySelectedOutMotion()
        {
            SetCursorAlpha(1.0f);
            selectedAniTargetValue = 0.0f;
            selectedAniCurrentTime = 0;
            selectedAni.Start();
        }

        /// <summary>
        /// The factor uses the time before the 10 ms step. With 500 ms the ticks give 0, 0.02, …
        /// 1.0; the tick that moves time to 510 returns false and stops the timer, leaving alpha at
        /// 1 for fade-in or 0 for fade-out.
        /// </summary>
        private bool OnSelectedAni(object source, Timer.TickEventArgs e)
        {
            float factor = (float)selectedAniCurrentTime / (float)selectedAniDuration;
            selectedAniCurrentTime += 10;
            if (selectedAniTargetValue != 1)
            {
                factor = 1 - factor;
            }
            SetCursorAlpha(factor);
            if (selectedAniCurrentTime > selectedAniDuration)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Alpha is clamped to 0–1 before both cursor colours get the same base colour with that
        /// alpha.
        /// </summary>
        private void SetCursorAlpha(float alpha)
        {
            if (alpha > 1)
            {
                alpha = 1;
            }
            if (alpha < 0)
            {
                alpha = 0;
            }
            if (isMultiline)
            {
                multi.PrimaryCursorColor = Utility.Hex2Color(0x020202, alpha);
                multi.SecondaryCursorColor = Utility.Hex2Color(0x020202, alpha);
            }
            else
            {
                single.PrimaryCursorColor = Utility.Hex2Color(0x020202, alpha);
                single.SecondaryCursorColor = Utility.Hex2Color(0x020202, alpha);
            }
        }

        /// <summary>
        /// Only Selected moves focus; the internal flag is set before the focus manager moves
        /// focus, so the outer FocusLost raised by the move is ignored.
        /// </summary>
        private void SetFocus(States newState)
        {
            if (newState == States.Selected)
            {
                hasInternalControlFocus = true;
                if (isMultiline)
                {
                    FocusManager.Instance.SetCurrentFocusView(multi);
                }
                else
                {
                    FocusManager.Instance.SetCurrentFocusView(single);
                }
            }
        }

        /// <summary>
        /// Order: focus hand-off, background for the new state, record the state, motion for the
        /// pair, then the event. Calling with the current state still reapplies and raises an event
        /// with equal states.
        /// </summary>
        private void UpdateState(States newState)
        {
            SetFocus(newState);
            // A state with no background attributes keeps whatever image was last applied.
            if (backgroundAttrsArray[(int)newState] != null)
            {
                ImageAttributes attrs = backgroundAttrsArray[(int)newState];
                if (attrs != null)
                {
                    Control.ApplyAttributes(backgroundImage, attrs);
                }
            }
            // The previous state is captured before overwrite so both PlayMotion and the event see
            // the real transition.
            var prevState = currentState;
            currentState = newState;
            PlayMotion(prevState, newState);
            var e = new StateChangedEventArgs(prevState, newState);
            OnStateChange(this, e);
        }

        /// <summary>
        /// Writes to whichever inner control exists; a write that changes the text triggers
        /// OnTextChanged through the control's TextChanged event.
        /// </summary>
        private void SetText(string text)
        {
            if (isMultiline)
            {
                multi.Text = text;
            }
            else
            {
                single.Text = text;
            }
        }

        /// <summary>
        /// Reads from whichever inner control exists.
        /// </summary>
        private string GetText()
        {
            string retText;
            if (isMultiline)
            {
                retText = multi.Text;
            }
            else
            {
                retText = single.Text;
            }
            return retText;
        }

        /// <summary>
        /// Guarded by isImfVisible; activates the context, shows the panel and restores the
        /// auto-enable setting before marking it visible.
        /// </summary>
        private void ShowImf()
        {
            TNLog.E(string.Format("Request to show input panel ImfVisible[{0}]", isImfVisible));
            if (isImfVisible)
            {
                return;
            }
            imf.Activate();
            imf.ShowInputPanel();
            imf.AutoEnableInputPanel(enableAutoInputPanel);
            isImfVisible = true;
        }

        /// <summary>
        /// Guarded by isImfVisible; deactivates, hides and forces auto-enable off before marking
        /// the panel hidden.
        /// </summary>
        private void HideImf()
        {
            TNLog.E(string.Format("Request to hide input panel ImfVisible[{0}]", isImfVisible));
            if (!isImfVisible)
            {
                return;
            }
            imf.Deactivate();
            imf.HideInputPanel();
            imf.AutoEnableInputPanel(false);
            isImfVisible = false;
        }

        /// <summary>
        /// The event will trigger when changing of component's state.
        /// </summary>
        public class StateChangedEventArgs : EventArgs
        {
            /// <summary>
            /// Both states are fixed at construction and exposed read-only.
            /// </summary>
            private States previousState;
            private States currentState;

            /// <summary>
            /// Constructor of StateChangedEventArgs.
            /// </summary>
            /// <param name="previousState">previous state</param>
            /// <param name="currentState">current state</param>
            public StateChangedEventArgs(States previousState, States currentState)
            {
                this.previousState = previousState;
                this.currentState = currentState;
            }

            /// <summary>
            /// Current state of component
            /// </summary>
            public States CurrentState
            {
                get
                {
                    return currentState;
                }
            }

            /// <summary>
            /// Previous state of component
            /// </summary>
            public States PreviousState
            {
                get
                {
                    return previousState;
                }
            }
        }

        /// <summary>
        /// The event will trigger when changing of component's text.
        /// </summary>
        public class TextChangedEventArgs : EventArgs
        {
            /// <summary>
            /// Default Constructor
            /// </summary>
            public TextChangedEventArgs()
            {
            }
        }

        /// <summary>
        /// Command Event for input panel
        /// </summary>
        public class InputPanelSpecificCommandEventArgs : EventArgs
        {
            /// <summary>
            /// Text the input panel sent, taken from PredictiveString of a PrivateCommand event.
            /// </summary>
            private string command;

            /// <summary>
            /// Constructor
            /// </summary>
            /// <param name="command">input panel sent command</param>
            public InputPanelSpecificCommandEventArgs(string command)
            {
                this.command = command;
            }

            /// <summary>
            /// The command which input panel sent
            /// </summary>
            public string Command
            {
                get
                {
                    return command;
                }
            }
        }

        /// <summary>
        /// MetaKey Event for input panel change layout
        /// </summary>
        public class InputPanelLayoutChangedEventArgs : EventArgs
        {
            /// <summary>
            /// The previous layout is the last area recorded by the field; the first event carries
            /// an empty Rectangle.
            /// </summary>
            private Rectangle previousLayout;
            private Rectangle newLayout;

            /// <summary>
            /// Constructor
            /// </summary>
            /// <param name="previousLayout">previous input panel layout</param>
            /// <param name="newLayout">current input panel layout</param>
            public InputPanelLayoutChangedEventArgs(Rectangle previousLayout, Rectangle newLayout)
            {
                this.previousLayout = previousLayout;
                this.newLayout = newLayout;
            }

            /// <summary>
            /// PreviousLayout
            /// </summary>
            public Rectangle PreviousLayout
            {
                get
                {
                    return previousLayout;
                }
            }

            /// <summary>
            /// NewLayout
            /// </summary>
            public Rectangle NewLayout
            {
                get
                {
                    return newLayout;
                }
            }
        }

        /// <summary>
        /// Input panel input event, which trigger when clicked "DONE"
        /// </summary>
        public class InputPanelInputEventArgs : EventArgs
        {
            /// <summary>
            /// Done from Select and Cancel from Cancel in OnIMEKeyEvent.
            /// </summary>
            private InputPanelMetaKey key;

            /// <summary>
            /// Constructor of InputPanelInputEventArgs.
            /// </summary>
            /// <param name="key">input panel meta key</param>
            public InputPanelInputEventArgs(InputPanelMetaKey key)
            {
                this.key = key;
            }

            /// <summary>
            /// input Key event
            /// </summary>
            public InputPanelMetaKey MetaKey
            {
                get
                {
                    return key;
                }
            }
        }

        /// <summary>
        /// Input panel display event, which trigger when IME send raise.
        /// </summary>
        public class InputPanelVisibleEventArgs : EventArgs
        {
            /// <summary>
            /// True for Show and WillShow panel states, false for Hide.
            /// </summary>
            private bool isInputPanelVisible;

            /// <summary>
            /// Constructor of InputPanelVisibleEventArgs.
            /// </summary>
            /// <param name="visibility">input panel keypad visibility</param>
            public InputPanelVisibleEventArgs(bool visibility)
            {
                isInputPanelVisible = visibility;
            }

            /// <summary>
            /// keypad Visibility, show(True, keypad is visible), hide(False, keypad isn't visible)
            /// </summary>
            public bool IsInputPanelVisible
            {
                get
                {
                    return isInputPanelVisible;
                }
            }
        }

        /// <summary>
        /// The event will trigger when the text count has reached the maximum.
        /// </summary>
        public class MaximumLengthTextReachedEventArgs : EventArgs
        {
            /// <summary>
            /// Constructor of MaximumLengthTextReachedEventArgs.
            /// </summary>
            public MaximumLengthTextReachedEventArgs()
            {
            }
        }

        /// <summary>
        /// Input Field customized attributes.
        /// </summary>
        public class Attributes : Control.Attributes
        {
            /// <summary>
            /// The default attributes of the background image.
            /// </summary>
            public ImageAttributes BackgroundAttrs;
            /// <summary>
            /// One slot per real state, sized by StateAll; null slots fall back to BackgroundAttrs
            /// in SetAttributes.
            /// </summary>
            internal ImageAttributes[] BackgroundAttrsArry = new ImageAttributes[(int)States.StateAll];

            /// <summary>
            /// Default Constructor
            /// </summary>
            public Attributes() : base()
            {
            }

            /// <summary>
            /// Copy constructor
            /// </summary>
            /// <param name="attrs">Input Field's attributes</param>
            public Attributes(InputField.Attributes attrs) : base(attrs)
            {
                // A null source leaves the defaults in place.
                if (attrs == null) return;

                // background
                if (attrs.BackgroundAttrs != null)
                {
                    // The shared background attributes are copied through their own Clone.
                    BackgroundAttrs = attrs.BackgroundAttrs.Clone() as ImageAttributes;
                }

                if (attrs.BackgroundAttrsArry != null)
                {
                    // Array.Clone gives a new array holding the same ImageAttributes objects as
                    // the source.
                    BackgroundAttrsArry = attrs.BackgroundAttrsArry.Clone() as ImageAttributes[];
                }
            }

            /// <summary>
            /// Clone
            /// </summary>
            public override Control.Attributes Clone()
            {
                // Cloning goes through the copy constructor, so it shares its copy rules.
                return new InputField.Attributes(this);
            }
        }

        /// <summary>
        /// Type of setting capital letters automatically
        /// </summary>
        public enum AutoCapitalTypes
        {
            /// <summary>
            /// set capital letter as None
            /// </summary>
            None,

            /// <summary>
            /// set capital letter as Word
            /// </summary>
            Word,

            /// <summary>
            /// set capital letter as Sentence
            /// </summary>
            Sentence,

            /// <summary>
            /// set capital letter as AllCharacter
            /// </summary>
            AllCharacter,
        }

        /// <summary>
        /// Type of input method
        /// </summary>
        public enum InputMethodType
        {
            /// <summary>
            /// normal input method
            /// </summary>
            Normal,

            /// <summary>
            /// password input method
            /// </summary>
            Password,

            /// <summary>
            /// url input method
            /// </summary>
            URL,

            /// <summary>
            /// email input method
            /// </summary>
            Email,
        }

        /// <summary>
        /// Command of input panel
        /// </summary>
        public enum InputPanelMetaKey
        {
            /// <summary>
            /// done command
            /// </summary>
            Done = 0,

            /// <summary>
            /// cancel command
            /// </summary>
            Cancel,

            /// <summary>
            /// language command
            /// </summary>
            LanguageChanged,

            /// <summary>
            /// enter command
            /// </summary>
            Enter,
        }

        /// <summary>
        /// Component states
        /// </summary>
        public enum States
        {
            /// <summary>
            /// normal state
            /// </summary>
            [Description("Normal")]
            Normal,

            /// <summary>
            /// focused state
            /// </summary>
            [Description("Focused")]
            Focused,

            /// <summary>
            /// dimmed state
            /// </summary>
            [Description("Dimmed")]
            Dimmed,

            /// <summary>
            /// disabled state
            /// </summary>
            [Description("Disabled")]
            Disabled,

            /// <summary>
            /// selected state
            /// </summary>
            [Description("Selected")]
            Selected,

            /// <summary>
            /// state all amount
            /// </summary>
            [Description("StateAll")]
            StateAll,
        }
    }
}
