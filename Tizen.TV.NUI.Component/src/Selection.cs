/*
 * Implements an abstract check-style control that draws an optional per-state background, a check
 * icon, a frame-animation view and a text label, and redraws them as focus, enable and check state
 * change. Attributes from the constructor, a style lookup or OnUpdate are copied into private
 * fields by InitialAttributes, and Initialize then builds the child views from those fields, so
 * attributes must be read first. Every visual change goes through UpdateState, which records the
 * new state, refreshes background, text, icon and layout, and raises StateChangeEvent. The
 * snapshots oldCheckState and oldStateEnable are compared with the live flags to decide whether an
 * icon swap, an animation or an event is needed. Focus, Return key and single-tap handlers feed
 * into this path, and subclasses react to selection through OnSelected.
 */
using System;
using System.Linq;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.Security;
using Tizen.TV.System;
using static Tizen.NUI.TapGestureDetector;
using static Tizen.TV.NUI.Control;
using static Tizen.TV.NUI.SystemProperty;

namespace Tizen.TV.NUI
{
    /// <summary>
    /// The check control class
    /// </summary>
    /// <since_tizen> 3 </since_tizen>
    public abstract class Selection : Control
    {
        /// <summary>
        /// The Attributes class
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        public class Attributes : Control.Attributes
        {
            /// <summary>
            /// The background color
            /// </summary>
            /// <since_tizen> 3 </since_tizen>
            public Tizen.NUI.Color BackgroundColor;
            /// <summary>
            /// Control total size
            /// </summary>
            /// <since_tizen> 6 </since_tizen>
            public Tizen.NUI.Size BoxSize;
            /// <summary>
            /// The duration of opacity animation when get the focus.
            /// </summary>
            /// <since_tizen> 3 </since_tizen>
            public int FocusOutOpacityDuration;
            /// <summary>
            /// The duration of control animation when press the control of scale down animation.
            /// </summary>
            /// <since_tizen> 3 </since_tizen>
            public int ClickScaleDownDuration;
            /// <summary>
            /// The duration of control animation when press the control of scale up animation.
            /// </summary>
            /// <since_tizen> 3 </since_tizen>
            public int ClickScaleUpDuration;
            /// <summary>
            /// The text attributes
            /// </summary>
            /// <since_tizen> 3 </since_tizen>
            public TextAttributes[] TextAttributes = null;

            /// <summary>
            /// Determines whether the text supports multi-line
            /// </summary>
            /// <since_tizen> 3 </since_tizen>
            public bool EnableMultilineTextState = false;

            /// <summary>
            /// The text position
            /// </summary>
            /// <since_tizen> 3 </since_tizen>
            public Position TextPosition = null;

            /// <summary>
            /// The image attributes of icon when check state is ON
            /// </summary>
            /// <since_tizen> 3 </since_tizen>
            public ImageAttributes CheckImageAttributes = null;

            /// <summary>
            /// The image attributes of icon when check state is OFF
            /// </summary>
            /// <since_tizen> 3 </since_tizen>
            public ImageAttributes UnCheckImageAttributes = null;

            /// <summary>
            /// The image attributes of icon when check state is ON & Disable
            /// </summary>
            /// <since_tizen> 3 </since_tizen>
            public ImageAttributes DisabledCheckImageAttributes = null;

            /// <summary>
            /// The image attributes of icon when check state is OFF & Disable
            /// </summary>
            /// <since_tizen> 3 </since_tizen>
            public ImageAttributes DisabledUnCheckImageAttributes = null;

            /// <summary>
            /// The image attributes of background image
            /// </summary>
            /// <since_tizen> 3 </since_tizen>
            public ImageAttributes[] BackgroundImageAttributes = null;

            /// <summary>
            /// The texture size of background image
            /// </summary>
            /// <since_tizen> 3 </since_tizen>
            public float[][] BackgroundImageSpritSize = null;

            /// <summary>
            /// The control check in animation by image's name collection
            /// </summary>
            /// <since_tizen> 3 </since_tizen>
            public string[] CheckInImageArray = null;

            /// <summary>
            /// The control check out animation by image's name collection
            /// </summary>
            /// <since_tizen> 3 </since_tizen>
            public string[] CheckOutImageArray = null;

            /// <summary>
            /// The control items inner to box
            /// </summary>
            /// <remarks>
            /// The 4 members of Padding. It is also direction sensitive
            /// </remarks>
            /// <since_tizen> 3 </since_tizen>
            public float[] Padding = new float[4];
            /// <summary>
            /// The middle space between icon and text
            /// </summary>
            /// <since_tizen> 3 </since_tizen>
            public float Spacing = 0f;

            /// <summary>
            /// Background scale image size
            /// </summary>
            /// <since_tizen> 3 </since_tizen>
            public Tizen.NUI.Size ScaleFactor = null;

            /// <summary>
            /// The animation attributes of focus in scale effect
            /// </summary>
            /// <since_tizen> 3 </since_tizen>
            public AnimationAttributes FocusInScaleAnimationAttributes = null;

            /// <summary>
            /// The animation attributes of opacity in effect
            /// </summary>
            /// <since_tizen> 3 </since_tizen>
            public AnimationAttributes FocusInOpacityAnimationAttributes = null;

            /// <summary>
            /// The animation attributes of focus out scale effect
            /// </summary>
            /// <since_tizen> 3 </since_tizen>
            public AnimationAttributes FocusOutScaleAnimationAttributes = null;

            /// <summary>
            /// The animation attributes of focus out opacity effect
            /// </summary>
            /// <since_tizen> 3 </since_tizen>
            public AnimationAttributes FocusOutOpacityAnimationAttributes = null;

            /// <summary>
            /// The animation attributes of the control of clicking effect
            /// </summary>
            /// <since_tizen> 3 </since_tizen>
            public AnimationAttributes ClickAnimationAttributes = null;

            /// <summary>
            /// Constructor
            /// </summary>
            protected Attributes()
            {
            }

            /// <summary>
            /// Constructor
            /// </summary>
            /// <param name="attrs"> Attributes </param>
            protected Attributes (Attributes attrs)
                : base(attrs)
            {
            }
        }

        /// <summary>
        /// The status of state change event
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        public class StateChangeEventArgs : EventArgs
        {
            /// <summary>
            /// The event type
            /// </summary>
            /// <since_tizen> 3 </since_tizen>
            public SelectionEventType EventType;

            /// <summary>
            /// The ID of current control
            /// </summary>
            /// <since_tizen> 3 </since_tizen>
            public int Id;

            /// <summary>
            /// The check state of current control
            /// </summary>
            /// <since_tizen> 3 </since_tizen>
            public bool CheckState;
            /// <summary>
            /// current state of check control
            /// </summary>
            /// <since_tizen> 3 </since_tizen>
            public States CurrentState;

            /// <summary>
            /// Create State changed event parameter
            /// </summary>
            /// <since_tizen> 3 </since_tizen>
            /// <param name="checkControl">State changed object</param>
            public StateChangeEventArgs(Selection checkControl)
            {
                // EventType is not set here, so it keeps its default (CheckChanged, the first enum
                // value) until UpdateState assigns the real type before raising the event.
                this.Id = checkControl.Id;
                this.CheckState = checkControl.CheckState;
                this.CurrentState = checkControl.CurrentState;
            }
        }

        /// <summary>
        /// The state of the control
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        public enum States
        {
            /// <summary>
            /// Normal state
            /// </summary>
            /// <since_tizen> 3 </since_tizen>
            Normal,
            /// <summary>
            /// Focused state
            /// </summary>
            /// <since_tizen> 3 </since_tizen>
            Focused,
            /// <summary>
            /// Disable state
            /// </summary>
            /// <since_tizen> 3 </since_tizen>
            Disabled,
            /// <summary>
            /// Disable and Focused state
            /// </summary>
            /// <since_tizen> 3 </since_tizen>
            DisabledFocused,
            /// <summary>
            /// All
            /// </summary>
            /// <since_tizen> 3 </since_tizen>
            All,
        }

        /// <summary>
        /// The type of SelectionEvent
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        public enum SelectionEventType
        {
            /// <summary>
            /// Check status change
            /// </summary>
            /// <since_tizen> 3 </since_tizen>
            CheckChanged,
            /// <summary>
            /// Configure change
            /// </summary>  
            /// <since_tizen> 3 </since_tizen>
            StateChanged,
        }


        // private fields
        private Size boxSize;
        /// <summary>
        /// Applied as the control's BackgroundColor in Initialize, and only when an attribute
        /// supplied a non-null colour.
        /// </summary>
        private Tizen.NUI.Color bgColor;
        private int id;
        private StateChangeEventArgs eventArgs;
        /// <summary>
        /// Created in Initialize together with the text label, and released and unsubscribed in
        /// Dispose.
        /// </summary>
        private TapGestureDetector tapGestrueDector;
        protected SelectionGroup itemGroup = null;
        /// <summary>
        /// Four slots indexed by (int)States, Normal through DisabledFocused. A null slot makes
        /// UpdateText skip styling for that state. States.All never indexes this array because
        /// UpdateState returns before reaching it.
        /// </summary>
        private TextAttributes[] textAttr = new TextAttributes[4] { null, null, null, null, };
        /// <summary>
        /// Icon attributes for the four combinations of checked and enabled; UpdateCheck picks one
        /// of these four. Each starts as an empty instance, so a missing attribute gives an image
        /// with no URL rather than a null.
        /// </summary>
        private ImageAttributes checkImgAttr = new ImageAttributes();
        private ImageAttributes unCheckImgAttr = new ImageAttributes();
        private ImageAttributes disabledCheckImgAttr = new ImageAttributes();
        private ImageAttributes disabledUnCheckImgAttr = new ImageAttributes();
        /// <summary>
        /// Per-state background attributes; when this stays null, Initialize creates no background
        /// view and the focus motions become no-ops.
        /// </summary>
        private ImageAttributes[] bgImgAttr = null;
        /// <summary>
        /// Per-state extra margins for the background, each inner array read with
        /// UIPaddingPropertyType indices as left, top, right and bottom.
        /// </summary>
        private float[][] bgImgSpritSize = null;
        private string[] checkInAniImgsUrl = null;
        private string[] checkOutAniImgsUrl = null;
        /// <summary>
        /// Indexed with UIPaddingPropertyType (Left, Top, Right, Bottom); the layout code reads all
        /// four slots.
        /// </summary>
        private float[] padding = { 0, 0, 0, 0, };
        private float spacing = 0;
        private bool enableMultiline = false;
        private ImageView bgImg = null;
        private TextLabel selectionText = null;
        private ImageView selectionImg = null;
        private ImageView frameImg = null;
        private States currentState = States.Normal;
        private bool isFocused = false;
        private bool isChecked = false;
        /// <summary>
        /// Snapshot of isChecked from the last completed UpdateState. A difference from isChecked
        /// means a pending check change: UpdateCheck plays the check animation and UpdateState
        /// raises CheckChanged.
        /// </summary>
        private bool oldCheckState = false;
        private bool isEnable = true; // default is enable
        /// <summary>
        /// Snapshot of isEnable compared by UpdateCheck to decide whether to switch between the
        /// enabled and disabled icon images.
        /// </summary>
        private bool oldStateEnable = true;
        private EventHandler<StateChangeEventArgs> stateChangeHandlers = null;
        /// <summary>
        /// Plays checkInAniImgsUrl or checkOutAniImgsUrl on frameImg. It is stopped and released in
        /// Dispose.
        /// </summary>
        private FrameAnimation frameAni = null;
        private AnimationPlayer focusInAniPlayer = null;
        private AnimationPlayer focusOutAniPlayer = null;
        private AnimationPlayer pressFeedbackAniPlayer = null;
        private Size scaleFactor = null;
        /// <summary>
        /// Read from SystemProperty in Initialize and updated only by OnUIDirectionChangedEvent. It
        /// selects mirrored X positions in the layout methods.
        /// </summary>
        private UIDirection uiDirection = UIDirection.LTR;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        protected Selection() : base()
        {
            // No attributes are applied, so Initialize runs with the field defaults: no background
            // view and empty icon attributes.
            TNLog.I("Selection create with null");
            Initialize();
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="attrs">Selection control attribute</param>
        /// <param name="name">control name</param>
        /// <since_tizen> 3 </since_tizen>
        protected Selection(Attributes attrs = null, string name = null) : base(attrs, name)
        {
            TNLog.I("Selection create with attributes");
            // Must run before Initialize, because Initialize reads bgImgAttr, textAttr, bgColor
            // and boxSize to decide which child views to create and how large the control is.
            InitialAttributes(attrs);
            Initialize();
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="style">from resource</param>
        /// <param name="name">control name</param>
        /// <since_tizen> 3 </since_tizen>
        protected Selection(string style, string name = null) : base(style, name)
        {
            TNLog.I("Selection create with sytle "+style);
            // The "as" cast yields null when the style lookup does not return a
            // Selection.Attributes. InitialAttributes then only logs an error, and the defaults
            // stay in place.
            InitialAttributes((StyleSet.GetAttribute(style, null) as Attributes));
            Initialize();
        }

        /// <summary>
        /// Control total size
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        public new Size Size
        {
            get => base.Size;
            set
            {
                // A null size is ignored rather than passed to the base view.
                if (value == null)
                {
                    TNLog.I("Error! Size is null");
                    return;
                }
                // Relayout happens only on a real change. For example, setting 300x80 twice
                // redraws once, and the second call returns without touching the children.
                if (base.Size.NotEqualTo(value))
                {
                    base.Size = value;
                    TNLog.I("size is changed");
                    // Re-entering the current state recomputes background, text and icon geometry
                    // against the new width and height.
                    UpdateState(currentState, isBgUpdate: true);
                }
            }
        }

        /// <summary>
        /// The ID of current control
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        public int Id
        {
            get { return id; }
            set { id = value; }
        }

        /// <summary>
        /// Get Item's index in group
        /// </summary>
        /// <returns>Item's index</returns>
        /// <since_tizen> 3 </since_tizen>
        public int Index
        {
            get
            {
                // Returns -1 when the control belongs to no SelectionGroup; otherwise the group
                // decides the position.
                if (itemGroup != null)
                {
                    return itemGroup.GetIndex(this);
                }
                return -1;
            }
        }

        /// <summary>
        /// Get or set the check state of current control. 
        /// If it is true, it is ON state; otherwise it is OFF state.
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        public bool CheckState
        {
            get
            {
                return isChecked;
            }
            set
            {
                // While disabled, assignments are dropped silently, so a disabled control keeps
                // its check state.
                if (isEnable)
                {
                    // Saving the previous value lets UpdateCheck detect the change and lets
                    // UpdateState raise CheckChanged. Assigning the same value leaves the two
                    // equal, so nothing animates.
                    oldCheckState = isChecked;
                    isChecked = value;
                    UpdateState(currentState, isBgUpdate: true);
                }
            }
        }

        /// <summary>
        /// Enable or Disable the control display. 
        /// By default, it is enable.
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        public bool StateEnable
        {
            get { return isEnable; }
            set
            {
                // The previous value is kept so UpdateCheck can see an enable change and swap to
                // the disabled or enabled icon set.
                oldStateEnable = isEnable;
                isEnable = value;
                // The target combines enable and focus. For example, disabling while focused goes
                // to DisabledFocused, and re-enabling while unfocused goes to Normal.
                if (!isEnable)
                {
                    if (!isFocused)
                    {
                        UpdateState(States.Disabled, isBgUpdate: true);
                    }
                    else
                    {
                        UpdateState(States.DisabledFocused, isBgUpdate: true);
                    }
                }
                else
                {
                    if (!isFocused)
                    {
                        UpdateState(States.Normal, isBgUpdate: true);
                    }
                    else
                    {
                        UpdateState(States.Focused, isBgUpdate: true);
                    }
                }
            }
        }

        /// <summary>
        /// Get the current state of the control
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        public States CurrentState
        {
            get { return currentState; }
            set
            {
                // Only stores the value with no redraw. The next UpdateState compares against it
                // when deciding whether to raise StateChanged.
                currentState = value;
            }
        }

        /// <summary>
        /// Get or set the displayed text data
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        public string Text
        {
            get
            {
                if (selectionText != null)
                {
                    // Returns null with a warning when the label was never created.
                    // TranslatableText returns an empty string in the same case.
                    return selectionText.Text;
                }
                else
                {
                    TNLog.W("Fail to get text.");
                }
                return null;
            }
            set
            {
                if (selectionText != null)
                {
                    selectionText.Text = value;
                    // Restyling with the current state's attributes and relaying out is needed
                    // because the text height, and in multiline mode the background height, depend
                    // on the new content.
                    UpdateText(selectionText, textAttr[(int)currentState]);
                    UpdateTextPosSize();
                    // The voice text is replaced by the plain new value on every assignment.
                    VoiceTexts = new string[] { value };
                }
                else
                {
                    TNLog.W("Text label is not initialized");
                }
            }
        }

        /// <summary>
        /// Translatable text.
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        public string TranslatableText
        {
            get
            {
                if (selectionText == null)
                {
                    // Unlike Text, this returns an empty string rather than null when there is no
                    // label.
                    return string.Empty;
                }
                return selectionText.TranslatableText;
            }

            set
            {
                if (selectionText == null)
                {
                    return;
                }
                selectionText.TranslatableText = value;
            }
        }

        /// <summary>
        /// The event of the control state
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        public event EventHandler<StateChangeEventArgs> StateChangeEvent
        {
            add
            {
                stateChangeHandlers += value;
            }
            remove
            {
                stateChangeHandlers -= value;
            }
        }

        // change control to target status
        private void UpdateState(States toState, bool forceUpdate = false, bool isBgUpdate = true)
        {
            // Central redraw path. It records the target state, then refreshes background, text,
            // icon and positions in that order, then notifies listeners. forceUpdate makes
            // UpdateCheck reapply the icon even when neither check nor enable changed.
            TNLog.I("Change to " + toState);
            States oldState = currentState;
            // The state is stored before any early return, so CurrentState reflects toState even
            // when nothing is redrawn.
            currentState = toState;

            // All is not a drawable state; returning here also keeps the per-state arrays from
            // being indexed with 4.
            if (toState == States.All)
            {
                return;
            }

            // A disabled target is not rendered while the control is enabled.
            if ((toState == States.Disabled || toState == States.DisabledFocused) && isEnable)
            {
                return;
            }

            // After the check above, this reduces to: render a disabled target when disabled, or
            // any non-All target when enabled. An enabled-style target on a disabled control is
            // stored but not drawn.
            if ((toState == States.Disabled || toState == States.DisabledFocused) || (isEnable))
            {
                // update bg
                if (isBgUpdate)
                {
                    UpdateBGImg(toState);
                }

                // update text state
                TextAttributes txt = textAttr[(int)toState];
                // Text is restyled before layout because the applied font affects the height that
                // UpdateTextPosSize measures.
                UpdateText(selectionText, txt);

                // update check state
                UpdateCheck(forceUpdate);

                // update position
                UpdateTextPosSize(isBgUpdate);
                // Text is laid out before the icon and frame, and both calls pass isBgUpdate
                // through, so a false value keeps the background bounds untouched.
                UpdateImgPosSize(isBgUpdate);

                // notify check control state
                if (stateChangeHandlers != null)
                {
                    TNLog.I("Send stateChange event");

                    // At most one event is raised per call, and a check change takes priority. For
                    // example, checking a control while it moves from Normal to Focused reports
                    // only CheckChanged.
                    eventArgs = new StateChangeEventArgs(this);
                    if (oldCheckState != isChecked)
                    {
                        eventArgs.EventType = SelectionEventType.CheckChanged;
                        stateChangeHandlers(this, eventArgs);
                    }
                    else if (oldState != currentState)
                    {
                        eventArgs.EventType = SelectionEventType.StateChanged;
                        stateChangeHandlers(this, eventArgs);
                    }
                }

                // The snapshots are reset only when rendering happened, so an unrendered call
                // leaves a pending check change to be reported later.
                oldCheckState = isChecked;
                oldStateEnable = isEnable;
            }
        }

        private void PlayCheckAni(string[] imgArray)
        {
            // The frame view is raised above the icon and the running animation is stopped before
            // its image array is swapped, so the new sequence starts cleanly.
            frameImg.RaiseToTop();
            frameAni.Stop();
            frameAni.ImageArray = imgArray;
            frameImg.Show();
            frameAni.Play();
        }

        private void ShowCheckInImg(ImageAttributes imgAttr)
        {
            // A missing URL leaves the icon untouched; otherwise both size and URL come from the
            // attributes.
            if (imgAttr.ResourceURL != null)
            {
                selectionImg.Size = imgAttr.Size;
                selectionImg.ResourceUrl = imgAttr.ResourceURL;
                selectionImg.Show();
            }
        }

        /// <summary>
        /// Places the background so it can extend past the control's bounds by the current state's
        /// margins.
        /// </summary>
        private void UpdateBgPosSize()
        {
            if (bgImg != null)
            {
                float bgOffsetW = 0;
                float bgOffsetH = 0;
                float basW = SizeWidth;
                float basH = SizeHeight;

                // In multiline mode the height follows the wrapped text plus the top and bottom
                // padding, instead of the control height.
                if (enableMultiline && selectionText != null)
                {
                    basH = selectionText.GetHeightForWidth(selectionText.SizeWidth) + padding[UIPaddingPropertyType.Bottom] + padding[UIPaddingPropertyType.Top];
                }

                // Example: a 300x80 control with margins 10,10,10,10 for the current state places
                // the background at (-10,-10) with size 320x100.
                if (bgImgSpritSize != null && bgImgSpritSize[(int)currentState] != null)
                {
                    bgOffsetW = -bgImgSpritSize[(int)currentState][UIPaddingPropertyType.Left];
                    bgOffsetH = -bgImgSpritSize[(int)currentState][UIPaddingPropertyType.Top];
                    basW += bgImgSpritSize[(int)currentState][UIPaddingPropertyType.Left] 
                        + bgImgSpritSize[(int)currentState][UIPaddingPropertyType.Right];
                    basH += bgImgSpritSize[(int)currentState][UIPaddingPropertyType.Top] 
                        + bgImgSpritSize[(int)currentState][UIPaddingPropertyType.Bottom];
                }
                bgImg.Position = new Position(bgOffsetW, bgOffsetH);
                bgImg.Size = new Size(basW, basH);
            }
        }

        /// <summary>
        /// Gives the text the width left after the icon. Example: width 400, left and right padding
        /// 20, icon width 40, spacing 10 gives x = 70 and width 310, with the height measured for
        /// that width.
        /// </summary>
        private void UpdateTextPosSize(bool isUpdateBg=true)
        {
            if(selectionText != null)
            {
                // Reads selectionImg without a null check, so the icon view must exist; Initialize
                // creates it before the first UpdateState.
                float posW = padding[UIPaddingPropertyType.Left] + selectionImg.SizeWidth + spacing;
                float posH = 0;
                float sizeW = SizeWidth - posW - padding[UIPaddingPropertyType.Right];
                float sizeH = selectionText.GetHeightForWidth(sizeW);
                selectionText.Size = new Size(sizeW, sizeH);
                // Multiline text is top-aligned at the top padding and may change the background
                // height, while single-line text is centred vertically.
                if (enableMultiline)
                {
                    posH = padding[UIPaddingPropertyType.Top];
                    if (isUpdateBg)
                    {
                        UpdateBgPosSize();
                    }
                }
                else
                {
                    posH = (SizeHeight - sizeH) / 2;
                }
                // In RTL the start offset is measured from the right edge. With the numbers above,
                // x = 400 - 70 - 310 = 20.
                selectionText.Position = (uiDirection == UIDirection.LTR) ?
                    new Position(posW, posH) : new Position(SizeWidth - posW - selectionText.SizeWidth, posH);

                // adjust text display
                EnableSelectTextScroll();
            }
        }

        /// <summary>
        /// Lays out the icon and the frame-animation view at the same start position, so a check
        /// animation plays exactly over the icon.
        /// </summary>
        private void UpdateImgPosSize(bool isUpdateBg=true)
        {
            if (isUpdateBg)
            {
                UpdateBgPosSize();
            }
            if (selectionImg != null)
            {
                float posW = padding[UIPaddingPropertyType.Left];
                float posH = 0;
                if (enableMultiline)
                {
                    posH = padding[UIPaddingPropertyType.Top];
                }
                else
                {
                    // Single-line mode centres the icon. For example, an 80-high control and a
                    // 40-high icon give y = 20.
                    posH = (SizeHeight - selectionImg.SizeHeight) / 2;
                }
                selectionImg.Position = (uiDirection == UIDirection.LTR) ?
                    new Position(posW, posH) : new Position(SizeWidth - posW - selectionImg.SizeWidth, posH);
            }
            if (frameImg != null)
            {
                float posW = padding[UIPaddingPropertyType.Left];
                float imgH = 0;
                if(selectionImg != null)
                {
                    imgH = selectionImg.SizeHeight;
                }

                // The frame view has no size of its own here, so the icon height is used for
                // centring, or 0 when the icon view is absent.
                float posH = (SizeHeight - imgH) / 2;
                if (enableMultiline)
                {
                    posH = padding[UIPaddingPropertyType.Top];
                }
                frameImg.Position = (uiDirection == UIDirection.LTR) ?
                    new Position(posW, posH) : new Position(SizeWidth - posW - (selectionImg != null ? selectionImg.SizeWidth : 0), posH);
            }
        }

        /// <summary>
        /// Applies the state's text attributes, then sets opacity from currentState rather than
        /// from the attributes: 0.4 in the two disabled states and 1.0 otherwise.
        /// </summary>
        private void UpdateText(TextLabel textLabel, TextAttributes attr)
        {
            if (attr == null)
            {
                TNLog.I("TextAttributes is null");
            }
            else
            {
                if (textLabel == null)
                {
                    TNLog.I("TextLabel is null");
                }
                else
                {
                    ApplyAttributes(textLabel, attr);

                    if (currentState == States.Disabled || currentState == States.DisabledFocused)
                    {
                        textLabel.Opacity = 0.4f;
                    }
                    else
                    {
                        textLabel.Opacity = 1.0f;
                    }
                    // Alignment is set to Begin after the attributes are applied, so Begin is the
                    // value left after every restyle.
                    selectionText.HorizontalAlignment = Tizen.NUI.HorizontalAlignment.Begin;
                }
            }
        }

        /// <summary>
        /// Auto-scroll is only managed for single-line text. Multiline labels keep whatever value
        /// they already have.
        /// </summary>
        private void EnableSelectTextScroll()
        {
            if (!enableMultiline)
            {
                // Scrolling is turned on only when focused, when the natural text width exceeds
                // the label width, and when the Focused attributes give an EnableAutoScroll value.
                // In every other case it is forced off.
                if (currentState == States.Focused
                    && (selectionText.NaturalSize2D.Width > selectionText.Size2D.Width)
                    && textAttr[(int)currentState] != null
                    && (textAttr[(int)currentState].EnableAutoScroll.HasValue))
                {
                    selectionText.EnableAutoScroll = (bool)textAttr[(int)currentState].EnableAutoScroll;
                }
                else
                {
                    selectionText.EnableAutoScroll = false;
                }
            }
        }

        /// <summary>
        /// Each missing piece (the array, the state's entry or the view) ends the update with a log
        /// and no change to the background.
        /// </summary>
        private void UpdateBGImg(States toState)
        {
            if (bgImgAttr == null)
            {
                TNLog.I("Background image attribute is null");
                return;
            }
            ImageAttributes imgAttr = bgImgAttr[(int)toState];
            if (imgAttr == null)
            {
                TNLog.I("Target state background image attribute is null");
                return;
            }
            else
            {
                if (bgImg == null)
                {
                    TNLog.I("Background image is null");
                    return;
                }
                else
                {
                    // Only non-null URL and border are applied, so a state that omits one keeps
                    // the previous state's value.
                    if (imgAttr.ResourceURL != null)
                    {
                        bgImg.ResourceUrl = imgAttr.ResourceURL;
                    }
                    if (imgAttr.Border != null)
                    {
                        bgImg.Border = imgAttr.Border;
                    }
                }
            }
        }

        /// <summary>
        /// Shows the static icon from the given attributes and hides the frame view, so the static
        /// icon replaces any check animation on screen.
        /// </summary>
        private void UpdateSelectionImg(ImageAttributes attr)
        {
            if (attr == null)
            {
                TNLog.I("Selection image attribute is null");
                return;
            }
            else
            {
                if (selectionImg == null)
                {
                    TNLog.W("Selection image is null");
                    return;
                }
                else
                {
                    // A null size or URL keeps the icon's previous value, so partial attributes
                    // only override what they set.
                    if (attr.Size != null)
                    {
                        selectionImg.Size = attr.Size;
                    }
                    if (attr.ResourceURL != null)
                    {
                        selectionImg.ResourceUrl = attr.ResourceURL;
                    }

                    if(frameImg != null)
                    {
                        frameImg.Hide();
                    }
                    selectionImg.Show();
                    selectionImg.RaiseToTop();
                }
            }
        }

        /// <summary>
        /// Runs in two phases. A check change shows the check-in or check-out frame animation when
        /// configured, otherwise the static checked or unchecked image. An enable change or
        /// forceUpdate then picks one of the four images from the checked and enabled flags.
        /// </summary>
        private void UpdateCheck(bool forceUpdate=false)
        {
            if (oldCheckState != isChecked)
            {
                TNLog.I("update check state = "+ isChecked);
                if (isChecked)
                {
                    if (checkInAniImgsUrl != null)
                    {
                        // The static icon is hidden while the frame animation plays in its place.
                        selectionImg.Hide();
                        PlayCheckAni(checkInAniImgsUrl);
                    }
                    else
                    {
                        UpdateSelectionImg(checkImgAttr);
                    }
                }
                else
                {
                    if (checkOutAniImgsUrl != null)
                    {
                        selectionImg.Hide();
                        PlayCheckAni(checkOutAniImgsUrl);
                    }
                    else
                    {
                        UpdateSelectionImg(unCheckImgAttr);
                    }
                }
            }


            // Fires when either condition holds. This phase runs after the check phase, so when
            // both apply its image call is the one left showing.
            if (oldStateEnable != isEnable | forceUpdate)
            {
                TNLog.I("update enable state = " + isEnable);
                if (isChecked)
                {
                    if (isEnable)
                    {
                        UpdateSelectionImg(checkImgAttr);
                    }
                    else
                    {
                        UpdateSelectionImg(disabledCheckImgAttr);
                    }
                }
                else
                {
                    if (isEnable)
                    {
                        UpdateSelectionImg(unCheckImgAttr);
                    }
                    else
                    {
                        UpdateSelectionImg(disabledUnCheckImgAttr);
                    }
                }
            }
        }

        /// <summary>
        /// Play the control click motion.
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        protected void PlayClickMotion()
        {
            // Requires a background view. The player is created once and reused, and a press still
            // playing is cancelled before replaying.
            TNLog.D("Enter");
            if (bgImg == null)
            {
                return;
            }
            StopAnimationPlayer(pressFeedbackAniPlayer);
            if (pressFeedbackAniPlayer == null)
            {
                pressFeedbackAniPlayer = new AnimationPlayer(this, TVMotionType.PressFeedback, AnimatorType.NUIAnimator);
            }
            pressFeedbackAniPlayer.Play();
        }

        /// <summary>
        /// Dispose the object
        /// </summary>
        /// <param name="type">dispose type</param>
        /// <since_tizen> 3 </since_tizen>
        protected override void Dispose(DisposeTypes type)
        {
            // Repeated disposal returns immediately.
            if (disposed)
            {
                return;
            }
            // Managed resources are released only for explicit disposal. Each animation player is
            // cancelled, cleared and disposed, and the field is nulled so later calls see no
            // player.
            if (type == DisposeTypes.Explicit)
            {
                frameAni?.Stop();
                frameAni = null;
                if (focusOutAniPlayer != null)
                {
                    focusOutAniPlayer.Stop(AnimationPlayer.EndActions.Cancel);
                    focusOutAniPlayer.Clear();
                    focusOutAniPlayer.Dispose();
                    focusOutAniPlayer = null;
                }
                if (focusInAniPlayer != null)
                {
                    focusInAniPlayer.Stop(AnimationPlayer.EndActions.Cancel);
                    focusInAniPlayer.Clear();
                    focusInAniPlayer.Dispose();
                    focusInAniPlayer = null;
                }
                if (pressFeedbackAniPlayer != null)
                {
                    pressFeedbackAniPlayer.Stop(AnimationPlayer.EndActions.Cancel);
                    pressFeedbackAniPlayer.Clear();
                    pressFeedbackAniPlayer.Dispose();
                    pressFeedbackAniPlayer = null;
                }

                // Unsubscribing before base disposal stops direction callbacks from reaching a
                // disposed control.
                UIDirectionChangedEvent -= OnUIDirectionChangedEvent;

                tapGestrueDector.Detected -= OnTapGestrueDetected;
                tapGestrueDector.Dispose();
                tapGestrueDector = null;

            }
            // The base class is disposed last, after this class has released its own players and
            // detectors.
            base.Dispose(type);
        }

        /// <summary>
        /// set new control attributes to update control
        /// </summary>
        /// <param name="attrs">control attributes</param>
        /// <since_tizen> 3 </since_tizen>
        protected override void OnUpdate(Control.Attributes attrs)
        {
            // The first attributes are adopted unconditionally, with a forced redraw so the icon
            // matches the current check and enable flags.
            if (this.attrs == null)
            {
                TNLog.I("Set new attributes");
                this.attrs = attrs;
                InitialAttributes(attrs as Attributes);

                UpdateState(currentState, true, true);
            }
            else
            {
                Attributes selectionAttrs = this.attrs as Attributes;
                Attributes newAttrs = attrs as Attributes;
                Attributes controlAttrs = newAttrs;
                // Later updates are applied only when the new object is a Selection.Attributes and
                // a different reference. Passing the same instance again does nothing.
                if (newAttrs != null && selectionAttrs != controlAttrs)
                {
                    TNLog.I("Change attributes");
                    this.attrs = attrs;
                    // InitialAttributes only overwrites fields the new object sets, so values from
                    // earlier attributes remain where the new ones are null.
                    InitialAttributes(controlAttrs);
                    UpdateState(currentState, true, true);
                }
            }
        }

        /// <summary>
        /// The event of clicking control.
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        protected virtual void OnSelected()
        {

        }

        /// <summary>
        /// Only a player in the Playing state is cancelled; null or idle players are left alone.
        /// </summary>
        private void StopAnimationPlayer(AnimationPlayer player)
        {
            if (player != null && player.State == AnimationPlayer.States.Playing)
            {
                player.Stop(AnimationPlayer.EndActions.Cancel);
            }
        }


        /// <summary>
        /// Fades the background in on focus. The focus-out player is stopped first so the two
        /// opacity animations do not run at once.
        /// </summary>
        private void PlayFocusInMotion()
        {
            TNLog.I("Enter");
            if (bgImg == null)
            {
                TNLog.I("Background image is null");
                return;
            }

            StopAnimationPlayer(focusOutAniPlayer);

            if (focusInAniPlayer == null)
            {
                // The opacity animation is added only when the player is created, so later focus
                // gains replay the same animation.
                focusInAniPlayer = new AnimationPlayer(this, TVMotionType.FocusIn, AnimatorType.NUIAnimator);
                focusInAniPlayer.AnimateTo(bgImg, "Opacity", Constants.OPACITY_ORIGINAL, 0,
                    Constants.DURATION_APPEAR_OPACITY, AnimationCurve.Basic);
            }
            focusInAniPlayer.Play();
        }

        /// <summary>
        /// Mirrors the focus-in motion, fading the background towards Constants.OPACITY_HIDE after
        /// stopping any focus-in playback.
        /// </summary>
        private void PlayFocusOutMotion()
        {
            TNLog.I("Enter");
            if (bgImg == null)
            {
                return;
            }

            StopAnimationPlayer(focusInAniPlayer);

            if (focusOutAniPlayer == null)
            {
                focusOutAniPlayer = new AnimationPlayer(this, TVMotionType.FocusOut, AnimatorType.NUIAnimator);
                focusOutAniPlayer.AnimateTo(bgImg, "Opacity", Constants.OPACITY_HIDE, 0,
                    Constants.DURATION_APPEAR_OPACITY, AnimationCurve.Basic);
            }
            focusOutAniPlayer.Play();
        }

        private void OnFocusOutFinished(object sender, EventArgs e)
        {
            // Applies the current state's background image and bounds after the fade-out, when
            // those were not updated by the state change itself.
            UpdateBGImg(currentState);
            UpdateBgPosSize();
        }

        private void OnFocusGained(object sender, EventArgs e)
        {
            TNLog.I("Enter");
            // The navigation sound is played even when the control is disabled.
            AudioFeedback.Instance.Play(AudioFeedback.Pattern.MoveNavigation);
            // Matching the snapshot to the live value keeps a focus change from being treated as a
            // check change, so no check animation or CheckChanged event results.
            oldCheckState = CheckState;

            isFocused = true;
            States target;
            if (!isEnable)
            {
                target = States.DisabledFocused;
            }
            else
            {
                target = States.Focused;
            }
            UpdateState(target, isBgUpdate: true);

            if (bgImg != null)
            {
                // Opacity is reset to 0 so the fade-in starts from invisible on every focus gain.
                bgImg.Opacity = 0; // reset opacity for loop Animation
                PlayFocusInMotion();
            }
        }

        private void OnFocusLost(object sender, EventArgs e)
        {
            TNLog.I("Enter");
            // Same as on focus gain: the snapshot is synced so only a StateChanged event can
            // result.
            oldCheckState = CheckState;

            isFocused = false;
            States target;
            if (!isEnable)
            {
                target = States.Disabled;
            }
            else
            {
                target = States.Normal;
            }
            if (bgImg != null)
            {
                // With a background, its image and bounds are not updated here, so the focused
                // background stays in place while the fade-out plays.
                UpdateState(target, isBgUpdate:false);
            }
            else
            {
                UpdateState(target, isBgUpdate: true);
            }
            if (bgImg != null)
            {
                PlayFocusOutMotion();
            }
        }

        /// <summary>
        /// OnKeyEvent
        /// </summary>
        /// <param name="e">the key event information</param>
        /// <since_tizen> 3 </since_tizen>
        bool OnKeyEvent(object o, View.KeyEventArgs e)
        {
            // Only a Return key press counts, and only on key down; the select sound plays even
            // when disabled, but OnSelected runs only while enabled.
            if (e.Key.State == Key.StateType.Down)
            {
                if (e.Key.KeyPressedName == "Return")
                {
                    TNLog.I("Return key pressed");

                    AudioFeedback.Instance.Play(AudioFeedback.Pattern.Select);
                    if (isEnable)
                    {
                        OnSelected();
                    }
                }
            }
            // Always returns false, so the key event is never marked as consumed here.
            return false;
        }

        /// <summary>
        /// set control attributes
        /// </summary>
        /// <param name="attr"></param>
        /// <since_tizen> 3 </since_tizen>
        void InitialAttributes(Attributes attr)
        {
            // A null attribute object is only logged, and every field keeps its current value.
            if (attr == null)
            {
                TNLog.E("attr is null");
            }
            else
            {
                if (attr.BoxSize != null)
                {
                    boxSize = attr.BoxSize;
                }
                if (attr.BackgroundColor != null)
                {
                    bgColor = attr.BackgroundColor;
                }
                if (attr.TextAttributes != null)
                {
                    // Array Clone copies only the outer array, so the element objects are shared
                    // with the caller's attributes.
                    textAttr = (TextAttributes[])attr.TextAttributes.Clone();
                }

                // This and spacing are assigned unconditionally, so they always take the new
                // object's values, unlike the null-guarded fields.
                enableMultiline = attr.EnableMultilineTextState;
                if (attr.CheckImageAttributes != null)
                {
                    checkImgAttr = (ImageAttributes)attr.CheckImageAttributes.Clone();
                }
                if (attr.UnCheckImageAttributes != null)
                {
                    unCheckImgAttr = (ImageAttributes)attr.UnCheckImageAttributes.Clone();
                }
                if (attr.DisabledCheckImageAttributes != null)
                {
                    disabledCheckImgAttr = (ImageAttributes)attr.DisabledCheckImageAttributes.Clone();
                }
                if (attr.DisabledUnCheckImageAttributes != null)
                {
                    disabledUnCheckImgAttr = (ImageAttributes)attr.DisabledUnCheckImageAttributes.Clone();
                }
                if (attr.BackgroundImageAttributes != null)
                {
                    bgImgAttr = (ImageAttributes[])attr.BackgroundImageAttributes.Clone();
                }
                if (attr.BackgroundImageSpritSize != null)
                {
                    // Only the outer array is copied; the inner per-state float arrays are shared
                    // with the caller's object.
                    bgImgSpritSize = (float[][])attr.BackgroundImageSpritSize.Clone();
                }
                if (attr.CheckInImageArray != null)
                {
                    checkInAniImgsUrl = (string[])attr.CheckInImageArray.Clone();
                }
                if (attr.CheckOutImageArray != null)
                {
                    checkOutAniImgsUrl = (string[])attr.CheckOutImageArray.Clone();
                }
                if (attr.Padding != null)
                {
                    padding = (float[])attr.Padding.Clone();
                }
                if (attr.ScaleFactor != null)
                {
                    scaleFactor = attr.ScaleFactor;
                }
                spacing = attr.Spacing;
            }
        }

        /// <summary>
        /// component init
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        void Initialize()
        {
            // Builds the child views in drawing order: background first, then icon, frame view and
            // text. The first UpdateState must run after all of them exist, because layout reads
            // the icon and label sizes.
            PivotPoint = PivotPoint.Center;
            uiDirection = SystemProperty.Instance.UIDirection;

            // The background view exists only when per-state background attributes were supplied,
            // and only then is the control made focusable here.
            if (bgImgAttr != null)
            {
                bgImg = new ImageView();
                Add(bgImg);
                Focusable = true;
            }

            selectionImg = new ImageView();
            Add(selectionImg);
            // The icon starts with the unchecked image because isChecked is false initially.
            UpdateSelectionImg(unCheckImgAttr);
            selectionImg.RaiseToTop();

            frameImg = new ImageView();
            Add(frameImg);
            if (bgColor != null)
            {
                BackgroundColor = bgColor;
            }

            // The label and the tap detector are created together, so Dispose can reach the
            // detector when the label exists.
            if (textAttr != null)
            {
                selectionText = new TextLabel();
                selectionText.MatchSystemLanguageDirection = true;
                Add(selectionText);
                tapGestrueDector = new TapGestureDetector();
                tapGestrueDector.Attach(this);
                tapGestrueDector.Detected += OnTapGestrueDetected;
            }

            // The frame animation targets frameImg, which PlayCheckAni raises and shows during a
            // check change.
            frameAni = new FrameAnimation();
            frameAni.Attach(frameImg);

            FocusGained += OnFocusGained;
            FocusLost += OnFocusLost;

            KeyEvent += OnKeyEvent;

            // First render in Normal state, with background and layout computed against the
            // current size.
            UpdateState(States.Normal, isBgUpdate: true);

            if (boxSize != null)
            {
                // Assigning the box size goes through the Size setter, which relayouts only when
                // the size differs.
                Size = boxSize;
            }

            UIDirectionChangedEvent += OnUIDirectionChangedEvent;
        }

        private void OnTapGestrueDetected(object source, DetectedEventArgs e)
        {
            TapGesture tap = e.TapGesture;
            // Only single taps select, and only while the control is enabled.
            if (1 == tap.NumberOfTaps)
            {
                if (isEnable)
                {
                    OnSelected();
                }
            }
        }

        /// <summary>
        /// Recomputes only X positions when the direction flips, leaving Y untouched. Example in
        /// RTL: width 400, padding 20, icon 40, spacing 10, text 310 gives text x = 20 and icon and
        /// frame x = 340.
        /// </summary>
        void LayoutContents(UIDirection direction)
        {
            if (direction == UIDirection.LTR)
            {
                selectionText.PositionX = padding[UIPaddingPropertyType.Left] + selectionImg.SizeWidth + spacing;
                selectionImg.PositionX = padding[UIPaddingPropertyType.Left];
                frameImg.PositionX = selectionImg.PositionX;
            }
            else
            {
                selectionText.PositionX = Size.Width - padding[UIPaddingPropertyType.Left] - selectionImg.SizeWidth - spacing - selectionText.SizeWidth;
                selectionImg.PositionX = Size.Width - padding[UIPaddingPropertyType.Left] - selectionImg.SizeWidth;
                frameImg.PositionX = selectionImg.PositionX;
            }
        }

        void OnUIDirectionChangedEvent(object sender, DirectionChangedEventArgs e)
        {
            // A notification that repeats the current direction is ignored, so no relayout
            // happens.
            if (uiDirection == e.ParentUIDirection)
            {
                return;
            }
            uiDirection = e.ParentUIDirection;
            TNLog.I("UIDirection callback, uiDirection = " + uiDirection);
            LayoutContents(uiDirection);
        }
    }
}
