using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

using Tizen.NUI;
using Tizen.NUI.BaseComponents;

using Tizen.Applications;
using Tizen.Applications.Exceptions;
using Tizen.TV.System;

namespace Tizen.TV.NUI
{
    /// <summary>
    /// A PinField is a group of numbered UI element that allows PIN input.
    /// </summary>
    public class PinField : Control
    {
        //The default key that indentify the status of the number pad show/hide state.
        private const string numberPadKeyValue = "memory/function-osd/number_pad_show";
        /// <summary>
        /// Index of the pin that was focused before the latest key input;
        /// UpdatePinComponentStateByKeyInput compares it with focusedPinIndex to decide which
        /// asterisks to show or hide and which box returns to normal scale.
        /// </summary>
        internal int previousFocusedIndex;
        /// <summary>
        /// Index of the pin that receives the next digit. The number and BackSpace handlers keep it
        /// between 0 and the pin count minus 1, and it is also the index of the box drawn in the
        /// Focused or Selected look.
        /// </summary>
        internal int focusedPinIndex;
        /// <summary>
        /// One entry per pin, holding the entered digit 0 to 9 or -1 for a slot with no input.
        /// Initialize and ResetPins fill it with -1, and GetInputtedPins hands out this same array
        /// rather than a copy.
        /// </summary>
        private int[] inputtedPins;
        /// <summary>
        /// Set by an Up key press so that the following OnFocusGained skips starting the number-pad
        /// timer; OnFocusGained clears it again every time it runs.
        /// </summary>
        private bool isPinGainedFocusFromUpPress;
        //It is used to show the NumberPad
        private Timer timer;
        /// <summary>
        /// The numeric values 0, 1 and 2 are used as indexes into Attributes.PinBgImageAttrs and
        /// PinAsteriskImageAttrs, so those arrays must list the Normal, Focused and Selected
        /// entries in that order.
        /// </summary>
        internal enum StateType
        {
            Normal,
            Focused,
            Selected
        }
        /// <summary>
        /// The number of pins of a one-line and a two-line field.
        /// </summary>
        internal enum PinCount
        {
            /// <summary>
            /// Values equal the total number of pin boxes in a one-row and a two-row field, the
            /// same counts 4 and 8 that UpdateComponentsPosition and UpdatePinByNumberKeyInput test
            /// for.
            /// </summary>
            PinCount_1Line = 4,
            PinCount_2Line = 8
        }
        /// <summary>
        /// Private merged copy of the style. UpdateAttributes copies only the set fields of each
        /// incoming Attributes into it, so a partial update keeps earlier values.
        /// </summary>
        private Attributes attributes = null;

        //Events
        internal EventHandler<PinInputEventArgs> pinInputHandler;
        /// <summary>
        /// Backing delegates for the public events; the public add and remove accessors only
        /// combine into these fields, and the On helpers and SendFocusChangeEvent invoke them.
        /// </summary>
        internal EventHandler<PinInputCompletedEventArgs> pinInputCompletedHandler;
        internal EventHandler<FocusChangedEventArgs> focusChangedHandler;

        //Used to record pin1Line/pin2Line text attributes. 
        internal TextAttributes pin1LineProperty;
        /// <summary>
        /// Text attributes last applied to the two labels. ApplyPin1TextAttrs and
        /// ApplyPin2TextAttrs replace them whenever OnUpdate brings label attributes, so a value
        /// set through the public property lasts only until the next such update.
        /// </summary>
        internal TextAttributes pin2LineProperty;

        //Components
        internal int numberOfRow;
        /// <summary>
        /// Stored by Initialize after a zero or negative value is replaced with 4, and reported to
        /// listeners as PinInputEventArgs.NumberOfPinsPerRow.
        /// </summary>
        internal int numberOfPinsPerRow;
        private View containerView;

        /// <summary>
        /// Parallel arrays indexed by pin: each background box is a child of a row view and is the
        /// parent of the asterisk image at the same index.
        /// </summary>
        internal ImageView[] pinBgImageArray;
        internal ImageView[] pinAsteriskImageArray;

        //1 Line = 1 Line text + Line View
        //2 Line = 1 Line text + Line View + 2 Line text + Line View
        internal TextLabel pin1LineLabel;
        /// <summary>
        /// Row containers of 842 by 120 that hold the pin boxes; pin2LineView and pin2LineLabel are
        /// created only for the two-row style and stay null otherwise.
        /// </summary>
        private View pin1LineView;

        internal TextLabel pin2LineLabel;
        private View pin2LineView;

        //animation
        internal AnimationPlayer[] selectedAniArray = null;
        /// <summary>
        /// Five animation players per pin, created in Initialize and bound to their targets in
        /// ApplyAnimationAttrs. The first three animate the box scale to the Normal, Focused and
        /// Selected ratios, and the two asterisk players scale the asterisk to 1 or 0.
        /// </summary>
        internal AnimationPlayer[] normalAniArray = null;
        internal AnimationPlayer[] focusedAniArray = null;

        internal AnimationPlayer[] asteriskShowAniArray = null;
        internal AnimationPlayer[] asteriskHideAniArray = null;
        /// <summary>
        /// Set once the last pin has been entered. While it is true, OnKeyEvent ignores all keys,
        /// and only ResetPins clears it.
        /// </summary>
        private bool isEventBlock = false;
        /// <summary>
        /// When true, SendFocusChangeEvent drops one event and clears the flag instead of raising
        /// it.
        /// </summary>
        private bool isFocusChangedEventProcessed = false;

        /// <summary>
        /// Creates a PinField instance with a style.<br />
        /// Throw ArgumentException when style is not supported.
        /// </summary>
        /// <param name="style">
        /// The parameters "C_PINFIELD1Line_White" and "C_PINFIELD2Line_White" are accepted. <br />
        /// If "C_PINFIELD1Line_White", the number of pin input box is 4 and one line text is displayed.<br />
        /// If "C_PINFIELD2Line_White", a maximum of 8 pin input box, four in a row and two in all, are displayed. 
        /// There are two pieces of Line text to indicate.
        /// </param>
        /// <param name="numberOfPinsPerRow">The number of pins in a row</param>
        /// <since_tizen> 9 </since_tizen>
        public PinField(string style, int numberOfPinsPerRow = 4) : base(style)
        {
            // Creates the private attribute store and builds the view tree for one of two
            // supported styles; styling is applied later, when OnUpdate receives an Attributes
            // object.
            TNLog.D("style = " + style + ", numberOfPinsPerRow = " + numberOfPinsPerRow, "PinField Constructor");
            if (attributes == null)
            {
                attributes = new Attributes();
            }
            // Both styles use four pins per row, so the one-line style yields 4 pins and the
            // two-line style 8 pins. Any other style string throws before Initialize creates a
            // child view.
            switch(style)
            {
                case "C_PINFIELD1Line_White":
                    Initialize(1, 4);
                    break;
                case "C_PINFIELD2Line_White":
                    Initialize(2, 4);
                    break;
                default:
                    throw new ArgumentException(style + "is not supported.");
            }
        }

        /// <summary>
        /// The event will be sent when PinField gain or lose focus.<br />
        /// Event type: Input.
        /// </summary>
        /// <since_tizen> 9 </since_tizen>
        public event EventHandler<FocusChangedEventArgs> FocusChangedEvent
        {
            // Forwards to the internal delegate field, so subscribers are invoked by
            // SendFocusChangeEvent with the pin index moved from and to.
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
        /// The event will be sent when pin input.<br />
        /// Event type: Input.
        /// </summary>
        /// <since_tizen> 9 </since_tizen>
        public event EventHandler<PinInputEventArgs> PinInputEvent
        {
            // Subscribers receive one PinInputEventArgs per accepted digit, raised after the boxes
            // have been restyled and the focus-changed event has been sent.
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
        /// The event will be sent when pin input complete.<br />
        /// Event type: Input.
        /// </summary>
        /// <since_tizen> 9 </since_tizen>
        public event EventHandler<PinInputCompletedEventArgs> PinInputCompletedEvent
        {
            // Raised when a digit lands in the last pin. After that, keys are ignored until
            // ResetPins is called, so ResetPins has to run before the field accepts input again.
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
        /// Returns array of inputted pins. Length of array is total number of pin.
        /// </summary>
        /// <returns>Array of inputted pins</returns>
        /// <since_tizen> 9 </since_tizen>
        public int[] GetInputtedPins()
        {
            // Returns the live internal array, so later input, BackSpace and ResetPins change what
            // a caller holds; a value of -1 marks a pin without a digit.
            return inputtedPins;
        }

        /// <summary>
        /// Reset the state of all pins on the PinField. After calling this method, the state of the first pin will be focused, and the rest of the pin will be back to the normal state.
        /// </summary>
        /// <since_tizen> 9 </since_tizen>
        public void ResetPins()
        {
            // Restores the starting input state without animation: both indexes go to 0, the key
            // block is lifted, and every slot becomes -1 before the views are restyled.
            TNLog.D("reset pins");
            this.previousFocusedIndex = 0;
            this.focusedPinIndex = 0;
            this.isEventBlock = false;
            if (this.inputtedPins != null)
            {
                int length = this.inputtedPins.Length;
                for (int i = 0; i < length; i++)
                {
                    this.inputtedPins[i] = -1;
                }
            }
            // With focusedPinIndex at 0, ApplyPinBgImageAttrs gives pin 0 the Selected or Focused
            // look and the rest Normal. ApplyPinAsteriskImageAttrs hides every asterisk because no
            // index is below 0. Both return early if the matching image attributes were never set.
            ApplyPinBgImageAttrs();
            ApplyPinAsteriskImageAttrs();
            // Scales are set directly to the end values the selected (1.1) and focused (1.15)
            // animations reach, so pin 0 looks enlarged at once while the other boxes snap back to
            // 1.
            if (CheckNumberPadState())
            {
                this.pinBgImageArray[0].ScaleX = 1.1f;
                this.pinBgImageArray[0].ScaleY = 1.1f;
            }
            else
            {
                this.pinBgImageArray[0].ScaleX = 1.15f;
                this.pinBgImageArray[0].ScaleY = 1.15f;
            }
            int size = this.pinBgImageArray.Length;
            for (int i = 1; i < size; i++)
            {
                this.pinBgImageArray[i].ScaleX = 1f;
                this.pinBgImageArray[i].ScaleY = 1f;
            }
        }

        /// <summary>
        /// Pin1Line Text
        /// </summary>
        /// <since_tizen> 9 </since_tizen>
        public string Pin1LineText
        {
            // Changing the text can change the label height measured by GetHeightForWidth, so the
            // layout is recomputed after each assignment. In the one-row style Pin2LineText only
            // triggers the layout, since its label is null.
            set
            {
                if (this.pin1LineLabel != null)
                {
                    this.pin1LineLabel.Text = value;
                }
                UpdateComponentsPosition();
            }
        }

        /// <summary>
        /// Pin2Line Text
        /// </summary>
        /// <since_tizen> 9 </since_tizen>
        public string Pin2LineText
        {
            set
            {
                if (this.pin2LineLabel != null)
                {
                    this.pin2LineLabel.Text = value;
                }
                UpdateComponentsPosition();
            }
        }

        /// <summary>
        /// Pin1 Line Text's Attributes
        /// </summary>
        /// <since_tizen> 9 </since_tizen>
        public TextAttributes Pin1LineTextProperty
        {
            get
            {
                return pin1LineProperty;
            }
            set
            {
                // Applies the attributes straight to the label without recomputing the layout, so
                // a font change that alters label height shows only at the next
                // UpdateComponentsPosition call.
                pin1LineProperty = value;
                ApplyAttributes(this.pin1LineLabel, pin1LineProperty);
            }
        }

        /// <summary>
        /// Pin2 Line Text's Attributes
        /// </summary>
        /// <since_tizen> 9 </since_tizen>
        public TextAttributes Pin2LineTextProperty
        {
            get
            {
                return pin2LineProperty;
            }
            set
            {
                pin2LineProperty = value;
                ApplyAttributes(this.pin2LineLabel, pin2LineProperty);
            }
        }

        /// <summary>
        /// Called when PinField gains focus.
        /// Once PinField gains focus, the PinField will update the animation.<br />
        /// </summary>
        /// <since_tizen> 9 </since_tizen>
        public override void OnFocusGained()
        {
            // On focus, the current pin switches to the Focused image and animation, listeners get
            // a focus-changed event, and the number-pad timer starts unless the focus came from an
            // Up key press.
            TNLog.I("on focus gained, isPinGainedFocusFromUpPress = " + isPinGainedFocusFromUpPress, "OnFocusGained");
            UpdateFocusedPinBetweenNormalAndFocused(true);
            SendFocusChangeEvent();
            if(!isPinGainedFocusFromUpPress)
            {
                if(timer != null)
                {
                    timer.Start();
                }
            }
            this.isPinGainedFocusFromUpPress = false;
            // Grabbing XF86More lets OnKeyEventFromWindow receive that key and reopen the number
            // pad while this field is focused; OnFocusLost and Dispose release the grab.
            TVWindow.GrabKey(Tizen.NUI.Window.Instance, "XF86More", TVKeyGrabModes.Topmost);
        }

        /// <summary>
        /// Called when PinField loses focus.
        /// </summary>
        /// <since_tizen> 9 </since_tizen>
        public override void OnFocusLost()
        {
            TNLog.I("on focus lost", "OnFocusLost");
            // Stopping the timer cancels a number-pad launch that is still pending when focus
            // leaves within the 200 ms interval. The focused pin keeps its current look; only the
            // pending launch and the key grab are undone.
            if(timer != null)
            {
               timer.Stop();
            }
            TVWindow.UnGrabKey(Tizen.NUI.Window.Instance, "XF86More", TVKeyGrabModes.Topmost);
        }

        /// <summary>
        /// Called when PinField attributes updated.
        /// </summary>
        /// <since_tizen> 9 </since_tizen>
        protected override void OnUpdate(Control.Attributes attrs)
        {
            // Only PinField.Attributes are handled, and any other attribute type is ignored. The
            // merge runs before ApplyComponents so the views are styled from the combined old and
            // new values.
            Attributes attributes = attrs as Attributes;
            if (attributes != null)
            {
                UpdateAttributes(attributes);
                ApplyComponents();
            }
        }

        /// <summary>
        /// Dispose PinField, pin label, pin image(background image and asterisk image).
        /// </summary>
        /// <since_tizen> 9 </since_tizen>
        protected override void Dispose(DisposeTypes type)
        {
            // Guarded by the base disposed flag, so a second Dispose call does nothing.
            if (disposed)
            {
                return;
            }
            if (type == DisposeTypes.Explicit)
            {
                // Managed cleanup runs only for explicit disposal. The number pad is told to hide,
                // and the key grab, the window key subscription and the timer are released.
                // Children are then torn down from the innermost outward.
                HideNumberPad();
                TVWindow.UnGrabKey(Tizen.NUI.Window.Instance, "XF86More", TVKeyGrabModes.Topmost);
                Tizen.NUI.Window.Instance.KeyEvent -= OnKeyEventFromWindow;
                if (timer != null)
                {
                    timer.Tick -= OnTimerTick;
                    timer.Stop();
                    timer.Dispose();
                    timer = null;
                }
                // Each player is stopped with Cancel before it is disposed, and the slot and then
                // the whole array are set to null.
                if (this.normalAniArray != null)
                {
                    int length = this.normalAniArray.Length;
                    for(int i = 0; i < length; i++)
                    {
                        if(this.normalAniArray[i] != null)
                        {
                            this.normalAniArray[i].Stop(AnimationPlayer.EndActions.Cancel);
                            this.normalAniArray[i].Dispose();
                            this.normalAniArray[i] = null;
                        }
                    }
                    this.normalAniArray = null;
                }
                if (this.focusedAniArray != null)
                {
                    int length = this.focusedAniArray.Length;
                    for (int i = 0; i < length; i++)
                    {
                        if (this.focusedAniArray[i] != null)
                        {
                            this.focusedAniArray[i].Stop(AnimationPlayer.EndActions.Cancel);
                            this.focusedAniArray[i].Dispose();
                            this.focusedAniArray[i] = null;
                        }
                    }
                    this.focusedAniArray = null;
                }
                if (this.selectedAniArray != null)
                {
                    int length = this.selectedAniArray.Length;
                    for (int i = 0; i < length; i++)
                    {
                        if (this.selectedAniArray[i] != null)
                        {
                            this.selectedAniArray[i].Stop(AnimationPlayer.EndActions.Cancel);
                            this.selectedAniArray[i].Dispose();
                            this.selectedAniArray[i] = null;
                        }
                    }
                    this.selectedAniArray = null;
                }
                if (this.asteriskShowAniArray != null)
                {
                    int length = this.asteriskShowAniArray.Length;
                    for (int i = 0; i < length; i++)
                    {
                        if (this.asteriskShowAniArray[i] != null)
                        {
                            this.asteriskShowAniArray[i].Stop(AnimationPlayer.EndActions.Cancel);
                            this.asteriskShowAniArray[i].Dispose();
                            this.asteriskShowAniArray[i] = null;
                        }
                    }
                    this.asteriskShowAniArray = null;
                }
                if (this.asteriskHideAniArray != null)
                {
                    int length = this.asteriskHideAniArray.Length;
                    for (int i = 0; i < length; i++)
                    {
                        if (this.asteriskHideAniArray[i] != null)
                        {
                            this.asteriskHideAniArray[i].Stop(AnimationPlayer.EndActions.Cancel);
                            this.asteriskHideAniArray[i].Dispose();
                            this.asteriskHideAniArray[i] = null;
                        }
                    }
                    this.asteriskHideAniArray = null;
                }
                if (this.pinAsteriskImageArray != null)
                {
                    int length = this.pinAsteriskImageArray.Length;
                    for (int i = 0; i < length; i++)
                    {
                        if (this.pinAsteriskImageArray[i] != null)
                        {
                            // Asterisks are removed from their boxes before the boxes themselves
                            // are disposed below. The same order applies to the boxes and their
                            // line views.
                            this.pinBgImageArray[i].Remove(this.pinAsteriskImageArray[i]);
                            this.pinAsteriskImageArray[i].Dispose();
                            this.pinAsteriskImageArray[i] = null;
                        }
                    }
                    this.pinAsteriskImageArray = null;
                }
                // Boxes 0 to 3 are detached from pin1LineView and higher indexes from
                // pin2LineView, the same split Initialize used when adding them.
                if (this.pinBgImageArray != null)
                {
                    int length = this.pinBgImageArray.Length;
                    for (int i = 0; i < length; i++)
                    {
                        if (this.pinBgImageArray[i] != null)
                        {
                            (i < 4 ? this.pin1LineView : this.pin2LineView).Remove(this.pinBgImageArray[i]);
                            this.pinBgImageArray[i].Dispose();
                            this.pinBgImageArray[i] = null;
                        }
                    }
                    this.pinBgImageArray = null;
                }
                // Labels and row views are children of containerView, which is itself removed from
                // this control last.
                if (this.pin1LineLabel != null)
                {
                    this.containerView.Remove(this.pin1LineLabel);
                    this.pin1LineLabel.Dispose();
                    this.pin1LineLabel = null;
                }
                if (this.pin1LineView != null)
                {
                    this.containerView.Remove(this.pin1LineView);
                    this.pin1LineView.Dispose();
                    this.pin1LineView = null;
                }
                if (this.pin2LineLabel != null)
                {
                    this.containerView.Remove(this.pin2LineLabel);
                    this.pin2LineLabel.Dispose();
                    this.pin2LineLabel = null;
                }
                if (this.pin2LineView != null)
                {
                    this.containerView.Remove(this.pin2LineView);
                    this.pin2LineView.Dispose();
                    this.pin2LineView = null;
                }
                if (this.containerView != null)
                {
                    this.Remove(this.containerView);
                    this.containerView.Dispose();
                    this.containerView = null;
                }
                // Unsubscribes the control's own key handler and ends the vconf notifications to
                // NumberPadStateVConfCB, undoing the two registrations made at the end of
                // Initialize.
                this.KeyEvent -= OnKeyEvent;
                Vconf.IgnoreKeyChanged(numberPadKeyValue, NumberPadStateVConfCB);
            }
            // Base disposal runs for both explicit and implicit disposal, after the managed
            // cleanup above.
            base.Dispose(type);
        }
#region Private
        /// <summary>
        /// Show Number pad
        /// </summary>
        /// <since_tizen> 9 </since_tizen>
        private void ShowNumberPad()
        {
            // Sends a launch request to the function OSD application with type NUM_PIN and tts
            // skip as extra data. Only LaunchRejectedException is caught and logged; any other
            // exception from the request reaches the caller.
            try
            {
                var appControl = new AppControl()
                {
                    ApplicationId = "org.tizen.function-osd",
                };
                appControl.ExtraData.Add("type", "NUM_PIN");
                appControl.ExtraData.Add("tts", "skip");
                AppControl.SendLaunchRequest(appControl);
                TNLog.I("show number pad", "ShowNumberPad");
            }
            catch (LaunchRejectedException e)
            {
                TNLog.E("Applications.Exceptions.LaunchRejectedException = " + e, "ShowNumberPad");
            }
        }

        /// <summary>
        /// Hide Number pad
        /// </summary>
        /// <since_tizen> 9 </since_tizen>
        private void HideNumberPad()
        {
            // Uses the same application id as ShowNumberPad but sends cmd hide as extra data; a
            // rejected launch is only logged, so Dispose carries on.
            try
            {
                var appControl = new AppControl()
                {
                    ApplicationId = "org.tizen.function-osd",
                };
                appControl.ExtraData.Add("cmd", "hide");
                AppControl.SendLaunchRequest(appControl);
                TNLog.I("hide number pad", "HideNumberPad");
            }
            catch (LaunchRejectedException e)
            {
                TNLog.E("Applications.Exceptions.LaunchRejectedException = " + e, "HideNumberPad");
            }
        }
 
        /// <summary>
        /// Builds the container, labels, row views, pin boxes, asterisks and animation players,
        /// then subscribes to window keys, this control's keys and vconf changes. Image sizes and
        /// URLs come later from OnUpdate, so until then the boxes show no image.
        /// </summary>
        private void Initialize(int numberOfRow, int numberOfPinsPerRow)
        {
            TNLog.D("initial components, numberOfRow = " + numberOfRow + ", numberOfPinsPerRow = " + numberOfPinsPerRow);
            this.numberOfRow = numberOfRow;
            // A non-positive count falls back to 4, so the pin arrays are never empty; a call with
            // 0 gives 1 * 4 = 4 pins in the one-row style.
            if (numberOfPinsPerRow <= 0)
            {
                numberOfPinsPerRow = 4;
            }
            this.numberOfPinsPerRow = numberOfPinsPerRow;
            this.previousFocusedIndex = 0;
            this.focusedPinIndex = 0;
            this.Focusable = true;
            this.isEventBlock = false;
            this.Name = "PinField";
            this.isPinGainedFocusFromUpPress = false;

            //initialize Timer
            this.timer = new Timer(200);
            // OnFocusGained starts the timer, and OnTimerTick launches the number pad on the first
            // tick and stops it, so it fires at most once per start.
            this.timer.Tick += OnTimerTick;

            // This control and the container are both 842 wide. The container is centered on the
            // control, and UpdateComponentsPosition sets its height later.
            this.containerView = new View
            {
                SizeWidth = 842f,
                PositionUsesPivotPoint = true,
                ParentOrigin = ParentOrigin.Center,
                PivotPoint = PivotPoint.Center
            };

            this.SizeWidth = 842f;
            this.Add(this.containerView);
            this.containerView.RaiseToTop();

            // Each row has a label followed by a row view. All of them are attached at the top
            // center of the container and are stacked vertically only later, when
            // UpdateComponentsPosition sets their PositionY.
            if (numberOfRow == 1)
            {
                this.pin1LineLabel = new TextLabel
                {
                    Position = new Position(0, 0, 0),
                    SizeWidth = 842f,
                    PositionUsesPivotPoint = true,
                    ParentOrigin = ParentOrigin.TopCenter,
                    PivotPoint = PivotPoint.TopCenter,
                    MultiLine = true,
                    HorizontalAlignment = HorizontalAlignment.Center,
                    MatchSystemLanguageDirection = true
                };
                this.containerView.Add(this.pin1LineLabel);

                this.pin1LineView = new View
                {
                    PositionUsesPivotPoint = true,
                    Size2D = new Size2D(842, 120),
                    ParentOrigin = ParentOrigin.TopCenter,
                    PivotPoint = PivotPoint.TopCenter,
                };
                this.containerView.Add(this.pin1LineView);
                this.pin1LineView.RaiseToTop();
            }
            else if (numberOfRow == 2)
            {
                this.pin1LineLabel = new TextLabel
                {
                    Position = new Position(0, 0, 0),
                    SizeWidth = 842f,
                    PositionUsesPivotPoint = true,
                    ParentOrigin = ParentOrigin.TopCenter,
                    PivotPoint = PivotPoint.TopCenter,
                    MultiLine = true,
                    HorizontalAlignment = HorizontalAlignment.Center,
                    MatchSystemLanguageDirection = true
                };
                this.containerView.Add(this.pin1LineLabel);

                this.pin1LineView = new View
                {
                    PositionUsesPivotPoint = true,
                    Size2D = new Size2D(842, 120),
                    ParentOrigin = ParentOrigin.TopCenter,
                    PivotPoint = PivotPoint.TopCenter,
                };
                this.containerView.Add(this.pin1LineView);
                this.pin1LineView.RaiseToTop();

                this.pin2LineLabel = new TextLabel
                {
                    Position = new Position(0, 0, 0),
                    SizeWidth = 842f,
                    PositionUsesPivotPoint = true,
                    ParentOrigin = ParentOrigin.TopCenter,
                    PivotPoint = PivotPoint.TopCenter,
                    MultiLine = true,
                    HorizontalAlignment = HorizontalAlignment.Center,
                    MatchSystemLanguageDirection = true
                };
                this.containerView.Add(this.pin2LineLabel);

                this.pin2LineView = new View
                {
                    PositionUsesPivotPoint = true,
                    Size2D = new Size2D(842, 120),
                    ParentOrigin = ParentOrigin.TopCenter,
                    PivotPoint = PivotPoint.TopCenter,
                };
                this.containerView.Add(this.pin2LineView);
                this.pin2LineView.RaiseToTop();
            }

            //Initialize pins and corresponding animation.
            int pinCount = numberOfRow * numberOfPinsPerRow;
            // pinCount is 4 or 8 here, since the constructor passes 4 pins per row with 1 or 2
            // rows; all seven per-pin arrays share that length and are indexed by pin.
            this.inputtedPins = new int[pinCount];
            this.pinBgImageArray = new ImageView[pinCount];
            this.pinAsteriskImageArray = new ImageView[pinCount];
            this.normalAniArray = new AnimationPlayer[pinCount];
            this.focusedAniArray = new AnimationPlayer[pinCount];
            this.selectedAniArray = new AnimationPlayer[pinCount];
            this.asteriskShowAniArray = new AnimationPlayer[pinCount];
            this.asteriskHideAniArray = new AnimationPlayer[pinCount];
            for (int i = 0; i < pinCount; i++)
            {
                this.inputtedPins[i] = -1; //-1 means not input yet.
                //Bg image
                this.pinBgImageArray[i] = new ImageView
                {
                    PositionUsesPivotPoint = true,
                    ParentOrigin = ParentOrigin.Center,
                    PivotPoint = PivotPoint.Center
                };
                // The first four boxes go into the first row and the rest into the second, which
                // exists only when pinCount is 8.
                if (i < 4)
                {
                    this.pin1LineView.Add(this.pinBgImageArray[i]);
                }
                else
                {
                    this.pin2LineView.Add(this.pinBgImageArray[i]);
                }
                this.pinBgImageArray[i].RaiseToTop();
                //Asterisk image
                this.pinAsteriskImageArray[i] = new ImageView
                {
                    PositionUsesPivotPoint = true,
                    ParentOrigin = ParentOrigin.Center,
                    PivotPoint = PivotPoint.Center
                };
                // The asterisk is centered inside its box; its own Scale, set to 0 or 1, decides
                // whether it is visible.
                this.pinBgImageArray[i].Add(this.pinAsteriskImageArray[i]);
                this.pinAsteriskImageArray[i].RaiseToTop();

                //animation
                this.normalAniArray[i] = new AnimationPlayer(AnimatorType.NUIAnimator);
                this.focusedAniArray[i] = new AnimationPlayer(AnimatorType.NUIAnimator);
                this.selectedAniArray[i] = new AnimationPlayer(AnimatorType.NUIAnimator);
                this.asteriskShowAniArray[i] = new AnimationPlayer(AnimatorType.NUIAnimator);
                this.asteriskHideAniArray[i] = new AnimationPlayer(AnimatorType.NUIAnimator);
            }
            // The first label text attributes follow the system enlarge and high-contrast settings
            // read at construction. ApplyPin1TextAttrs and ApplyPin2TextAttrs later replace them
            // using values from Attributes.
            bool enlargeState = SystemProperty.Instance.Enlarge;
            bool highContrastState = SystemProperty.Instance.HighContrast;
            this.pin1LineProperty = FontStyle.GetAttribute("R_BLACKTEXT_BODY1", "Normal", enlargeState, EnlargeType.TextOnly, highContrastState);
            this.pin2LineProperty = FontStyle.GetAttribute("R_BLACKTEXT_BODY1", "Normal", enlargeState, EnlargeType.TextOnly, highContrastState);
            // A window receives a key event
            Tizen.NUI.Window.Instance.KeyEvent += OnKeyEventFromWindow;
            //PinField receive a key event
            this.KeyEvent += OnKeyEvent;
            // Registers NumberPadStateVConfCB for changes of the number-pad key, so the focused
            // box can switch between the Selected and Focused looks while input is in progress;
            // Dispose removes the registration.
            Vconf.NotifyKeyChanged(numberPadKeyValue, NumberPadStateVConfCB, IntPtr.Zero);
        }

        /// <summary>
        /// Copy the attributes into pinAttrs
        /// </summary>
        /// <since_tizen> 9 </since_tizen>
        private void UpdateAttributes(Attributes attrs)
        {
            // Each field is copied only when set in the incoming object, so fields left null or
            // without a value keep their earlier values. Arrays are copied with Array.Clone, which
            // makes a new array but shares the ImageAttributes and Position element objects.
            TNLog.D("update Attributes");
            if(attrs == null)
            {
                return;
            }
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
            if (attrs.Pin1LineTextAttrs != null)
            {
                attributes.Pin1LineTextAttrs = attrs.Pin1LineTextAttrs.Clone() as TextAttributes;
            }
            if (attrs.Pin2LineTextAttrs != null)
            {
                attributes.Pin2LineTextAttrs = attrs.Pin2LineTextAttrs.Clone() as TextAttributes;
            }
            if (attrs.containViewAttrs != null)
            {
                attributes.containViewAttrs = attrs.containViewAttrs.Clone();
            }
            if (attrs.pinHeight.HasValue)
            {
                attributes.pinHeight = attrs.pinHeight;
            }
            if (attrs.pinAreaHeight.HasValue)
            {
                attributes.pinAreaHeight = attrs.pinAreaHeight;
            }
            if (attrs.enlargeState.HasValue)
            {
                attributes.enlargeState = attrs.enlargeState;
            }
            if (attrs.highContrastState.HasValue)
            {
                attributes.highContrastState = attrs.highContrastState;
            }
            if (attrs.textStyle != null)
            {
                attributes.textStyle = attrs.textStyle;
            }
            // Animation settings are rebuilt on every update from fixed values and never come from
            // the incoming attributes. Every player gets the same 20-frame duration constant, with
            // box scales 1, 1.15 and 1.1 for Normal, Focused and Selected, and asterisk scales 1
            // and 0 for show and hide.
            this.attributes.AnimationAttrs = new AnimationAttributes
            {
                NormalAniDuration = (uint)Constants.DURATION_20FRAME,
                NormalAniScaleRatio = 1f,

                FocusedAniDuration = (uint)Constants.DURATION_20FRAME,
                FocusedAniScaleRatio = 1.15f,

                SelectedAniDuration = (uint)Constants.DURATION_20FRAME,
                SelectedAniScaleRatio = 1.1f,

                ShowAsteriskAniDuration = (uint)Constants.DURATION_20FRAME,
                ShowAsteriskAniScaleRatio = 1,

                HideAsteriskAniDuration = (uint)Constants.DURATION_20FRAME,
                HideAsteriskAniScaleRatio = 0
            };
        }

        /// <summary>
        /// Set attributes for each component of PinField
        /// </summary>
        /// <since_tizen> 9 </since_tizen>
        private void ApplyComponents()
        {
            // Text attributes are applied before ApplyPinPositionAttrs, whose call to
            // UpdateComponentsPosition measures label heights with GetHeightForWidth, so that
            // layout uses the new text style.
            TNLog.D("apply components");
            //container view
            ApplyContainerViewAttrs();
            //pin1LineText
            ApplyPin1TextAttrs();
            //pin2LineText
            ApplyPin2TextAttrs();
            //pin positions
            ApplyPinPositionAttrs();
            //pin background images
            ApplyPinBgImageAttrs();
            //pin asterisk images
            ApplyPinAsteriskImageAttrs();

            //pin animations
            ApplyAnimationAttrs();
        }

        /// <summary>
        /// Set animation attribute for all pins.
        /// </summary>
        /// <since_tizen> 9 </since_tizen>
        private void ApplyAnimationAttrs()
        {
            // Binds each pin's five players to their targets. A duration or target scale is
            // applied only when it is set, and the Scale target's z is 0.
            if (this.attributes.AnimationAttrs == null)
            {
                return;
            }
            TNLog.D("apply animation");
            // The loop length comes from the box array, so every per-pin animation array must be
            // at least as long, which Initialize ensures by sizing them all to pinCount.
            int size = this.pinBgImageArray.Length;
            for (int i = 0; i < size; i++)
            {
                //Normal animation
                if (this.attributes.AnimationAttrs.NormalAniDuration.HasValue)
                {
                    int duration = (int)this.attributes.AnimationAttrs.NormalAniDuration;
                    this.normalAniArray[i].Duration = duration;
                }
                if (this.attributes.AnimationAttrs.NormalAniScaleRatio.HasValue)
                {
                    float scaleRatio = (float)this.attributes.AnimationAttrs.NormalAniScaleRatio;
                    // Normal uses an Out curve, Focused an Elastic curve and Selected a Basic
                    // curve; all three animate the same box's Scale and differ only by end ratio
                    // and curve.
                    this.normalAniArray[i].AnimateTo(this.pinBgImageArray[i], "Scale", new Vector3(scaleRatio, scaleRatio, 0f), AnimationCurve.Out);
                }
                //Focused animation
                if (this.attributes.AnimationAttrs.FocusedAniDuration.HasValue)
                {
                    int duration = (int)this.attributes.AnimationAttrs.FocusedAniDuration;
                    this.focusedAniArray[i].Duration = duration;
                }
                if (this.attributes.AnimationAttrs.FocusedAniScaleRatio.HasValue)
                {
                    float scaleRatio = (float)this.attributes.AnimationAttrs.FocusedAniScaleRatio;
                    this.focusedAniArray[i].AnimateTo(this.pinBgImageArray[i], "Scale", new Vector3(scaleRatio, scaleRatio, 0f), AnimationCurve.Elastic);
                }
                //Selected animation
                if (this.attributes.AnimationAttrs.SelectedAniDuration.HasValue)
                {
                    int duration = (int)this.attributes.AnimationAttrs.SelectedAniDuration;
                    this.selectedAniArray[i].Duration = duration;
                }
                if (this.attributes.AnimationAttrs.SelectedAniScaleRatio.HasValue)
                {
                    float scaleRatio = (float)this.attributes.AnimationAttrs.SelectedAniScaleRatio;
                    this.selectedAniArray[i].AnimateTo(this.pinBgImageArray[i], "Scale", new Vector3(scaleRatio, scaleRatio, 0f), AnimationCurve.Basic);
                }
                //AsteriskShow animation
                if (this.attributes.AnimationAttrs.ShowAsteriskAniDuration.HasValue)
                {
                    int duration = (int)this.attributes.AnimationAttrs.ShowAsteriskAniDuration;
                    this.asteriskShowAniArray[i].Duration = duration;
                }
                if (this.attributes.AnimationAttrs.ShowAsteriskAniScaleRatio.HasValue)
                {
                    float scaleRatio = (float)this.attributes.AnimationAttrs.ShowAsteriskAniScaleRatio;
                    // Asterisk players target the asterisk image, not the box. They scale it to 1
                    // to reveal it or to 0 to hide it, the same values
                    // UpdatePinAsteriskImageBetweenNormalAndFocused sets without animation.
                    this.asteriskShowAniArray[i].AnimateTo(this.pinAsteriskImageArray[i], "Scale", new Vector3(scaleRatio, scaleRatio, 0f), AnimationCurve.Basic);
                }
                //AsteriskHide animation
                if (this.attributes.AnimationAttrs.HideAsteriskAniDuration.HasValue)
                {
                    int duration = (int)this.attributes.AnimationAttrs.HideAsteriskAniDuration;
                    this.asteriskHideAniArray[i].Duration = duration;
                }
                if (this.attributes.AnimationAttrs.HideAsteriskAniScaleRatio.HasValue)
                {
                    float scaleRatio = (float)this.attributes.AnimationAttrs.HideAsteriskAniScaleRatio;
                    this.asteriskHideAniArray[i].AnimateTo(this.pinAsteriskImageArray[i], "Scale", new Vector3(scaleRatio, scaleRatio, 0f), AnimationCurve.Basic);
                }
            }
        }

        /// <summary>
        /// Set container view attribute.
        /// </summary>
        /// <since_tizen> 9 </since_tizen>
        private void ApplyContainerViewAttrs()
        {
            // Container size and vertical position come from containViewAttrs when set; width and
            // height are truncated to int for Size2D.
            if (this.attributes.containViewAttrs == null)
            {
                return;
            }
            TNLog.D("apply containerView");
            if (this.attributes.containViewAttrs.Size != null)
            {
                float width = this.attributes.containViewAttrs.Size.Width;
                float height = this.attributes.containViewAttrs.Size.Height;
                this.containerView.Size2D = new Size2D((int)width, (int)height);
            }
            if (this.attributes.containViewAttrs.Position != null)
            {
                float x = this.attributes.containViewAttrs.Position.X;
                float y = this.attributes.containViewAttrs.Position.Y;
                // Only Y is applied, so the container stays horizontally centered by its center
                // parent origin and pivot.
                this.containerView.PositionY = y;
            }
        }

        /// <summary>
        /// Set pin background image attribute on all pins.
        /// </summary>
        /// <since_tizen> 9 </since_tizen>
        private void ApplyPinBgImageAttrs()
        {
            // Restyles every box from the current focusedPinIndex: the focused box gets Selected
            // while the number pad is shown and Focused otherwise, and all others get Normal. It
            // changes images only and leaves scale animations to the callers.
            if (attributes.PinBgImageAttrs == null || this.pinBgImageArray == null)
            {
                return;
            }
            bool state = CheckNumberPadState();
            int pinBgImageCount = this.pinBgImageArray.Length;
            TNLog.D("apply pinBgImage, count = " + pinBgImageCount);
            for (int i = 0; i < pinBgImageCount; i++)
            {
                if (i == this.focusedPinIndex)
                {
                    if (state == true)
                    {
                        //set selected state
                        UpdatePinBgImageBetweenStates(i, StateType.Selected);
                    }
                    else
                    {
                        //set focused state
                        UpdatePinBgImageBetweenStates(i, StateType.Focused);
                    }
                }
                else
                {
                    //set normal state
                    UpdatePinBgImageBetweenStates(i, StateType.Normal);
                }
            }
        }

        /// <summary>
        /// Set pin asteriskImage attribute on all pins.
        /// </summary>
        /// <since_tizen> 9 </since_tizen>
        private void ApplyPinAsteriskImageAttrs()
        {
            // Resets asterisk visibility from focusedPinIndex without animation; with 4 pins and
            // focusedPinIndex 2, pins 0 and 1 show and pins 2 and 3 hide.
            if (attributes.PinAsteriskImageAttrs == null)
            {
                return;
            }
            int pinAsteriskImageCount = this.pinAsteriskImageArray.Length;
            TNLog.D("apply pinAsterishImage, count = " + pinAsteriskImageCount);
            for (int i = 0; i < pinAsteriskImageCount; i++)
            {
                // With focus on the last pin every asterisk is shown, including the last one,
                // because focus cannot move past that pin and it may already hold the final digit.
                if(this.focusedPinIndex == pinAsteriskImageCount - 1) //focused pin is the last pin.
                {
                    //if focused pin index is the last pin index, show the asterisk on all pins
                    UpdatePinAsteriskImageBetweenNormalAndFocused(i, false, true);
                }
                else
                {
                    //show the asterisk on pins before the focused pin; otherwise hide it.
                    if(i < this.focusedPinIndex)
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

        /// <summary>
        /// Set pin position attribute on all pins.
        /// </summary>
        /// <since_tizen> 9 </since_tizen>
        private void ApplyPinPositionAttrs()
        {
            // Applies X and Y from PinPosition to each box when an entry is present. PinPosition
            // is indexed up to the pin count minus 1, so it needs at least that many entries.
            if (attributes.PinPosition == null)
            {
                return;
            }
            int count = this.pinBgImageArray.Length;
            TNLog.D("count = " + count);
            for (int i = 0; i < count; i++)
            {
                if (attributes.PinPosition[i] != null)
                {
                    float x = attributes.PinPosition[i].X;
                    float y = attributes.PinPosition[i].Y;
                    this.pinBgImageArray[i].Position = new Position(x, y, 0);
                }
            }
            // UpdateComponentsPosition then sets every box's PositionY to 0, so only the X from
            // PinPosition remains and each box stays vertically centered in its row view.
            UpdateComponentsPosition();
        }

        /// <summary>
        /// Set pin1LineLabel text attribute.
        /// </summary>
        /// <since_tizen> 9 </since_tizen>
        private void ApplyPin1TextAttrs()
        {
            // Uses the label position from Pin1LineTextAttrs together with the shared textStyle,
            // enlargeState and highContrastState fields. The width in Pin1LineTextAttrs.Size is
            // left to UpdateComponentsPosition, which sizes the label from it.
            if (attributes.Pin1LineTextAttrs == null || this.pin1LineLabel == null)
            {
                return;
            }
            if (attributes.Pin1LineTextAttrs.Size != null)
            {
                float width = attributes.Pin1LineTextAttrs.Size.Width;
                //text labels position and size are related, so do not set the size
            }
            if (attributes.Pin1LineTextAttrs.Position != null)
            {
                float x = attributes.Pin1LineTextAttrs.Position.X;
                float y = attributes.Pin1LineTextAttrs.Position.Y;
                this.pin1LineLabel.Position = new Position(x, y, 0);
            }
            bool enlargeState = false;
            if (attributes.enlargeState.HasValue)
            {
                enlargeState = attributes.enlargeState.Value;
            }
            bool highContrastState = false;
            if (attributes.highContrastState.HasValue)
            {
                highContrastState = attributes.highContrastState.Value;
            }
            // Unset flags default to false and an unset style to an empty string before FontStyle
            // is asked for the Normal-state text attributes.
            string textStyle = string.Empty;
            if (attributes.textStyle != null)
            {
                textStyle = attributes.textStyle;
            }
            TNLog.I("style = " + textStyle + ", enlargeState = " + enlargeState + ", highContrastState = " + highContrastState);
            // The computed attributes replace pin1LineProperty, so Pin1LineTextProperty returns
            // them from then on.
            this.pin1LineProperty = FontStyle.GetAttribute(textStyle, "Normal", enlargeState, EnlargeType.TextOnly, highContrastState);
            ApplyAttributes(this.pin1LineLabel, pin1LineProperty);
        }

        /// <summary>
        /// Set pin2LineLabel text attribute.
        /// </summary>
        /// <since_tizen> 9 </since_tizen>
        private void ApplyPin2TextAttrs()
        {
            // Same steps as ApplyPin1TextAttrs, except that no label position is taken from
            // Pin2LineTextAttrs; UpdateComponentsPositionFor2Line places this label below the
            // first row instead.
            if (attributes.Pin2LineTextAttrs == null || this.pin2LineLabel == null)
            {
                return;
            }
            //text labels position and size are related, so do not set the size
            bool enlargeState = false;
            if (attributes.enlargeState.HasValue)
            {
                enlargeState = attributes.enlargeState.Value;
            }
            bool highContrastState = false;
            if (attributes.highContrastState.HasValue)
            {
                highContrastState = attributes.highContrastState.Value;
            }
            string textStyle = string.Empty;
            if (attributes.textStyle != null)
            {
                textStyle = attributes.textStyle;
            }
            TNLog.I("style = " + textStyle + ", enlargeState = " + enlargeState + ", highContrastState = " + highContrastState);
            this.pin2LineProperty = FontStyle.GetAttribute(textStyle, "Normal", enlargeState, EnlargeType.TextOnly, highContrastState);
            ApplyAttributes(this.pin2LineLabel, pin2LineProperty);
        }

        /// <summary>
        /// Update components by back space key press.
        /// </summary>
        /// <since_tizen> 9 </since_tizen>
        private void UpdatePinByBackSpaceKeyInput()
        {
            // OnKeyEvent has already cleared the slot at the focused index. Here focus moves one
            // pin back, stopping at 0, and then the views and focus-changed listeners are updated.
            TNLog.D("update pins, focusedPinIndex = " + focusedPinIndex);
            this.previousFocusedIndex = this.focusedPinIndex;
            // At index 0 nothing moves, so both indexes are equal. For example, from index 2 focus
            // goes to 1, the asterisks of pins 2 and 3 are set hidden, and pin 1's asterisk is
            // animated away.
            if (this.focusedPinIndex > 0)
            {
                this.focusedPinIndex -= 1;
            }
            UpdatePinComponentStateByKeyInput();
            SendFocusChangeEvent();
        }

        /// <summary>
        /// Update components by number key press.
        /// </summary>
        /// <since_tizen> 9 </since_tizen>
        private void UpdatePinByNumberKeyInput()
        {
            if (this.attributes == null)
            {
                return;
            }
            TNLog.I("update pins, focusedPinIndex = " + focusedPinIndex);
            this.previousFocusedIndex = this.focusedPinIndex;
            // The event data is captured before the index advances, so PinIndex is the slot that
            // just received the digit and PinNumber is that digit.
            PinInputEventArgs pinInputEventArgs = new PinInputEventArgs
            {
                NumberOfPins = this.pinBgImageArray.Length,
                NumberOfPinsPerRow = this.numberOfPinsPerRow,
                PinIndex = this.focusedPinIndex,
                PinNumber = this.inputtedPins[this.focusedPinIndex]
            };
            PinInputCompletedEventArgs pinInputCompletedEventArgs = null;
            int count = this.pinBgImageArray.Length;
            // Before the last pin the focus simply advances. On the last pin it stays put, input
            // is blocked, and completion data is built. With 4 pins, digits at 0, 1 and 2 move
            // focus to 3, and the digit at 3 completes the entry.
            if (this.focusedPinIndex < count - 1)
            {
                this.focusedPinIndex++;

            }
            else if(this.focusedPinIndex == count - 1)
            {
                //reset current pin fields
                isEventBlock = true;

                pinInputCompletedEventArgs = new PinInputCompletedEventArgs();
                // A one-row field has nothing to compare against, so AreInputtedPinsCorrect stays
                // null. A two-row field reports true only when the four digits of the second row
                // repeat those of the first.
                if (count == 4)
                {
                    pinInputCompletedEventArgs.numberOfRows = 1;
                    pinInputCompletedEventArgs.numberOftotalPins = count;
                    pinInputCompletedEventArgs.inputtedPins = GetInputtedPins();
                    pinInputCompletedEventArgs.AreInputtedPinsCorrect = null; //this means that PinField has no correct value.
                }
                else if (count == 8)
                {
                    // Splits the eight digits into the two rows, indexes 0 to 3 and 4 to 7. For
                    // input 1 2 3 4 1 2 3 4 the rows match and the result is true; for 1 2 3 4 1 2
                    // 3 5 it is false.
                    int[] firstPins = new int[4];
                    for (int i = 0; i < 4; i++)
                    {
                        firstPins[i] = this.inputtedPins[i];
                    }
                    int[] secondPins = new int[4];
                    for (int i = 0; i < 4; i++)
                    {
                        secondPins[i] = this.inputtedPins[4 + i];
                    }
                    pinInputCompletedEventArgs.numberOfRows = 2;
                    pinInputCompletedEventArgs.numberOftotalPins = count;
                    pinInputCompletedEventArgs.inputtedPins = GetInputtedPins();
                    if(IsSequenceEqual(firstPins, secondPins) == true)
                    {
                        pinInputCompletedEventArgs.AreInputtedPinsCorrect = true;
                    }
                    else
                    {
                        pinInputCompletedEventArgs.AreInputtedPinsCorrect = false;
                    }
                }
            }
            // The views are updated and the focus-changed event is sent before the input events,
            // so PinInputEvent and PinInputCompletedEvent handlers see the boxes already in their
            // new state.
            UpdatePinComponentStateByKeyInput();
            SendFocusChangeEvent();
            OnPinInputEvent(this, pinInputEventArgs);
            if (pinInputCompletedEventArgs != null)
            {
                OnPinInputCompletedEvent(this, pinInputCompletedEventArgs);
            }

        }

        /// <summary>
        /// Update pin component state by key input.
        /// </summary>
        /// <since_tizen> 9 </since_tizen>
        private void UpdatePinComponentStateByKeyInput()
        {
            // Restyles all boxes for a move from previousFocusedIndex to focusedPinIndex and plays
            // the matching transitions. The number-pad state decides whether the new focused box
            // uses the Selected or the Focused look and animation.
            bool state = CheckNumberPadState();
            int pinCount = this.pinBgImageArray.Length;
            // With no pins there is nothing to restyle, and the later animation calls would index
            // empty arrays.
            if (pinCount <= 0)
            {
                return ;
            }
            // avoid update pin animation repeatedly
            else if (this.previousFocusedIndex == pinCount - 1 && this.focusedPinIndex == pinCount - 1)
            {
                // When the final digit is entered both indexes sit on the last pin, and only that
                // pin's asterisk is animated in while the box looks are left as they are.
                PlayShowAnimationOnAsteriskImage(this.focusedPinIndex);
            }
            else
            {
                // For each pin, the box look is chosen first from the focused index, and then the
                // asterisk visibility from the direction of the move.
                for (int i = 0; i < pinCount; i++)
                {
                    //normal/focused/selected state
                    if (i == focusedPinIndex)
                    {
                        if (state == true)
                        {
                            //selected state
                            UpdatePinBgImageBetweenStates(i, StateType.Selected);

                        }
                        else
                        {
                            //focused state
                            UpdatePinBgImageBetweenStates(i, StateType.Focused);
                        }
                    }
                    else
                    {
                        //normal state
                        UpdatePinBgImageBetweenStates(i, StateType.Normal);
                    }

                    //asterisk
                    if (this.previousFocusedIndex < this.focusedPinIndex)
                    {
                        // Moving forward, pins before the previous index are shown at once and the
                        // rest are set hidden; the previous pin, which just got its digit, is
                        // animated in further below. From 1 to 2, pin 0 shows, pins 1 to 3 hide,
                        // and then pin 1 animates to scale 1.
                        if (i < previousFocusedIndex)
                        {
                            //show
                            UpdatePinAsteriskImageBetweenNormalAndFocused(i, false, true);
                        }
                        else
                        {
                            //hide
                            UpdatePinAsteriskImageBetweenNormalAndFocused(i, false, false);
                        }
                    }
                    else if (this.previousFocusedIndex > this.focusedPinIndex)
                    {
                        // Moving back, pins after the new index are hidden and pins up to it are
                        // shown; the asterisk at the new index is then animated from scale 1 to 0.
                        if (i > this.focusedPinIndex)
                        {
                            //hide
                            UpdatePinAsteriskImageBetweenNormalAndFocused(i, false, false);
                        }
                        else
                        {
                            //show
                            UpdatePinAsteriskImageBetweenNormalAndFocused(i, false, true);
                        }

                    }
                }
                // The new focused box plays the selected animation while the number pad is shown
                // and the focused animation otherwise. When both indexes are equal, as with
                // BackSpace at index 0, the asterisk steps above and below do nothing.
                if (state == true)
                {
                    PlaySelectedAnimation();
                }
                else
                {
                    PlayFocusedAnimation();
                }
                if (this.previousFocusedIndex < this.focusedPinIndex)
                {
                    PlayShowAnimationOnAsteriskImage(this.previousFocusedIndex);
                }
                else if(this.previousFocusedIndex > this.focusedPinIndex)
                {
                    PlayHideAnimationOnAsteriskImage(this.focusedPinIndex);
                }
            }
        }

        /// <summary>
        /// Play selected animation when pin gain focus and numberpad is shown.
        /// </summary>
        /// <since_tizen> 6 </since_tizen>
        private void PlaySelectedAnimation()
        {
            TNLog.D("previousFocusedPinIndex = " + previousFocusedIndex + ", focusedPinIndex = " + focusedPinIndex);
            // Scales the focused box to the Selected ratio and, when focus moved, returns the
            // previous box to the Normal ratio.
            selectedAniArray[this.focusedPinIndex].Play();
            if (this.focusedPinIndex != this.previousFocusedIndex)
            {
                normalAniArray[this.previousFocusedIndex].Play();
            }
        }

        /// <summary>
        /// Play focused animation when pin gain focus and numberpad is not shown.
        /// </summary>
        /// <since_tizen> 6 </since_tizen>
        private void PlayFocusedAnimation()
        {
            // Same as PlaySelectedAnimation, but the focused box goes to the Focused ratio instead
            // of the Selected one.
            TNLog.D("previousFocusedPinIndex = " + previousFocusedIndex + ", focusedPinIndex = " + focusedPinIndex);
            focusedAniArray[this.focusedPinIndex].Play();
            if (this.focusedPinIndex != this.previousFocusedIndex)
            {
                normalAniArray[this.previousFocusedIndex].Play();
            }
        }

        /// <summary>
        /// Play show animation on component of AsteriskImage.
        /// </summary>
        /// <since_tizen> 9 </since_tizen>
        private void PlayShowAnimationOnAsteriskImage(int index)
        {
            TNLog.D("previousFocusedPinIndex = " + previousFocusedIndex + ", focusedPinIndex = " + focusedPinIndex + ", index = " + index);
            // Callers pass focusedPinIndex or previousFocusedIndex, which the key handlers keep
            // within the pin count, so no range check is made here.
            this.asteriskShowAniArray[index].Play();
        }

        /// <summary>
        /// Play hide animation on component of AsteriskImage.
        /// </summary>
        /// <since_tizen> 9 </since_tizen>
        private void PlayHideAnimationOnAsteriskImage(int index)
        {
            TNLog.D("previousFocusedPinIndex = " + previousFocusedIndex + ", focusedPinIndex = " + focusedPinIndex + ", index = " + index);
            this.asteriskHideAniArray[index].Play();
        }

        /// <summary>
        /// Update the background image state of pin.
        /// </summary>
        /// <param name="index">Index of pin</param>
        /// <param name="targetState">Target state</param>
        /// <since_tizen> 9 </since_tizen>
        internal void UpdatePinBgImageBetweenStates(int index, StateType targetState)
        {
            // Copies the size, border and image URL of the chosen state onto one box and skips any
            // of the three that is not set. Out-of-range indexes and missing arrays are ignored,
            // but the state's numeric value indexes PinBgImageAttrs directly, so Selected needs at
            // least three entries.
            if (attributes.PinBgImageAttrs == null || this.pinBgImageArray == null)
            {
                return;
            }
            int size = this.pinBgImageArray.Length;
            if (index < 0 || index > size - 1)
            {
                return;
            }
            if (this.pinBgImageArray[index] == null)
            {
                return;
            }
            if (attributes.PinBgImageAttrs[(int)targetState] != null)
            {
                if (attributes.PinBgImageAttrs[(int)targetState].Size != null)
                {
                    float width = attributes.PinBgImageAttrs[(int)targetState].Size.Width;
                    float height = attributes.PinBgImageAttrs[(int)targetState].Size.Height;
                    // Size values are truncated to int, so a width of 120.7 becomes 120.
                    this.pinBgImageArray[index].Size2D = new Size2D((int)width, (int)height);
                }
                if (attributes.PinBgImageAttrs[(int)targetState].Border != null)
                {
                    var rect = attributes.PinBgImageAttrs[(int)targetState].Border;
                    int x = rect.X;
                    int y = rect.Y;
                    int width = rect.Width;
                    int height = rect.Height;
                    this.pinBgImageArray[index].Border = new Rectangle(x, y, width, height);
                }
                if (attributes.PinBgImageAttrs[(int)targetState].ResourceURL != null)
                {
                    string filePath = attributes.PinBgImageAttrs[(int)targetState].ResourceURL;
                    this.pinBgImageArray[index].ResourceUrl = filePath;
                }
            }
        }

        /// <summary>
        /// Update the asatericsImage state of normal and focused.
        /// </summary>
        /// <param name="index">Index of pin</param>
        /// <param name="isFromNormalToFocused">Target state is focused or normal</param>
        /// <param name="isShow">Show state</param>
        /// <since_tizen> 6 </since_tizen>
        private void UpdatePinAsteriskImageBetweenNormalAndFocused(int index, bool isFromNormalToFocused, bool isShow)
        {
            // Every caller in this class passes false for isFromNormalToFocused, so the Normal
            // asterisk attributes are used. A missing entry or size leaves a 0 by 0 image.
            if (attributes.PinAsteriskImageAttrs == null || pinAsteriskImageArray == null)
            {
                return;
            }
            int size = this.pinAsteriskImageArray.Length;
            if (index < 0 || index > size - 1)
            {
                return;
            }
            if (this.pinAsteriskImageArray[index] == null)
            {
                return;
            }
            float width = 0;
            float height = 0;
            string filepath = string.Empty;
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
                        filepath = attributes.PinAsteriskImageAttrs[(int)StateType.Focused].ResourceURL;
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
                        filepath = attributes.PinAsteriskImageAttrs[(int)StateType.Normal].ResourceURL;
                    }
                }
            }
            this.pinAsteriskImageArray[index].Size2D = new Size2D((int)width, (int)height);
            this.pinAsteriskImageArray[index].ResourceUrl = filepath;
            // Visibility is expressed as scale, 1 to show and 0 to hide. These are the end values
            // of the show and hide asterisk animations, so later animations start from a matching
            // scale.
            if (isShow)
            {
                this.pinAsteriskImageArray[index].ScaleX = 1f;
                this.pinAsteriskImageArray[index].ScaleY = 1f;
            }
            else
            {
                this.pinAsteriskImageArray[index].ScaleX = 0f;
                this.pinAsteriskImageArray[index].ScaleY = 0f;
            }
       }

        /// <summary>
        /// Invoke OnPinInputEvent method.
        /// </summary>
        /// <param name="sender">Sender object</param>
        /// <param name="e">Event args</param>
        /// <since_tizen> 9 </since_tizen>
        private void OnPinInputEvent(object sender, PinInputEventArgs e)
        {
            TNLog.D("on pin input event");
            // Null-conditional invoke, so nothing happens when no listener is subscribed.
            pinInputHandler?.Invoke(sender, e);
        }

        /// <summary>
        /// Invoke OnPinInputCompleteEvent method.
        /// </summary>
        /// <param name="sender">Sender object</param>
        /// <param name="e">Event args</param>
        /// <since_tizen> 9 </since_tizen>
        private void OnPinInputCompletedEvent(object sender, PinInputCompletedEventArgs e)
        {
            TNLog.D("on pin input complete event");
            pinInputCompletedHandler?.Invoke(sender, e);
        }

        /// <summary>
        /// Determine whether the two array are equal.
        /// </summary>
        /// <param name="array1">First array</param>
        /// <param name="array2">Second array</param>
        /// <since_tizen> 9 </since_tizen>
        private bool IsSequenceEqual(int[] array1, int[] array2)
        {
            // Compares element by element over array1's length and stops at the first difference.
            // array2 must be at least as long, which holds for the two four-element rows the
            // caller builds.
            for (int i = 0; i < array1.Length; i++)
            {
                if (array1[i] != array2[i])
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Check the status if numberpad is shown.
        /// Numberpad show status means that focused pin icon is bigger.
        /// </summary>
        /// <param>None</param>
        /// <since_tizen> 9 </since_tizen>
        private bool CheckNumberPadState()
        {
            // Reads the number-pad vconf integer on every call; only the value 1 counts as shown,
            // and any other value as hidden.
            bool state = false;
            int value;
            Vconf.GetInt(numberPadKeyValue, out value);
            TNLog.D("NumberPad show/hide state. 1 indicate show; !1 indicate hide. value = " + value);
            if (value == 1)
            {
                state = true;
            }
            return state;
        }

        /// <summary>
        /// The callback can be called when number_pad_show state is changed.
        /// If numpad is shown, the focused pin icon becomes bigger.
        /// </summary>
        /// <since_tizen> 9 </since_tizen>
        private void NumberPadStateVConfCB(IntPtr nodePtr, IntPtr userData)
        {
            // Runs on vconf change notifications and restyles the boxes like ApplyPinBgImageAttrs.
            // It then plays only the focused box's selected or focused animation; the other boxes
            // get the Normal image without animation.
            int value;
            Vconf.GetInt(numberPadKeyValue, out value);
            TNLog.D("NumberPad show/hide state. 1 indicate show; !1 indicate hide. value = " + value);
            if (this.pinBgImageArray == null)
            {
                return;
            }
            int pinCount = this.pinBgImageArray.Length;
            // Returns early when the focused index is out of range, which guards the direct array
            // access in the animation calls below.
            if (this.focusedPinIndex < 0 || this.focusedPinIndex > pinCount - 1)
            {
                return;
            }
            for (int i = 0; i < pinCount; i++)
            {
                if (i == this.focusedPinIndex)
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
                    //set normal state
                    UpdatePinBgImageBetweenStates(i, StateType.Normal);
                }
            }
            if (value == 1)
            {
                this.selectedAniArray[this.focusedPinIndex].Play();
            }
            else
            {
                focusedAniArray[this.focusedPinIndex].Play();
            }
        }

        /// <summary>
        /// Handle push key.
        /// </summary>
        /// <since_tizen> 9 </since_tizen>
        private bool OnKeyEvent(object source, View.KeyEventArgs e)
        {
            // Handles key-down events sent to this control and returns true only for Left, Right
            // and BackSpace; key-up events and every other key return false.
            TNLog.I("---, on key event, e.Key.State = " + e.Key.State);
            if (e.Key.State != Key.StateType.Down)
            {
                return false;
            }
            //Handle the pin input result of PinField
            //the timing when resetting PIN entry and Disable button: when PinInputCompleteEvent is sent, complete update pin area UI.
            if (isEventBlock)
            {
                // ignore the key event until the pins are reset
                return false;
            }
            // Return opens the number pad immediately, independent of the timer started in
            // OnFocusGained.
            if (e.Key.KeyPressedName == "Return")
            {
                // To avoid receiving KeyBoard Enter key input, Additionally check IsFocused property here.
                if (IsFocused)
                {
                    TNLog.D("---, this is focused, when receive return key, should show numberpad");
                    ShowNumberPad();
                }
            }
            else if (e.Key.KeyPressedName == "Up")
            {
                //if pinField is focused by user key "Up", request focused to previous view which focused by user key "Down" last time.
                //it is used to satisfy focus moving flow to parent or sibling view.
                //for example, pinField could be added in the container view, and the Up/Down direction of container view is related to pinField.
                this.isPinGainedFocusFromUpPress = true;
                // The Up flag is set before focus is requested on this control, so if
                // OnFocusGained runs as a result it skips starting the number-pad timer and clears
                // the flag.
                FocusManager.Instance.SetCurrentFocusView(this);
            }
            else if (e.Key.KeyPressedName == "Down")
            {
                return false;
            }
            else if (e.Key.KeyPressedName == "Left")
            {
                // Left and Right are reported as handled; the focused pin only changes through
                // digits and BackSpace.
                return true;
            }
            else if (e.Key.KeyPressedName == "Right")
            {
                return true;
            }
            else if (e.Key.KeyPressedName == "BackSpace")
            {
                TNLog.D("---, receive BackSpace, focusedPinIndex = " + this.focusedPinIndex);
                // BackSpace clears the digit in the focused slot, and then
                // UpdatePinByBackSpaceKeyInput moves focus one pin back; this branch has no
                // IsFocused check.
                this.inputtedPins[this.focusedPinIndex] = -1;
                UpdatePinByBackSpaceKeyInput();
                return true; //consume event
            }
            else if (e.Key.KeyPressedName == "0" || e.Key.KeyPressedName == "1" ||
                     e.Key.KeyPressedName == "2" || e.Key.KeyPressedName == "3" ||
                     e.Key.KeyPressedName == "4" || e.Key.KeyPressedName == "5" ||
                     e.Key.KeyPressedName == "6" || e.Key.KeyPressedName == "7" ||
                     e.Key.KeyPressedName == "8" || e.Key.KeyPressedName == "9" ||
                     e.Key.KeyPressedName == "KP_0" || e.Key.KeyPressedName == "KP_1" ||
                     e.Key.KeyPressedName == "KP_2" || e.Key.KeyPressedName == "KP_3" ||
                     e.Key.KeyPressedName == "KP_4" || e.Key.KeyPressedName == "KP_5" ||
                     e.Key.KeyPressedName == "KP_6" || e.Key.KeyPressedName == "KP_7" ||
                     e.Key.KeyPressedName == "KP_8" || e.Key.KeyPressedName == "KP_9")
            {
                // Both main-row digits and keypad digits are accepted, and only while the control
                // holds focus.
                if (IsFocused)
                {
                    int number = 0;
                    if(e.Key.KeyPressedName == "0" || e.Key.KeyPressedName == "1" || 
                       e.Key.KeyPressedName == "2" || e.Key.KeyPressedName == "3" || 
                       e.Key.KeyPressedName == "4" || e.Key.KeyPressedName == "5" || 
                       e.Key.KeyPressedName == "6" || e.Key.KeyPressedName == "7" || 
                       e.Key.KeyPressedName == "8" || e.Key.KeyPressedName == "9")
                    {
                        // Main-row key names are a single character, so subtracting the char '0'
                        // gives the digit: "7" gives '7' - '0' = 7.
                        number = e.Key.KeyPressedName[0] - '0';
                    }
                    else if (e.Key.KeyPressedName == "KP_0" || e.Key.KeyPressedName == "KP_1" ||
                       e.Key.KeyPressedName == "KP_2" || e.Key.KeyPressedName == "KP_3" ||
                       e.Key.KeyPressedName == "KP_4" || e.Key.KeyPressedName == "KP_5" ||
                       e.Key.KeyPressedName == "KP_6" || e.Key.KeyPressedName == "KP_7" ||
                       e.Key.KeyPressedName == "KP_8" || e.Key.KeyPressedName == "KP_9")
                    {
                        // Keypad names carry the digit at index 3, after the KP_ prefix, so KP_4
                        // gives '4' - '0' = 4.
                        number = e.Key.KeyPressedName[3] - '0';
                    }
                    TNLog.I("---, focusedPinIndex = " + this.focusedPinIndex);
                    // The digit is stored at the current index before UpdatePinByNumberKeyInput
                    // advances focus and raises the events.
                    this.inputtedPins[this.focusedPinIndex] = number;
                    UpdatePinByNumberKeyInput();
                }
            }
            // Digit keys also end here and return false after being processed.
            return false;
        }

        /// <summary>
        /// Update the pin focus state between normal and focused.
        /// </summary>
        /// <param name="isFromNormalToFocused">
        /// isFromNormalToFocused is true: Update Pin State to Focused<br />
        /// isFromNormalToFocused is false: Update Pin State to Normal<br />
        /// </param>
        /// <since_tizen> 9 </since_tizen>
        internal void UpdateFocusedPinBetweenNormalAndFocused(bool isFromNormalToFocused)
        {
            // OnFocusGained calls this with true to give the current pin the Focused image and
            // play its focused animation; with false it applies the Normal image and animation.
            // Missing arrays or an out-of-range index make it do nothing.
            if (this.pinBgImageArray == null || this.focusedPinIndex < 0)
            {
                return;
            }
            int size = this.pinBgImageArray.Length;
            if (this.focusedPinIndex > size - 1)
            {
                return ;
            }
            if (this.pinBgImageArray[this.focusedPinIndex] == null)
            {
                return;
            }
            if (isFromNormalToFocused)
            {
                UpdatePinBgImageBetweenStates(this.focusedPinIndex, StateType.Focused);
                if (this.focusedAniArray[this.focusedPinIndex] != null)
                {
                    TNLog.D("focusedPinIndex = " + focusedPinIndex + ", play normal to focused animation");
                    this.focusedAniArray[this.focusedPinIndex].Play();
                }
            }
            else
            {
                UpdatePinBgImageBetweenStates(this.focusedPinIndex, StateType.Normal);
                if (this.normalAniArray[this.focusedPinIndex] != null)
                {
                    TNLog.D("focusedPinIndex = " + focusedPinIndex + ", play focused to normal animation");
                    this.normalAniArray[this.focusedPinIndex].Play();
                }

            }
        }

        /// <summary>
        /// Send focused changed event.
        /// </summary>
        /// <since_tizen> 9 </since_tizen>
        private void SendFocusChangeEvent()
        {
            // Raises FocusChangedEvent with previousFocusedIndex as FromIndex and focusedPinIndex
            // as ToIndex. On focus gain these are the indexes left by the last key input and can
            // be equal, for example 0 and 0 after ResetPins.
            if (this.focusChangedHandler != null)
            {
                FocusChangedEventArgs focusChangedEventArgs = new FocusChangedEventArgs();
                //avoid sending repetitive events
                if(isFocusChangedEventProcessed)
                {
                    isFocusChangedEventProcessed = false;
                    return;
                }
                focusChangedEventArgs.FromIndex = this.previousFocusedIndex;
                focusChangedEventArgs.ToIndex = this.focusedPinIndex;
                this.focusChangedHandler(this, focusChangedEventArgs);
            }
        }

        /// <summary>
        /// Update components position and Pin component heigh & seperateLine & LabelLine Size.
        /// </summary>
        /// <since_tizen> 9 </since_tizen>
        internal void UpdateComponentsPosition()
        {
            // Chooses the layout by pin count: 4 pins use the one-row layout and 8 pins the
            // two-row layout, and any other count leaves the layout unchanged.
            if (this.pinBgImageArray == null)
            {
                return;
            }
            int count = this.pinBgImageArray.Length;
            if (count == 4)
            {
                UpdateComponentsPositionFor1Line();
            }
            else if (count == 8)
            {
                UpdateComponentsPositionFor2Line();
            }
        }

        /// Layout Structure of PinField 1 Line
        /// PinField
        ///  |---Container
        ///      |---Pin1LineTextLabel
        ///      |---LineView
        ///      |---pinBgImages[0]---asterisk[0]
        ///      |---pinBgImages[1]---asterisk[1]
        ///      |---pinBgImages[2]---asterisk[2]
        ///      |---pinBgImages[3]---asterisk[3]

        /// <summary>
        /// Update pin1LineTextLabel size, position, pinBgImage positionY, lineView positionY, containerView height and PinField height.
        /// </summary>
        /// <since_tizen> 9 </since_tizen>
        private void UpdateComponentsPositionFor1Line()
        {
            // Lays out one row: the label on top, sized to the configured width and its measured
            // height, then the row view 30 below it, and a container tall enough for both plus 30.
            if (this.attributes == null)
            {
                return;
            }
            float pin1LineLabelHeight = 0f;
            if (this.attributes.Pin1LineTextAttrs != null)
            {
                if (this.attributes.Pin1LineTextAttrs.Size != null)
                {
                    float width = this.attributes.Pin1LineTextAttrs.Size.Width;
                    if (this.pin1LineLabel != null)
                    {
                        // GetHeightForWidth measures the wrapped label text for the configured
                        // width. The label is resized only when Pin1LineTextAttrs.Size is set;
                        // otherwise its current height is used below.
                        pin1LineLabelHeight = this.pin1LineLabel.GetHeightForWidth(width);
                        this.pin1LineLabel.Size2D = new Size2D((int)width, (int)pin1LineLabelHeight);
                    }
                }
            }
            // Every box's PositionY is set to 0, which with center parent origin and pivot centers
            // the boxes vertically in the row view.
            float pinBgImageHeight = 0f;
            if (this.pinBgImageArray != null)
            {
                int size = this.pinBgImageArray.Length;
                for (int i = 0; i < size; i++)
                {
                    if (this.pinBgImageArray[i] != null)
                    {
                        this.pinBgImageArray[i].PositionY = pinBgImageHeight;
                    }
                }
            }
            if (this.pin1LineLabel != null)
            {
                // A label 60 high puts the row view at Y 90 and makes the container 60 + 120 + 30
                // = 210 high.
                pin1LineView.PositionY = 30f + pin1LineLabel.SizeHeight;
                this.containerView.SizeHeight = pin1LineLabel.SizeHeight + pin1LineView.SizeHeight + 30f;
            }
            // The control's own height follows the container, and fixed layout specifications are
            // set so that a parent layout uses this height and the 842 width; nothing is reset
            // when the height is unchanged.
            if (this.SizeHeight != this.containerView.SizeHeight)
            {
                this.SizeHeight = this.containerView.SizeHeight;
                LayoutUtil.SetLayoutHeightSpecificationFixed(this, (int)this.SizeHeight);
                LayoutUtil.SetLayoutWidthSpecificationFixed(this, (int)this.SizeWidth);
            }
        }

        /// Layout Structure of PinField 2 Line
        /// PinField
        ///  |---Container
        ///      |---Pin1LineTextLabel
        ///      |---LineView
        ///      |---Pin2LineTextLabel
        ///      |---LineView
        ///      |---pinBgImages[0]---asterisk[0]
        ///      |---pinBgImages[1]---asterisk[1]
        ///      |---pinBgImages[2]---asterisk[2]
        ///      |---pinBgImages[3]---asterisk[3]
        ///      |---pinBgImages[4]---asterisk[4]
        ///      |---pinBgImages[5]---asterisk[5]
        ///      |---pinBgImages[6]---asterisk[6]
        ///      |---pinBgImages[7]---asterisk[7]
        /// <summary>
        /// Update pin1LineTextLabel/pin2LineTextLabel size, position, pinBgImage positionY, lineView positionY, containerView height and PinField height.
        /// </summary>
        /// <since_tizen> 9 </since_tizen>
        private void UpdateComponentsPositionFor2Line()
        {
            // Same steps as the one-row layout, with two labels and two rows. Boxes in the first
            // half of the array belong to the first row and the rest to the second, all at
            // PositionY 0 within their row view.
            if(this.attributes == null)
            {
                return;
            }
            float pin1LineLabelHeight = 0f;
            if (this.attributes.Pin1LineTextAttrs != null)
            {
                if (this.attributes.Pin1LineTextAttrs.Size != null)
                {
                    float width = this.attributes.Pin1LineTextAttrs.Size.Width;
                    if (this.pin1LineLabel != null)
                    {
                        pin1LineLabelHeight = this.pin1LineLabel.GetHeightForWidth(width);
                        this.pin1LineLabel.Size2D = new Size2D((int)width, (int)pin1LineLabelHeight);
                    }
                }
            }
            float pin2LineLabelHeight = 0f;
            if (this.attributes.Pin2LineTextAttrs != null)
            {
                if (this.attributes.Pin2LineTextAttrs.Size != null)
                {
                    float width = this.attributes.Pin2LineTextAttrs.Size.Width;
                    if (this.pin2LineLabel != null)
                    {
                        pin2LineLabelHeight = this.pin2LineLabel.GetHeightForWidth(width);
                        this.pin2LineLabel.Size2D = new Size2D((int)width, (int)pin2LineLabelHeight);
                    }
                }
            }
            float pinBgImageHeight1 = 0f;
            float pinBgImageHeight2 = 0f;
            if (this.pinBgImageArray != null)
            {
                int size = this.pinBgImageArray.Length;

                for (int i = 0; i < size; i++)
                {
                    if (this.pinBgImageArray[i] != null)
                    {
                        if (i < size / 2)
                        {
                            this.pinBgImageArray[i].PositionY = pinBgImageHeight1;
                        }
                        else
                        {
                            this.pinBgImageArray[i].PositionY = pinBgImageHeight2;
                        }
                    }
                }
            }

            // Stacks label 1, row 1, label 2 and row 2. With label heights 60 and 40, row 1 sits
            // at Y 90, label 2 at 90 + 120 = 210 and row 2 at 250, and the container height is 60
            // + 120 + 10 + 40 + 120 + 30 = 380.
            if (this.pin1LineLabel != null && this.pin2LineLabel != null)
            {
                pin1LineView.PositionY = pin1LineLabel.SizeHeight + 30f;
                pin2LineLabel.PositionY = pin1LineView.PositionY + pin1LineView.SizeHeight;
                pin2LineView.PositionY = pin2LineLabel.PositionY + pin2LineLabel.SizeHeight;
                this.containerView.SizeHeight = pin1LineLabel.SizeHeight + pin1LineView.SizeHeight + 10f + pin2LineLabel.SizeHeight + pin2LineView.SizeHeight + 30f;
            }

            if (this.SizeHeight != this.containerView.SizeHeight)
            {
                this.SizeHeight = this.containerView.SizeHeight;
                LayoutUtil.SetLayoutHeightSpecificationFixed(this, (int)this.SizeHeight);
                LayoutUtil.SetLayoutWidthSpecificationFixed(this, (int)this.SizeWidth);
            }
        }

        /// <summary>
        /// Show numberpad.
        /// The timer is started when PinField gains focus.
        /// </summary>
        /// <since_tizen> 9 </since_tizen>
        private bool OnTimerTick(object source, Timer.TickEventArgs e)
        {
            // Runs on the first tick after OnFocusGained starts the timer. Returning false and
            // stopping the timer both end the repetition, so one focus gain launches the number
            // pad once.
            TNLog.I("Show NumberPad");
            ShowNumberPad();
            if(timer != null)
            {
                timer.Stop();
            }
            return false;
        }

        /// <summary>
        /// OnKeyEventFromWindow
        /// </summary>
        /// <since_tizen> 9 </since_tizen>
        private void OnKeyEventFromWindow(object sender, Tizen.NUI.Window.KeyEventArgs e)
        {
            // Subscribed on the window in Initialize; among key-down events only XF86More acts,
            // launching the number pad again.
            if (e.Key.State == Key.StateType.Down)
            {
                TNLog.I("Show NumberPad again, KeyName: XF86More");
                if (e.Key.KeyPressedName == "XF86More")
                {
                    ShowNumberPad();
                }
            }
        }
#endregion
        /// <summary>
        /// Optional per-state animation settings; in ApplyAnimationAttrs a null field leaves the
        /// matching player's duration or target unset.
        /// </summary>
        internal class AnimationAttributes
        {
            /// <summary>
            /// Durations are cast to int for AnimationPlayer.Duration, and the scale ratios become
            /// the x and y of the Scale target.
            /// </summary>
            public uint? NormalAniDuration = null;
            public float? NormalAniScaleRatio = null;
            public uint? FocusedAniDuration = null;
            public float? FocusedAniScaleRatio = null;
            public uint? SelectedAniDuration = null;
            public float? SelectedAniScaleRatio = null;
            public uint? ShowAsteriskAniDuration = null;
            public float? ShowAsteriskAniScaleRatio = null;
            public uint? HideAsteriskAniDuration = null;
            public float? HideAsteriskAniScaleRatio = null;
            public AnimationAttributes()
            {

            }
            /// <summary>
            /// Copy constructor that copies every field; with a null argument all fields stay null.
            /// </summary>
            public AnimationAttributes(AnimationAttributes attrs)
            {
                if (attrs == null)
                {
                    return;
                }
                this.NormalAniDuration = attrs.NormalAniDuration;
                this.NormalAniScaleRatio = attrs.NormalAniScaleRatio;
                this.FocusedAniDuration = attrs.FocusedAniDuration;
                this.FocusedAniScaleRatio = attrs.FocusedAniScaleRatio;
                this.SelectedAniDuration = attrs.SelectedAniDuration;
                this.SelectedAniScaleRatio = attrs.SelectedAniScaleRatio;
                this.ShowAsteriskAniDuration = attrs.ShowAsteriskAniDuration;
                this.ShowAsteriskAniScaleRatio = attrs.ShowAsteriskAniScaleRatio;
                this.HideAsteriskAniDuration = attrs.HideAsteriskAniDuration;
                this.HideAsteriskAniScaleRatio = attrs.HideAsteriskAniScaleRatio;
            }
#region Clone
            /// <summary>
            /// Clone Attributes;
            /// </summary>
            /// <since_tizen> 9 </since_tizen>
            public virtual AnimationAttributes Clone()
            {
                // All fields are nullable value types, so the copy constructor gives a fully
                // independent copy.
                return new AnimationAttributes(this);
            }
#endregion
        }
        /// <summary>
        /// PinField Attributes.
        /// </summary>
        /// <since_tizen> 9 </since_tizen>
        public class Attributes : Control.Attributes
        {
            /// <summary>
            /// Public styling inputs: PinBgImageAttrs and PinAsteriskImageAttrs are indexed by
            /// StateType, and PinPosition by pin index.
            /// </summary>
            public ImageAttributes[] PinBgImageAttrs = null;
            public ImageAttributes[] PinAsteriskImageAttrs = null;
            public Position[] PinPosition = null;
            public TextAttributes Pin1LineTextAttrs = null;
            public TextAttributes Pin2LineTextAttrs = null;
            /// <summary>
            /// UpdateAttributes always replaces the stored AnimationAttrs with fixed values, while
            /// textStyle, enlargeState and highContrastState feed the label font lookup in
            /// ApplyPin1TextAttrs and ApplyPin2TextAttrs.
            /// </summary>
            internal AnimationAttributes AnimationAttrs = null;
            internal ViewAttributes containViewAttrs = null;
            internal float? pinHeight = null;
            internal float? pinAreaHeight = null;
            internal bool? enlargeState = null;
            internal bool? highContrastState = null;
            internal string textStyle = null;

            /// <summary>
            /// default constructor
            /// </summary>
            /// <since_tizen> 9 </since_tizen>
            public Attributes()
            {

            }

            /// <summary>
            ///Copy constructor
            /// </summary> 
            /// <since_tizen> 9 </since_tizen>
            public Attributes(Attributes attrs):base(attrs)
            {
                // The base attributes are copied first, then each set field; a null argument
                // leaves every field here at its default after the base copy.
                if (attrs == null)
                {
                    return;
                }
                // Array.Clone makes a new array but shares the element objects with the source,
                // unlike the TextAttributes, AnimationAttrs and containViewAttrs fields, which are
                // cloned themselves.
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
                if (attrs.pinHeight.HasValue)
                {
                    pinHeight = attrs.pinHeight;
                }
                if (attrs.pinAreaHeight.HasValue)
                {
                    pinAreaHeight = attrs.pinAreaHeight;
                }
                if (attrs.enlargeState.HasValue)
                {
                    enlargeState = attrs.enlargeState;
                }
                if (attrs.highContrastState.HasValue)
                {
                    highContrastState = attrs.highContrastState;
                }
                if (attrs.textStyle != null)
                {
                    textStyle = attrs.textStyle;
                }
            }
#region Clone
            /// <summary>
            /// Clone Attributes;
            /// </summary> 
            /// <since_tizen> 9 </since_tizen>
            public override Control.Attributes Clone()
            {
                TNLog.D("Clone Attributes;");
                // Copies through the copy constructor, so clones share array elements in the same
                // way.
                return new Attributes(this);
            }
#endregion
        }

        /// <summary>
        /// The event data about the focus changed of the pin.
        /// </summary> 
        /// <since_tizen> 9 </since_tizen>
        public class FocusChangedEventArgs : EventArgs
        {
            /// <summary>
            /// Pin indexes before and after the move, taken from previousFocusedIndex and
            /// focusedPinIndex.
            /// </summary>
            public int FromIndex;
            public int ToIndex;
        }

        /// <summary>
        /// The event data about the pin input of the pin.
        /// </summary> 
        /// <since_tizen> 9 </since_tizen>
        public class PinInputEventArgs : EventArgs
        {
            /// <summary>
            /// PinIndex is the slot just filled and PinNumber its digit 0 to 9; NumberOfPins is the
            /// total across both rows.
            /// </summary>
            public int PinIndex;
            public int PinNumber;
            public int NumberOfPinsPerRow;
            public int NumberOfPins;
        }

        /// <summary>
        /// The event data about the pin input of the pin.
        /// </summary> 
        /// <since_tizen> 9 </since_tizen>
        public class PinInputCompletedEventArgs : EventArgs
        {
            /// <summary>
            /// Null for a one-row field, otherwise whether both rows hold the same digits.
            /// inputtedPins is the control's live array rather than a snapshot, so ResetPins turns
            /// it to all -1.
            /// </summary>
            public bool? AreInputtedPinsCorrect;
            public int numberOfRows;
            public int numberOftotalPins;
            public int[] inputtedPins;
        }
    }
}
