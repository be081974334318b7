/*
 * Adds one title label over the base web-app launcher tile and fills it from the bound element's
 * title. The label sits in the base's remind view, inset from the left and stretched to the
 * parent's width minus fixed offsets. Its text auto-scrolls while the tile is focused and again
 * after it finishes a move.
 */
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.NUI.Components;

namespace Tizen.Tv.App.FirstScreen.Presentation.NUI
{
    /// <summary>
    /// A button view to present a preview image associated with an app
    /// </summary>
    internal class ImageTitleLauncherView : WebAppLauncherView
    {
        private static readonly int TitleX = 63;
        private static readonly int RightPaddingX = 10;
        private FSTextLabel title;

        public ImageTitleLauncherView(LauncherView launcherView) : base(launcherView)
        {
            // The width is the parent width minus 63 minus 10, so a 300-wide parent gives a
            // 227-wide label, anchored at its left-center point.
            title = new FSTextLabel
            {
                PositionX = TitleX,
                PositionY = 0,
                ParentOrigin = Position.ParentOriginCenterLeft,
                PivotPoint = Position.PivotPointCenterLeft,
                PositionUsesPivotPoint = true,
                WidthResizePolicy = ResizePolicyType.SizeFixedOffsetFromParent,
                SizeModeFactor = new Vector3(-TitleX - RightPaddingX, 0, 0),
                TextColor = Color.White,
                FontFamily = "QuavilorOneUI_600",
                PointSize = GUIDef.FONT_SIZE_26,
            };
            remindView.Add(title);
        }

        /// <inheritdoc/>
        public override void BindData(TileViewModel data)
        {
            // Base binding runs first; the title is then overwritten from the element on every
            // bind.
            base.BindData(data);

            title.Text = data.CurrentElement.Title;
        }

        /// <inheritdoc/>
        public override void OnFocused(TileViewModel tile, TtsPlayer.Mode ttsMode, int groupCount = 0, TileViewModel groupTile = null)
        {
            // In both focus handlers the base runs first and scrolling is toggled afterwards.
            base.OnFocused(tile, ttsMode, groupCount, groupTile);
            title.StartAutoScroll();
        }

        /// <inheritdoc/>
        public override void OnUnfocused(TileViewModel tile, bool selected = false)
        {
            base.OnUnfocused(tile, selected);
            title.StopAutoScroll();
        }

        /// <inheritdoc/>
        public override void DisposeItem()
        {
            // The label is disposed and cleared before the base tears down its own views.
            TileView.DisposeAndErase(ref title);
            base.DisposeItem();
        }

        /// <inheritdoc/>
        internal override void FinishMove()
        {
            base.FinishMove();
            title.StartAutoScroll();
        }
    }
}
