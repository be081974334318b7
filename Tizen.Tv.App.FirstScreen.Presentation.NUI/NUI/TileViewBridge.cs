/*
 * Adapts tile view models to TileView items for a bind bridge. The item-type enum T sets how many
 * view kinds exist, and subclasses choose each tile's kind through ResolveItemType. The chosen
 * kind is cached on the view model, so it is resolved only once per model. On a focus change, the
 * subclass's HandleFocusChange runs first. The tile's own focus callbacks run after it, but only
 * while the focus blocker for this bridge's block type is inactive.
 */
using System;
using System.Collections.Generic;
using Tizen.TV.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.Tv.App.FirstScreen.Common;

namespace Tizen.Tv.App.FirstScreen.Presentation.NUI
{
    internal abstract class TileViewBridge<T> : BindBridge<TileViewModel, T, TileView>
    {
        protected readonly FocusBlocker.BlockType blockerType;

        public TileViewBridge(FocusBlocker.BlockType blockerType, IReadOnlyList<IReadOnlyList<TileViewModel>> objects, IReadOnlyList<TileViewModel> groups = null) : base(objects, groups)
        {
            this.blockerType = blockerType;
        }

        /// <summary>
        /// Each member name of enum T counts as one view type, so an enum with three members gives
        /// 3.
        /// </summary>
        public sealed override int GetItemTypeCount() => Enum.GetNames(typeof(T)).Length;

        protected override void BindData(TileView view, TileViewModel data)
        {
            // The timing label carries the tile ID, or nothing after the prefix when Tile is null.
            using (new CheckTime("CT:BindData " + data.Tile?.ID))
            {
                if (view != null)
                {
                    view.BindData(data);
                }
                else
                {
                    throw new Exception("Trying to update tile data in null view");
                }
            };
        }

        protected abstract T ResolveItemType(TileViewModel data);

        /// <summary>
        /// A null TileViewType marks an unresolved model; the stored value must be a T for the cast
        /// to succeed.
        /// </summary>
        protected sealed override T GetItemType(TileViewModel data)
        {
            if (data.TileViewType == null)
            {
                data.TileViewType = ResolveItemType(data);
            }
            return (T)data.TileViewType;
        }

        internal override void DisposeItem(TileView view) => view.DisposeItem();

        public override bool IsItemEnabled(int groupIndex, int itemIndex)
        {
            var dataItem = GetDataItem(groupIndex, itemIndex);

            // A missing data item or current element counts as enabled; only an explicit Focusable
            // of false disables the item.
            return dataItem?.CurrentElement?.Focusable ?? true;
        }

        protected sealed override void FocusChange(TileView view, TileViewModel data, int groupIndex, int itemIndex, bool focused, bool selected)
        {
            Logger.Debug($"FocusChange event block = {FocusBlocker.IsActive(blockerType)}");
            // HandleFocusChange runs even while the blocker is active; only the tile callbacks
            // below are suppressed.
            HandleFocusChange(view, data, groupIndex, itemIndex, focused, selected);
            //Invoke callbacks only when FocusBlocker not active.
            if (FocusBlocker.IsActive(blockerType))
            {
                //Do nothing when focus blocker is actived.
            }
            else if (focused)
            {
                data.Tile?.InvokeFocused();
            }
            else
            {
                data.Tile?.InvokeUnfocused();
            }
        }

        protected abstract void HandleFocusChange(TileView view, TileViewModel data, int groupIndex, int itemIndex, bool focused, bool selected);
    }
}
