/*
 * Shows an accelerator tile as a single centred, multi-line title taken from the bound element.
 * Its size does not come from an image: the width fills what the list leaves after the preceding
 * items. The focused and selected sizes equal the unfocused one, so the tile does not grow on
 * focus.
 */
using System;
using System.Linq;
using static Tizen.Tv.App.FirstScreen.Common.Logger;

namespace Tizen.Tv.App.FirstScreen.Presentation.NUI
{
    using Tizen.NUI;
    using Tizen.NUI.BaseComponents;
    using Tizen.Tv.App.FirstScreen.Common;

    internal class AcceleratorTextView : TileView
    {
        private static readonly int UnfocusedHeight = 250;

        private FSTextLabel title;

        public AcceleratorTextView() : base()
        {
            Debug("AcceleratorTextView");

            title = new FSTextLabel();
            title.PositionUsesPivotPoint = true;
            title.MultiLine = true;
            title.PivotPoint = PivotPoint.Center;
            title.ParentOrigin = new Position(0.5f, 0.5f, 0f);
            // The text is centred in the tile and lifted 23 above the centre.
            title.Position2D = new Position2D(0, -23);
            title.MultiLine = true;
            title.WidthResizePolicy = ResizePolicyType.FillToParent;
            title.HeightResizePolicy = ResizePolicyType.FillToParent;
            title.BindStyle("R_BLACKTEXT_EMPTYSEARCH");
            title.HorizontalAlignment = HorizontalAlignment.Center;
            title.VerticalAlignment = VerticalAlignment.Center;
            this.Add(title);
        }

        #region Dispose

        public override void DisposeItem()
        {
            DisposeAndErase(ref title);

            base.DisposeItem();
        }

        #endregion

        public override void BindData(TileViewModel tile)
        {
            Debug("AcceleratorTextView UpdateItem, Enter");
            base.BindData(tile);

            // After base.BindData, a null tile leaves the previous text in place.
            if (tile == null)
            {
                return;
            }

            TileElement element = tile.CurrentElement;
            title.Text = element.Title;
        }

        public static Size2D GetUnfocusedSize(int beforeWidth, int listWidth)
        {
            // Width is the list width minus the width before this tile and a fixed 140 (40 + 100),
            // never below 300. For a list of 1920, a before-width of 1000 gives 780; a
            // before-width of 1700 gives 80, which is raised to 300.
            var width = Math.Max(listWidth - beforeWidth - 40 - 100, 300);
            return new Size2D(width, UnfocusedHeight);
        }

        public static Size2D GetFocusedSize(int beforeWidth, int listWidth)
        {
            return GetUnfocusedSize(beforeWidth, listWidth);
        }

        public static Size2D GetSelectedSize(int beforeWidth, int listWidth)
        {
            return GetFocusedSize(beforeWidth, listWidth);
        }
    }
}
