/*
 * Displays an element's title as centered, wrapping text inside a tile and supplies that tile's
 * size, which is identical in the unfocused, focused and selected states. The label is created
 * once in the constructor, filled in BindData from the tile model's current element, and released
 * in DisposeItem before the base cleanup runs.
 */
using System;
using Tizen.NUI.BaseComponents;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.Edenview.NUI
{
    internal class AcceleratorTextView : TileView
    {
        private static readonly int UnfocusedHeight = 250;

        private TextLabel title;

        public AcceleratorTextView() : base()
        {
            FSLogger.Debug("AcceleratorTextView");
            /// Bind style
            title = new TextLabel
            {
                PositionUsesPivotPoint = true,
                ParentOrigin = Tizen.NUI.ParentOrigin.Center,
                PivotPoint = Tizen.NUI.PivotPoint.Center,
                Position2D = new Tizen.NUI.Position2D(0, -23),
                MultiLine = true,
                WidthResizePolicy = Tizen.NUI.ResizePolicyType.FillToParent,
                HeightResizePolicy = Tizen.NUI.ResizePolicyType.FillToParent
            };
            title.BindStyle("R_BLACKTEXT_EMPTYSEARCH");
            title.HorizontalAlignment = Tizen.NUI.HorizontalAlignment.Center;
            title.VerticalAlignment = Tizen.NUI.VerticalAlignment.Center;
            // The label fills the tile and is shifted 23 upward from its center.
            this.Add(title);
        }

        public override void DisposeItem()
        {
            TileView.DisposeAndErase(ref title);
            base.DisposeItem();
        }

        public override void BindData(TileViewModel tile)
        {
            FSLogger.Debug("AcceleratorTextView UpdateItem, Enter");
            // The base binding runs even for a null model; only the text update below is skipped.
            base.BindData(tile);
            if (null == tile)
            {
                return;
            }
            var element = tile.CurrentElement;
            title.Text = element.Title;
        }

        public static Tizen.NUI.Size2D GetUnfocusedSize(int beforeWidth, int listWidth)
        {
            // Width is what remains of the list after the preceding width and a fixed 140 (40 plus
            // 100), floored at 300. For example, listWidth 1920 and beforeWidth 600 give 1180,
            // while listWidth 500 and beforeWidth 200 give 160, which clamps to 300. Height is
            // always 250.
            int activeWidth = Math.Max(listWidth - beforeWidth - 40 - 100, 300);
            return new Tizen.NUI.Size2D(activeWidth, UnfocusedHeight);
        }

        public static Tizen.NUI.Size2D GetFocusedSize(int beforeWidth, int listWidth)
        {
            // Focus does not resize this tile, so the focused size and the selected size both come
            // from the unfocused size.
            return GetUnfocusedSize(beforeWidth, listWidth);
        }

        public static Tizen.NUI.Size2D GetSelectedSize(int beforeWidth, int listWidth)
        {
            return GetFocusedSize(beforeWidth, listWidth);
        }
    }
}
