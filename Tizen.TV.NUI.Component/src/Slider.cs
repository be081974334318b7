/*
 * Builds a TV slider out of child views: a track root holding background, loading and slided
 * tracks, a thumb, a tooltip and optional corner labels, with a low and a high indicator view at
 * its two ends that show images or text. Per-instance fields override a merged Attributes copy.
 * OnUpdate merges new attributes, ApplyComponents lays out and styles every part, and UpdateValue
 * maps the current and loading values onto track lengths and onto thumb and tooltip positions.
 * Touch on the background track and pan on the thumb run that mapping in reverse, write the
 * current value and raise PanGestureEvent. Initialize must run before any layout helper, because
 * those helpers write to the views it creates.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Tizen.NUI;
using Tizen.NUI.Binding;
using Tizen.NUI.BaseComponents;
using Tizen.TV.NUI;

namespace Tizen.TV.NUI
{
    using NUI = global::Tizen.NUI;

    /// <summary>
    /// Slider provides the progress bar to the used to display the some states value in progress.
    /// </summary>
    public class Slider : Control
    {
        /// <summary>
        /// Detects pans on the thumb image only. It is created and attached in
        /// InitializePanGestureDetector, gets its axis in ApplyPanGestureDetectorDirection, and is
        /// detached and disposed on explicit disposal.
        /// </summary>
        private PanGestureDetector panGestureDetector;
        /// <summary>
        /// Backing delegate for PanGestureEvent. OnPanGestureEvent invokes it with the slider as
        /// sender, and it stays null until the first handler subscribes.
        /// </summary>
        private EventHandler<PanGestureEventArgs> panGestureEventHandler;
        /// <summary>
        /// Length in pixels of the slided track along the main axis, measured from the track start.
        /// UpdateValue and ChangeValueByTouch overwrite it, a pan start reloads it from the slided
        /// track's size, and each pan step adds the gesture displacement to it.
        /// </summary>
        private float currentSlidedOffset = 0.0f;

        /// <summary>
        /// Event emit when slider pan gesture occur.
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        /// <remarks>
        /// <code>
        /// slider.PanGestureEvent += (sender, e) =>
        /// {
        ///     Slider s = (Slider)sender;
        ///     int val = e.currentValue;
        ///     //customized code
        /// }
        /// </code>
        /// </remarks>
        public event EventHandler<PanGestureEventArgs> PanGestureEvent {
            // Handlers go into the private delegate, so the slider raises the event itself through
            // OnPanGestureEvent.
            add {
                this.panGestureEventHandler += value;
            }
            remove {
                this.panGestureEventHandler -= value;
            }
        }

        /// <summary>
        /// The direction type of Slider.
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        public enum DirectionType
        {
            /// <summary>
            /// The horizontal direction.
            /// </summary>
            Horizontal = 0,

            /// <summary>
            /// The vertical direction.
            /// </summary>
            Vertical = 1,
        }

        /// <summary>
        /// Indicator types.
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        public enum IndicatorTypes
        {
            /// <summary>
            /// The Arrow Type Indicator.
            /// Arrow indicator is a wedge-shaped image representing direction.
            /// </summary>
            Arrow = 0,

            /// <summary>
            /// The sign Type indicator.
            /// </summary>
            Sign = 1,
        }

        /// <summary>
        /// Chooses what the indicator root views hold. Text builds TextLabels and fills them. Any
        /// other value, including Null, builds ImageViews, but indicator image URLs are applied
        /// only under Image.
        /// </summary>
        internal enum IndicatorStyle
        {
            Null = 0,
            Image = 1,
            Text = 2,
        }

        /// <summary>
        /// Named style variants. Of these, only Slider_WhiteH_Expand changes behaviour in this
        /// class: it enables the per-instance track and thumb image URLs and the per-instance focus
        /// frame arrays.
        /// </summary>
        internal enum StyleType
        {
            None = 0,
            Slider_WhiteH = 1,
            SliderPlayback_White = 2,
            Slider_WhiteFull = 3,
            Slider_WhiteV = 4,
            Slider_WhiteH_Expand = 5,
        }

        /// <summary>
        /// Tooltip position.
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        public enum TooltipPosition
        {
            /// <summary>
            /// The tooltip position is in the top direction.
            /// </summary>
            /// <since_tizen> 3 </since_tizen>
            Top = 0,

            /// <summary>
            /// The tooltip position is in the bottom direction.
            /// </summary>
            /// <since_tizen> 3 </since_tizen>
            Bottom = 1,

            /// <summary>
            /// The tooltip position is in the left direction.
            /// </summary>
            /// <since_tizen> 3 </since_tizen>
            Left = 2,

            /// <summary>
            /// The tooltip position is in the right direction.
            /// </summary>
            /// <since_tizen> 3 </since_tizen>
            Right = 3,
        }


        /// <summary>
        /// [The data structuree about the slider attributes.]
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        public new class Attributes : Control.Attributes
        {
            /// <summary>
            /// [Component direction of the slider]
            /// </summary>
            /// <since_tizen> 3 </since_tizen>
            public DirectionType? Direction = null;

            /// <summary>
            /// [Indicator size of the Slider]
            /// It is recommended to set the width the same as the height.
            /// </summary>
            /// <since_tizen> 3 </since_tizen>
            public NUI.Size IndicatorSize = null;

            /// <summary>
            /// [Indicator type of the slider]
            /// </summary>
            /// <since_tizen> 3 </since_tizen>
            public IndicatorTypes? IndicatorType = null;

            /// <summary>
            /// [Thumb size of the Slider]
            /// </summary>
            /// <since_tizen> 3 </since_tizen>
            public NUI.Size ThumbSize = null;

            /// <summary>
            /// [The position of Tootltip]
            /// </summary>
            /// <since_tizen> 3 </since_tizen>
            public TooltipPosition? TooltipPos = null;

            /// <summary>
            /// [Track size of the Slider]
            /// Thick for Horizontal Slider is height of the track.
            /// Thick for Vertical Slider is width of the track.
            /// </summary>
            /// <since_tizen> 3 </since_tizen>
            public float? TrackThick = null;

            /// <summary>
            /// [This value is the space between Track and all Indicators]
            /// Space is X for HorizontalSlider.
            /// Space is Y for VerticalSlider.
            /// </summary>
            /// <since_tizen> 3 </since_tizen>
            public float? SpaceBetweenTrackAndIndicator = null;

            /// <summary>
            /// [The path of the low arrow image in horizontal slider or left arrow in vertical slider].
            /// </summary>
            /// <since_tizen> 3 </since_tizen>
            public string IndicatorLowArrowImageURL = null;

            /// <summary>
            /// [The path of the high arrow image in horizontal slider or right arrow in vertical slider].
            /// </summary>
            /// <since_tizen> 3 </since_tizen>
            public string IndicatorHighArrowImageURL = null;

            /// <summary>
            /// [The path of the low sign image in horizontal slider or left sign in vertical slider].
            /// </summary>
            /// <since_tizen> 3 </since_tizen>
            public string IndicatorLowSignImageURL = null;

            /// <summary>
            /// [The path of the high sign image in horizontal slider or right sign in vertical slider].
            /// </summary>
            /// <since_tizen> 3 </since_tizen>
            public string IndicatorHighSignImageURL = null;
            /// <summary>
            /// [Indicator text attributes of the Slider]
            /// </summary>
            /// <since_tizen> 3 </since_tizen>
            public TextAttributes IndicatorTextAttrs = null;

            /// <summary>
            /// [The color of the background track.
            /// </summary>
            /// <since_tizen> 3 </since_tizen>
            public NUI.Color BgTrackColor = null;

            /// <summary>
            /// [The color of the slided track.
            /// </summary>
            /// <since_tizen> 3 </since_tizen>
            public NUI.Color SlidedTrackColor = null;

            /// <summary>
            /// [The color of the loading track.
            /// </summary>
            /// <since_tizen> 3 </since_tizen>
            public NUI.Color LoadingTrackColor = null;

            /// <summary>
            /// [The image path list of thumb image, playing in order when thumb focus in.
            /// </summary>
            /// <since_tizen> 3 </since_tizen>
            public string[] FocusInImagePathList = null;

            /// <summary>
            /// [The image path list of thumb image, playing in order when thumb focus out.
            /// </summary>
            /// <since_tizen> 3 </since_tizen>
            public string[] FocusOutImagePathList = null;

            /// <summary>
            /// When set, the font family, point size and text colour of the indicator and corner
            /// labels come from FontStyle.GetAttribute for this style instead of from
            /// IndicatorTextAttrs. Alignment still comes from IndicatorTextAttrs.
            /// </summary>
            internal string textStyle = null;

            /// <summary>
            /// Passed to the StyleSet and FontStyle lookups. A missing value counts as false in
            /// each lookup.
            /// </summary>
            internal bool? enlargeState = null;
            internal bool? highContrastState = null;
            /// <summary>
            /// Style name given to StyleSet.GetAttribute in ApplyTooltip. A missing value becomes
            /// an empty string there.
            /// </summary>
            internal string tooltipStyle = null;
            /// <summary>
            /// Copied onto the thumb FrameAnimation by UpdateAnimationAttrs. When missing, the
            /// animation keeps whatever setting it already has.
            /// </summary>
            internal int? animationFPS = null;
            internal bool? animationLooping = null;
            /// <summary>
            /// Gap between the thumb and the tooltip that UpdateValue uses when it offsets the
            /// tooltip sideways or vertically. Missing means 0.
            /// </summary>
            internal float? spaceBetweenThumbAndTooltip = null;
            /// <summary>
            /// Distance between the track's centre line and the corner labels. Each label moves up
            /// or down by it. Missing means 0.
            /// </summary>
            internal float? spaceBetweenTrackAndSubText = null;
            internal IndicatorStyle? indicatorStyle = null;
            /// <summary>
            /// Read only through the Slider_WhiteH_Expand checks in the image and animation
            /// helpers.
            /// </summary>
            internal StyleType? style = null;

            /// <summary>
            /// [Default construct function]
            /// </summary>
            /// <since_tizen> 3 </since_tizen>
            public Attributes() : base()
            {
            }

            /// <summary>
            /// [Copy construct function]
            /// </summary>
            /// <since_tizen> 3 </since_tizen>
            public Attributes(Attributes attrs) : base(attrs)
            {
                // A null source leaves every field null, the same as the default constructor.
                // base(attrs) has already been given the same null.
                if (attrs == null)
                {
                    return;
                }

                // Only fields that are set in the source are copied, so unset fields stay null and
                // keep meaning "not specified" when UpdateAttributes merges this copy later.
                if (attrs.Direction.HasValue)
                {
                    this.Direction = attrs.Direction;
                }
                // Size and colour objects are shared with the source by reference. The text
                // attributes and the two path arrays below are cloned.
                if (attrs.IndicatorSize != null)
                {
                    this.IndicatorSize = attrs.IndicatorSize;
                }
                if (attrs.IndicatorType.HasValue)
                {
                    this.IndicatorType = attrs.IndicatorType;
                }
                if (attrs.ThumbSize != null)
                {
                    this.ThumbSize = attrs.ThumbSize;
                }
                if (attrs.TooltipPos.HasValue)
                {
                    this.TooltipPos = attrs.TooltipPos;
                }
                if (attrs.TrackThick.HasValue)
                {
                    this.TrackThick = attrs.TrackThick;
                }
                if (attrs.SpaceBetweenTrackAndIndicator.HasValue)
                {
                    this.SpaceBetweenTrackAndIndicator = attrs.SpaceBetweenTrackAndIndicator;
                }
                if (attrs.IndicatorLowArrowImageURL != null)
                {
                    this.IndicatorLowArrowImageURL = attrs.IndicatorLowArrowImageURL;
                }
                if (attrs.IndicatorHighArrowImageURL != null)
                {
                    this.IndicatorHighArrowImageURL = attrs.IndicatorHighArrowImageURL;
                }
                if (attrs.IndicatorLowSignImageURL != null)
                {
                    this.IndicatorLowSignImageURL = attrs.IndicatorLowSignImageURL;
                }
                if (attrs.IndicatorHighSignImageURL != null)
                {
                    this.IndicatorHighSignImageURL = attrs.IndicatorHighSignImageURL;
                }
                if (attrs.IndicatorTextAttrs != null)
                {
                    // Cloned, so changes to the copy's text attributes do not reach back into the
                    // source.
                    this.IndicatorTextAttrs = attrs.IndicatorTextAttrs.Clone() as TextAttributes;
                }
                if (attrs.BgTrackColor != null)
                {
                    this.BgTrackColor = attrs.BgTrackColor;
                }
                if (attrs.SlidedTrackColor != null)
                {
                    this.SlidedTrackColor = attrs.SlidedTrackColor;
                }
                if (attrs.LoadingTrackColor != null)
                {
                    this.LoadingTrackColor = attrs.LoadingTrackColor;
                }
                if (attrs.FocusInImagePathList != null)
                {
                    // Array Clone is shallow, but the elements are strings, so the two arrays can
                    // be changed independently.
                    this.FocusInImagePathList = attrs.FocusInImagePathList.Clone() as string[];
                }
                if (attrs.FocusOutImagePathList != null)
                {
                    this.FocusOutImagePathList = attrs.FocusOutImagePathList.Clone() as string[];
                }
                // The internal style fields follow the same copy-only-if-set rule as the public
                // ones.
                if (attrs.textStyle != null)
                {
                    this.textStyle = attrs.textStyle;
                }
                if (attrs.enlargeState.HasValue)
                {
                    this.enlargeState = attrs.enlargeState;
                }
                if (attrs.highContrastState.HasValue)
                {
                    this.highContrastState = attrs.highContrastState;
                }
                if (attrs.tooltipStyle != null)
                {
                    this.tooltipStyle = attrs.tooltipStyle;
                }
                if (attrs.animationFPS.HasValue)
                {
                    this.animationFPS = attrs.animationFPS;
                }
                if (attrs.animationLooping.HasValue)
                {
                    this.animationLooping = attrs.animationLooping;
                }
                if (attrs.spaceBetweenThumbAndTooltip.HasValue)
                {
                    this.spaceBetweenThumbAndTooltip = attrs.spaceBetweenThumbAndTooltip;
                }
                if (attrs.spaceBetweenTrackAndSubText.HasValue)
                {
                    this.spaceBetweenTrackAndSubText = attrs.spaceBetweenTrackAndSubText;
                }
                if (attrs.indicatorStyle.HasValue)
                {
                    this.indicatorStyle = attrs.indicatorStyle;
                }
                if (attrs.style.HasValue)
                {
                    this.style = attrs.style;
                }
            }

            /// <summary>
            /// [Customize the clone function.]
            /// </summary>
            /// <since_tizen> 3 </since_tizen>
            public override Control.Attributes Clone()
            {
                // Goes through the copy constructor, so the same rules apply: set fields are
                // copied, sizes and colours are shared, and text attributes and arrays are cloned.
                return new Attributes(this);
            }
        };

        /// <summary>
        /// Slider constructor.
        /// </summary>
        /// <param name="attrs">The customize attribute object to create Slider.</param>
        /// <since_tizen> 3 </since_tizen>
        public Slider(Attributes attrs = null) : base(attrs, "Slider")
        {
            // base(attrs, "Slider") has already run when this body starts.
            TNLog.D(@"Create with attributes");

            // An empty Attributes is stored if none was filled in. UpdateAttributes writes into
            // this field without a null check, and the Current helpers then fall back to their
            // defaults.
            if (sliderAttrs == null)
            {
                sliderAttrs = new Attributes();
            }

            // Creates the child views and the gesture detector. Layout and styling happen later,
            // when OnUpdate runs ApplyComponents.
            Initialize();
        }

        /// <summary>
        /// Slider constructor.
        /// </summary>
        /// <param name="style">The customize style to create Slider.</param>
        /// <since_tizen> 3 </since_tizen>
        public Slider(string style) : base(style, "Slider")
        {
            // Same order as the attributes constructor: base first, then an empty Attributes if
            // needed, then Initialize.
            TNLog.D(@"Create with sytle, style = " + style);

            if (sliderAttrs == null)
            {
                sliderAttrs = new Attributes();
            }

            Initialize();
        }

        /// <summary>
        /// Builds a slider with default attributes. The cast to Attributes makes the compiler pick
        /// that constructor overload over the string one.
        /// </summary>
        private static Slider CreateInstance()
        {
            return new Slider((Attributes)null);
        }

        /// <summary>
        /// Parent of the three tracks, the thumb, the tooltip and the corner labels. It spans the
        /// control minus one indicator size at each end, so its children's positions are measured
        /// from where the indicators stop.
        /// </summary>
        private View trackRootView = null;

        /// <summary>
        /// These are stacked in the order Initialize adds them: background, loading, slided, then
        /// the thumb on top. Only bgTrack receives touch.
        /// </summary>
        private ImageView bgTrack = null;
        private ImageView slidedTrack = null;
        private ImageView loadingTrack = null;

        /// <summary>
        /// The indicator root views are always created. The image or text children inside them are
        /// created on demand by CreateIndicatorImageView or CreateIndicatorTextView, so either pair
        /// may stay null.
        /// </summary>
        private View lowIndicatorRootView = null;
        private ImageView lowIndicatorImageView = null;
        private TextLabel lowIndicatorTextView = null;
        private View highIndicatorRootView = null;
        private ImageView highIndicatorImageView = null;
        private TextLabel highIndicatorTextView = null;
        /// <summary>
        /// Shows the value or custom text above, below or beside the thumb. It is shown and hidden
        /// by focus changes and by the tooltip-enable properties.
        /// </summary>
        private Tooltip tooltip = null;

        /// <summary>
        /// Plays the focus-in or focus-out frame list on the thumb. It is set to null on explicit
        /// disposal, and the focus animation helpers check for that.
        /// </summary>
        private FrameAnimation thumbAni = null;
        private ImageView thumbImage = null;

        /// <summary>
        /// Each label is created on the first assignment of its matching SubText property, or
        /// during ApplySubText, and only when that text is non-null.
        /// </summary>
        private TextLabel textTopLeft = null;
        private TextLabel textTopRight = null;
        private TextLabel textBottomLeft = null;
        private TextLabel textBottomRight = null;

        // private variables (customize)
        private IndicatorTypes? indicatorType = null;
        /// <summary>
        /// A non-null override here wins over the matching field in sliderAttrs. That field is the
        /// fallback for the getter and for the Current helper.
        /// </summary>
        private TooltipPosition? tooltipPos = null;
        /// <summary>
        /// Shown only while stateTooltipTextCustomizedEnabled is true. Otherwise the tooltip shows
        /// the current value.
        /// </summary>
        private string tooltipText = null;
        private float? spaceBetweenTrackAndIndicator = null;

        /// <summary>
        /// Shared by StateTooltipEnabled and StateTooltipEnable. It controls tooltip visibility on
        /// focus changes and in ApplyTooltip.
        /// </summary>
        private bool stateTooltipEnabled = true;
        private bool stateTooltipTextCustomizedEnabled = false;
        /// <summary>
        /// Gets or sets the state of the loading track enable.
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        public bool StateLoadingTrackEnable { get; set; }

        /// <summary>
        /// All four values start unset. UpdateValue does nothing until the current, minimum and
        /// maximum values are all assigned, and an unset loading value counts as 0.
        /// </summary>
        private int? curValue = null;
        private int? loadingValue = null;
        private int? minValue = null;
        private int? maxValue = null;

        /// <summary>
        /// Whole-pixel sizes set through the public properties. They take priority over the float
        /// sizes in sliderAttrs, which are truncated to int when used.
        /// </summary>
        private Size2D indicatorSize = null;
        private Size2D subTextSize = null;
        private Size2D thumbSize = null;

        /// <summary>
        /// Colour overrides stored by the public setters. They win over the attribute colours in
        /// the three track colour helpers.
        /// </summary>
        private Color bgTrackColor = null;
        private Color slidedTrackColor = null;
        private Color loadingTrackColor = null;

        /// <summary>
        /// Indicator and corner label strings. A null string is skipped when labels are filled, so
        /// it never clears text already shown.
        /// </summary>
        private string lowIndicatorText = null;
        private string highIndicatorText = null;
        private string strTopLeft = null;
        private string strTopRight = null;
        private string strBottomLeft = null;
        private string strBottomRight = null;

        // private variables (attribute)
        private Attributes sliderAttrs = null;
        /// <summary>
        /// Per-instance focus frame lists. They are used instead of the attribute lists only under
        /// the Slider_WhiteH_Expand style.
        /// </summary>
        private string[] focusInImageArray = null;
        private string[] focusOutImageArray = null;
        /// <summary>
        /// Layout direction. It is read from SystemProperty at start and updated by
        /// OnUIDirectionChangedEvent. Only the vertical tooltip placement in UpdateValue reads it.
        /// </summary>
        private UIDirection uiDirection = UIDirection.LTR;

        /// <summary>
        /// Per-instance image URLs. The three track URLs and the thumb URL are applied only under
        /// Slider_WhiteH_Expand. The indicator URLs win over the attribute arrow or sign URLs.
        /// </summary>
        private string backgroundTrackImageURL = null;
        private string slidedTrackImageURL = null;
        private string loadingTrackImageURL = null;
        private string thumbImageURL = null;
        private string lowIndicatorImageURL = null;
        private string highIndicatorImageURL = null;

        /// <summary>
        /// Gets the direction of the slider.
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        public DirectionType Direction
        {
            get
            {
                // There is no per-instance override, so this reads sliderAttrs only.
                // Nullable.Value throws InvalidOperationException when no direction was ever
                // supplied, whereas CurrentDirection falls back to Horizontal.
                return sliderAttrs.Direction.Value;
            }
        }

        /// <summary>
        /// Gets or sets the indicator type of the slider.
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        public IndicatorTypes IndicatorType
        {
            get
            {
                // Unlike CurrentIndicatorType, which defaults to Arrow, this getter needs an
                // override or an attribute value; otherwise Value throws
                // InvalidOperationException.
                if (indicatorType.HasValue)
                {
                    return indicatorType.Value;
                }
                else
                {
                    return sliderAttrs.IndicatorType.Value;
                }
            }
            set
            {
                TNLog.D("value = " + value);

                indicatorType = value;

                // Both sides are refreshed because the arrow and sign URL pairs differ. An
                // explicit LowIndicatorImageURL or HighIndicatorImageURL still takes precedence
                // over the images for the new type.
                UpdateIndicatorImageURL(true, true);
            }
        }

        /// <summary>
        /// Gets or sets the space between the track and the indicators.
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        public float Space
        {
            get
            {
                // Shares its backing field with Spacing, which returns the same value truncated to
                // int.
                if (spaceBetweenTrackAndIndicator.HasValue)
                {
                    return spaceBetweenTrackAndIndicator.Value;
                }
                else
                {
                    return sliderAttrs.SpaceBetweenTrackAndIndicator.Value;
                }
            }
            set
            {
                TNLog.D("value = " + value);

                spaceBetweenTrackAndIndicator = value;

                // The track is relaid because its length shrinks by twice the space. UpdateValue
                // then repositions the slided track, thumb and tooltip against the new length.
                UpdateTrackComponentObject();
                UpdateValue();
            }
        }

        /// <summary>
        /// Merges the supplied attributes into the stored sliderAttrs one field at a time. Each
        /// value set in attrs overwrites the stored one and unset values leave it untouched, so
        /// successive updates accumulate. sliderAttrs must already be non-null, which both
        /// constructors ensure.
        /// </summary>
        private void UpdateAttributes(Attributes attrs)
        {
            TNLog.D("update Attributes");
            // A null argument changes nothing.
            if (attrs == null)
            {
                return;
            }

            if (attrs.Direction.HasValue)
            {
                sliderAttrs.Direction = attrs.Direction;
            }
            if (attrs.IndicatorSize != null)
            {
                // Sizes and colours are rebuilt as new objects, so later changes to the caller's
                // instances do not reach the stored attributes.
                float w = attrs.IndicatorSize.Width;
                float h = attrs.IndicatorSize.Height;
                sliderAttrs.IndicatorSize = new NUI.Size(w, h);
            }
            if (attrs.IndicatorType.HasValue)
            {
                sliderAttrs.IndicatorType = attrs.IndicatorType;
            }
            if (attrs.ThumbSize != null)
            {
                float w = attrs.ThumbSize.Width;
                float h = attrs.ThumbSize.Height;
                sliderAttrs.ThumbSize = new NUI.Size(w, h);
            }
            if (attrs.TooltipPos.HasValue)
            {
                sliderAttrs.TooltipPos = attrs.TooltipPos;
            }
            if (attrs.TrackThick.HasValue)
            {
                sliderAttrs.TrackThick = attrs.TrackThick;
            }
            if (attrs.SpaceBetweenTrackAndIndicator.HasValue)
            {
                sliderAttrs.SpaceBetweenTrackAndIndicator = attrs.SpaceBetweenTrackAndIndicator;
            }
            if (attrs.IndicatorLowArrowImageURL != null)
            {
                sliderAttrs.IndicatorLowArrowImageURL = attrs.IndicatorLowArrowImageURL;
            }
            if (attrs.IndicatorHighArrowImageURL != null)
            {
                sliderAttrs.IndicatorHighArrowImageURL = attrs.IndicatorHighArrowImageURL;
            }
            if (attrs.IndicatorLowSignImageURL != null)
            {
                sliderAttrs.IndicatorLowSignImageURL = attrs.IndicatorLowSignImageURL;
            }
            if (attrs.IndicatorHighSignImageURL != null)
            {
                sliderAttrs.IndicatorHighSignImageURL = attrs.IndicatorHighSignImageURL;
            }
            // Text attributes are merged property by property into the stored instance, which is
            // created on first use. A partial update, such as a new colour only, keeps the earlier
            // font and size.
            if (attrs.IndicatorTextAttrs != null)
            {
                TNLog.D("update IndicatorTextAttrs");
                if (sliderAttrs.IndicatorTextAttrs == null)
                {
                    sliderAttrs.IndicatorTextAttrs = new TextAttributes();
                }

                if (attrs.IndicatorTextAttrs.FontFamily != null)
                {
                    sliderAttrs.IndicatorTextAttrs.FontFamily = attrs.IndicatorTextAttrs.FontFamily;
                }
                if (attrs.IndicatorTextAttrs.PointSize.HasValue)
                {
                    sliderAttrs.IndicatorTextAttrs.PointSize = attrs.IndicatorTextAttrs.PointSize;
                }
                if (attrs.IndicatorTextAttrs.TextColor != null)
                {
                    sliderAttrs.IndicatorTextAttrs.TextColor = attrs.IndicatorTextAttrs.TextColor;
                }
                if (attrs.IndicatorTextAttrs.HorizontalAlignment.HasValue)
                {
                    sliderAttrs.IndicatorTextAttrs.HorizontalAlignment = attrs.IndicatorTextAttrs.HorizontalAlignment.Value;
                }
                if (attrs.IndicatorTextAttrs.VerticalAlignment.HasValue)
                {
                    sliderAttrs.IndicatorTextAttrs.VerticalAlignment = attrs.IndicatorTextAttrs.VerticalAlignment.Value;
                }
            }
            if (attrs.BgTrackColor != null)
            {
                float r = attrs.BgTrackColor.R;
                float g = attrs.BgTrackColor.G;
                float b = attrs.BgTrackColor.B;
                float a = attrs.BgTrackColor.A;
                sliderAttrs.BgTrackColor = new NUI.Color(r, g, b, a);
            }
            if (attrs.SlidedTrackColor != null)
            {
                float r = attrs.SlidedTrackColor.R;
                float g = attrs.SlidedTrackColor.G;
                float b = attrs.SlidedTrackColor.B;
                float a = attrs.SlidedTrackColor.A;
                sliderAttrs.SlidedTrackColor = new NUI.Color(r, g, b, a);
            }
            if (attrs.LoadingTrackColor != null)
            {
                float r = attrs.LoadingTrackColor.R;
                float g = attrs.LoadingTrackColor.G;
                float b = attrs.LoadingTrackColor.B;
                float a = attrs.LoadingTrackColor.A;
                sliderAttrs.LoadingTrackColor = new NUI.Color(r, g, b, a);
            }
            // Path lists are cloned, so the caller may reuse or change its arrays afterwards.
            if (attrs.FocusInImagePathList != null)
            {
                sliderAttrs.FocusInImagePathList = attrs.FocusInImagePathList.Clone() as string[];
            }
            if (attrs.FocusOutImagePathList != null)
            {
                sliderAttrs.FocusOutImagePathList = attrs.FocusOutImagePathList.Clone() as string[];
            }
            // The internal style fields merge with the same overwrite-only-if-set rule.
            if (attrs.textStyle != null)
            {
                sliderAttrs.textStyle = attrs.textStyle;
            }
            if (attrs.enlargeState.HasValue)
            {
                sliderAttrs.enlargeState = attrs.enlargeState;
            }
            if (attrs.highContrastState.HasValue)
            {
                sliderAttrs.highContrastState = attrs.highContrastState;
            }
            if (attrs.tooltipStyle != null)
            {
                sliderAttrs.tooltipStyle = attrs.tooltipStyle;
            }
            if (attrs.animationFPS.HasValue)
            {
                sliderAttrs.animationFPS = attrs.animationFPS;
            }
            if (attrs.animationLooping.HasValue)
            {
                sliderAttrs.animationLooping = attrs.animationLooping;
            }
            if (attrs.spaceBetweenThumbAndTooltip.HasValue)
            {
                sliderAttrs.spaceBetweenThumbAndTooltip = attrs.spaceBetweenThumbAndTooltip;
            }
            if (attrs.spaceBetweenTrackAndSubText.HasValue)
            {
                sliderAttrs.spaceBetweenTrackAndSubText = attrs.spaceBetweenTrackAndSubText;
            }
            if (attrs.indicatorStyle.HasValue)
            {
                sliderAttrs.indicatorStyle = attrs.indicatorStyle;
            }
            if (attrs.style.HasValue)
            {
                sliderAttrs.style = attrs.style;
            }
        }

        /// <summary>
        /// Builds the view tree once. The tracks and the thumb must exist before the pan detector
        /// attaches to the thumb and before any Apply or Update helper writes to them.
        /// </summary>
        private void Initialize()
        {
            TNLog.D("initial components");

            // prepare Track
            trackRootView = new View();
            // The track root and both indicator roots are direct children of the slider, so
            // UpdateTrackComponentObject and UpdateIndicatorRootViewSize position them
            // independently.
            this.Add(trackRootView);

            bgTrack = new ImageView();
            trackRootView.Add(bgTrack);
            // Only the background track listens for touch. A touch down anywhere on it moves the
            // value to that point through ChangeValueByTouch.
            bgTrack.TouchEvent += OnTouchEvent;

            loadingTrack = new ImageView();
            trackRootView.Add(loadingTrack);

            slidedTrack = new ImageView();
            trackRootView.Add(slidedTrack);

            // Added after the tracks, so it is drawn above them.
            thumbImage = new ImageView();
            trackRootView.Add(thumbImage);

            // prepare Indicator
            lowIndicatorRootView = new View();
            this.Add(lowIndicatorRootView);

            highIndicatorRootView = new View();
            this.Add(highIndicatorRootView);

            // prepare tooltip
            tooltip = new Tooltip();
            // The tooltip shares the track root's coordinates, so UpdateValue can place it from
            // the same slided offset as the thumb.
            trackRootView.Add(tooltip);

            // Its frame list and its target view are set only when a focus animation plays.
            thumbAni = new FrameAnimation();

            // Focus controls the tooltip's visibility and the thumb's frame animation through the
            // two handlers below.
            this.Focusable = true;
            this.FocusGained += OnFocusGained;
            this.FocusLost += OnFocusLost;

            this.UIDirectionChangedEvent += OnUIDirectionChangedEvent;
            // Seeded from the system value, so vertical tooltip placement follows the current
            // layout direction before any change event arrives.
            uiDirection = SystemProperty.Instance.UIDirection;

            // Must come after thumbImage exists, because the detector attaches to it.
            InitializePanGestureDetector();
        }

        /// <summary>
        /// Shows the tooltip on focus when tooltips are enabled, then plays the focus-in frames on
        /// the thumb.
        /// </summary>
        private void OnFocusGained(object sender, EventArgs e)
        {
            TNLog.D("focus in");

            if (tooltip != null && stateTooltipEnabled)
            {
                // RaiseToTop moves the tooltip above its siblings in the track root, including
                // corner labels added after it.
                tooltip.RaiseToTop();
                tooltip.Show(0);
            }

            PlayFocusGainedAnimation();
        }

        /// <summary>
        /// Hides the tooltip when tooltips are enabled, then plays the focus-out frames on the
        /// thumb. A disabled tooltip is already hidden, so it is left alone.
        /// </summary>
        private void OnFocusLost(object sender, EventArgs e)
        {
            TNLog.D("focus out");

            if (tooltip != null && stateTooltipEnabled)
            {
                tooltip.Hide();
            }

            PlayFocusLostAnimation();
        }

        /// <summary>
        /// Reapplies every part from the merged attributes. OnUpdate calls it after
        /// UpdateAttributes and before UpdateValue, because value placement relies on the sizes and
        /// anchors set here.
        /// </summary>
        private void ApplyComponents()
        {
            TNLog.D("apply components");

            // Tracks come first because the indicator roots, thumb and tooltip are placed relative
            // to the same indicator size and direction.
            ApplyTrackComponents();
            ApplyIndicatorComponents();
            ApplyAnimation();
            ApplyThumbImage();
            ApplyTooltip();
            ApplySubText();
            // Adds the pan axis that matches the current orientation.
            ApplyPanGestureDetectorDirection();
        }

        /// <summary>
        /// Lays out the tracks, then applies their colours, then their images. Images apply only
        /// under Slider_WhiteH_Expand, so with other styles the tracks show only their background
        /// colours.
        /// </summary>
        private void ApplyTrackComponents()
        {
            TNLog.D("apply track components");

            UpdateTrackComponentObject();
            UpdateBgTrackColor();
            UpdateLoadingTrackColor();
            UpdateSlidedTrackColor();
            UpdateBgTrackImageURL();
            UpdateSlidedTrackImageURL();
            UpdateLoadingTrackImageURL();
        }

        /// <summary>
        /// Sizes and anchors the track root and the three tracks for the current direction.
        /// Example, horizontal with a 500-pixel slider, 40-pixel indicators, a 10-pixel space and
        /// 6-pixel thickness: the root is 420 wide at x 40, and the background track is 400 by 6 at
        /// x 10. UpdateValue and the gesture code map values onto that same 400.
        /// </summary>
        private void UpdateTrackComponentObject()
        {
            Size2D indicatorSize = CurrentIndicatorSize();
            float spaceBetweenTrackAndIndicator = CurrentSpaceBetweenTrackAndIndicator();
            float curTrackThick = CurrentTrackThick();
            DirectionType direction = CurrentDirection();
            TNLog.D("direction = " + direction + ", indicatorWidth = " + indicatorSize.Width
                + ", indicatorHeight = " + indicatorSize.Height + ", spaceBetweenTrackAndIndicator = " + spaceBetweenTrackAndIndicator
                + ", curTrackThick = " + curTrackThick);

            // create track component
            if (direction == DirectionType.Horizontal)
            {
                // Horizontal tracks grow rightward from the left edge and are centred vertically,
                // so setting only their width later is enough to show progress.
                trackRootView.PositionUsesPivotPoint = true;
                trackRootView.PivotPoint = NUI.PivotPoint.CenterLeft;
                trackRootView.ParentOrigin = NUI.ParentOrigin.CenterLeft;
                int w = this.Size2D.Width - indicatorSize.Width * 2;
                trackRootView.Size2D = new Size2D(w, this.Size2D.Height);
                // Shifted right by one indicator width, leaving room for the low indicator at x 0.
                trackRootView.Position = new NUI.Position(indicatorSize.Width, 0.0f, 0.0f);

                int width = w - (int)(spaceBetweenTrackAndIndicator * 2);

                bgTrack.PositionUsesPivotPoint = true;
                bgTrack.PivotPoint = NUI.PivotPoint.CenterLeft;
                bgTrack.ParentOrigin = NUI.ParentOrigin.CenterLeft;
                // Only the background track is sized here. The loading and slided tracks get both
                // their length and thickness from UpdateValue.
                bgTrack.Size2D = new Size2D(width, (int)curTrackThick);
                bgTrack.Position = new NUI.Position(spaceBetweenTrackAndIndicator, 0.0f, 0.0f);

                loadingTrack.PositionUsesPivotPoint = true;
                loadingTrack.PivotPoint = NUI.PivotPoint.CenterLeft;
                loadingTrack.ParentOrigin = NUI.ParentOrigin.CenterLeft;
                loadingTrack.Position = new NUI.Position(spaceBetweenTrackAndIndicator, 0.0f, 0.0f);

                slidedTrack.PositionUsesPivotPoint = true;
                slidedTrack.PivotPoint = NUI.PivotPoint.CenterLeft;
                slidedTrack.ParentOrigin = NUI.ParentOrigin.CenterLeft;
                slidedTrack.Position = new NUI.Position(spaceBetweenTrackAndIndicator, 0.0f, 0.0f);
            }
            else if (direction == DirectionType.Vertical)
            {
                // Vertical tracks are anchored at the bottom centre and grow upward, so positions
                // along the track are negative Y values.
                trackRootView.PositionUsesPivotPoint = true;
                trackRootView.PivotPoint = NUI.PivotPoint.BottomCenter;
                trackRootView.ParentOrigin = NUI.ParentOrigin.BottomCenter;
                // Example: a 300-pixel-high slider with 40-pixel indicators gives a 220-pixel root
                // raised 40 pixels from the bottom. With a 10-pixel space, the background track is
                // 200 high.
                int h = this.Size2D.Height - indicatorSize.Height * 2;
                trackRootView.Size2D = new Size2D(this.Size2D.Width, h);
                trackRootView.Position = new NUI.Position(0.0f, -indicatorSize.Height, 0.0f);

                int height = h - (int)(spaceBetweenTrackAndIndicator * 2);

                bgTrack.PositionUsesPivotPoint = true;
                bgTrack.PivotPoint = NUI.PivotPoint.BottomCenter;
                bgTrack.ParentOrigin = NUI.ParentOrigin.BottomCenter;
                bgTrack.Size2D = new Size2D((int)curTrackThick, height);
                // A negative Y lifts the track start above the root's bottom edge by the space.
                bgTrack.Position = new NUI.Position(0.0f, -spaceBetweenTrackAndIndicator, 0.0f);

                loadingTrack.PositionUsesPivotPoint = true;
                loadingTrack.PivotPoint = NUI.PivotPoint.BottomCenter;
                loadingTrack.ParentOrigin = NUI.ParentOrigin.BottomCenter;
                loadingTrack.Position = new NUI.Position(0.0f, -spaceBetweenTrackAndIndicator, 0.0f);

                slidedTrack.PositionUsesPivotPoint = true;
                slidedTrack.PivotPoint = NUI.PivotPoint.BottomCenter;
                slidedTrack.ParentOrigin = NUI.ParentOrigin.BottomCenter;
                slidedTrack.Position = new NUI.Position(0.0f, -spaceBetweenTrackAndIndicator, 0.0f);
            }
        }

        /// <summary>
        /// Applies the per-instance colour if set, else the attribute colour. When neither is set,
        /// the track keeps its current background colour. A new Color built from the components is
        /// passed, so the stored override object is not handed to the view.
        /// </summary>
        private void UpdateBgTrackColor()
        {
            if (bgTrack == null)
            {
                return;
            }

            if (bgTrackColor != null)
            {
                float r = bgTrackColor.R;
                float g = bgTrackColor.G;
                float b = bgTrackColor.B;
                float a = bgTrackColor.A;
                bgTrack.BackgroundColor = new NUI.Color(r, g, b, a);

                return;
            }

            if (sliderAttrs != null)
            {
                if (sliderAttrs.BgTrackColor != null)
                {
                    float r = sliderAttrs.BgTrackColor.R;
                    float g = sliderAttrs.BgTrackColor.G;
                    float b = sliderAttrs.BgTrackColor.B;
                    float a = sliderAttrs.BgTrackColor.A;
                    bgTrack.BackgroundColor = new NUI.Color(r, g, b, a);
                }
            }
        }

        /// <summary>
        /// Same override-then-attribute order as the background colour, for the loading track.
        /// </summary>
        private void UpdateLoadingTrackColor()
        {
            if (loadingTrack == null)
            {
                return;
            }

            if (loadingTrackColor != null)
            {
                float r = loadingTrackColor.R;
                float g = loadingTrackColor.G;
                float b = loadingTrackColor.B;
                float a = loadingTrackColor.A;
                loadingTrack.BackgroundColor = new NUI.Color(r, g, b, a);

                return;
            }

            if (sliderAttrs != null)
            {
                if (sliderAttrs.LoadingTrackColor != null)
                {
                    float r = sliderAttrs.LoadingTrackColor.R;
                    float g = sliderAttrs.LoadingTrackColor.G;
                    float b = sliderAttrs.LoadingTrackColor.B;
                    float a = sliderAttrs.LoadingTrackColor.A;
                    loadingTrack.BackgroundColor = new NUI.Color(r, g, b, a);
                }
            }
        }

        /// <summary>
        /// Same override-then-attribute order as the background colour, for the slided track that
        /// marks the current value.
        /// </summary>
        private void UpdateSlidedTrackColor()
        {
            if (slidedTrack == null)
            {
                return;
            }

            if (slidedTrackColor != null)
            {
                float r = slidedTrackColor.R;
                float g = slidedTrackColor.G;
                float b = slidedTrackColor.B;
                float a = slidedTrackColor.A;
                slidedTrack.BackgroundColor = new NUI.Color(r, g, b, a);

                return;
            }

            if (sliderAttrs != null)
            {
                if (sliderAttrs.SlidedTrackColor != null)
                {
                    float r = sliderAttrs.SlidedTrackColor.R;
                    float g = sliderAttrs.SlidedTrackColor.G;
                    float b = sliderAttrs.SlidedTrackColor.B;
                    float a = sliderAttrs.SlidedTrackColor.A;
                    slidedTrack.BackgroundColor = new NUI.Color(r, g, b, a);
                }
            }
        }

        /// <summary>
        /// Sets the background track image only under Slider_WhiteH_Expand and only when a URL was
        /// given. With any other style, the track keeps showing its colour only.
        /// </summary>
        private void UpdateBgTrackImageURL()
        {
            if (bgTrack == null || sliderAttrs == null)
            {
                return;
            }

            if (sliderAttrs.style.HasValue)
            {
                if (sliderAttrs.style == StyleType.Slider_WhiteH_Expand)
                {
                    if (backgroundTrackImageURL != null)
                    {
                        bgTrack.ResourceUrl = backgroundTrackImageURL;
                    }

                    return;
                }
            }
        }

        /// <summary>
        /// Same rule as the background track image, applied to the slided track.
        /// </summary>
        private void UpdateSlidedTrackImageURL()
        {
            if (slidedTrack == null || sliderAttrs == null)
            {
                return;
            }

            if (sliderAttrs.style.HasValue)
            {
                if (sliderAttrs.style == StyleType.Slider_WhiteH_Expand)
                {
                    if (slidedTrackImageURL != null)
                    {
                        slidedTrack.ResourceUrl = slidedTrackImageURL;
                    }

                    return;
                }
            }
        }

        /// <summary>
        /// Same rule as the background track image, applied to the loading track.
        /// </summary>
        private void UpdateLoadingTrackImageURL()
        {
            if (loadingTrack == null || sliderAttrs == null)
            {
                return;
            }

            if (sliderAttrs.style.HasValue)
            {
                if (sliderAttrs.style == StyleType.Slider_WhiteH_Expand)
                {
                    if (loadingTrackImageURL != null)
                    {
                        loadingTrack.ResourceUrl = loadingTrackImageURL;
                    }

                    return;
                }
            }
        }

        /// <summary>
        /// Places the two indicator roots at the ends of the control, each one indicator size in
        /// extent. Horizontal: low at the left edge and high at the width minus the indicator
        /// width, e.g. 460 for a 500-wide slider with 40-wide indicators. Vertical: low at the
        /// bottom and high lifted by the height minus the indicator height, e.g. -260 for a
        /// 300-high slider.
        /// </summary>
        private void UpdateIndicatorRootViewSize()
        {
            Size2D indicatorSize = CurrentIndicatorSize();
            DirectionType direction = CurrentDirection();
            TNLog.D("direction = " + direction + ", indicatorWidth = " + indicatorSize.Width
                + ", indicatorHeight = " + indicatorSize.Height);

            if (direction == DirectionType.Horizontal)
            {
                lowIndicatorRootView.PositionUsesPivotPoint = true;
                lowIndicatorRootView.PivotPoint = NUI.PivotPoint.CenterLeft;
                lowIndicatorRootView.ParentOrigin = NUI.ParentOrigin.CenterLeft;
                lowIndicatorRootView.Size2D = new Size2D(indicatorSize.Width, indicatorSize.Height);
                lowIndicatorRootView.Position = new NUI.Position(0.0f, 0.0f, 0.0f);

                highIndicatorRootView.PositionUsesPivotPoint = true;
                highIndicatorRootView.PivotPoint = NUI.PivotPoint.CenterLeft;
                highIndicatorRootView.ParentOrigin = NUI.ParentOrigin.CenterLeft;
                highIndicatorRootView.Size2D = new Size2D(indicatorSize.Width, indicatorSize.Height);
                highIndicatorRootView.Position = new NUI.Position(this.Size2D.Width - indicatorSize.Width, 0.0f, 0.0f);
            }
            else
            {
                lowIndicatorRootView.PositionUsesPivotPoint = true;
                lowIndicatorRootView.PivotPoint = NUI.PivotPoint.BottomCenter;
                lowIndicatorRootView.ParentOrigin = NUI.ParentOrigin.BottomCenter;
                lowIndicatorRootView.Size2D = new Size2D(indicatorSize.Width, indicatorSize.Height);
                lowIndicatorRootView.Position = new NUI.Position(0.0f, 0.0f, 0.0f);

                highIndicatorRootView.PositionUsesPivotPoint = true;
                highIndicatorRootView.PivotPoint = NUI.PivotPoint.BottomCenter;
                highIndicatorRootView.ParentOrigin = NUI.ParentOrigin.BottomCenter;
                highIndicatorRootView.Size2D = new Size2D(indicatorSize.Width, indicatorSize.Height);
                highIndicatorRootView.Position = new NUI.Position(0.0f, -(this.Size2D.Height - indicatorSize.Height), 0.0f);
            }
        }

        /// <summary>
        /// Stops the thumb animation, then copies the frame rate and looping flag. The next focus
        /// change starts it again with the new settings.
        /// </summary>
        private void ApplyAnimation()
        {
            TNLog.D("apply animation");

            thumbAni.Stop();

            UpdateAnimationAttrs();
        }

        /// <summary>
        /// Only values present in the attributes are copied, so missing ones leave the animation's
        /// earlier settings in place.
        /// </summary>
        private void UpdateAnimationAttrs()
        {
            if (sliderAttrs == null)
            {
                return;
            }

            if (sliderAttrs.animationFPS.HasValue)
            {
                thumbAni.FPS = sliderAttrs.animationFPS.Value;
            }
            if (sliderAttrs.animationLooping.HasValue)
            {
                thumbAni.Looping = sliderAttrs.animationLooping.Value;
            }
        }

        /// <summary>
        /// Anchors, sizes and then picks the thumb's still image. Its anchor must match the track
        /// anchors so that UpdateValue's position formula centres the thumb on the end of the
        /// slided track.
        /// </summary>
        private void ApplyThumbImage()
        {
            TNLog.D("apply thumb");

            // apply the anchor attrs
            UpdateThumbAnchorAttrs();

            // apply the size attrs
            UpdateThumbSize();

            // apply the Image
            UpdateThumbImage();
        }

        /// <summary>
        /// Horizontal uses the centre-left anchor and vertical the bottom-centre anchor, the same
        /// as the tracks.
        /// </summary>
        private void UpdateThumbAnchorAttrs()
        {
            DirectionType directionType = CurrentDirection();
            if (directionType == DirectionType.Horizontal)
            {
                thumbImage.PositionUsesPivotPoint = true;
                thumbImage.PivotPoint = NUI.PivotPoint.CenterLeft;
                thumbImage.ParentOrigin = NUI.ParentOrigin.CenterLeft;
            }
            else
            {
                thumbImage.PositionUsesPivotPoint = true;
                thumbImage.PivotPoint = NUI.PivotPoint.BottomCenter;
                thumbImage.ParentOrigin = NUI.ParentOrigin.BottomCenter;
            }
        }

        /// <summary>
        /// A copy of the size is assigned, so the thumb does not hold the stored override instance.
        /// </summary>
        private void UpdateThumbSize()
        {
            if (thumbImage == null)
            {
                return;
            }

            Size2D size = CurrentThumbSize();
            thumbImage.Size2D = new Size2D(size.Width, size.Height);
        }

        /// <summary>
        /// Returns the override size if set, else the attribute size truncated to int, else 0 by 0.
        /// The override branch returns the stored Size2D itself, so callers copy it rather than
        /// change it, as UpdateThumbSize does.
        /// </summary>
        private Size2D CurrentThumbSize()
        {
            Size2D size = new Size2D(0, 0);
            if (thumbSize != null)
            {
                size = thumbSize;
            }
            else
            {
                if (sliderAttrs != null)
                {
                    if (sliderAttrs.ThumbSize != null)
                    {
                        size.Width = (int)sliderAttrs.ThumbSize.Width;
                        size.Height = (int)sliderAttrs.ThumbSize.Height;
                    }
                }
            }

            return size;
        }

        /// <summary>
        /// Shows the still image for the current focus state. The frame animations are started
        /// separately by the focus handlers.
        /// </summary>
        private void UpdateThumbImage()
        {
            if (IsFocused)
            {
                UpdateFocusGainedImage();
            }
            else
            {
                UpdateFocusLostImage();
            }
        }

        /// <summary>
        /// Restyles the tooltip from StyleSet, anchors it to the track start, sets its visibility
        /// from the enabled flag and focus, then orients its arrow. Its position along the track is
        /// set later by UpdateValue.
        /// </summary>
        private void ApplyTooltip()
        {
            TNLog.D("apply tooltip");

            if (tooltip == null || sliderAttrs == null)
            {
                return;
            }

            // read the style attributes from stylefile
            string tooltipStyle = string.Empty;
            if (sliderAttrs.tooltipStyle != null)
            {
                tooltipStyle = sliderAttrs.tooltipStyle;
            }

            bool enlargeState = false;
            if (sliderAttrs.enlargeState.HasValue)
            {
                enlargeState = sliderAttrs.enlargeState.Value;
            }

            bool highContrastState = false;
            if (sliderAttrs.highContrastState.HasValue)
            {
                highContrastState = sliderAttrs.highContrastState.Value;
            }

            // The tooltip lookup passes EnlargeType.All, while label styles use
            // EnlargeType.TextOnly. The as cast yields null if the style entry is not tooltip
            // attributes.
            Tooltip.Attributes attrs = StyleSet.GetAttribute(tooltipStyle, null, enlargeState,
                    EnlargeType.All, highContrastState) as Tooltip.Attributes;

            // update the attrs
            tooltip.Update(attrs);

            DirectionType directionType = CurrentDirection();
            if (directionType == DirectionType.Horizontal)
            {
                tooltip.PositionUsesPivotPoint = true;
                // A centre pivot on the track-start origin lets UpdateValue put the tooltip's
                // centre directly over the thumb's centre.
                tooltip.PivotPoint = NUI.PivotPoint.Center;
                tooltip.ParentOrigin = NUI.ParentOrigin.CenterLeft;
            }
            else
            {
                tooltip.PositionUsesPivotPoint = true;
                tooltip.PivotPoint = NUI.PivotPoint.Center;
                tooltip.ParentOrigin = NUI.ParentOrigin.BottomCenter;
            }

            // update Tooltip visibility
            if (stateTooltipEnabled)
            {
                // Even when enabled, the tooltip stays hidden without focus, so it first appears
                // when FocusGained fires.
                if (IsFocused)
                {
                    tooltip.RaiseToTop();
                    tooltip.Show(0);
                }
                else
                {
                    tooltip.Hide(false, false);
                }
            }
            else
            {
                tooltip.Hide(false, false);
            }

            UpdateTooltipPosition();
        }

        /// <summary>
        /// Points the tooltip arrow at the thumb. Horizontal sliders honour only Top and Bottom,
        /// and Left or Right fall back to the Top arrow. Vertical sliders honour only Left and
        /// Right, and Top or Bottom fall back to the Right arrow. UpdateValue uses the same split
        /// when it offsets the tooltip.
        /// </summary>
        private void UpdateTooltipPosition()
        {
            DirectionType direction = CurrentDirection();
            TooltipPosition tooltipPos = CurrentTooltipPosition();
            if (direction == DirectionType.Horizontal)
            {
                if (tooltipPos == TooltipPosition.Top)
                {
                    tooltip.ArrowPosition = Tooltip.ArrowImagePosition.BottomCenter;
                }
                else if (tooltipPos == TooltipPosition.Bottom)
                {
                    tooltip.ArrowPosition = Tooltip.ArrowImagePosition.TopCenter;
                }
                else
                {
                    tooltip.ArrowPosition = Tooltip.ArrowImagePosition.BottomCenter;
                }
            }
            else
            {
                if (tooltipPos == TooltipPosition.Left)
                {
                    tooltip.ArrowPosition = Tooltip.ArrowImagePosition.RightCenter;
                }
                else if (tooltipPos == TooltipPosition.Right)
                {
                    tooltip.ArrowPosition = Tooltip.ArrowImagePosition.LeftCenter;
                }
                else
                {
                    tooltip.ArrowPosition = Tooltip.ArrowImagePosition.LeftCenter;
                }
            }
        }

        /// <summary>
        /// Override first, then the attribute, then Top.
        /// </summary>
        private TooltipPosition CurrentTooltipPosition()
        {
            TooltipPosition position = TooltipPosition.Top;
            if (this.tooltipPos.HasValue)
            {
                position = this.tooltipPos.Value;
            }
            else
            {
                if (sliderAttrs.TooltipPos.HasValue)
                {
                    position = sliderAttrs.TooltipPos.Value;
                }
            }

            return position;
        }

        /// <summary>
        /// Returns a new Size2D holding the override, or the attribute size truncated to int, or 0
        /// by 0 when neither is set. With a zero size the track root spans the whole control.
        /// </summary>
        private Size2D CurrentIndicatorSize()
        {
            Size2D size = new Size2D(0, 0);
            if (indicatorSize != null)
            {
                size.Width = indicatorSize.Width;
                size.Height = indicatorSize.Height;
            }
            else
            {
                if (sliderAttrs != null)
                {
                    if (sliderAttrs.IndicatorSize != null)
                    {
                        size.Width = (int)sliderAttrs.IndicatorSize.Width;
                        size.Height = (int)sliderAttrs.IndicatorSize.Height;
                    }
                }
            }

            return size;
        }

        /// <summary>
        /// Override space first, then the attribute space, else 0.
        /// </summary>
        private float CurrentSpaceBetweenTrackAndIndicator()
        {
            float space = 0.0f;
            if (spaceBetweenTrackAndIndicator.HasValue)
            {
                space = (float)spaceBetweenTrackAndIndicator.Value;
            }
            else
            {
                if (sliderAttrs != null)
                {
                    if (sliderAttrs.SpaceBetweenTrackAndIndicator.HasValue)
                    {
                        space = (float)sliderAttrs.SpaceBetweenTrackAndIndicator.Value;
                    }
                }
            }

            return space;
        }

        /// <summary>
        /// Attribute value only, with no per-instance override. Missing means 0.
        /// </summary>
        private float CurrentSpaceBetweenThumbAndTooltip()
        {
            float space = 0.0f;
            if (sliderAttrs != null)
            {
                if (sliderAttrs.spaceBetweenThumbAndTooltip.HasValue)
                {
                    space = (float)sliderAttrs.spaceBetweenThumbAndTooltip.Value;
                }
            }

            return space;
        }

        /// <summary>
        /// Track thickness comes only from the attributes. A missing value gives 0, which gives the
        /// tracks zero thickness.
        /// </summary>
        private float CurrentTrackThick()
        {
            float trickThick = 0.0f;
            if (sliderAttrs != null)
            {
                if (sliderAttrs.TrackThick.HasValue)
                {
                    trickThick = (float)sliderAttrs.TrackThick.Value;
                }
            }

            return trickThick;
        }

        /// <summary>
        /// Defaults to Horizontal when the attributes give no direction. Every layout and gesture
        /// helper branches on this value.
        /// </summary>
        private DirectionType CurrentDirection()
        {
            DirectionType direction = DirectionType.Horizontal;
            if (sliderAttrs != null)
            {
                if (sliderAttrs.Direction.HasValue)
                {
                    direction = sliderAttrs.Direction.Value;
                }
            }

            return direction;
        }

        /// <summary>
        /// The roots are sized before their children are created, because the children are set to
        /// fill their root.
        /// </summary>
        private void ApplyIndicatorComponents()
        {
            TNLog.D("apply indicator components");

            UpdateIndicatorRootViewSize();
            UpdateIndicatorComponents();
        }

        /// <summary>
        /// Override first, then the attribute, else Arrow.
        /// </summary>
        private IndicatorTypes CurrentIndicatorType()
        {
            IndicatorTypes indicatorType = IndicatorTypes.Arrow;
            if (this.indicatorType.HasValue)
            {
                indicatorType = this.indicatorType.Value;
            }
            else
            {
                if (sliderAttrs != null)
                {
                    if (sliderAttrs.IndicatorType.HasValue)
                    {
                        indicatorType = sliderAttrs.IndicatorType.Value;
                    }
                }
            }

            return indicatorType;
        }

        /// <summary>
        /// Attribute value only. Missing means Null, which UpdateIndicatorComponents treats like
        /// the image path.
        /// </summary>
        private IndicatorStyle CurrentIndicatorStyle()
        {
            IndicatorStyle indicatorStyle = IndicatorStyle.Null;
            if (sliderAttrs != null)
            {
                if (sliderAttrs.indicatorStyle.HasValue)
                {
                    indicatorStyle = sliderAttrs.indicatorStyle.Value;
                }
            }

            return indicatorStyle;
        }

        /// <summary>
        /// The Text style creates text labels and fills them. Every other style creates image
        /// views, but UpdateIndicatorImageURL sets their images only under Image.
        /// </summary>
        private void UpdateIndicatorComponents()
        {
            IndicatorStyle indicatorStyle = CurrentIndicatorStyle();
            if (indicatorStyle == IndicatorStyle.Text)
            {
                CreateIndicatorTextView();
                UpdateIndicatorTextAttrs();
                UpdateIndicatorTextContent();
            }
            else
            {
                CreateIndicatorImageView();
                UpdateIndicatorImageURL();
            }
        }

        /// <summary>
        /// Sets indicator images in priority order: an explicit LowIndicatorImageURL or
        /// HighIndicatorImageURL first, then the attribute arrow or sign URL for the current
        /// indicator type. The two flags limit the update to one side, as the single-side URL
        /// setters need. A side whose flag is false keeps its image.
        /// </summary>
        private void UpdateIndicatorImageURL(bool needUpdateLowIndicatorImageURL = true, bool needUpdateHighIndicatorImageURL = true)
        {
            // Returns until the image views exist, so URLs set before the first OnUpdate are
            // applied later by ApplyIndicatorComponents.
            if (lowIndicatorImageView == null || highIndicatorImageView == null || sliderAttrs == null)
            {
                return;
            }

            IndicatorStyle indicatorStyle = CurrentIndicatorStyle();
            if (indicatorStyle != IndicatorStyle.Image)
            {
                return;
            }

            // Records whether an explicit URL was applied, so the type-based URL below does not
            // overwrite it.
            bool isUpdatedLowIndicatorImageURL = false;
            // lowIndicatorImageURL having higher priority then sliderAttrs.IndicatorLowArrowImageURL
            if (lowIndicatorImageURL != null && needUpdateLowIndicatorImageURL)
            {
                TNLog.I("lowIndicatorImageURL = " + lowIndicatorImageURL);
                lowIndicatorImageView.ResourceUrl = lowIndicatorImageURL;
                isUpdatedLowIndicatorImageURL = true;
            }

            bool isUpdatedHighIndicatorImageURL = false;
            // highIndicatorImageURL having higher priority then sliderAttrs.IndicatorHighArrowImageURL
            if (highIndicatorImageURL != null && needUpdateHighIndicatorImageURL)
            {
                TNLog.I("highIndicatorImageURL = " + highIndicatorImageURL);
                highIndicatorImageView.ResourceUrl = highIndicatorImageURL;
                isUpdatedHighIndicatorImageURL = true;
            }

            // Example: with type Sign, no explicit URLs and both flags true, both sign URLs from
            // the attributes are used. If only HighIndicatorImageURL is set, the low side takes
            // the sign URL and the high side keeps the explicit one.
            IndicatorTypes indicatorType = CurrentIndicatorType();
            if (indicatorType == IndicatorTypes.Arrow)
            {
                if (sliderAttrs.IndicatorLowArrowImageURL != null && isUpdatedLowIndicatorImageURL == false && needUpdateLowIndicatorImageURL)
                {
                    lowIndicatorImageView.ResourceUrl = sliderAttrs.IndicatorLowArrowImageURL;
                }
                if (sliderAttrs.IndicatorHighArrowImageURL != null && isUpdatedHighIndicatorImageURL == false && needUpdateHighIndicatorImageURL)
                {
                    highIndicatorImageView.ResourceUrl = sliderAttrs.IndicatorHighArrowImageURL;
                }
            }
            else if (indicatorType == IndicatorTypes.Sign)
            {
                if (sliderAttrs.IndicatorLowSignImageURL != null && isUpdatedLowIndicatorImageURL == false && needUpdateLowIndicatorImageURL)
                {
                    lowIndicatorImageView.ResourceUrl = sliderAttrs.IndicatorLowSignImageURL;
                }
                if (sliderAttrs.IndicatorHighSignImageURL != null && isUpdatedHighIndicatorImageURL == false && needUpdateHighIndicatorImageURL)
                {
                    highIndicatorImageView.ResourceUrl = sliderAttrs.IndicatorHighSignImageURL;
                }
            }
        }

        /// <summary>
        /// Pushes the stored indicator strings to the labels when the style is Text. Null strings
        /// and missing labels are skipped, so text set before the labels exist is applied once
        /// ApplyIndicatorComponents creates them.
        /// </summary>
        private void UpdateIndicatorTextContent()
        {
            IndicatorStyle indicatorStyle = CurrentIndicatorStyle();
            if (indicatorStyle != IndicatorStyle.Text)
            {
                return;
            }

            if (lowIndicatorTextView != null)
            {
                if (lowIndicatorText != null)
                {
                    lowIndicatorTextView.Text = lowIndicatorText;
                }
            }
            if (highIndicatorTextView != null)
            {
                if (highIndicatorText != null)
                {
                    highIndicatorTextView.Text = highIndicatorText;
                }
            }
        }

        /// <summary>
        /// Applies alignment from IndicatorTextAttrs, then font, size and colour from either the
        /// named textStyle or IndicatorTextAttrs. Without IndicatorTextAttrs it returns before
        /// both, so a textStyle alone styles nothing.
        /// </summary>
        private void UpdateIndicatorTextAttrs()
        {
            if (sliderAttrs == null || lowIndicatorTextView == null || highIndicatorTextView == null)
            {
                return;
            }

            TNLog.D("update indicator text attributes");
            if (sliderAttrs.IndicatorTextAttrs == null)
            {
                return;
            }

            if (sliderAttrs.IndicatorTextAttrs.HorizontalAlignment.HasValue)
            {
                lowIndicatorTextView.HorizontalAlignment = sliderAttrs.IndicatorTextAttrs.HorizontalAlignment.Value;
                highIndicatorTextView.HorizontalAlignment = sliderAttrs.IndicatorTextAttrs.HorizontalAlignment.Value;
            }
            else
            {
                // By default, each label's text is pulled toward the track in a horizontal slider:
                // the low label's text ends at its inner edge and the high label's text starts at
                // its inner edge.
                lowIndicatorTextView.HorizontalAlignment = HorizontalAlignment.End;
                highIndicatorTextView.HorizontalAlignment = HorizontalAlignment.Begin;
            }
            if (sliderAttrs.IndicatorTextAttrs.VerticalAlignment.HasValue)
            {
                lowIndicatorTextView.VerticalAlignment = sliderAttrs.IndicatorTextAttrs.VerticalAlignment.Value;
                highIndicatorTextView.VerticalAlignment = sliderAttrs.IndicatorTextAttrs.VerticalAlignment.Value;
            }

            // The named style, when present, replaces IndicatorTextAttrs for font, size and
            // colour. The alignment set above is kept.
            if (sliderAttrs.textStyle != null)
            {
                UpdateIndicatorTextAttrsWithStyle();
            }
            else
            {
                if (sliderAttrs.IndicatorTextAttrs.FontFamily != null)
                {
                    lowIndicatorTextView.FontFamily = sliderAttrs.IndicatorTextAttrs.FontFamily;
                    highIndicatorTextView.FontFamily = sliderAttrs.IndicatorTextAttrs.FontFamily;
                }
                if (sliderAttrs.IndicatorTextAttrs.PointSize.HasValue)
                {
                    lowIndicatorTextView.PointSize = sliderAttrs.IndicatorTextAttrs.PointSize.Value;
                    highIndicatorTextView.PointSize = sliderAttrs.IndicatorTextAttrs.PointSize.Value;
                }
                if (sliderAttrs.IndicatorTextAttrs.TextColor != null)
                {
                    lowIndicatorTextView.TextColor = sliderAttrs.IndicatorTextAttrs.TextColor;
                    highIndicatorTextView.TextColor = sliderAttrs.IndicatorTextAttrs.TextColor;
                }
            }
        }

        /// <summary>
        /// Looks up the "Normal" variant of textStyle with EnlargeType.TextOnly and the stored
        /// enlarge and high-contrast flags. It then copies each value that the style defines onto
        /// both labels and leaves the others unchanged.
        /// </summary>
        private void UpdateIndicatorTextAttrsWithStyle()
        {
            if (sliderAttrs == null || lowIndicatorTextView == null || highIndicatorTextView == null)
            {
                return;
            }

            if (sliderAttrs.textStyle == null)
            {
                return;
            }

            bool enlargeState = false;
            if (sliderAttrs.enlargeState.HasValue)
            {
                enlargeState = sliderAttrs.enlargeState.Value;
            }

            bool highContrastState = false;
            if (sliderAttrs.highContrastState.HasValue)
            {
                highContrastState = sliderAttrs.highContrastState.Value;
            }

            string style = sliderAttrs.textStyle;
            TNLog.D("update indicator text attributes with style, style = " + style + ", enlargeState = " + enlargeState.ToString()
                + ", highContrastState = " + highContrastState.ToString());

            TextAttributes attrs = new TextAttributes();

            attrs = FontStyle.GetAttribute(style, "Normal", enlargeState,
                    EnlargeType.TextOnly, highContrastState);

            if (attrs.FontFamily != null)
            {
                lowIndicatorTextView.FontFamily = attrs.FontFamily;
                highIndicatorTextView.FontFamily = attrs.FontFamily;
            }
            if (attrs.PointSize.HasValue)
            {
                lowIndicatorTextView.PointSize = attrs.PointSize.Value;
                highIndicatorTextView.PointSize = attrs.PointSize.Value;
            }
            if (attrs.TextColor != null)
            {
                float r = attrs.TextColor.R;
                float g = attrs.TextColor.G;
                float b = attrs.TextColor.B;
                float a = attrs.TextColor.A;
                lowIndicatorTextView.TextColor = new NUI.Color(r, g, b, a);
                highIndicatorTextView.TextColor = attrs.TextColor;
            }
        }

        /// <summary>
        /// Creates each image view once and makes it fill its indicator root, so the root's size
        /// from UpdateIndicatorRootViewSize sets the image size.
        /// </summary>
        private void CreateIndicatorImageView()
        {
            if (lowIndicatorImageView == null)
            {
                lowIndicatorImageView = new ImageView();
                lowIndicatorImageView.WidthResizePolicy = ResizePolicyType.FillToParent;
                lowIndicatorImageView.HeightResizePolicy = ResizePolicyType.FillToParent;
                lowIndicatorRootView.Add(lowIndicatorImageView);
            }
            if (highIndicatorImageView == null)
            {
                highIndicatorImageView = new ImageView();
                highIndicatorImageView.WidthResizePolicy = ResizePolicyType.FillToParent;
                highIndicatorImageView.HeightResizePolicy = ResizePolicyType.FillToParent;
                highIndicatorRootView.Add(highIndicatorImageView);
            }
        }

        /// <summary>
        /// Creates each label once, filling its indicator root, just as the image views do.
        /// </summary>
        private void CreateIndicatorTextView()
        {
            if (lowIndicatorTextView == null)
            {
                lowIndicatorTextView = new TextLabel();
                lowIndicatorTextView.WidthResizePolicy = ResizePolicyType.FillToParent;
                lowIndicatorTextView.HeightResizePolicy = ResizePolicyType.FillToParent;
                lowIndicatorRootView.Add(lowIndicatorTextView);
            }
            if (highIndicatorTextView == null)
            {
                highIndicatorTextView = new TextLabel();
                highIndicatorTextView.WidthResizePolicy = ResizePolicyType.FillToParent;
                highIndicatorTextView.HeightResizePolicy = ResizePolicyType.FillToParent;
                highIndicatorRootView.Add(highIndicatorTextView);
            }
        }

        /// <summary>
        /// Set tooltip text.
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        /// <param name="tooltipText">Text of the tooltip.</param>
        /// <remarks>
        /// Use an empty string and null string to prevent the text displayed in Tooltip. 
        /// </remarks>
        public string TooltipText
        {
            get
            {
                return tooltipText;
            }
            set
            {
                TNLog.D("value = " + value);

                // A null value leaves tooltip.Text unchanged here. UpdateValue then writes the
                // final text: in customized mode this string, or an empty string for null;
                // otherwise the current value.
                tooltipText = value;

                if (tooltip != null)
                {
                    if (tooltipText != null)
                    {
                        tooltip.Text = tooltipText;
                    }
                }

                UpdateValue();
            }
        }

        /// <summary>
        /// Gets or sets the state of the tooltip. 
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        /// <value>
        /// <c>true</c> if stateTooltipEnabled; false.
        /// </value>
        public bool StateTooltipEnabled
        {
            get
            {
                return stateTooltipEnabled;
            }
            set
            {
                TNLog.D("value = " + value);

                // Takes effect at once: enabling shows the tooltip even without focus, and
                // disabling hides it. FocusGained and FocusLost then follow the flag.
                stateTooltipEnabled = value;

                if (tooltip != null)
                {
                    if (stateTooltipEnabled)
                    {
                        tooltip.RaiseToTop();
                        tooltip.Show(0);
                    }
                    else
                    {
                        tooltip.Hide();
                    }
                }
            }
        }

        /// <summary>Get or set the direction of the tooltip.</summary>
        /// <value> Get or set the tooltip position </value>
        /// <since_tizen> 3 </since_tizen>
        public TooltipPosition TooltipPos
        {
            get
            {
                if (tooltipPos.HasValue)
                {
                    return tooltipPos.Value;
                }
                else
                {
                    return sliderAttrs.TooltipPos.Value;
                }
            }
            set
            {
                TNLog.D("value = " + value);

                // Re-aims the arrow, then reruns UpdateValue, which moves the tooltip to the
                // matching side of the thumb.
                tooltipPos = value;

                UpdateTooltipPosition();
                UpdateValue();
            }
        }

        /// <summary>
        /// Get or set the state Tooltip Text Customized
        /// </summary>
        /// <value> User set the Value , and then Sets the tooltip value to the display</value>
        ///  <since_tizen> 3 </since_tizen>
        public bool StateTooltipTextCustomizedEnabled
        {
            get
            {
                return stateTooltipTextCustomizedEnabled;
            }
            set
            {
                TNLog.D("value = " + value);

                // Switches between showing the numeric value and showing TooltipText, toggles the
                // tooltip's IsNaturalWidth with the flag, and calls UpdateValue so the shown text
                // changes at once.
                stateTooltipTextCustomizedEnabled = value;
                if (stateTooltipTextCustomizedEnabled)
                {
                    tooltip.IsNaturalWidth = true;
                }
                else
                {
                    tooltip.IsNaturalWidth = false;
                }
                UpdateValue();
            }
        }

        /// <summary> Get or set the value of the Spacing .</summary>
        /// <value>  Get or set the space in X for HorizontalSlider or Y for VerticalSlider</value>
        /// <since_tizen> 3 </since_tizen>
        public int Spacing
        {
            get
            {
                if (spaceBetweenTrackAndIndicator.HasValue)
                {
                    // Truncates toward zero: a space of 12.7 reads back as 12 here but as 12.7
                    // through Space.
                    return (int)spaceBetweenTrackAndIndicator.Value;
                }
                else
                {
                    return (int)sliderAttrs.SpaceBetweenTrackAndIndicator.Value;
                }
            }
            set
            {
                TNLog.D("value = " + value);

                // Writes the same field as Space, with the same relayout.
                spaceBetweenTrackAndIndicator = (float)value;

                UpdateTrackComponentObject();
                UpdateValue();
            }
        }

        /// <summary> Get or set the StateTooltip .</summary>
        /// <value> when true, tooltip is shown., false then hide the tooltip. </value>
        /// <since_tizen> 3 </since_tizen>
        public bool StateTooltipEnable
        {
            get
            {
                return stateTooltipEnabled;
            }
            set
            {
                TNLog.D("value = " + value);

                // Alias of StateTooltipEnabled, with the same field and the same immediate show or
                // hide.
                stateTooltipEnabled = value;

                if (tooltip != null)
                {
                    if (stateTooltipEnabled)
                    {
                        tooltip.RaiseToTop();
                        tooltip.Show(0);
                    }
                    else
                    {
                        tooltip.Hide();
                    }
                }
            }
        }
        /// <summary> Get or set the CurrentValue .</summary>
        /// <value> The CurrentValue between MinValue and MaxValue </value>
        /// <since_tizen> 3 </since_tizen>
        public int CurrentValue
        {
            get
            {
                // The cast from int? throws InvalidOperationException until a value has been set.
                // The pan and touch handlers also write this field.
                return (int)curValue;
            }
            set
            {
                TNLog.D("value = " + value);

                // UpdateValue rejects values outside MinValue..MaxValue instead of clamping them.
                // The field keeps the new value, but the visuals stay where they were.
                curValue = value;

                UpdateValue();
            }
        }

        /// <summary> Get or set the LoadingValue .</summary>
        /// <value> The value shows the songs which have been loaded </value>
        /// <since_tizen> 3 </since_tizen>
        public int LoadingValue
        {
            get
            {
                return (int)loadingValue;
            }
            set
            {
                TNLog.D("value = " + value);

                // An out-of-range loading value only skips the loading track. The rest of
                // UpdateValue still runs.
                loadingValue = value;

                UpdateValue();
            }
        }

        /// <summary> Get or set the MinValue .</summary>
        /// <value> The start value of the progress bar </value>
        /// <since_tizen> 3 </since_tizen>
        public int MinValue
        {
            get
            {
                return (int)minValue;
            }
            set
            {
                TNLog.D("value = " + value);

                // UpdateValue logs an error and draws nothing while the minimum is not below the
                // maximum, so set both bounds before relying on CurrentValue visuals.
                minValue = value;

                UpdateValue();
            }
        }

        /// <summary> Get or set the MaxValue .</summary>
        /// <value> The maximum value of the progress bar.</value>
        /// <since_tizen> 3 </since_tizen>
        public int MaxValue
        {
            get
            {
                return (int)maxValue;
            }
            set
            {
                TNLog.D("value = " + value);

                // Like the other value setters, this redraws through UpdateValue only once all
                // three required values are present.
                maxValue = value;

                UpdateValue();
            }
        }
        /// <summary> Get or set the IndicatorSize .</summary>
        /// <value> The size between Track and all indicators</value>
        /// <since_tizen> 3 </since_tizen>
        public NUI.Size IndicatorSize
        {
            get
            {
                // Returns a new Size built from the override, but returns the stored attribute
                // instance when there is no override.
                if (indicatorSize != null)
                {
                    return new NUI.Size(indicatorSize.Width, indicatorSize.Height);
                }
                else
                {
                    return sliderAttrs.IndicatorSize;
                }
            }
            set
            {
                TNLog.D("width = " + value.Width + ", height = " + value.Height);

                // Truncated to whole pixels. The track and the indicator roots are both relaid,
                // because the track length is the control size minus two indicator sizes.
                indicatorSize = new Size2D((int)value.Width, (int)value.Height);

                UpdateTrackComponentObject();
                UpdateIndicatorRootViewSize();
                UpdateValue();
            }
        }

        /// <summary> User can set subtext size of all subtext </summary>
        /// <value>The subtext size of topLeft ,topRight, bottomLeft, bottomRight</value>
        /// <since_tizen> 3 </since_tizen>
        public NUI.Size SubTextSize
        {
            get
            {
                // Reads the override only, so it needs a prior set. The labels themselves fall
                // back to the attribute indicator size.
                return new NUI.Size((float)subTextSize.Width, (float)subTextSize.Height);
            }
            set
            {
                TNLog.D("width = " + value.Width + ", height = " + value.Height);

                subTextSize = new Size2D((int)value.Width, (int)value.Height);

                // Each of these helpers returns early for a label that has not been created yet.
                UpdateTopLeftTextSizePosition();
                UpdateTopRightTextSizePos();
                UpdateBottomLeftTextSizePos();
                UpdateBottomRightTextSizePos();
            }
        }

        /// <summary> Get or set the ThumbSize .</summary>
        /// <value>The width and height of thumb image </value>
        /// <since_tizen> 3 </since_tizen>
        public NUI.Size ThumbSize
        {
            get
            {
                if (thumbSize != null)
                {
                    return new NUI.Size(thumbSize.Width, thumbSize.Height);
                }
                else
                {
                    return sliderAttrs.ThumbSize;
                }
            }
            set
            {
                TNLog.D("width = " + value.Width + ", height = " + value.Height);

                // UpdateValue follows because the thumb position subtracts half the thumb size.
                thumbSize = new Size2D((int)value.Width, (int)value.Height);

                UpdateThumbSize();
                UpdateValue();
            }
        }

        /// <summary> Get or set the BackgroundTrackColor .</summary>
        /// <value> Color of the background track .</value>
        /// <since_tizen> 3 </since_tizen>
        public Color BackgroundTrackColor
        {
            get
            {
                if (bgTrackColor != null)
                {
                    return bgTrackColor;
                }
                else
                {
                    return sliderAttrs.BgTrackColor;
                }
            }
            set
            {
                // Only the components are kept: a new Color is stored, so later changes to the
                // passed Color do not affect the slider.
                float r = value.R;
                float g = value.G;
                float b = value.B;
                float a = value.A;
                TNLog.D("r = " + r + ", g = " + g + ", b = " + b + ", a = " + a);

                bgTrackColor = new Color(r, g, b, a);

                UpdateBgTrackColor();
            }
        }

        /// <summary> Get or set the SlidedTrackColor .</summary>
        /// <value> The color of the slided track </value>
        /// <since_tizen> 3 </since_tizen>
        public Color SlidedTrackColor
        {
            get
            {
                if (slidedTrackColor != null)
                {
                    return slidedTrackColor;
                }
                else
                {
                    return sliderAttrs.SlidedTrackColor;
                }
            }
            set
            {
                float r = value.R;
                float g = value.G;
                float b = value.B;
                float a = value.A;
                TNLog.D("r = " + r + ", g = " + g + ", b = " + b + ", a = " + a);

                slidedTrackColor = new Color(r, g, b, a);

                // The slided track's colour is applied at once. Sizes are unaffected, so
                // UpdateValue is not needed.
                UpdateSlidedTrackColor();
            }
        }

        /// <summary> Get or set the LoadingTrackColor .</summary>
        /// <value> The color of the Loading track </value>
        /// <since_tizen> 3 </since_tizen>
        public Color LoadingTrackColor
        {
            get
            {
                if (loadingTrackColor != null)
                {
                    return loadingTrackColor;
                }
                else
                {
                    return sliderAttrs.LoadingTrackColor;
                }
            }
            set
            {
                float r = value.R;
                float g = value.G;
                float b = value.B;
                float a = value.A;
                TNLog.D("r = " + r + ", g = " + g + ", b = " + b + ", a = " + a);

                loadingTrackColor = new Color(r, g, b, a);

                // The loading track's colour is applied at once, with the same copy-the-components
                // rule.
                UpdateLoadingTrackColor();
            }
        }

        /// <summary> Get or set the Indicator Text. </summary>
        /// <value> The Text of the left indicator in Horizontal or the bottom indicator in Vertical.</value>
        ///  <since_tizen> 3 </since_tizen>
        public string LowIndicatorText
        {
            get
            {
                return lowIndicatorText;
            }
            set
            {
                TNLog.D("value = " + value);

                // Shown only while the indicator style is Text. Otherwise the string is only
                // stored, and it is applied if the style later becomes Text.
                lowIndicatorText = value;

                UpdateIndicatorTextContent();
            }
        }

        /// <summary> Get or set the Indicator Text. </summary>
        /// <value> The Text of the right indicator in Horizontal or the upper indicator in Vertical.</value>
        ///  <since_tizen> 3 </since_tizen>
        public string HighIndicatorText
        {
            get
            {
                return highIndicatorText;
            }
            set
            {
                TNLog.D("value = " + value);

                // Same store-then-refresh rule as LowIndicatorText, for the high side.
                highIndicatorText = value;

                UpdateIndicatorTextContent();
            }
        }

        /// <summary> Get or set the SubText in TopLeft. </summary>
        /// <value> The subtext in the TopLeft where is relative to the track.</value>
        ///  <since_tizen> 3 </since_tizen>
        public string TopLeftSubText
        {
            get
            {
                return strTopLeft;
            }
            set
            {
                TNLog.D("value = " + value);

                // Creates the label on the first non-null value. Setting null afterwards leaves
                // the old text on screen, because ApplyTopLeftSubText returns early for null.
                strTopLeft = value;
                ApplyTopLeftSubText();
            }
        }

        /// <summary> Get or set the SubText in TopRight. </summary>
        /// <value> The subtext in the TopRight where is relative to the track.</value>
        ///  <since_tizen> 3 </since_tizen>
        public string TopRightSubText
        {
            get
            {
                return strTopRight;
            }
            set
            {
                TNLog.D("value = " + value);

                // Same creation and null rule as TopLeftSubText, for the top-right label.
                strTopRight = value;
                ApplyTopRightSubText();
            }
        }

        /// <summary> Get or set the SubText in BottomLeft. </summary>
        /// <value> The subtext in the BottomLeft where is relative to the track.</value>
        ///  <since_tizen> 3 </since_tizen>
        public string BottomLeftSubText
        {
            get
            {
                return strBottomLeft;
            }
            set
            {
                TNLog.D("value = " + value);

                // Same creation and null rule, for the label below the track's left end.
                strBottomLeft = value;
                ApplyBottomLeftSubText();
            }
        }

        /// <summary> Get or set the SubText in BottomRight. </summary>
        /// <value> The subtext in the BottomRight where is relative to the track.</value>
        ///  <since_tizen> 3 </since_tizen>
        public string BottomRightSubText
        {
            get
            {
                return strBottomRight;
            }
            set
            {
                TNLog.D("value = " + value);

                // Same creation and null rule, for the label below the track's right end.
                strBottomRight = value;
                ApplyBottomRightSubText();
            }
        }

        /// <summary> Get the Horizontal Slider in BottomIndicatorText  .</summary>
        /// <value> The LeftIndicatorText  .</value>
        /// <since_tizen> 3 </since_tizen>
        public string BottomIndicatorText
        {
            get
            {
                // Alias of LowIndicatorText that shares its field.
                return lowIndicatorText;
            }
            set
            {
                TNLog.D("value = " + value);

                lowIndicatorText = value;

                UpdateIndicatorTextContent();
            }
        }

        /// <summary>Get the Horizontal Slider in UpperIndicatorText .</summary>
        /// <value> The RightIndicatorText.</value>
        /// <since_tizen> 3 </since_tizen>
        public string UpperIndicatorText
        {
            get
            {
                // Alias of HighIndicatorText that shares its field.
                return highIndicatorText;
            }
            set
            {
                TNLog.D("value = " + value);

                highIndicatorText = value;

                UpdateIndicatorTextContent();
            }
        }

        /// <summary> Get or set the focusInImageArray.</summary>
        /// <value>The focusInImageArray of the thumb image</value>
        /// <since_tizen> 3 </since_tizen>
        public string[] FocusInImageArray
        {
            get
            {
                // Returns a copy, so callers cannot change the stored frames.
                return focusInImageArray?.Clone() as string[];
            }
            set
            {
                // Copies each element into a new array. UpdateThumbImage then shows the last frame
                // as the still image if the style is Slider_WhiteH_Expand.
                if (value != null)
                {
                    int length = value.Length;
                    TNLog.I("length = " + length);

                    focusInImageArray = new string[length];
                    for (int i = 0; i < length; i++)
                    {
                        focusInImageArray[i] = value[i];
                    }
                }
                else
                {
                    focusInImageArray = null;
                }

                UpdateThumbImage();
            }
        }

        /// <summary> Get or set the focusOutImageArray of the thumb image. </summary>
        /// <value> The focusOutImageArray of the thumb image.</value>
        /// <since_tizen> 3 </since_tizen>
        public string[] FocusOutImageArray
        {
            get
            {
                return focusOutImageArray;
            }
            set
            {
                // Same copy-then-refresh rule as FocusInImageArray, for the focus-out frames.
                if (value != null)
                {
                    int length = value.Length;
                    TNLog.I("length = " + length);

                    focusOutImageArray = new string[length];
                    for (int i = 0; i < length; i++)
                    {
                        focusOutImageArray[i] = value[i];
                    }
                }
                else
                {
                    focusOutImageArray = null;
                }

                UpdateThumbImage();
            }
        }

        /// <summary> Get or set the ThumbImageURL ,your resource of thumb </summary>
        /// <value> The story url of the thumb image.</value>
        /// <since_tizen> 3 </since_tizen>
        public string ThumbImageURL
        {
            get
            {
                return thumbImageURL;
            }
            set
            {
                // Under Slider_WhiteH_Expand, a non-null URL replaces the frame lists as the still
                // thumb image and stops the focus handlers from starting frame animations. Other
                // styles ignore it.
                thumbImageURL = value;

                UpdateThumbImage();
            }
        }

        /// <summary>Get or set the BackgroundTrackImageURL. </summary>
        /// <value>  The story url of the background track image. </value>
        /// <since_tizen> 3 </since_tizen>
        public string BackgroundTrackImageURL
        {
            get
            {
                return backgroundTrackImageURL;
            }
            set
            {
                // Stored always but applied only under Slider_WhiteH_Expand.
                backgroundTrackImageURL = value;

                UpdateBgTrackImageURL();
            }
        }

        /// <summary>Get or set the SlidedTrackImageURL .</summary>
        /// <value>    The story url of the slided track image </value>
        /// <since_tizen> 3 </since_tizen>
        public string SlidedTrackImageURL
        {
            get
            {
                return slidedTrackImageURL;
            }
            set
            {
                slidedTrackImageURL = value;

                UpdateSlidedTrackImageURL();
            }
        }

        /// <summary> Get or set the LoadingTrackImageURL.</summary>
        /// <value> The story url of the LoadingTrackImageURL. </value>
        /// <since_tizen> 3 </since_tizen>
        public string LoadingTrackImageURL
        {
            get
            {
                return loadingTrackImageURL;
            }
            set
            {
                loadingTrackImageURL = value;

                UpdateLoadingTrackImageURL();
            }
        }

        /// <summary> Get or set the LowIndicatorImageURL.</summary>
        /// <value> If IndicatorTypes == Arrow in Horizontal,the value is Left Indicator,else is Bottom Indicator ,Then set the story url of LowIndicatorImageURL.</value>
        /// <since_tizen> 3 </since_tizen>
        public string LowIndicatorImageURL
        {
            get
            {
                return lowIndicatorImageURL;
            }
            set
            {
                // Refreshes only the low side. A null value falls back at once to the attribute
                // URL for the current indicator type, if there is one.
                lowIndicatorImageURL = value;

                UpdateIndicatorImageURL(true, false);
            }
        }

        /// <summary> Get or set the HighIndicatorImageURL.</summary>
        /// <value>  If IndicatorTypes == Arrow in Horizontal,the value is Right Indicator,else is Upper Indicator ,Then set the story url of HighIndicatorImageURL.</value>
        /// <since_tizen> 3 </since_tizen>
        public string HighIndicatorImageURL
        {
            get
            {
                return highIndicatorImageURL;
            }
            set
            {
                // Refreshes only the high side, with the same null fallback as
                // LowIndicatorImageURL.
                highIndicatorImageURL = value;

                UpdateIndicatorImageURL(false, true);
            }
        }

        /// <summary>
        /// Shows the last focus-in frame as the still thumb image, the frame on which the focus-in
        /// animation ends. Under Slider_WhiteH_Expand the order is ThumbImageURL, then
        /// FocusInImageArray, then the attribute list; a non-null per-instance array, even an empty
        /// one, hides the attribute list. Other styles use only the attribute list. Empty lists
        /// leave the image unchanged.
        /// </summary>
        private void UpdateFocusGainedImage()
        {
            if (sliderAttrs == null || thumbImage == null)
            {
                return;
            }

            if (sliderAttrs.style.HasValue)
            {
                if (sliderAttrs.style == StyleType.Slider_WhiteH_Expand)
                {
                    if (thumbImageURL != null)
                    {
                        thumbImage.ResourceUrl = thumbImageURL;
                    }
                    else
                    {
                        if (focusInImageArray != null)
                        {
                            int length = focusInImageArray.Length;
                            TNLog.D("focusInImageArray, length = " + length);
                            if (length > 0)
                            {
                                thumbImage.ResourceUrl = focusInImageArray[length - 1];
                            }
                        }
                        else
                        {
                            if (sliderAttrs.FocusInImagePathList != null)
                            {
                                int length = sliderAttrs.FocusInImagePathList.Length;
                                TNLog.D("sliderAttrs.FocusInImagePathList, length = " + length);
                                if (length > 0)
                                {
                                    thumbImage.ResourceUrl = sliderAttrs.FocusInImagePathList[length - 1];
                                }
                            }
                        }
                    }

                    return;
                }
            }

            if (sliderAttrs.FocusInImagePathList != null)
            {
                int length = sliderAttrs.FocusInImagePathList.Length;
                TNLog.D("sliderAttrs.FocusInImagePathList, length = " + length);
                if (length > 0)
                {
                    thumbImage.ResourceUrl = sliderAttrs.FocusInImagePathList[length - 1];
                }
            }
        }

        /// <summary>
        /// Same as UpdateFocusGainedImage, using the focus-out URL and lists.
        /// </summary>
        private void UpdateFocusLostImage()
        {
            if (sliderAttrs == null || thumbImage == null)
            {
                return;
            }

            if (sliderAttrs.style.HasValue)
            {
                if (sliderAttrs.style == StyleType.Slider_WhiteH_Expand)
                {
                    if (thumbImageURL != null)
                    {
                        thumbImage.ResourceUrl = thumbImageURL;
                    }
                    else
                    {
                        if (focusOutImageArray != null)
                        {
                            int length = focusOutImageArray.Length;
                            TNLog.D("focusOutImageArray, length = " + length);
                            if (length > 0)
                            {
                                thumbImage.ResourceUrl = focusOutImageArray[length - 1];
                            }
                        }
                        else
                        {
                            if (sliderAttrs.FocusOutImagePathList != null)
                            {
                                int length = sliderAttrs.FocusOutImagePathList.Length;
                                TNLog.D("sliderAttrs.FocusOutImagePathList, length = " + length);
                                if (length > 0)
                                {
                                    thumbImage.ResourceUrl = sliderAttrs.FocusOutImagePathList[length - 1];
                                }
                            }
                        }
                    }

                    return;
                }
            }

            if (sliderAttrs.FocusOutImagePathList != null)
            {
                int length = sliderAttrs.FocusOutImagePathList.Length;
                TNLog.D("sliderAttrs.FocusOutImagePathList, length = " + length);
                if (length > 0)
                {
                    thumbImage.ResourceUrl = sliderAttrs.FocusOutImagePathList[length - 1];
                }
            }
        }

        /// <summary>
        /// Attaches the detector to the thumb and subscribes to it. The axis is added later by
        /// ApplyPanGestureDetectorDirection, once the orientation is known from the attributes.
        /// </summary>
        private void InitializePanGestureDetector()
        {
            panGestureDetector = new PanGestureDetector();
            panGestureDetector.Attach(thumbImage);
            panGestureDetector.Detected += OnPanGestureDetected;

            // Starts the running offset at the track start. UpdateValue replaces it once a value
            // is drawn.
            currentSlidedOffset = 0;
        }

        /// <summary>
        /// Restricts pans to the slider's axis, so a drag across the slider does not move the
        /// thumb.
        /// </summary>
        private void ApplyPanGestureDetectorDirection()
        {
            if (panGestureDetector == null)
            {
                return;
            }

            DirectionType direction = CurrentDirection();
            TNLog.I("panGestureDetector.AddDirection = " + direction);
            if (direction == DirectionType.Horizontal)
            {
                panGestureDetector.AddDirection(PanGestureDetector.DirectionHorizontal);
            }
            else
            {
                panGestureDetector.AddDirection(PanGestureDetector.DirectionVertical);
            }
        }

        /// <summary>
        /// Turns thumb pans into value changes and raises PanGestureEvent with the resulting value.
        /// On Started the running offset is reloaded from the slided track's current length before
        /// the first displacement is added, and each Continuing step adds to it. Finished and other
        /// states raise nothing.
        /// </summary>
        private void OnPanGestureDetected(object source, PanGestureDetector.DetectedEventArgs e)
        {
            DirectionType direction = CurrentDirection();
            if (e.PanGesture.State == Gesture.StateType.Continuing)
            {
                PanGestureEventArgs panGestureEventArgs = null;
                panGestureEventArgs = new PanGestureEventArgs();
                if (direction == DirectionType.Horizontal)
                {
                    panGestureEventArgs.currentValue = CalculateCurrentValue(e.PanGesture.Displacement.X);
                }
                else
                {
                    panGestureEventArgs.currentValue = CalculateCurrentValue(e.PanGesture.Displacement.Y);
                }

                OnPanGestureEvent(this, panGestureEventArgs);
            }

            if (e.PanGesture.State == Gesture.StateType.Started)
            {
                PanGestureEventArgs panGestureEventArgs = null;
                panGestureEventArgs = new PanGestureEventArgs();
                if (direction == DirectionType.Horizontal)
                {
                    // The width holds the offset set by the last UpdateValue, touch or pan, so a
                    // drag continues from where the thumb is drawn.
                    currentSlidedOffset = slidedTrack.SizeWidth;
                    panGestureEventArgs.currentValue = CalculateCurrentValue(e.PanGesture.Displacement.X);
                }
                else
                {
                    currentSlidedOffset = slidedTrack.SizeHeight;
                    panGestureEventArgs.currentValue = CalculateCurrentValue(e.PanGesture.Displacement.Y);
                }

                OnPanGestureEvent(this, panGestureEventArgs);
            }
        }

        /// <summary>
        /// Adds one pan displacement to the running offset, keeps the drawn thumb, slided track and
        /// tooltip within the track, and converts the offset to a value. Example, horizontal, track
        /// length 400, range 0 to 100: an offset of 100 plus a 20-pixel step gives 120, and
        /// (int)(120 / 400 * 100 + 0.5) = 30. A negative offset gives MinValue, and one past 400
        /// gives MaxValue. The parameter is the displacement along the current axis.
        /// </summary>
        private int CalculateCurrentValue(float offsetX)
        {
            float spaceBetweenTrackAndIndicator = CurrentSpaceBetweenTrackAndIndicator();
            Size2D indicatorSize = CurrentIndicatorSize();
            DirectionType direction = CurrentDirection();

            if (direction == DirectionType.Horizontal)
            {
                currentSlidedOffset += offsetX;

                // Same track length as the background track width from UpdateTrackComponentObject.
                float maxSlidedOffset = this.Size2D.Width - indicatorSize.Width * 2 - spaceBetweenTrackAndIndicator * 2;
                // Half the thumb width is subtracted so that the thumb's centre, not its left
                // edge, sits at the slided end.
                float thumbWidth = thumbImage.Size2D.Width / 2.0f;
                if (currentSlidedOffset < 0)
                {
                    thumbImage.PositionX = spaceBetweenTrackAndIndicator - thumbWidth;
                    slidedTrack.SizeWidth = 0;
                    curValue = minValue;
                }
                else if (currentSlidedOffset > maxSlidedOffset)
                {
                    thumbImage.PositionX = maxSlidedOffset + spaceBetweenTrackAndIndicator - thumbWidth;
                    slidedTrack.SizeWidth = maxSlidedOffset;
                    curValue = maxValue;
                }
                else
                {
                    thumbImage.PositionX = currentSlidedOffset + spaceBetweenTrackAndIndicator - thumbWidth;
                    slidedTrack.SizeWidth = (int)currentSlidedOffset;

                    // Adding 0.5 before truncation rounds a non-negative result to the nearest
                    // value.
                    curValue = (int)((currentSlidedOffset / maxSlidedOffset) * ((float)maxValue - (float)minValue) + 
                        0.5f + (float)minValue);
                }

                // Same text rule as UpdateValue: the value, unless customized text mode is on.
                if (tooltip != null)
                {
                    if (stateTooltipTextCustomizedEnabled == false)
                    {
                        tooltip.Text = curValue.ToString();
                    }
                    else
                    {
                        if (tooltipText != null)
                        {
                            tooltip.Text = tooltipText;
                        }
                        else
                        {
                            tooltip.Text = string.Empty;
                        }
                    }
                    // The tooltip is pinned to the same clamped point as the thumb centre.
                    if (currentSlidedOffset < 0)
                    {
                        tooltip.PositionX = spaceBetweenTrackAndIndicator;
                    }
                    else if (currentSlidedOffset > maxSlidedOffset)
                    {
                        tooltip.PositionX = maxSlidedOffset + spaceBetweenTrackAndIndicator;
                    }
                    else
                    {
                        tooltip.PositionX = currentSlidedOffset + spaceBetweenTrackAndIndicator;
                    }
                }
            }
            else
            {
                // Screen Y grows downward while the vertical track grows upward, so the
                // displacement is subtracted. Dragging up lengthens the slided track.
                currentSlidedOffset -= offsetX;
                

                float maxSlidedOffset = this.Size2D.Height - indicatorSize.Height * 2 - spaceBetweenTrackAndIndicator * 2;
                float thumbHeight = thumbImage.Size2D.Height / 2.0f;
                if (currentSlidedOffset < 0)
                {
                    // Positions are negated because vertical children are anchored at the bottom
                    // and move up with a negative Y.
                    thumbImage.PositionY = -(spaceBetweenTrackAndIndicator - thumbHeight);
                    slidedTrack.SizeHeight = 0;
                    curValue = minValue;
                }
                else if (currentSlidedOffset > maxSlidedOffset)
                {
                    thumbImage.PositionY = -(maxSlidedOffset + spaceBetweenTrackAndIndicator - thumbHeight);
                    slidedTrack.SizeHeight = maxSlidedOffset;
                    curValue = maxValue;
                }
                else
                {
                    thumbImage.PositionY = -(currentSlidedOffset - thumbHeight + spaceBetweenTrackAndIndicator);
                    slidedTrack.SizeHeight = (int)currentSlidedOffset;

                    curValue = (int)((currentSlidedOffset / maxSlidedOffset) * ((float)maxValue - (float)minValue)
                        + 0.5f + (float)minValue);
                }

                if (tooltip != null)
                {
                    if (stateTooltipTextCustomizedEnabled == false)
                    {
                        tooltip.Text = curValue.ToString();
                    }
                    else
                    {
                        if (tooltipText != null)
                        {
                            tooltip.Text = tooltipText;
                        }
                        else
                        {
                            tooltip.Text = string.Empty;
                        }
                    }
                    if (currentSlidedOffset < 0)
                    {
                        tooltip.PositionY = -spaceBetweenTrackAndIndicator;
                    }
                    else if (currentSlidedOffset > maxSlidedOffset)
                    {
                        tooltip.PositionY = -maxSlidedOffset - spaceBetweenTrackAndIndicator;
                    }
                    else
                    {
                        tooltip.PositionY = -currentSlidedOffset - spaceBetweenTrackAndIndicator;
                    }
                }
            }

            // The pan path writes curValue and the visuals directly and does not call UpdateValue,
            // so the loading track is left unchanged.
            return (int)curValue;
        }

        /// <summary>
        /// Raises PanGestureEvent only when there are subscribed handlers.
        /// </summary>
        private void OnPanGestureEvent(object sender, PanGestureEventArgs e)
        {
            TNLog.I("on pan gesture move event");
            panGestureEventHandler?.Invoke(sender, e);
        }

        /// <summary>
        /// Handles only the Down state of the first touch point. Returning false leaves the touch
        /// unconsumed.
        /// </summary>
        private bool OnTouchEvent(object source, View.TouchEventArgs e)
        {
            PointStateType state = e.Touch.GetState(0);
            if (state == PointStateType.Down)
            {
                Vector2 pos = e.Touch.GetLocalPosition(0);

                ChangeValueByTouch(pos);
            }

            return false;
        }

        /// <summary>
        /// Moves the value to where the background track was touched. Horizontal: the local X
        /// inside the background track becomes the new offset directly, because that track begins
        /// at the track start. Vertical: local Y counts from the track's top, so the offset is the
        /// track length minus Y. For example, a 400-pixel track touched at Y 100 gives an offset of
        /// 300 and, for a range of 0 to 100, a value of 75.
        /// </summary>
        private void ChangeValueByTouch(Vector2 pos)
        {
            DirectionType direction = CurrentDirection();
            float spaceBetweenTrackAndIndicator = CurrentSpaceBetweenTrackAndIndicator();
            Size2D indicatorSize = CurrentIndicatorSize();
            TNLog.I("pos.X = " + pos.X + ", pos.Y = " + pos.Y + ", direction = " + direction);

            if (direction == DirectionType.Horizontal)
            {
                float thumbWidth = thumbImage.Size2D.Width / 2.0f;

                currentSlidedOffset = pos.X;
                thumbImage.PositionX = currentSlidedOffset + spaceBetweenTrackAndIndicator - thumbWidth;
                slidedTrack.SizeWidth = (int)currentSlidedOffset;
                float maxSlidedOffset = this.Size2D.Width - indicatorSize.Width * 2.0f - spaceBetweenTrackAndIndicator * 2.0f;
                // Example: touching X 200 on a 400-pixel track with a range of 10 to 20 gives
                // (int)(200 / 400 * 10 + 0.5 + 10) = 15.
                curValue = (int)((currentSlidedOffset / maxSlidedOffset) * ((float)maxValue - (float)minValue) + 0.5f + (float)minValue);

                // update tooltip text
                if (tooltip != null)
                {
                    if (stateTooltipTextCustomizedEnabled == false)
                    {
                        tooltip.Text = curValue.ToString();
                    }
                    else
                    {
                        if (tooltipText != null)
                        {
                            tooltip.Text = tooltipText;
                        }
                        else
                        {
                            tooltip.Text = string.Empty;
                        }
                    }
                    tooltip.PositionX = (currentSlidedOffset + spaceBetweenTrackAndIndicator);
                }
            }
            else
            {
                float thumbHeight = thumbImage.Size2D.Height / 2.0f;

                // The first term equals the background track's height, so a touch at its top edge
                // gives the full length.
                currentSlidedOffset = (this.Size2D.Height - indicatorSize.Height * 2.0f - spaceBetweenTrackAndIndicator * 2) - pos.Y;
                thumbImage.PositionY = -(currentSlidedOffset - thumbHeight + spaceBetweenTrackAndIndicator);
                slidedTrack.SizeHeight = (int)currentSlidedOffset;
                float maxSlidedOffset = this.Size2D.Height - indicatorSize.Height * 2.0f - spaceBetweenTrackAndIndicator * 2.0f;
                curValue = (int)((currentSlidedOffset / maxSlidedOffset) * ((float)maxValue - (float)minValue) + 0.5f + (float)minValue);

                // update tooltip text
                if (tooltip != null)
                {
                    if (stateTooltipTextCustomizedEnabled == false)
                    {
                        tooltip.Text = curValue.ToString();
                    }
                    else
                    {
                        if (tooltipText != null)
                        {
                            tooltip.Text = tooltipText;
                        }
                        else
                        {
                            tooltip.Text = string.Empty;
                        }
                    }
                    tooltip.PositionY = -(currentSlidedOffset + spaceBetweenTrackAndIndicator);
                }
            }
        }

        /// <summary>
        /// PanGestureEventArgs.
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        public class PanGestureEventArgs : global::System.EventArgs
        {
            /// <since_tizen> 3 </since_tizen>
            public int currentValue;
        }

        /// <summary>
        /// Update the value with the data structure.
        /// Use this function only when the updated slider value is same with old ones.
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        protected override void OnUpdate(Control.Attributes attrs)
        {
            // The local sliderAttrs hides the field of the same name. UpdateAttributes merges it
            // into the field, ApplyComponents relays out every part from the merged result, and
            // UpdateValue then places the value visuals. Attributes of other Control types are
            // ignored.
            Attributes sliderAttrs;
            if ((sliderAttrs = attrs as Attributes) != null)
            {
                TNLog.D("update with attributes");

                UpdateAttributes(sliderAttrs);

                ApplyComponents();

                UpdateValue();
            }
        }

        /// \cond
        /// <summary>
        /// Dispose the slider.
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        /// <param name="type">type</param>
        protected override void Dispose(DisposeTypes type)
        {
            // Explicit disposal removes and disposes every child view this class created, children
            // before their parents, and unhooks its handlers. The base call runs for both dispose
            // types.
            if (disposed)
            {
                return;
            }

            if (type == DisposeTypes.Explicit)
            {
                if (thumbImage != null)
                {
                    // The detector is detached from the thumb before the thumb is disposed further
                    // down.
                    panGestureDetector.Detach(thumbImage);
                }
                panGestureDetector.Detected -= OnPanGestureDetected;
                panGestureDetector.Dispose();

                // release the thumb animation
                if (thumbAni != null)
                {
                    // Stopped and detached from the thumb before the reference is dropped.
                    thumbAni.Stop();
                    thumbAni.Detach();
                    thumbAni = null;
                }

                // release the background track
                if (bgTrack != null)
                {
                    // The touch handler is removed before the track is disposed.
                    bgTrack.TouchEvent -= OnTouchEvent;

                    trackRootView.Remove(bgTrack);
                    bgTrack.Dispose();
                    bgTrack = null;
                }

                // release the loading track
                if (loadingTrack != null)
                {
                    trackRootView.Remove(loadingTrack);
                    loadingTrack.Dispose();
                    loadingTrack = null;
                }

                // release the slided track
                if (slidedTrack != null)
                {
                    trackRootView.Remove(slidedTrack);
                    slidedTrack.Dispose();
                    slidedTrack = null;
                }

                // release the thumb Image
                if (thumbImage != null)
                {
                    trackRootView.Remove(thumbImage);
                    thumbImage.Dispose();
                    thumbImage = null;
                }

                // release the tooltip
                if (tooltip != null)
                {
                    trackRootView.Remove(tooltip);
                    tooltip.Dispose();
                    tooltip = null;
                }

                // Corner labels live in the track root, so they are removed before the root itself
                // is disposed.
                if (textTopLeft != null)
                {
                    trackRootView.Remove(textTopLeft);
                    textTopLeft.Dispose();
                    textTopLeft = null;
                }

                if (textTopRight != null)
                {
                    trackRootView.Remove(textTopRight);
                    textTopRight.Dispose();
                    textTopRight = null;
                }

                if (textBottomLeft != null)
                {
                    trackRootView.Remove(textBottomLeft);
                    textBottomLeft.Dispose();
                    textBottomLeft = null;
                }

                if (textBottomRight != null)
                {
                    trackRootView.Remove(textBottomRight);
                    textBottomRight.Dispose();
                    textBottomRight = null;
                }

                // release the track root view
                if (trackRootView != null)
                {
                    // The root goes last among the track parts, after every child it held has been
                    // removed.
                    this.Remove(trackRootView);
                    trackRootView.Dispose();
                    trackRootView = null;
                }

                // release the low indicator
                if (lowIndicatorImageView != null)
                {
                    // Indicator children are removed from their roots before the roots are removed
                    // from the slider.
                    lowIndicatorRootView.Remove(lowIndicatorImageView);
                    lowIndicatorImageView.Dispose();
                    lowIndicatorImageView = null;
                }
                if (lowIndicatorTextView != null)
                {
                    lowIndicatorRootView.Remove(lowIndicatorTextView);
                    lowIndicatorTextView.Dispose();
                    lowIndicatorTextView = null;
                }
                if (lowIndicatorRootView != null)
                {
                    this.Remove(lowIndicatorRootView);
                    lowIndicatorRootView.Dispose();
                    lowIndicatorRootView = null;
                }

                // release the high indicator
                if (highIndicatorImageView != null)
                {
                    highIndicatorRootView.Remove(highIndicatorImageView);
                    highIndicatorImageView.Dispose();
                    highIndicatorImageView = null;
                }
                if (highIndicatorTextView != null)
                {
                    highIndicatorRootView.Remove(highIndicatorTextView);
                    highIndicatorTextView.Dispose();
                    highIndicatorTextView = null;
                }
                if (highIndicatorRootView != null)
                {
                    this.Remove(highIndicatorRootView);
                    highIndicatorRootView.Dispose();
                    highIndicatorRootView = null;
                }

                // release the self's event
                this.FocusGained -= OnFocusGained;
                this.FocusLost -= OnFocusLost;

                this.UIDirectionChangedEvent -= OnUIDirectionChangedEvent;
            }
            base.Dispose(type);
        }

        /// <summary>
        /// Records the parent's layout direction. It does not redraw, so the change shows in the
        /// vertical tooltip placement at the next UpdateValue.
        /// </summary>
        private void OnUIDirectionChangedEvent(object sender, ControlBase.DirectionChangedEventArgs e)
        {
            if (this.uiDirection == e.ParentUIDirection)
            {
                return;
            }

            this.uiDirection = e.ParentUIDirection;
            TNLog.D("UIDirection callback, uiDirection = " + uiDirection);
        }

        /// <summary>
        /// \endcond
        /// The animation of the thumb while getting focus.
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        private void PlayFocusGainedAnimation()
        {
            // Plays the focus-in frames on the thumb. Under Slider_WhiteH_Expand a set
            // ThumbImageURL suppresses the animation, and a non-null FocusInImageArray is used in
            // place of the attribute list. Other styles always use the attribute list. The
            // animation is detached before its ImageArray changes and reattached to the thumb
            // before Play. An empty list plays nothing.
            if (sliderAttrs == null || thumbAni == null || thumbImage == null)
            {
                return;
            }

            if (sliderAttrs.style.HasValue)
            {
                if (sliderAttrs.style == StyleType.Slider_WhiteH_Expand)
                {
                    if (thumbImageURL != null)
                    {
                        return;
                    }

                    if (focusInImageArray != null)
                    {
                        if (focusInImageArray.Count() > 0)
                        {
                            thumbAni.Detach();
                            thumbAni.ImageArray = focusInImageArray;
                            thumbAni.Attach(thumbImage);
                            thumbAni.Play();
                        }
                    }
                    else
                    {
                        if (sliderAttrs.FocusInImagePathList != null)
                        {
                            if (sliderAttrs.FocusInImagePathList.Count() > 0)
                            {
                                thumbAni.Detach();
                                thumbAni.ImageArray = sliderAttrs.FocusInImagePathList;
                                thumbAni.Attach(thumbImage);
                                thumbAni.Play();
                            }
                        }
                    }

                    return;
                }
            }

            if (sliderAttrs.FocusInImagePathList != null)
            {
                if (sliderAttrs.FocusInImagePathList.Count() > 0)
                {
                    thumbAni.Detach();
                    thumbAni.ImageArray = sliderAttrs.FocusInImagePathList;
                    thumbAni.Attach(thumbImage);
                    thumbAni.Play();
                }
            }
        }

        /// <summary>
        /// Private
        /// </summary>
        private void PlayFocusLostAnimation()
        {
            // Same as PlayFocusGainedAnimation, using the focus-out frames.
            if (sliderAttrs == null || thumbAni == null || thumbImage == null)
            {
                return;
            }

            if (sliderAttrs.style.HasValue)
            {
                if (sliderAttrs.style == StyleType.Slider_WhiteH_Expand)
                {
                    if (thumbImageURL != null)
                    {
                        return;
                    }

                    if (focusOutImageArray != null)
                    {
                        if (focusOutImageArray.Count() > 0)
                        {
                            thumbAni.Detach();
                            thumbAni.ImageArray = focusOutImageArray;
                            thumbAni.Attach(thumbImage);
                            thumbAni.Play();
                        }
                    }
                    else
                    {
                        if (sliderAttrs.FocusOutImagePathList != null)
                        {
                            if (sliderAttrs.FocusOutImagePathList.Count() > 0)
                            {
                                thumbAni.Detach();
                                thumbAni.ImageArray = sliderAttrs.FocusOutImagePathList;
                                thumbAni.Attach(thumbImage);
                                thumbAni.Play();
                            }
                        }
                    }

                    return;
                }
            }

            if (sliderAttrs.FocusOutImagePathList != null)
            {
                if (sliderAttrs.FocusOutImagePathList.Count() > 0)
                {
                    thumbAni.Detach();
                    thumbAni.ImageArray = sliderAttrs.FocusOutImagePathList;
                    thumbAni.Attach(thumbImage);
                    thumbAni.Play();
                }
            }
        }

        /// <summary>
        /// Applies all four corner labels. Each one is skipped until its text has been set.
        /// </summary>
        private void ApplySubText()
        {
            TNLog.D("apply subText");

            ApplyTopLeftSubText();
            ApplyTopRightSubText();
            ApplyBottomLeftSubText();
            ApplyBottomRightSubText();
        }

        /// <summary>
        /// Creates the label on first use above the track's left end. Its bottom-left corner is
        /// pinned to the track root's centre-left, so it extends upward from the track line.
        /// </summary>
        private void ApplyTopLeftSubText()
        {
            TNLog.D("apply subText in TopLeft");

            if (strTopLeft == null)
            {
                return;
            }

            if (textTopLeft == null)
            {
                textTopLeft = new TextLabel();
                trackRootView.Add(textTopLeft);

                textTopLeft.PositionUsesPivotPoint = true;
                textTopLeft.PivotPoint = NUI.PivotPoint.BottomLeft;
                textTopLeft.ParentOrigin = NUI.ParentOrigin.CenterLeft;
            }

            textTopLeft.Text = strTopLeft;

            UpdateTopLeftTextAttrs();
            UpdateTopLeftTextSizePosition();
        }

        /// <summary>
        /// Corner labels reuse IndicatorTextAttrs. The default alignment is Begin for left labels
        /// and End for right ones, so the text lines up with the track ends. Without
        /// IndicatorTextAttrs nothing is styled.
        /// </summary>
        private void UpdateTopLeftTextAttrs()
        {
            if (sliderAttrs == null || textTopLeft == null)
            {
                return;
            }

            if (sliderAttrs.IndicatorTextAttrs == null)
            {
                return;
            }

            if (sliderAttrs.IndicatorTextAttrs.HorizontalAlignment.HasValue)
            {
                textTopLeft.HorizontalAlignment = sliderAttrs.IndicatorTextAttrs.HorizontalAlignment.Value;
            }
            else
            {
                textTopLeft.HorizontalAlignment = HorizontalAlignment.Begin;
            }
            if (sliderAttrs.IndicatorTextAttrs.VerticalAlignment.HasValue)
            {
                textTopLeft.VerticalAlignment = sliderAttrs.IndicatorTextAttrs.VerticalAlignment.Value;
            }

            if (sliderAttrs.textStyle != null)
            {
                UpdateTopLeftTextAttrsWithStyle();
            }
            else
            {
                if (sliderAttrs.IndicatorTextAttrs.FontFamily != null)
                {
                    textTopLeft.FontFamily = sliderAttrs.IndicatorTextAttrs.FontFamily;
                }
                if (sliderAttrs.IndicatorTextAttrs.PointSize.HasValue)
                {
                    textTopLeft.PointSize = sliderAttrs.IndicatorTextAttrs.PointSize.Value;
                }
                if (sliderAttrs.IndicatorTextAttrs.TextColor != null)
                {
                    textTopLeft.TextColor = sliderAttrs.IndicatorTextAttrs.TextColor;
                }
            }
        }

        /// <summary>
        /// Same named-style lookup as the indicator labels, applied to the top-left label only.
        /// </summary>
        private void UpdateTopLeftTextAttrsWithStyle()
        {
            if (sliderAttrs == null || textTopLeft == null)
            {
                return;
            }

            if (sliderAttrs.textStyle == null)
            {
                return;
            }

            bool enlargeState = false;
            if (sliderAttrs.enlargeState.HasValue)
            {
                enlargeState = sliderAttrs.enlargeState.Value;
            }

            bool highContrastState = false;
            if (sliderAttrs.highContrastState.HasValue)
            {
                highContrastState = sliderAttrs.highContrastState.Value;
            }

            string style = sliderAttrs.textStyle;
            TextAttributes attrs = new TextAttributes();

            attrs = FontStyle.GetAttribute(style, "Normal", enlargeState,
                    EnlargeType.TextOnly, highContrastState);

            if (attrs.FontFamily != null)
            {
                textTopLeft.FontFamily = attrs.FontFamily;
            }
            if (attrs.PointSize.HasValue)
            {
                textTopLeft.PointSize = attrs.PointSize.Value;
            }
            if (attrs.TextColor != null)
            {
                textTopLeft.TextColor = attrs.TextColor;
            }
        }

        /// <summary>
        /// The size comes from SubTextSize, else from the attribute indicator size. For position, x
        /// is the attribute space, so the label starts where the background track starts, and y is
        /// minus the sub-text gap, lifting the label above the track's centre line. Example: space
        /// 10 and gap 8 give (10, -8).
        /// </summary>
        private void UpdateTopLeftTextSizePosition()
        {
            if (textTopLeft == null || sliderAttrs == null)
            {
                return;
            }

            // text size
            if (subTextSize != null)
            {
                float w = subTextSize.Width;
                float h = subTextSize.Height;
                textTopLeft.Size2D = new Size2D((int)w, (int)h);
            }
            else
            {
                if (sliderAttrs.IndicatorSize != null)
                {
                    float w = sliderAttrs.IndicatorSize.Width;
                    float h = sliderAttrs.IndicatorSize.Height;
                    textTopLeft.Size2D = new Size2D((int)w, (int)h);
                }
            }

            // text position
            float spaceTrackAndText = 0.0f;
            if (sliderAttrs.spaceBetweenTrackAndSubText.HasValue)
            {
                spaceTrackAndText = sliderAttrs.spaceBetweenTrackAndSubText.Value;
            }

            float spaceTrackAndIndicator = 0.0f;
            if (sliderAttrs.SpaceBetweenTrackAndIndicator.HasValue)
            {
                spaceTrackAndIndicator = sliderAttrs.SpaceBetweenTrackAndIndicator.Value;
            }

            textTopLeft.Position = new NUI.Position(spaceTrackAndIndicator, -spaceTrackAndText, 0);
        }

        /// <summary>
        /// Pinned by its bottom-right corner to the track root's centre-right, so the label sits
        /// above the right end and extends left and up.
        /// </summary>
        private void ApplyTopRightSubText()
        {
            TNLog.D("apply subText in TopRight");

            if (strTopRight == null)
            {
                return;
            }

            if (textTopRight == null)
            {
                textTopRight = new TextLabel();
                trackRootView.Add(textTopRight);

                textTopRight.PositionUsesPivotPoint = true;
                textTopRight.PivotPoint = NUI.PivotPoint.BottomRight;
                textTopRight.ParentOrigin = NUI.ParentOrigin.CenterRight;
            }

            textTopRight.Text = strTopRight;

            UpdateTopRightTextAttrs();
            UpdateTopRightTextSizePos();
        }

        /// <summary>
        /// Same alignment and style rules as the top-left label, with End as the default horizontal
        /// alignment.
        /// </summary>
        private void UpdateTopRightTextAttrs()
        {
            if (sliderAttrs == null || textTopRight == null)
            {
                return;
            }

            if (sliderAttrs.IndicatorTextAttrs == null)
            {
                return;
            }

            if (sliderAttrs.IndicatorTextAttrs.HorizontalAlignment.HasValue)
            {
                textTopRight.HorizontalAlignment = sliderAttrs.IndicatorTextAttrs.HorizontalAlignment.Value;
            }
            else
            {
                textTopRight.HorizontalAlignment = HorizontalAlignment.End;
            }
            if (sliderAttrs.IndicatorTextAttrs.VerticalAlignment.HasValue)
            {
                textTopRight.VerticalAlignment = sliderAttrs.IndicatorTextAttrs.VerticalAlignment.Value;
            }

            if (sliderAttrs.textStyle != null)
            {
                UpdateTopRightTextAttrsWithStyle();
            }
            else
            {
                if (sliderAttrs.IndicatorTextAttrs.FontFamily != null)
                {
                    textTopRight.FontFamily = sliderAttrs.IndicatorTextAttrs.FontFamily;
                }
                if (sliderAttrs.IndicatorTextAttrs.PointSize.HasValue)
                {
                    textTopRight.PointSize = sliderAttrs.IndicatorTextAttrs.PointSize.Value;
                }
                if (sliderAttrs.IndicatorTextAttrs.TextColor != null)
                {
                    textTopRight.TextColor = sliderAttrs.IndicatorTextAttrs.TextColor;
                }
            }
        }

        /// <summary>
        /// Same named-style lookup, applied to the top-right label only.
        /// </summary>
        private void UpdateTopRightTextAttrsWithStyle()
        {
            if (sliderAttrs == null || textTopRight == null)
            {
                return;
            }

            if (sliderAttrs.textStyle == null)
            {
                return;
            }

            bool enlargeState = false;
            if (sliderAttrs.enlargeState.HasValue)
            {
                enlargeState = sliderAttrs.enlargeState.Value;
            }

            bool highContrastState = false;
            if (sliderAttrs.highContrastState.HasValue)
            {
                highContrastState = sliderAttrs.highContrastState.Value;
            }

            string style = sliderAttrs.textStyle;
            TextAttributes attrs = new TextAttributes();

            attrs = FontStyle.GetAttribute(style, "Normal", enlargeState,
                    EnlargeType.TextOnly, highContrastState);

            if (attrs.FontFamily != null)
            {
                textTopRight.FontFamily = attrs.FontFamily;
            }
            if (attrs.PointSize.HasValue)
            {
                textTopRight.PointSize = attrs.PointSize.Value;
            }
            if (attrs.TextColor != null)
            {
                textTopRight.TextColor = attrs.TextColor;
            }
        }

        /// <summary>
        /// Same placement as the top-left label but mirrored: x is negated to move inward from the
        /// right end.
        /// </summary>
        private void UpdateTopRightTextSizePos()
        {
            if (textTopRight == null || sliderAttrs == null)
            {
                return;
            }

            // text size
            if (subTextSize != null)
            {
                float w = subTextSize.Width;
                float h = subTextSize.Height;
                textTopRight.Size2D = new Size2D((int)w, (int)h);
            }
            else
            {
                if (sliderAttrs.IndicatorSize != null)
                {
                    float w = sliderAttrs.IndicatorSize.Width;
                    float h = sliderAttrs.IndicatorSize.Height;
                    textTopRight.Size2D = new Size2D((int)w, (int)h);
                }
            }

            // text position
            float spaceTrackAndText = 0.0f;
            if (sliderAttrs.spaceBetweenTrackAndSubText.HasValue)
            {
                spaceTrackAndText = sliderAttrs.spaceBetweenTrackAndSubText.Value;
            }

            float spaceTrackAndIndicator = 0.0f;
            if (sliderAttrs.SpaceBetweenTrackAndIndicator.HasValue)
            {
                spaceTrackAndIndicator = sliderAttrs.SpaceBetweenTrackAndIndicator.Value;
            }

            textTopRight.Position = new NUI.Position(-spaceTrackAndIndicator, -spaceTrackAndText, 0);
        }

        /// <summary>
        /// Pinned by its top-left corner, so the label hangs below the track's left end. The
        /// positive gap moves it further down.
        /// </summary>
        private void ApplyBottomLeftSubText()
        {
            TNLog.D("apply subText in BottomLeft");

            if (strBottomLeft == null)
            {
                return;
            }

            if (textBottomLeft == null)
            {
                textBottomLeft = new TextLabel();
                trackRootView.Add(textBottomLeft);

                textBottomLeft.PositionUsesPivotPoint = true;
                textBottomLeft.PivotPoint = NUI.PivotPoint.TopLeft;
                textBottomLeft.ParentOrigin = NUI.ParentOrigin.CenterLeft;
            }

            textBottomLeft.Text = strBottomLeft;

            UpdateBottomLeftTextAttrs();
            UpdateBottomLeftTextSizePos();
        }

        /// <summary>
        /// Same alignment and style rules as the top-left label.
        /// </summary>
        private void UpdateBottomLeftTextAttrs()
        {
            if (sliderAttrs == null || textBottomLeft == null)
            {
                return;
            }

            if (sliderAttrs.IndicatorTextAttrs == null)
            {
                return;
            }

            if (sliderAttrs.IndicatorTextAttrs.HorizontalAlignment.HasValue)
            {
                textBottomLeft.HorizontalAlignment = sliderAttrs.IndicatorTextAttrs.HorizontalAlignment.Value;
            }
            else
            {
                textBottomLeft.HorizontalAlignment = HorizontalAlignment.Begin;
            }
            if (sliderAttrs.IndicatorTextAttrs.VerticalAlignment.HasValue)
            {
                textBottomLeft.VerticalAlignment = sliderAttrs.IndicatorTextAttrs.VerticalAlignment.Value;
            }

            if (sliderAttrs.textStyle != null)
            {
                UpdateBottomLeftTextAttrsWithStyle();
            }
            else
            {
                if (sliderAttrs.IndicatorTextAttrs.FontFamily != null)
                {
                    textBottomLeft.FontFamily = sliderAttrs.IndicatorTextAttrs.FontFamily;
                }
                if (sliderAttrs.IndicatorTextAttrs.PointSize.HasValue)
                {
                    textBottomLeft.PointSize = sliderAttrs.IndicatorTextAttrs.PointSize.Value;
                }
                if (sliderAttrs.IndicatorTextAttrs.TextColor != null)
                {
                    textBottomLeft.TextColor = sliderAttrs.IndicatorTextAttrs.TextColor;
                }
            }
        }

        /// <summary>
        /// Same named-style lookup, applied to the bottom-left label only.
        /// </summary>
        private void UpdateBottomLeftTextAttrsWithStyle()
        {
            if (sliderAttrs == null || textBottomLeft == null)
            {
                return;
            }

            if (sliderAttrs.textStyle == null)
            {
                return;
            }

            bool enlargeState = false;
            if (sliderAttrs.enlargeState.HasValue)
            {
                enlargeState = sliderAttrs.enlargeState.Value;
            }

            bool highContrastState = false;
            if (sliderAttrs.highContrastState.HasValue)
            {
                highContrastState = sliderAttrs.highContrastState.Value;
            }

            string style = sliderAttrs.textStyle;
            TextAttributes attrs = new TextAttributes();

            attrs = FontStyle.GetAttribute(style, "Normal", enlargeState,
                    EnlargeType.TextOnly, highContrastState);

            if (attrs.FontFamily != null)
            {
                textBottomLeft.FontFamily = attrs.FontFamily;
            }
            if (attrs.PointSize.HasValue)
            {
                textBottomLeft.PointSize = attrs.PointSize.Value;
            }
            if (attrs.TextColor != null)
            {
                textBottomLeft.TextColor = attrs.TextColor;
            }
        }

        /// <summary>
        /// Same size rule as the other labels. A positive y places the label below the centre line.
        /// </summary>
        private void UpdateBottomLeftTextSizePos()
        {
            if (textBottomLeft == null || sliderAttrs == null)
            {
                return;
            }

            // text size
            if (subTextSize != null)
            {
                float w = subTextSize.Width;
                float h = subTextSize.Height;
                textBottomLeft.Size2D = new Size2D((int)w, (int)h);
            }
            else
            {
                if (sliderAttrs.IndicatorSize != null)
                {
                    float w = sliderAttrs.IndicatorSize.Width;
                    float h = sliderAttrs.IndicatorSize.Height;
                    textBottomLeft.Size2D = new Size2D((int)w, (int)h);
                }
            }

            // text position
            float spaceTrackAndText = 0.0f;
            if (sliderAttrs.spaceBetweenTrackAndSubText.HasValue)
            {
                spaceTrackAndText = sliderAttrs.spaceBetweenTrackAndSubText.Value;
            }

            float spaceTrackAndIndicator = 0.0f;
            if (sliderAttrs.SpaceBetweenTrackAndIndicator.HasValue)
            {
                spaceTrackAndIndicator = sliderAttrs.SpaceBetweenTrackAndIndicator.Value;
            }

            textBottomLeft.Position = new NUI.Position(spaceTrackAndIndicator, spaceTrackAndText, 0);
        }

        /// <summary>
        /// Pinned by its top-right corner, so the label hangs below the track's right end and
        /// extends left.
        /// </summary>
        private void ApplyBottomRightSubText()
        {
            TNLog.D("apply subText in BottomRight");

            if (strBottomRight == null)
            {
                return;
            }

            if (textBottomRight == null)
            {
                textBottomRight = new TextLabel();
                trackRootView.Add(textBottomRight);

                textBottomRight.PositionUsesPivotPoint = true;
                textBottomRight.PivotPoint = NUI.PivotPoint.TopRight;
                textBottomRight.ParentOrigin = NUI.ParentOrigin.CenterRight;
            }

            textBottomRight.Text = strBottomRight;

            UpdateBottomRightTextAttrs();
            UpdateBottomRightTextSizePos();
        }

        /// <summary>
        /// Same alignment and style rules as the top-right label, with End as the default.
        /// </summary>
        private void UpdateBottomRightTextAttrs()
        {
            if (sliderAttrs == null || textBottomRight == null)
            {
                return;
            }

            if (sliderAttrs.IndicatorTextAttrs == null)
            {
                return;
            }

            if (sliderAttrs.IndicatorTextAttrs.HorizontalAlignment.HasValue)
            {
                textBottomRight.HorizontalAlignment = sliderAttrs.IndicatorTextAttrs.HorizontalAlignment.Value;
            }
            else
            {
                textBottomRight.HorizontalAlignment = HorizontalAlignment.End;
            }
            if (sliderAttrs.IndicatorTextAttrs.VerticalAlignment.HasValue)
            {
                textBottomRight.VerticalAlignment = sliderAttrs.IndicatorTextAttrs.VerticalAlignment.Value;
            }

            if (sliderAttrs.textStyle != null)
            {
                UpdateBottomRightTextAttrsWithStyle();
            }
            else
            {
                if (sliderAttrs.IndicatorTextAttrs.FontFamily != null)
                {
                    textBottomRight.FontFamily = sliderAttrs.IndicatorTextAttrs.FontFamily;
                }
                if (sliderAttrs.IndicatorTextAttrs.PointSize.HasValue)
                {
                    textBottomRight.PointSize = sliderAttrs.IndicatorTextAttrs.PointSize.Value;
                }
                if (sliderAttrs.IndicatorTextAttrs.TextColor != null)
                {
                    textBottomRight.TextColor = sliderAttrs.IndicatorTextAttrs.TextColor;
                }
            }
        }

        /// <summary>
        /// Same named-style lookup, applied to the bottom-right label only.
        /// </summary>
        private void UpdateBottomRightTextAttrsWithStyle()
        {
            if (sliderAttrs == null || textBottomRight == null)
            {
                return;
            }

            if (sliderAttrs.textStyle == null)
            {
                return;
            }

            bool enlargeState = false;
            if (sliderAttrs.enlargeState.HasValue)
            {
                enlargeState = sliderAttrs.enlargeState.Value;
            }

            bool highContrastState = false;
            if (sliderAttrs.highContrastState.HasValue)
            {
                highContrastState = sliderAttrs.highContrastState.Value;
            }

            string style = sliderAttrs.textStyle;
            TextAttributes attrs = new TextAttributes();

            attrs = FontStyle.GetAttribute(style, "Normal", enlargeState,
                    EnlargeType.TextOnly, highContrastState);

            if (attrs.FontFamily != null)
            {
                textBottomRight.FontFamily = attrs.FontFamily;
            }
            if (attrs.PointSize.HasValue)
            {
                textBottomRight.PointSize = attrs.PointSize.Value;
            }
            if (attrs.TextColor != null)
            {
                textBottomRight.TextColor = attrs.TextColor;
            }
        }

        /// <summary>
        /// Mirror of the bottom-left placement, with x negated to move inward from the right end.
        /// </summary>
        private void UpdateBottomRightTextSizePos()
        {
            if (textBottomRight == null || sliderAttrs == null)
            {
                return;
            }

            // text size
            if (subTextSize != null)
            {
                float w = subTextSize.Width;
                float h = subTextSize.Height;
                textBottomRight.Size2D = new Size2D((int)w, (int)h);
            }
            else
            {
                if (sliderAttrs.IndicatorSize != null)
                {
                    float w = sliderAttrs.IndicatorSize.Width;
                    float h = sliderAttrs.IndicatorSize.Height;
                 textBottomRight.Size2D = new Size2D((int)w, (int)h);
                }
            }

            // text position
            float spaceTrackAndText = 0.0f;
            if (sliderAttrs.spaceBetweenTrackAndSubText.HasValue)
            {
                spaceTrackAndText = sliderAttrs.spaceBetweenTrackAndSubText.Value;
            }

            float spaceTrackAndIndicator = 0.0f;
            if (sliderAttrs.SpaceBetweenTrackAndIndicator.HasValue)
            {
                spaceTrackAndIndicator = sliderAttrs.SpaceBetweenTrackAndIndicator.Value;
            }

            textBottomRight.Position = new NUI.Position(-spaceTrackAndIndicator, spaceTrackAndText, 0);
        }

        /// <summary>
        /// Maps the current and loading values onto the tracks. Offset = round((value - min) / (max
        /// - min) * length), where length is the control size minus two indicator sizes minus two
        /// spaces; min and max map exactly to 0 and to the full length. The slided track takes that
        /// offset, the thumb centres on its end, and the tooltip centres over the thumb, offset by
        /// half its own size, the gap and half the thumb.
        /// </summary>
        private void UpdateValue()
        {
            TNLog.D("update value");

            // Nothing is drawn until the current, minimum and maximum values are all set. The log
            // is the only signal.
            if (curValue == null || minValue == null || maxValue == null)
            {
                TNLog.E("Error! value is null.");
                return;
            }

            // get value
            int curVal = (int)curValue;
            int minVal = (int)minValue;
            int maxVal = (int)maxValue;
            // An unset loading value counts as 0. That is out of range when MinValue is above 0,
            // and the loading track is then left as it was.
            int loadVal = 0;
            if (loadingValue != null)
            {
                loadVal = (int)loadingValue;
            }
            
            TNLog.D("maxVal = " + maxVal + ", minVal = " + minVal);
            TNLog.D("curVal = " + curVal + ", loadingVal = " + loadVal);

            // check bounding
            if (minVal >= maxVal)
            {
                TNLog.E("Error! min/max value is wrong.");
                return;
            }
            if (curVal < minVal || curVal > maxVal)
            {
                TNLog.E("Error! current value is wrong.");
                return;
            }

            // slider attributes
            if (sliderAttrs == null)
            {
                TNLog.D("slider attributes is null.");
                return;
            }

            bool isLoadingValLegal = false;
            if (loadVal < minVal || loadVal > maxVal)
            {
                TNLog.E("Error! loading value is wrong.");
                isLoadingValLegal = false;
            }
            else
            { 
                isLoadingValLegal = true;
            }

            Size2D indicatorSize = CurrentIndicatorSize();
            Size2D thumbSize = CurrentThumbSize();
            float spaceBetweenTrackAndIndicator = CurrentSpaceBetweenTrackAndIndicator();
            float spaceBetweenThumbAndTooltip = CurrentSpaceBetweenThumbAndTooltip();
            float curTrackThick = CurrentTrackThick();

            // update slided track
            DirectionType direction = CurrentDirection();
            if (direction == DirectionType.Horizontal)
            {
                // Example: 500 wide, 40-pixel indicators, space 10 give a length of 400. With a
                // range of 0 to 100 and a value of 25, the ratio 0.25 gives an offset of 100.
                float maxSlidedOffset = this.Size2D.Width - indicatorSize.Width * 2 - spaceBetweenTrackAndIndicator * 2;

                // calculate curSlidedOffset
                float curSlidedOffset;
                if (curVal == minVal)
                {
                    curSlidedOffset = 0.0f;
                }
                else if (curVal == maxVal)
                {
                    curSlidedOffset = maxSlidedOffset;
                }
                else
                {
                    float ratio = global::System.Math.Abs(((float)curVal - (float)minVal) / ((float)maxVal - (float)minVal));
                    curSlidedOffset = (int)(ratio * maxSlidedOffset + 0.5f);
                }
                // Stored so the running offset used by pan gestures matches the drawn track.
                currentSlidedOffset = curSlidedOffset;

                // update slided track width
                if (slidedTrack != null)
                {
                    TNLog.D("slidedTrack, width = " + curSlidedOffset + ", height = " + curTrackThick);
                    slidedTrack.Size2D = new Size2D((int)curSlidedOffset, (int)curTrackThick);
                }

                // update thumb position
                if (thumbImage != null)
                {
                    // Example continued: a 30-pixel thumb goes to 100 - 15 + 10 = 95, which
                    // centres it at 110, the end of the slided track.
                    thumbImage.Position = new NUI.Position((curSlidedOffset - thumbSize.Width / 2.0f + spaceBetweenTrackAndIndicator), 0.0f, 0.0f);
                }

                // update tooltip position
                if (tooltip != null)
                {
                    if (stateTooltipTextCustomizedEnabled == false)
                    {
                        tooltip.Text = curVal.ToString();
                    }
                    else
                    {
                        if (tooltipText != null)
                        {
                            tooltip.Text = tooltipText;
                        }
                        else
                        {
                            tooltip.Text = string.Empty;
                        }
                    }
                    TooltipPosition tooltipPos = CurrentTooltipPosition();
                    float tooltipWidth = tooltip.SizeWidth;
                    float tooltipHeight = tooltip.SizeHeight;
                    TNLog.D("tooltipWidth = " + tooltipWidth + ", tooltipHeight = " + tooltipHeight);

                    // With a 40-pixel-high tooltip, a gap of 5 and a 30-pixel thumb, Top gives
                    // posY = -20 - 5 - 15 = -40, so the tooltip is centred 40 pixels above the
                    // track line. Bottom gives +40.
                    float posX = (curSlidedOffset + spaceBetweenTrackAndIndicator);
                    float posY = 0.0f;
                    if (tooltipPos == TooltipPosition.Bottom)
                    {
                        posY = tooltipHeight / 2 + spaceBetweenThumbAndTooltip + thumbSize.Height / 2.0f;
                    }
                    else
                    {
                        posY = -tooltipHeight / 2 - spaceBetweenThumbAndTooltip - thumbSize.Height / 2.0f;
                    }
                    tooltip.Position = new NUI.Position((int)posX, (int)posY, 0.0f);
                }

                // The loading track uses the same ratio formula with the loading value and is
                // skipped when that value is out of range.
                if (isLoadingValLegal == true)
                {
                    float loadSlideOffset;
                    if (loadVal == minVal)
                    {
                        loadSlideOffset = 0.0f;
                    }
                    else if (loadVal == maxVal)
                    {
                        loadSlideOffset = maxSlidedOffset;
                    }
                    else
                    {
                        float ratio = global::System.Math.Abs(((float)loadVal - (float)minVal) / ((float)maxVal - (float)minVal));

                        loadSlideOffset = (int)(ratio * maxSlidedOffset + 0.5f);
                    }

                    if (loadingTrack != null)
                    {
                        loadingTrack.Size2D = new Size2D((int)loadSlideOffset, (int)curTrackThick);
                    }
                }
            }
            else
            {
                // The vertical branch uses heights and negative Y, because the tracks grow upward
                // from the bottom.
                float maxSlidedOffset = this.Size2D.Height - indicatorSize.Height * 2 - spaceBetweenTrackAndIndicator * 2;

                // calculate curSlidedOffset
                float curSlidedOffset;
                if (curVal == minVal)
                {
                    curSlidedOffset = 0.0f;
                }
                else if (curVal == maxVal)
                {
                    curSlidedOffset = maxSlidedOffset;
                }
                else
                {
                    float ratio = global::System.Math.Abs(((float)curVal - (float)minVal) / ((float)maxVal - (float)minVal));
                    curSlidedOffset = (int)(ratio * maxSlidedOffset + 0.5f);
                }
                currentSlidedOffset = curSlidedOffset;

                // update slided track height
                if (slidedTrack != null)
                {
                    TNLog.D("slidedTrack, width = " + curTrackThick + ", height = " + curSlidedOffset);
                    slidedTrack.Size2D = new Size2D((int)curTrackThick, (int)curSlidedOffset);
                }

                // update thumb position
                if (thumbImage != null)
                {
                    // The thumb centre sits at the offset plus the space above the root's bottom
                    // edge, matching the end of the slided track.
                    thumbImage.Position = new NUI.Position(0.0f, -(curSlidedOffset - thumbSize.Height / 2.0f + spaceBetweenTrackAndIndicator), 0.0f);
                }

                // update tooltip position
                if (tooltip != null)
                {
                    if (stateTooltipTextCustomizedEnabled == false)
                    {
                        tooltip.Text = curVal.ToString();
                    }
                    else
                    {
                        if (tooltipText != null)
                        {
                            tooltip.Text = tooltipText;
                        }
                        else
                        {
                            tooltip.Text = string.Empty;
                        }
                    }
                    TooltipPosition tooltipPos = CurrentTooltipPosition();
                    float tooltipWidth = tooltip.SizeWidth;
                    float tooltipHeight = tooltip.SizeHeight;
                    TNLog.D("tooltipWidth = " + tooltipWidth + ", tooltipHeight = " + tooltipHeight);

                    float posY = -(curSlidedOffset + spaceBetweenTrackAndIndicator);
                    float posX = 0.0f;
                    // The tooltip goes to the right of the thumb unless Left is chosen, matching
                    // the arrow set by UpdateTooltipPosition.
                    if (tooltipPos == TooltipPosition.Left)
                    {
                        posX = -tooltipWidth / 2 - spaceBetweenThumbAndTooltip - thumbSize.Width / 2.0f;
                    }
                    else
                    {
                        posX = tooltipWidth / 2 + spaceBetweenThumbAndTooltip + thumbSize.Width / 2.0f;
                    }

                    // Under right-to-left layout the sideways offset flips, so the tooltip appears
                    // on the other side of the thumb.
                    if (uiDirection == UIDirection.RTL)
                    {
                        TNLog.D("uiDirection == UIDirection.RTL, tooltip posX should reverse");
                        posX = -posX;
                    }

                    tooltip.Position = new NUI.Position((int)posX, (int)posY, 0.0f);
                }

                if (isLoadingValLegal == true)
                {
                    float loadSlideOffset;
                    if (loadVal == minVal)
                    {
                        loadSlideOffset = 0.0f;
                    }
                    else if (loadVal == maxVal)
                    {
                        loadSlideOffset = maxSlidedOffset;
                    }
                    else
                    {
                        float ratio = global::System.Math.Abs(((float)loadVal - (float)minVal) / ((float)maxVal - (float)minVal));

                        loadSlideOffset = (int)(ratio * maxSlidedOffset + 0.5f);
                    }

                    // The vertical loading track keeps the track thickness as its width and takes
                    // the loading offset as its height.
                    if (loadingTrack != null)
                    {
                        loadingTrack.Size2D = new Size2D((int)curTrackThick, (int)loadSlideOffset);
                    }

                }
            }
        }
        /// \endcond
    }
}
