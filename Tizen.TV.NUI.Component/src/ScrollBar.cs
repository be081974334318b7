using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.NUI
{
    /// <summary>
    /// A scroll bar: a thumb of ThumbSize on a track. The thumb's place along the track is
    /// CurrentValue's share of the range from MinValue to MaxValue: at MinValue it is at the start
    /// of the track, at MaxValue its end meets the end of the track.
    /// </summary>
    public class ScrollBar : Control
    {
        /// <summary>
        /// The direction the thumb moves in.
        /// </summary>
        public enum DirectionType
        {
            Horizontal = 0,
            Vertical = 1
        }

        /// <summary>
        /// The attributes of a scroll bar. Null fields keep the current value.
        /// </summary>
        public class Attributes : Control.Attributes
        {
            public DirectionType? Direction = null;
            public Color ThumbColor = null;
            public Color TrackColor = null;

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
                ThumbColor = attrs.ThumbColor;
                TrackColor = attrs.TrackColor;
            }

            public override Control.Attributes Clone()
            {
                return new Attributes(this);
            }
        }

        private Attributes scrollBarAttrs = null;
        private View trackView = null;
        private View thumbView = null;
        private Animation thumbAni = null;
        private Animation opacityAni = null;
        private Size thumbSize = new Size(0, 0, 0);
        private uint minValue = 0;
        private uint maxValue = 100;
        private uint currentValue = 0;

        public ScrollBar(Attributes attrs = null) : base(attrs, "ScrollBar")
        {
            Initialize();
        }

        public ScrollBar(string style) : base(style, "ScrollBar")
        {
            Initialize();
        }

        /// <summary>
        /// The size of the thumb.
        /// </summary>
        public Size ThumbSize
        {
            get
            {
                return thumbSize;
            }
            set
            {
                thumbSize = value ?? new Size(0, 0, 0);
                thumbView.Size = new Size(thumbSize.Width, thumbSize.Height, 0);
                UpdateThumbPosition(false);
            }
        }

        public uint MinValue
        {
            get
            {
                return minValue;
            }
            set
            {
                minValue = value;
                UpdateThumbPosition(false);
            }
        }

        public uint MaxValue
        {
            get
            {
                return maxValue;
            }
            set
            {
                maxValue = value;
                UpdateThumbPosition(false);
            }
        }

        /// <summary>
        /// The value the thumb stands at; setting it moves the thumb at once.
        /// </summary>
        public uint CurrentValue
        {
            get
            {
                return currentValue;
            }
            set
            {
                SetCurrentValue(value, false);
            }
        }

        /// <summary>
        /// How long, in milliseconds, an animated move of the thumb takes.
        /// </summary>
        public int Duration { get; set; } = 0;

        /// <summary>
        /// Moves the thumb to the value, over Duration when enableAnimation is set.
        /// </summary>
        public void SetCurrentValue(uint value, bool enableAnimation)
        {
            currentValue = value;
            UpdateThumbPosition(enableAnimation);
        }

        /// <summary>
        /// Fades the bar in after delayDuration, from startOpacity to endOpacity over duration.
        /// </summary>
        public void ShowWithAnimation(string interpolation, int duration = 0, float startOpacity = 0.0f, float endOpacity = 1.0f, string opacityInterpolation = null, int delayDuration = 0)
        {
            PlayOpacityAnimation(duration, startOpacity, endOpacity, delayDuration);
        }

        /// <summary>
        /// Fades the bar out after delayDuration, from startOpacity to endOpacity over duration.
        /// </summary>
        public void HideWithAnimation(string interpolation, int duration = 0, float startOpacity = 1.0f, float endOpacity = 0.0f, string opacityInterpolation = null, int delayDuration = 0)
        {
            PlayOpacityAnimation(duration, startOpacity, endOpacity, delayDuration);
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
                scrollBarAttrs.Direction = newAttrs.Direction;
            }
            if (newAttrs.ThumbColor != null)
            {
                scrollBarAttrs.ThumbColor = newAttrs.ThumbColor;
                thumbView.BackgroundColor = newAttrs.ThumbColor;
            }
            if (newAttrs.TrackColor != null)
            {
                scrollBarAttrs.TrackColor = newAttrs.TrackColor;
                trackView.BackgroundColor = newAttrs.TrackColor;
            }

            UpdateThumbPosition(false);
        }

        protected override void Dispose(DisposeTypes type)
        {
            if (disposed)
            {
                return;
            }

            if (type == DisposeTypes.Explicit)
            {
                thumbAni?.Stop();
                thumbAni?.Dispose();
                thumbAni = null;
                opacityAni?.Stop();
                opacityAni?.Dispose();
                opacityAni = null;
                if (thumbView != null)
                {
                    trackView.Remove(thumbView);
                    thumbView.Dispose();
                    thumbView = null;
                }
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
            if (scrollBarAttrs == null)
            {
                scrollBarAttrs = new Attributes();
            }

            trackView = new View
            {
                WidthResizePolicy = ResizePolicyType.FillToParent,
                HeightResizePolicy = ResizePolicyType.FillToParent,
                Name = "Track",
            };
            Add(trackView);

            thumbView = new View { Name = "Thumb" };
            trackView.Add(thumbView);

            Focusable = false;
        }

        /// <summary>
        /// The thumb's offset along the track: the value's share of the range times the track
        /// length left beside the thumb. An empty range keeps the thumb at the start.
        /// </summary>
        internal float ThumbOffset()
        {
            bool vertical = scrollBarAttrs.Direction == DirectionType.Vertical;
            float trackLength = vertical ? SizeHeight : SizeWidth;
            float thumbLength = vertical ? thumbSize.Height : thumbSize.Width;
            float room = trackLength - thumbLength;
            if (maxValue <= minValue || room <= 0 || currentValue <= minValue)
            {
                return 0.0f;
            }

            uint value = currentValue > maxValue ? maxValue : currentValue;
            return room * (value - minValue) / (maxValue - minValue);
        }

        private void UpdateThumbPosition(bool enableAnimation)
        {
            if (thumbView == null)
            {
                return;
            }

            float offset = ThumbOffset();
            bool vertical = scrollBarAttrs.Direction == DirectionType.Vertical;
            string property = vertical ? "PositionY" : "PositionX";

            thumbAni?.Stop();
            if (enableAnimation && Duration > 0)
            {
                thumbAni?.Dispose();
                thumbAni = new Animation(Duration);
                thumbAni.AnimateTo(thumbView, property, offset);
                thumbAni.Play();
            }
            else if (vertical)
            {
                thumbView.PositionY = offset;
            }
            else
            {
                thumbView.PositionX = offset;
            }
        }

        private void PlayOpacityAnimation(int duration, float startOpacity, float endOpacity, int delayDuration)
        {
            opacityAni?.Stop();
            opacityAni?.Dispose();
            Opacity = startOpacity;
            Show();
            opacityAni = new Animation(delayDuration + duration);
            opacityAni.AnimateTo(this, "Opacity", endOpacity, delayDuration, delayDuration + duration);
            opacityAni.Play();
        }
    }
}
