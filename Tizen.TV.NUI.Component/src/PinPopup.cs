/*
 * Builds a TV PIN entry control around a basic popup. One or two rows of pin background images,
 * each holding an asterisk image, hang from text labels inside a container view, and the popup's
 * buttons sit below. Digit and BackSpace keys write into inputtedPins and move focusedPinIndex;
 * that index drives state images, scale animations and the PinInput, PinInputCompleted and
 * FocusChanged events. Styling arrives through OnUpdate, is merged into a private Attributes copy,
 * and ApplyComponents re-lays out and resizes the popup. A vconf key shared with the on-screen
 * number pad switches pins between Focused and Selected looks.
 */
#define TV_NUI_ERROR
#define TV_NUI_INFO
#define TV_NUI_DEBUG

using System;
using System.ComponentModel;
using Tizen.Applications;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.NUI
{
    /// <summary><br />
    /// PinPopup is one type of Popup. It contains contentsView component and buttonsView component. <br />
    /// Different types of PIN popup and its corresponding head files are listed below. <br />
    /// @li <see cref="C_PIN1Line_White"> C_PIN1Line_White - PIN1Line </see> <br />
    /// @li <see cref="C_PIN2Line_White"> C_PIN2Line_White - PIN2Line </see> <br />
	/// @since_tizen 5
	/// @since_tizen 9 "Common"
    /// </summary>
    public class PinPopup : Control
    {
        /// <summary>
        /// Backing delegates for the four public events. The accessors below only combine or remove
        /// handlers. The raise sites either test for null first or use the null-conditional Invoke,
        /// so raising with no subscribers does nothing.
        /// </summary>
        private EventHandler<PinInputEventArgs> pinInputHandler;
        private EventHandler<PinInputCompletedEventArgs> pinInputCompletedHandler;
        private EventHandler<ButtonClickEventArgs> buttonClickHandler;
        private EventHandler<FocusChangedEventArgs> focusChangedHandler;
        /// <summary>
        /// Working copy of the style attributes that every Apply method reads. OnUpdate merges the
        /// caller's values into it through UpdateAttributes, so a field the caller leaves null
        /// keeps whatever an earlier update set.
        /// </summary>
        private Attributes attributes = null;
        /// <summary>
        /// Text attributes last applied to each label. The public ...TextProperty setters replace
        /// them. The Apply...TextAttrs methods rebuild them from the font style whenever the
        /// matching text attributes are present, so a later OnUpdate overrides what a caller set
        /// here.
        /// </summary>
        private TextAttributes contentsProperty = null;
        private TextAttributes bodyProperty = null;
        private TextAttributes pin1LineProperty = null;
        private TextAttributes pin2LineProperty = null;
        /// <summary>
        /// Parent of all text labels and, through them, of every pin image; it is added to the
        /// popup and receives the touches that open the number pad.
        /// </summary>
        private View containerView = null;
        /// <summary>
        /// One background image per pin, indexed like inputtedPins. In the two-row layout, indices
        /// 0-3 hang from the first row label and the rest from the second.
        /// </summary>
        private ImageView[] pinBgImageArray = null;
        /// <summary>
        /// Asterisk image nested inside each background. It is shown by scale 1 and hidden by scale
        /// 0 rather than by visibility, so the show and hide animations can grow or shrink it.
        /// </summary>
        private ImageView[] pinAsteriskImageArray = null;
        /// <summary>
        /// Per-pin animation players, five kinds with pinCount entries each, all created in
        /// Initialize. ApplyAnimationAttrs gives them durations and Scale targets: the first three
        /// kinds act on backgrounds, the asterisk kinds on asterisks.
        /// </summary>
        private AnimationPlayer[] selectedAniArray = null;
        private AnimationPlayer[] normalAniArray = null;
        private AnimationPlayer[] focusedAniArray = null;
        private AnimationPlayer[] asteriskShowAniArray = null;
        private AnimationPlayer[] asteriskHideAniArray = null;
        private View contentLabelView = null;
        private TextLabel contentLabel = null;
        private TextLabel bodyLabel = null;
        private TextLabel pin1LineLabel = null;
        private TextLabel pin2LineLabel = null;
        private Popup popup = null;
        /// <summary>
        /// Set once the last pin receives a digit. OnKeyEvent then ignores every key until
        /// ResetPins clears it.
        /// </summary>
        private bool isEventBlock = false;
        /// <summary>
        /// Rows and pins per row fixed at construction; their product is the length of every
        /// per-pin array.
        /// </summary>
        private int numberOfRow;
        private int numberOfPinsPerRow;
        /// <summary>
        /// -1 marks an empty pin and 0-9 an entered digit.
        /// </summary>
        private int[] inputtedPins;
        /// <summary>
        /// Index that focus held before the latest move. Pins use 0..pinCount-1, and buttons are
        /// reported offset by pinCount, so with 4 pins the first button is index 4.
        /// </summary>
        private int previousFocusedIndex;
        /// <summary>
        /// Pin that the next digit is written into. After the final digit it stays on the last pin
        /// rather than moving past it.
        /// </summary>
        private int focusedPinIndex;
	/// <summary>
	/// vconf key read for the number pad state. A value of 1 means the pad is shown, which gives
	/// the focused pin its Selected look instead of Focused.
	/// </summary>
	private const string numberPadKeyValue = "memory/function-osd/number_pad_show";
        /// <summary>
        /// Set when OnButtonFocusChangedEvent has already reported the move from the buttons back
        /// to the pins. The next pin-side SendFocusChangeEvent clears it and skips its own report,
        /// so the move is reported once.
        /// </summary>
        private bool isFocusChangedEventProcessed = false;
	/// <summary>
	/// Height taken by the contents text: LineCount times PointSize, or 0 when the text is empty.
	/// It pushes the body label down and adds to the popup height.
	/// </summary>
	private float contentsTextHeight = 0;
        /// <summary>
        /// Fixed layout heights in pixels. ApplyComponents sums the inner ones for the contents
        /// area and adds the title and button area heights around it;
        /// UpdateComponentsPositionFor2Line uses the pin area and gap to place the second row.
        /// </summary>
        private readonly float pinFieldInnerGabHeight = 10;
        private readonly float pinFieldAreaHeight = 120;
        private readonly float contentsViewPaddingHeight = 30;
        private readonly float pinFieldPaddingHeight = 20;
        private readonly float popupTitleAreaHeight = 140;
        private readonly float popupButtonAreaHeight = 130;
        /// <summary>
        /// Set when focus comes back to the pins through the Up key. OnFocusGained reads it to skip
        /// the timed number pad launch, then clears it.
        /// </summary>
        private bool isPinGainedFocusFromUpPress;
        /// <summary>
        /// 200 ms timer started when the pins gain focus. Its first tick launches the number pad
        /// and stops it.
        /// </summary>
        private Timer timer;

	/// <summary>
	/// The constructor. Creates a C_PIN1Line_White popup with 4 pins.
	/// @since_tizen 5
	/// @since_tizen 9 "Common"
	/// </summary>
	public PinPopup()
	{
	    // The field initializer leaves attributes null. Without this the first OnUpdate would have
	    // nowhere to merge into. Until OnUpdate supplies values, every Apply method returns early,
	    // so pins show no images.
	    if (attributes == null)
	    {
	        attributes = new Attributes();
	    }
	    // Default layout: one row of four pins, the same as the C_PIN1Line_White style.
	    Initialize(1, 4);
	}

	/// <summary>
        /// The constructor.
        /// @pre You can select C_PIN2Line_White or C_PIN1Line_White
        /// @since_tizen 5
	/// @since_tizen 9 "Common"
        /// </summary>
        /// <param name="style">C_PIN1Line_White or C_PIN2Line_White</param>
        /// <param name="numberOfPinsPerRow">the number is per line</param>
        public PinPopup(string style, int numberOfPinsPerRow = 4) : base(style, null)
        {
            TNLog.D("style = " + style + ", numberOfPinsPerRow = " + numberOfPinsPerRow);
            if (attributes == null)
            {
                attributes = new Attributes();
            }
            //this part is for adding new style, please add mapping styles depending on your needs.
            switch (style)
            {
		case "C_PIN1Line_White":
                    Initialize(1, 4);
                    break;
                case "C_PIN2Line_White":
                    Initialize(2, 4);
                    break;
                default:
                    // Any other style throws before Initialize runs, so no child views, timer or
                    // subscriptions exist for the failed object.
                    throw new ArgumentException(style + "is not supported.");
            }
        }

	/// <summary>
	/// The event for keeping track of focus change. When new pin is focused, corresponding pin info will tell user about it.
	/// @since_tizen 5
	/// @since_tizen 9 "Common"
	/// </summary>
	public event EventHandler<FocusChangedEventArgs> FocusChangedEvent
	{
	    // Raised from SendFocusChangeEvent and OnButtonFocusChangedEvent. Indices below the pin
	    // count name pins; higher ones name buttons offset by the pin count.
	    add
	    {
	        focusChangedHandler += value;
	    }
	    remove
	    {
	        focusChangedHandler -= value;
	    }
	}

	/// <summary>
	/// The event that is connected directly to button PopupEvent in the popup.<br />
	/// This event will tell when the user has pressed the ok/cancel button.<br />
	/// Use this event to catch the pressed button action.<br />
	/// @since_tizen 5
	/// @since_tizen 9 "Common"
	/// </summary>
	public event EventHandler<ButtonClickEventArgs> ButtonClickEvent
	{
	    // Fed by OnButtonClickEvent, which forwards only ButtonClicked popup events and copies the
	    // popup's button index.
	    add
	    {
	        buttonClickHandler += value;
	    }
	    remove
	    {
	        buttonClickHandler -= value;
	    }
	}

	/// <summary>
	/// The event for keeping track of pin input.
	/// When each pin got inputtedPin, this event will be sent with pin index and pin number.
	/// @since_tizen 5
	/// @since_tizen 9 "Common"
	/// </summary>
	public event EventHandler<PinInputEventArgs> PinInputEvent
	{
	    // Raised after each digit is stored. It carries the index the digit went into and the
	    // digit itself, both captured before focus advances.
	    add
	    {
	        pinInputHandler += value;
	    }
	    remove
	    {
	        pinInputHandler -= value;
	    }
	}

	/// <summary>
	/// The event for letting the user know that all pins have been inputted.
	/// It tells whether the inputted pins match the saved pins (one line)
	/// or whether both lines of pins are equal (two lines).
	/// @since_tizen 5
	/// @since_tizen 9 "Common"
	/// </summary>
	public event EventHandler<PinInputCompletedEventArgs> PinInputCompletedEvent
	{
	    // Raised only when the last pin is filled. With 4 pins the result compares the entry with
	    // the saved vconf pins; with 8 pins it compares the first four digits with the last four.
	    add
	    {
	        pinInputCompletedHandler += value;
	    }
	    remove
	    {
	        pinInputCompletedHandler -= value;
	    }
	}

	/// <summary>
	/// This method returns the inputted pin set
	/// @since_tizen 5
	/// @since_tizen 9 "Common"
	/// </summary>
	/// <returns>pin array: the inputtedPins array value is 0 or 1 or 2 ... or 9. If some index of inputted is -1, then the index pin is inputting still</returns>
        public int[] GetInputtedPins()
        {
            // Returns the live array, not a copy. Callers see later edits, and ResetPins sets
            // every entry in their reference back to -1.
            return inputtedPins;
        }

	/// <summary>
	/// This method returns the existing pins from, (db/menu/system/change_pin)
	/// @since_tizen 5
	/// @since_tizen 9 "Common"
	/// </summary>
	/// <returns>the existing pin value</returns>
        public int[] GetSavedPins()
        {
            // Reads the stored pin string from vconf and turns each character into a digit by
            // subtracting '0'. For example "1234" becomes {1,2,3,4}, and the result has as many
            // entries as the string has characters.
            var existingPin = GetPinsFromVconf();
            TNLog.I("pins.Length = " + existingPin.Length);
            int[] savedPins = new int[existingPin.Length];
            for (int i = 0; i < existingPin.Length; i++)
            {
                savedPins[i] = existingPin[i] - '0';
            }
            return savedPins;
        }

	/// <summary>
	/// This method stores the inputted newly created pin
	/// @since_tizen 5
	/// @since_tizen 9 "Common"
	/// </summary>
        public void SaveInputtedPins()
        {
            // Builds a four-character string from the first four entries, for example {5,0,0,9}
            // becomes "5009". It is written to the same vconf key that GetSavedPins reads.
            string pins = string.Empty;
            for (int i = 0; i < 4; i++)
            {
                pins += (char)(inputtedPins[i] + '0');
            }
            Tizen.TV.System.Vconf.SetString("db/menu/system/change_pin", pins);
        }

	/// <summary>
	/// This method resets the inputted pins
	/// @since_tizen 5
	/// @since_tizen 9 "Common"
	/// </summary>
        public void ResetPins()
        {
            TNLog.D("reset pins");
            // Focus goes back to the first pin and keys are unblocked, so a new entry can start
            // after a completed one.
            previousFocusedIndex = 0;
            focusedPinIndex = 0;
            isEventBlock = false;
            if (inputtedPins != null)
            {
                int length = inputtedPins.Length;
                for (int i = 0; i < length; i++)
                {
                    inputtedPins[i] = -1;
                }
            }

            // Redraws backgrounds and asterisks for focus on pin 0: pin 0 gets its Focused or
            // Selected image and every asterisk is hidden.
            ApplyPinBgImageAttrs();
            ApplyPinAsteriskImageAttrs();

            // Scale is set directly here, not animated. Pin 0 is enlarged to 1.1 while the number
            // pad is shown and to 1.15 otherwise, and every other pin returns to 1.
            bool isNumberpadShow = CheckNumberPadState();
            int len = pinBgImageArray.Length;
            for (int i = 0; i < len; i++)
            {
                if (i == 0)
                {
                    if (isNumberpadShow == true)
                    {
                        pinBgImageArray[i].ScaleX = 1.1f;
                        pinBgImageArray[i].ScaleY = 1.1f;
                    }
                    else
                    {
                        pinBgImageArray[i].ScaleX = 1.15f;
                        pinBgImageArray[i].ScaleY = 1.15f;
                    }
                }
                else
                {
                    pinBgImageArray[i].ScaleX = 1f;
                    pinBgImageArray[i].ScaleY = 1f;
                }
            }
        }

	/// <summary>
	/// The TitleText value for the popup
	/// @since_tizen 5
	/// @since_tizen 9 "Common"
	/// </summary>
        public String TitleText
        {
            set
            {
                TNLog.D("value = " + value);
                // The title lives on the inner popup. After Dispose clears popup this setter does
                // nothing.
                if (popup != null)
                {
                    popup.TitleText = value;
                }
            }
        }

	/// <summary>
	/// The BodyText value for the contents
	/// @since_tizen 5
	/// @since_tizen 9 "Common"
	/// </summary>
        public String BodyText
        {
            set
            {
                TNLog.I("value = " + value);
                if (bodyLabel != null)
                {
                    bodyLabel.Text = value;
                }
                // Only positions and label sizes are recomputed here; the popup height is
                // refreshed the next time ApplyComponents runs.
                UpdateComponentsPosition();
            }
        }

	/// <summary>
	/// The ContentsText value for the contents
	/// @since_tizen 5
	/// @since_tizen 9 "Common"
	/// </summary>
        public String ContentsText
        {
            set
            {
                TNLog.I("value = " + value);
                if (contentLabel != null)
                {
                    contentLabel.Text = value;
                }
                // UpdateComponentsPosition first recomputes contentsTextHeight from the new text.
                // ApplyComponents then places the body label and sizes the popup with that height;
                // the reverse order would use the height of the old text.
                UpdateComponentsPosition();
                ApplyComponents();
            }
        }

	/// <summary>
	/// The Pin1lineText value for the contents
	/// </summary>
	/// <since_tizen> 5 </since_tizen>
	/// <since_tizen> 9 "Common" </since_tizen>
        public String Pin1LineText
        {
            set
            {
                TNLog.I("value = " + value);
                if (pin1LineLabel != null)
                {
                    pin1LineLabel.Text = value;
                }
                // A new first-row caption changes that label's height and the popup height, so
                // layout and size are both redone.
                UpdateComponentsPosition();
                ApplyComponents();
            }
        }

	/// <summary>
	/// The Pin2lineText value for the contents
	/// </summary>
	/// <since_tizen> 5 </since_tizen>
	/// <since_tizen> 9 "Common" </since_tizen>
        public String Pin2LineText
        {
            set
            {
                TNLog.I("value = " + value);
                if (pin2LineLabel != null)
                {
                    pin2LineLabel.Text = value;
                }
                // Same as the first row: the second row label is resized to the new text and the
                // popup height recomputed.
                UpdateComponentsPosition();
                ApplyComponents();
            }
        }

	/// <summary>
	/// The ButtonCount value for the buttons
	/// @since_tizen 5
	/// @since_tizen 9 "Common"
	/// </summary>
        public int ButtonCount
        {
            set
            {
                // Accepts 1 to 3 buttons; zero, negative values and 4 or more throw before the
                // popup is touched.
                if (value <= 0 || value >= 4)
                {
                    throw new ArgumentException("UX principle doesn't allow " +
                            "more than 4 button or less than 0 button");
                }
                popup.ButtonCount = value;
            }
        }


	/// <summary>
        /// The buttons text value.
	/// @since_tizen 5
	/// @since_tizen 9 "Common"
        /// </summary>
	/// <param name="index">index of the button</param>
	/// <param name="text">the text would be set at index</param>
	public void SetButtonText(int index, string text)
	{
	    // Forwarded to the inner popup, which owns the buttons and their texts.
	    popup.SetButtonText(index, text);
	}

	/// <summary>
	/// The button text value in list by order.
	/// If the button component which index is 0 have text "OK", Returns "OK" string at index 0.
	/// If there is no button component at specified index or the button has no string, this method returns null.
	/// @since_tizen 5
	/// @since_tizen 9 "Common"
	/// </summary>
	/// <param name="index">index of popuButtons, start from 0 to maximum popup buttons count</param>
	/// <returns>Text of popup button</returns>
	public string GetButtonText(int index)
	{
	    // Also read from the inner popup, so the index range is the popup's button count.
	    return popup.GetButtonText(index);
	}

	/// <summary>
	/// The buttons text value.
	/// @deprecated
	/// @since_tizen 5
	/// @since_tizen 9 "Common"
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	[Obsolete("Please do not use! This will be deprecated! Please use SetButtonText API")]
	public String ButtonText
	{
	    set
	    {
                TNLog.D("value = " + value);
		if (popup != null)
		{
		    // The obsolete setter only ever sets the first button's text.
		    popup.SetButtonText(0, value);
		}
	    }
	}

	/// <summary>
	/// The ContentsText value for the contents
	/// @since_tizen 5
	/// @since_tizen 9 "Common"
	/// </summary>
    public TextAttributes ContentsTextProperty
    {
        get
        {
            return contentsProperty;
        }
        set
        {
            // Stored and applied to the content label at once. ApplyContentsTextAttrs replaces it
            // with a font-style value whenever ContentsTextAttrs is set and attributes are applied
            // again.
            contentsProperty = value;
            ApplyAttributes(contentLabel, contentsProperty);
        }
    }

	/// <summary>
	/// The BodyText value for the contents
	/// @since_tizen 5
	/// @since_tizen 9 "Common"
	/// </summary>
    public TextAttributes BodyTextProperty
    {
        get
        {
            return bodyProperty;
        }
        set
        {
            // Same pattern for the body label, which exists only in the one-row layout; in the
            // two-row layout bodyLabel is null.
            bodyProperty = value;
            ApplyAttributes(bodyLabel, bodyProperty);
        }
    }

	/// <summary>
	/// The Pin1LineText value for the contents
	/// @since_tizen 5
	/// @since_tizen 9 "Common"
	/// </summary>
    public TextAttributes Pin1LineTextProperty
    {
        get
        {
            return pin1LineProperty;
        }
        set
        {
            // Same pattern for the first row label, which exists only in the two-row layout.
            pin1LineProperty = value;
            ApplyAttributes(pin1LineLabel, pin1LineProperty);
        }
    }

	/// <summary>
	/// The Pin2LineText value for the contents
	/// @since_tizen 5
	/// @since_tizen 9 "Common"
	/// </summary>
    public TextAttributes Pin2LineTextProperty
    {
        get
        {
            return pin2LineProperty;
        }
        set
        {
            // Same pattern for the second row label, which exists only in the two-row layout.
            pin2LineProperty = value;
            ApplyAttributes(pin2LineLabel, pin2LineProperty);
        }
    }

        /// <summary>
        /// Invoked when keyboard focus gain an instance of this Control.
        /// @since_tizen 5
        /// @since_tizen 9 "Common"
        /// </summary>
        public override void OnFocusGained()
        {
            TNLog.I("on focus gained, isPinGainedFocusFromUpPress = " + isPinGainedFocusFromUpPress);

            // The pin that last had focus becomes Focused and plays its focus animation. The move
            // is then reported as a pin-side focus change, unless OnButtonFocusChangedEvent
            // already reported it.
            UpdateFocusedPinBetweenNormalAndFocused(true);
            SendFocusChangeEvent(false);

            // Focus that comes back by Up from the buttons does not auto-launch the number pad.
            // Any other arrival starts the 200 ms timer, and OnTimerTick opens the pad.
            if (isPinGainedFocusFromUpPress == false)
            {
                if (timer != null)
                {
                    timer.Start();
                }
            }

            // The Up flag affects only one focus arrival, so it is cleared here whatever path was
            // taken.
            isPinGainedFocusFromUpPress = false;

            // The topmost grab of XF86More lets OnKeyEventFromWindow reopen the number pad while
            // the pins have focus. OnFocusLost and Dispose release it.
            TVWindow.GrabKey(Window.Instance, "XF86More", TVKeyGrabModes.Topmost);
        }


        /// <summary>
        /// Invoked when keyboard focus leave an instance of this Control.
        /// @since_tizen 5
        /// @since_tizen 9 "Common"
        /// </summary>
        public override void OnFocusLost()
        {
            TNLog.I("on focus lost");

            // Stopping the timer keeps a pending auto-launch from firing after focus has moved to
            // the buttons or away from the control.
            if (timer != null)
            {
                timer.Stop();
            }

            TVWindow.UnGrabKey(Window.Instance, "XF86More", TVKeyGrabModes.Topmost);
        }

        /// <summary>
        /// Update Popup Attributes
        /// @since_tizen 5
        /// @since_tizen 9 "Common"
        /// </summary>
        /// <param name="attrs">attributes</param>
        protected override void OnUpdate(Control.Attributes attrs)
        {
            // Only this class's Attributes type is used; a plain Control.Attributes is ignored.
            // The values are merged into the working copy, then every group is re-applied and the
            // popup is resized.
            if (attrs is Attributes customAttr)
            {
                TNLog.D("update with attributes");
                UpdateAttributes(customAttr);
                ApplyComponents();
            }
        }

        /// <summary>
        /// This method is to unregister PinPopup UI control
        /// </summary>
        /// <param name="type">enum DisposeTypes</param>
        /// @since_tizen 5
        /// @since_tizen 9 "Common"
        protected override void Dispose(DisposeTypes type)
        {
            // Guard so that a second Dispose call does nothing.
            if (disposed)
            {
                return;
            }

            // Children and subscriptions are torn down only on explicit disposal, but base.Dispose
            // runs for both dispose types.
            if (type == DisposeTypes.Explicit)
            {
                // The number pad runs as a separate application, so it is asked to hide. The key
                // grab and the window key handler are released because Window.Instance keeps
                // running after this control is gone.
                HideNumberPad();
                TVWindow.UnGrabKey(Window.Instance, "XF86More", TVKeyGrabModes.Topmost);
                Window.Instance.KeyEvent -= OnKeyEventFromWindow;

                // Tick is unhooked before Stop and Dispose, so a tick that is already due cannot
                // reach ShowNumberPad on a disposed control.
                if (timer != null)
                {
                    timer.Tick -= OnTimerTick;
                    timer.Stop();
                    timer.Dispose();
                    timer = null;
                }

                // Each player is stopped with Cancel before disposal so it no longer drives a view
                // that is about to be disposed. The loop test num - 1 >= i is the same as i < num.
                if (normalAniArray != null)
                {
                    for (int i = 0, num = normalAniArray.Length; num - 1 >= i; i++)
                    {
                        if (normalAniArray[i] != null)
                        {
                            normalAniArray[i].Stop(AnimationPlayer.EndActions.Cancel);
                            normalAniArray[i].Dispose();
                        }
                        normalAniArray[i] = null;
                    }
                    normalAniArray = null;
                }

                if (focusedAniArray != null)
                {
                    for (int i = 0, num = focusedAniArray.Length; num - 1 >= i; i++)
                    {
                        if (focusedAniArray[i] != null)
                        {
                            focusedAniArray[i].Stop(AnimationPlayer.EndActions.Cancel);
                            focusedAniArray[i].Dispose();
                        }
                        focusedAniArray[i] = null;
                    }
                    focusedAniArray = null;
                }

                if (selectedAniArray != null)
                {
                    for (int i = 0, num = selectedAniArray.Length; num - 1 >= i; i++)
                    {
                        if (selectedAniArray[i] != null)
                        {
                            selectedAniArray[i].Stop(AnimationPlayer.EndActions.Cancel);
                            selectedAniArray[i].Dispose();
                        }
                        selectedAniArray[i] = null;
                    }
                    selectedAniArray = null;
                }

                if (asteriskShowAniArray != null)
                {
                    for (int i = 0, num = asteriskShowAniArray.Length; num - 1 >= i; i++)
                    {
                        if (asteriskShowAniArray[i] != null)
                        {
                            asteriskShowAniArray[i].Stop(AnimationPlayer.EndActions.Cancel);
                            asteriskShowAniArray[i].Dispose();
                        }
                        asteriskShowAniArray[i] = null;
                    }
                    asteriskShowAniArray = null;
                }

                if (asteriskHideAniArray != null)
                {
                    for (int i = 0, num = asteriskHideAniArray.Length; num - 1 >= i; i++)
                    {
                        if (asteriskHideAniArray[i] != null)
                        {
                            asteriskHideAniArray[i].Stop(AnimationPlayer.EndActions.Cancel);
                            asteriskHideAniArray[i].Dispose();
                        }
                        asteriskHideAniArray[i] = null;
                    }
                    asteriskHideAniArray = null;
                }

                // Children go before their parents: asterisks are removed from their backgrounds
                // before the backgrounds are removed and disposed.
                if (pinAsteriskImageArray != null)
                {
                    for (int i = 0, num =  pinAsteriskImageArray.Length; num - 1 >=  i; i++)
                    {
                        if (pinAsteriskImageArray[i] != null)
                        {
                            pinBgImageArray[i].Remove(pinAsteriskImageArray[i]);
                            pinAsteriskImageArray[i].Dispose();
                            pinAsteriskImageArray[i] = null;
                        }
                    }
                    pinAsteriskImageArray = null;
                }

                if (pinBgImageArray != null)
                {
                    for (int i = 0, num =  pinBgImageArray.Length; num - 1 >=  i; i++)
                    {
                        if (pinBgImageArray[i] != null)
                        {
                            containerView.Remove(pinBgImageArray[i]);
                            pinBgImageArray[i].Dispose();
                            pinBgImageArray[i] = null;
                        }
                    }
                    pinBgImageArray = null;
                }

                // The contents label is removed from its holder view, then the remaining labels
                // are disposed one by one, each checked for null first.
                if (contentLabel != null)
                {
                    contentLabelView.Remove(contentLabel);
                    contentLabel.Dispose();
                    contentLabel = null;
                }

                if (bodyLabel != null)
                {
                    containerView.Remove(bodyLabel);
                    bodyLabel.Dispose();
                    bodyLabel = null;
                }

                if (pin1LineLabel != null)
                {
                    containerView.Remove(pin1LineLabel);
                    pin1LineLabel.Dispose();
                    pin1LineLabel = null;
                }

                if (pin2LineLabel != null)
                {
                    containerView.Remove(pin2LineLabel);
                    pin2LineLabel.Dispose();
                    pin2LineLabel = null;
                }

                if (contentLabelView != null)
                {
                    containerView.Remove(contentLabelView);
                    contentLabelView.Dispose();
                    contentLabelView = null;
                }

                // The touch handler is unhooked before the container leaves the popup and is
                // disposed.
                if (containerView != null)
                {
                    containerView.TouchEvent -= OnTouchEvent;
                    popup.Remove(containerView);
                    containerView.Dispose();
                    containerView = null;
                }

                // All three popup handlers are unhooked, including FocusChangedEvent, which
                // SendFocusChangeEvent may still have attached.
                if (popup != null)
                {
                    popup.FocusGained -= OnButtonFocusGained;
                    popup.PopupEvent -= OnButtonClickEvent;
                    popup.FocusChangedEvent -= OnButtonFocusChangedEvent;
                    Remove(popup);
                    popup.Dispose();
                    popup = null;
                }

                // The control's own key handler and the vconf change callback registered in
                // Initialize are released last.
                KeyEvent -= OnKeyEvent;
	        Tizen.TV.System.Vconf.IgnoreKeyChanged(numberPadKeyValue, NumberPadStateVConfCB);
            }
            base.Dispose(type);
        }

	/// <summary>
	/// Asks the number pad application to open, passing extra data type NUM_PIN and tts skip. A
	/// rejected launch is only logged, so callers never see an exception.
	/// </summary>
	private void ShowNumberPad()
	{
	    try {
                AppControl appControl = new AppControl();
                appControl.ApplicationId = "org.tizen.function-osd";
                appControl.ExtraData.Add("type","NUM_PIN");
                appControl.ExtraData.Add("tts","skip");
                AppControl.SendLaunchRequest(appControl);
                TNLog.I("show number pad");

	    } catch (Applications.Exceptions.LaunchRejectedException e) {
	        TNLog.E("Applications.Exceptions.LaunchRejectedException = " + e);
	    }
	}

	/// <summary>
	/// Sends the same application a hide command through a launch request. A rejection is logged
	/// and swallowed here as well.
	/// </summary>
	private void HideNumberPad()
	{
	    try {
                AppControl appControl = new AppControl();
                appControl.ApplicationId = "org.tizen.function-osd";
                appControl.ExtraData.Add("cmd","hide");
                AppControl.SendLaunchRequest(appControl);
                TNLog.I("hide number pad");
	    } catch (Applications.Exceptions.LaunchRejectedException e) {
                TNLog.E("Applications.Exceptions.LaunchRejectedException = " + e);
	    }
	}

        /// <summary>
        /// Builds the whole view tree and every per-pin object. Each constructor calls it once,
        /// after attributes exists.
        /// </summary>
        private void Initialize(int numberOfRow, int numberOfPinsPerRow)
        {
            TNLog.D("initial components, numberOfRow = " + numberOfRow + ", numberOfPinsPerRow = " + numberOfPinsPerRow);
            this.numberOfRow = numberOfRow;
            // A count of zero or less falls back to four pins per row.
            if (numberOfPinsPerRow <= 0)
                numberOfPinsPerRow = 4;
            this.numberOfPinsPerRow = numberOfPinsPerRow;
            this.previousFocusedIndex = 0;
            this.focusedPinIndex = 0;

            // The control itself takes key focus while the pins are active; the popup takes it for
            // the buttons.
            this.Focusable = true;
            this.isEventBlock = false;
            Name = "PinPopup";
            isPinGainedFocusFromUpPress = false;

            // The timer is created stopped. OnFocusGained starts it, and OnTimerTick stops it
            // after the first tick.
            timer = new Timer(200);
            timer.Tick += OnTimerTick;

            // The inner popup fills this control and starts with one button, the first focused.
            // Its PopupEvent drives ButtonClickEvent, and its FocusGained drives the pin-to-button
            // focus report.
            popup = new Popup("C_PopupBasic_WhiteBottom")
            {
                Focusable = true,
                PositionUsesPivotPoint = true,
                ParentOrigin = ParentOrigin.Center,
                PivotPoint = PivotPoint.Center,
                ButtonCount = 1,
                FocusedButtonIndex = 0,
                WidthResizePolicy = ResizePolicyType.FillToParent,
                HeightResizePolicy = ResizePolicyType.FillToParent
            };
            popup.PopupEvent += OnButtonClickEvent;
            popup.FocusGained += OnButtonFocusGained;
            Add(popup);

            // The container is anchored at the popup's top center and raised above the popup's
            // other children. Touches on it open the number pad.
            containerView = new View()
            {
                PositionUsesPivotPoint = true,
                ParentOrigin = ParentOrigin.TopCenter,
                PivotPoint = PivotPoint.TopCenter,
            };
            popup.Add(containerView);
            containerView.RaiseToTop();
            containerView.TouchEvent += OnTouchEvent;

            // Holder for the contents label, 20 pixels below the container top.
            // UpdateComponentsPositionForContentsText sizes it to contentsTextHeight.
            contentLabelView = new View()
            {
                PositionUsesPivotPoint = true,
                ParentOrigin = ParentOrigin.TopCenter,
                PivotPoint = PivotPoint.TopCenter,
                Position2D = new Position2D(0, 20)
            };
            containerView.Add(contentLabelView);

            // The contents label is centered in its holder, wraps across lines and follows the
            // system text direction.
            contentLabel = new TextLabel()
            {
                PositionUsesPivotPoint = true,
                ParentOrigin = ParentOrigin.Center,
                PivotPoint = PivotPoint.Center,
                MultiLine = true,
                HorizontalAlignment = HorizontalAlignment.Center,
                MatchSystemLanguageDirection = true,
            };
            contentLabelView.Add(contentLabel);

            // One row: a single body label carries all pin backgrounds. Two rows: pin1LineLabel
            // hangs from the bottom of contentLabel, and pin2LineLabel from the bottom of
            // pin1LineLabel. Each row therefore moves with the text above it.
            if (numberOfRow == 1)
                {
                bodyLabel = new TextLabel()
                {
                    PositionUsesPivotPoint = true,
                    ParentOrigin = ParentOrigin.TopCenter,
                    PivotPoint = PivotPoint.TopCenter,
                    MultiLine = true,
                    HorizontalAlignment = HorizontalAlignment.Center,
                    MatchSystemLanguageDirection = true
                };
                containerView.Add(bodyLabel);
            } else if (numberOfRow == 2)
            {
                pin1LineLabel = new TextLabel()
                {
                      PositionUsesPivotPoint = true,
                    ParentOrigin = ParentOrigin.BottomCenter,
                    PivotPoint = PivotPoint.TopCenter,
                    MultiLine = true,
                    HorizontalAlignment = HorizontalAlignment.Center,
                    MatchSystemLanguageDirection = true
                };
                  contentLabel.Add(pin1LineLabel);

                pin2LineLabel = new TextLabel()
                {
                    PositionUsesPivotPoint = true,
                    ParentOrigin = ParentOrigin.BottomCenter,
                    PivotPoint = PivotPoint.TopCenter,
                    MultiLine = true,
                    HorizontalAlignment = HorizontalAlignment.Center,
                    MatchSystemLanguageDirection = true
                };
                 pin1LineLabel.Add(pin2LineLabel);
            }

            // pinCount is rows times pins per row, for example 2 * 4 = 8. Every per-pin array uses
            // this length.
            int pinCount = this.numberOfRow * this.numberOfPinsPerRow;
            inputtedPins = new int[pinCount];

            pinBgImageArray = new ImageView[pinCount];
            pinAsteriskImageArray = new ImageView[pinCount];

            normalAniArray = new AnimationPlayer[pinCount];
            focusedAniArray = new AnimationPlayer[pinCount];
            selectedAniArray = new AnimationPlayer[pinCount];
            asteriskShowAniArray = new AnimationPlayer[pinCount];
            asteriskHideAniArray = new AnimationPlayer[pinCount];

            for (int i = 0; i < pinCount; i++)
            {
                // Every pin starts empty.
                inputtedPins[i] = -1;

                // Backgrounds are anchored at the bottom center of their row label with a centered
                // pivot. ApplyPinPositionAttrs later gives each one its offset from that point.
                pinBgImageArray[i] = new ImageView()
                {
                    PositionUsesPivotPoint = true,
                    ParentOrigin = ParentOrigin.BottomCenter,
                    PivotPoint = PivotPoint.Center,
                };
                if (numberOfRow == 1)
                    bodyLabel.Add(pinBgImageArray[i]);
                else if (numberOfRow == 2)
                {
                    // In the two-row layout the first four pins go to the first row and the rest
                    // to the second.
                    if (i < 4)
                        pin1LineLabel.Add(pinBgImageArray[i]);
                    else
                        pin2LineLabel.Add(pinBgImageArray[i]);
                }
                pinBgImageArray[i].RaiseToTop();

                // The asterisk is centered inside its background, so it moves with the background.
                pinAsteriskImageArray[i] = new ImageView()
                {
                    PositionUsesPivotPoint = true,
                    ParentOrigin = ParentOrigin.Center,
                    PivotPoint = PivotPoint.Center,
                };
                pinBgImageArray[i].Add(pinAsteriskImageArray[i]);
                pinAsteriskImageArray[i].RaiseToTop();

                // Players start empty. ApplyAnimationAttrs gives them durations and targets once
                // AnimationAttrs is supplied.
                normalAniArray[i] = new AnimationPlayer(AnimatorType.NUIAnimator);
                focusedAniArray[i] = new AnimationPlayer(AnimatorType.NUIAnimator);
                selectedAniArray[i] = new AnimationPlayer(AnimatorType.NUIAnimator);
                asteriskShowAniArray[i] = new AnimationPlayer(AnimatorType.NUIAnimator);
                asteriskHideAniArray[i] = new AnimationPlayer(AnimatorType.NUIAnimator);
            }

            // Initial text styles use one fixed font style with the current enlarge and
            // high-contrast system settings. Later Apply...TextAttrs calls replace them with
            // attributes.textStyle and its flags.
            bool enlarge = SystemProperty.Instance.Enlarge;
            bool highContrast =  SystemProperty.Instance.HighContrast;
            contentsProperty = FontStyle.GetAttribute("R_BLACKTEXT_BODY1", "Normal", enlarge, EnlargeType.TextOnly, highContrast);
            bodyProperty = FontStyle.GetAttribute("R_BLACKTEXT_BODY1", "Normal", enlarge, EnlargeType.TextOnly, highContrast);
            pin1LineProperty = FontStyle.GetAttribute("R_BLACKTEXT_BODY1", "Normal", enlarge, EnlargeType.TextOnly, highContrast);
            pin2LineProperty = FontStyle.GetAttribute("R_BLACKTEXT_BODY1", "Normal", enlarge, EnlargeType.TextOnly, highContrast);

            // Three outside subscriptions are made here: window keys for XF86More, this control's
            // keys for digits and navigation, and the vconf change callback for the number pad
            // state. Dispose removes all three.
            Window.Instance.KeyEvent += OnKeyEventFromWindow;
            KeyEvent += OnKeyEvent;
	    // The user-data pointer is zero; the callback reads everything it needs from fields.
	    Tizen.TV.System.Vconf.NotifyKeyChanged(numberPadKeyValue, NumberPadStateVConfCB, new IntPtr(0));
        }

        /// <summary>
        /// Attached only while focus is on the buttons. A ToIndex of 0 or more is a
        /// button-to-button move, reported offset by the pin count: button 1 with 4 pins becomes 5.
        /// A negative ToIndex is taken as a move back to the pins. It is reported to
        /// focusedPinIndex, the handler detaches itself, and the flag makes the next pin-side
        /// report skip.
        /// </summary>
        private void OnButtonFocusChangedEvent(object sender, Popup.FocusChangedEventArgs e)
        {
            if (focusChangedHandler != null)
            {
                int pinCount = 0;
                if (inputtedPins != null)
                {
                    pinCount = inputtedPins.Length;
                }

                FocusChangedEventArgs focusChangedEvent = new FocusChangedEventArgs()
                {
                    FromIndex = previousFocusedIndex,
                };
                if (e.ToIndex >= 0)
                {
                    focusChangedEvent.ToIndex = pinCount + e.ToIndex;
                }
                else
                {
                    focusChangedEvent.ToIndex = focusedPinIndex;
                    popup.FocusChangedEvent -= OnButtonFocusChangedEvent;
                    isFocusChangedEventProcessed = true;
                }
                // Remembered so that the next report starts from this index.
                previousFocusedIndex = focusChangedEvent.ToIndex;

                focusChangedHandler(this, focusChangedEvent);
            }
        }

        /// <summary>
        /// Merges the caller's attributes into the working copy. Only non-null fields overwrite, so
        /// fields the caller omits keep their earlier values. Arrays are copied with Array.Clone,
        /// which copies the array but shares its elements; text and animation attributes are cloned
        /// objects, and the nullable values are copied directly.
        /// </summary>
        private void UpdateAttributes(Attributes attrs)
        {
            TNLog.D("update Attributes");

            if (attrs == null) return;

            if (attrs.PinBgImageAttrs != null)
            {
                attributes.PinBgImageAttrs = attrs.PinBgImageAttrs.Clone() as ImageAttributes[];
            }
            if (attrs.PinAsteriskImageAttrs != null)
            {
                attributes.PinAsteriskImageAttrs = attrs.PinAsteriskImageAttrs.Clone() as ImageAttributes[];
            }
            if (attrs.PinPosition != null)
            {
                attributes.PinPosition = attrs.PinPosition.Clone() as Position[];
            }
            if (attrs.ContentsTextAttrs != null)
            {
                attributes.ContentsTextAttrs = attrs.ContentsTextAttrs.Clone() as TextAttributes;
            }
            if (attrs.BodyTextAttrs != null)
            {
                attributes.BodyTextAttrs = attrs.BodyTextAttrs.Clone() as TextAttributes;
            }
            if (attrs.Pin1LineTextAttrs != null)
            {
                attributes.Pin1LineTextAttrs = attrs.Pin1LineTextAttrs.Clone() as TextAttributes;
            }
            if (attrs.Pin2LineTextAttrs != null)
            {
                attributes.Pin2LineTextAttrs = attrs.Pin2LineTextAttrs.Clone() as TextAttributes;
            }
            if (attrs.AnimationAttrs != null)
            {
                attributes.AnimationAttrs = attrs.AnimationAttrs.Clone();
            }
            if (attrs.containViewAttrs != null)
            {
                attributes.containViewAttrs = attrs.containViewAttrs.Clone();
            }
            if (attrs.pinHeight != null)
            {
                attributes.pinHeight = attrs.pinHeight;
            }
            if (attrs.pinAreaHeight != null)
            {
                attributes.pinAreaHeight = attrs.pinAreaHeight;
            }
            if (attrs.enlargeState != null)
            {
                attributes.enlargeState = attrs.enlargeState;
            }
            if (attrs.highContrastState != null)
            {
                attributes.highContrastState = attrs.highContrastState;
            }
            if (attrs.textStyle != null)
            {
                attributes.textStyle = attrs.textStyle;
            }
        }

        /// <summary>
        /// Re-applies every attribute group, then sets the popup height from the current label
        /// metrics and fixed paddings.
        /// </summary>
        private void ApplyComponents()
        {
            TNLog.D("apply components");

            // Container size comes first so that the popup's minimum size is set before the height
            // below is computed.
            ApplyContainerViewAttrs();
            ApplyContentsTextAttrs();
            ApplyBodyTextAttrs();
            ApplyPin1TextAttrs();
            ApplyPin2TextAttrs();
            ApplyPinPositionAttrs();
            ApplyPinBgImageAttrs();
            ApplyPinAsteriskImageAttrs();
            ApplyAnimationAttrs();

	    float height =0;
            // One row, for example body LineCount 2 at PointSize 30 with contentsTextHeight 40: 30
            // + 60 + 10 + 120 + 20 + 40 = 280.
            if (numberOfRow == 1)
            {
                height = contentsViewPaddingHeight + bodyLabel.LineCount * bodyLabel.PointSize
                    + pinFieldInnerGabHeight + pinFieldAreaHeight + pinFieldPaddingHeight + contentsTextHeight;
	    }
            else if (numberOfRow == 2)
            {
                // Two rows repeat padding, text, gap and pin area once per row and add a final
                // padding. With one line of 30 points per row and no contents text: 30+30+10+120 +
                // 30+30+10+120 + 30+20+0 = 430.
                height = contentsViewPaddingHeight + pin1LineLabel.LineCount * pin1LineLabel.PointSize
                    + pinFieldInnerGabHeight + pinFieldAreaHeight
                    + contentsViewPaddingHeight + pin2LineLabel.LineCount * pin2LineLabel.PointSize
                    + pinFieldInnerGabHeight + pinFieldAreaHeight
                    + contentsViewPaddingHeight + pinFieldPaddingHeight + contentsTextHeight;
            }

            // Only the height changes: title 140, contents, buttons 130. The 430 example above
            // gives 700. The width keeps the popup's current width.
            popup.Size = new Size(popup.Size.Width,
                popupTitleAreaHeight + height + popupButtonAreaHeight, 0);
        }

        private void ApplyAnimationAttrs()
        {
            // With no animation attributes the players keep whatever they were given before.
            if (attributes.AnimationAttrs == null) return;

            TNLog.D("apply animation");

            int len = pinBgImageArray.Length;
            // For every pin, each player gets a duration or a Scale target only when that
            // attribute is set. The target scale uses the same ratio on x and y, with z 0.
            for (int i = 0; i < len; i++)
            {
                if (attributes.AnimationAttrs.NormalAniDuration != null)
                {
                    // Durations are stored as uint and cast to int for the player.
                    int duration = (int)attributes.AnimationAttrs.NormalAniDuration;
                    normalAniArray[i].Duration = duration;
                }
                if (attributes.AnimationAttrs.NormalAniScaleRatio != null)
                {
                    float ratio = (float)attributes.AnimationAttrs.NormalAniScaleRatio;
                    // Normal eases out, focused uses an elastic curve, and selected and the
                    // asterisk animations use the basic curve.
                    normalAniArray[i].AnimateTo(pinBgImageArray[i], "Scale",
                        new Vector3(ratio, ratio, 0), AnimationCurve.Out);
                }
                if (attributes.AnimationAttrs.FocusedAniDuration != null)
                {
                    int duration = (int)attributes.AnimationAttrs.FocusedAniDuration;
                    focusedAniArray[i].Duration = duration;
                }
                if (attributes.AnimationAttrs.FocusedAniScaleRatio != null)
                {
                    float ratio = (float)attributes.AnimationAttrs.FocusedAniScaleRatio;
                    focusedAniArray[i].AnimateTo(pinBgImageArray[i], "Scale",
                        new Vector3(ratio, ratio, 0), AnimationCurve.Elastic);
                }
                if (attributes.AnimationAttrs.SelectedAniDuration != null)
                {
                    int duration = (int)attributes.AnimationAttrs.SelectedAniDuration;
                    selectedAniArray[i].Duration = duration;
                }
                if (attributes.AnimationAttrs.SelectedAniScaleRatio != null)
                {
                    float ratio = (float)attributes.AnimationAttrs.SelectedAniScaleRatio;
                    selectedAniArray[i].AnimateTo(pinBgImageArray[i], "Scale",
                        new Vector3(ratio, ratio, 0), AnimationCurve.Basic);
                }
                if (attributes.AnimationAttrs.ShowAsteriskAniDuration != null)
                {
                    int duration = (int)attributes.AnimationAttrs.ShowAsteriskAniDuration;
                    asteriskShowAniArray[i].Duration = duration;
                }
                if (attributes.AnimationAttrs.ShowAsteriskAniScaleRatio != null)
                {
                    // Show and hide animate the asterisk image rather than its background. With
                    // the fields shown earlier, show grows it from scale 0 and hide shrinks a
                    // shown one.
                    float ratio = (float)attributes.AnimationAttrs.ShowAsteriskAniScaleRatio;
                    asteriskShowAniArray[i].AnimateTo(pinAsteriskImageArray[i], "Scale",
                        new Vector3(ratio, ratio, 0), AnimationCurve.Basic);
                }
                if (attributes.AnimationAttrs.HideAsteriskAniDuration != null)
                {
                    int duration = (int)attributes.AnimationAttrs.HideAsteriskAniDuration;
                    asteriskHideAniArray[i].Duration = duration;
                }
                if (attributes.AnimationAttrs.HideAsteriskAniScaleRatio != null)
                {
                    float ratio = (float)attributes.AnimationAttrs.HideAsteriskAniScaleRatio;
                    asteriskHideAniArray[i].AnimateTo(pinAsteriskImageArray[i], "Scale",
                        new Vector3(ratio, ratio, 0), AnimationCurve.Basic);
                }
            }
        }

        private void ApplyContainerViewAttrs()
        {
            // Nothing is applied without container attributes, so the container keeps its current
            // size and position.
            if (attributes.containViewAttrs == null) return;

            TNLog.D("apply containerView");

            // The container takes the attribute size. The popup's minimum size adds the 140 title
            // and 130 button heights, so 800x400 gives a minimum of 800x670.
            if (attributes.containViewAttrs.Size != null)
            {
                int width = (int)attributes.containViewAttrs.Size.Width;
                int height = (int)attributes.containViewAttrs.Size.Height;
                containerView.Size2D = new Size2D(width, height);
                popup.MinimumSize = new Size2D(width, height + (int)(popupTitleAreaHeight + popupButtonAreaHeight));
            }
            // The container is placed vertically by Y; horizontally it stays at the popup's top
            // center set in Initialize.
            if (attributes.containViewAttrs.Position != null)
            {
                float x = attributes.containViewAttrs.Position.X;
                float y = attributes.containViewAttrs.Position.Y;
                containerView.PositionY = y;
            }
        }

        private void ApplyPinBgImageAttrs()
        {
            // The number pad state is read once. The focused pin is Selected while the pad is
            // shown and Focused otherwise, and every other pin is Normal.
            if (attributes.PinBgImageAttrs == null || pinBgImageArray == null) return;

            bool isPinSelectedState = CheckNumberPadState();

            int len = pinBgImageArray.Length;
            TNLog.D("apply pinBgImage, count = " + len);
            for (int i = 0; i < len; i++)
            {
                if (i == focusedPinIndex)
                {
                    if (isPinSelectedState == true)
                    {
                        UpdatePinBgImageBetweenStates(i, StateType.Selected);
                    }
                    else
                    {
                        UpdatePinBgImageBetweenStates(i, StateType.Focused);
                    }
                }
                else
                {
                    UpdatePinBgImageBetweenStates(i, StateType.Normal);
                }
            }
        }

        private void ApplyPinAsteriskImageAttrs()
        {
            // Asterisks before the focused pin are shown and the rest hidden, all with the Normal
            // asterisk images; focus on pin 2 of 4 shows pins 0 and 1. When focus sits on the last
            // pin, every asterisk is shown.
            if (attributes.PinAsteriskImageAttrs == null) return;

            int len = pinAsteriskImageArray.Length;
            TNLog.D("apply pinAsterishImage, count = " + len);
            for (int i = 0; i < len; i++)
            {
                if (focusedPinIndex == len - 1)
                {
                    UpdatePinAsteriskImageBetweenNormalAndFocused(i, false, true);
                }
                else
                {
                    if (i < focusedPinIndex)
                    {
                        UpdatePinAsteriskImageBetweenNormalAndFocused(i, false, true);
                    }
                    else
                    {
                        UpdatePinAsteriskImageBetweenNormalAndFocused(i, false, false);
                    }
                }
            }
        }

        private void ApplyPinPositionAttrs()
        {
            // Without PinPosition the pins keep their current place, and the text layout is not
            // recomputed here.
            if (attributes.PinPosition == null) return;

            int len = pinBgImageArray.Length;
            TNLog.D("count = " + len);

            // Each pin's y is shifted down by half the height of the Normal background size.
            // Because the background's pivot is its center, this puts its top edge at the given y:
            // y 10 with a 100-high image gives 60.
            float marginY = attributes.PinBgImageAttrs[0].Size.Height / 2;
            for (int i = 0; i < len; i++)
            {
                // A null entry leaves that pin where it was.
                if (attributes.PinPosition[i] != null)
                {
                    float x = attributes.PinPosition[i].X;
                    float y = attributes.PinPosition[i].Y + marginY;
                    pinBgImageArray[i].Position = new Position(x, y, 0);
                }
            }

            // Pin positions changed, so label sizes and contentsTextHeight are recomputed after
            // them.
            UpdateComponentsPosition();
        }

        private void ApplyContentsTextAttrs()
        {
            // Width and position come from ContentsTextAttrs. The font is rebuilt from the shared
            // textStyle, enlargeState and highContrastState fields; the flags default to false
            // when unset.
            if (attributes.ContentsTextAttrs == null || contentLabel == null) return;

            if (attributes.ContentsTextAttrs.Size != null)
            {
                float width = attributes.ContentsTextAttrs.Size.Width;
                contentLabel.SizeWidth = width;
            }

            if (attributes.ContentsTextAttrs.Position != null)
            {
                float x = attributes.ContentsTextAttrs.Position.X;
                float y = attributes.ContentsTextAttrs.Position.Y;
                contentLabel.Position = new Position(x, y, 0);
            }

            // These three lookups are repeated in each Apply...TextAttrs method, so every label
            // gets the same font style and the same flags.
            bool enlargeState = false;
            if (attributes.enlargeState != null)
            {
                enlargeState = (bool)attributes.enlargeState;
            }

            bool highContrastState = false;
            if (attributes.highContrastState != null)
            {
                highContrastState = (bool)attributes.highContrastState;
            }

            string style = string.Empty;
            if (attributes.textStyle != null)
            {
                style = attributes.textStyle;
            }

            TNLog.I("style = " + style + ", enlargeState = " + enlargeState + ", highContrastState = " + highContrastState);

            // Set the contentLabel text style
            contentsProperty = FontStyle.GetAttribute(style, "Normal", enlargeState, EnlargeType.TextOnly, highContrastState);
            ApplyAttributes(contentLabel, contentsProperty);
        }

        private void ApplyBodyTextAttrs()
        {
            // Same as the contents label, but only in the one-row layout, where bodyLabel exists.
            if (attributes.BodyTextAttrs == null || bodyLabel == null) return;

            if (attributes.BodyTextAttrs.Size != null)
            {
                float width = attributes.BodyTextAttrs.Size.Width;
                bodyLabel.SizeWidth = width;
            }

            if (attributes.BodyTextAttrs.Position != null)
            {
                float x = attributes.BodyTextAttrs.Position.X;
                // The body label starts below the contents text: y 50 with two 30-point content
                // lines (contentsTextHeight 60) gives 110.
                float y = attributes.BodyTextAttrs.Position.Y + contentsTextHeight;
                bodyLabel.Position = new Position(x, y, 0);
            }

            bool enlargeState = false;
            if (attributes.enlargeState != null)
            {
                enlargeState = (bool)attributes.enlargeState;
            }

            bool highContrastState = false;
            if (attributes.highContrastState != null)
            {
                highContrastState = (bool)attributes.highContrastState;
            }

            string style = string.Empty;
            if (attributes.textStyle != null)
            {
                style = attributes.textStyle;
            }

            TNLog.I("style = " + style + ", enlargeState = " + enlargeState + ", highContrastState = " + highContrastState);

            // Set the bodyLabel text style
            bodyProperty = FontStyle.GetAttribute(style, "Normal", enlargeState, EnlargeType.TextOnly, highContrastState);
            ApplyAttributes(bodyLabel, bodyProperty);
        }

        private void ApplyPin1TextAttrs()
        {
            // Only the font is applied here. The row label's width and place are set in
            // UpdateComponentsPositionFor2Line.
            if (attributes.Pin1LineTextAttrs == null || pin1LineLabel == null) return;

            bool enlargeState = false;
            if (attributes.enlargeState != null)
            {
                enlargeState = (bool)attributes.enlargeState;
            }

            bool highContrastState = false;
            if (attributes.highContrastState != null)
            {
                highContrastState = (bool)attributes.highContrastState;
            }

            string style = string.Empty;
            if (attributes.textStyle != null)
            {
                style = attributes.textStyle;
            }

            TNLog.I("style = " + style + ", enlargeState = " + enlargeState + ", highContrastState = " + highContrastState);

            // Set the pin1LineLabel text style
            pin1LineProperty = FontStyle.GetAttribute(style, "Normal", enlargeState, EnlargeType.TextOnly, highContrastState);
            ApplyAttributes(pin1LineLabel, pin1LineProperty);
        }

        private void ApplyPin2TextAttrs()
        {
            // Same as the first row: font only, and only when the two-row layout created the
            // label.
            if (attributes.Pin2LineTextAttrs == null || pin2LineLabel == null) return;

            bool enlargeState = false;
            if (attributes.enlargeState != null)
            {
                enlargeState = (bool)attributes.enlargeState;
            }

            bool highContrastState = false;
            if (attributes.highContrastState != null)
            {
                highContrastState = (bool)attributes.highContrastState;
            }

            string style = string.Empty;
            if (attributes.textStyle != null)
            {
                style = attributes.textStyle;
            }

            TNLog.I("style = " + style + ", enlargeState = " + enlargeState + ", highContrastState = " + highContrastState);

            // Set the pin2LineLabel text style
            pin2LineProperty = FontStyle.GetAttribute(style, "Normal", enlargeState, EnlargeType.TextOnly, highContrastState);
            ApplyAttributes(pin2LineLabel, pin2LineProperty);
        }

        private void OnButtonFocusGained(object sender, EventArgs e)
        {
            TNLog.D("on button focus gained");
            // Focus moved from the pins to a button. The focused pin drops to Normal with its
            // animation, and the move is reported from that pin to the focused button, which also
            // attaches OnButtonFocusChangedEvent.
            UpdateFocusedPinBetweenNormalAndFocused(false);
            SendFocusChangeEvent(true);
        }

        private void OnButtonClickEvent(object sender, Popup.PopupEventArgs e)
        {
            TNLog.D("on buttom click event");
            // Other popup event types are dropped, and the button index is copied into this
            // class's own event args.
            if (e.PopupEventType == Popup.EventType.ButtonClicked)
            {
                TNLog.D("on buttom click event, call buttonClickHandler");
                var clickEvent = new ButtonClickEventArgs
                {
                    ButtonIndex = e.ButtonIndex,
                };
                buttonClickHandler?.Invoke(this, clickEvent);
            }
        }

        /// <summary>
        /// OnKeyEvent has already set the focused pin to -1. Focus then steps back one pin,
        /// stopping at 0, so BackSpace on pin 0 clears it and stays there.
        /// </summary>
        private void UpdatePinByBackSpaceKeyInput()
        {
            TNLog.D("update pins, focusedPinIndex = " + focusedPinIndex);
            previousFocusedIndex = focusedPinIndex;
            if (focusedPinIndex > 0)
            {
                focusedPinIndex--;
            }
            // Stepping back from 2 to 1 leaves pin 1's asterisk at scale 1 and then plays the hide
            // animation on it; pin 1's stored digit is kept.
            UpdatePinComponentStateByKeyInput();

            SendFocusChangeEvent(false);
        }

        private void UpdatePinByNumberKeyInput()
        {
            if (attributes == null) return;

            TNLog.I("update pins, focusedPinIndex = " + focusedPinIndex);
            // The current index becomes the previous one before any change, so the animations can
            // tell which pin is being left.
            previousFocusedIndex = focusedPinIndex;

            // Captured before focus moves, so PinIndex is the pin just written and PinNumber its
            // digit.
            PinInputEventArgs pinInputEvent = new PinInputEventArgs()
            {
                NumberOfPins = pinBgImageArray.Length,
                NumberOfPinsPerRow = numberOfPinsPerRow,
                PinIndex = focusedPinIndex,
                PinNumber = inputtedPins[focusedPinIndex],
            };

            PinInputCompletedEventArgs pinInputCompletedEvent = null;

            int len = pinBgImageArray.Length;
            // Focus advances one pin. On the last pin it stays where it is, blocks further keys
            // and builds the completion result.
            if (focusedPinIndex < len - 1)
            {
                focusedPinIndex++;
            }
            else if (focusedPinIndex == len - 1)
            {
                isEventBlock = true;

                pinInputCompletedEvent = new PinInputCompletedEventArgs();
                // Four pins are checked against the saved vconf pins. Eight pins are checked as
                // two halves that must match: 1234 then 1234 is correct, 1234 then 1243 is not.
                if (len == 4)
                {
                    int[] savedPins = GetSavedPins();
                    if (IsSequenceEqual(inputtedPins, savedPins))
                    {
                        pinInputCompletedEvent.AreInputtedPinsCorrect = true;
                    }
                    else
                    {
                        pinInputCompletedEvent.AreInputtedPinsCorrect = false;
                    }
                } else if (len == 8)
                {
                    int[] firstPins = new int[4];
                    for (int i = 0; i < 4; i++)
                    {
                        firstPins[i] = inputtedPins[i];
                    }
                    int[] secondPins = new int[4];
                    for (int i = 0; i < 4; i++)
                    {
                        secondPins[i] = inputtedPins[i+4];
                    }

                    if (IsSequenceEqual(firstPins, secondPins))
                    {
                        pinInputCompletedEvent.AreInputtedPinsCorrect = true;
                    }
                    else
                    {
                        pinInputCompletedEvent.AreInputtedPinsCorrect = false;
                    }
                }
            }

            // Visuals and the focus report come before the input events, so handlers already see
            // the new focus state.
            UpdatePinComponentStateByKeyInput();

            SendFocusChangeEvent(false);

            OnPinInputEvent(this, pinInputEvent);

            // The completion event, when built, always follows the last PinInput event.
            if (pinInputCompletedEvent != null)
            {
                OnPinInputCompletedEvent(this, pinInputCompletedEvent);
            }
        }

        private void UpdatePinComponentStateByKeyInput()
        {
            // Redraws pins after focusedPinIndex moved from previousFocusedIndex, then plays the
            // animations that match the direction of the move.
            bool isPinSelectedState = CheckNumberPadState();

            int len = pinBgImageArray.Length;
            // With no pins there is nothing to draw.
            if (len <= 0) return;

            // Previous and current both on the last pin means the final digit was just entered
            // there. Only that pin's asterisk show animation plays, and the backgrounds are left
            // as they were.
            if (previousFocusedIndex == len - 1 && focusedPinIndex == len - 1)
            {
                PlayShowAnimationOnAsteriskImage(focusedPinIndex);
            }
            else
            {
                // Background pass: the focused pin becomes Selected or Focused according to the
                // number pad, and every other pin becomes Normal.
                for (int i = 0; i < len; i++)
                {
                    if (i == focusedPinIndex)
                    {
                        if (isPinSelectedState == true)
                        {
                            UpdatePinBgImageBetweenStates(i, StateType.Selected);
                        }
                        else
                        {
                            UpdatePinBgImageBetweenStates(i, StateType.Focused);
                        }
                    }
                    else
                    {
                        UpdatePinBgImageBetweenStates(i, StateType.Normal);
                    }

                    // Moving forward: pins before the old index are shown and the rest set to
                    // scale 0, so the pin just filled can grow in. For a move from 1 to 2, pin 0
                    // is shown, pins 1 and up are hidden, and pin 1 then animates in.
                    if (previousFocusedIndex < focusedPinIndex)
                    {
                        if (i < previousFocusedIndex)
                        {
                            UpdatePinAsteriskImageBetweenNormalAndFocused(i, false, true);
                        }
                        else
                        {
                            UpdatePinAsteriskImageBetweenNormalAndFocused(i, false, false);
                        }
                    }
                    else if (previousFocusedIndex > focusedPinIndex)
                    {
                        // Moving back: pins up to the new index start shown and the rest hidden,
                        // then the hide animation shrinks the pin focus returned to. When the
                        // index did not change, as with BackSpace on pin 0, asterisks are
                        // untouched.
                        if (i <= focusedPinIndex)
                        {
                            UpdatePinAsteriskImageBetweenNormalAndFocused(i, false, true);
                        }
                        else
                        {
                            UpdatePinAsteriskImageBetweenNormalAndFocused(i, false, false);
                        }
                    }
                }

                // The growing animation matches the background state just chosen: Selected with
                // the pad shown, Focused without it.
                if (isPinSelectedState == true)
                    PlaySelectedAnimation();
                else
                    PlayFocusedAnimation();

                if (previousFocusedIndex < focusedPinIndex)
                {
                    PlayShowAnimationOnAsteriskImage(previousFocusedIndex);
                }
                else if (previousFocusedIndex > focusedPinIndex)
                {
                    PlayHideAnimationOnAsteriskImage(focusedPinIndex);
                }
            }
        }

        /// <summary>
        /// Plays the selected animation on the focused pin and the normal animation on the pin just
        /// left. When the index did not change only the first plays.
        /// </summary>
        private void PlaySelectedAnimation()
        {
            TNLog.D("previousFocusedPinIndex = " + previousFocusedIndex + ", focusedPinIndex = " + focusedPinIndex);

            selectedAniArray[focusedPinIndex].Play();
            if (focusedPinIndex != previousFocusedIndex)
            {
                normalAniArray[previousFocusedIndex].Play();
            }
        }

        /// <summary>
        /// Same as PlaySelectedAnimation, but with the focused animation for when the number pad is
        /// hidden.
        /// </summary>
        private void PlayFocusedAnimation()
        {
            TNLog.D("previousFocusedPinIndex = " + previousFocusedIndex + ", focusedPinIndex = " + focusedPinIndex);
            focusedAniArray[focusedPinIndex].Play();
            if (focusedPinIndex != previousFocusedIndex)
            {
                normalAniArray[previousFocusedIndex].Play();
            }
        }

        private void PlayShowAnimationOnAsteriskImage(int index)
        {
            TNLog.D("previousFocusedPinIndex = " + previousFocusedIndex + ", focusedPinIndex = " + focusedPinIndex + ", index = " + index);
            // index must be a valid pin index; it goes straight into the array.
            asteriskShowAniArray[index].Play();
        }

        private void PlayHideAnimationOnAsteriskImage(int index)
        {
            TNLog.D("previousFocusedPinIndex = " + previousFocusedIndex + ", focusedPinIndex = " + focusedPinIndex + ", index = " + index);
            // Uses the same index rule as the show animation.
            asteriskHideAniArray[index].Play();
        }

        private void UpdatePinBgImageBetweenStates(int index, StateType targetState)
        {
            // Switches one pin's background to the size, border and image of the given state.
            // StateType's value indexes PinBgImageAttrs, so entries are read as Normal, Focused,
            // Selected.
            if (attributes.PinBgImageAttrs == null || pinBgImageArray == null) return;

            int count = pinBgImageArray.Length;
            // Out-of-range indices, pins already disposed and missing state entries are ignored. A
            // null size, border or URL leaves the current value.
            if (index < 0 || index > count-1) return;

            if (pinBgImageArray[index] == null) return;

            if (attributes.PinBgImageAttrs[(int)targetState] != null)
            {
                if (attributes.PinBgImageAttrs[(int)targetState].Size != null)
                {
                    float width = attributes.PinBgImageAttrs[(int)targetState].Size.Width;
                    float height = attributes.PinBgImageAttrs[(int)targetState].Size.Height;
                    // Sizes are truncated to whole pixels.
                    pinBgImageArray[index].Size2D = new Size2D((int)width, (int)height);
                }
                if (attributes.PinBgImageAttrs[(int)targetState].Border != null)
                {
                    var border = attributes.PinBgImageAttrs[(int)targetState].Border;
                    int x = border.X;
                    int y = border.Y;
                    int width = border.Width;
                    int height = border.Height;
                    pinBgImageArray[index].Border = new Rectangle(x, y, width, height);
                }
                if (attributes.PinBgImageAttrs[(int)targetState].ResourceURL != null)
                {
                    string url = attributes.PinBgImageAttrs[(int)targetState].ResourceURL;
                    pinBgImageArray[index].ResourceUrl = url;
                }
            }
        }

        private void UpdatePinAsteriskImageBetweenNormalAndFocused(int index, bool isFromNormalToFocused, bool isShow)
        {
            // Sets one asterisk's size and image from the Focused or Normal entry, then shows or
            // hides it with scale 1 or 0.
            if (attributes.PinAsteriskImageAttrs == null || pinAsteriskImageArray == null) return;

            int count = pinAsteriskImageArray.Length;
            if (index < 0 || index > count - 1) return;

            if (pinAsteriskImageArray[index] == null) return;

            // Unlike the background, a missing size or URL falls back to 0x0 and string.Empty
            // instead of keeping the old value.
            float width = 0;
            float height = 0;
            string url = string.Empty;
            if (isFromNormalToFocused)
            {
                if (attributes.PinAsteriskImageAttrs[(int)StateType.Focused] != null)
                {
                    if (attributes.PinAsteriskImageAttrs[(int)StateType.Focused].Size != null)
                    {
                        width = attributes.PinAsteriskImageAttrs[(int)StateType.Focused].Size.Width;
                        height = attributes.PinAsteriskImageAttrs[(int)StateType.Focused].Size.Height;
                    }
                    if (attributes.PinAsteriskImageAttrs[(int)StateType.Focused].ResourceURL != null)
                    {
                        url = attributes.PinAsteriskImageAttrs[(int)StateType.Focused].ResourceURL;
                    }
                }
            }
            else
            {
                if (attributes.PinAsteriskImageAttrs[(int)StateType.Normal] != null)
                {
                    if (attributes.PinAsteriskImageAttrs[(int)StateType.Normal].Size != null)
                    {
                        width = attributes.PinAsteriskImageAttrs[(int)StateType.Normal].Size.Width;
                        height = attributes.PinAsteriskImageAttrs[(int)StateType.Normal].Size.Height;
                    }
                    if (attributes.PinAsteriskImageAttrs[(int)StateType.Normal].ResourceURL != null)
                    {
                        url = attributes.PinAsteriskImageAttrs[(int)StateType.Normal].ResourceURL;
                    }
                }
            }

            pinAsteriskImageArray[index].Size2D = new Size2D((int)width, (int)height);
            pinAsteriskImageArray[index].ResourceUrl = url;
            // The scale is set at once; PlayShowAnimationOnAsteriskImage and
            // PlayHideAnimationOnAsteriskImage animate from these values.
            if (isShow)
            {
                pinAsteriskImageArray[index].ScaleX = 1;
                pinAsteriskImageArray[index].ScaleY = 1;
            }
            else
            {
                pinAsteriskImageArray[index].ScaleX = 0;
                pinAsteriskImageArray[index].ScaleY = 0;
            }
        }

        private void OnPinInputEvent(object sender, PinInputEventArgs e)
        {
            TNLog.D("on pin input event");
            // Subscribers get this control as sender.
            pinInputHandler?.Invoke(sender, e);
        }

        private void OnPinInputCompletedEvent(object sender, PinInputCompletedEventArgs e)
        {
            TNLog.D("on pin input complete event");
            // Raised only from UpdatePinByNumberKeyInput, after the PinInput event for the last
            // digit.
            pinInputCompletedHandler?.Invoke(sender, e);
        }

        private string GetPinsFromVconf()
        {
            // Returns the stored pin string unchanged; GetSavedPins turns it into digits.
            string savedPins = Tizen.TV.System.Vconf.GetString("db/menu/system/change_pin");
            return savedPins;
        }

        private bool IsSequenceEqual(int[] array1, int[] array2)
        {
            // Compares element by element over the first array's length and stops at the first
            // difference: {1,2,3,4} and {1,2,3,5} differ at index 3.
            for (int i = 0; i < array1.Length; ++i)
            {
                if (array1[i] != array2[i])
                    return false;
            }

            return true;
        }

        private bool CheckNumberPadState()
        {
            // Reads the key on every call rather than caching it. 1 means shown and any other
            // value means hidden.
            bool bResult = false;
	    int value;
	    Tizen.TV.System.Vconf.GetInt(numberPadKeyValue, out value);

            TNLog.D("NumberPad show/hide state. 1 indicate show; !1 indicate hide. value = " + value);

            if (value == 1)
            {
                bResult = true;
            }

            return bResult;
        }

	private void NumberPadStateVConfCB(IntPtr nodePtr, IntPtr userData)
	{
	    // Runs when the number pad key changes. The focused pin becomes Selected when the pad is
	    // shown and Focused when it is hidden, every other pin becomes Normal, and the matching
	    // grow animation plays on the focused pin.
	    int value;
	    Tizen.TV.System.Vconf.GetInt(numberPadKeyValue, out value);
	    TNLog.D("NumberPad show/hide state. 1 indicate show; !1 indicate hide. value = " + value);

            // Returns without change once Dispose has cleared the arrays, or if the focused index
            // is out of range.
            if (pinBgImageArray == null) return;

            int pinCount = pinBgImageArray.Length;
            if (focusedPinIndex < 0 || focusedPinIndex > pinCount-1) return;

            for (int i = 0; i < pinCount; i++)
            {
                if (i == focusedPinIndex)
                {
                    if (value == 1)
                    {
                        UpdatePinBgImageBetweenStates(i, StateType.Selected);
                    }
                    else
                    {
                        UpdatePinBgImageBetweenStates(i, StateType.Focused);
                    }
                }
                else
                {
                    UpdatePinBgImageBetweenStates(i, StateType.Normal);
                }
            }

	    if (value == 1)
	    {
	        selectedAniArray[focusedPinIndex].Play();
	    }
	    else
	    {
	        focusedAniArray[focusedPinIndex].Play();
	    }
	}

        private bool OnKeyEvent(object source, View.KeyEventArgs e)
        {
            // Only key-down events count, and nothing is handled after the last pin is filled.
            // Navigation keys and digits return false; BackSpace returns true.
            Key key = e.Key;
            TNLog.I("---, on key event, e.Key.State = " + key.State);
            Key.StateType state = key.State;
            if (state != Key.StateType.Down)
            {
                return false;
            }

            if (isEventBlock)
            {
                return false;
            }

            // Return opens the number pad only while the pins hold focus.
            if (key.KeyPressedName == "Return")
            {
                if (IsFocused)
                {
                    TNLog.D("---, this is focused, when receive return key, should show numberpad");
                    ShowNumberPad();
                }
                return false;
            }
            else if (key.KeyPressedName == "Up")
            {
                // Up marks the next focus gain as keyboard navigation, so OnFocusGained skips the
                // timed pad launch, then pulls focus back to the pins.
                isPinGainedFocusFromUpPress = true;
                FocusManager.Instance.SetCurrentFocusView(this);
                return false;
            }
            else if (key.KeyPressedName == "Down")
            {
                // Down hands focus to the popup, whose FocusGained then reports the move from pin
                // to button.
                FocusManager.Instance.SetCurrentFocusView(popup);
                return false;
            }
            else
            {
                if (key.KeyPressedName == "BackSpace")
                {
                    TNLog.D("---, receive BackSpace, focusedPinIndex = " + focusedPinIndex);

                    // The pin under focus is cleared before focus steps back.
                    inputtedPins[focusedPinIndex] = -1;

                    UpdatePinByBackSpaceKeyInput();
                    return true;
                }
                else if (key.KeyPressedName == "0" || key.KeyPressedName == "1" || key.KeyPressedName == "2" || key.KeyPressedName == "3" 
                    || key.KeyPressedName == "4" || key.KeyPressedName == "5" || key.KeyPressedName == "6" || key.KeyPressedName == "7" 
                    || key.KeyPressedName == "8" || key.KeyPressedName == "9" 
		    || key.KeyPressedName == "KP_0" || key.KeyPressedName == "KP_1" || key.KeyPressedName == "KP_2" || key.KeyPressedName == "KP_3" 
                    || key.KeyPressedName == "KP_4" || key.KeyPressedName == "KP_5" || key.KeyPressedName == "KP_6" || key.KeyPressedName == "KP_7" 
                    || key.KeyPressedName == "KP_8" || key.KeyPressedName == "KP_9"
		    || key.LogicalKey == "KP_0" || key.LogicalKey == "KP_1" || key.LogicalKey == "KP_2" || key.LogicalKey == "KP_3" 
                    || key.LogicalKey == "KP_4" || key.LogicalKey == "KP_5" || key.LogicalKey == "KP_6" || key.LogicalKey == "KP_7" 
                    || key.LogicalKey == "KP_8" || key.LogicalKey == "KP_9")
                {
                    // Digits count only while the pins are focused; otherwise the key falls
                    // through as unhandled.
                    if (IsFocused)
                    {
                        int value = 0;
                        // The digit is read from the key name: the only character of "7", or the
                        // fourth character of "KP_7" or of the logical key "KP_7". Each gives 7
                        // after subtracting '0'.
                        if (key.KeyPressedName == "0" || key.KeyPressedName == "1" || key.KeyPressedName == "2" || key.KeyPressedName == "3"
                            || key.KeyPressedName == "4" || key.KeyPressedName == "5" || key.KeyPressedName == "6" || key.KeyPressedName == "7"
                            || key.KeyPressedName == "8" || key.KeyPressedName == "9")
                        {
                            value = key.KeyPressedName[0] - '0';
                        }
                        else if (key.KeyPressedName == "KP_0" || key.KeyPressedName == "KP_1" || key.KeyPressedName == "KP_2" || key.KeyPressedName == "KP_3"
                            || key.KeyPressedName == "KP_4" || key.KeyPressedName == "KP_5" || key.KeyPressedName == "KP_6" || key.KeyPressedName == "KP_7"
                            || key.KeyPressedName == "KP_8" || key.KeyPressedName == "KP_9")
                        {
                            value = key.KeyPressedName[3] - '0';
                        }
                        else if (key.LogicalKey == "KP_0" || key.LogicalKey == "KP_1" || key.LogicalKey == "KP_2" || key.LogicalKey == "KP_3"
                            || key.LogicalKey == "KP_4" || key.LogicalKey == "KP_5" || key.LogicalKey == "KP_6" || key.LogicalKey == "KP_7"
                            || key.LogicalKey == "KP_8" || key.LogicalKey == "KP_9")
                        {
                            value = key.LogicalKey[3] - '0';
                        }
                        
                        TNLog.I("---, focusedPinIndex = " + focusedPinIndex);
                        // Written into the focused pin before UpdatePinByNumberKeyInput advances
                        // focus.
                        inputtedPins[focusedPinIndex] = value;

                        UpdatePinByNumberKeyInput();
                    }
                }
                return false;
            }
        }

        private void UpdateFocusedPinBetweenNormalAndFocused(bool isFromNormalToFocused)
        {
            // Used when focus enters or leaves the pins as a whole; only the focused pin changes.
            if (pinBgImageArray == null || focusedPinIndex < 0) return;

            int count = pinBgImageArray.Length;
            if (focusedPinIndex > count-1) return;

            if (pinBgImageArray[focusedPinIndex] == null) return;

            // On entry the pin gets its Focused image and focused animation; on exit it gets its
            // Normal image and normal animation.
            if (isFromNormalToFocused)
            {
                UpdatePinBgImageBetweenStates(focusedPinIndex, StateType.Focused);

                if (focusedAniArray[focusedPinIndex] != null)
                {
                    TNLog.D("focusedPinIndex = " + focusedPinIndex + ", play normal to focused animation");
                    focusedAniArray[focusedPinIndex].Play();
                }
            }
            else
            {
                UpdatePinBgImageBetweenStates(focusedPinIndex, StateType.Normal);

                if (normalAniArray[focusedPinIndex] != null)
                {
                    TNLog.D("focusedPinIndex = " + focusedPinIndex + ", play focused to normal animation");
                    normalAniArray[focusedPinIndex].Play();
                }
            }
        }

        private void SendFocusChangeEvent(bool isFocusChangedFromPinToButton)
        {
            // Reports a focus move only when someone listens.
            if (focusChangedHandler != null)
            {
                FocusChangedEventArgs focusChangedEvent = new FocusChangedEventArgs();
                if (isFocusChangedFromPinToButton)
                {
                    // Pin to button: from the focused pin to the pin count plus the popup's
                    // focused button. With 4 pins, pin 3 to button 0 is reported as 3 to 4.
                    focusChangedEvent.FromIndex = focusedPinIndex;

                    int pinCount = 0;
                    if (inputtedPins != null)
                    {
                        pinCount = inputtedPins.Length;
                    }
                    focusChangedEvent.ToIndex = pinCount + popup.FocusedButtonIndex;

                    TNLog.D("isFocusChangedFromPinToButton == true, FromIndex = " +
                            focusChangedEvent.FromIndex + ", ToIndex = " + focusChangedEvent.ToIndex);
                    previousFocusedIndex = focusChangedEvent.ToIndex;

                    // Removing before adding keeps OnButtonFocusChangedEvent attached exactly
                    // once, however often focus reaches the buttons.
                    popup.FocusChangedEvent -= OnButtonFocusChangedEvent;
                    popup.FocusChangedEvent += OnButtonFocusChangedEvent;
                }
                else
                {
                    // A pin-side report right after OnButtonFocusChangedEvent handled the return
                    // to the pins is skipped once, so that move is reported only once.
                    if (isFocusChangedEventProcessed == true)
                    {
                        isFocusChangedEventProcessed = false;
                        return;
                    }

                    // Pin to pin: from the remembered index to the focused pin.
                    focusChangedEvent.FromIndex = previousFocusedIndex;
                    focusChangedEvent.ToIndex = focusedPinIndex;
                    TNLog.D("isFocusChangedFromPinToButton == false, FromIndex = " +
                             focusChangedEvent.FromIndex + ", ToIndex = " + focusChangedEvent.ToIndex);
                }

                focusChangedHandler(this, focusChangedEvent);
            }
        }
        private void UpdateComponentsPosition()
        {
            // Recomputes contentsTextHeight and sizes the contents label, then lays out the pin
            // field by pin count: 4 pins take the one-row path and 8 the two-row path.
            if (pinBgImageArray == null) return;

            int len = pinBgImageArray.Length;

            //contents text
            if (contentLabel.Text.Length != 0)
            {
                // The height is estimated as lines times point size: 2 lines at 28 points give 56.
                contentsTextHeight = contentLabel.LineCount * contentLabel.PointSize;
            }
            else
            {
                contentsTextHeight = 0;
            }
            UpdateComponentsPositionForContentsText();

            //pin field
            if (len == 4)
                UpdateComponentsPositionFor1Line();
            else if (len == 8)
                UpdateComponentsPositionFor2Line();
        }

        private void UpdateComponentsPositionForContentsText()
        {
            // The label takes the height its text needs at the attribute width, from
            // GetHeightForWidth; its holder view uses contentsTextHeight instead.
            if (attributes.ContentsTextAttrs != null)
            {
                if (contentLabel != null && contentLabel.Text != null)
                {
                    float contentsTextWidth = 0;
                    contentsTextWidth = attributes.ContentsTextAttrs.Size.Width;
                    contentLabel.Size2D = new Size2D((int)contentsTextWidth, (int)contentLabel.GetHeightForWidth(contentsTextWidth));
                    contentLabelView.Size2D = new Size2D((int)contentsTextWidth, (int)contentsTextHeight);
                }
            }
        }

        private void UpdateComponentsPositionFor1Line()
        {
            TNLog.I("update pin position");
            // With attributes missing there is nothing to size the body label from.
            if (attributes == null) return;

            float bodyTextHeight = 0;
            if (attributes.BodyTextAttrs != null)
            {
                if (attributes.BodyTextAttrs.Size != null)
                {
                    float bodyTextWidth = attributes.BodyTextAttrs.Size.Width;
                    TNLog.I("bodyTextWidth = " + bodyTextWidth);
                    // The body label gets the height its text needs at the attribute width, so the
                    // pin backgrounds anchored to its bottom sit just below the text.
                    if (bodyLabel != null)
                    {
                        bodyTextHeight = bodyLabel.GetHeightForWidth(bodyTextWidth);
                        bodyLabel.SizeHeight = bodyTextHeight;
                    }
                }
            }

            float pinContainerHeight = 0;
            if (attributes.containViewAttrs != null)
            {
                if (attributes.containViewAttrs.Size != null)
                {
                    pinContainerHeight = attributes.containViewAttrs.Size.Height;
                }
            }

            float pinHeight = 0;
            if (attributes.pinHeight != null)
            {
                pinHeight = (float)attributes.pinHeight;
            }
        }

        private void UpdateComponentsPositionFor2Line()
        {
            // With attributes missing neither row label is resized.
            if (attributes == null) return;

            float pinContainerHeight = 0;
            if (attributes.containViewAttrs != null)
            {
                if (attributes.containViewAttrs.Size != null)
                {
                    pinContainerHeight = attributes.containViewAttrs.Size.Height;
                }
            }

            float pin1LineTextHeight = 0;
            if (attributes.Pin1LineTextAttrs != null)
            {
                if (attributes.Pin1LineTextAttrs.Size != null)
                {
                    float pin1LineTextWidth = attributes.Pin1LineTextAttrs.Size.Width;
                    if (pin1LineLabel != null)
                    {
                        // The first row label is sized to its text and placed 20 below the bottom
                        // of contentLabel, its parent.
                        pin1LineTextHeight = pin1LineLabel.GetHeightForWidth(pin1LineTextWidth);
                        pin1LineLabel.Size2D = new Size2D((int)pin1LineTextWidth, (int)pin1LineTextHeight);
                        pin1LineLabel.Position = new Position(0, 20, 0);
                    }
                }
            }

            float pin2LineTextHeight = 0;
            if (attributes.Pin2LineTextAttrs != null)
            {
                if (attributes.Pin2LineTextAttrs.Size != null)
                {
                    float pin2LineTextWidth = attributes.Pin2LineTextAttrs.Size.Width;
                    if (pin2LineLabel != null)
                    {
                        pin2LineTextHeight = pin2LineLabel.GetHeightForWidth(pin2LineTextWidth);
                        pin2LineLabel.Size2D = new Size2D((int)pin2LineTextWidth, (int)pin2LineTextHeight);
                        // The second row label sits 130 (120 pin area plus a 10 gap) below the
                        // first row's bottom. That leaves room for the first row's pins, which
                        // hang from that edge.
                        float y = pinFieldAreaHeight + pinFieldInnerGabHeight;
                        pin2LineLabel.Position = new Position(0, y, 0);
                    }
                }
            }

            float pinHeight = 0;
            if (attributes.pinHeight != null)
            {
                pinHeight = (float)attributes.pinHeight;
            }
            float pinAreaHeight = 0;
            if (attributes.pinAreaHeight != null)
            {
                pinAreaHeight = (float)attributes.pinAreaHeight;
            }
        }
        private bool OnTimerTick(object source, Timer.TickEventArgs e)
        {
            // Launches the number pad once. Stop and the false return both end the timer after
            // this tick.
            TNLog.I("Show NumberPad");

            ShowNumberPad();
            if (timer != null)
            {
                timer.Stop();
            }

            return false;
        }

        private void OnKeyEventFromWindow(object sender, Window.KeyEventArgs e)
        {
            // Reacts to XF86More key-downs reaching the window by reopening the number pad. The
            // log line runs for every key-down, whatever the key.
            if (e.Key.State == Key.StateType.Down)
            {
                TNLog.I("Show NumberPad again, KeyName: XF86More");
                if (e.Key.KeyPressedName == "XF86More")
                {
                    ShowNumberPad();
                }
            }
        }

        private bool OnTouchEvent(object source, View.TouchEventArgs e)
        {
            // Only the first touch point's Down counts. The pad is launched only if it is not
            // already shown, and returning false leaves the touch unconsumed.
            PointStateType state = e.Touch.GetState(0);
            if (state == PointStateType.Down)
            {
                TNLog.I("show number pad");
                bool isShow = CheckNumberPadState();
                TNLog.I("is numberpad show state = " + isShow);
                if (isShow == false)
                {
                    ShowNumberPad();
                }
            }

            return false;
        }

        /// <summary>
        /// Order matters: the values index PinBgImageAttrs and PinAsteriskImageAttrs, so Normal is
        /// 0, Focused 1 and Selected 2.
        /// </summary>
        private enum StateType
        {
            Normal,
            Focused,
            Selected
        }

        /// <summary>
        /// This class contains information about animations.
        /// Used with the method - onUpdate (Attributes attrs)
        /// </summary>
        /// @since_tizen 5
        /// @since_tizen 9 "Common"
        public class AnimationAttributes
        {
            /// <summary>
            /// Normal animation duration
            /// </summary>
            public uint? NormalAniDuration = null;

                /// <summary>
                /// Normal animation scale ratio by which the object will be expanded.
                /// </summary>
                public float? NormalAniScaleRatio = null;

                /// <summary>
                /// Focused animation duration
                /// </summary>
                public uint? FocusedAniDuration = null;

                /// <summary>
                /// Focused animation scale ratio by which the object will be expanded.
                /// </summary>
                public float? FocusedAniScaleRatio = null;

                /// <summary>
                /// Selected animation duration
                /// </summary>
                public uint? SelectedAniDuration = null;

                /// <summary>
                /// Selected animation scale ratio by which the object will be expanded.
                /// </summary>
                public float? SelectedAniScaleRatio = null;

                /// <summary>
                /// Show asterisk animation duration
                /// </summary>
                public uint? ShowAsteriskAniDuration = null;

                /// <summary>
                /// Show asterisk animation scale ratio by which the object will be expanded.
                /// </summary>
                public float? ShowAsteriskAniScaleRatio = null;

                /// <summary>
                /// Hide asterisk animation duration
                /// </summary>
                public uint? HideAsteriskAniDuration = null;

                /// <summary>
                /// Hide asterisk animation scale ratio by which the object will be expanded.
                /// </summary>
                public float? HideAsteriskAniScaleRatio = null;

                /// <summary>
                /// The constructor.
                /// @since_tizen 5
                /// @since_tizen 9 "Common"
                /// </summary>
                public AnimationAttributes()
                {
                }

                /// <summary>
                /// The copy constructor.
                /// @since_tizen 5
                /// @since_tizen 9 "Common"
                /// </summary>
                /// <param name="attrs">The animation attrs</param>
                public AnimationAttributes(AnimationAttributes attrs)
                {
                    // A null source leaves every field null. All fields are nullable values, so
                    // plain assignment copies them fully.
                    if (attrs == null) return;
                    NormalAniDuration = attrs.NormalAniDuration;
                    NormalAniScaleRatio = attrs.NormalAniScaleRatio;
                    FocusedAniDuration = attrs.FocusedAniDuration;
                    FocusedAniScaleRatio = attrs.FocusedAniScaleRatio;
                    SelectedAniDuration = attrs.SelectedAniDuration;
                    SelectedAniScaleRatio = attrs.SelectedAniScaleRatio;
                    ShowAsteriskAniDuration = attrs.ShowAsteriskAniDuration;
                    ShowAsteriskAniScaleRatio = attrs.ShowAsteriskAniScaleRatio;
                    HideAsteriskAniDuration = attrs.HideAsteriskAniDuration;
                    HideAsteriskAniScaleRatio = attrs.HideAsteriskAniScaleRatio;
                }

                /// <summary>
                /// This method will clone the Animation attributes
                /// @since_tizen 5
                /// @since_tizen 9 "Common"
                /// </summary>
                /// <returns> The cloned Animation attributes</returns>
                public virtual AnimationAttributes Clone()
                {
                    // The clone is a separate object, so changing it does not touch this one.
                    return new AnimationAttributes(this);
                }
        }

        /// <summary>
        /// This class contains information about pinPopup.
        /// Used with the method - onUpdate (Attributes attrs)
        /// @since_tizen 5
        /// @since_tizen 9 "Common"
        /// </summary>
        public class Attributes : Control.Attributes
        {
            /// <summary>
            /// PinBgImageAttrs
            /// </summary>
            public ImageAttributes[] PinBgImageAttrs = null;

                /// <summary>
                /// PinAsteriskImageAttrs
                /// </summary>
                public ImageAttributes[] PinAsteriskImageAttrs = null;

                /// <summary>
                /// PinPosition
                /// </summary>
                public Position[] PinPosition = null;

                /// <summary>
                /// ContentsTextAttrs
                /// </summary>
                public TextAttributes ContentsTextAttrs = null;

                /// <summary>
                /// BodyTextAttrs
                /// </summary>
                public TextAttributes BodyTextAttrs = null;

                /// <summary>
                /// Pin1LineTextAttrs
                /// </summary>
                public TextAttributes Pin1LineTextAttrs = null;

                /// <summary>
                /// Pin2LineTextAttrs
                /// </summary>
                public TextAttributes Pin2LineTextAttrs = null;

                /// <summary>
                /// Animation attributes
                /// </summary>
                public AnimationAttributes AnimationAttrs = null;

                /// <summary>
                /// Internal settings that the public fields do not expose: container size and
                /// position, pin heights, and the font flags and style name used by the
                /// Apply...TextAttrs methods.
                /// </summary>
                internal ViewAttributes containViewAttrs = null;
                internal float? pinHeight = null;
                internal float? pinAreaHeight = null;
                internal bool? enlargeState = null;
                internal bool? highContrastState = null;
                internal string textStyle = null;

                /// <summary>
                /// The constructor.
                /// @since_tizen 5
                /// @since_tizen 9 "Common"
                /// </summary>
                public Attributes()
                {
                }

                /// <summary>
                /// The copy constructor.
                /// @since_tizen 5
                /// @since_tizen 9 "Common"
                /// </summary>
                /// <param name="attrs">The PIN Popup attributes</param>
                public Attributes(Attributes attrs) : base(attrs)
                {
                    // Same merge rules as UpdateAttributes: null fields stay null, arrays are
                    // copied but share their elements, and the nested attribute objects are
                    // cloned.
                    if (attrs == null) return;

                    if (attrs.PinBgImageAttrs != null)
                    {
                        PinBgImageAttrs = attrs.PinBgImageAttrs.Clone() as ImageAttributes[];
                    }
                    if (attrs.PinAsteriskImageAttrs != null)
                    {
                        PinAsteriskImageAttrs = attrs.PinAsteriskImageAttrs.Clone() as ImageAttributes[];
                    }
                    if (attrs.PinPosition != null)
                    {
                        PinPosition = attrs.PinPosition.Clone() as Position[];
                    }
                    if (attrs.ContentsTextAttrs != null)
                    {
                        ContentsTextAttrs = attrs.ContentsTextAttrs.Clone() as TextAttributes;
                    }
                    if (attrs.BodyTextAttrs != null)
                    {
                        BodyTextAttrs = attrs.BodyTextAttrs.Clone() as TextAttributes;
                    }
                    if (attrs.Pin1LineTextAttrs != null)
                    {
                        Pin1LineTextAttrs = attrs.Pin1LineTextAttrs.Clone() as TextAttributes;
                    }
                    if (attrs.Pin2LineTextAttrs != null)
                    {
                        Pin2LineTextAttrs = attrs.Pin2LineTextAttrs.Clone() as TextAttributes;
                    }
                    if (attrs.AnimationAttrs != null)
                    {
                        AnimationAttrs = attrs.AnimationAttrs.Clone();
                    }
                    if (attrs.containViewAttrs != null)
                    {
                        containViewAttrs = attrs.containViewAttrs.Clone();
                    }
                    if (attrs.pinHeight != null)
                    {
                        pinHeight = attrs.pinHeight;
                    }
                    if (attrs.pinAreaHeight != null)
                    {
                        pinAreaHeight = attrs.pinAreaHeight;
                    }
                    if (attrs.enlargeState != null)
                    {
                        enlargeState = attrs.enlargeState;
                    }
                    if (attrs.highContrastState != null)
                    {
                        highContrastState = attrs.highContrastState;
                    }
                    if (attrs.textStyle != null)
                    {
                        textStyle = attrs.textStyle;
                    }
                }

                /// <summary>
                /// This method will clone the PinPopup attributes
                /// @since_tizen 5
                /// @since_tizen 9 "Common"
                /// </summary>
                public override Control.Attributes Clone()
                {
                    TNLog.D("Clone Attributes;");
                    // The copy constructor does the work; the result is typed as the base class to
                    // match the override.
                    Attributes attrs = new Attributes(this);

                    return attrs;
                }
        }

        /// <summary>
        /// FocusChangedEventArgs
        /// </summary>
        public class FocusChangedEventArgs : EventArgs
        {
            /// <summary>
            /// Index of previous focused view
            /// </summary>
            public int FromIndex;

                /// <summary>
                /// Index of current focused view
                /// </summary>
                public int ToIndex;
        }

        /// <summary>
        /// ButtonClickEventArgs
        /// </summary>
        public class ButtonClickEventArgs : View.KeyEventArgs
        {
            /// <summary>
            /// Index of button
            /// </summary>
            public int ButtonIndex;
        }

        /// <summary>
        /// PinInputEventArgs
        /// </summary>
        public class PinInputEventArgs : EventArgs
        {
            /// <summary>
            /// Index of Pin
            /// </summary>
            public int PinIndex;

                /// <summary>
                /// Number of Pin
                /// </summary>
                public int PinNumber;

                /// <summary>
                /// Number of pins per row
                /// </summary>
                public int NumberOfPinsPerRow;

                /// <summary>
                /// Number of all pins
                /// </summary>
                public int NumberOfPins;
        }

        /// <summary>
        /// PinInputCompletedEventArgs
        /// </summary>
        public class PinInputCompletedEventArgs : EventArgs
        {
            /// <summary>
            /// The value indicating if inputted pins are correct or not
            /// </summary>
            public bool AreInputtedPinsCorrect = false;
        }
    }
}
