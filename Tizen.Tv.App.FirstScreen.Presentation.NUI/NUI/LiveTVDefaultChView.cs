/*
 * Shows a channel name over the base accelerator icon tile, taking the name from the element's UI
 * extension JSON. The constructor shrinks both inherited icons to 78 square and places the label
 * at the inherited icon position at 80% of the parent's width. Static size methods replace the
 * base ones: the unfocused size is 225 wide with the inherited height, and the focused and
 * selected sizes scale both dimensions by the inherited focus ratio.
 */
using Newtonsoft.Json;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.NUI.Components;
using Tizen.TV.NUI;
using Tizen.Tv.App.FirstScreen.Common;

namespace Tizen.Tv.App.FirstScreen.Presentation.NUI
{
    /// <summary>
    /// A button view to present a preview image associated with an app
    /// </summary>
    internal class LiveTVDefaultChView : AcceleratorIconView
    {
        private static readonly Size2D UnfocusedSize = new Size2D(225, UnfocusedHeight);
        private static readonly Size2D IconSize = new Size2D(78, 78);

        protected FSTextLabel channelName;

        public LiveTVDefaultChView() : base()
        {
            unfocusedIcon.Size2D = IconSize;
            focusedIcon.Size2D = IconSize;

            // The width is 0.8 of the parent's width through SizeRelativeToParent, and the height
            // is fixed at 50.
            channelName = new FSTextLabel
            {
                PositionUsesPivotPoint = true,
                PivotPoint = Tizen.NUI.PivotPoint.Center,
                ParentOrigin = Tizen.NUI.ParentOrigin.Center,
                SizeModeFactor = new Vector3(0.8f, 1, 1),
                WidthResizePolicy = ResizePolicyType.SizeRelativeToParent,
                SizeHeight = 50,
                Position = IconPosition,
                TextColor = Color.White,
                FontFamily = "QuavilorOneUI_600",
                PointSize = GUIDef.FONT_SIZE_20,
                HorizontalAlignment = HorizontalAlignment.Center,
                VerticalAlignment = VerticalAlignment.Center,
            };
            Add(channelName);
            // Raised above the inherited icons so the name draws on top of them.
            channelName.RaiseToTop();
        }

        /// <inheritdoc/>
        public override void DisposeItem()
        {
            TileView.DisposeAndErase(ref channelName);
            base.DisposeItem();
        }

        /// <inheritdoc/>
        public override void BindData(TileViewModel tile)
        {
            // ToObject maps the JSON onto LiveTVDefaultChExtension; a missing extension or
            // channel_name leaves the label empty. The label is set before the base bind runs.
            var extension = tile.CurrentElement.UiExtension?.ToObject<LiveTVDefaultChExtension>();
            channelName.Text = extension?.channel_name ?? string.Empty;
            base.BindData(tile);
        }

        /// <summary>
        /// Get the view's unfocused size
        /// </summary>
        /// <returns></returns>
        public new static Size2D GetUnfocusedSize()
        {
            return UnfocusedSize;
        }

        /// <summary>
        /// Get the view's focused size
        /// </summary>
        /// <returns></returns>
        public new static Size2D GetFocusedSize()
        {
            // Each dimension is multiplied by FocusScaleRatio and truncated by the int cast; a
            // ratio of 1.2 would give 270 for the 225 width.
            return new Size2D((int)(UnfocusedSize.Width * FocusScaleRatio), (int)(UnfocusedSize.Height * FocusScaleRatio));
        }

        /// <summary>
        /// Get the view's selected size
        /// </summary>
        /// <returns></returns>
        public new static Size2D GetSelectedSize()
        {
            return GetFocusedSize();
        }

        /// <summary>
        /// The property name matches the JSON key that ToObject reads.
        /// </summary>
        internal class LiveTVDefaultChExtension
        {
            public string channel_name { get; set; }
        }
    }
}
