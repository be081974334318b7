using System;
using System.Collections.Generic;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.NUI
{
    /// <summary>
    /// The base of the toolkit's controls. A control takes its look from Attributes, given directly
    /// or by a style name (StyleSet), and gets them through OnUpdate: once when it is first added
    /// to the window, and on every Update call. After OnUpdate returns, the given attributes are the
    /// control's current ones (attrs).<br />
    /// Focus forms a tree: the control that holds the window's focus hands it on to one of its
    /// child controls through FocusedControl, and passes keys on to it from OnKey.
    /// </summary>
    public class Control : ControlBase
    {
        /// <summary>
        /// The attributes of a control; each control extends them with its own.
        /// </summary>
        public class Attributes
        {
            public Attributes()
            {
            }

            public Attributes(Attributes attrs)
            {
            }

            /// <summary>
            /// Create instance coping is passed.
            /// </summary>
            public virtual Attributes Clone()
            {
                return new Attributes(this);
            }
        }

        /// <summary>
        /// The attributes the control shows now; null until the first OnUpdate has run.
        /// </summary>
        protected Attributes attrs;

        private Attributes initialAttrs;
        protected string style;
        private bool isUpdated;
        // Set while the current attributes are those of the style, taken for styledSize.
        private bool attrsFromStyle;
        private bool restyling;
        private Size styledSize;
        private bool controlFocused;
        private Control focusedControl;
        private EnlargeType enlargeType = EnlargeType.TextOnly;
        private string[] voiceTexts;
        private string[] translatableVoiceTexts;

        public Control() : this((Attributes)null, null)
        {
        }

        public Control(Attributes attrs, string name = null) : base()
        {
            initialAttrs = attrs;
            Initialize(name);
        }

        public Control(string style, string name = null) : base()
        {
            this.style = style;
            Initialize(name);
        }

        /// <summary>
        /// The index a voice command moves focus to: the target control and the item in it.
        /// </summary>
        public VoiceIndex VoiceIndex { get; } = new VoiceIndex();

        /// <summary>
        /// The name of the style the control was created with; empty when it was given attributes.
        /// </summary>
        public string ControlStyle
        {
            get
            {
                return style ?? string.Empty;
            }
        }

        /// <summary>
        /// Words that focus and select this control by voice.
        /// </summary>
        public string[] VoiceTexts
        {
            get
            {
                return voiceTexts;
            }
            set
            {
                voiceTexts = value;
                if (VoiceIndex.TargetControl == null)
                {
                    VoiceIndex.TargetControl = this;
                }
            }
        }

        /// <summary>
        /// Ids of translated words that focus and select this control by voice.
        /// </summary>
        public string[] TranslatableVoiceTexts
        {
            get
            {
                return translatableVoiceTexts;
            }
            set
            {
                translatableVoiceTexts = value;
                if (value == null)
                {
                    VoiceTexts = null;
                    return;
                }

                string[] texts = new string[value.Length];
                for (int i = 0; i < value.Length; i++)
                {
                    texts[i] = value[i];
                }
                VoiceTexts = texts;
            }
        }

        /// <summary>
        /// Whether voice commands reach this control and its children.
        /// </summary>
        public bool StateVoiceTouchEnable { get; set; } = true;

        /// <summary>
        /// A modal control keeps voice commands from the controls behind it.
        /// </summary>
        public bool StateModalEnable { get; set; } = false;

        /// <summary>
        /// Whether a touch moves the focus to this control.
        /// </summary>
        public bool StateFocusableOnTouchMode { get; set; } = true;

        /// <summary>
        /// Whether a touch on this control sets the select state of the list that has the focus.
        /// </summary>
        public bool StateLinearViewSelect { get; set; } = false;

        /// <summary>
        /// Whether this control has the focus, itself or as the focused control of its parent.
        /// </summary>
        public bool IsFocused
        {
            get
            {
                return controlFocused;
            }
        }

        /// <summary>
        /// The child control that has the focus of this control. Setting it takes the focus from the
        /// previous one (OnFocusLost) and gives it to the new one (OnFocusGained).
        /// </summary>
        public Control FocusedControl
        {
            get
            {
                return focusedControl;
            }
            set
            {
                if (focusedControl == value)
                {
                    return;
                }

                Control previous = focusedControl;
                focusedControl = value;
                if (previous != null && !previous.Disposed)
                {
                    previous.controlFocused = false;
                    previous.OnFocusLost();
                }
                if (value != null)
                {
                    value.controlFocused = true;
                    value.OnFocusGained();
                }
            }
        }

        /// <summary>
        /// Which parts of the control grow when enlarge is on.
        /// </summary>
        public EnlargeType EnlargeType
        {
            get
            {
                return enlargeType;
            }
            set
            {
                enlargeType = value;
            }
        }

        /// <summary>
        /// Whether enlarge is on for the system.
        /// </summary>
        public bool EnlargeEnable
        {
            get
            {
                return AccessibilityManager.Instance.Enlarge;
            }
        }

        public bool IsShowAnimationPlaying()
        {
            return showAnimation != null && showAnimation.State == Animation.States.Playing;
        }

        public bool IsHideAnimationPlaying()
        {
            return hideAnimation != null && hideAnimation.State == Animation.States.Playing;
        }

        private Animation showAnimation;
        private Animation hideAnimation;

        /// <summary>
        /// Hands new attributes to the control: OnUpdate, then they are the current ones.
        /// </summary>
        public void Update(Attributes attrs)
        {
            isUpdated = true;
            attrsFromStyle = false;
            OnUpdate(attrs);
            this.attrs = attrs;
        }

        /// <summary>
        /// Called with the control's attributes when they are given.
        /// </summary>
        protected virtual void OnUpdate(Attributes attrs)
        {
        }

        public virtual void OnFocusGained()
        {
        }

        public virtual void OnFocusLost()
        {
        }

        /// <summary>
        /// A key for this control; true when handled. Unhandled keys go on to the parent.
        /// </summary>
        public virtual bool OnKey(Key key)
        {
            return false;
        }

        protected virtual void OnEnlargeChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Shows the control, fading in and growing to its size.
        /// </summary>
        public virtual void ShowWithAnimation(string opacityMotionCurve = "SinInOut70", int opacityStartTime = 0, int opacityDuration = 1000, float opacityStart = 0, float opacityEnd = 1, string scaleMotionCurve = "SinInOut70", int scaleStartTime = 0, int scaleDuration = 1000, float scaleStart = 0.96f, float scaleEnd = 1)
        {
            hideAnimation?.Stop();
            Opacity = opacityStart;
            Scale = new Vector3(scaleStart, scaleStart, 1.0f);
            Show();
            showAnimation?.Dispose();
            showAnimation = new Animation(Math.Max(opacityStartTime + opacityDuration, scaleStartTime + scaleDuration));
            showAnimation.AnimateTo(this, "Opacity", opacityEnd, opacityStartTime, opacityStartTime + opacityDuration, GetAlphaFunction(opacityMotionCurve));
            showAnimation.AnimateTo(this, "Scale", new Vector3(scaleEnd, scaleEnd, 1.0f), scaleStartTime, scaleStartTime + scaleDuration, GetAlphaFunction(scaleMotionCurve));
            showAnimation.Play();
        }

        /// <summary>
        /// Hides the control, fading out and shrinking; with autoDestroy it is disposed at the end.
        /// </summary>
        public virtual void HideWithAnimation(string opacityMotionCurve = "Basic", int opacityStartTime = 0, int opacityDuration = 1000, float opacityStart = 1, float opacityEnd = 0, string scaleMotionCurve = "Out", int scaleStartTime = 0, int scaleDuration = 1000, float scaleStart = 1, float scaleEnd = 0.96f, bool autoDestroy = false)
        {
            showAnimation?.Stop();
            Opacity = opacityStart;
            Scale = new Vector3(scaleStart, scaleStart, 1.0f);
            hideAnimation?.Dispose();
            hideAnimation = new Animation(Math.Max(opacityStartTime + opacityDuration, scaleStartTime + scaleDuration));
            hideAnimation.AnimateTo(this, "Opacity", opacityEnd, opacityStartTime, opacityStartTime + opacityDuration, GetAlphaFunction(opacityMotionCurve));
            hideAnimation.AnimateTo(this, "Scale", new Vector3(scaleEnd, scaleEnd, 1.0f), scaleStartTime, scaleStartTime + scaleDuration, GetAlphaFunction(scaleMotionCurve));
            hideAnimation.Finished += (o, e) =>
            {
                if (autoDestroy)
                {
                    GetParent()?.Remove(this);
                    Dispose();
                }
                else
                {
                    Hide();
                }
            };
            hideAnimation.Play();
        }

        /// <summary>
        /// Sets the view attributes that are given (not null) on the view; image and text
        /// attributes set the image and the text too.
        /// </summary>
        protected internal static void ApplyAttributes(View view, ViewAttributes attrs)
        {
            if (view == null || attrs == null)
            {
                return;
            }

            if (attrs.Position != null)
            {
                view.Position = new Position(attrs.Position.X, attrs.Position.Y, attrs.Position.Z);
            }
            else if (attrs.Position2D != null)
            {
                view.Position2D = new Position2D(attrs.Position2D.X, attrs.Position2D.Y);
            }

            if (attrs.Size != null)
            {
                view.Size = new Size(attrs.Size.Width, attrs.Size.Height, attrs.Size.Depth);
            }
            else if (attrs.Size2D != null)
            {
                view.Size2D = new Size2D(attrs.Size2D.Width, attrs.Size2D.Height);
            }

            if (attrs.BackgroundColor != null)
            {
                view.BackgroundColor = new Color(attrs.BackgroundColor.R, attrs.BackgroundColor.G, attrs.BackgroundColor.B, attrs.BackgroundColor.A);
            }

            if (attrs.PositionUsesPivotPoint.HasValue)
            {
                view.PositionUsesPivotPoint = attrs.PositionUsesPivotPoint.Value;
            }
            else if (attrs.PositionUsesAnchorPoint.HasValue)
            {
                view.PositionUsesPivotPoint = attrs.PositionUsesAnchorPoint.Value;
            }

            if (attrs.ParentOrigin != null)
            {
                view.ParentOrigin = new Position(attrs.ParentOrigin.X, attrs.ParentOrigin.Y, attrs.ParentOrigin.Z);
            }

            if (attrs.PivotPoint != null)
            {
                view.PivotPoint = new Position(attrs.PivotPoint.X, attrs.PivotPoint.Y, attrs.PivotPoint.Z);
            }
            else if (attrs.AnchorPoint != null)
            {
                view.PivotPoint = new Position(attrs.AnchorPoint.X, attrs.AnchorPoint.Y, attrs.AnchorPoint.Z);
            }

            if (attrs.WidthResizePolicy.HasValue)
            {
                view.WidthResizePolicy = attrs.WidthResizePolicy.Value;
            }

            if (attrs.HeightResizePolicy.HasValue)
            {
                view.HeightResizePolicy = attrs.HeightResizePolicy.Value;
            }

            if (attrs.MinimumSize != null)
            {
                view.MinimumSize = new Size2D(attrs.MinimumSize.Width, attrs.MinimumSize.Height);
            }

            if (attrs.SizeModeFactor != null)
            {
                view.SizeModeFactor = new Vector3(attrs.SizeModeFactor.X, attrs.SizeModeFactor.Y, attrs.SizeModeFactor.Z);
            }

            if (attrs.Opacity.HasValue)
            {
                view.Opacity = attrs.Opacity.Value;
            }

            ImageAttributes imageAttrs = attrs as ImageAttributes;
            ImageView imageView = view as ImageView;
            if (imageAttrs != null && imageView != null)
            {
                if (imageAttrs.ResourceURL != null)
                {
                    imageView.ResourceUrl = imageAttrs.ResourceURL;
                }
                if (imageAttrs.Border != null)
                {
                    imageView.Border = new Rectangle(imageAttrs.Border.X, imageAttrs.Border.Y, imageAttrs.Border.Width, imageAttrs.Border.Height);
                }
            }

            TextAttributes textAttrs = attrs as TextAttributes;
            TextLabel textLabel = view as TextLabel;
            if (textAttrs != null && textLabel != null)
            {
                if (textAttrs.Text != null)
                {
                    textLabel.Text = textAttrs.Text;
                }
                if (textAttrs.FontFamily != null)
                {
                    textLabel.FontFamily = textAttrs.FontFamily;
                }
                if (textAttrs.PointSize.HasValue)
                {
                    textLabel.PointSize = textAttrs.PointSize.Value;
                }
                if (textAttrs.TextColor != null)
                {
                    textLabel.TextColor = new Color(textAttrs.TextColor.R, textAttrs.TextColor.G, textAttrs.TextColor.B, textAttrs.TextColor.A);
                }
                if (textAttrs.HorizontalAlignment.HasValue)
                {
                    textLabel.HorizontalAlignment = textAttrs.HorizontalAlignment.Value;
                }
                if (textAttrs.VerticalAlignment.HasValue)
                {
                    textLabel.VerticalAlignment = textAttrs.VerticalAlignment.Value;
                }
                if (textAttrs.MultiLine.HasValue)
                {
                    textLabel.MultiLine = textAttrs.MultiLine.Value;
                }
                if (textAttrs.EnableAutoScroll.HasValue)
                {
                    textLabel.EnableAutoScroll = textAttrs.EnableAutoScroll.Value;
                }
                if (textAttrs.AutoScrollStopMode.HasValue)
                {
                    textLabel.AutoScrollStopMode = textAttrs.AutoScrollStopMode.Value;
                }
                if (textAttrs.AutoScrollSpeed.HasValue)
                {
                    textLabel.AutoScrollSpeed = textAttrs.AutoScrollSpeed.Value;
                }
                if (textAttrs.AutoScrollLoopCount.HasValue)
                {
                    textLabel.AutoScrollLoopCount = textAttrs.AutoScrollLoopCount.Value;
                }
                if (textAttrs.AutoScrollLoopDelay.HasValue)
                {
                    textLabel.AutoScrollLoopDelay = textAttrs.AutoScrollLoopDelay.Value;
                }
                if (textAttrs.AutoScrollGap.HasValue)
                {
                    textLabel.AutoScrollGap = textAttrs.AutoScrollGap.Value;
                }
            }
        }

        protected override void Dispose(DisposeTypes type)
        {
            if (disposed)
            {
                return;
            }

            if (type == DisposeTypes.Explicit)
            {
                FocusGained -= OnControlFocusGained;
                FocusLost -= OnControlFocusLost;
                base.KeyEvent -= OnControlKeyEvent;
                AddedToWindow -= OnControlAddedToWindow;
                Relayout -= OnControlRelayout;
                AccessibilityManager.Instance.EnlargeChanged -= OnEnlargeChanged;
                showAnimation?.Dispose();
                showAnimation = null;
                hideAnimation?.Dispose();
                hideAnimation = null;
                focusedControl = null;
            }

            base.Dispose(type);
        }

        private void Initialize(string name)
        {
            if (name != null)
            {
                Name = name;
            }
            Focusable = true;
            FocusGained += OnControlFocusGained;
            FocusLost += OnControlFocusLost;
            base.KeyEvent += OnControlKeyEvent;
            AddedToWindow += OnControlAddedToWindow;
            Relayout += OnControlRelayout;
            AccessibilityManager.Instance.EnlargeChanged += OnEnlargeChanged;
        }

        /// <summary>
        /// The first time on the window, a control not yet updated gets its attributes: the given
        /// ones, or those of its style for its size now.
        /// </summary>
        private void OnControlAddedToWindow(object sender, EventArgs e)
        {
            if (isUpdated)
            {
                return;
            }

            Attributes first = initialAttrs;
            initialAttrs = null;
            if (first == null && style != null)
            {
                UpdateFromStyle();
                return;
            }

            if (first != null)
            {
                Update(first);
            }
        }

        /// <summary>
        /// The attributes of the style are made for a size: while the control shows them, a new
        /// size takes them again for that size (a list, for one, sizes its items after adding
        /// them). Attributes given through Update stay as they are.
        /// </summary>
        private void OnControlRelayout(object sender, EventArgs e)
        {
            if (!attrsFromStyle || restyling || (SizeWidth == styledSize.Width && SizeHeight == styledSize.Height))
            {
                return;
            }

            restyling = true;
            UpdateFromStyle();
            restyling = false;
        }

        private void UpdateFromStyle()
        {
            Attributes styleAttrs = StyleSet.GetAttribute(style, Size, AccessibilityManager.Instance.Enlarge, enlargeType, AccessibilityManager.Instance.HighContrast);
            if (styleAttrs == null)
            {
                return;
            }

            Update(styleAttrs);
            attrsFromStyle = true;
            styledSize = new Size(SizeWidth, SizeHeight, 0);
        }

        private void OnControlFocusGained(object sender, EventArgs e)
        {
            controlFocused = true;
            OnFocusGained();
        }

        private void OnControlFocusLost(object sender, EventArgs e)
        {
            controlFocused = false;
            OnFocusLost();
        }

        private EventHandlerWithReturnType<object, KeyEventArgs, bool> keyEventHandlers;

        /// <summary>
        /// The key event of the control. As on the platform, the control's own OnKey runs only
        /// when none of the handlers took the key.
        /// </summary>
        public new event EventHandlerWithReturnType<object, KeyEventArgs, bool> KeyEvent
        {
            add { keyEventHandlers += value; }
            remove { keyEventHandlers -= value; }
        }

        private bool OnControlKeyEvent(object source, KeyEventArgs e)
        {
            bool handled = false;
            if (keyEventHandlers != null)
            {
                foreach (EventHandlerWithReturnType<object, KeyEventArgs, bool> handler in keyEventHandlers.GetInvocationList())
                {
                    handled |= handler(source, e);
                }
            }
            return handled || OnKey(e.Key);
        }

        private static AlphaFunction GetAlphaFunction(string curve)
        {
            AnimationCurve animationCurve = AnimationStyle.GetAnimationCurve(curve);
            return AnimationStyle.NUIAlphaFunction.ContainsKey(animationCurve) ? AnimationStyle.NUIAlphaFunction[animationCurve] : null;
        }
    }

    /// <summary>
    /// Where a voice command moves the focus: the control and up to three indexes in it.
    /// </summary>
    public class VoiceIndex
    {
        public Control TargetControl;
        public int IndexOfXAxis;
        public int IndexOfYAxis;
        public int IndexOfZAxis;
    }
}
