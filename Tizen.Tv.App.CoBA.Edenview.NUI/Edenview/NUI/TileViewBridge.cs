/*
 * Adapts grouped lists of TileViewModel to TileView items for a bind bridge, with the enum T
 * naming the kinds of tile view. A subclass supplies ResolveItemType and HandleFocusChange. This
 * class caches the resolved type on each model, binds model data into views, and reports an item
 * as enabled from its element's PageFocusable flag. It forwards focus changes to the tile unless
 * the FocusBlocker of the given type is active.
 */
using System;
using System.Collections.Generic;
using Tizen.NUI.BaseComponents;
using Tizen.TV.NUI;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.Edenview.NUI
{
    /// <summary>
    /// Provides a LinearBridge implementation that can specialise in the specific
    /// lookup of tiles.
    ///
    /// Type parameter T is a type of item, can not be a dynamic type.
    /// </summary>
    abstract class TileViewBridge<T> : BindBridge<TileViewModel, T, TileView> where T : System.Enum
    {
        /// <summary>
        /// Chooses which FocusBlocker entry FocusChange checks to decide whether the tile's own
        /// focus events are suppressed.
        /// </summary>
        protected readonly FocusBlocker.BlockType blockerType;

        public TileViewBridge(FocusBlocker.BlockType blockerType,
            IReadOnlyList<IReadOnlyList<TileViewModel>> objects, IReadOnlyList<TileViewModel> groups = null)
            : base(objects, groups)
        {
            this.blockerType = blockerType;
        }

        /// <summary>
        /// Counts enum names, so an enum with three members reports three item types; aliased names
        /// with the same value each count.
        /// </summary>
        public sealed override int GetItemTypeCount() => Enum.GetNames(typeof(T)).Length;

        protected override void BindData(TileView view, TileViewModel data)
        {
            // The timing label carries the tile ID, or nothing after the prefix when the tile is
            // null.
            using (new CheckTime("CT:BindData " + data.Tile?.ID))
            {
                if (view == null)
                {
                    throw new Exception("Trying to update tile data in null view");
                }

                view.BindData(data);
            }
        }

        protected abstract T ResolveItemType(TileViewModel data);

        protected sealed override T GetItemType(TileViewModel data)
        {
            // Resolution runs once per model; later calls reuse the cached value until
            // TileViewType is cleared again.
            if (data.TileViewType == null)
            {
                // It lazily set data.TileViewType to cache, it look likes unstable, but it can improve performance
                data.TileViewType = ResolveItemType(data);
            }

            return (T) data.TileViewType;
        }

        internal override void DisposeItem(TileView view)
        {
            view.DisposeItem();
        }

        public override bool IsItemEnabled(int groupIndex, int itemIndex)
        {
            // An item with no data or no current element counts as enabled.
            return GetDataItem(groupIndex, itemIndex)?.CurrentElement?.PageFocusable ??
                   true;
        }

        protected abstract void HandleFocusChange(TileView view, TileViewModel data, int groupIndex, int itemIndex, bool focused, bool selected);

        protected sealed override void FocusChange(TileView view, TileViewModel data, int groupIndex, int itemIndex, bool focused, bool selected)
        {
            FSLogger.Debug($"FocusChange event block = {FocusBlocker.IsActive(blockerType)}");
            // The subclass handler runs even while focus is blocked; only the tile's own focused
            // and unfocused events are suppressed.
            HandleFocusChange(view, data, groupIndex, itemIndex, focused, selected);
            if (FocusBlocker.IsActive(blockerType))
            {
                return;
            }

            if (focused)
            {
                data.Tile?.InvokeFocused();
            }
            else
            {
                data.Tile?.InvokeUnfocused();
            }
        }
    }
}
