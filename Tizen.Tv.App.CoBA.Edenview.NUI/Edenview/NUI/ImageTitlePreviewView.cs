/*
 * Adds a 36-point title to the accelerator image tile, placed directly on the view 98 from its
 * left edge and centred vertically. BindData copies the element's title into it. The title scrolls
 * while the tile is focused and stops scrolling on unfocus.
 */
using Tizen.TV.NUI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.Tv.App.CoBA.Edenview.NUI
{
    internal class ImageTitlePreviewView : AcceleratorImageView
    {
        private static readonly int TitleX = 98;
        private static readonly int RightPaddingX = 10;

        private TextLabel title;

        public ImageTitlePreviewView()
        {
            // The label's width is the parent width minus 98 + 10; a 400-wide tile, for example,
            // leaves 292 for the text, ending 10 before the right edge.
            title = new TextLabel()
            {
                PositionX = TitleX,
                PositionY = 0,
                ParentOrigin = ParentOrigin.CenterLeft,
                PivotPoint = PivotPoint.CenterLeft,
                PositionUsesPivotPoint = true,
                WidthResizePolicy = ResizePolicyType.SizeFixedOffsetFromParent,
                SizeModeFactor = new Vector3(-TitleX - RightPaddingX, 0, 0),
            };
            title.TextColor = Color.White;
            title.FontFamily = GUIDef.FONT_FAMILY_QUAVILOR_ONE_UI_600;
            title.PointSize = GUIDef.FONT_SIZE_36;
            Add(title);
        }

        public override void BindData(TileViewModel data)
        {
            base.BindData(data);

            title.Text = data.CurrentElement.Title;
        }
        /// <summary>
        /// The base focus handling runs first, and buttonText is passed on as null.
        /// </summary>
        public override void OnFocused(TileViewModel tile, TtsPlayer.Mode ttsMode, int groupCount = 0, TileViewModel groupTile = null, string buttonText = null)
        {
            base.OnFocused(tile, ttsMode, groupCount, groupTile, null);
            title.StartAutoScroll();
        }
        public override void OnUnfocused(TileViewModel tile, bool selected = false)
        {
            base.OnUnfocused(tile, selected);
            title.StopAutoScroll();
        }

        /// <summary>
        /// The title is disposed before the base class cleans up.
        /// </summary>
        public override void DisposeItem()
        {
            DisposeAndErase(ref title);
            base.DisposeItem();
        }
    }
}
