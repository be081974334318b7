using System;
using System.Runtime.InteropServices;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.NUI.Binding;

namespace Tizen.TV.NUI
{
    /// <summary>
    /// ToastPopup component is for message with a simple interface to user. It puts a small, simply designed information to user regarding the process in execution.
    /// This is useful for non-modal interfaces conveying information. Support two significant APIs:
    /// - "Show" API----To call Show API to open a ToastPopup, call Show API with optional parameters: autoDestroy and millisecond.
    /// </summary>
    public class ToastPopup : Control
    {
        /// <summary>
        ///  create textContent TextLabel.
        /// </summary>
        private TextLabel textContent = null;
        /// <summary>
        ///  create backgroundImage TextLabel.
        /// </summary>
        private ImageView backgroundImage = null;
        /// <summary>
        ///  create Timer.
        /// </summary>
        private Timer timer = null;
        /// <summary>
        /// create Attributes.
        /// </summary>
        private Attributes toastPopupAttrs = null;
        /// <summary>
        /// isUpdated
        /// </summary>
        private bool isUpdated = false;
        /// <summary>
        /// isAutoDestroy
        /// </summary>
        private bool isAutoDestroy = false;
        /// <summary>
        /// uiDirection
        /// </summary>
        private UIDirection uiDirection = UIDirection.LTR;
        /// <summary>
        ///  background cutout for adjust button
        /// </summary>
        private Size originalSize = new Size(0,0,0);
        /// <summary>
        /// isNaturalWidth.
        /// </summary>
        private bool isNaturalWidth = false;
        /// <summary>
        /// Initializes a new instance of the ToastPopup class.
        /// </summary>
        /// <since_tizen> 6 </since_tizen>
        public ToastPopup()
        {
            TNLog.I("Initalize ToastPopup by null! ");
            Initialize();
        }

                /// <summary>
        /// Initializes a new instance of the ToastPopup class by attributes.
        /// </summary>
        /// <since_tizen> 6 </since_tizen>
        public ToastPopup(Attributes attrs = null) : base(attrs)
        {
            TNLog.D("Initalize ToastPopup by Attributes! ");
            Initialize();
        }

        /// <summary>
        /// Initializes a new instance of the ToastPopup class by style.
        /// </summary>
        /// <since_tizen> 6 </since_tizen>
        public ToastPopup(string style) : base(style)
        {
            TNLog.D("Initalize ToastPopup by style! ");
            Initialize();
        }

        /// <summary>
        /// Create ToastPopup instance.
        /// </summary>
        /// <since_tizen> 6 </since_tizen>
        private static ToastPopup CreateInstance()
        {
            return new ToastPopup();
        }

        /// <summary>
        /// Text string.
        /// </summary>
        /// <since_tizen> 6 </since_tizen>
        public string Text
        {
            get
            {
                return textContent.Text;
            }
            set
            {
                TNLog.I("Text string is called! ");
                textContent.Text = value;
                // Once attributes are in place, new text has to redo the layout, because either
                // the popup width or the text alignment depends on the text's length.
                if (isUpdated && toastPopupAttrs?.TextAttrs != null)
                {
                    toastPopupAttrs.TextAttrs.Text = value;
                    if(isNaturalWidth)
                    {
                        NaturalWidth();
                    }
                    else
                    {
                        UpdateTextAlignment();
                    }
                }
            }
        }

        /// <summary>
        /// This overrides the Size2D in order to save the original size.
        /// </summary>
        /// <since_tizen> 6 </since_tizen>
        public new Size2D Size2D
        {
            set
            {
                Size2D size = value;
                // The requested size is always saved, even while natural width is on, so that
                // turning natural width off can restore it.
                originalSize = new Size(size.Width, size.Height, 0);
                // A zero size is saved but not applied, so the current or style size stays in use.
                if (!isNaturalWidth && !originalSize.EqualTo(new Size(0, 0, 0)))
                {
                     base.Size2D = value;
                }
            }
            get
            {
                return base.Size2D;
            }
        }

        /// <summary>
        /// this overrides the Size in order to save the original size.
        /// <since_tizen> 6 </since_tizen>
        public new Size Size
        {
            set
            {
                originalSize = value;
                if (!isNaturalWidth && !originalSize.EqualTo(new Size(0, 0, 0)))
                {
                    base.Size = value;
                }
            }
            get
            {
                return base.Size;
            }
        }

        /// <summary>
        ///  this overrides the SizeWidth in order to save the original width.
        /// </summary>
        /// <since_tizen> 6 </since_tizen
        public new float SizeWidth
        {
            set
            {
                originalSize.Width = value;
                // In natural-width mode the width comes from the text, so the requested width is
                // only saved.
                if (!isNaturalWidth)
                {
                    base.SizeWidth = value;
                }
            }
            get
            {
                return base.SizeWidth;
            }
        }

        /// <summary>
        /// this overrides the SizeHeight in order to save the original height.
        /// <since_tizen> 6 </since_tizen>
        public new float SizeHeight
        {
            set
            {
                originalSize.Height = value;
                if (!isNaturalWidth)
                {
                     base.SizeHeight = value;
                }
            }
            get
            {
                return base.SizeHeight;
            }
        }
        /// <summary>
        /// this indicates whether the Toast popup uses natural width.
        /// <since_tizen> 6 </since_tizen>
        public bool IsNaturalWidth
        {
            set
            {
                isNaturalWidth = value;
                if(!isNaturalWidth && !originalSize.EqualTo(new Size(0, 0, 0)))
                {
                    // Leaving natural-width mode restores the last size the caller asked for, if
                    // any; with none (all zero) the size stays as it is.
                    base.Size = new Size(originalSize.Width,originalSize.Height,0);
                }
                if(isNaturalWidth)
                {
                    NaturalWidth();
                }
                else
                {
                    UpdateTextAlignment();
                }
            }
            get
            {
                return isNaturalWidth;
            }
        }
        /// <summary>
        /// Show on window with transition effect.
        /// <param name="millisecond">Set appear time.</param>
        /// <param name="autoDestroy">Whether destroy or not after appear time.</param>
        public void Show(uint millisecond,bool autoDestroy = false)
        {
            isAutoDestroy = autoDestroy;
            // Two animations run together. The first lasts 700 ms and goes from 0.5 to 1.0, and
            // the second lasts 700 ms and goes from 0.97 to 1.0.
            ShowWithAnimation("Basic", 0, 700, 0.5f, 1.0f,"Elastic", 0, 700, 0.97f, 1.0f);
            // Calling Show again replaces any running timer, so the hide countdown restarts from
            // the new duration.
            CreateTimer(millisecond);
        }
        protected override void Dispose(DisposeTypes type)
        {
            if (disposed)
            {
                return;
            }

            // Child views and the timer are released only on explicit disposal. Each child is
            // removed from this view before it is disposed.
            if (type == DisposeTypes.Explicit)
            {
                if (timer != null)
                {
                    timer.Stop();
                    timer.Dispose();
                    timer = null;
                }

                if (backgroundImage != null)
                {
                    Remove(backgroundImage);
                    backgroundImage.Dispose();
                    backgroundImage = null;
                }

                if (textContent != null)
                {
                    Remove(textContent);
                    textContent.Dispose();
                    textContent = null;
                }

                UIDirectionChangedEvent -= OnUIDirectionChangedEvent;
            }

            base.Dispose(type);
        }

        /// <summary>
        ///  Updates the popup with new state.
        /// <since_tizen> 6 </since_tizen>
        /// <param name="attrs">The new attributes</param>
        protected override void OnUpdate(Control.Attributes attrs)
        {
            TNLog.I("OnUpdate is called! ");
            toastPopupAttrs = attrs as Attributes;

            if (toastPopupAttrs == null)
            {
                TNLog.I("toastPopupAttrs is null! ");
                return;
            }
            // With neither a current size nor an attributes size there is nothing to lay out, so
            // no attributes are applied at all.
            if(Size == null && toastPopupAttrs.Size == null)
            {
                return;
            }
            else if(Size != null &&  toastPopupAttrs.Size == null)
            {
                // When the attributes carry no size, the current size is copied into them so the
                // later sizing steps have a value.
                toastPopupAttrs.Size = new Size(Size.Width,Size.Height,0);
            }
            else if(Size != null && Size.Height != 0 && Size.Width != 0)
            {
                // In fixed-width mode, a size the caller set explicitly and saved in originalSize
                // takes priority over the size in the attributes, unless the saved size is still
                // zero.
                if(!isNaturalWidth && !Size.EqualTo(originalSize) && !originalSize.EqualTo(new Size(0,0,0)))
                {
                     toastPopupAttrs.Size = new Size(originalSize.Width,originalSize.Height,0);
                }
            }
            // The text already set on the label is copied into the attributes so that applying
            // TextAttrs does not replace it with their own text.
            if (textContent.Text != null && toastPopupAttrs.TextAttrs != null)
            {
                toastPopupAttrs.TextAttrs.Text = textContent?.Text;
            }

            UpdateText(toastPopupAttrs?.TextAttrs);
            UpdateBackgroundImage(toastPopupAttrs?.BackgroundAttrs);

            if(isNaturalWidth)
            {
                NaturalWidth();
            }
            else
            {
                UpdateSize();
                UpdateTextAlignment();
            }
            // Until the first update, the Text setter only changes the label and does not
            // relayout, because the attributes are not available yet.
            isUpdated = true;
        }
        private void Initialize()
        {
            CreateBackgroundImage();
            CreateTextContent();
            UIDirectionChangedEvent += OnUIDirectionChangedEvent;
            uiDirection = SystemProperty.Instance.UIDirection;
        }
        private void OnUIDirectionChangedEvent(Object sender, DirectionChangedEventArgs e)
        {
            // Only the stored direction is updated. The label mirrors itself because it matches
            // the system language direction.
            if (uiDirection == e.ParentUIDirection)
            {
                return;
            }
            uiDirection = e.ParentUIDirection;
            TNLog.I("UIDirection callback, uiDirection = " + uiDirection);
        }

        private void CreateBackgroundImage()
        {
            // The background fills the popup and is centered on it, so it follows every size
            // change with no extra code.
            backgroundImage = new ImageView()
            {
                Name = "MyBackgroundImageView",
                ParentOrigin = Tizen.NUI.ParentOrigin.Center,
                PivotPoint = Tizen.NUI.PivotPoint.Center,
                WidthResizePolicy = ResizePolicyType.FillToParent,
                HeightResizePolicy = ResizePolicyType.FillToParent,
                PositionUsesPivotPoint = true,
            };
            Add(backgroundImage);
        }
        private void CreateTextContent()
        {
            textContent = new TextLabel()
            {
                ParentOrigin = Tizen.NUI.ParentOrigin.Center,
                PivotPoint = Tizen.NUI.PivotPoint.Center,
                PositionUsesPivotPoint = true,
                MatchSystemLanguageDirection = true
            };
            Add(textContent);
        }

        private void CreateTimer(uint millisecond = 3000)
        {
            // The previous timer is disposed before a new one is created, so only one timeout is
            // ever pending.
            if (timer != null)
            {
                timer.Dispose();
                timer = null;
            }
            TNLog.I("CreateTimer! ");
            timer = new Timer(millisecond);
            timer.Tick += TimerTick;
            timer.Start();
        }
        private bool TimerTick(global::System.Object source, EventArgs e)
        {
            TNLog.I("Time out callback, dispose ToastPopup itself! ");
            // The timer is torn down before hiding, because hiding with autoDestroy may dispose
            // this popup. Returning false stops further ticks.
            timer.Stop();
            timer.Tick -= TimerTick;
            timer.Dispose();
            timer = null;
            // The hide animations last 200 ms and reverse the show values, going from 1.0 to 0.5
            // and from 1.0 to 0.95. The popup destroys itself only if Show was called with
            // autoDestroy set.
            HideWithAnimation("Basic", 0, 200, 1.0f, 0.5f,
                "Out", 0, 200, 1.0f, 0.95f, isAutoDestroy);
            return false;
        }

        /// <summary>
        /// Update the ImageAttributes.
        /// </summary>
        /// <param name="attr">Image attributes.</param>
        /// <since_tizen> 6 </since_tizen>
        private void UpdateBackgroundImage(ImageAttributes attr)
        {
            if (attr == null)
            {
                return;
            }
            if (attr.Border != null)
            {
                backgroundImage.Border = attr.Border;
            }
            // The image is reloaded only when the resource actually changes.
            if (attr.ResourceURL != null && attr.ResourceURL != backgroundImage.ResourceUrl)
            {
                backgroundImage.ResourceUrl = toastPopupAttrs.BackgroundAttrs.ResourceURL;
            }
        }

        /// <summary>
        /// Update the text attributes.
        /// </summary>
        /// <param name="attr">Text attributes.</param>
        /// <since_tizen> 6 </since_tizen>
        private void UpdateText(TextAttributes attr)
        {
            if (attr == null)
            {
                return;
            }
            ApplyAttributes(textContent, attr);
        }

        /// <summary>
        /// Update the text alignment.
        /// </summary>
        /// <since_tizen> 6 </since_tizen>
        private void UpdateTextAlignment()
        {
            if (toastPopupAttrs?.Size == null)
            {
                return;
            }
            // Text width is the popup width minus both margins; with the default margins of 44 and
            // a width of 500, the label gets 500 - 44 - 44 = 412.
            float w = toastPopupAttrs.Size.Width - toastPopupAttrs.LeftMargin - toastPopupAttrs.RightMargin;
            textContent.Size = new Size(w,toastPopupAttrs.Size.Height,0.0f);
            // Text wider than the label is start-aligned so it begins at the leading edge instead
            // of spilling equally off both sides; shorter text is centered.
            if (textContent.NaturalSize.Width > w)
            {
                textContent.HorizontalAlignment = HorizontalAlignment.Begin;
                textContent.VerticalAlignment = VerticalAlignment.Center;
            }
            else
            {
                textContent.HorizontalAlignment = HorizontalAlignment.Center;
                textContent.VerticalAlignment = VerticalAlignment.Center;
            }
        }

        private void UpdateSize()
        {
            TNLog.I("UpdateSize");
            // Each dimension is clamped up to MinSize2D and the result is written back into the
            // attributes, so later width calculations see the clamped value; with the default
            // minimum, a requested 200 x 100 becomes 326 x 130.
            toastPopupAttrs.Size.Width = toastPopupAttrs.Size.Width < toastPopupAttrs.MinSize2D.Width
                ? toastPopupAttrs.MinSize2D.Width
                : toastPopupAttrs.Size.Width;
            toastPopupAttrs.Size.Height = toastPopupAttrs.Size.Height < toastPopupAttrs.MinSize2D.Height
                ? toastPopupAttrs.MinSize2D.Height
                : toastPopupAttrs.Size.Height;
            Size now = new Size(toastPopupAttrs.Size.Width,toastPopupAttrs.Size.Height,0.0f);
            // The base size is set only when it changes, which avoids an extra relayout.
            if (!base.Size.EqualTo(now))
            {
                base.Size = now;
            }
        }

        private void NaturalWidth()
        {
            // Before attributes are applied there are no margins or minimum size to use, so the
            // popup is collapsed to zero size.
            if(toastPopupAttrs == null)
            {
                TNLog.I("toastPopupAttrs = null");
                base.Size2D = new Size2D(0,0);
                return;
            }
            // The popup width is the text's natural width plus both margins, so text of natural
            // width 300 with default margins gives 300 + 44 + 44 = 388, before the minimum size is
            // applied.
            float w = textContent.NaturalSize.Width + toastPopupAttrs.LeftMargin + toastPopupAttrs.RightMargin;

            // When the computed width already matches the stored width, nothing is resized or
            // realigned.
            if (w != 0 && toastPopupAttrs.Size.Width != w)
            {
                toastPopupAttrs.Size.Width = w;
                // UpdateSize can raise the width to MinSize2D, so the stored width may end up
                // larger than the width computed above.
                UpdateSize();
                // The label keeps the text's natural width and the popup's height, and is
                // centered, so any extra width from the minimum size becomes equal padding on both
                // sides.
                textContent.Size = new Size(textContent.NaturalSize.Width,toastPopupAttrs.Size.Height,0.0f);
                textContent.HorizontalAlignment = HorizontalAlignment.Center;
                textContent.VerticalAlignment = VerticalAlignment.Center;
            }
        }

        /// <summary>
        /// This class provides all the attributes for custom toast popup
        /// <since_tizen> 6 </since_tizen>
        public new class Attributes : Control.Attributes
        {
            /// <summary>
            ///  Size of Toast Popup.
            /// </summary>
            public Size Size = null;

            /// <summary>
            /// Attributes for background image
            /// <since_tizen> 6 </since_tizen>
            public ImageAttributes BackgroundAttrs = null;

            /// <summary>
            /// Attributes for popup texts
            /// <since_tizen> 6 </since_tizen>
            public TextAttributes TextAttrs = null;

            /// <summary>
            /// Set the left margin value of Toastpupup.
            /// <since_tizen> 6 </since_tizen>
            public float LeftMargin = 44.0f;

            /// <summary>
            /// Set the right margin value of Toastpupup.
            /// <since_tizen> 6 </since_tizen>
            public float RightMargin = 44.0f;

            /// <summary>
            /// Set the min size 2D of popup.
            /// <since_tizen> 7 </since_tizen>
            public Size2D MinSize2D = new Size2D(326,130);

            /// <summary>
            /// Initializes a new instance of the Attributes class.
            /// <since_tizen> 6 </since_tizen>
            /// </summary>
            public Attributes() : base()
            {
            }

            /// <summary>
            /// Initializes a new instance of the Attributes class from an existing Attributes class, used primarily for cloning.
            /// <param name="attrs">Other attributes class</param>
            /// <since_tizen> 6 </since_tizen>
            public Attributes(Attributes attrs) : base(attrs)
            {
                if (attrs == null)
                {
                    return;
                }
                // The size and minimum size are copied into new objects, and the image and text
                // attributes are cloned, so a clone can be changed without altering the source.
                if(attrs.Size != null)
                {
                    Size = new Size(attrs.Size.Width,attrs.Size.Height,0.0f);
                }
                if (attrs.BackgroundAttrs != null)
                {
                    BackgroundAttrs = attrs.BackgroundAttrs.Clone() as ImageAttributes;
                }

                if (attrs.TextAttrs != null)
                {
                    TextAttrs = attrs.TextAttrs.Clone() as TextAttributes;
                }
                LeftMargin = attrs.LeftMargin;
                RightMargin = attrs.RightMargin;
                if(attrs.MinSize2D !=null)
                {
                    MinSize2D = new Size2D(attrs.MinSize2D.Width,attrs.MinSize2D.Height);
                }
                
            }

            /// <summary>
            /// Clone method, allows the building of a new attributes class from the current attributes
            /// </summary>
            /// <returns>New Attributes</returns>
            /// <since_tizen> 6 </since_tizen>
            public override Control.Attributes Clone()
            {
                return new Attributes(this);
            }
        }
    }
}
