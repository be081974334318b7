using System;
using System.Collections.Generic;
using System.ComponentModel;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.NUI
{
    /// <summary>
    /// Button class represents a graphical 2D component that can respond to different state.
    /// The user can tap the button to perform an action.
    /// </summary>
    public class Button : Control
    {
        #region enums of button state and tooltip position
        /// <summary>
        /// An enumeration of all possible states of the Button
        /// </summary>
        public enum States
        {
            /// <summary>
            /// Normal, this button has input focus and isn't currently highlighted.
            /// </summary>
            Normal = 0,
            /// <summary>
            /// Focused, input focus and is highlighted.
            /// </summary>
            Focused = 1,
            /// <summary>
            /// Disabled, doesn't have input focus and can't be highlighted.
            /// </summary>
            Disabled = 2,
            /// <summary>
            /// Disabled_focused, doesn't have input focus and can't be highlighted
            /// but have focus attribute.
            /// </summary>
            Disabled_focused = 3,
            /// <summary>
            /// Selected, this button has input focus and isn't currently highlighted.
            /// </summary>
            Selected = 4,
            /// <summary>
            /// StateAll, this is for text attribute and image attributes.
            /// </summary>
            StateAll,
        }

        /// <summary>
        /// An enumeration of possible positions of a tooltip.
        /// </summary>
        public enum TooltipPosition
        {
            /// <summary>
            /// The tooltip is at the top center of the button.
            /// </summary>
            TopCenter,
            /// <summary>
            /// The tooltip is at the bottom center of the button.
            /// </summary>
            BottomCenter
        }
        #endregion enums of button state and tooltip position

        #region attribute of button
        /// <summary>
        /// Attributes class defines characteristics of a Button.
        /// Attributes class contains the data for initializing a Button and
        /// it is used by the Styling in TV. Which allows you to specify styling
        /// attributes at application and style level.
        /// </summary>
        public class Attributes : Control.Attributes
        {
            /// <summary>
            /// Describes all the attributes of background image.
            /// </summary>
            public ImageAttributes BGAttrs;

            /// <summary>
            /// Describes all the attributes of text.
            /// </summary>
            public TextAttributes TextAttrs;

            /// <summary>
            /// Describes all the attributes of icon image.
            /// </summary>
            public ImageAttributes IconAttrs;

            /// <summary>
            /// Describes the attributes of tooltip.
            /// </summary>
            public Tooltip.Attributes TooltipAttrs;

            /// <summary>
            /// The gap between tooltip and button
            /// </summary>
            public float? TooltipGapToButton;

            /// <summary>
            /// Per-state arrays are indexed by the numeric value of States, Normal 0 to Selected 4,
            /// so five slots cover every state below StateAll.
            /// </summary>
            internal ImageAttributes[] BGAttrsArry = new ImageAttributes[5];
            internal TextAttributes[] TextAttrsArry = new TextAttributes[5];
            internal ImageAttributes[] IconAttrsArry = new ImageAttributes[5];

            /// Common interface for clone attributes, so default constructor is require.
            public Attributes()
            {
            }

            /// <summary>
            /// Initializing a new instance of Attributes from an existing instance.
            /// </summary>
            /// <param name="attrs">Existing instance of Attributes.</param>
            public Attributes(Attributes attrs) : base(attrs)
            {
                if (attrs == null)
                    return;

                if (attrs.BGAttrs != null)
                    BGAttrs = attrs.BGAttrs.Clone() as ImageAttributes;
                if (attrs.TextAttrs != null)
                    TextAttrs = attrs.TextAttrs.Clone() as TextAttributes;
                if (attrs.IconAttrs != null)
                    IconAttrs = attrs.IconAttrs.Clone() as ImageAttributes;
                if (attrs.TooltipAttrs != null)
                    TooltipAttrs = attrs.TooltipAttrs.Clone() as Tooltip.Attributes;
                TooltipGapToButton = attrs.TooltipGapToButton;

                // Array.Clone copies the array itself, but the per-state entries are the same
                // objects as in attrs, unlike the single attributes above, which are cloned.
                if (attrs.BGAttrsArry != null)
                    BGAttrsArry = attrs.BGAttrsArry.Clone() as ImageAttributes[];
                if (attrs.TextAttrsArry != null)
                    TextAttrsArry = attrs.TextAttrsArry.Clone() as TextAttributes[];
                if (attrs.IconAttrsArry != null)
                    IconAttrsArry = attrs.IconAttrsArry.Clone() as ImageAttributes[];
            }

            /// <summary>
            /// Cloning this Attributes.
            /// </summary>
            public override Control.Attributes Clone()
            {
                return new Attributes(this);
            }

        }
        #endregion Attributes class of button


        #region private members, button's temp state
        private EventHandler<ClickEventArgs> clickCallbacks;
        private EventHandler<StatesChangeEventArgs> statesChangeHander;
        /// <summary>
        /// Sized by StateAll, which follows Selected and is therefore 5, one slot per real state.
        /// </summary>
        private ImageAttributes[] bgAttrsArry = new ImageAttributes[(int)States.StateAll];
        private TextAttributes[] textAttrsArry = new TextAttributes[(int)States.StateAll];
        private ImageAttributes[] iconAttrsArry = new ImageAttributes[(int)States.StateAll];
        private States currentState = States.Normal;
        private bool isEnable = true;

        private bool isShowTooltip = false;

        bool isRTL;

        Dictionary<KeyValuePair<States, States>, Action> stateActionTable;

        private TapGestureDetector tapGestureDetector;

        // components:
        private ImageView bgImage = null;
        private ImageView btnIcon = null;
        private TextLabel btnText = null;
        private Tooltip toolTip = null;

        // animation parameters
        private float tooltipGapToBtn = 0.0f;
        private uint tooltipDuration = 0;
        private TooltipPosition tooltipPosition = TooltipPosition.BottomCenter;

        #region animation player of button
        private AnimationPlayer focusInAniPlayer;
        private AnimationPlayer focusOutAniPlayer;
        private AnimationPlayer dimInAniPlayer;
        private AnimationPlayer dimOutAniPlayer;
        private AnimationPlayer pressFeedbackAniPlayer;
        #endregion animation player of button
        #endregion private members, button's temp state


        #region constructors, properties and methods of button
        /// <summary>
        /// The basic constructor. This constructor is called by classes that derived from Button.
        /// </summary>
        public Button()
        {
            Initialize();
        }

        /// <summary>
        /// Creates a button from attributes
        /// </summary>
        /// <param name="attrs">Button attributes class</param>
        public Button(Attributes attrs = null) : base(attrs)
        {
            TNLog.I($"[{Name}] [------enter into button constructor with attribute parameter");
            Initialize();
        }

        /// <summary>
        /// Creates a button with a specified style
        /// </summary>
        public Button(string style) : base(style)
        {
            TNLog.I($"[{Name}] [------enter into button constructor with style : " + style);
            Initialize();
        }

        /// <summary>
        /// Event for clicked signal which can be used to subscribe/unsubscribe the event handler
        /// provided by the user.
        /// </summary>
        public event EventHandler<ClickEventArgs> ClickedEvent
        {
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
        /// Event for StateChanged signal which can be used to subscribe/unsubscribe the event handler
        /// provided by the user.
        /// </summary>
        public event EventHandler<StatesChangeEventArgs> StateChangedEvent
        {
            add
            {
                statesChangeHander += value;
            }

            remove
            {
                statesChangeHander -= value;
            }
        }

        /// <summary>
        /// Enabling/disabling the effect of click.
        /// </summary>
        public bool StateEnable
        {
            get
            {
                return isEnable;
            }
            set
            {
                // Sets both the flag and the matching state immediately, choosing the focused
                // variant when the button holds focus so the tooltip and marquee rules follow.
                if (value)
                {
                    isEnable = true;
                    if (IsFocused)
                    {
                        UpdateState(States.Focused);
                    }
                    else
                    {
                        UpdateState(States.Normal);
                    }
                }
                else
                {
                    isEnable = false;
                    if (IsFocused)
                    {
                        UpdateState(States.Disabled_focused);
                    }
                    else
                    {
                        UpdateState(States.Disabled);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the current state of the button.
        /// </summary>
        public States CurrentState
        {
            get
            {
                return this.currentState;
            }
        }

        /// <summary>
        /// Text string of this button
        /// </summary>
        public string Text
        {
            get
            {
                return btnText.Text;
            }
            set
            {
                if (btnText != null)
                {
                    btnText.Text = value;
                    UpdateTextAttrsArry(currentState);
                    // update voice texts when text changed.
                    VoiceTexts = new string[] { value };
                }
            }
        }
        /// <summary>
        /// Indicates whether this button is enable markup text.
        /// </summary>
        public bool EnableTextMarkup
        {
            get
            {
                return btnText.EnableMarkup;
            }
            set
            {
                if (btnText != null)
                {
                    btnText.EnableMarkup = value;
                }
            }
        }

        /// <summary>
        /// Translatable text of this button
        /// </summary>
        public string TranslatableText
        {
            get
            {
                return btnText.TranslatableText;
            }
            set
            {
                btnText.TranslatableText = value;
            }
        }

        /// <summary>
        /// Image URL string of this button
        /// </summary>
        public string IconURL
        {
            get
            {
                return btnIcon.ResourceUrl;
            }
            set
            {
                if (btnIcon != null)
                {
                    btnIcon.ResourceUrl = value;
                }
            }
        }

        /// <summary>
        /// The size of this button's icon. You can set the component of this Size2D structure in order to reset the icon   Size2D.width or Size2D.height.
        /// Search the icon's settingSize in styles for more information.
        /// </summary>
        public Size IconSize
        {
            get
            {
                return btnIcon.Size;
            }
            set
            {
                if (value == null)
                {
                    TNLog.E($"Set null value to the size of icon!");
                    throw new InvalidOperationException("Wrong size value of icon. It shoud be a not-null value!");
                }
                if (btnIcon != null)
                {
                    btnIcon.Size = new Size(value.Width, value.Height, 0);
                    TNLog.I($"[{Name}] UpdateState TextAttr  btnIcon.SizeHeight : {btnIcon.SizeHeight}  btnIcon.SizeWidth : {btnIcon.SizeWidth}");
                }
            }
        }

        /// <summary>
        /// Text string of this button tooltip
        /// </summary>
        public string TooltipsText
        {
            get
            {
                if (toolTip != null)
                {
                    return toolTip.Text;
                }
                return null;
            }
            set
            {
                /// If this button tooltip doesn't exist and the TooltipsText is valid.
                /// The tooltip will be created in the beginning with TooltipsText not in the styles.
                if (toolTip != null)
                {
                    if (toolTip.Text == value)
                    {
                        return;
                    }
                    /// If this button tooltip exists and the TooltipsText is valid, the tooltip will be updated with TooltipsText.
                    /// If this button tooltip is hidden before setting new TooltipsText, the tooltip will be hidden.
                    /// else the tooltip can be shown.
                    if (value == "" || value == null)
                    {
                        DisposeTooltip();
                        return;
                    }
                }
                else
                {
                    if (value == "" || value == null)
                    {
                        return;
                    }
                    CreateTooltip();
                    // A new tooltip starts hidden and appears only on focus or through
                    // ShowTooltip.
                    toolTip.Hide();
                    TNLog.I($"[{Name}] enter into button TooltipsText");
                }

                toolTip.Text = value;
                toolTip.IsNaturalWidth = true;
                TNLog.I($"[{Name}] enter into button TooltipText toolTip.Text : " + toolTip.Text);

                /// When the button is in Focused/Disabled_focused state and the tooless is hidden, the state of tooltip's position need reset.
                SetTooltipPosition(tooltipPosition);
            }
        }

        /// <summary>
        /// The position of tooltip about this button.
        /// There are two kinds of tooltip position, one is TopCenter, the other is BottomCenter.
        /// </summary>
        public TooltipPosition TooltipsPosition
        {
            get
            {
                return tooltipPosition;
            }
            set
            {
                tooltipPosition = value;
                TNLog.I($"[{Name}] enter into button TooltipsPosition tooltipPosition : {tooltipPosition}");
                if (toolTip != null)
                {
                    SetTooltipPosition(tooltipPosition);
                }
            }
        }

        /// <summary>
        /// The duration of this button's tooltip
        /// </summary>
        public uint TooltipDuration
        {
            get
            {
                return tooltipDuration;
            }
            set
            {
                tooltipDuration = value;
                TNLog.I($"[{Name}] enter into button  tooltipDuration : {tooltipDuration}");
            }
        }

        /// <summary>
        /// The EnlargeType for enlarging component.
        /// </summary>
        public new EnlargeType EnlargeType
        {
            get
            {
                return base.EnlargeType;
            }
            set
            {
                base.EnlargeType = value;
                if (toolTip != null)
                {
                    toolTip.EnlargeType = value;
                }
            }
        }

        /// <summary>
        /// Show the tooltip about this button.
        /// </summary>
        public void ShowTooltip()
        {
            if (toolTip != null)
            {
                isShowTooltip = true;
                toolTip.Show();
            }
        }

        /// <summary>
        /// Hide the tooltip about this button.
        /// </summary>
        public void HideTooltip()
        {
            if (toolTip != null)
            {
                isShowTooltip = false;
                toolTip.Hide();
            }
        }

        /// <summary>
        /// When button size changed, the parts of button size should be changed to fit new size.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected override void OnEnlargeChanged(object sender, EventArgs e)
        {
            /// When button size changed, the tooltip has to changed at the same time if the tooltip exists.
            base.OnEnlargeChanged(sender, e);
            if (toolTip != null)
            {
                SetTooltipPosition(tooltipPosition);
            }
            // Focus motions are rescaled only for EnlargeType.All, matching the scaling chosen in
            // CreateAnimation.
            if (EnlargeType == EnlargeType.All)
            {
                focusInAniPlayer.EnlargeUpdate(AccessibilityManager.Instance.Enlarge);
                focusOutAniPlayer.EnlargeUpdate(AccessibilityManager.Instance.Enlarge);
            }
        }

        /// <summary>
        /// Dispose button and release its resources.
        /// </summary>
        /// <param name="type">Dispose types.</param>
        protected override void Dispose(DisposeTypes type)
        {
            if (disposed)
            {
                return;
            }

            // Child views, gesture detector and animation players are released only for explicit
            // disposal; other dispose types leave them to the base class.
            if (type == DisposeTypes.Explicit)
            {
                /// Called by User
                /// Release your own managed resources here.
                /// You should release all of your own disposable objects here.
                AddedToWindow -= new EventHandler(OnWindowConnection);
                UIDirectionChangedEvent -= OnUIDirectionChangedEvent;

                tapGestureDetector.Detected -= OnTapGestureDetected;
                tapGestureDetector.Detach(this);
                tapGestureDetector.Dispose();

                //Release animation players
                if (focusInAniPlayer != null)
                {
                    focusInAniPlayer.Stop();
                    focusInAniPlayer.Clear();
                    focusInAniPlayer.Dispose();
                    focusInAniPlayer = null;
                }

                if (focusOutAniPlayer != null)
                {
                    focusOutAniPlayer.Stop();
                    focusOutAniPlayer.Clear();
                    focusOutAniPlayer.Dispose();
                    focusOutAniPlayer = null;
                }

                if (dimInAniPlayer != null)
                {
                    dimInAniPlayer.Stop();
                    dimInAniPlayer.Clear();
                    dimInAniPlayer.Dispose();
                    dimInAniPlayer = null;
                }

                if (dimOutAniPlayer != null)
                {
                    dimOutAniPlayer.Stop();
                    dimOutAniPlayer.Clear();
                    dimOutAniPlayer.Dispose();
                    dimOutAniPlayer = null;
                }

                if (pressFeedbackAniPlayer != null)
                {
                    pressFeedbackAniPlayer.Stop();
                    pressFeedbackAniPlayer.Clear();
                    pressFeedbackAniPlayer.Dispose();
                    pressFeedbackAniPlayer = null;
                }

                if (bgImage != null)
                {
                    this.Remove(bgImage);
                    bgImage.Dispose();
                    bgImage = null;
                }

                if (btnText != null)
                {
                    this.Remove(btnText);
                    btnText.Dispose();
                    btnText = null;
                }

                if (btnIcon != null)
                {
                    this.Remove(btnIcon);
                    btnIcon.Dispose();
                    btnIcon = null;
                }

                // Tooltip lives in the parent, not in this button, so it is removed from there
                // before it is disposed.
                DisposeTooltip();
            }

            base.Dispose(type);
        }

        /// <summary>
        /// Update the style of button when control Update.
        /// </summary>
        /// <param name="attrs">Attributes to replace current attributes.</param>
        protected override void OnUpdate(Control.Attributes attrs)
        {
            TNLog.I($"[{Name}] enter into button  OnUpdate");

            if (this.attrs == null)
            {
                /// First Initalizing, set attributes.
                TNLog.I($"[{Name}] this.attrs == null");
                // On the first update the attributes are stored before they are applied, so later
                // calls can tell a new attributes object from the current one.
                this.attrs = attrs;
                SetAttributes(attrs as Attributes);
                // Dimming is applied only on this first pass, so a button created disabled starts
                // with its icon and text dimmed without playing an animation.
                EnsureDim();
            }
            else
            {
                /// When parent calls each control's Update for refreshing control.
                /// oldAttrs is current button's attributes.
                /// attrs is new button's attributes which will replace the old attributes.
                TNLog.I($"[{Name}] this.attrs != null");
                Attributes oldAttrs = this.attrs as Attributes;
                Attributes tmpAttrs = attrs as Attributes;
                Attributes newAttrs = tmpAttrs;

                if (tmpAttrs != null)
                {
                    // Identical attribute objects are not reapplied; UpdateState below still runs,
                    // so the current state's style is reapplied.
                    if (oldAttrs == newAttrs)
                    {
                        // do not update self
                    }
                    else
                    {

                        SetAttributes(newAttrs);
                    }
                }
            }
            UpdateState(currentState);
            TNLog.I($"[{Name}] enter into button  OnUpdate finished!");
        }

        /// <summary>
        /// Update the style of button when control  state change.
        /// If targetState is the same as the current state of button, we don't change the current state of button.
        /// </summary>
        protected virtual void UpdateState(States targetState)
        {
            TNLog.I($"[{Name}][{ID}] enter into UpdateState  targetState : {targetState}");
            States preState = currentState;
            // currentState is changed before the text update and the event, so both see
            // targetState while preState keeps the old value for the motion lookup.
            currentState = targetState;


            /// update bgImage
            if (bgAttrsArry[(int)targetState] != null)
            {
                ImageAttributes bgAttrs = bgAttrsArry[(int)targetState];

                if (bgAttrs != null)
                {
                    TNLog.I($"[{Name}]UpdateState BackgroundInfo  bgImage.ResourceUrl : {bgImage.ResourceUrl}");
                    Control.ApplyAttributes(bgImage, bgAttrs);
                }
            }

            /// update text
            UpdateTextAttrsArry(targetState);

            /// update btnIcon
            if (iconAttrsArry[(int)targetState] != null)
            {
                TNLog.I($"[{Name}] UpdateState IconAttr");
                ImageAttributes iconAttrs = iconAttrsArry[(int)targetState];

                if (iconAttrs != null)
                {
                    if (btnIcon.ResourceUrl != null && btnIcon.ResourceUrl != "")
                    {
                        TNLog.I($"[{Name}] btnIcon.ResourceUrl  : {btnIcon.ResourceUrl}");
                        /// Keeping the current ResourceUrl and Size for next changing.
                        iconAttrs.ResourceURL = btnIcon.ResourceUrl;
                    }
                    // A zero width or height is treated as unset, so the style's own size is
                    // applied in that case.
                    if (btnIcon.Size != null && btnIcon.SizeHeight != 0 && btnIcon.SizeWidth != 0)
                    {
                        TNLog.I($"[{Name}] btnIcon.SizeHeigh : {btnIcon.SizeHeight}, btnIcon.SizeWidth : {btnIcon.SizeWidth}");
                        /// Keeping the current ResourceUrl and Size for next changing.
                        iconAttrs.Size = new Size(btnIcon.SizeWidth, btnIcon.SizeHeight, 0);
                    }
                    Control.ApplyAttributes(btnIcon, iconAttrs);
                    // Re-mirrors the icon after the style resets its position, so RTL layout
                    // survives every state change.
                    btnIcon.PositionX = GetViewPositionX(btnIcon, btnIcon.PositionX);
                }
            }
            // Raising the icon keeps it drawn above the background and text after their attributes
            // are applied.
            btnIcon.RaiseToTop();

            /// Play focus animation.
            /// when eixting from the button's state, it will stop animation automatically.
            PlayMotion(preState, targetState);

            TNLog.I($"[{Name}] end button  UpdateState!");

            /// Send StateChangedEvent
            TNLog.I($"[{Name}] StateChangedEvent before");
            StatesChangeEventArgs eventArgs = new StatesChangeEventArgs();
            eventArgs.PreviousState = preState;
            eventArgs.CurrentState = targetState;
            // The event fires on every call, including when targetState equals the previous state.
            StatesChangeHandler(this, eventArgs);
            TNLog.I($"[{Name}] StateChangedEvent end!!");
        }

        /// <summary>
        /// Set the style of button when control Update.
        /// </summary>
        /// <param name="attrs">Attributes to replace current attributes.</param>
        protected void SetAttributes(Attributes attrs)
        {
            TNLog.I($"[{Name}] enter into button SetAttribute");

            /// State attributes
            for (int i = 0; i < (int)States.StateAll; i++)
            {
                // With null attributes every slot keeps a fresh empty attributes object instead of
                // null.
                bgAttrsArry[i] = new ImageAttributes();
                if (attrs != null)
                {
                    // The length check allows attribute arrays shorter than the five states;
                    // missing entries fall back to the shared value.
                    if (attrs.BGAttrsArry.Length > i && attrs.BGAttrsArry[i] != null)
                    {
                        // The slot holds the same object as the attributes, so the write-backs of
                        // text, icon URL and size in UpdateState change that attributes object as
                        // well.
                        bgAttrsArry[i] = attrs.BGAttrsArry[i];
                    }
                    else
                    {
                        bgAttrsArry[i] = attrs.BGAttrs;
                    }
                }

                textAttrsArry[i] = new TextAttributes();
                if (attrs != null)
                {
                    if (attrs.TextAttrsArry.Length > i && attrs.TextAttrsArry[i] != null)
                    {
                        textAttrsArry[i] = attrs.TextAttrsArry[i];
                    }
                    else
                    {
                        textAttrsArry[i] = attrs.TextAttrs;
                    }
                }

                iconAttrsArry[i] = new ImageAttributes();
                if (attrs != null)
                {
                    if (attrs.IconAttrsArry.Length > i && attrs.IconAttrsArry[i] != null)
                    {
                        iconAttrsArry[i] = attrs.IconAttrsArry[i];
                    }
                    else
                    {
                        iconAttrsArry[i] = attrs.IconAttrs;
                    }
                }
            }

            if (attrs != null && attrs.TooltipAttrs != null)
            {
                /// Button can has own tooltip attributes in styles.
                if (toolTip != null)
                {
                    toolTip.Update(attrs.TooltipAttrs);
                    toolTip.RaiseToTop();
                }
            }
            if (attrs != null && attrs.TooltipGapToButton != null)
            {
                tooltipGapToBtn = attrs.TooltipGapToButton.Value;
                TNLog.I($"[{Name}] enter into button BottomCenter tooltipGapToBtn : {tooltipGapToBtn}");
            }
            if (toolTip != null)
            {
                SetTooltipPosition(tooltipPosition);
            }
            TNLog.I($"[{Name}] enter into button SetAttribute end");
        }
        #endregion constructors, properties and methods of button


        #region related to key board, window, mouse
        /// <summary>
        /// When the button lost focus, the button should be in normal state and hide tooltip.
        /// </summary>
        public override void OnFocusLost()
        {
            TNLog.I($"[{Name}] enter into button OnFocusLost");
            if (isEnable)
            {
                UpdateState(States.Normal);
            }
            else
            {
                UpdateState(States.Disabled);
            }
            HideTooltips();
        }

        /// <summary>
        ///  When the button gain focus, the button should be in focused state and show tooltip.
        /// </summary>
        public override void OnFocusGained()
        {
            TNLog.I($"[{Name}] enter into button OnFocusGained");
            AudioFeedback.Instance.Play(AudioFeedback.Pattern.MoveNavigation);
            if (isEnable)
            {
                UpdateState(States.Focused);
            }
            else
            {
                UpdateState(States.Disabled_focused);
            }
            ShowTooltips();
        }

        /// <summary>
        /// This method is used to receive notifications when this button receives a key event from key board.
        /// </summary>
        /// <param name="key">Received key event</param>
        /// <returns>Always returns false, so the key event is not consumed.</returns>
        /// <endocde>
        /// if(button1.OnKey(key_instance))
        /// {
        ///      return true;
        /// }
        /// </endocde>
        public override bool OnKey(Key key)
        {
            TNLog.I($"[{Name}] enter into button OnKey");
            Key.StateType state = key.State;
            if (state == Key.StateType.Down)
            {
                if (key.KeyPressedName == "Return")
                {
                    TNLog.I($"[{Name}] enter into button OnKey Return");
                    // Return acts only in Focused; in Disabled_focused or any other state the key
                    // is ignored, and it is never consumed, so parents still receive it.
                    if (currentState == States.Focused)
                    {
                        OnEnterKey(currentState);
                        ClickEventArgs eventArgs = new ClickEventArgs();
                        eventArgs.EventKey = key;
                        eventArgs.clickType = ClickType.Key;
                        ClickHandler(eventArgs);
                    }
                    return false;
                }
            }
            return false;
        }

        /// <summary>
        /// Dispaly tooltip on the screen when this button added to the window.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// <endocde>
        /// button1.AddedToWindow+=OnWindowConnection;
        /// </endocde>
        public void OnWindowConnection(object sender, EventArgs e)
        {
            TNLog.I($"[{Name}] enter into button OnStageConnection");
            Tizen.NUI.Container cParent = this.GetParent();
            if (cParent == null)
            {
                TNLog.E($"[{Name}] parent is null, abnormal!!");
                return;
            }
            if (toolTip != null)
            {
                cParent.Add(toolTip);
            }
        }

        /// <summary>
        /// Called when the Return key is pressed on the focused button.
        /// Plays the select sound and the press feedback animation.
        /// </summary>
        /// <param name="currentState">The current state of the button.</param>
        protected virtual void OnEnterKey(States currentState)
        {
            TNLog.I($"[{Name}] enter into button OnEnterKey");
            AudioFeedback.Instance.Play(AudioFeedback.Pattern.Select);
            PlayPressFeedbackMotion();
        }
        #endregion related to key board, window, mouse


        #region extra methods for button
        private void Initialize()
        {
            TNLog.I($"[{Name}] enter into button Initialize");
            PositionUsesPivotPoint = false;
            ParentOrigin = ParentOrigin.TopLeft;
            PivotPoint = PivotPoint.Center;
            isRTL = SystemProperty.Instance.UIDirection == UIDirection.RTL;

            // Maps each (from, to) state pair to the motion it plays; PlayMotion does nothing for
            // a pair not listed here, such as Normal to Selected.
            stateActionTable = new Dictionary<KeyValuePair<States, States>, Action>()
            {
                { new KeyValuePair<States, States>(States.Normal, States.Focused), PlayFocusInMotion },
                { new KeyValuePair<States, States>(States.Focused, States.Normal), PlayFocusOutMotion },
                { new KeyValuePair<States, States>(States.Normal, States.Disabled), PlayDimInMotion },
                { new KeyValuePair<States, States>(States.Disabled, States.Normal), PlayDimOutMotion },
                { new KeyValuePair<States, States>(States.Selected, States.Disabled), PlayDimInMotion },
                { new KeyValuePair<States, States>(States.Focused, States.Selected), PlaySelectedInMotion },
                { new KeyValuePair<States, States>(States.Selected, States.Focused), PlaySelectedOutMotion },
                { new KeyValuePair<States, States>(States.Focused, States.Disabled_focused), PlayDimInMotion },
                { new KeyValuePair<States, States>(States.Disabled_focused, States.Focused), PlayDimOutMotion },
                { new KeyValuePair<States, States>(States.Disabled, States.Disabled_focused), PlayFocusInMotion },
                { new KeyValuePair<States, States>(States.Disabled_focused, States.Disabled), PlayFocusOutMotion }

            };


            CreateBgImage();
            CreateIcon();
            CreateText();
            CreateAnimation();

            AddedToWindow += new EventHandler(OnWindowConnection);
            UIDirectionChangedEvent += OnUIDirectionChangedEvent;

            tapGestureDetector = new TapGestureDetector();
            tapGestureDetector.Attach(this);
            tapGestureDetector.Detected += OnTapGestureDetected;
        }



        internal virtual void OnTap(States currentState)
        {

        }

        private void OnTapGestureDetected(object source, TapGestureDetector.DetectedEventArgs e)
        {
            // A disabled button ignores taps completely: no OnTap call, no focus change and no
            // click event.
            if (!StateEnable)
            {
                return;
            }

            OnTap(currentState);

            var eventArgs = new ClickEventArgs();
            eventArgs.clickType = ClickType.Touch;
            // Moves focus to the tapped button before the click handlers run, so they already see
            // it focused.
            TouchFocusManager.Instance.SetFocus(this, 0,0);

            ClickHandler(eventArgs);
        }

        private void CreateBgImage()
        {
            TNLog.I($"[{Name}] enter into button CreateBgImage");
            bgImage = new ImageView();
            bgImage.Name = "button background";
            this.Add(bgImage);
        }
        private void CreateIcon()
        {
            TNLog.I($"[{Name}] enter into button CreateIcon");
            if (btnIcon != null)
            {
                this.Remove(btnIcon);
            }
            btnIcon = new ImageView();
            btnIcon.Name = "button icon";
            this.Add(btnIcon);
        }
        private void CreateText()
        {
            TNLog.I($"[{Name}] enter into button CreateText");
            if (btnText != null)
            {
                this.Remove(btnText);
            }
            btnText = new TextLabel();
            btnText.Name = "button text";
            btnText.MatchSystemLanguageDirection = true;
            this.Add(btnText);
        }

        private void CreateAnimation()
        {
            TNLog.I($"[{Name}] enter into button CreateAnimation");
            /// Create AnimationPlayer for button focus in/out.
            focusInAniPlayer = new AnimationPlayer(this, TVMotionType.FocusIn);
            focusOutAniPlayer = new AnimationPlayer(this, TVMotionType.FocusOut);
            if (EnlargeType == EnlargeType.All)
            {
                focusInAniPlayer.EnlargeUpdate(AccessibilityManager.Instance.Enlarge);
                focusOutAniPlayer.EnlargeUpdate(AccessibilityManager.Instance.Enlarge);
            }

            // Dim motions act only on the text and icon, leaving the background at full opacity;
            // the list is built after CreateIcon and CreateText so both already exist.
            List<View> targetList = new List<View>();
            targetList.Add(btnText);
            targetList.Add(btnIcon);

            /// Create AnimationPlayer for button icon and text's dim in/out.
            dimInAniPlayer = new AnimationPlayer(targetList, TVMotionType.DimIn);
            dimOutAniPlayer = new AnimationPlayer(targetList, TVMotionType.DimOut);
            targetList.Clear();

            /// Create AnimationPlayer for button press_feedback.
            pressFeedbackAniPlayer = new AnimationPlayer(this, TVMotionType.PressFeedback);
        }

        private void PlayMotion(States srcState, States targetState)
        {
            TNLog.D($"[play motion : {srcState} -> {targetState}]");
            var crossStateKeyPair = new KeyValuePair<States, States>(srcState, targetState);
            if (stateActionTable.ContainsKey(crossStateKeyPair))
            {
                stateActionTable[crossStateKeyPair]();
            }
        }

        private void StopPlayer(AnimationPlayer player)
        {
            if (player != null && player.State == AnimationPlayer.States.Playing)
            {
                player.Stop();
            }
        }

        private void PlayFocusInMotion()
        {
            TNLog.I($"[{Name}] enter into button PlayFocusInMotion");
            StopPlayer(focusInAniPlayer);
            StopPlayer(focusOutAniPlayer);

            StopSelectedMotion();

            focusInAniPlayer.Play();
        }

        private void PlayFocusOutMotion()
        {
            TNLog.I($"[{Name}] enter into button PlayFocusOutMotion");
            StopPlayer(focusInAniPlayer);
            StopPlayer(focusOutAniPlayer);
            // Focus out also cancels a running press feedback, so the press animation does not
            // continue on an unfocused button.
            StopPlayer(pressFeedbackAniPlayer);

            StopSelectedMotion();

            focusOutAniPlayer.Play();
        }

        private void PlayPressFeedbackMotion()
        {
            TNLog.I($"[{Name}] enter into button PlayPressFeedbackMotion");
            StopPlayer(focusInAniPlayer);
            pressFeedbackAniPlayer.Play();
        }

        private void StopPressFeedbackMotion(AnimationPlayer.EndActions action = AnimationPlayer.EndActions.Cancel)
        {
            if (pressFeedbackAniPlayer != null && pressFeedbackAniPlayer.State == AnimationPlayer.States.Playing)
            {
                pressFeedbackAniPlayer.Stop(action);
            }
        }

        /// secondary state, need to rewrite
        ///
        protected virtual void PlaySelectedInMotion()
        {
            TNLog.I($"[{Name}] enter into button PlaySelectedInMotion");
        }

        /// secondary state, need to rewrite
        ///
        protected virtual void StopSelectedMotion(Animation.EndActions action = Animation.EndActions.Cancel)
        {

        }

        /// secondary state, need to rewrite
        ///
        protected virtual void PlaySelectedOutMotion()
        {
            TNLog.I($"[{Name}] enter into button PlaySelectedOutMotion");
        }

        /// Input disable state, need to rewrite
        ///
        protected virtual void PlayDimInMotion()
        {
            TNLog.I($"[{Name}] enter into button PlayDimInMotion");
            StopPlayer(dimOutAniPlayer);
            dimInAniPlayer.Play();
        }

        /// Input enable state, need to rewrite
        ///
        protected virtual void PlayDimOutMotion()
        {
            TNLog.I($"[{Name}] enter into button PlayDimOutMotion");
            StopPlayer(dimInAniPlayer);
            dimOutAniPlayer.Play();
        }

        /// <summary>
        /// Applies the text style for targetState to the label, but decides marquee by
        /// currentState; UpdateState sets currentState first so the two match when called from
        /// there.
        /// </summary>
        private void UpdateTextAttrsArry(States targetState)
        {
            if (textAttrsArry[(int)targetState] != null)
            {
                TNLog.I($"[{Name}] UpdateState TextAttr targetState : {targetState}");
                TextAttributes textAttrs = textAttrsArry[(int)targetState];

                if (textAttrs != null)
                {
                    // A non-empty label text is written back into the shared state attributes, so
                    // applying another state's style keeps the text set through Text instead of
                    // restoring the style's text.
                    if (btnText.Text != null && btnText.Text != "")
                    {
                        TNLog.I($"[{Name}] UpdateState TextAttr btnText.Text : " + btnText.Text);
                        /// Keeping the current text for next changing.
                        textAttrs.Text = btnText.Text;
                    }
                    Control.ApplyAttributes(btnText, textAttrs);
                    btnText.PositionX = GetViewPositionX(btnText, btnText.PositionX);
                    TNLog.I($"[{Name}] UpdateState TextAttr btnText.Text : {btnText.Text}, btnText.PointSize : {btnText.PointSize}");

                    /// Set Marquee function only the button has deferent attribute for focus state.
                    if ((currentState == States.Focused || currentState == States.Disabled_focused) && textAttrs.EnableAutoScroll != null)
                    {
                        float naturalWidth = btnText.NaturalSize.Width;
                        float settingWidth = btnText.SizeWidth;
                        TNLog.I($"[{Name}] UpdateState TextAttr naturalWidth : {naturalWidth}, settingWidth : {settingWidth}, ta.EnableAutoScroll.Value : {textAttrs.EnableAutoScroll.Value}");

                        // With high contrast or enlarge turned on, scrolling is always switched
                        // off, even for text wider than the label.
                        if (SystemProperty.Instance.HighContrast == true || SystemProperty.Instance.Enlarge == true)
                        {
                            // accessibi : disable marquee
                            textAttrs.EnableAutoScroll = false;
                            btnText.EnableAutoScroll = false;
                        }
                        else
                        {
                            // Marquee starts only when the text is wider than the label; the lower
                            // bound skips labels whose width is still 0 before layout, where every
                            // text would count as too wide.
                            if (naturalWidth > settingWidth && settingWidth > 1e-6f)
                            {
                                textAttrs.EnableAutoScroll = true;
                                btnText.EnableAutoScroll = true;
                            }
                            else
                            {
                                textAttrs.EnableAutoScroll = false;
                                btnText.EnableAutoScroll = false;
                            }
                        }
                    }
                    else if ((currentState == States.Normal || currentState == States.Disabled || currentState == States.Selected) && textAttrs.EnableAutoScroll != null)
                    {
                        TNLog.I($"[{Name}] UpdateState TextAttr targetState : {targetState}");
                        textAttrs.EnableAutoScroll = false;
                        btnText.EnableAutoScroll = false;
                    }
                }
            }
        }

        private void StatesChangeHandler(object sender, StatesChangeEventArgs e)
        {
            if (statesChangeHander != null)
            {
                TNLog.I($"[{Name}] enter into button StatesChangeHandler");
                statesChangeHander(sender, e);
            }
        }

        private void ClickHandler(ClickEventArgs eventArgs)
        {
            if (clickCallbacks != null)
            {
                TNLog.I($"[{Name}] enter into button ClickHandler");
                clickCallbacks(this, eventArgs);
            }
        }
        void LayoutContents(bool isRTL)
        {
            // Re-mirrors using the Normal-state style positions, slot 0, rather than the current
            // ones, so switching direction twice does not mirror an already mirrored value.
            if (attrs is Attributes attrs2)
            {
                if (btnIcon != null && attrs2.IconAttrsArry[0]?.Position != null)
                    btnIcon.PositionX = GetViewPositionX(btnIcon, attrs2.IconAttrsArry[0].Position.X);

                if (btnText != null && attrs2.TextAttrsArry[0]?.Position != null)
                    btnText.PositionX = GetViewPositionX(btnText, attrs2.TextAttrsArry[0].Position.X);
            }
        }
        private void OnUIDirectionChangedEvent(object sender, ControlBase.DirectionChangedEventArgs e)
        {
            // Direction comes from the event's parent direction, which may differ from the system
            // direction read in Initialize.
            isRTL = e.ParentUIDirection == UIDirection.RTL;

            LayoutContents(isRTL);
        }

        /// <summary>
        /// Converts a style X offset into the value to assign for the current direction; in
        /// left-to-right mode it returns posX unchanged, and in right-to-left mode it needs the
        /// view's parent and returns 0 when there is none.
        /// </summary>
        private float GetViewPositionX(View view, float posX)
        {
            float realPosX = 0f;
            if (!isRTL)
            {
                realPosX = posX;
            }
            else
            {
                View parent;
                if (view != null && (parent = view.GetParent() as View) != null)
                {
                    if (!view.PositionUsesPivotPoint)
                    {
                        // For a view placed from its left edge, RTL mirrors the offset inside the
                        // parent: parent 400 wide, view 100 wide, posX 20 gives 400 - 100 - 20 =
                        // 280, so the view keeps a 20-pixel gap from the right edge instead of the
                        // left.
                        realPosX = parent.SizeWidth - view.SizeWidth - posX;
                    }
                    else
                    {
                        // Default 
                        if (view.PivotPoint.X < 1e-6f && view.ParentOrigin.X < 1e-6f)
                            realPosX = parent.SizeWidth - view.SizeWidth - posX;
                        else if (Math.Abs(view.PivotPoint.X - 0.5f) < 1e-6f && Math.Abs(view.ParentOrigin.X - 0.5f) < 1e-6f)
                            realPosX = posX;

                        // This branch chain runs after the default checks above and overwrites
                        // realPosX whenever it matches, so the result is decided here by the pivot
                        // and parent-origin X values, each compared within 1e-6 against 0 and 0.5.
                        if (view.PivotPoint.X < 1e-6f)
                        {
                            if (view.ParentOrigin.X < 1e-6f)
                                realPosX = parent.SizeWidth - view.SizeWidth - posX;
                            else if (Math.Abs(view.ParentOrigin.X - 0.5f) < 1e-6f)
                                realPosX = -(posX + view.SizeWidth);
                            else
                                realPosX = -(parent.SizeWidth + posX + view.SizeWidth);
                        }
                        else if (Math.Abs(view.PivotPoint.X - 0.5f) < 1e-6f)
                        {
                            // A centred pivot against a left parent origin mirrors around the
                            // parent's full width without subtracting the view width: parent 400,
                            // posX 20 gives 380.
                            if (view.ParentOrigin.X < 1e-6f)
                                realPosX = parent.SizeWidth - posX;
                            else if (Math.Abs(view.ParentOrigin.X - 0.5f) < 1e-6f)
                                realPosX = -posX;
                            else
                                realPosX = -(parent.SizeWidth + posX);
                        }
                        else
                        {
                            // Any pivot X other than 0 or 0.5 falls into this branch, so pivots
                            // such as 1.0 or 0.25 are both handled by these formulas.
                            if (view.ParentOrigin.X < 1e-6f)
                                realPosX = parent.SizeWidth + view.SizeWidth - posX;
                            else if (Math.Abs(view.ParentOrigin.X - 0.5f) < 1e-6f)
                                realPosX = view.SizeWidth / 2 - posX;
                            else
                                realPosX = view.SizeWidth - parent.SizeWidth - posX;
                        }
                    }
                }
                else
                {
                    TNLog.E("parent or view is null");
                }
            }

            TNLog.I($" posX : {posX} realPosX : {realPosX}");
            return realPosX;
        }
        #endregion extra methods for button


        #region methods about tooltip
        /// <summary>
        /// Create tooltip.
        /// </summary>
        private void CreateTooltip()
        {
            // Tooltip is a sibling of the button, so it is added to the button's parent now if
            // there is one, otherwise in OnWindowConnection once the button is on the window.
            if (toolTip == null)
            {
                /// Create new tooltip and add button as its parent.
                /// It was added to parent only when button is added to a parent.
                toolTip = new Tooltip();
                toolTip.Name = "button tooltip";
                if (this.GetParent() != null)
                {
                    this.GetParent().Add(toolTip);
                }
                TNLog.I($"[{Name}] create tooltip!");
            }
        }

        private void DisposeTooltip()
        {
            if (toolTip != null)
            {
                if (toolTip.GetParent() != null)
                {
                    toolTip.GetParent().Remove(toolTip);
                }
                toolTip.Dispose();
                toolTip = null;
            }
        }

        /// <summary>
        /// Computes the button's top-left corner in parent coordinates, taking parent origin and
        /// pivot into account, so the tooltip, which is a sibling in the same parent, can be placed
        /// next to it. With no parent the origin offset is 0.
        /// </summary>
        private Position2D GetTopLeftPosition()
        {
            /// Caculate the top-left position in the parent.
            int posOffsetX = (int)((Parent?.SizeWidth) * ParentOrigin.X ?? 0.0f);
            int posOffsetY = (int)((Parent?.SizeHeight) * ParentOrigin.Y ?? 0.0f);
            int pivotOffsetX = (int)(PositionUsesPivotPoint ? (PivotPoint.X * SizeWidth) : 0.0f);
            int pivotOffsetY = (int)(PositionUsesPivotPoint ? (PivotPoint.Y * SizeHeight) : 0.0f);
            return new Position2D(posOffsetX + Position2D.X - pivotOffsetX, posOffsetY + Position2D.Y - pivotOffsetY);
        }

        /// <summary>
        /// Requires toolTip to be non-null; every caller checks this or has just created it.
        /// </summary>
        private void SetTooltipPosition(TooltipPosition tooltipPos)
        {
            /// Caculate the top-left position in the parent.
            var NewTLConer = GetTopLeftPosition();
            switch (tooltipPos)
            {
                case TooltipPosition.TopCenter:
                    /// Changing the position of toolTip about its pivot.
                    toolTip.ArrowPosition = Tooltip.ArrowImagePosition.BottomCenter;
                    toolTip.PositionUsesPivotPoint = true;
                    toolTip.ParentOrigin = ParentOrigin.TopLeft;
                    toolTip.PivotPoint = PivotPoint.Center;
                    toolTip.Position = new Position(
                        NewTLConer.X + SizeWidth / 2,
                        NewTLConer.Y - (tooltipGapToBtn + toolTip.SizeHeight / 2), 0);
                    break;
                case TooltipPosition.BottomCenter:
                    TNLog.I(Name + " [------enter into button BottomCenter ------]");
                    /// Changing the position of toolTip about its pivot.
                    toolTip.ArrowPosition = Tooltip.ArrowImagePosition.TopCenter;
                    toolTip.PositionUsesPivotPoint = true;
                    toolTip.ParentOrigin = ParentOrigin.TopLeft;
                    toolTip.PivotPoint = PivotPoint.Center;
                    // Tooltip pivot is centred, so the Y value is its centre: button bottom plus
                    // gap plus half the tooltip height. With top 100, height 60, gap 10 and
                    // tooltip height 40 that gives 100 + 10 + 60 + 20 = 190.
                    float tipPosY = NewTLConer.Y + this.tooltipGapToBtn + this.SizeHeight + (toolTip.SizeHeight / 2);
                    if (EnlargeEnable == true)
                    {
                        if (this.EnlargeType == EnlargeType.All)
                        {
                            if (AccessibilityManager.Instance.Enlarge == true)
                            {
                                // Under enlarge the button grows and the tooltip is scaled, so gap
                                // and half-height scale by 1.2 and the button height by 1.1: the
                                // same numbers give 100 + 12 + 66 + 24 = 202.
                                tipPosY = NewTLConer.Y + this.tooltipGapToBtn * 1.2f + this.SizeHeight * 1.1f + (toolTip.SizeHeight / 2) * 1.2f;
                            }
                        }
                    }
                    toolTip.Position = new Position(
                        NewTLConer.X + SizeWidth / 2,
                        tipPosY, 0);
                    TNLog.I(Name + " [------enter into button BottomCenter ------]" + "ParentOrigin[" + ParentOrigin.X + ", " + ParentOrigin.Y + "] " + "PivotPoint[" + PivotPoint.X + " " + PivotPoint.Y + "] "
                        + "Box[" + PositionX + ", " + PositionY + ", " + SizeWidth + ", " + SizeHeight);
                    TNLog.I(Name + " [------enter into button BottomCenter ------]" + "ParentOrigin[" + toolTip.ParentOrigin.X + ", " + toolTip.ParentOrigin.Y + "] " + "PivotPoint[" + toolTip.PivotPoint.X + " " + toolTip.PivotPoint.Y + "] "
                        + "Box[" + toolTip.PositionX + ", " + toolTip.PositionY + ", " + toolTip.Size.Width + ", " + toolTip.Size.Height);
                    break;
            }
        }

        /// <summary>
        /// Hide the tooltip when the button loses focus,
        /// unless the tooltip was shown explicitly by ShowTooltip.
        /// </summary>
        protected void HideTooltips()
        {
            TNLog.I($"[{Name}] enter into button HideTooltips");
            // After ShowTooltip the tooltip stays visible through focus loss until HideTooltip
            // clears the flag.
            if (!isShowTooltip)
            {
                if (toolTip != null)
                {
                    toolTip.Hide(true);
                }
            }
        }

        /// <summary>
        /// Show the tooltip for its duration when the button gains focus,
        /// unless the tooltip was shown explicitly by ShowTooltip.
        /// </summary>
        protected void ShowTooltips()
        {
            TNLog.I($"[{Name}] enter into button ShowTooltips");
            if (toolTip != null)
            {
                if (!isShowTooltip)
                {
                    // Shows the tooltip for tooltipDuration on focus; it is skipped when
                    // ShowTooltip already keeps it visible.
                    toolTip.Show(tooltipDuration, false, 34);
                }
            }
        }
        #endregion methods about tooltip

        /// For Accessibility Animation.
        /// if focus in motion is playing, stop it.
        ///
        protected void StopFocusInMotion(Animation.EndActions action = Animation.EndActions.Cancel)
        {
            if (focusInAniPlayer != null && focusInAniPlayer.State == AnimationPlayer.States.Playing)
            {
                focusInAniPlayer.Stop();
            }
        }

        /// For Accessibility Animation.
        /// if focus out motion is playing, stop it.
        ///
        protected void StopFocusOutMotion(Animation.EndActions action = Animation.EndActions.Cancel)
        {
            if (focusOutAniPlayer != null && focusOutAniPlayer.State == AnimationPlayer.States.Playing)
            {
                focusOutAniPlayer.Stop();
            }
        }



        #region Styles members for dim effect

        /// Call by OnUpdate
        ///
        internal virtual void EnsureDim()
        {
            // Called only on the first OnUpdate; later changes to StateEnable rely on the dim
            // motions instead.
            if (isEnable == false)
            {
                btnIcon.Opacity = Constants.OPACITY_DIM;
                btnText.Opacity = Constants.OPACITY_DIM;
            }
        }

        #endregion Styles members for dim effect

        #region statechange args of button
        /// <summary>
        ///  The argument of button StatesChangeEvent
        /// </summary>
        public class StatesChangeEventArgs : EventArgs
        {
            /// <summary>
            /// Previous state.
            /// </summary>
            public States PreviousState;
            /// <summary>
            /// Current state.
            /// </summary>
            public States CurrentState;
        }

        /// <summary>
        ///  The argument of button ClickEvent
        /// </summary>
        public class ClickEventArgs : EventArgs
        {
            ///<summary>
            /// Key event with state, time and so on
            ///</summary>
            public Key EventKey;

            internal ClickType
                clickType;
        }
        #endregion statechange args of button
    }
}
