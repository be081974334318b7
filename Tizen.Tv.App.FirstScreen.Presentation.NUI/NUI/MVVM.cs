/*
 * Defines a two-stage observer chain. Models derived from FSModelBase push FSModelEventArgs to
 * their IModelObserver list. FSViewModelBase is one such observer: it keeps a reference to its
 * model and relays FSViewModelEventArgs to IViewModelObserver instances, of which FSViewBase is
 * the abstract view end. An observer only receives events sent after its AddObserver call. Models
 * also declare abstract tile operations (children, add, insert, update, remove, move, entity
 * mapping) for concrete models to implement.
 */
using System;
using System.Collections.Generic;

using Tizen.Tv.App.FirstScreen.Common;

namespace Tizen.Tv.App.FirstScreen.Presentation.NUI
{
    // FS View Model Event Args,
    internal class FSViewModelEventArgs : FSEventArgs
    {
        public TileViewModel Tile { get; private set; }
        public TileViewModel Parent { get; private set; }
        public int GroupIndex { get; private set; }
        public int ItemIndex { get; private set; }

        /// <summary>
        /// Params always gets three slots, with unused ones left null. GroupIndex and ItemIndex
        /// stay at -1 when the caller does not supply them.
        /// </summary>
        public FSViewModelEventArgs(FSEventArgs.FSEventType type, Object param1 = null, Object param2 = null, Object param3 = null,
                                    TileViewModel tile = null, TileViewModel parent = null, int groupIndex = -1, int itemIndex = -1)
            : base(type)
        {
            // Params
            Params = new Object[] { param1, param2, param3 };

            // Get a Specifics Args,
            this.Tile = tile;
            this.Parent = parent;
            this.GroupIndex = groupIndex;
            this.ItemIndex = itemIndex;
        }

    }

    // FS View Model Interface,
    internal interface IViewModelObserver
    {
        void OnNotify(FSViewModelEventArgs e);
    }

    // FS View Model,
    internal class FSViewModelBase : IModelObserver
    {
        protected FSModelBase refModel = null;
        protected List<IViewModelObserver> observers = new List<IViewModelObserver>();

        /// <summary>
        /// Only stores the model. The constructor does not subscribe to it, so model events reach
        /// OnNotify only after something calls model.AddObserver with this view model.
        /// </summary>
        public FSViewModelBase(FSModelBase model)
        {
            refModel = model;
        }

        /// <summary>
        /// Null observers are ignored. Duplicates are not checked, so an observer added twice is
        /// notified twice per event.
        /// </summary>
        internal void AddObserver(IViewModelObserver observer)
        {
            if (observer != null)
            {
                observers.Add(observer);
            }
        }

        /// <summary>
        /// Observers are called in the order they were added. The live list is walked in place
        /// rather than copied, unlike FSModelBase.Notify.
        /// </summary>
        protected void Notify(FSViewModelEventArgs e)
        {
            observers.ForEach(o => {
                if (o == null) return;
                o?.OnNotify(e);
            });
        }

        /// <summary>
        /// The default implementation ignores model events. Subclasses override it to turn them
        /// into FSViewModelEventArgs and pass them on with Notify.
        /// </summary>
        public virtual void OnNotify(FSModelEventArgs args) { }
    }

    // FS View,
    internal abstract class FSViewBase : IViewModelObserver
    {
        public abstract void OnNotify(FSViewModelEventArgs e);

        internal abstract void CreateViews(object parent);
        internal abstract void OnShow(bool withAni);
        internal abstract void OnHide();
        internal abstract Tile GetFocusedTile();
    };

    // FS Model Interface,
    internal interface IModelObserver
    {
        void OnNotify(FSModelEventArgs e);
    }

    // FS Model Base Class
    internal abstract class FSModelBase
    {
        protected List<IModelObserver> observers = new List<IModelObserver>();

        /// <summary>
        /// No null or duplicate check is made here. Null entries are skipped later, when Notify
        /// runs.
        /// </summary>
        public void AddObserver(IModelObserver observer)
        {
            observers.Add(observer);
        }

        /// <summary>
        /// List.Remove drops only the first matching entry, so an observer added twice stays
        /// subscribed once.
        /// </summary>
        public void RemoveObserver(IModelObserver observer)
        {
            observers.Remove(observer);
        }

        protected void Notify(FSModelEventArgs e)
        {
            // Iterating a snapshot lets observers add or remove observers inside their callback
            // without disturbing this loop. An observer added during a callback misses the current
            // event.
            List<IModelObserver> observersCpy = new List<IModelObserver> (observers);
            observersCpy.ForEach(o => {
                if (o == null) return;
                o?.OnNotify(e);
            });
        }

        internal abstract System.Collections.Generic.IReadOnlyList<Tile> GetChildren(Tile parent);
        internal abstract Tile AddItem(Tile parent, Tizen.Tv.App.FirstScreen.Presentation.Entity entity);
        internal abstract Tile InsertItem(Tile parent, Tile previous, Entity entity);
        internal abstract bool UpdateItem(Tile curr, Entity entity);
        internal abstract bool RemoveItem(Tile curr);
        internal abstract bool MoveItem(Tile parent, Tile previous, Tile curr);
        internal abstract Entity MapEntity(Tile tileObj);
        internal abstract void NotifyDownloadDone(string url);
    };
}
