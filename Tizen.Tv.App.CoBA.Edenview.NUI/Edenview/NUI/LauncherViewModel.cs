/*
 * Builds the launcher's grouped tile lists and supports a move mode in which one or more tiles are
 * dragged within a group. AddMoveTile records the tiles and their group, and ItemMoved adds each
 * drag step to moveShift while swapping entries. GenerateGroupsAndItems rebuilds the moving group
 * so the moved tiles appear as one entry at the shifted position. FinishMoving turns the recorded
 * move into calls on the data model, clears the move state and returns where focus should land. In
 * the system layer group, composition tiles are folded into one composite entry, and position
 * lookups, clicks and neighbour searches reach into its sub-tiles.
 */
using System.Collections.Generic;
using System.Linq;
using Tizen.TV.NUI;
using Tizen.TV.Service.CoBA.Common;
using static Tizen.Tv.App.CoBA.Edenview.NUI.LauncherView;
using System;

namespace Tizen.Tv.App.CoBA.Edenview.NUI
{
    class LauncherViewModel : ListViewModel
    {
        protected override bool KeepEmptyGroups => true;

        /// <summary>
        /// Tiles picked for moving, in the order they were added. The first one still present in
        /// the moving group is the origin that stands for all of them, and a non-empty list means
        /// move mode is on.
        /// </summary>
        private List<Tile> movingTiles = new List<Tile>();
        /// <summary>
        /// Net offset of the moving entry from its unmoved index. ItemMoved adds to it, and
        /// regeneration clamps it back to the list bounds.
        /// </summary>
        private int moveShift = 0;

        /// <summary>
        /// Group that holds the move, taken from the first tile added; -1 when no move is in
        /// progress.
        /// </summary>
        private int movingGroupIndex = -1;
        /// <summary>
        /// Unmoved index of the origin tile, refreshed on each regeneration; adding moveShift gives
        /// the entry's current index.
        /// </summary>
        private int movingItemInitialIndex = -1;

        public LauncherViewModel(FSEdenModel model) : base(model)
        {
        }

        /// <summary>
        /// Starts from the base grouping and, only while a move is in progress, rewrites the moving
        /// group's list in place.
        /// </summary>
        protected override (List<TileViewModel>, List<List<TileViewModel>>) GenerateGroupsAndItems()
        {
            var (groupList, items) = base.GenerateGroupsAndItems();

            FSLogger.Debug("original:" + TileUtils.Describe(items));
            FSLogger.Debug("original:" + TileUtils.Describe(items));

            //
            // Handle moved tiles
            //
            if (movingGroupIndex != -1)
            {
                var movingGroupItems = items[movingGroupIndex];

                FSLogger.Debug("movingGroupItems = " + TileUtils.Describe(movingGroupItems));
                FSLogger.Debug("movingTiles = " + TileUtils.Describe(movingTiles));

                // We cannot let an empty tile to be moved to another launcher. Modify list of moved items
                movingTiles.RemoveAll((Tile tile) =>
                {
                    var tvm = movingGroupItems.Find(x => x.Tile == tile);
                    return tvm == null;
                });

                // The first surviving tile becomes the origin. When movingTiles has been emptied,
                // OnDataChanged sees a count of zero while movingGroupIndex is still set, and
                // signals the cancellation.
                var movingOrigin = movingTiles.FirstOrDefault();

                FSLogger.Debug("Moving origin = " + movingOrigin?.ID);

                if (movingOrigin == null)
                {
                    FSLogger.Debug("No movable tiles, will cancel move mode");
                    return (groupList, items);
                }

                // Remove non-first tiles - first tile will reprisent multiple tiles if there are more
                movingGroupItems.RemoveAll(tvm => movingTiles.Contains(tvm.Tile) && tvm.Tile != movingOrigin);

                // Find index when not moving
                int unmovedPosition = movingGroupItems.FindIndex(tvm => tvm.Tile == movingOrigin);
                FSLogger.Debug("unmovedPosition = " + unmovedPosition);
                movingItemInitialIndex = unmovedPosition;

                // Find index as moved. Fix range to [0..items.Count-1]
                int movedPosition = unmovedPosition + moveShift;
                // Example: group [A,B,C,D], moving tiles [B,D], moveShift 2. D is removed, leaving
                // [A,B,C], and unmovedPosition is 1. movedPosition 3 is clamped to 2, moveShift
                // becomes 1, and B is replaced by the combined entry at the end: [A,C,entry].
                if (movedPosition < 0)
                    movedPosition = 0;
                if (movedPosition >= movingGroupItems.Count)
                    movedPosition = movingGroupItems.Count - 1;

                // Make compensation - we can change moveShip by not more than 1, because we cannot
                // move past the beginning/end of the list
                moveShift = movedPosition - unmovedPosition;

                FSLogger.Debug("movedPosition = " + movedPosition);

                // Move single or multiple tiles to the moved position
                var movingTile = movingTiles.Count > 1 ? (TileViewModel)new MultiTileViewModel(movingTiles) : new TileViewModel(movingOrigin);
                // The origin is removed before the insert, so movedPosition indexes the list
                // without it; that is why the clamp stops at Count - 1, which then appends.
                movingGroupItems.RemoveAt(unmovedPosition);
                movingGroupItems.Insert(movedPosition, movingTile);

                FSLogger.Debug("movingGroupItems = " + TileUtils.Describe(movingGroupItems));
            }

            FSLogger.Debug("returning:" + TileUtils.Describe(items));
            return (groupList, items);
        }

        /// <summary>
        /// Every group except the system layer is added unchanged as one list. In the system layer,
        /// System tiles whose UI extension sets composition_item are gathered into a single
        /// composite entry, placed where the first of them appeared. Other tiles keep their order,
        /// and tiles without a current element are logged and skipped.
        /// </summary>
        protected override void GenerateItems(string groupID, IReadOnlyList<TileViewModel> tileList, ref List<List<TileViewModel>> items)
        {
            if (groupID != "s/system.layer")
            {
                FSLogger.Debug("not system layers");
                items.Add(tileList.ToList());
            }
            else
            {
                FSLogger.Debug("system layers");
                List<TileViewModel> groupTileList = new List<TileViewModel>();
                items.Add(groupTileList);


                CompositeTileViewModel compositeTile = null;
                foreach (TileViewModel tile in tileList)
                {
                    if (tile.CurrentElement == null)
                    {
                        FSLogger.Error(new Exception("tile.CurrentElement is null"));
                        continue;
                    }

                    SystemItemView.Extension sys = tile.CurrentElement.UiExtension?.ToObject<SystemItemView.Extension>();
                    // A missing UI extension or a missing flag counts as not a composition item.
                    bool compositionItem = sys?.composition_item ?? false;

                    FSLogger.Debug($"{tile.CurrentElement.Title} - compositionItem : {compositionItem}");

                    if (tile.CurrentElement.Type == "System" && compositionItem)
                    {
                        FSLogger.Debug("type is System, title is " + tile.CurrentElement.Title);

                        if (compositeTile == null)
                        {
                            compositeTile = new CompositeTileViewModel(new List<TileViewModel>());
                            groupTileList.Add(compositeTile);
                        }
                        compositeTile.Tiles.Add(tile);
                    }
                    else
                    {
                        FSLogger.Debug("type is " + tile.CurrentElement.Type + ", title is " + tile.CurrentElement.Title);
                        groupTileList.Add(tile);
                    }
                }
            }
        }

        /// <summary>
        /// The first tile resets moveShift and fixes the moving group. Later tiles are added once
        /// each, even if they sit in another group; GenerateGroupsAndItems then drops any tile not
        /// found in the moving group. Tiles that cannot be located are only logged.
        /// </summary>
        internal void AddMoveTile(Tile tile)
        {
            var position = FindChildPosition(tile);

            if (position != null)
            {
                if (movingTiles.Count == 0)
                {
                    moveShift = 0;
                    movingGroupIndex = position.Group;
                }

                if (!movingTiles.Contains(tile))
                    movingTiles.Add(tile);

                UpdateAndNotifyViewChange();

                var movingPosition = GetMovingPosition();

                FSLogger.Debug($"movingGroupIndex={movingPosition?.Group} movingItemIndex={movingPosition?.Item}");
            }
            else
            {
                FSLogger.Error("Couldn't find movable tile " + tile?.ID + " in launcher: " + TileUtils.Describe(items));
            }
        }

        internal bool IsMovingMode()
        {
            return movingTiles.Count > 0;
        }

        /// <summary>
        /// Looks up the tile's parent and, if that parent has no position in the lists, falls back
        /// to the parent's own parent. It goes up at most two levels and returns null when neither
        /// is found.
        /// </summary>
        internal Position FindParentPosition(Tile acceleratorTile)
        {
            // Try to find top level parent first.
            Tile targetTile = (refModel as FSEdenModel)?.GetParent(acceleratorTile);

            // If the parent does not exist in the list, check the highest parent node.
            targetTile = (targetTile != null && GetPosition(targetTile) == null) ? (refModel as FSEdenModel)?.GetParent(targetTile) : targetTile;


            return (targetTile != null) ? GetPosition(targetTile) : null;
        }

        /// <summary>
        /// Scans groups and items in order and returns the first match. A tile inside a composite
        /// entry yields a CompositePosition carrying the sub-tile index; any other tile yields a
        /// plain Position. A composite entry's own Tile is not compared, and the result is null
        /// when the tile is absent.
        /// </summary>
        internal override Position FindChildPosition(Tile tile)
        {
            for (int i = 0; i < items.Count; i++)
            {
                for (int j = 0; j < items[i].Count; j++)
                {
                    //start of CompositeTile
                    if (items[i][j].Type == "CompositeTileView")
                    {
                        CompositeTileViewModel ctm = items[i][j] as CompositeTileViewModel;
                        if (ctm == null)
                            continue;
                        for (int k = 0; k < ctm.Tiles.Count; ++k)
                        {
                            if (ctm.Tiles[k].Tile == tile)
                            {
                                return new CompositePosition(i, j, k);
                            }
                        }

                    }
                    //end of CompositeTile

                    //start of Normal tile
                    else
                    {
                        if (items[i][j].Tile == tile)
                        {
                            return new Position(i, j);
                        }
                    }
                    //end of Normal tile
                }
            }

            return null;
        }

        /// <summary>
        /// Position of a tile inside a composite entry: the group and item indices plus the
        /// sub-tile index.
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

        protected override void OnDataChanged()
        {
            base.OnDataChanged();

            // Raises the cancel-move event when move mode had a group but all its tiles were
            // dropped during regeneration; movingGroupIndex is not reset here.
            if (movingTiles.Count == 0 && movingGroupIndex != -1)
            {
                FSLogger.Debug("Moving tiles count became 0, cancelling move mode");
                // Post processing for empty moved tiles
                Notify(new FSViewModelEventArgs(FSEventArgs.FSEventType.ViewModelCancelMoveItem));
            }
        }

        /// <summary>
        /// Plain entries go to the base click handler. For a composite entry, subItem picks the
        /// sub-tile only when none is focused yet and the index is in range. The focused sub-tile
        /// is then clicked on the data model, and nothing happens when no sub-tile is focused.
        /// </summary>
        public void OnItemClick(int groupIndex, int itemIndex, int subItem = -1)
        {
            TileViewModel itemModel = items[groupIndex][itemIndex];

            if (itemModel.Type != "CompositeTileView")
            {
                base.OnItemClick(groupIndex, itemIndex);
                return;
            }

            if (itemModel is CompositeTileViewModel ctm)
            {
                if (ctm.FocusedTile == null && subItem >= 0 && subItem < ctm.Tiles.Count)
                {
                    ctm.FocusedTile = ctm.Tiles[subItem];
                }

                if (ctm.FocusedTile != null)
                    (refModel as FSEdenModel)?.OnItemClick(ctm.FocusedTile.Tile);
            }

        }

        /// <summary>
        /// Hands the data model the tile to move together with the tile that precedes it in the
        /// intended order, with null for the start of the group; the first argument is always null.
        /// </summary>
        private void MoveTile(Tile prev, Tile curr)
        {
            refModel.MoveItem(null, prev, curr);
        }

        /// <summary>
        /// Ends move mode and returns the position of the last moved tile, with GetMaxBoundPosition
        /// as the fallback. The move state is reset before the data model is changed.
        /// </summary>
        internal Position FinishMoving(int groupIndex, int itemIndex, MoveMode moveMode)
        {
            FSLogger.Debug($"Finishing RequestMove groupIndex={groupIndex} itemIndex={itemIndex} moveMode={moveMode}");

            if (movingTiles.Count != 0 && groupIndex != movingGroupIndex)
            {
                FSLogger.Exception(new Exception($"Inconsistency detected: movingGroup={movingGroupIndex}, but moved item appeared at group={groupIndex}"));
            }

            // copy list for ordering tiles in data model
            var movingGroup = new List<TileViewModel>(items[movingGroupIndex]);
            FSLogger.Debug("Items = " + TileUtils.Describe(movingGroup));

            if (movingTiles.Count > 0)
            {
                // Remove tiles from nested model. After this the items list will contain all unhandled tiles
                movingGroup.RemoveAt(movingItemInitialIndex + moveShift);
            }
            Queue<Tile> movedTiles = new Queue<Tile>(movingTiles);
            // The queue snapshot keeps the selection order after movingTiles is cleared.
            movingTiles.Clear();

            movingGroupIndex = -1;
            movingItemInitialIndex = -1;
            moveShift = 0;

            // Despite its name, this is the last tile in the queue, and its new position becomes
            // the focus.
            Tile firstTile = movedTiles.LastOrDefault();

            // Example: the copy is [A,C] after the entry is removed, itemIndex is 1 and the moved
            // tiles are [B,D]. previousData is A, so MoveTile receives (A,B) and then (B,D),
            // keeping the moved tiles together in selection order.
            Tile previousData = itemIndex == 0 ? null : movingGroup[itemIndex - 1].Tile;
            FSLogger.Debug("previousData = " + previousData?.ID);
            while (movedTiles.Count > 0)
            {
                Tile item = movedTiles.Dequeue();
                FSLogger.Debug("FinishMoving item=" + item?.ID + " previous=" + previousData?.ID);

                // Do move. RF don't need focus. It's based on focus. So focus after move will be lost
                MoveTile(previousData, item);

                previousData = item;
            }

            UpdateAndNotifyViewChange();

            if (firstTile != null)
            {
                var position = FindChildPosition(firstTile);

                if (position != null)
                {
                    return position;
                }

                FSLogger.Error("Movable item " + firstTile.ID + " disappeared from launcher when move state is finished, items = " + TileUtils.Describe(items));
            }
            var defaultFocus = GetMaxBoundPosition(groupIndex, itemIndex);
            if (defaultFocus == null)
            {
                FSLogger.Exception(new Exception("Can't have empty position in launcher"));
            }

            FSLogger.Error($"No Moving Tile, Return default focus position: group={defaultFocus.Group} item={defaultFocus.Item}");

            return defaultFocus;
        }

        /// <summary>
        /// The entry's current index is the unmoved index plus the accumulated shift; null outside
        /// move mode.
        /// </summary>
        internal Position GetMovingPosition()
        {
            if (movingTiles.Any())
            {
                return new Position(movingGroupIndex, movingItemInitialIndex + moveShift);
            }

            return null;
        }

        /// <summary>
        /// Records move of item
        /// </summary>
        internal void ItemMoved(int groupIndex, int from, int to)
        {
            FSLogger.Debug($"ItemMoved in group {groupIndex} from {from} to {to}");

            // Moves in any group other than the one fixed by AddMoveTile throw.
            if (movingGroupIndex != groupIndex)
            {
                throw new Exception($"ItemMoved in group={groupIndex}, but not same as current moving group={movingGroupIndex}");
            }

            // The shift grows by the signed distance; for example, a move from 2 to 3 adds 1. The
            // two entries are swapped directly in the live list, so it matches the view without
            // regeneration.
            moveShift += (to - from);

            TileViewModel toItem = items[groupIndex][from];
            items[groupIndex][from] = items[groupIndex][to];
            items[groupIndex][to] = toItem;

            FSLogger.Debug($"moveShift = {moveShift}, movingItemOriginalIndex = {movingItemInitialIndex} current group = {TileUtils.Describe(items[groupIndex])}");
        }

        /// <summary>
        /// Returns the tile of the neighbouring entry in the given direction, or null when the new
        /// index falls outside the group.
        /// </summary>
        internal Tile GetNextTile(int groupIndex, int itemIndex, string direction)
        {
            itemIndex = GetNextItemIndex(itemIndex, direction);

            if (0 <= itemIndex && itemIndex < items[groupIndex].Count)
            {
                return items[groupIndex][itemIndex].Tile;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// In left-to-right layouts "Left" subtracts one and any other direction adds one;
        /// right-to-left reverses this. Example: from index 4, "Left" gives 3 in LTR and 5 in RTL.
        /// </summary>
        internal int GetNextItemIndex(int itemIndex, string direction)
        {
            int itemIdx = itemIndex;
            if (SystemProperty.Instance.UIDirection == Tizen.TV.NUI.UIDirection.LTR)
            {
                itemIdx += direction == "Left" ? -1 : 1;
            }
            else
            {
                itemIdx += direction == "Left" ? 1 : -1;
            }

            return itemIdx;
        }

        /// <summary>
        /// Walks left from the tile for sideCount steps, crossing composite sub-tiles and earlier
        /// groups and adding the nearest tiles first. It then walks right for sideCount steps plus
        /// however many tiles the left side fell short. Returns null when the tile is not found.
        /// </summary>
        internal List<Tile> GetNeighbourTiles(Tile tile, int sideCount)
        {
            var position = FindChildPosition(tile);
            if (position == null)
            {
                FSLogger.Error("cannot find child position");
                return null;
            }

            var ownerTiles = new List<Tile>();

            int group = position.Group;
            int item = position.Item;
            int subItem = (position as CompositePosition)?.SubItem ?? -1;
            FSLogger.Debug($"get left neighbour tiles for [{tile.ID}] [{group}:{item}:{subItem}]");

            int count = 0;
            for (int i = 0; i < sideCount; ++i)
            {
                // Stepping back past the first sub-tile yields null, so leaving a composite entry
                // uses up one step without adding a tile.
                if (subItem != -1)
                {
                    --subItem;
                    Tile neighbour = GetCompositeTile(group, item, subItem);
                    if (neighbour != null)
                    {
                        ownerTiles.Add(neighbour);
                        ++count;
                        FSLogger.Debug($"[{neighbour.ID} added]");
                    }
                    continue;
                }

                --item;
                if (item < 0)
                {
                    --group;
                    if (group < 0)
                    {
                        break;
                    }
                    // An empty group gives -1, which is skipped; the next step then moves on to
                    // the group before it.
                    item = items[group].Count - 1;
                }

                if (item < 0)
                    continue;

                if (items[group][item].Type == "CompositeTileView")
                {
                    CompositeTileViewModel ctm = items[group][item] as CompositeTileViewModel;
                    if(ctm == null)
                        continue;
                    // Entering a composite entry from the right starts at its last sub-tile.
                    subItem = ctm.Tiles.Count - 1;

                    Tile neighbour = GetCompositeTile(group, item, subItem);
                    if (neighbour != null)
                    {
                        ownerTiles.Add(neighbour);
                        ++count;
                        FSLogger.Debug($"[{neighbour.ID} added]");
                    }
                    continue;
                }

                ownerTiles.Add(items[group][item].Tile);
                ++count;
                FSLogger.Debug($"[{items[group][item].Tile.ID} added]");
            }
            FSLogger.Debug("Finish adding left side");

            group = position.Group;
            item = position.Item;
            subItem = (position as CompositePosition)?.SubItem ?? -1;
            FSLogger.Debug($"get right neighbour tiles for [{tile.ID}] [{group}:{item}:{subItem}]");

            // Example: sideCount 3 with only one tile found on the left gives 3 + 2 = 5 steps to
            // the right. Right-side steps are not counted, so a step that adds nothing still uses
            // up a step.
            int counterCount = (sideCount + (sideCount - count));
            for (int i = 0; i < counterCount; ++i)
            {
                // The next sub-tile is taken if it exists; otherwise the walk falls through to the
                // next item.
                if (subItem != -1)
                {
                    ++subItem;
                    Tile neighbour = GetCompositeTile(group, item, subItem);
                    if (neighbour != null)
                    {
                        ownerTiles.Add(neighbour);
                        FSLogger.Debug($"[{neighbour.ID} added]");
                        continue;
                    }
                    else
                        FSLogger.Debug("next tile is not composite tile");
                }

                ++item;
                if (item >= items[group].Count)
                {
                    ++group;
                    if (group >= items.Count)
                        break;
                    item = 0;
                }

                // The Count check guards empty groups, where item 0 does not exist and nothing is
                // added.
                if (items[group].Count > 0 && items[group][item].Type == "CompositeTileView")
                    subItem = subItem == -1 ? 0 : subItem; 
                else
                    subItem = -1;
                FSLogger.Debug($"Adding [{group}:{item}:{subItem}]");

                if (item < items[group].Count)
                {
                    ownerTiles.Add(items[group][item].Tile);
                    FSLogger.Debug($"[{items[group][item].Tile.ID} added]");
                }
            }

            return ownerTiles;
        }

        /// <summary>
        /// Returns the sub-tile at subItem, or null when the entry is not composite or subItem is
        /// out of range.
        /// </summary>
        private Tile GetCompositeTile(int group, int item, int subItem)
        {
            CompositeTileViewModel compositeTileView = items[group][item] as CompositeTileViewModel;

            if (!(compositeTileView != null && subItem >= 0 && subItem < compositeTileView.Tiles.Count))
            {
                return null;
            }

            return compositeTileView.Tiles[subItem].Tile;
        }
    }
}
