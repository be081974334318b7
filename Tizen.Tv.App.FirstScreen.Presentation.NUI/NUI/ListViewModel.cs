/*
 * Turns a model's tile tree into a two-level list for views: the root's visible children become
 * groups, and each group's visible children become its items. SetRoot builds the lists and
 * announces a reset. Later data-change events rebuild the lists, keep the previous ones as a
 * backup, and compare both through ExecuteDiff and RecursiveDiff, which send update, insert and
 * remove events or a single reset. Each pass ends with a diff-finished event, and a change event
 * that arrives during a pass adds another pass instead of nesting.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Tizen.Tv.App.FirstScreen.Common;
using static Tizen.Tv.App.FirstScreen.Common.Logger;

namespace Tizen.Tv.App.FirstScreen.Presentation.NUI
{
    internal class ListViewModel : FSViewModelBase
    {
        protected string LogTag;

        /// <summary>
        /// Pair of indices that address an item: Group indexes the group list, and Item the
        /// position within that group's item list.
        /// </summary>
        public class Position
        {
            public int Group { get; private set; }
            public int Item { get; private set; }

            public Position(int group, int item)
            {
                Group = group;
                Item = item;
            }

            public override String ToString()
            {
                return String.Format("[group={0} item={1}]", Group, Item);
            }
        }

        /// <summary>
        /// Shared shape of the three diff callbacks; the remove callbacks ignore the tile.
        /// </summary>
        private delegate void DiffAction(TileViewModel tile = null, int itemIndex = -1);
        /// <summary>
        /// Order matters: ExecuteDiff steps to level + 1, so Group leads to Item and Item leads to
        /// None, where RecursiveDiff does nothing and the recursion stops.
        /// </summary>
        private enum DiffLevel
        {
            Group,
            Item,
            None
        }

        /// <summary>
        /// When false, root children with no visible child are left out of the groups and end up in
        /// hiddenGroups.
        /// </summary>
        protected virtual bool KeepEmptyGroups => false;

        /// <summary>
        /// Tile whose children become groups; a null root gives an empty group list.
        /// </summary>
        protected Tile root = null;
        protected List<TileViewModel> groups { get; private set; } = new List<TileViewModel>();
        protected List<List<TileViewModel>> items { get; private set; } = new List<List<TileViewModel>>();

        /// <summary>
        /// Snapshot of the previous lists, set only while UpdateAndNotifyViewChange runs so
        /// RecursiveDiff can compare old with new; null at other times.
        /// </summary>
        private List<TileViewModel> groupsBackup = null;
        private List<List<TileViewModel>> itemsBackup = null;

        /// <summary>
        /// Root children that are not current groups, because they are invisible or empty; OnNotify
        /// still refreshes on changes under them.
        /// </summary>
        private List<Tile> hiddenGroups = new List<Tile>();

        public ListViewModel(FSModelBase model) : base(model)
        {
            LogTag = GetType().Name;
        }

        /// <summary>
        /// Rebuilds the lists from scratch and sends a reset rather than a diff.
        /// </summary>
        internal void SetRoot(Tile rootTile)
        {
            Logger.Debug($"{LogTag}.SetRoot {rootTile?.ID}");
            root = rootTile;
            RefreshViewModel();
            Logger.Debug($"{LogTag}.SetRoot {rootTile?.ID} resetting...");
            Notify(new FSViewModelEventArgs(FSEventArgs.FSEventType.ViewModelReset));
            Logger.Debug($"{LogTag}.SetRoot {rootTile?.ID} done");
        }

        /// <summary>
        /// Only drops the root; the lists keep their content until the next refresh.
        /// </summary>
        internal void Clear()
        {
            root = null;
        }

        /// <summary>
        /// Get Tile's visible children.
        /// </summary>
        /// <returns>Visible children wrapped as View Model.</returns>
        private IReadOnlyList<TileViewModel> GetVisibleChildren(Tile parent, bool allowNullElement)
        {
            // A null parent or a null child list gives an empty result; the model's list object is
            // locked while it is scanned, so code locking the same list cannot change it mid-scan.
            var children = parent == null ? null : refModel.GetChildren(parent);
            children = children ?? new List<Tile>();

            var visibleChildren = new List<TileViewModel>(children.Count);

            lock (children)
            {
                foreach (var child in children)
                {
                    if (child?.IsVisible() ?? false)
                    {
                        // Groups are read with allowNullElement true; items without a current
                        // element are logged and dropped.
                        if (allowNullElement || child.CurrentElement != null)
                        {
                            visibleChildren.Add(new TileViewModel(child));
                        }
                        else
                        {
                            Error("Null CurrentElement for tile: " + child.ID);
                        }
                    }
                }
            }

            Logger.Debug($"{LogTag}.GetVisibleChildren {parent?.ID} returned {visibleChildren.Count} items (there are also {children.Count - visibleChildren.Count} invisible items)");
            return visibleChildren;
        }

        protected virtual (List<TileViewModel>, List<List<TileViewModel>>) GenerateGroupsAndItems()
        {
            var rootChildren = GetVisibleChildren(root, true);
            var items = new List<List<TileViewModel>>();
            var groups = new List<TileViewModel>();

            foreach (var childTile in rootChildren)
            {
                var tileList = GetVisibleChildren(childTile.Tile, false);
                // A group and its item list are added together, which keeps items[i] paired with
                // groups[i] as long as GenerateItems adds exactly one list per call, as the base
                // version does.
                if (tileList.Count > 0 || KeepEmptyGroups)
                {
                    GenerateItems(childTile.Tile.ID, tileList, ref items);
                    groups.Add(childTile);
                    Logger.Debug($"{LogTag} Group {childTile.Tile.ID}, Item count = {tileList?.Count}");
                }
            }

            return (groups, items);
        }

        protected virtual void GenerateItems(string groupID, IReadOnlyList<TileViewModel> tileList, ref List<List<TileViewModel>> items)
        {
            items.Add(tileList.ToList());
        }

        private void RefreshViewModel()
        {
            Logger.Debug($"{LogTag}.RefreshViewModel with root = {root?.ID}");

            // Takes every root child, visible or not, so hiddenGroups collects all that the new
            // group list left out; matching is by Tile reference.
            var rootChildren = refModel.GetChildren(root) ?? new List<Tile>();
            (groups, items) = GenerateGroupsAndItems();
            hiddenGroups = rootChildren.Where(group => groups.Find(vm => vm.Tile == group) == null).ToList();

            Logger.Debug($"{LogTag}.RefreshViewModel items = {items.Describe()}");
        }

        internal int GetTotalCount()
        {
            return items.Sum(sublist => sublist.Count);
        }

        /// <summary>
        /// Hands out the live list object; each refresh assigns new lists, so a caller holding this
        /// reference keeps seeing the old snapshot.
        /// </summary>
        internal IReadOnlyList<IReadOnlyList<TileViewModel>> GetDataList()
        {
            return items;
        }

        internal IReadOnlyList<TileViewModel> GetGroupList()
        {
            return groups;
        }

        /// <returns>Returns -1 if not found.</returns>
        protected int FindGroupIndex(Tile group)
        {
            return groups.FindIndex(vm => vm.Tile == group);
        }

        /// <returns>Returns null if not found.</returns>
        internal virtual Position FindChildPosition(Tile tile)
        {
            // Linear scan in group order, then item order, matching Tile by reference; the first
            // match wins.
            for (var i = 0; i < items.Count; i++)
            {
                for (var j = 0; j < items[i].Count; j++)
                {
                    if (items[i][j].Tile == tile)
                    {
                        return new Position(i, j);
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Find the Position's lower bound and return it.
        /// </summary>
        internal Position GetMaxBoundPosition(int groupIndex, int itemIndex)
        {
            // Clamps to the last non-empty group and returns null if there is none. With item
            // counts [3,0,2,0], (3,5) moves to group 2 and, since that is not the requested group,
            // takes its last item, giving (2,1); (0,5) keeps group 0 and clamps the item to (0,2).
            var group = Math.Min(groupIndex, items.FindLastIndex(it => it.Count > 0));
            if (group == -1) return null;

            int item;
            if (group == groupIndex)
            {
                item = Math.Min(itemIndex, items[groupIndex].Count - 1);
            }
            else
            {
                item = items[group].Count - 1;
            }

            return new Position(group, item);
        }

        /// <returns>Returns null if no focusable item found.</returns>
        internal Position GetInitialFocusPosition()
        {
            // First item, in group then item order, whose current element is focusable; items with
            // a null element are skipped.
            for (var i = 0; i < items.Count; i++)
            {
                for (var j = 0; j < items[i].Count; j++)
                {
                    if (items[i][j].CurrentElement?.Focusable ?? false)
                    {
                        return new Position(i, j);
                    }
                }
            }

            return null;
        }

        internal Position GetNextFocusablePosition(Tile prevFocusTile)
        {
            // The previous tile is never consulted; this always restarts at the initial focus
            // position.
            return GetInitialFocusPosition();
        }

        internal Position GetPosition(Tile tile)
        {
            return FindChildPosition(tile);
        }

        internal TileViewModel GetTileViewModel(int groupIndex, int itemIndex)
        {
            // Each check goes through Logger.Assert and returns null when the check fails, which
            // covers -1 indices and indices past the group count or the group's item count.
            if (!Logger.Assert(groupIndex != -1 && itemIndex != -1, $"{LogTag} Shouldn't get TileViewModel for item (-1;-1)"))
            {
                return null;
            }

            if (!Logger.Assert(groupIndex < items.Count, $"{LogTag} Avoid beyond upper bound: group={groupIndex} item={itemIndex} groupCount={items.Count}"))
            {
                return null;
            }

            if (!Logger.Assert(itemIndex < items[groupIndex].Count, $"{LogTag} Avoid beyond upper bound: group={groupIndex} item={itemIndex} itemCount={items[groupIndex].Count}"))
            {
                return null;
            }

            return items[groupIndex][itemIndex];
        }

        public override void OnNotify(FSModelEventArgs args)
        {
            Logger.Debug($"{LogTag}.OnNotify {args.ToString()}");
            base.OnNotify(args);

            // Reacts only to data changes whose parent is the root, a current group or a hidden
            // group; changes deeper in the tree are ignored.
            if (args.Type == FSEventArgs.FSEventType.ModelDataChanged
                && (!(root != args.Parent && FindGroupIndex(args.Parent) == -1) || hiddenGroups.Contains(args.Parent)))
            {
                Logger.Debug($"{LogTag}.ModelDataChanged at parent = {args.Parent?.ID}");
                OnDataChanged();
            }
        }

        /// <summary>
        /// Re-entrancy guard: a change that arrives while a pass is running only sets
        /// updateRequested, and the running loop then makes another pass instead of nesting one.
        /// </summary>
        private int consequentUpdateCount = 0;
        private bool updateRequested = false;
        private bool updateInProgress = false;
        protected virtual void OnDataChanged()
        {
            // Reached only by a re-entrant call after two passes have run; it logs an error but
            // still schedules another pass.
            if (consequentUpdateCount >= 2)
            {
                Error("Too many update iteration, please check the logs");
            }

            updateRequested = true;
            if (updateInProgress) return;

            while (updateRequested)
            {
                updateRequested = false;
                updateInProgress = true;

                consequentUpdateCount++;
                UpdateAndNotifyViewChange();

                updateInProgress = false;
            }
            consequentUpdateCount = 0;
        }

        /// <summary>
        /// Regenerates items (it should be updated already).
        /// Compares previous items and the current ones.
        /// Notifies only difference.
        /// </summary>
        protected void UpdateAndNotifyViewChange()
        {
            Logger.Debug($"{LogTag}.UpdateAndNotifyViewChange");

            // Order matters: the backups must take the old lists before RefreshViewModel replaces
            // them, and may be cleared only after RecursiveDiff has read them.
            groupsBackup = groups;
            itemsBackup = items;
            RefreshViewModel();

            RecursiveDiff();

            groupsBackup = null;
            itemsBackup = null;

            // Sent after every pass, whether the diff sent detailed events, a reset or nothing.
            Notify(new FSViewModelEventArgs(FSEventArgs.FSEventType.ViewModelDiffFinished));
        }

        private void NotifyReset()
        {
            Notify(new FSViewModelEventArgs(FSEventArgs.FSEventType.ViewModelReset));
        }

        private void NotifyInsertChild(TileViewModel tile, int groupIndex, int itemIndex)
        {
            Notify(new FSViewModelEventArgs(FSEventArgs.FSEventType.ViewModelInsertItem, tile: tile, groupIndex: groupIndex, itemIndex: itemIndex));
        }

        private void NotifyInsertGroup(TileViewModel group, int groupIndex)
        {
            Notify(new FSViewModelEventArgs(FSEventArgs.FSEventType.ViewModelInsertGroup, tile: group, groupIndex: groupIndex));
        }

        private void NotifyRemoveChild(int groupIndex, int itemIndex)
        {
            Notify(new FSViewModelEventArgs(FSEventArgs.FSEventType.ViewModelRemoveItem, groupIndex: groupIndex, itemIndex: itemIndex));
        }

        private void NotifyRemoveGroup(int groupIndex)
        {
            Notify(new FSViewModelEventArgs(FSEventArgs.FSEventType.ViewModelRemoveGroup, groupIndex: groupIndex));
        }

        private void NotifyUpdateChild(TileViewModel tile, int groupIndex, int itemIndex)
        {
            Notify(new FSViewModelEventArgs(FSEventArgs.FSEventType.ViewModelUpdateItem, tile: tile, groupIndex: groupIndex, itemIndex: itemIndex));
        }

        private void NotifyUpdateGroup(TileViewModel tile, int groupIndex)
        {
            Notify(new FSViewModelEventArgs(FSEventArgs.FSEventType.ViewModelUpdateGroup, tile: tile, groupIndex: groupIndex));
        }

        /// <summary>
        /// Forwards the click only when the model is an FSEdenModel; indices outside the current
        /// lists throw from the list indexer.
        /// </summary>
        public virtual void OnItemClick(int groupIndex, int itemIndex)
        {
            (refModel as FSEdenModel)?.OnItemClick(items[groupIndex][itemIndex].Tile);
        }

        private void ExecuteDiff(List<TileViewModel> beforeItems,
                                 List<TileViewModel> afterItems,
                                 DiffAction insertCallback,
                                 DiffAction removeCallback,
                                 DiffAction updateCallback,
                                 DiffLevel level)
        {
            // The common head and tail are found with SameTile; the entries between them are
            // paired by index, and the surplus old entries are removed or the extra new entries
            // inserted.
            var nextLevel = level + 1;
            var beforeItemCount = beforeItems.Count;
            var afterItemCount = afterItems.Count;
            int commonHeadLength = beforeItems.FindCommonHeadLength(afterItems, (tile1, tile2) => tile1.SameTile(tile2));
            int commonTailLength = beforeItems.FindCommonTailLength(afterItems, (tile1, tile2) => tile1.SameTile(tile2));

            Debug($"{LogTag} Diff between:");
            Debug($"                before= {beforeItems.Describe()}");
            Debug($"                 after= {afterItems.Describe()}");

            Debug($"Keeping head {beforeItems.Describe(from: 0, count: commonHeadLength)}");
            Debug($"Keeping tail {beforeItems.Describe(from: beforeItems.Count - commonTailLength, count: commonTailLength)}");
            // Head pairs keep their index; an update is sent only when HasSameVersion is false,
            // but the children are compared in every case.
            for (int i = 0; i < commonHeadLength; ++i)
            {
                if (!beforeItems[i].HasSameVersion(afterItems[i]))
                {
                    Debug($"Replacing {beforeItems[i].ToString()} with {afterItems[i].ToString()}");
                    updateCallback(afterItems[i], itemIndex: i);
                }

                RecursiveDiff(beforeIndex: i, afterIndex: i, level: nextLevel);
            }


            // Identical sequences stop here, because the tail pass would only revisit the same
            // pairs.
            if (commonHeadLength == beforeItemCount && beforeItemCount == afterItemCount)
            {
                Debug("View model items are not changed, only may be updated");
                return;
            }

            // Shrink example: before [A,B,C,D] and after [A,X,D] give head 1 and tail 1. Index 1
            // is updated to X, C at index 2 is removed, and D is then compared at before 3 against
            // after 2.
            if (beforeItemCount >= afterItemCount)
            {
                for (int i = commonHeadLength; i < afterItems.Count - commonTailLength; ++i)
                {
                    Debug($"Replacing {beforeItems[i].ToString()} with {afterItems[i].ToString()}");
                    updateCallback(afterItems[i], itemIndex: i);
                    RecursiveDiff(beforeIndex: i, afterIndex: i, level: nextLevel);
                }
                // Removes from the highest index down, so each earlier index stays valid when the
                // receiver applies the removals in order.
                for (int i = beforeItemCount - commonTailLength - 1; i >= afterItemCount - commonTailLength; --i)
                {
                    Debug($"Removing {beforeItems[i].ToString()}");
                    removeCallback(itemIndex: i);
                }
            }
            else
            {
                // Grow example: before [A,D] and after [A,B,C,D] give head 1 and tail 1. No pairs
                // are updated, B and C are inserted at 1 and 2, and D is then compared at before 1
                // against after 3.
                for (int i = commonHeadLength; i < beforeItemCount - commonTailLength; ++i)
                {
                    Debug($"Replacing {beforeItems[i].ToString()} with {afterItems[i].ToString()}");
                    updateCallback(afterItems[i], itemIndex: i);
                    RecursiveDiff(beforeIndex: i, afterIndex: i, level: nextLevel);
                }
                for (int i = beforeItemCount - commonTailLength; i < afterItemCount - commonTailLength; ++i)
                {
                    Debug($"Inserting {afterItems[i].ToString()} to {i}");
                    insertCallback(afterItems[i], itemIndex: i);
                    RecursiveDiff(beforeIndex: -1, afterIndex: i, level: nextLevel);
                }
            }
            // Tail pairs are taken from the front of the tail, with indices counted from each
            // list's end, so they line up even when the lengths differ.
            for (var offset = commonTailLength; offset > 0; offset--)
            {
                if (!beforeItems[beforeItemCount - offset].HasSameVersion(afterItems[afterItemCount - offset]))
                {
                    updateCallback(afterItems[afterItemCount - offset], itemIndex: afterItemCount - offset);
                }
                RecursiveDiff(beforeItemCount - offset, afterItemCount - offset, level: nextLevel);
            }
        }

        private void RecursiveDiff(int beforeIndex = -1, int afterIndex = -1, DiffLevel level = DiffLevel.Group)
        {
            if (level == DiffLevel.Group)
            {
                // A changed group count is not diffed; a single reset replaces all detailed
                // events. Because the counts match past this check, the group-level ExecuteDiff
                // only sends group updates and never inserts or removals.
                if (groupsBackup.Count != groups.Count)
                {
                    NotifyReset();
                    return;
                }

                ExecuteDiff(groupsBackup,
                            groups,
                            insertCallback: (tile, index) => NotifyInsertGroup(tile, index),
                            removeCallback: (_, index) => NotifyRemoveGroup(index),
                            updateCallback: (tile, index) => NotifyUpdateGroup(tile, index),
                            level: level);
                return;
            }


            if (level == DiffLevel.Item)
            {
                // Called only from the group-level diff, where the group counts match, so
                // beforeIndex and afterIndex name the same position in the old and new lists.
                List<TileViewModel> beforeItemCollection = (beforeIndex != -1
                                                            ? itemsBackup[beforeIndex]
                                                            : new List<TileViewModel>());
                ExecuteDiff(beforeItemCollection,
                            items[afterIndex],
                            insertCallback: (tile, index) => NotifyInsertChild(tile, afterIndex, index),
                            removeCallback: (_, index) => NotifyRemoveChild(afterIndex, index),
                            updateCallback: (tile, index) => NotifyUpdateChild(tile, afterIndex, index),
                            level: level);
                return;
            }
        }
    }
}
