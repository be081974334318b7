/*
 * Lays out the launcher's groups and tiles and tracks a move-mode session in which one or more
 * tiles are dragged within a single group. GenerateItems builds each group's row, folding every
 * "System" tile of the system layer into one composite entry. While movingTiles is non-empty,
 * GenerateGroupsAndItems replaces the moving tiles with a single placeholder entry at its unmoved
 * index plus moveShift. ItemMoved keeps moveShift and the item lists in step with the view, and
 * FinishMoving commits the moves to the model and clears the session. Position lookups and
 * neighbour walks look inside composite entries, using CompositePosition to carry the sub-item
 * index.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.TV.NUI;

namespace Tizen.Tv.App.FirstScreen.Presentation.NUI
{
    /// <summary>
    /// This class abstracts moving items in the launcher.
    /// It contains groups and items as an embedded list structure.
    /// </summary>
    internal class LauncherViewModel : ListViewModel
    {
        protected override bool KeepEmptyGroups => true;

        /// <summary>
        /// Tiles in the current move session, in the order they were added; the first one is the
        /// origin whose slot holds the placeholder.
        /// </summary>
        private List<Tile> movingTiles = new List<Tile>();
        /// <summary>
        /// Offset of the placeholder from movingItemInitialIndex; it is clamped on each
        /// regeneration so the placeholder stays inside its group.
        /// </summary>
        private int moveShift = 0;
        /// <summary>
        /// Group the move session works in, or -1 when no move is in progress; OnDataChanged reads
        /// it to tell a cancelled session from no session.
        /// </summary>
        private int movingGroupIndex = -1;
        /// <summary>
        /// Index of the origin in its group after duplicates are removed and before moveShift is
        /// applied; it is recomputed on every regeneration.
        /// </summary>
        private int movingItemInitialIndex = -1;

        public LauncherViewModel(FSEdenModel model) : base(model) {}

        protected override (List<TileViewModel>, List<List<TileViewModel>>) GenerateGroupsAndItems()
        {
            (List<TileViewModel> groups, List<List<TileViewModel>> items) = base.GenerateGroupsAndItems();
            Logger.Debug("original:" + TileUtils.Describe(items));

            Logger.Debug("original:" + TileUtils.Describe(items));

            // Outside move mode the base layout is returned unchanged.
            if (movingGroupIndex != -1)
            {
                // Moving tiles that no longer appear in this group after regeneration are dropped
                // from movingTiles first, so the origin and the placeholder only ever refer to
                // tiles that are still shown.
                List<TileViewModel> movingGroupItems = items[movingGroupIndex];
                Logger.Debug("movingGroupItems = " + TileUtils.Describe(movingGroupItems));
                Logger.Debug("movingTiles = " + TileUtils.Describe(movingTiles));

                movingTiles.RemoveAll(tile =>
                    movingGroupItems.Find(tvm => tvm.Tile == tile) == null);

                var movingOrigin = movingTiles.FirstOrDefault();
                Logger.Debug("Moving origin = " + movingOrigin?.ID);
                // An empty movingTiles with movingGroupIndex still set is the state that makes
                // OnDataChanged raise the cancel event.
                if (movingOrigin == null)
                {
                    Logger.Debug("No movable tiles, will cancel move mode");
                    return (groups, items);
                }

                // There maybe multiple tiles representing same data. e.g. Home/Source tiles from ApplicationData,
                // and ConnectSettings tiles from SourceData and HDMI device. 
                movingGroupItems.RemoveAll(tvm => movingTiles.Contains(tvm.Tile) && tvm.Tile != movingOrigin);
                // The origin is never removed above and survived the filter, so this index is
                // always found.
                int unmovedPosition = movingGroupItems.FindIndex(tvm => tvm.Tile == movingOrigin);
                
                Logger.Debug($"unmovedPosition = {unmovedPosition}");

                movingItemInitialIndex = unmovedPosition;

                // Example: origin at 2, moveShift 5 and four entries give 7, which is clamped to
                // 3; moveShift is then stored as 1, so later ItemMoved deltas start from the
                // clamped place.
                int movedPosition = unmovedPosition + moveShift;
                if (movedPosition < 0) movedPosition = 0;
                if (movedPosition >= movingGroupItems.Count) movedPosition = movingGroupItems.Count - 1;

                moveShift = movedPosition - unmovedPosition;

                Logger.Debug($"movedPosition = {movedPosition}");

                // With several moving tiles the placeholder wraps all of them as one entry, so the
                // view moves them as a block.
                TileViewModel movingGroupTvm = movingTiles.Count > 1 ? new MultiTileViewModel(movingTiles) : new TileViewModel(movingOrigin);

                // Removing one entry and inserting one leaves Count unchanged, so the clamped
                // movedPosition is still a valid insert index.
                movingGroupItems.RemoveAt(unmovedPosition);
                movingGroupItems.Insert(movedPosition, movingGroupTvm);
                Logger.Debug("movingGroupItems = " + TileUtils.Describe(movingGroupItems));
            }
            Logger.Debug("returning:" + TileUtils.Describe(items));
            return (groups, items);
        }

        protected override void GenerateItems(string groupID,
            IReadOnlyList<TileViewModel> tileList, ref List<List<TileViewModel>> items)
        {
            // Only the group with this exact ID gets the two-line treatment; every other group
            // becomes one row holding its tiles in the order given.
            if (groupID != "s/system.layer")
            {
                Logger.Debug("not system layers");
                // Normal groups are single line
                items.Add(tileList.ToList());
                return;
            }
            Logger.Debug("system layers");

            // System layers are two lines
            var twoLineGroup = new List<TileViewModel>();
            items.Add(twoLineGroup);
            CompositeTileViewModel system = null;

            // Every "System" tile goes into one composite entry, placed where the first of them
            // appears. Example: [A(System), B, C(System)] becomes [Composite(A, C), B].
            foreach (var tileViewModel in tileList)
            {
                if (tileViewModel.CurrentElement.Type == "System")
                {
                    Logger.Debug($"type is System, title is {tileViewModel.CurrentElement.Title}");
                    if (system == null)
                    {
                        system = new CompositeTileViewModel(new List<TileViewModel>());
                        twoLineGroup.Add(system);
                    }

                    system.Tiles.Add(tileViewModel);
                }
                else
                {
                    Logger.Debug($"type is {tileViewModel.CurrentElement.Type}, title is {tileViewModel.CurrentElement.Title}");
                    twoLineGroup.Add(tileViewModel);
                }
            }
        }

        internal void AddMoveTile(Tile tile)
        {
            Position position = FindChildPosition(tile);
            if (position != null)
            {
                // The first tile of a session resets moveShift and fixes the group. Later tiles
                // neither change the group nor are checked against it.
                if (movingTiles.Count == 0)
                {
                    moveShift = 0;
                    movingGroupIndex = position.Group;
                }

                // Adding a tile that is already moving does not duplicate it, but the view is
                // still refreshed.
                if (!movingTiles.Contains(tile))
                {
                    movingTiles.Add(tile);
                }

                UpdateAndNotifyViewChange();

                Position movingPosition = GetMovingPosition();
                Logger.Debug($"movingGroupIndex={movingPosition?.Group} movingItemIndex={movingPosition?.Item}");
            }
            else
            {
                // The tile is not shown, so no move session is started.
                Logger.Error($"Couldn't find movable tile {tile?.ID} in launcher: {TileUtils.Describe(items)}");
            }
        }

        internal bool IsMovingMode()
        {
            return movingTiles.Count > 0;
        }

        internal Position FindParentPosition(Tile acceleratorTile)
        {
            // Goes two levels up the model's parent chain and returns the grandparent's position.
            // It returns null if refModel is not an FSEdenModel or if either parent is missing.
            var parent = (refModel as FSEdenModel)?.GetParent(acceleratorTile);
            var masterParent = parent != null
                ? (refModel as FSEdenModel)?.GetParent(parent)
                : null;
            return masterParent != null ? GetPosition(masterParent) : null;
        }

        /// <summary>
        /// Searches groups and items in order and returns the first match. A tile inside a
        /// composite entry yields a CompositePosition with its sub-index, and an entry typed as
        /// composite but of another class is skipped.
        /// </summary>
        internal override Position FindChildPosition(Tile tile)
        {
            for (int g = 0; g < items.Count; g++)
            {
                for (int i = 0; i < items[g].Count; i++)
                {
                    if (items[g][i].Type == "CompositeTileView")
                    {
                        if (!(items[g][i] is CompositeTileViewModel composite))
                        {
                            continue;
                        }

                        for (int j = 0; j < composite.Tiles.Count; j++)
                        {
                            if (composite.Tiles[j].Tile == tile)
                            {
                                return new CompositePosition(g, i, j);
                            }
                        }
                    }
                    else if (items[g][i].Tile == tile)
                    {
                        return new Position(g, i);
                    }
                }
            }
            return null;
        }

        protected override void OnDataChanged()
        {
            base.OnDataChanged();
            // Covers the case where regeneration dropped every moving tile: movingGroupIndex is
            // still set, so the view is told to cancel. FinishMoving sets it to -1, so a normal
            // finish raises no cancel event.
            if (movingTiles.Count == 0 && movingGroupIndex != -1)
            {
                Logger.Debug("Moving tiles count became 0, cancelling move mode");
                Notify(new FSViewModelEventArgs(
                    FSEventArgs.FSEventType.ViewModelCancelMoveItem, null, null, null, null, null, -1,
                    -1));
            }
        }

        public void OnItemClick(int groupIndex, int itemIndex, int subItem = -1)
        {
            var tile = items[groupIndex][itemIndex];
            // Plain entries go to the base click handling, and subItem is ignored for them.
            if (tile.Type != "CompositeTileView")
            {
                base.OnItemClick(groupIndex, itemIndex);
            }
            else
            {
                if (tile is CompositeTileViewModel composite)
                {
                    // subItem only picks a sub-tile when none is focused yet and it is in range.
                    // An already focused sub-tile always wins, and with none focused and an
                    // invalid subItem the click does nothing.
                    if (composite.FocusedTile == null && subItem >= 0 && subItem < composite.Tiles.Count)
                    {
                        composite.FocusedTile = composite.Tiles[subItem];
                    }
                    if (composite.FocusedTile != null)
                    {
                        (refModel as FSEdenModel)?.OnItemClick(composite.FocusedTile.Tile);
                    }
                }
            }
        }

        private void MoveTile(Tile prev, Tile curr)
        {
            refModel.MoveItem(null, prev, curr);
        }

        internal Position FinishMoving(int groupIndex, int itemIndex, LauncherView.MoveMode moveMode)
        {
            Logger.Debug($"Finishing RequestMove groupIndex={groupIndex} itemIndex={itemIndex} moveMode={moveMode}");
            // Entries are taken from movingGroupIndex, not from groupIndex, so the assert flags a
            // view that dropped the item into another group.
            Logger.Assert(movingTiles.Count == 0 || groupIndex == movingGroupIndex,
                $"Inconsistency detected: movingGroup={movingGroupIndex}, but moved item appeared at group={groupIndex}");
            
            var itemList = new List<TileViewModel>(items[movingGroupIndex]);

            Logger.Debug("Items = " + TileUtils.Describe(itemList));
            // The placeholder is taken out of the copy so that itemIndex - 1 addresses the real
            // tile before the drop point. Example: entries [A, B, P, C] with P at 0 + 2 leave [A,
            // B, C]; itemIndex 2 then gives B as the previous tile.
            if (movingTiles.Count > 0)
            {
                itemList.RemoveAt(movingItemInitialIndex + moveShift);
            }
            
            Queue<Tile> queue = new Queue<Tile>(movingTiles);
            // Session state is cleared before the model moves. Any regeneration or OnDataChanged
            // that runs after this point sees no move in progress and raises no cancel event.
            movingTiles.Clear();
            movingGroupIndex = -1;
            movingItemInitialIndex = -1;
            moveShift = 0;

            // LastOrDefault enumerates the queue without dequeuing, so the last moving tile is
            // kept to find the focus position once the moves are done.
            Tile movingOrigin = queue.LastOrDefault();
            Tile previousData = itemIndex == 0 ? null : itemList[itemIndex - 1].Tile;

            Logger.Debug("previousData = " + previousData?.ID);

            // Each tile is placed after the one before it, starting from previousData, so the
            // moved tiles stay contiguous and keep their session order. A null previousData asks
            // the model to place the first tile at the start.
            while (queue.Count > 0)
            {
                Tile data = queue.Dequeue();
                Logger.Debug($"FinishMoving item={data?.ID} previous={previousData?.ID}");
                MoveTile(previousData, data);
                previousData = data;
            }

            UpdateAndNotifyViewChange();

            if (movingOrigin != null)
            {
                Position resultPosition = FindChildPosition(movingOrigin);
                if (resultPosition != null)
                {
                    return resultPosition;
                }

                Logger.Error(
                    $"Movable item {movingOrigin.ID} disappeared from launcher when move state is finished, items = {TileUtils.Describe(items)}");
            }

            // If no Moving Tile for current group'item
            Position DefaultPosition = GetMaxBoundPosition(groupIndex, itemIndex);
            Logger.Assert(DefaultPosition != null, "Can't have empty position in launcher");
            Logger.Error($"No Moving Tile, Return default focus position: group={DefaultPosition.Group} item={DefaultPosition.Item}");
            return DefaultPosition;
        }

        internal Position GetMovingPosition()
        {
            if (movingTiles.Any())
            {
                // Gives the placeholder's current index, which matches the layout built by
                // GenerateGroupsAndItems and updated by ItemMoved.
                return new Position(movingGroupIndex, movingItemInitialIndex + moveShift);
            }

            return null;
        }
        
        internal void ItemMoved(int groupIndex, int from, int to)
        {
            Logger.Debug($"ItemMoved in group {groupIndex} from {from} to {to}");
            // Moves in any other group are rejected by throwing, because moveShift only has
            // meaning inside the session's group.
            if (movingGroupIndex != groupIndex)
            {
                throw new Exception(
                    $"ItemMoved in group={groupIndex}, but not same as current moving group={movingGroupIndex}");
            }

            // The shift adds up over successive moves. Example: from 3 to 4 and then from 4 to 5
            // give a moveShift of +2.
            moveShift += to - from;
            
            // Swapping the two entries keeps items in step with the view without rebuilding it.
            var tmp= items[groupIndex][from];
            items[groupIndex][from] = items[groupIndex][to];
            items[groupIndex][to] = tmp;
            
            Logger.Debug(
                $"moveShift = {moveShift}, movingItemOriginalIndex = {movingItemInitialIndex} current group = {TileUtils.Describe(items[groupIndex])}");
        }

        internal Tile GetNextTile(int groupIndex, int itemIndex, string direction)
        {
            itemIndex = GetNextItemIndex(itemIndex, direction);

            // The search does not cross into other groups: an index before the first item or past
            // the last gives null.
            if (0 <= itemIndex && itemIndex < items[groupIndex].Count)
            {
                return items[groupIndex][itemIndex].Tile;
            }

            return null;
        }

        internal int GetNextItemIndex(int itemIndex, string direction)
        {
            int nextIndex = itemIndex;
            // Any direction other than "Left" counts as right. In RTL layouts the steps are
            // mirrored, so index 5 with "Left" gives 6.
            if (SystemProperty.Instance.UIDirection == UIDirection.LTR)
            {
                nextIndex += direction == "Left" ? -1 : 1;
            }
            else
            {
                nextIndex += direction == "Left" ? 1 : -1;
            }
            return nextIndex;
        }


        /// <summary>
        /// Returns up to sideCount tiles to the left, nearest first, followed by up to sideCount to
        /// the right. The walk crosses group boundaries and goes through composite sub-tiles, and
        /// it returns null when the tile is not shown.
        /// </summary>
        internal List<Tile> GetNeighbourTiles(Tile tile, int sideCount)
        {
            Position position = FindChildPosition(tile);
            if (position == null)
            {
                Logger.Error("cannot find child position");
                return null;
            }
            List<Tile> tempList = new List<Tile>();

            int groupIndex = position.Group;
            int itemIndex = position.Item;
            int subItemIndex = (position as CompositePosition)?.SubItem ?? -1;

            Logger.Debug($"get left neighbour tiles for [{tile.ID}] [{groupIndex}:{itemIndex}:{subItemIndex}]");
            for (int i = 0; i < sideCount; i++)
            {
                // Inside a composite each step goes one sub-tile left. Stepping past the first
                // sub-tile leaves subItemIndex at -1 and adds nothing, so the next step moves on
                // to the previous entry.
                if (subItemIndex != -1)
                {
                    subItemIndex--;
                    Tile leftTile = GetCompositeTile(groupIndex, itemIndex, subItemIndex);
                    if (leftTile != null)
                    {
                        tempList.Add(leftTile);
                        Logger.Debug($"[{leftTile.ID} added]");
                    }
                }
                else
                {
                    itemIndex--;
                    if (itemIndex < 0)
                    {
                        groupIndex--;
                        if (groupIndex < 0)
                        {
                            break;
                        }
                        // An empty previous group gives -1 here; the check below skips it, and the
                        // next step moves on to the group before.
                        itemIndex = items[groupIndex].Count - 1;
                    }

                    if (itemIndex >= 0)
                    {
                        if (items[groupIndex][itemIndex].Type == "CompositeTileView")
                        {
                            if (items[groupIndex][itemIndex] is CompositeTileViewModel composite)
                            {
                                // composite item, add last one
                                subItemIndex = composite.Tiles.Count - 1;

                                Tile rightTile = GetCompositeTile(groupIndex, itemIndex, subItemIndex);
                                if (rightTile != null)
                                {
                                    tempList.Add(rightTile);
                                    Logger.Debug($"[{rightTile.ID} added]");
                                }
                            }
                        }
                        else
                        {
                            tempList.Add(items[groupIndex][itemIndex].Tile);
                            Logger.Debug($"[{items[groupIndex][itemIndex].Tile.ID} added]");
                        }
                    }
                }
            }
            Logger.Debug("Finish adding left side");

            groupIndex = position.Group;
            itemIndex = position.Item;
            subItemIndex = (position as CompositePosition)?.SubItem ?? -1;

            Logger.Debug($"get right neighbour tiles for [{tile.ID}] [{groupIndex}:{itemIndex}:{subItemIndex}]");
            for (int i = 0; i < sideCount; i++)
            {
                if (subItemIndex != -1)
                {
                    // Stepping past the last sub-tile falls through to the next entry in the same
                    // step. The stale subItemIndex is harmless afterwards because GetCompositeTile
                    // returns null for non-composite entries.
                    subItemIndex++;
                    Tile rightTile = GetCompositeTile(groupIndex, itemIndex, subItemIndex);
                    if (rightTile != null)
                    {
                        tempList.Add(rightTile);
                        Logger.Debug($"[{rightTile.ID} added]");
                        continue;
                    }
                    Logger.Debug("next tile is not composite tile");
                }

                itemIndex++;
                if (itemIndex >= items[groupIndex].Count)
                {
                    groupIndex++;
                    if (groupIndex >= items.Count)
                    {
                        break;
                    }
                    itemIndex = 0;
                }

                Logger.Debug($"Adding [{groupIndex}:{itemIndex}]");

                // On this side an entry's Tile is added as it is, without going into composite
                // sub-tiles. An empty group fails this check and is passed over on the next step.
                if (itemIndex < items[groupIndex].Count)
                {
                    tempList.Add(items[groupIndex][itemIndex].Tile);
                    Logger.Debug($"[{items[groupIndex][itemIndex].Tile.ID} added]");
                }
            }

            return tempList;
        }

        private Tile GetCompositeTile(int group, int item, int subItem)
        {
            // Returns null when the entry is not a composite or subItem is out of range. The
            // neighbour walks rely on this null to leave a composite.
            if (items[group][item] is CompositeTileViewModel composite && (subItem >= 0 && subItem < composite.Tiles.Count))
            {
                return composite.Tiles[subItem].Tile;
            }

            return null;
        }

        /// <summary>
        /// Position of a sub-tile inside a composite entry: Group and Item locate the composite,
        /// and SubItem indexes its Tiles.
        /// </summary>
        internal class CompositePosition : Position
        {
            internal int SubItem { get; private set; }

            internal CompositePosition(int group, int item, int subItem) : base(group, item)
            {
                SubItem = subItem;
            }

            public override string ToString()
            {
                return $"[group={Group} item={Item} subItem={SubItem}]";
            }
        }
    }
}
