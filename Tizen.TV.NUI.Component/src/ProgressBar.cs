using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.NUI
{
    /// <summary>
    /// A progress bar: a track with a buffer part and a progress part, each as long as its value's
    /// share of the range from MinValue to MaxValue. The buffering styles add a moving light over
    /// the track while the bar is shown.
    /// </summary>
    public class ProgressBar : Control
    {
        /// <summary>
        /// The direction the bar grows in.
        /// </summary>
        public enum DirectionType
        {
            Horizontal = 0,
            Vertical = 1
        }

        /// <summary>
        /// The look of the bar.
        /// </summary>
        public enum Style
        {
            White,
            WhiteBuffering,
            WhiteRecording,
            WhiteTimeShift,
            Black,
            BlackBuffering,
            BlackRecording,
            BlackTimeShift
        }

        /// <summary>
        /// The buffering light: it fades in during Part1Duration, then runs OffsetX along the track
        /// during Part2Duration, between OpacityMin and OpacityMax.
        /// </summary>
        public class AnimationAttributes
        {
            public int? Part1Duration = null;
            public int? Part2Duration = null;
            public float? OffsetX = null;
            public float? OpacityMin = null;
            public float? OpacityMax = null;

            public AnimationAttributes()
            {
            }

            public AnimationAttributes(AnimationAttributes attrs)
            {
                if (attrs == null)
                {
                    return;
                }

                Part1Duration = attrs.Part1Duration;
                Part2Duration = attrs.Part2Duration;
                OffsetX = attrs.OffsetX;
                OpacityMin = attrs.OpacityMin;
                OpacityMax = attrs.OpacityMax;
            }

            public virtual AnimationAttributes Clone()
            {
                return new AnimationAttributes(this);
            }
        }

        /// <summary>
        /// The attributes of a progress bar. Null fields keep the current value.
        /// </summary>
        public class Attributes : Control.Attributes
        {
            public DirectionType? Direction = null;
            public Color TrackColor = null;
            public Color ProgressColor = null;
            public Color BufferColor = null;
            public float? DisabledOpacity = null;
            public string LoadingImageURL = null;
            public AnimationAttributes AnimationAttrs = null;
            internal Style? style = null;

            public Attributes() : base()
            {
            }

            public Attributes(Attributes attrs) : base(attrs)
            {
                if (attrs == null)
                {
                    return;
                }

                Direction = attrs.Direction;
                TrackColor = attrs.TrackColor;
                ProgressColor = attrs.ProgressColor;
                BufferColor = attrs.BufferColor;
                DisabledOpacity = attrs.DisabledOpacity;
                LoadingImageURL = attrs.LoadingImageURL;
                AnimationAttrs = attrs.AnimationAttrs?.Clone();
                style = attrs.style;
            }

            public override Control.Attributes Clone()
            {
                return new Attributes(this);
            }
        }

        private Attributes progressAttrs = null;
        private View trackView = null;
        private View bufferView = null;
        private View progressView = null;
        private ImageView loadingImage = null;
        private Animation loadingAni = null;
        private uint minValue = 0;
        private uint maxValue = 100;
        private uint currentValue = 0;
        private uint bufferValue = 0;
        private bool stateEnabled = true;

        public ProgressBar(Attributes attrs = null) : base(attrs, "ProgressBar")
        {
            Initialize();
        }

        public ProgressBar(string style) : base(style, "ProgressBar")
        {
            Initialize();
        }

        /// <summary>
        /// The start of the range; values below it show an empty bar.
        /// </summary>
        public uint MinValue
        {
            get
            {
                return minValue;
            }
            set
            {
                minValue = value;
                UpdateValue();
            }
        }

        /// <summary>
        /// The end of the range; values above it show a full bar.
        /// </summary>
        public uint MaxValue
        {
            get
            {
                return maxValue;
            }
            set
            {
                maxValue = value;
                UpdateValue();
            }
        }

        /// <summary>
        /// The progress shown.
        /// </summary>
        public uint CurrentValue
        {
            get
            {
                return currentValue;
            }
            set
            {
                currentValue = value;
                UpdateValue();
            }
        }

        /// <summary>
        /// How far the content is buffered, shown behind the progress.
        /// </summary>
        public uint BufferValue
        {
            get
            {
                return bufferValue;
            }
            set
            {
                bufferValue = value;
                UpdateValue();
            }
        }

        /// <summary>
        /// The colour of the progress part.
        /// </summary>
        public Color ProgressColor
        {
            get
            {
                return progressAttrs.ProgressColor;
            }
            set
            {
                progressAttrs.ProgressColor = value;
                ApplyColors();
            }
        }

        /// <summary>
        /// A disabled bar is drawn at DisabledOpacity and its buffering light stops.
        /// </summary>
        public bool StateEnabled
        {
            get
            {
                return stateEnabled;
            }
            set
            {
                stateEnabled = value;
                ApplyEnabledState();
            }
        }

        protected override void OnUpdate(Control.Attributes attrs)
        {
            Attributes newAttrs = attrs as Attributes;
            if (newAttrs == null)
            {
                return;
            }

            if (newAttrs.Direction.HasValue)
            {
                progressAttrs.Direction = newAttrs.Direction;
            }
            if (newAttrs.TrackColor != null)
            {
                progressAttrs.TrackColor = newAttrs.TrackColor;
            }
            if (newAttrs.ProgressColor != null)
            {
                progressAttrs.ProgressColor = newAttrs.ProgressColor;
            }
            if (newAttrs.BufferColor != null)
            {
                progressAttrs.BufferColor = newAttrs.BufferColor;
            }
            if (newAttrs.DisabledOpacity.HasValue)
            {
                progressAttrs.DisabledOpacity = newAttrs.DisabledOpacity;
            }
            if (newAttrs.LoadingImageURL != null)
            {
                progressAttrs.LoadingImageURL = newAttrs.LoadingImageURL;
            }
            if (newAttrs.AnimationAttrs != null)
            {
                progressAttrs.AnimationAttrs = newAttrs.AnimationAttrs.Clone();
            }
            if (newAttrs.style.HasValue)
            {
                progressAttrs.style = newAttrs.style;
            }

            ApplyColors();
            ApplyLoadingImage();
            UpdateValue();
            ApplyEnabledState();
        }

        protected override void Dispose(DisposeTypes type)
        {
            if (disposed)
            {
                return;
            }

            if (type == DisposeTypes.Explicit)
            {
                if (loadingAni != null)
                {
                    loadingAni.Stop();
                    loadingAni.Dispose();
                    loadingAni = null;
                }
                foreach (View view in new View[] { loadingImage, progressView, bufferView })
                {
                    if (view != null)
                    {
                        trackView.Remove(view);
                        view.Dispose();
                    }
                }
                loadingImage = null;
                progressView = null;
                bufferView = null;
                if (trackView != null)
                {
                    Remove(trackView);
                    trackView.Dispose();
                    trackView = null;
                }
            }
            base.Dispose(type);
        }

        private void Initialize()
        {
            if (progressAttrs == null)
            {
                progressAttrs = new Attributes();
            }

            trackView = new View
            {
                WidthResizePolicy = ResizePolicyType.FillToParent,
                HeightResizePolicy = ResizePolicyType.FillToParent,
                Name = "Track",
            };
            Add(trackView);

            bufferView = new View { Name = "Buffer" };
            trackView.Add(bufferView);

            progressView = new View { Name = "Progress" };
            trackView.Add(progressView);

            Focusable = false;
        }

        private bool IsVertical
        {
            get
            {
                return progressAttrs.Direction == DirectionType.Vertical;
            }
        }

        /// <summary>
        /// The share of the range a value covers, 0 to 1. An empty range (MaxValue not above
        /// MinValue) covers nothing.
        /// </summary>
        private float Ratio(uint value)
        {
            if (maxValue <= minValue || value <= minValue)
            {
                return 0.0f;
            }
            if (value >= maxValue)
            {
                return 1.0f;
            }
            return (float)(value - minValue) / (maxValue - minValue);
        }

        private void UpdateValue()
        {
            if (progressView == null || bufferView == null)
            {
                return;
            }

            float width = SizeWidth;
            float height = SizeHeight;
            if (IsVertical)
            {
                // A vertical bar grows upwards from the bottom edge.
                float progressHeight = height * Ratio(currentValue);
                float bufferHeight = height * Ratio(bufferValue);
                progressView.Size = new Size(width, progressHeight);
                progressView.Position = new Position(0, height - progressHeight);
                bufferView.Size = new Size(width, bufferHeight);
                bufferView.Position = new Position(0, height - bufferHeight);
            }
            else
            {
                progressView.Size = new Size(width * Ratio(currentValue), height);
                progressView.Position = new Position(0, 0);
                bufferView.Size = new Size(width * Ratio(bufferValue), height);
                bufferView.Position = new Position(0, 0);
            }
        }

        private void ApplyColors()
        {
            if (trackView == null)
            {
                return;
            }

            if (progressAttrs.TrackColor != null)
            {
                trackView.BackgroundColor = progressAttrs.TrackColor;
            }
            if (progressAttrs.ProgressColor != null)
            {
                progressView.BackgroundColor = progressAttrs.ProgressColor;
            }
            if (progressAttrs.BufferColor != null)
            {
                bufferView.BackgroundColor = progressAttrs.BufferColor;
            }
        }

        /// <summary>
        /// Only the buffering styles have the moving light.
        /// </summary>
        private void ApplyLoadingImage()
        {
            bool buffering = progressAttrs.style == Style.WhiteBuffering || progressAttrs.style == Style.BlackBuffering;
            if (!buffering || progressAttrs.LoadingImageURL == null)
            {
                return;
            }

            if (loadingImage == null)
            {
                loadingImage = new ImageView
                {
                    HeightResizePolicy = ResizePolicyType.FillToParent,
                    Name = "Loading",
                };
                trackView.Add(loadingImage);
            }
            loadingImage.ResourceUrl = progressAttrs.LoadingImageURL;

            AnimationAttributes ani = progressAttrs.AnimationAttrs;
            if (ani == null)
            {
                return;
            }

            int part1 = ani.Part1Duration ?? 0;
            int part2 = ani.Part2Duration ?? 0;
            loadingAni?.Dispose();
            loadingAni = new Animation(part1 + part2);
            loadingImage.Opacity = ani.OpacityMin ?? 0.0f;
            loadingImage.PositionX = 0;
            loadingAni.AnimateTo(loadingImage, "Opacity", ani.OpacityMax ?? 1.0f, 0, part1);
            loadingAni.AnimateTo(loadingImage, "PositionX", ani.OffsetX ?? 0.0f, part1, part1 + part2);
            loadingAni.Looping = true;
        }

        private void ApplyEnabledState()
        {
            if (trackView == null)
            {
                return;
            }

            trackView.Opacity = stateEnabled ? 1.0f : (progressAttrs.DisabledOpacity ?? 1.0f);
            if (loadingAni != null)
            {
                if (stateEnabled)
                {
                    loadingAni.Play();
                }
                else
                {
                    loadingAni.Stop();
                }
            }
        }
    }
}
