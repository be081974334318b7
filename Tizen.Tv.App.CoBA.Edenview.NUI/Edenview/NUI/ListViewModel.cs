/*
 * Turns a tile tree into a two-level list for a view: the root tile's visible children become
 * groups, and each group's visible children become that group's items, kept as parallel lists.
 * SetRoot builds the lists and tells listeners to reset. When the model reports a data change
 * under the root, a shown group or a hidden group, OnDataChanged rebuilds the lists and compares
 * the old and new snapshots. It reports group and item inserts, removals and updates through
 * Notify, then sends a final diff-finished event. Lookup helpers map between tiles and (group,
 * item) positions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.Edenview.NUI
{
    internal class ListViewModel : FSViewModelBase
    {
        /// <summary>
        /// Set to the runtime type name in the constructor, so log lines from subclasses carry
        /// their own name.
        /// </summary>
        protected string LogTag = null;
        /// <summary>
        /// Subclasses override this to keep groups that have no visible items; by default such
        /// groups are dropped and end up in hiddenGroups.
        /// </summary>
        protected virtual bool KeepEmptyGroups { get => false; }

        protected Tile root = null;
        /// <summary>
        /// groups[i] and items[i] describe the same group. RefreshViewModel replaces both lists
        /// wholesale rather than editing them in place.
        /// </summary>
        protected List<TileViewModel> groups { get; private set; } = new List<TileViewModel>();
        protected List<List<TileViewModel>> items { get; private set; } = new List<List<TileViewModel>>();

        /// <summary>
        /// These hold the previous lists and are non-null only while UpdateAndNotifyViewChange is
        /// diffing. GetTileViewModel tests itemsBackup to tell that a diff is running.
        /// </summary>
        private List<TileViewModel> groupsBackup = null;
        private List<List<TileViewModel>> itemsBackup = null;
        /// <summary>
        /// Children of root that are not shown as groups, because they are invisible or have no
        /// visible items. OnNotify still reacts to changes under them, so they can appear again.
        /// </summary>
        private List<Tile> hiddenGroups = new List<Tile>();

        public ListViewModel(FSModelBase model) : base(model)
        {
            LogTag = GetType().Name;
        }

        public class Position
        {
            public int Group { get; private set; }
            public int Item { get; private set; }
            public Position(int group, int item)
            {
                Group = group;
                Item = item;
            }

            public override string ToString()
            {
                return $"[group={Group} item={Item}]";
            }
        }

        internal void SetRoot(Tile rootTile)
        {
            FSLogger.Debug(LogTag + ".SetRoot " + rootTile?.ID);
            root = rootTile;
            RefreshViewModel();

            FSLogger.Debug(LogTag + ".SetRoot " + rootTile?.ID + " resetting...");
            // After a new root, listeners get a full reset rather than a diff.
            Notify(new FSViewModelEventArgs(FSEventArgs.FSEventType.ViewModelReset, null, null, null, null, null, -1, -1));
            FSLogger.Debug(LogTag + ".SetRoot " + rootTile?.ID + " done");
        }

        internal void Clear()
        {
            // Only the root is dropped; groups and items keep their contents until
            // RefreshViewModel runs again.
            root = null;
        }

        private IReadOnlyList<TileViewModel> GetVisibleChildren(Tile parent, bool allowNullElement)
        {
            // A null parent, or a null child list from the model, is treated as having no
            // children.
            IReadOnlyList<Tile> children = parent == null ? null : refModel.GetChildren(parent);
            if (children == null)
            {
                children = new List<Tile>();
            }

            List<TileViewModel> res = new List<TileViewModel>(children.Count);
            // The loop locks the child list object itself, so it waits on any other code that
            // locks the same list.
            lock (children)
            {
                foreach (Tile child in children)
                {
                    if (child?.IsVisible() ?? false)
                    {
                        // Groups are read with allowNullElement true. Items need a CurrentElement,
                        // and tiles without one are logged and skipped.
                        if (allowNullElement || child.CurrentElement != null)
                        {
                            res.Add(new TileViewModel(child));
                        }
                        else
                        {
                            FSLogger.Error("Null CurrentElement for tile: " + child.ID);
                        }
                    }
                }
            }

            FSLogger.Debug($"{LogTag}.GetVisibleChildren {parent?.ID} returned {res.Count} items (there are also {children.Count - res.Count} invisible items)");

            return res;
        }

        // return: group list and item list
        protected virtual (List<TileViewModel>, List<List<TileViewModel>>) GenerateGroupsAndItems()
        {
            IReadOnlyList<TileViewModel> containerList = GetVisibleChildren(root, true);
            List<List<TileViewModel>> genItems = new List<List<TileViewModel>>();
            List<TileViewModel> containers = new List<TileViewModel>();

            foreach (TileViewModel container in containerList)
            {
                IReadOnlyList<TileViewModel> tileList = GetVisibleChildren(container.Tile, false);
                // Example: a group with 0 visible items is skipped unless KeepEmptyGroups is true,
                // and it is then recorded in hiddenGroups.
                if (tileList.Count > 0 || KeepEmptyGroups)
                {
                    GenerateItems(container.Tile.ID, tileList, ref genItems);
                    containers.Add(container);
                    FSLogger.Debug($"{LogTag} Group {container.Tile.ID}, Item count = {tileList?.Count}");
                }
            }

            return (containers, genItems);
        }

        // groupID can used to differentiate items
        protected virtual void GenerateItems(string groupID, IReadOnlyList<TileViewModel> tileList, ref List<List<TileViewModel>> items)
        {
            // The base version adds exactly one list per group, which keeps items parallel to
            // groups. RecursiveDiff indexes items by group position.
            items.Add(tileList.ToList());
        }

        //                view
        //               /     \        
        //           group1   group2
        //          /     \     |
        //    item[0]    item[1] item[2]
        //         
        private void RefreshViewModel()
        {
            FSLogger.Debug(LogTag + ".RefreshViewModel with root = " + root?.ID);
            IReadOnlyList<Tile> containers = refModel.GetChildren(root) ?? new List<Tile>();

            (groups, items) = GenerateGroupsAndItems();
            // A root child counts as hidden when no entry in groups refers to it by ==, for
            // example a visible group whose children are all invisible.
            hiddenGroups = containers.Where((Tile group) => groups.Find((TileViewModel vm) => vm.Tile == group) == null).ToList();

            FSLogger.Debug(LogTag + ".RefreshViewModel items = " + TileUtils.Describe(items));
        }

        internal int GetTotalCount()
        {
            return items.Sum(sublist => sublist.Count);
        }

        // Display items
        internal IReadOnlyList<IReadOnlyList<TileViewModel>> GetDataList()
        {
            // Returns the live list, not a copy; after a refresh assigns new lists, an earlier
            // reference still shows the old data.
            return items;
        }

        internal IReadOnlyList<TileViewModel> GetGroupList()
        {
            return groups;
        }

        protected int FindGroupIndex(Tile group)
        {
            return groups.FindIndex((TileViewModel vm) => vm.Tile == group);
        }

        internal virtual Position FindChildPosition(Tile tile)
        {
            // Linear scan over every group and item that returns the first match, or null when the
            // tile is not shown.
            for (int i = 0; i < items.Count; ++i)
            {
                for (int j = 0; j < items[i].Count; ++j)
                {
                    if (items[i][j].Tile == tile)
                    {
                        return new Position(i, j);
                    }
                }
            }
            return null;
        }

        // Get the nearest tile's position to (groupIndex, itemIndex) among visible tiles
        internal Position GetMaxBoundPosition(int groupIndex, int itemIndex)
        {
            // Clamps to the last non-empty group. Example: with item counts [3, 0, 2, 0], (3, 5)
            // gives newGroup 2, and because that differs from 3 the item becomes 1, the last in
            // group 2. With (0, 5) the group stays 0 and the item becomes 2.
            int newGroup = Math.Min(groupIndex, items.FindLastIndex(it => it.Count > 0));
            if (newGroup == -1)
            {
                // no items available
                return null;
            }
            int newItem = (newGroup == groupIndex) ? Math.Min(itemIndex, items[groupIndex].Count - 1) : items[newGroup].Count - 1;
            return new Position(newGroup, newItem);
        }

        // Get the first focusable tile's position
        internal Position GetInitialFocusPosition()
        {
            for (int i = 0; i < items.Count; i++)
            {
                for (int j = 0; j < items[i].Count; j++)
                {
                    // A null CurrentElement counts as not focusable. The first focusable tile in
                    // group-then-item order wins, and null means none is focusable.
                    bool isAvailable = items[i][j].CurrentElement?.TileFocusable ?? false;
                    if (isAvailable)
                    {
                        FSLogger.Debug($"tile({i},{j}) is first focusable!");
                        return new Position(i, j);
                    }
                }
            }

            return null;
        }

        internal Position GetNextFocusablePosition(Tile prevFocusTile)
        {
            return GetInitialFocusPosition();
        }

        // O(N^2) algorithm 
        internal Position GetPosition(Tile tile)
        {
            return FindChildPosition(tile);
        }

        // Return null if (groupIndex, itemIndex) is out of range
        internal TileViewModel GetTileViewModel(int groupIndex, int itemIndex)
        {
            // FSLogger.Assert returns false when its condition fails, and each failed check
            // returns null.
            if (!FSLogger.Assert(groupIndex != -1 && itemIndex != -1, LogTag + " Shouldn't get TileViewModel for item (-1;-1)"))
            {
                return null;
            }

            if (!FSLogger.Assert(groupIndex < items.Count, $"{LogTag} Avoid beyond upper bound: group={groupIndex} item={itemIndex} groupCount={items.Count}"))
            {
                return null;
            }

            // itemsBackup is non-null only during a diff, when listeners may still ask for indexes
            // from the old list. An index past the end is pulled back to the last item, and an
            // empty group yields -1, which the next check rejects.
            if (itemIndex >= items[groupIndex].Count && itemsBackup != null)
            {
                // In this case, the itemsBackup has different status from view. 
                // In particular, view is only updated after OnDataChanged() has been executed, but itemsBackup is based on current model.
                // In order to eliminate the out of range exception, set itemIndex to maximum index of view.
                // This issue comes from not use thread.

                // Original issue
                // We can ensure to get right data in any thread case. But we cannot call view refresh.

                itemIndex = items[groupIndex].Count - 1;
            }

            if (!FSLogger.Assert(itemIndex >= 0 && itemIndex < items[groupIndex].Count, $"{LogTag} Avoid beyond upper bound: group={groupIndex} item={itemIndex} itemCount={items[groupIndex].Count}"))
            {
                return null;
            }

            return items[groupIndex][itemIndex];
        }

        public override void OnNotify(FSModelEventArgs args)
        {
            FSLogger.Debug($"{LogTag}.OnNotify " + args.ToString());

            base.OnNotify(args);
            switch (args.Type)
            {
                // Only ModelDataChanged is handled, and only when its parent is the root, a shown
                // group or a hidden group. Every other event goes only to the base class.
                case FSEventArgs.FSEventType.ModelDataChanged:
                    // if the part is disappeared from root, ignore this event
                    // hiddenGroups contains the information for that case
                    if (root == args.Parent || FindGroupIndex(args.Parent) != -1 || hiddenGroups.Contains(args.Parent))
                    {
                        FSLogger.Debug($"{LogTag}.ModelDataChanged at parent = " + args.Parent?.ID);
                        OnDataChanged();
                    }
                    return;
            }
        }

        /// <summary>
        /// These three fields guard OnDataChanged against re-entry. A call made while an update
        /// runs only sets updateRequested, and the running loop then makes one more pass.
        /// </summary>
        int consequentUpdateCount = 0;
        bool updateRequested = false;
        bool updateInProgress = false;
        // update data, and notify with diff
        protected virtual void OnDataChanged()
        {
            // Prevent infinite recursive call
            if (consequentUpdateCount >= 2)
            {
                // This only logs, and the update still proceeds. The counter counts loop passes: a
                // nested call during the first pass sees 1, and one during the second pass sees 2
                // and logs.
                FSLogger.Error($"Too many update iteration, please check the logs");
            }

            updateRequested = true;
            // A nested call, for example from a listener reacting to Notify inside
            // UpdateAndNotifyViewChange, returns here and relies on the outer loop.
            if (updateInProgress)
            {
                // Return and wait until previous operation is over
                return;
            }

            while (updateRequested)
            {
                // Cleared before the pass, so a request arriving during the pass triggers another
                // iteration.
                updateRequested = false;

                updateInProgress = true;
                consequentUpdateCount++;
                UpdateAndNotifyViewChange();
                updateInProgress = false;
            }

            // Reset once no request is pending, so the next independent change starts counting
            // from zero.
            consequentUpdateCount = 0;
        }

        protected void UpdateAndNotifyViewChange()
        {
            FSLogger.Debug($"{LogTag}.UpdateAndNotifyViewChange");
            // calculate diff
            groupsBackup = groups;
            // The old lists stay intact because RefreshViewModel assigns new list objects instead
            // of changing these.
            itemsBackup = items;
            RefreshViewModel();
            // The diff needs both snapshots, so it runs after RefreshViewModel and before the
            // backups are cleared.
            RecursiveDiff();

            // Clearing the backups also ends the index clamping in GetTileViewModel.
            groupsBackup = null;
            itemsBackup = null;

            Notify(new FSViewModelEventArgs(FSEventArgs.FSEventType.ViewModelDiffFinished, null, null, null, null, null, -1, -1));
        }

        private void NotifyReset()
        {
            Notify(new FSViewModelEventArgs(FSEventArgs.FSEventType.ViewModelReset, null, null, null, null, null, -1, -1));
        }
        private void NotifyInsertChild(TileViewModel tile, int groupIndex, int itemIndex)
        {
            Notify(new FSViewModelEventArgs(FSEventArgs.FSEventType.ViewModelInsertItem, null, null, null, tile, null, groupIndex, itemIndex));
        }
        private void NotifyInsertGroup(TileViewModel group, int groupIndex)
        {
            Notify(new FSViewModelEventArgs(FSEventArgs.FSEventType.ViewModelInsertGroup, null, null, null, group, null, groupIndex, -1));
        }
        private void NotifyRemoveChild(int groupIndex, int itemIndex)
        {
            Notify(new FSViewModelEventArgs(FSEventArgs.FSEventType.ViewModelRemoveItem, null, null, null, null, null, groupIndex, itemIndex));
        }
        private void NotifyRemoveGroup(int groupIndex)
        {
            Notify(new FSViewModelEventArgs(FSEventArgs.FSEventType.ViewModelRemoveGroup, null, null, null, null, null, groupIndex, -1));
        }
        private void NotifyUpdateChild(TileViewModel tile, int groupIndex, int itemIndex)
        {
            Notify(new FSViewModelEventArgs(FSEventArgs.FSEventType.ViewModelUpdateItem, null, null, null, tile, null, groupIndex, itemIndex));
        }
        private void NotifyUpdateGroup(TileViewModel tile, int groupIndex)
        {
            Notify(new FSViewModelEventArgs(FSEventArgs.FSEventType.ViewModelUpdateGroup, null, null, null, tile, null, groupIndex, -1));
        }
        // this function will be called when user click item
        public virtual void OnItemClick(int groupIndex, int itemIndex)
        {
            // Does nothing unless the model is an FSEdenModel. The indexes go straight into items,
            // so they must be valid for the current lists.
            if (refModel is FSEdenModel)
            {
                (refModel as FSEdenModel).OnItemClick(items[groupIndex][itemIndex].Tile);
            }
        }

        // Incremental update section
        private enum DiffLevel
        {
            /// <summary>
            /// Order matters: level + 1 steps from Group to Item to None, and None ends the
            /// recursion.
            /// </summary>
            Group,
            Item,
            None
        }
        /// <summary>
        /// Optional parameters let a callback be called with only the index, as the remove calls
        /// do.
        /// </summary>
        private delegate void DiffAction(TileViewModel tile = null, int itemIndex = -1);

        /// <summary>
        /// Compares an old and a new list and reports changed positions through the callbacks. It
        /// recurses one level down for each kept, replaced or inserted position. Matching head and
        /// tail runs are found with SameTile, and only the middle part is replaced, inserted or
        /// removed.
        /// </summary>
        private void ExecuteDiff(
            List<TileViewModel> beforeItems,
            List<TileViewModel> afterItems,
            DiffAction insertCallback,
            DiffAction removeCallback,
            DiffAction updateCallback,
            DiffLevel level)
        {
            DiffLevel childLevel = level + 1;

            int beforeCount = beforeItems.Count;
            int afterCount = afterItems.Count;

            int commonHead = beforeItems.FindCommonHeadLength(afterItems, (tile1, tile2) => tile1.SameTile(tile2));
            int commonTail = beforeItems.FindCommonTailLength(afterItems, (tile1, tile2) => tile1.SameTile(tile2));

            FSLogger.Debug(LogTag + " Diff between:");
            FSLogger.Debug($"                before= " + TileUtils.Describe(beforeItems));
            FSLogger.Debug($"                 after= " + TileUtils.Describe(afterItems));

            FSLogger.Debug("Keeping head " + TileUtils.Describe(beforeItems, 0, commonHead));
            FSLogger.Debug("Keeping tail " + TileUtils.Describe(beforeItems, beforeItems.Count - commonTail, commonTail));

            for (int i = 0; i < commonHead; ++i)
            {
                // A kept tile whose version changed is reported as an update at the same index.
                if (!beforeItems[i].HasSameVersion(afterItems[i]))
                {
                    FSLogger.Debug($"Replacing " + beforeItems[i].ToString() + " with " + afterItems[i].ToString());
                    updateCallback(tile: afterItems[i], itemIndex: i);
                }
                RecursiveDiff(beforeIndex: i, afterIndex: i, level: childLevel);
            }

            // Same length and a head match over every position means only version updates were
            // possible.
            if (commonHead == beforeCount && beforeCount == afterCount)
            {
                FSLogger.Debug("View model items are not changed, only may be updated");
            }
            else
            {
                // Example: before [A, B, C, D] and after [A, X, D] give head 1 and tail 1. Index 1
                // is updated to X, then index 2 (C) is removed, and the tail compares D at before
                // 3 with D at after 2.
                if (beforeCount >= afterCount)
                {
                    for (int i = commonHead; i < afterCount - commonTail; ++i)
                    {
                        FSLogger.Debug($"Replacing " + beforeItems[i].ToString() + " with " + afterItems[i].ToString());
                        updateCallback(tile: afterItems[i], itemIndex: i);
                        RecursiveDiff(beforeIndex: i, afterIndex: i, level: childLevel);
                    }
                    // Removals use old-list indexes from the highest down, so each reported index
                    // is still valid after the previous removal.
                    for (int i = beforeCount - commonTail - 1; i >= afterCount - commonTail; --i)
                    {
                        FSLogger.Debug($"Removing " + beforeItems[i].ToString());
                        removeCallback(itemIndex: i);
                    }
                }
                else
                {
                    for (int i = commonHead; i < beforeCount - commonTail; ++i)
                    {
                        FSLogger.Debug($"Replacing " + beforeItems[i].ToString() + " with " + afterItems[i].ToString());
                        updateCallback(tile: afterItems[i], itemIndex: i);
                        RecursiveDiff(beforeIndex: i, afterIndex: i, level: childLevel);
                    }
                    // Insertions go in ascending order. Recursing with beforeIndex -1 diffs
                    // against an empty list, so every child of an inserted group is reported as
                    // inserted.
                    for (int j = beforeCount - commonTail; j < afterCount - commonTail; ++j)
                    {
                        FSLogger.Debug(string.Format("Inserting {0} to {1}", afterItems[j].ToString(), j));
                        insertCallback(tile: afterItems[j], itemIndex: j);
                        RecursiveDiff(beforeIndex: -1, afterIndex: j, level: childLevel);
                    }
                }

                // Tail tiles are matched from the ends, so their indexes in the two lists differ
                // by the change in length.
                for (int i = commonTail; i > 0; --i)
                {
                    if (!beforeItems[beforeCount - i].HasSameVersion(afterItems[afterCount - i]))
                    {
                        updateCallback(tile: afterItems[afterCount - i], itemIndex: afterCount - i);
                    }
                    RecursiveDiff(beforeIndex: beforeCount - i, afterIndex: afterCount - i, level: childLevel);
                }
            }
        }
        private void RecursiveDiff(int beforeIndex = -1, int afterIndex = -1, DiffLevel level = DiffLevel.Group)
        {
            switch (level)
            {
                case DiffLevel.Group:

                    // A change in group count resets the whole view instead of diffing.
                    if (groupsBackup.Count != groups.Count)
                    {
                        NotifyReset();
                    }
                    else
                    {
                        // Here both lists have the same length, so ExecuteDiff's insert and remove
                        // loops run zero times and groups receive only updates.
                        ExecuteDiff(
                            groupsBackup,
                            groups,
                            (tile, index) => NotifyInsertGroup(tile, index),
                            (tile, index) => NotifyRemoveGroup(index),
                            (tile, index) => NotifyUpdateGroup(tile, index),
                            level);
                    }

                    break;
                case DiffLevel.Item:

                    // afterIndex is the group index for every item notification. A beforeIndex of
                    // -1 means the group is new and its old item list is empty.
                    ExecuteDiff(
                        beforeIndex != -1 ? itemsBackup[beforeIndex] : new List<TileViewModel>(),
                        items[afterIndex],
                        (tile, index) => NotifyInsertChild(tile, afterIndex, index),
                        (tile, index) => NotifyRemoveChild(afterIndex, index),
                        (tile, index) => NotifyUpdateChild(tile, afterIndex, index),
                        level);
                    break;
                default:
                    {
                        // Do nothing
                        break;
                    }
            }
        }
    }

}
