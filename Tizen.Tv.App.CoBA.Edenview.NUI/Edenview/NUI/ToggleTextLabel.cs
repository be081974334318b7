namespace Tizen.Tv.App.CoBA.Edenview.NUI
{
    using Tizen.NUI;
    using Tizen.NUI.BaseComponents;
    using Tizen.TV.Service.CoBA.Common;
    using Tizen.TV.System;
    using System;

    /// <summary>
    /// Represents ToggleTextLabel and has focused and unfocused state.
    /// </summary>
    internal class ToggleTextLabel : View
    {
        /// <summary>
        /// Both labels fill the same area; only one is visible at a time, switched by OnFocused and
        /// OnUnfocused.
        /// </summary>
        TextLabel unfocusedLabel = new TextLabel();
        TextLabel focusedLabel = new TextLabel();
        bool autoAlignment = false;
        bool autoAlignmentHorizontalForFocuslabel = false;
        bool autoAlignmentHorizontalForUnfocuslabel = false;
        /// <summary>
        /// Scale applied to the focused label only; its size factor and assigned width are divided
        /// by this so the scaled label keeps the parent's footprint.
        /// </summary>
        private Vector3 scaleRatio = new Vector3(1, 1, 1);

        /// <summary>
        /// Creates a ToggleTextLabel.
        /// </summary>
        public ToggleTextLabel()
        {
            unfocusedLabel.PositionUsesPivotPoint = true;
            unfocusedLabel.PivotPoint = PivotPoint.Center;
            unfocusedLabel.ParentOrigin = ParentOrigin.Center;
            unfocusedLabel.WidthResizePolicy = ResizePolicyType.FillToParent;
            unfocusedLabel.HeightResizePolicy = ResizePolicyType.FillToParent;
            Add(unfocusedLabel);

            // The focused label takes its width from the parent and its height from the text, so
            // auto-scroll runs along one line the width of the control.
            focusedLabel.PositionUsesPivotPoint = true;
            focusedLabel.PivotPoint = PivotPoint.Center;
            focusedLabel.ParentOrigin = ParentOrigin.Center;
            focusedLabel.SizeModeFactor = new Vector3(1.0f, 1.0f, 1.0f);
            focusedLabel.WidthResizePolicy = ResizePolicyType.SizeRelativeToParent;
            focusedLabel.HeightResizePolicy = ResizePolicyType.UseNaturalSize;
            Add(focusedLabel);
            // Starts in the unfocused state; a new control shows the plain label until OnFocused
            // is called.
            focusedLabel.Hide();
        }

        /// <summary>
        /// Sets the same text on both labels so switching focus never changes what is shown.
        /// </summary>
        public ToggleTextLabel(string text): this()
        {
            this.unfocusedLabel.Text = text;
            this.focusedLabel.Text = text;
        }

        /// <summary>
        /// Gets and sets the Text value of ToggleTextLabel.
        /// </summary>
        public string Text
        {
            get
            {
                // Both labels always get the same text, so reading from one is enough.
                return this.unfocusedLabel.Text;
            }

            set
            {
                unfocusedLabel.Text = value;
                focusedLabel.Text = value;
            }
        }

        /// <summary>
        /// Gets and sets the pixelsize value of the unfocused TextLabel.
        /// </summary>
        public float UnfocusedPixelSize
        {
            get
            {
                return unfocusedLabel.PixelSize;
            }

            set
            {
                unfocusedLabel.PixelSize = value;
            }
        }

        /// <summary>
        /// Gets and sets the pixelsize value of the focused TextLabel.
        /// </summary>
        public float FocusedPixelSize
        {
            get
            {
                return focusedLabel.PixelSize;
            }

            set
            {
                focusedLabel.PixelSize = value;
            }
        }

        /// <summary>
        /// Gets or sets scale ratio.
        /// </summary>
        public Vector3 ScaleRatio
        {
            get
            {
                return scaleRatio;
            }

            set
            {
                scaleRatio = value;
                focusedLabel.Scale = scaleRatio;
                // Each factor is the inverse of the scale so the scaled size matches the parent,
                // e.g. a scale of 1.25 gives a factor of 0.8 and 0.8 * 1.25 = 1. A zero component
                // divides by zero.
                focusedLabel.SizeModeFactor = new Vector3(1 / scaleRatio.X, 1 / scaleRatio.Y, 1 / scaleRatio.Z);
                // With an assigned width the size factor has no effect, so the width itself is
                // divided instead. Setting the ratio twice divides the width twice.
                if (focusedLabel.WidthResizePolicy == ResizePolicyType.UseAssignedSize)
                {
                    focusedLabel.SizeWidth = focusedLabel.SizeWidth / scaleRatio.X;
                }
            }
        }

        /// <summary>
        /// Gets and sets whether the TextLabel can contains two
        /// or more lines of text within the text area.
        /// </summary>
        public bool MultiLine
        {
            get
            {
                return this.unfocusedLabel.MultiLine;
            }

            set
            {
                this.unfocusedLabel.MultiLine = value;
                this.focusedLabel.MultiLine = value;
            }
        }

        /// <summary>
        /// Shows the focused label, hides the unfocused label and starts the auto-scroll of focused label.
        /// </summary>
        public void OnFocused()
        {
            unfocusedLabel.Hide();
            focusedLabel.Show();

            // Scrolling runs only while the focused label is visible; OnUnfocused stops it again.
            this.focusedLabel.StartAutoScroll();
        }

        /// <summary>
        /// Shows the unfocused label, hides the focused label and stops the auto-scroll of focused label.
        /// </summary>
        public void OnUnfocused()
        {
            unfocusedLabel.Show();
            focusedLabel.Hide();
            this.focusedLabel.StopAutoScroll();
        }

        /// <summary>
        /// Start auto-scroll of focused label.
        /// </summary>
        public void StartAutoScroll()
        {
            this.focusedLabel.StartAutoScroll();
        }

        /// <summary>
        /// Stop auto-scroll of focused label.
        /// </summary>
        public void StopAutoScroll()
        {
            this.focusedLabel.StopAutoScroll();
        }

        /// <summary>
        /// Gets and sets the width in pixels the focused label.
        /// </summary>
        public float FocusSizeWidth
        {
            get
            {
                return focusedLabel.SizeWidth;
            }

            set
            {
                // Switches to an assigned width first; otherwise the parent-relative policy would
                // override the value.
                focusedLabel.WidthResizePolicy = ResizePolicyType.UseAssignedSize;
                // Divided by the current scale so the width on screen equals the value given, e.g.
                // 300 at scale 1.5 is stored as 200. Set ScaleRatio before this, since the ratio
                // setter also rescales an assigned width.
                focusedLabel.SizeWidth = value / ScaleRatio.X;
            }
        }

        /// <summary>
        /// Gets and sets the width in pixels the unfocused label.
        /// </summary>
        public float UnfocusSizeWidth
        {
            get
            {
                return unfocusedLabel.SizeWidth;
            }

            set
            {
                unfocusedLabel.WidthResizePolicy = ResizePolicyType.UseAssignedSize;
                unfocusedLabel.SizeWidth = value;
            }
        }

        /// <summary>
        /// Gets and sets the horizontal ResizePolicy of the ToggleTextLabel and the focused and unfocused labels in it.
        /// </summary>
        public new ResizePolicyType WidthResizePolicy
        {
            get
            {
                // Reports natural size when the inner labels use it, even though the outer view
                // itself is set to fit its children.
                if (unfocusedLabel.WidthResizePolicy == ResizePolicyType.UseNaturalSize)
                {
                    return ResizePolicyType.UseNaturalSize;
                }
                else
                {
                    return base.WidthResizePolicy;
                }
            }

            set
            {
                // Natural size is mapped to the outer view fitting its children while the labels
                // size to their text, so the control grows with the text.
                if (value == ResizePolicyType.UseNaturalSize || value == ResizePolicyType.FitToChildren)
                {
                    base.WidthResizePolicy = ResizePolicyType.FitToChildren;
                    this.unfocusedLabel.WidthResizePolicy = ResizePolicyType.UseNaturalSize;
                    this.focusedLabel.WidthResizePolicy = ResizePolicyType.UseNaturalSize;
                }
                else
                {
                    base.WidthResizePolicy = value;
                    // Any other policy restores the constructor's layout: the unfocused label
                    // fills the parent and the focused one is sized relative to it.
                    this.unfocusedLabel.WidthResizePolicy = ResizePolicyType.FillToParent;
                    this.focusedLabel.WidthResizePolicy = ResizePolicyType.SizeRelativeToParent;
                }
            }
        }

        /// <summary>
        /// Gets and sets the vertical ResizePolicy of the ToggleTextLabel and the focused and unfocused labels in it.
        /// </summary>
        public new ResizePolicyType HeightResizePolicy
        {
            get
            {
                if (unfocusedLabel.HeightResizePolicy == ResizePolicyType.UseNaturalSize)
                {
                    return ResizePolicyType.UseNaturalSize;
                }
                else
                {
                    return base.HeightResizePolicy;
                }
            }

            set
            {
                // Same mapping as WidthResizePolicy, applied to height.
                if (value == ResizePolicyType.UseNaturalSize || value == ResizePolicyType.FitToChildren)
                {
                    base.HeightResizePolicy = ResizePolicyType.FitToChildren;
                    this.unfocusedLabel.HeightResizePolicy = ResizePolicyType.UseNaturalSize;
                    this.focusedLabel.HeightResizePolicy = ResizePolicyType.UseNaturalSize;
                }
                else
                {
                    base.HeightResizePolicy = value;
                    this.unfocusedLabel.HeightResizePolicy = ResizePolicyType.FillToParent;
                    this.focusedLabel.HeightResizePolicy = ResizePolicyType.SizeRelativeToParent;
                }
            }
        }

        /// <summary>
        /// Gets and sets the VerticalAlignment of the focused and unfocused labels in the ToggleTextLabel.
        /// </summary>
        public VerticalAlignment VerticalAlignment
        {
            get
            {
                return this.unfocusedLabel.VerticalAlignment;
            }

            set
            {
                this.unfocusedLabel.VerticalAlignment = value;
                this.focusedLabel.VerticalAlignment = value;
            }
        }

        /// <summary>
        /// Gets and sets the HorizontalAlignment of the focused and unfocused labels in the ToggleTextLabel.
        /// </summary>
        public HorizontalAlignment HorizontalAlignment
        {
            get
            {
                return this.unfocusedLabel.HorizontalAlignment;
            }

            set
            {
                this.unfocusedLabel.HorizontalAlignment = value;
                this.focusedLabel.HorizontalAlignment = value;
            }
        }

        /// <summary>
        /// Gets and sets the auto alignement attribute of the focused and unfocused labels in the ToggleTextLabel.
        /// </summary>
        public bool AutoAlignment
        {
            get
            {
                return autoAlignment;
            }

            set
            {
                // Returns early so the relayout handler is never added twice or removed when it
                // was never added.
                if (value == autoAlignment)
                {
                    return;
                }

                if (value)
                {
                    // The same handler can also be added by the per-label properties below; each
                    // property adds and removes its own subscription, so enabling two of them runs
                    // it twice on that label.
                    this.unfocusedLabel.Relayout += new EventHandler(TextLabelExtension.OnTextRelayout);
                    this.focusedLabel.Relayout += new EventHandler(TextLabelExtension.OnTextRelayout);
                }
                else
                {
                    this.unfocusedLabel.Relayout -= new EventHandler(TextLabelExtension.OnTextRelayout);
                    this.focusedLabel.Relayout -= new EventHandler(TextLabelExtension.OnTextRelayout);
                }

                autoAlignment = value;
            }
        }

        /// <summary>
        /// Gets and sets the auto horizontal alignement attribute of the focused label in the ToggleTextLabel.
        /// </summary>
        public bool AutoAlignmentHorizontalForFocuslabel
        {
            get
            {
                return autoAlignmentHorizontalForFocuslabel;
            }

            set
            {
                if (value == autoAlignmentHorizontalForFocuslabel)
                {
                    return;
                }

                if (value)
                {
                    this.focusedLabel.Relayout += new EventHandler(TextLabelExtension.OnTextRelayout);
                }
                else
                {
                    this.focusedLabel.Relayout -= new EventHandler(TextLabelExtension.OnTextRelayout);
                }

                autoAlignmentHorizontalForFocuslabel = value;
            }
        }

        /// <summary>
        /// Gets and sets the auto horizontal alignement attribute of the unfocused label in the ToggleTextLabel.
        /// </summary>
        public bool AutoAlignmentHorizontalForUnfocuslabel
        {
            get
            {
                return autoAlignmentHorizontalForUnfocuslabel;
            }

            set
            {
                if (value == autoAlignmentHorizontalForUnfocuslabel)
                {
                    return;
                }

                if (value)
                {
                    this.unfocusedLabel.Relayout += new EventHandler(TextLabelExtension.OnTextRelayout);
                }
                else
                {
                    this.unfocusedLabel.Relayout -= new EventHandler(TextLabelExtension.OnTextRelayout);
                }

                autoAlignmentHorizontalForUnfocuslabel = value;
            }
        }

        /// <summary>
        /// Bind new styles to focused and unfocused labels in the ToggleTextLabel.
        /// </summary>
        public void BindStyle(string style)
        {
            // Passing false is used for both labels, so they get the same style.
            this.unfocusedLabel.BindStyle(style, false);
            this.focusedLabel.BindStyle(style, false);
        }

        /// <summary>
        /// Gets and sets the text colors of focused and unfocused labels in the ToggleTextLabel.
        /// </summary>
        public Color TextColor
        {
            get
            {
                return this.unfocusedLabel.TextColor;
            }

            set
            {
                this.unfocusedLabel.TextColor = value;
                this.focusedLabel.TextColor = value;
            }
        }

        /// <summary>
        /// Gets and sets the font family of of focused and unfocused labels in the ToggleTextLabel.
        /// </summary>
        public string FontFamily
        {
            get
            {
                return unfocusedLabel.FontFamily;
            }

            set
            {
                unfocusedLabel.FontFamily = value;
                focusedLabel.FontFamily = value;
            }
        }

        /// <summary>
        /// Dispose ToggleTextLabel, Focused and unfocused Resources.
        /// </summary>
        /// <param name="type"></param>
        protected override void Dispose(DisposeTypes type)
        {
            if (type == DisposeTypes.Explicit)
            {
                // Removes the handler whether or not it was added; removing a handler that is not
                // subscribed has no effect.
                this.unfocusedLabel.Relayout -= new EventHandler(TextLabelExtension.OnTextRelayout);
                this.focusedLabel.Relayout -= new EventHandler(TextLabelExtension.OnTextRelayout);

                // The child labels are disposed only on explicit disposal, before the base view is
                // disposed.
                EraseUtil.DisposeAndErase(ref unfocusedLabel);
                EraseUtil.DisposeAndErase(ref focusedLabel);
            }

            base.Dispose(type);
        }
    }
}
