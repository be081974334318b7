/*
 * Keeps a tree of tiles mirrored from back-end entities and tells observing view models which
 * parent tiles changed. The tree lives in childrenMap (each parent to its ordered children) beside
 * tileEntityMap (each tile to the entity last used to fill it), with a fixed root that only the
 * "s/firstscreen" entity may fill. Add, insert, update, move and remove calls edit both maps, then
 * record the affected parent in a pending set that is flushed as ModelDataChanged events while UI
 * updates are enabled. During start-up, children of the app and system layers are only pre-filled,
 * then filled together by a 10 ms timer once calls stop restarting it. Image errors and finished
 * downloads lead back into UpdateItem.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Tizen.NUI;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.Edenview.NUI
{
    /// <summary>
    /// FSEdenModel holds data and keeps data up-to-date with back-end. It also provides API for view
    /// model to access as well as notification mechanism.
    /// 
    /// It uses BPI as back-end, UI framework can use other service data. But strongly recommend BPI interface.
    /// 
    /// View model receives notifications and translates them into view layer events.
    /// </summary>
    internal partial class FSEdenModel : FSModelBase
    {
        /// <summary> Event which called when tile invalidated.
        /// This event should be emitted when UpdateItem or RemoveItem called. Because these functions will 
        /// change the image path. </summary>
        public event Action<Tile> TileInvalidated = null;
        /// <summary>
        /// Ordered children of each parent; a tile's parent is found by scanning these lists, and
        /// the first list holding it wins.
        /// </summary>
        private Dictionary<Tile, List<Tile>> childrenMap = new Dictionary<Tile, List<Tile>>();
        /// <summary>
        /// Entity last used to fill each tile; RemoveItem, MapEntity and OnTileImageExistError
        /// treat presence here as the tile still being live.
        /// </summary>
        private Dictionary<Tile, Entity> tileEntityMap = new Dictionary<Tile, Entity>();
        /// <summary>
        /// Parents with changes not yet announced; being a set, several edits under one parent give
        /// one event.
        /// </summary>
        private readonly HashSet<Tile> notifyChangedTiles = new HashSet<Tile>();
        private Tizen.TV.Service.CoBA.BPI.GetPathHandler PathHandler;
        private Tile root;
        private ImageUpdateManager imageUpdateManager;
        /// <summary>
        /// Tiles added under the app or system layer with only identity and visibility set, waiting
        /// for AddMissingItem to fill them.
        /// </summary>
        private List<Tile> skipAddItem = new List<Tile>();
        /// <summary>
        /// Created on demand by AddItem or UpdateItem and disposed by AddMissingItem, so null means
        /// no deferred fill is scheduled.
        /// </summary>
        private Timer updateTimer = null;
        /// <summary>
        /// While false, changes only pile up in notifyChangedTiles until EnableUiUpdate flushes
        /// them.
        /// </summary>
        private bool uiUpdateEnabled = false;

        public FSEdenModel()
        {
            // Every tile, the root included, is built with OnTileImageExistError, and the image
            // manager calls back OnTileUpdateNecessary, so both routes end in UpdateItem.
            imageUpdateManager = new ImageUpdateManager(OnTileUpdateNecessary);
            root = new Tile(OnTileImageExistError);
        }

        internal void EnableUiUpdate()
        {
            uiUpdateEnabled = true;
            // Flushes the parents recorded while updates were off.
            NotifyDataChanged();
        }

        internal void DisableUiUpdate()
        {
            uiUpdateEnabled = false;
        }

        /// <summary>
        /// Returns the new tile, the root when the first screen entity arrives without a parent, or
        /// null for a null entity or any other parentless entity.
        /// </summary>
        internal override Tile AddItem(Tile parent, Entity entity)
        {
            if (entity == null)
            {
                FSLogger.Debug("Error: parameter entity is null!");
                return null;
            }
            FSLogger.Debug("FSEdenModel.AddItem id = " + entity.ID + " to parent = " + (parent?.ID ?? "null"));
            if (parent == null)
            {
                if (entity.ID != "s/firstscreen")
                {
                    FSLogger.Error("Trying to add item " + entity.ID + " as root item");
                    return null;
                }
                // The root is filled in place and mapped, but no childrenMap list holds it and no
                // change is announced.
                parent = root;
                FillTile(parent, entity);
                tileEntityMap[parent] = entity;
                return root;
            }
            Tile tile;
            // A parent's list is created with its first child, so a parent with no entry simply
            // has no children yet.
            if (!childrenMap.TryGetValue(parent, out var children))
            {
                children = new List<Tile>();
                childrenMap[parent] = children;
            }
            tile = new Tile(OnTileImageExistError);
            if ((parent.ID == "s/app.layer" || parent.ID == "s/system.layer") && GUIDef.ADDITEM_SKIP_ON)
            {
                FSLogger.Debug("FSEdenModel.AddItem Skip");
                // Only identity and visibility are copied now; the tile is already appended, so it
                // holds its final slot among its siblings.
                PreFillTile(tile, entity);
                children.Add(tile);
                skipAddItem.Add(tile);
                lock (tileEntityMap)
                    tileEntityMap[tile] = entity;
                // Each held-back tile, as each update, restarts the 10 ms timer: the tiles are filled once
                // the start is done, before the show that its resume posts.
                if (updateTimer == null)
                {
                    updateTimer = new Timer(10);
                    updateTimer.Tick += AddMissingItem;
                }
                updateTimer.Start();
            }
            else
            {
                FillTile(tile, entity);
                children.Add(tile);
                lock (tileEntityMap)
                    tileEntityMap[tile] = entity;
                // Records the parent and announces it at once if UI updates are on.
                TryNotifyDataChanged(parent);
            }
            return tile;
        }

        private void TryNotifyDataChanged(Tile parent)
        {
            FSLogger.Debug("TryNotifyDataChanged");
            if (notifyChangedTiles.Contains(parent) == false)
                notifyChangedTiles.Add(parent);
            if (uiUpdateEnabled)
                NotifyDataChanged();
        }

        private void NotifyDataChanged()
        {
            FSLogger.Debug("NotifyDataChanged now");
            // The set is copied and cleared before any observer runs, so parents marked while
            // observers handle these events wait for the next flush instead of being lost by the
            // clear.
            var parents = notifyChangedTiles.ToArray();
            notifyChangedTiles.Clear();
            // Each parent gets one ModelDataChanged event carrying that tile, with -1 for both
            // indexes.
            foreach (var p in parents)
                Notify(new FSModelEventArgs(FSEventArgs.FSEventType.ModelDataChanged,
                                            null, null, null, null, p, -1, -1));
        }

        /// <summary>
        /// Unlike AddItem, a parentless first screen entity gets a new tile placed under the root
        /// rather than filling the root itself.
        /// </summary>
        internal override Tile InsertItem(Tile parent, Tile previous, Entity entity)
        {
            if (entity == null)
            {
                FSLogger.Debug("Error: parameter entity is null!");
                return null;
            }
            FSLogger.Debug("FSEdenModel.InsertItem id = " + entity.ID + " to parent = " + (parent?.ID ?? "null"));

            if (parent == null)
            {
                if (entity.ID != "s/firstscreen")
                {
                    FSLogger.Error("Trying to add item " + entity.ID + " as root item");
                    return null;
                }
                parent = root;
            }

            var tile = new Tile(OnTileImageExistError);
            FillTile(tile, entity);
            if (!childrenMap.TryGetValue(parent, out var children))
            {
                children = new List<Tile>();
                childrenMap[parent] = children;
            }
            int idx = children.IndexOf(previous);
            // A previous tile that is null or not under parent puts the new tile first; otherwise
            // it goes right after. With children [A, B, C] and previous B, IndexOf gives 1, so the
            // tile lands at 2: [A, B, X, C].
            idx = idx == -1 ? 0 : idx + 1;
            children.Insert(idx, tile);
            lock (tileEntityMap)
                tileEntityMap[tile] = entity;
            TryNotifyDataChanged(parent);
            return tile;
        }

        /// <summary>
        /// Timer tick handler that completes every deferred tile in one pass.
        /// </summary>
        private bool AddMissingItem(object source, Timer.TickEventArgs tickEventArgs)
        {
            using (new CheckTime("CT:AddMissingItem"))
            {
                foreach (var t in skipAddItem)
                {
                    FSLogger.Debug("Added ID : " + t.ID);
                    // A tile removed while waiting has lost its entity mapping and is skipped.
                    if (!tileEntityMap.TryGetValue(t, out var deferredEntity))
                        continue;
                    FillTile(t, deferredEntity);
                    // The parents are told once all are filled: a group is then built with all its
                    // tiles (the system group's composite tile makes its sub items only once).
                    notifyChangedTiles.Add(GetParent(t));
                }
                // Cleared only after the loop, so the list is not changed while it is being
                // walked.
                skipAddItem.Clear();
                if (uiUpdateEnabled)
                    NotifyDataChanged();
                if (updateTimer != null)
                {
                    // The timer is disposed and the field cleared, so a later UpdateItem makes a
                    // new one.
                    updateTimer.Stop();
                    updateTimer.Dispose();
                    updateTimer = null;
                }
                // Returning false from a Tizen NUI Tick handler also ends the ticking.
                return false;
            }
        }

        /// <summary>
        /// Refills an existing tile from entity and announces it; returns false for a null entity
        /// or tile, otherwise true.
        /// </summary>
        internal override bool UpdateItem(Tile curr, Entity entity)
        {
            if (entity == null)
            {
                FSLogger.Debug("Error: parameter entity is null!");
                return false;
            }
            FSLogger.Debug("FSModelBase.UpdateItem id = " + entity?.ID);

            //ATTENTION!! curr should be the Tile which is bound on UI widget.
            if (curr == null)
            {
                FSLogger.Debug("FSEdenModel.UpdateItem curr = null");
                return false;
            }

            // While tiles wait (deferred during the start), each update restarts the 10 ms timer,
            // so deferred tiles are filled only once updates stop arriving for that long. The start's
            // updates all reach here through the main loop, after the flag is off again. The updated
            // tile leaves the deferred list because it is filled right below.
            if (GUIDef.ADDITEM_SKIP_ON || skipAddItem.Count > 0)
            {
                if (updateTimer == null)
                {
                    updateTimer = new Timer(10);
                    updateTimer.Tick += AddMissingItem;
                }
                FSLogger.Debug("FSEdenModel.UpdateItem updateTimer start");
                updateTimer.Start();
                skipAddItem.Remove(curr);
            }
            FillTile(curr, entity);
            // The mapping is overwritten, so later image errors refill the tile from this newer
            // entity.
            tileEntityMap[curr] = entity;
            var parent = GetParent(curr);
            // Listeners see the tile invalidated before the parent's data-changed notice is
            // recorded.
            TileInvalidated?.Invoke(curr);
            TryNotifyDataChanged(parent);
            FSLogger.Debug("FSModelBase UpdateItem return, type = " + curr?.GetType().FullName);
            return true;
        }

        /// <summary>
        /// Removes a tile and its whole subtree; returns false for null or for a tile no longer
        /// mapped, so a second removal of the same tile is refused.
        /// </summary>
        internal override bool RemoveItem(Tile curr)
        {
            FSLogger.Debug("FSModelBase.RemoveItem id = " + curr?.ID);
            if (curr == null)
            {
                FSLogger.Debug("FSEdenModel.RemoveItem curr = null");
                return false;
            }

            if (!tileEntityMap.ContainsKey(curr))
            {
                FSLogger.Debug("FSEdenModel.RemoveItem can't find curr, it may already be removed");
                return false;
            }

            var entity = tileEntityMap.GetOrDefault(curr);
            // Looked up before the lists change, since the tile leaves its parent's list below.
            var parent = childrenMap.FirstOrDefault(pair => pair.Value.Contains(curr)).Key;

            FSLogger.Debug("FSEdenModel.Remove " + curr?.ID + " from parent = " + parent?.ID);
            // Only the first list holding the tile is edited; the root sits in no list, so
            // removing it drops only its descendants.
            foreach (var e in childrenMap.Values)
            {
                if (e.Remove(curr))
                {
                    TileInvalidated?.Invoke(curr);
                    tileEntityMap.Remove(curr);
                    imageUpdateManager.RemoveTile(curr);
                    break;
                }
            }
            RemoveChild(curr);
            // A tile with no parent reports the change on the root.
            TryNotifyDataChanged(parent ?? root);
            // The parent's Remove callback receives the removed entity after the change has been
            // recorded.
            parent?.Remove?.Invoke(entity);
            FSLogger.Debug("FSModelBase RemoveItem return, id = " + curr?.ID);
            return true;
        }

        /// <summary>
        /// Depth first: each child's own descendants go before the child is invalidated and
        /// unmapped, and the parent's childrenMap entry is dropped last; the tile passed in is left
        /// to the caller.
        /// </summary>
        private void RemoveChild(Tile parent)
        {
            if (parent == null || !childrenMap.ContainsKey(parent))
                return;

            var children = childrenMap[parent];
            foreach (var child in children)
            {
                RemoveChild(child);
                TileInvalidated?.Invoke(child);
                tileEntityMap.Remove(child);
                imageUpdateManager.RemoveTile(child);
            }
            childrenMap.Remove(parent);
        }

        /// <summary>
        /// Returns true once curr sits in its new slot; false when curr is null or has no parent,
        /// or when previous is given but is not under the given parent.
        /// </summary>
        internal override bool MoveItem(Tile parent, Tile previous, Tile curr)
        {
            FSLogger.Debug("FSEdenModel.MoveItem id = " + curr?.ID);
            if (parent == null && previous == null)
            {
                // Both null is only logged; the tile then moves to the front of its own parent.
                FSLogger.Debug("Error: parent and previous tiles are both null!");
            }

            var currParent = GetParent(curr);
            var previousParent = GetParent(previous);
            if (curr == null)
            {
                FSLogger.Debug("current item is null");
                return false;
            }
            if (parent != null && previous != null && parent != previousParent)
            {
                FSLogger.Debug("cannot find previous in parent");
                return false;
            }
            if (currParent == null)
            {
                FSLogger.Debug("cannot find from parent");
                return false;
            }
            // The target parent follows previous first, then the given parent, then curr's own
            // parent.
            var to = previousParent ?? parent ?? currParent;
            if (to == currParent)
            {
                int from = childrenMap[currParent].IndexOf(curr);
                childrenMap[currParent].Remove(curr);
                // The index of previous is read after curr is taken out, so it is curr's final
                // slot. Moving A after C in [A, B, C, D]: from is 0, the list becomes [B, C, D], C
                // sits at 1, toIdx is 2, giving [B, C, A, D] and Move(0, 2).
                int toIdx = previous == null ? 0 : childrenMap[currParent].IndexOf(previous) + 1;
                childrenMap[currParent].Insert(toIdx, curr);
                TryNotifyDataChanged(currParent);
                currParent.Move?.Invoke(from, toIdx);
                FSLogger.Debug("FSModelBase.MoveItem done  from:" + from + " to:" + toIdx);
                return true;
            }
            else
            {
                if (!childrenMap.ContainsKey(to))
                    childrenMap[to] = new List<Tile>();
                childrenMap[currParent].Remove(curr);
                // A previous not found in the target gives IndexOf -1, so curr goes first; across
                // parents no Move callback is raised, only the two change notices.
                int toIdx = previous == null ? 0 : childrenMap[to].IndexOf(previous) + 1;
                childrenMap[to].Insert(toIdx, curr);
                TryNotifyDataChanged(currParent);
                TryNotifyDataChanged(to);
                FSLogger.Debug("FSModelBase.MoveItem done  from:" + currParent.ID + " to:" + to.ID);
                return true;
            }
        }

        /// <summary>
        /// Linear scan of every child list; returns null for the root or any tile held by no list.
        /// </summary>
        internal Tile GetParent(Tile item)
        {
            foreach (var p in childrenMap)
            {
                if (p.Value.Contains(item))
                    return p.Key;
            }

            return null;
        }

        /// <summary>
        /// Image-error callback of each tile: a still-mapped tile is refilled from its stored
        /// entity through UpdateItem, which also invalidates it and notifies its parent; a removed
        /// one is only logged.
        /// </summary>
        private void OnTileImageExistError(Tile tile)
        {
            FSLogger.Debug("Request deal with image exist error of tile " + tile.ID);
            if (tileEntityMap.ContainsKey(tile))
            {
                FSLogger.Debug("Some image resource used by this tile is not existed!");
                UpdateItem(tile, tileEntityMap[tile]);
            }
            else
            {
                FSLogger.Error("This tile has been removed!");
            }
        }

        private void OnTileUpdateNecessary(Tile tile)
        {
            FSLogger.Debug("Request update of tile " + tile.ID);
            // The entity is read with the indexer, so the tile must still be mapped or
            // KeyNotFoundException is thrown.
            UpdateItem(tile, tileEntityMap[tile]);
        }

        internal override void NotifyDownloadDone(string url)
        {
            FSLogger.Debug("NotifyDownloadDone " + url);
            // Passes the URL to the image manager, whose callback set in the constructor is
            // OnTileUpdateNecessary.
            imageUpdateManager.NotifyUrlUpdate(url);
        }

        internal override Entity MapEntity(Tile tile)
        {
            // Null for a null tile or one that is not mapped, such as a removed tile.
            if (tile != null && tileEntityMap.TryGetValue(tile, out var entity))
                return entity;
            return null;
        }

        /// <summary>
        /// Each view model is made once, added as an observer of this model so it receives the
        /// change events, and kept in Singleton; later calls return that instance. Only the
        /// launcher is given the root. Any other name yields null.
        /// </summary>
        internal FSViewModelBase GetViewModel(string strVmName)
        {
            switch (strVmName)
            {
                case "Launcher":
                    {
                        var vm = Singleton.Resolve<LauncherViewModel>();
                        if (vm == null)
                        {
                            vm = new LauncherViewModel(this);
                            vm.SetRoot(root);
                            AddObserver(vm);
                            Singleton.Register<LauncherViewModel>(vm);
                        }
                        return vm;
                    }
                case "Accelerator":
                    {
                        var vm = Singleton.Resolve<AcceleratorViewModel>();
                        if (vm == null)
                        {
                            vm = new AcceleratorViewModel(this);
                            AddObserver(vm);
                            Singleton.Register<AcceleratorViewModel>(vm);
                        }
                        return vm;
                    }
            }

            return null;
        }

        internal override IReadOnlyList<Tile> GetChildren(Tile parent)
        {
            // The stored List itself is handed out as a read-only view, so later edits to the tree
            // show through it.
            return childrenMap.GetOrDefault(parent);
        }

        internal void SetGetURLHandler(GetPathHandler pathHandler)
        {
            PathHandler = pathHandler;
        }

        internal void OnItemClick(Tile tile)
        {
            // Null is ignored; otherwise the tile's own Selected callback runs.
            if (tile == null)
                return;

            tile.Selected?.Invoke();
        }

        /// <summary>
        /// Clears the tile and sets just its ID, class, instance and visibility, enough to hold its
        /// place until a full fill.
        /// </summary>
        private void PreFillTile(Tile tile, Entity entity)
        {
            FSLogger.Debug("PreFillTile Enter, id = " + entity?.ID);
            if (tile == null || entity == null)
            {
                FSLogger.Debug("NULL Tile or Entity, Do nothing.");
            }
            else
            {
                tile.Clear();
                tile.ID = entity.ID;
                tile.ClassID = entity.ClassID;
                tile.InstanceID = entity.InstanceID;
                tile.Visible = entity.Visible;
            }
        }
    }
}
