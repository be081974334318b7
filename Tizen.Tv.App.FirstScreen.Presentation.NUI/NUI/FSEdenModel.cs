/*
 * Holds the launcher's tile tree in memory: childrenMap links each parent tile to its ordered
 * child list, tileEntityMap links each tile to the entity it was filled from, and a fixed root
 * tile stands for the "s/firstscreen" entity. Add, insert, update, remove and move operations edit
 * these maps and mark the affected parent tiles. Marked tiles go to observers as ModelDataChanged
 * events at once when UI updates are enabled, or wait until EnableUiUpdate flushes them. Image
 * problems come back through a per-tile callback and through ImageUpdateManager after
 * NotifyDownloadDone, and both refill the tile from its stored entity via UpdateItem. GetViewModel
 * creates the launcher and accelerator view models once, as registered singletons that observe
 * this model.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Tizen.NUI;
using Tizen.NUI.Xaml;
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Presentation;
using Tizen.Tv.App.FirstScreen.Presentation.NUI;

namespace Tizen.Tv.App.FirstScreen.Presentation.NUI
{
    internal partial class FSEdenModel : FSModelBase
    {
        /// <summary>
        /// Raised with a tile whose content was refilled or that was removed, including each
        /// removed descendant.
        /// </summary>
        public event Action<Tile> TileInvalidated = null;

        private GetPathHandler PathHandler;

        private GetImageSizeHandler ImageSizeHandler;

        private Tile root;

        /// <summary>
        /// A tile appears as a key only once a child has been added, inserted or moved under it;
        /// RemoveChild drops the key together with the subtree.
        /// </summary>
        private Dictionary<Tile, List<Tile>> childrenMap = new Dictionary<Tile, List<Tile>>();

        private Dictionary<Tile, Entity> tileEntityMap = new Dictionary<Tile, Entity>();

        /// <summary>
        /// Parent tiles whose child lists changed since the last flush; being a set, several
        /// changes under one parent give a single event.
        /// </summary>
        private readonly HashSet<Tile> notifyChangedTiles = new HashSet<Tile>();
        private ImageUpdateManager imageUpdateManager;
        /// <summary>
        /// Starts disabled, so changes made before the first EnableUiUpdate are only collected.
        /// </summary>
        private bool uiUpdateEnabled = false;
        public FSEdenModel()
        {
            imageUpdateManager = new ImageUpdateManager(OnTileUpdateNecessary);
            root = new Tile(OnTileImageExistError);
        }
        /// <summary>
        /// Flushes every parent marked while updates were off.
        /// </summary>
        internal void EnableUiUpdate()
        {
            uiUpdateEnabled = true;
            NotifyDataChanged();
        }
        internal void DisableUiUpdate()
        {
            uiUpdateEnabled = false;
        }
        internal override Tile AddItem(Tile parent, Entity entity)
        {
            if (entity == null)
            {
                Logger.Debug("Error: parameter entity is null!");
                return null;
            }

            Logger.Debug($"FSEdenModel.AddItem id = {entity.ID} to parent = {parent?.ID ?? "null"}");

            // Root case: only the "s/firstscreen" entity may be added without a parent; it fills
            // the existing root tile instead of creating one, and no change is marked.
            if (parent == null)
            {
                if (entity.ID != "s/firstscreen")
                {
                    Logger.Error($"Trying to add item {entity.ID} as root item");
                    return null;
                }

                // nothing is to be added
                parent = root;
                FillTile(parent, entity);
                tileEntityMap[parent] = entity;
                return root;
            }

            if (!childrenMap.ContainsKey(parent))
            {
                childrenMap[parent] = new List<Tile>();
            }

            var tile = new Tile(OnTileImageExistError);
            FillTile(tile, entity);
            childrenMap[parent].Add(tile);

            lock (tileEntityMap)
            {
                tileEntityMap[tile] = entity;
            }

            // The parent, not the new tile, is marked, because observers are told which tile's
            // child list changed.
            TryNotifyDataChanged(parent);

            return tile;
        }
        private void TryNotifyDataChanged(Tile parent)
        {
            Logger.Debug("TryNotifyDataChanged");
            if (!notifyChangedTiles.Contains(parent))
            {
                notifyChangedTiles.Add(parent);
            }
            if (uiUpdateEnabled)
            {
                NotifyDataChanged();
            }
        }
        /// <summary>
        /// Copies and clears the set before notifying, so tiles that observers mark during the loop
        /// are kept for the next flush and the set is not modified while enumerated.
        /// </summary>
        private void NotifyDataChanged()
        {
            Logger.Debug("NotifyDataChanged now");

            var toNotify = notifyChangedTiles.ToArray();
            notifyChangedTiles.Clear();
            foreach (Tile tile in toNotify)
            {
                Notify(new FSModelEventArgs(FSEventArgs.FSEventType.ModelDataChanged,
                                       null,
                                       null,
                                       null,
                                       null,
                                       tile
                    ));
            }
        }

        internal override Tile InsertItem(Tile parent, Tile previous, Entity entity)
        {
            if (entity == null)
            {
                Logger.Debug("Error: parameter entity is null!");
                return null;
            }

            Logger.Debug($"FSEdenModel.InsertItem id = {entity.ID} to parent = {parent?.ID ?? "null"}");
            // Unlike AddItem, a parentless "s/firstscreen" entity here creates a new tile under
            // root.
            if (parent == null)
            {
                if (entity.ID != "s/firstscreen")
                {
                    Logger.Error($"Trying to add item {entity.ID} as root item");
                    return null;
                }
                parent = root;
            }

            var tile = new Tile(OnTileImageExistError);
            FillTile(tile, entity);

            if (!childrenMap.ContainsKey(parent))
            {
                childrenMap[parent] = new List<Tile>();
            }

            // The new tile goes right after previous, or first when previous is null or not in
            // this list: with children A, B, C and previous B, IndexOf gives 1, the insert index
            // is 2 and the list becomes A, B, new, C.
            int index = childrenMap[parent].IndexOf(previous);
            index = index == -1 ? 0 : index + 1;
            childrenMap[parent].Insert(index, tile);

            lock (tileEntityMap)
            {
                tileEntityMap[tile] = entity;
            }

            TryNotifyDataChanged(parent);

            return tile;
        }

        internal override bool UpdateItem(Tile curr, Entity entity)
        {
            if (entity == null)
            {
                Logger.Debug("Error: parameter entity is null!");
                return false;
            }

            Logger.Debug($"FSModelBase.UpdateItem id = {entity?.ID}");

            if (curr == null)
            {
                Logger.Debug("FSEdenModel.UpdateItem curr = null");
                return false;
            }
            // The same tile object is refilled in place, so references to it held elsewhere still
            // point at the updated tile.
            FillTile(curr, entity);
            tileEntityMap[curr] = entity;

            // GetParent scans all child lists and returns null for root, in which case null is
            // what gets marked.
            Tile parent = GetParent(curr);
            TileInvalidated?.Invoke(curr);

            TryNotifyDataChanged(parent);

            Logger.Debug($"FSModelBase UpdateItem return, type = " + curr?.GetType().FullName);
            return true;

        }


        internal override bool RemoveItem(Tile curr)
        {
            Logger.Debug($"FSModelBase.RemoveItem id = {curr?.ID}");

            if (curr == null)
            {
                Logger.Debug("FSEdenModel.RemoveItem curr = null");
                return false;
            }

            //Exist case check.
            if (!tileEntityMap.ContainsKey(curr))
            {
                Logger.Debug("FSEdenModel.RemoveItem can't find curr, it may already be removed");
                return false;
            }
            // A tile found in no child list, such as root, gets a null parent from the default
            // pair's key, and the change is then marked on root instead.
            Entity entity = tileEntityMap.GetOrDefault(curr, null);
            Tile parent = childrenMap
                .FirstOrDefault((pair) => pair.Value.Contains(curr))
                .Key;

            Logger.Debug($"FSEdenModel.Remove {curr?.ID} from parent = {parent?.ID}");
            // Detaches curr from the first list holding it and drops its entity and image
            // tracking; RemoveChild then clears the whole subtree below it.
            foreach (var childlist in childrenMap.Values)
            {
                if (childlist.Remove(curr))
                {
                    TileInvalidated?.Invoke(curr);
                    tileEntityMap.Remove(curr);
                    imageUpdateManager.RemoveTile(curr);
                    break;
                }
            }
            RemoveChild(curr);

            TryNotifyDataChanged(parent ?? root);
            // The parent's Remove callback gets the removed entity only after the change has been
            // marked.
            parent?.Remove?.Invoke(entity);

            Logger.Debug($"FSModelBase RemoveItem return, id = " + curr?.ID);
            return true;
        }

        /// <summary>
        /// Depth-first: each child's subtree is purged before the child's entity and image tracking
        /// are dropped, and the parent's own map entry is removed only after the loop over its list
        /// ends.
        /// </summary>
        private void RemoveChild(Tile parent)
        {
            if (parent != null && childrenMap.ContainsKey(parent))
            {
                foreach (var child in childrenMap[parent])
                {
                    RemoveChild(child);
                    TileInvalidated?.Invoke(child);
                    tileEntityMap.Remove(child);
                    imageUpdateManager.RemoveTile(child);
                }
                childrenMap.Remove(parent);
            }
        }
        internal override bool MoveItem(Tile parent, Tile previous, Tile curr)
        {
            Logger.Debug($"FSEdenModel.MoveItem id = {curr?.ID}");

            if (parent == null && previous == null)
            {
                Logger.Debug("Error: parent and previous tiles are both null!");
            }

            // The current parent comes from curr's position in the tree, and previous, when given,
            // decides the target parent.
            Tile currParent = GetParent(curr);
            Tile displayParent = GetParent(previous);

            if (curr == null)
            {
                Logger.Debug("current item is null");
                return false;
            }

            // A previous that sits under another parent than the one passed makes the move fail.
            if (parent != null && previous != null && parent != displayParent)
            {
                Logger.Debug("cannot find previous in parent");
                return false;
            }

            if (currParent == null)
            {
                Logger.Debug("cannot find from parent");
                return false;
            }

            // Target parent is previous's parent, else the passed parent, else curr's own parent,
            // which makes the move a reorder.
            Tile displayParentOrFallack = displayParent ?? parent ?? currParent;

            if (displayParentOrFallack == currParent)
            {
                // Same-parent case: the index after previous is taken once curr is removed. With
                // A, B, C, D and A moved after C, removeIdx is 0, the list becomes B, C, D, C sits
                // at 1, A is inserted at 2 giving B, C, A, D, and Move(0, 2) is raised.
                int removeIdx = childrenMap[currParent].IndexOf(curr);
                childrenMap[currParent].Remove(curr);
                int index = previous == null ? 0 : childrenMap[currParent].IndexOf(previous) + 1;
                childrenMap[currParent].Insert(index, curr);
                TryNotifyDataChanged(currParent);
                currParent.Move?.Invoke(removeIdx, index);
                Logger.Debug($"FSModelBase.MoveItem done  from:{removeIdx} to:{index}");
            }
            else
            {
                // Cross-parent case: the target gets a list if it had none, both parents are
                // marked, and no Move callback fires; a previous missing from the target list
                // gives IndexOf -1, so curr goes first.
                if (!childrenMap.ContainsKey(displayParentOrFallack))
                {
                    childrenMap[displayParentOrFallack] = new List<Tile>();
                }
                childrenMap[currParent].Remove(curr);
                int index = previous == null ? 0 : childrenMap[displayParentOrFallack].IndexOf(previous) + 1;
                childrenMap[displayParentOrFallack].Insert(index, curr);
                TryNotifyDataChanged(currParent);
                TryNotifyDataChanged(displayParentOrFallack);
                Logger.Debug("FSModelBase.MoveItem done  from:" + currParent.ID + " to:" + displayParentOrFallack.ID);
            }
            return true;
        }
        /// <summary>
        /// Linear scan over every child list; returns null when the tile is no one's child, such as
        /// root or a removed tile.
        /// </summary>
        internal Tile GetParent(Tile item)
        {
            foreach (var pair in childrenMap)
            {
                if (pair.Value.Contains(item))
                {
                    return pair.Key;
                }
            }
            return null;
        }
        /// <summary>
        /// Passed to every tile created here; a tile still in the model is refilled from its stored
        /// entity, while a removed one is only logged.
        /// </summary>
        private void OnTileImageExistError(Tile tile)
        {
            Logger.Debug($"Request deal with image exist error of tile {tile.ID}");
            if (tileEntityMap.ContainsKey(tile))
            {
                Logger.Debug("Some image resource used by this tile is not existed!");
                UpdateItem(tile, tileEntityMap[tile]);
            }
            else
            {
                Logger.Error("This tile has been removed!");
            }
        }
        /// <summary>
        /// Called by ImageUpdateManager; the entity is read with the indexer, so the tile has to
        /// still be in tileEntityMap.
        /// </summary>
        private void OnTileUpdateNecessary(Tile tile)
        {
            Logger.Debug($"Request update of tile {tile.ID}");
            UpdateItem(tile, tileEntityMap[tile]);
        }
        /// <summary>
        /// Hands the finished URL to ImageUpdateManager, which was built with OnTileUpdateNecessary
        /// as its callback.
        /// </summary>
        internal override void NotifyDownloadDone(string url)
        {
            Logger.Debug("NotifyDownloadDone " + url);
            imageUpdateManager.NotifyUrlUpdate(url);
        }

        /// <summary>
        /// Returns null for a null tile or for one no longer in the model.
        /// </summary>
        internal override Entity MapEntity(Tile tile)
        {
            if (tile != null && tileEntityMap.TryGetValue(tile, out Entity entity))
            {
                return entity;
            }
            return null;
        }

        /// <summary>
        /// Unknown names return null. The launcher view model is rooted at root; both kinds observe
        /// this model, and later calls return the registered instance.
        /// </summary>
        internal FSViewModelBase GetViewModel(string strVmName)
        {
            switch (strVmName)
            {
                case "Launcher":
                    {
                        LauncherViewModel instance = Singleton.Resolve<LauncherViewModel>();
                        if (instance == null)
                        {
                            instance = new LauncherViewModel(this);
                            instance.SetRoot(root);
                            AddObserver(instance);
                            Singleton.Register(instance);
                        }
                        return instance;
                    }

                case "Accelerator":
                    {
                        AcceleratorViewModel instance = Singleton.Resolve<AcceleratorViewModel>();
                        if (instance == null)
                        {
                            instance = new AcceleratorViewModel(this);
                            AddObserver(instance);
                            Singleton.Register(instance);
                        }
                        return instance;
                    }

            }
            return null;
        }

        internal override IReadOnlyList<Tile> GetChildren(Tile parent)
        {
            return childrenMap.GetOrDefault(parent, null);
        }
        internal void SetGetURLHandler(GetPathHandler pathHandler)
        {
            PathHandler = pathHandler;
        }
        internal void SetImageSizeHandler(GetImageSizeHandler sizeHandler)
        {
            ImageSizeHandler = sizeHandler;
        }

        /// <summary>
        /// A null tile is ignored; otherwise the tile's own Selected callback handles the click.
        /// </summary>
        internal void OnItemClick(Tile tile)
        {
            if (tile == null) return;
            tile.Selected?.Invoke();
        }
    }
}
