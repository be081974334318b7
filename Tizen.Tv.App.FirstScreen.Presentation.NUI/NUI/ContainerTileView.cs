/*
 * Hosts a single child view that a TileViewFactory builds for the bound tile, stretched to fill
 * this tile. BindData lets the factory reuse or replace the current child, and a replaced child is
 * removed here and handed back to the factory to destroy. Focus, unfocus and selection are
 * forwarded to the factory along with the current child, and the static size and CanCreate helpers
 * ask the factory about the tile. Every path that touches the child first checks that it was not
 * disposed elsewhere.
 */
using System;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.Tv.App.FirstScreen.Presentation.NUI
{
    internal class ContainerTileView : TileView
    {
        /// <summary>
        /// Creates, updates and destroys every child; the child is only passed back to it, never
        /// disposed directly here.
        /// </summary>
        private readonly TileViewFactory viewFactory;
        /// <summary>
        /// The factory's current product; null before the first bind and after DestroyChildView.
        /// </summary>
        private View childView;

        public ContainerTileView(TileViewFactory viewFactory)
        {
            this.viewFactory = viewFactory;
        }

        public override void BindData(TileViewModel data)
        {
            base.BindData(data);

            // The current child is passed in so the factory can update it in place; getting the
            // same reference back means nothing needs to be swapped.
            var newChildView = viewFactory.CreateOrUpdateView(data.Tile, childView);

            CheckChildViewValidity();

            // Only a different view triggers a swap, so rebinding a reused child does not remove
            // and re-add it.
            if (newChildView != childView)
            {
                // The old child must be detached and returned to the factory before the field is
                // overwritten, or it would stay attached with no reference left here.
                DestroyChildView();

                childView = newChildView;
                childView.WidthResizePolicy = ResizePolicyType.FillToParent;
                childView.HeightResizePolicy = ResizePolicyType.FillToParent;
                Add(childView);
            }
        }

        private void DestroyChildView()
        {
            CheckChildViewValidity();
            if (childView != null)
            {
                Remove(childView);
                viewFactory.DestroyView(childView);
                // Clearing the field makes later calls harmless, e.g. UnbindData followed by
                // DisposeItem destroys the child only once.
                childView = null;
            }
        }

        public override void UnbindData()
        {
            base.UnbindData();
            DestroyChildView();
        }

        public override void DisposeItem()
        {
            DestroyChildView();
            base.DisposeItem();
        }

        public static Size2D GetUnfocusedSize(TileViewFactory tvf, TileViewModel data)
        {
            return tvf.GetUnfocusedSize(data.Tile);
        }

        public static Size2D GetFocusedSize(TileViewFactory tvf, TileViewModel data)
        {
            return tvf.GetFocusedSize(data.Tile);
        }

        public static Size2D GetSelectedSize(TileViewFactory tvf, TileViewModel data)
        {
            return tvf.GetSelectedSize(data.Tile);
        }

        public static bool CanCreate(TileViewFactory tvf, TileViewModel data)
        {
            // A tile-less model returns false without asking the factory.
            return data.Tile != null && tvf.CanCreate(data.Tile);
        }

        public override void OnFocused(TileViewModel tile, TtsPlayer.Mode ttsMode, int groupCount = 0, TileViewModel groupTile = null)
        {
            base.OnFocused(tile, ttsMode, groupCount, groupTile);
            CheckChildViewValidity();
            // childView may still be null if nothing was bound; it is passed on as is.
            viewFactory.OnFocused(childView);
        }

        public override void OnUnfocused(TileViewModel tile, bool selected = false)
        {
            base.OnUnfocused(tile, selected);
            CheckChildViewValidity();
            viewFactory.OnUnfocused(childView);
        }

        public override bool OnSelected(TileViewModel tile)
        {
            base.OnSelected(tile);
            CheckChildViewValidity();
            viewFactory.OnClicked(childView);
            // Always reports the selection as handled, whatever the factory does.
            return true;
        }

        /// <summary>
        /// Returns (selected width, focused width); both Size2D objects are disposed once their
        /// widths are read into plain ints.
        /// </summary>
        public static Tuple<int, int> GetMenuWidth(TileViewFactory tvf, TileViewModel tile)
        {
            var selected = GetSelectedSize(tvf, tile);
            var focused = GetFocusedSize(tvf, tile);

            var selectedWidth = selected.Width;
            var focusedWidth = focused.Width;
            selected.Dispose();
            focused.Dispose();
            return Tuple.Create(selectedWidth, focusedWidth);
        }

        private void CheckChildViewValidity()
        {
            // A non-null reference that still compares equal to null through the view type's ==
            // operator marks a child disposed outside this class, and that state throws.
            if (childView == null && !ReferenceEquals(childView, null))
            {
                throw new Exception("User should not dispose the childView manually at their side!");
            }
        }
    }
}
