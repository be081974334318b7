using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.NUI;

namespace Tizen.Tv.App.FirstScreen.Presentation.NUI
{
    /// <summary>
    /// It is a TextLabel which use two TextLabel to toggle display for optimization of displaying. One for unfocused TextLabel, display it in unasterisk state, and can be a Marquee text string. The other for focused TextLabel without the behavior of Marquee text string. When unfocused, display the unfocused Textlabel, and hide the focused TextLabel; When focused, display the focused TextLabel, and hide the focused unfocused TextLabel.
    /// </summary>
    internal class ToggleTextLabel : View
    {
        /// <summary>
        /// Construct of  ToggleTextLable.
        /// </summary>
        public ToggleTextLabel() : base()
        {
            // The unfocused copy simply fills the parent. The focused copy sizes its width
            // relative to the parent so that ScaleRatio can compensate for its scale.
            unfocusedLabel.PositionUsesPivotPoint = true;
            unfocusedLabel.PivotPoint = Tizen.NUI.PivotPoint.Center;
            unfocusedLabel.ParentOrigin = Tizen.NUI.ParentOrigin.Center;
            unfocusedLabel.WidthResizePolicy = ResizePolicyType.FillToParent;
            unfocusedLabel.HeightResizePolicy = ResizePolicyType.FillToParent;
            Add(unfocusedLabel);

            focusedLabel.PositionUsesPivotPoint = true;
            focusedLabel.PivotPoint = Tizen.NUI.PivotPoint.Center;
            focusedLabel.ParentOrigin = Tizen.NUI.ParentOrigin.Center;
            // A factor of 1 matches the default scale. ScaleRatio replaces it with the inverse of
            // the scale.
            focusedLabel.SizeModeFactor = new Vector3(1, 1, 1);
            focusedLabel.WidthResizePolicy = ResizePolicyType.SizeRelativeToParent;
            focusedLabel.HeightResizePolicy = ResizePolicyType.UseNaturalSize;
            // Both labels are centred on the same spot, so the swap on focus does not shift the
            // text.
            Add(focusedLabel);

            /* Default Hide the focusedLabel. */
            focusedLabel.Hide();
        }

        /// <summary>
        /// Construct of ToggleTextLabel
        /// </summary>
        /// <param name="text">The text of the text label.</param>
        public ToggleTextLabel(string text) : this()
        {
            unfocusedLabel.Text = text;
            focusedLabel.Text = text;
        }

        /// <summary>
        /// The text of this text label.
        /// </summary>
        public string Text
        {
            get
            {
                return unfocusedLabel.Text;
            }
            set
            {
                unfocusedLabel.Text = value;
                focusedLabel.Text = value;
            }
        }

        /// <summary>
        /// The text size of the "non-focus" state.
        /// </summary>
        public float UnfocusedPixelSize
        {
            get { return unfocusedLabel.PixelSize; }
            set { unfocusedLabel.PixelSize = value; }
        }

        /// <summary>
        /// The text size of the "focus" state.
        /// </summary>
        public float FocusedPixelSize
        {
            get { return focusedLabel.PixelSize; }
            set { focusedLabel.PixelSize = value; }
        }

        private Vector3 scaleRatio = new Vector3(1, 1, 1);
        /// <summary>
        /// The scale ratio of the "focus" state.
        /// </summary>
        public Vector3 ScaleRatio
        {
            get
            {
                return scaleRatio;
            }
            set
            {
                float previousRatioX = scaleRatio.X;
                scaleRatio = value;
                /* Update the scale mode factor. */
                focusedLabel.Scale = scaleRatio;
                // The focused label is scaled visually, so its layout size is divided by the scale
                // to keep the same on-screen footprint. Example: a scale of 1.25 gives a factor of
                // 0.8. A zero component divides by zero.
                focusedLabel.SizeModeFactor = new Vector3(1 / scaleRatio.X, 1 / scaleRatio.Y, 1 / scaleRatio.Z);
                // An assigned width is not rescaled by the factor, so it is divided here as well.
                // The previous scale is undone first, so repeated changes of ScaleRatio keep the
                // same on-screen width.
                if (focusedLabel.WidthResizePolicy == ResizePolicyType.UseAssignedSize)
                {
                    focusedLabel.SizeWidth = focusedLabel.SizeWidth * previousRatioX / scaleRatio.X;
                }
            }
        }

        /// <summary>
        /// Whether the textlabel is multi-line.
        /// </summary>
        public bool MultiLine
        {
            get
            {
                return unfocusedLabel.MultiLine;
            }
            set
            {
                unfocusedLabel.MultiLine = value;
                focusedLabel.MultiLine = value;
            }
        }

        /// <summary>
        /// Handler of the focused event.
        /// </summary>
        public void OnFocused()
        {
            // Hiding comes before showing so that both copies are never visible together.
            // Scrolling runs only on the focused copy.
            unfocusedLabel.Hide();
            focusedLabel.Show();
            TextLabelExtension.StartAutoScroll(focusedLabel);
        }

        /// <summary>
        /// Handler of the unfocused event.
        /// </summary>
        public void OnUnfocused()
        {
            unfocusedLabel.Show();
            focusedLabel.Hide();
            TextLabelExtension.StopAutoScroll(focusedLabel);
        }

        public void StartAutoScroll()
        {
            TextLabelExtension.StartAutoScroll(focusedLabel);
        }

        public void StopAutoScroll()
        {
            TextLabelExtension.StopAutoScroll(focusedLabel);
        }

        /// <summary>
        /// This is width of the focus textlabel.
        /// </summary>
        public float FocusSizeWidth
        {
            get
            {
                return focusedLabel.SizeWidth;
            }
            set
            {
                focusedLabel.WidthResizePolicy = ResizePolicyType.UseAssignedSize;
                // The value passed in is the on-screen width. Dividing by the scale gives the
                // layout width before scaling: 300 at a 1.5 scale stores 200. The getter returns
                // the stored width, not the one passed in.
                focusedLabel.SizeWidth = value / ScaleRatio.X;
            }
        }

        /// <summary>
        /// This is width of the unfocused textlabel.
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
        /// This hides the View property of the same name instead of overriding it. Code holding
        /// this object as a plain View bypasses the mapping to the two labels.
        /// </summary>
        public ResizePolicyType WidthResizePolicy
        {
            get
            {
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
                /* Should Set unfocusedLabel using proper WidthResizePolicy:
                 * However, focusedLabel can not set WidthResizePolicy to UseNaturalSize.
                 */
                if (value == ResizePolicyType.UseNaturalSize || value == ResizePolicyType.FitToChildren)
                {
                    base.WidthResizePolicy = ResizePolicyType.FitToChildren;
                    unfocusedLabel.WidthResizePolicy = ResizePolicyType.UseNaturalSize;
                    focusedLabel.WidthResizePolicy = ResizePolicyType.UseNaturalSize;
                }
                else
                {
                    base.WidthResizePolicy = value;
                    unfocusedLabel.WidthResizePolicy = ResizePolicyType.FillToParent;
                    focusedLabel.WidthResizePolicy = ResizePolicyType.SizeRelativeToParent;
                }
            }
        }

        public ResizePolicyType HeightResizePolicy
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
                /* Should Set unfocusedLabel using proper HeightResizePolicy:
                 * However, focusedLabel can not set HeightResizePolicy to UseNaturalSize.
                 */
                if (value == ResizePolicyType.UseNaturalSize || value == ResizePolicyType.FitToChildren)
                {
                    base.HeightResizePolicy = ResizePolicyType.FitToChildren;
                    unfocusedLabel.HeightResizePolicy = ResizePolicyType.UseNaturalSize;
                    focusedLabel.HeightResizePolicy = ResizePolicyType.UseNaturalSize;
                }
                else
                {
                    base.HeightResizePolicy = value;
                    unfocusedLabel.HeightResizePolicy = ResizePolicyType.FillToParent;
                    focusedLabel.HeightResizePolicy = ResizePolicyType.SizeRelativeToParent;
                }
            }
        }


        public VerticalAlignment VerticalAlignment
        {
            get
            {
                return unfocusedLabel.VerticalAlignment;
            }
            set
            {
                unfocusedLabel.VerticalAlignment = value;
                focusedLabel.VerticalAlignment = value;
            }
        }
        public HorizontalAlignment HorizontalAlignment
        {
            get
            {
                return unfocusedLabel.HorizontalAlignment;
            }
            set
            {
                unfocusedLabel.HorizontalAlignment = value;
                focusedLabel.HorizontalAlignment = value;
            }
        }

        private bool autoAlignment = false;
        /// <summary>
        /// Whether auto align.
        /// </summary>
        public bool AutoAlignment
        {
            get
            {
                return autoAlignment;
            }
            set
            {
                // An early return on an unchanged value prevents adding the handler twice, which
                // would otherwise run it twice.
                if (value == autoAlignment)
                {
                    return;
                }
                if (value)
                {
                    // Both labels subscribe to the same handler. Turning this on together with a
                    // per-label flag adds that handler twice, and turning either one off removes
                    // only one of those subscriptions.
                    unfocusedLabel.Relayout += TextLabelExtension.OnTextRelayout;
                    focusedLabel.Relayout += TextLabelExtension.OnTextRelayout;
                }
                else
                {
                    unfocusedLabel.Relayout -= TextLabelExtension.OnTextRelayout;
                    focusedLabel.Relayout -= TextLabelExtension.OnTextRelayout;
                }
                autoAlignment = value;
            }
        }

        private bool autoAlignmentHorizontalForFocuslabel = false;
        /// <summary>
        /// Whether auto align horizontally for focus.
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
                    focusedLabel.Relayout += TextLabelExtension.OnTextRelayout;
                }
                else
                {
                    focusedLabel.Relayout -= TextLabelExtension.OnTextRelayout;
                }
                autoAlignmentHorizontalForFocuslabel = value;
            }
        }

        private bool autoAlignmentHorizontalForUnfocuslabel = false;
        /// <summary>
        /// Whether auto align horizontally for unfocus.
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
                    unfocusedLabel.Relayout += TextLabelExtension.OnTextRelayout;
                }
                else
                {
                    unfocusedLabel.Relayout -= TextLabelExtension.OnTextRelayout;
                }
                autoAlignmentHorizontalForUnfocuslabel = value;
            }
        }

        /// <summary>
        /// Set the textlabel's style
        /// </summary>
        public void BindStyle(string style)
        {
            TextLabelExtension.BindStyle(unfocusedLabel, style);
            TextLabelExtension.BindStyle(focusedLabel, style);
        }

        /// <summary>
        /// Sets the color of the text.
        /// </summary>
        public Color TextColor
        {
            get
            {
                return unfocusedLabel.TextColor;
            }
            set
            {
                unfocusedLabel.TextColor = value;
                focusedLabel.TextColor = value;
            }
        }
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

        protected override void Dispose(DisposeTypes type)
        {
            if (type == DisposeTypes.Explicit)
            {
                // The handlers are unsubscribed unconditionally, before disposal. Removing one
                // that was never added is harmless for a C# event. Children are only released on
                // explicit disposal.
                unfocusedLabel.Relayout -= TextLabelExtension.OnTextRelayout;
                focusedLabel.Relayout -= TextLabelExtension.OnTextRelayout;
                EraseUtil.DisposeAndErase(ref unfocusedLabel);
                EraseUtil.DisposeAndErase(ref focusedLabel);
            }
            base.Dispose(type);
        }

        /// <summary>
        /// The textlabel display in non-focus state.
        /// </summary>
        private FSTextLabel unfocusedLabel = new FSTextLabel();
        /// <summary>
        /// The textlabel display in focus state.
        /// </summary>
        private FSTextLabel focusedLabel = new FSTextLabel();
    }

    internal static class Ext
    {
        /// <summary>
        /// Returns the target, or null when it has been collected, instead of an out parameter.
        /// </summary>
        public static T Get<T>(this System.WeakReference<T> reference) where T : class
        {
            var t = default(T);
            if (reference.TryGetTarget(out t))
            {
                return t;
            }
            else
            {
                return default(T);
            }
        }
    }
}
