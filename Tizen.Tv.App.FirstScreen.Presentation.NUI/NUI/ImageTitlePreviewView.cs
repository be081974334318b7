/*
 * Overlays a title label on the base accelerator image tile and sets it from the bound element's
 * title on each BindData. The label is added directly to this view, starts 98 from the left edge
 * and keeps a width of the parent minus 108. Its text auto-scrolls only between OnFocused and
 * OnUnfocused.
 */
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.NUI.Components;
using Tizen.TV.NUI;

namespace Tizen.Tv.App.FirstScreen.Presentation.NUI
{
    /// <summary>
    /// A button view to present a preview image associated with an app
    /// </summary>
    internal class ImageTitlePreviewView : AcceleratorImageView
    {
        private static readonly int TitleX = 98;
        private static readonly int RightPaddingX = 10;
        private FSTextLabel title;

        public ImageTitlePreviewView() : base()
        {
            // With SizeFixedOffsetFromParent and a -108 offset, a 500-wide tile gives a 392-wide
            // label.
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
                PointSize = GUIDef.FONT_SIZE_36,
            };
            Add(title);
        }

        /// <inheritdoc/>
        public override void BindData(TileViewModel data)
        {
            // The base binds first, then the title text is replaced.
            base.BindData(data);

            title.Text = data.CurrentElement.Title;
        }

        /// <inheritdoc/>
        public override void OnFocused(TileViewModel tile, TtsPlayer.Mode ttsMode, int groupCount = 0, TileViewModel groupTile = null)
        {
            base.OnFocused(tile, ttsMode, groupCount, groupTile);
            title.StartAutoScroll();
        }

        /// <inheritdoc/>
        public override void OnUnfocused(TileViewModel tile, bool selected = false)
        {
            // Scrolling stops after the base unfocus handling.
            base.OnUnfocused(tile, selected);
            title.StopAutoScroll();
        }

        /// <inheritdoc/>
        public override void DisposeItem()
        {
            // The label is released before the base disposal.
            TileView.DisposeAndErase(ref title);
            base.DisposeItem();
        }
    }
}
