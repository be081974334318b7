using System.Collections.Generic;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.NUI
{
    /// <summary>
    /// A row of page indicators, one for each page, centred in the control. The indicator of the
    /// focused page plays the focus-in frames and stays on the last; the one it leaves plays the
    /// focus-out frames.
    /// </summary>
    public class Pagination : Control
    {
        /// <summary>
        /// The attributes of a pagination. Null fields keep the current value.
        /// </summary>
        public class Attributes : Control.Attributes
        {
            public Size IndicatorSize = null;
            public float? IndicatorGap = null;
            public string IndicatorNormalBG = null;
            public string[] IndicatorFocusInImages = null;
            public int? IndicatorFocusInFPS = null;
            public string[] IndicatorFocusOutImages = null;
            public int? IndicatorFocusOutFPS = null;

            public Attributes() : base()
            {
            }

            public Attributes(Attributes attrs) : base(attrs)
            {
                if (attrs == null)
                {
                    return;
                }

                IndicatorSize = attrs.IndicatorSize;
                IndicatorGap = attrs.IndicatorGap;
                IndicatorNormalBG = attrs.IndicatorNormalBG;
                IndicatorFocusInImages = attrs.IndicatorFocusInImages?.Clone() as string[];
                IndicatorFocusInFPS = attrs.IndicatorFocusInFPS;
                IndicatorFocusOutImages = attrs.IndicatorFocusOutImages?.Clone() as string[];
                IndicatorFocusOutFPS = attrs.IndicatorFocusOutFPS;
            }

            public override Control.Attributes Clone()
            {
                return new Attributes(this);
            }
        }

        private readonly Attributes paginationAttrs = new Attributes();
        private readonly List<ImageView> indicators = new List<ImageView>();
        private readonly List<FrameAnimation> indicatorAnis = new List<FrameAnimation>();
        private View indicatorRow = null;
        private int focusedIndicatorIndex = -1;
        private float focusedIndicatorOpacity = 1.0f;

        public Pagination(Attributes attrs = null) : base(attrs, "Pagination")
        {
            Initialize();
        }

        public Pagination(string style) : base(style, "Pagination")
        {
            Initialize();
        }

        /// <summary>
        /// The number of indicators. A focused index beyond a smaller count is dropped.
        /// </summary>
        public int IndicatorCount
        {
            get
            {
                return indicators.Count;
            }
            set
            {
                int count = value < 0 ? 0 : value;
                while (indicators.Count > count)
                {
                    int last = indicators.Count - 1;
                    indicatorAnis[last].Stop();
                    indicatorAnis[last].Detach();
                    indicatorRow.Remove(indicators[last]);
                    indicators[last].Dispose();
                    indicators.RemoveAt(last);
                    indicatorAnis.RemoveAt(last);
                }
                while (indicators.Count < count)
                {
                    ImageView indicator = new ImageView { Name = "Indicator" + indicators.Count };
                    indicatorRow.Add(indicator);
                    FrameAnimation ani = new FrameAnimation();
                    ani.Attach(indicator);
                    indicators.Add(indicator);
                    indicatorAnis.Add(ani);
                }
                if (focusedIndicatorIndex >= count)
                {
                    focusedIndicatorIndex = -1;
                }
                LayoutIndicators();
            }
        }

        /// <summary>
        /// The indicator of the current page; -1 for none. An index out of range is ignored.
        /// </summary>
        public int FocusedIndicatorIndex
        {
            get
            {
                return focusedIndicatorIndex;
            }
            set
            {
                if (value < -1 || value >= indicators.Count || value == focusedIndicatorIndex)
                {
                    return;
                }

                int previous = focusedIndicatorIndex;
                focusedIndicatorIndex = value;
                if (previous >= 0)
                {
                    indicators[previous].Opacity = 1.0f;
                    PlayIndicator(previous, paginationAttrs.IndicatorFocusOutImages, paginationAttrs.IndicatorFocusOutFPS, true);
                }
                if (value >= 0)
                {
                    indicators[value].Opacity = focusedIndicatorOpacity;
                    PlayIndicator(value, paginationAttrs.IndicatorFocusInImages, paginationAttrs.IndicatorFocusInFPS, false);
                }
            }
        }

        /// <summary>
        /// The opacity of the focused indicator.
        /// </summary>
        public float FocusedIndicatorOpacity
        {
            get
            {
                return focusedIndicatorOpacity;
            }
            set
            {
                focusedIndicatorOpacity = value;
                if (focusedIndicatorIndex >= 0)
                {
                    indicators[focusedIndicatorIndex].Opacity = value;
                }
            }
        }

        protected override void OnUpdate(Control.Attributes attrs)
        {
            Attributes newAttrs = attrs as Attributes;
            if (newAttrs == null)
            {
                return;
            }

            if (newAttrs.IndicatorSize != null)
            {
                paginationAttrs.IndicatorSize = newAttrs.IndicatorSize;
            }
            if (newAttrs.IndicatorGap.HasValue)
            {
                paginationAttrs.IndicatorGap = newAttrs.IndicatorGap;
            }
            if (newAttrs.IndicatorNormalBG != null)
            {
                paginationAttrs.IndicatorNormalBG = newAttrs.IndicatorNormalBG;
            }
            if (newAttrs.IndicatorFocusInImages != null)
            {
                paginationAttrs.IndicatorFocusInImages = newAttrs.IndicatorFocusInImages;
            }
            if (newAttrs.IndicatorFocusInFPS.HasValue)
            {
                paginationAttrs.IndicatorFocusInFPS = newAttrs.IndicatorFocusInFPS;
            }
            if (newAttrs.IndicatorFocusOutImages != null)
            {
                paginationAttrs.IndicatorFocusOutImages = newAttrs.IndicatorFocusOutImages;
            }
            if (newAttrs.IndicatorFocusOutFPS.HasValue)
            {
                paginationAttrs.IndicatorFocusOutFPS = newAttrs.IndicatorFocusOutFPS;
            }

            LayoutIndicators();
        }

        protected override void Dispose(DisposeTypes type)
        {
            if (disposed)
            {
                return;
            }

            if (type == DisposeTypes.Explicit)
            {
                IndicatorCount = 0;
                if (indicatorRow != null)
                {
                    Remove(indicatorRow);
                    indicatorRow.Dispose();
                    indicatorRow = null;
                }
            }
            base.Dispose(type);
        }

        private void Initialize()
        {
            indicatorRow = new View
            {
                PositionUsesPivotPoint = true,
                ParentOrigin = Tizen.NUI.ParentOrigin.Center,
                PivotPoint = Tizen.NUI.PivotPoint.Center,
                Name = "IndicatorRow",
            };
            Add(indicatorRow);
            Focusable = false;
        }

        /// <summary>
        /// Places the indicators side by side, IndicatorGap apart; the row is centred in the
        /// control. Indicators not focused show the normal image.
        /// </summary>
        private void LayoutIndicators()
        {
            if (indicatorRow == null)
            {
                return;
            }

            float width = paginationAttrs.IndicatorSize?.Width ?? 0;
            float height = paginationAttrs.IndicatorSize?.Height ?? 0;
            float gap = paginationAttrs.IndicatorGap ?? 0;
            int count = indicators.Count;
            indicatorRow.Size = new Size(count > 0 ? count * width + (count - 1) * gap : 0, height);

            for (int i = 0; i < count; i++)
            {
                indicators[i].Size = new Size(width, height);
                indicators[i].Position = new Position(i * (width + gap), 0);
                if (i != focusedIndicatorIndex && paginationAttrs.IndicatorNormalBG != null)
                {
                    indicators[i].ResourceUrl = paginationAttrs.IndicatorNormalBG;
                }
            }
        }

        private void PlayIndicator(int index, string[] images, int? fps, bool backToNormal)
        {
            FrameAnimation ani = indicatorAnis[index];
            ani.Stop();
            if (images == null || images.Length == 0)
            {
                if (backToNormal && paginationAttrs.IndicatorNormalBG != null)
                {
                    indicators[index].ResourceUrl = paginationAttrs.IndicatorNormalBG;
                }
                return;
            }

            ani.ImageArray = images;
            if (fps.HasValue)
            {
                ani.FPS = fps.Value;
            }
            ani.Play();
        }
    }
}
