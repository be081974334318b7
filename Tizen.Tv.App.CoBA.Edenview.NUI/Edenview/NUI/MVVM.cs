/*
 * Implements a small observer-based model/view-model/view layer, plus a registry that holds one
 * instance per type. A model base keeps a list of IModelObserver and pushes FSModelEventArgs to
 * them. The view-model base implements IModelObserver, keeps a reference to its model, and pushes
 * FSViewModelEventArgs to its own IViewModelObserver list. View bases receive those view-model
 * events. Both event-args kinds carry an event type, a tile and its parent, and group and item
 * indices, where -1 means the index was not given.
 */
using System;
using System.Collections.Generic;
using Tizen.TV.Service.CoBA.Common;
using BPI = Tizen.TV.Service.CoBA.BPI;

namespace Tizen.Tv.App.CoBA.Edenview.NUI
{
    /// <summary>
    /// Carries an event type and an untyped parameter array. ToString prints the array length, or
    /// nothing after "Param Len=" when Params is null.
    /// </summary>
    internal abstract class FSEventArgs : System.EventArgs
    {
        public enum FSEventType
        {
            ModelDataChanged,
            ViewModelInsertItem,
            ViewModelUpdateItem,
            ViewModelRemoveItem,
            ViewModelCancelMoveItem,
            ViewModelInsertGroup,
            ViewModelUpdateGroup,
            ViewModelRemoveGroup,
            ViewModelDiffFinished,
            ViewModelReset,
            ViewModelFocusableChange,
        }

        public FSEventType Type { get; private set; }
        public object[] Params { get; protected set; }

        public FSEventArgs(FSEventType type, params object[] args)
        {
            this.Type = type;
            this.Params= args;
        }

        public override string ToString()
        {
            return "Type=" + Type.ToString() + ", Param Len=" + Params?.Length;
        }
    }

    internal class FSModelEventArgs : FSEventArgs
    {
        public Tile Tile { get; private set; }
        public Tile Parent { get; private set; }

        //Valid when type is ViewModel~~~Group Event
        public int GroupIndex { get; private set; }

        //valid when type is ViewModel~~~Item Event
        public int ItemIndex { get; private set; }

        /// <summary>
        /// Passes null to the base and then replaces Params with a fixed three-slot array. Params
        /// therefore always has length 3, and unused slots are null. Group and item indices stay -1
        /// unless a caller supplies them.
        /// </summary>
        public FSModelEventArgs(FSEventType type,
            object param1 = null, object param2 = null, object param3 = null,
            Tile tile = null, Tile parent = null, int groupIndex = -1, int itemIndex = -1) : base(type, null)
        {
            this.Params = new object[] { param1, param2, param3 };
            this.Tile = tile;
            this.Parent = parent;
            this.GroupIndex = groupIndex;
            this.ItemIndex = itemIndex;
        }
    }

    internal class FSViewModelEventArgs : FSEventArgs
    {
        public TileViewModel Tile { get; private set; }
        public TileViewModel Parent { get; private set; }

        //Valid when type is ViewModel~~~Group Event
        public int GroupIndex { get; private set; }

        //valid when type is ViewModel~~~Item Event
        public int ItemIndex { get; private set; }

        /// <summary>
        /// Mirrors FSModelEventArgs but refers to view-model tiles. Params is always a
        /// three-element array, and indices that are not given stay -1.
        /// </summary>
        public FSViewModelEventArgs(FSEventType type,
            object param1 = null, object param2 = null, object param3 = null,
            TileViewModel tile = null, TileViewModel parent = null, int groupIndex = -1, int itemIndex = -1) : base(type, null)
        {
            this.Params = new object[] { param1, param2, param3 };
            this.Tile = tile;
            this.Parent = parent;
            this.GroupIndex = groupIndex;
            this.ItemIndex = itemIndex;
        }
    }

    internal abstract class FSModelBase
    {
        /// <summary>
        /// Duplicates and nulls can be added through AddObserver. Notify skips nulls, and a
        /// duplicate is notified once per entry.
        /// </summary>
        protected List<IModelObserver> observers = new List<IModelObserver>();

        internal abstract IReadOnlyList<Tile> GetChildren(Tile parent);

        internal abstract Tile AddItem(Tile parent, BPI.Entity entity);
        internal abstract Tile InsertItem(Tile parent, Tile previous, BPI.Entity entity);
        internal abstract bool UpdateItem(Tile curr, BPI.Entity entity);
        internal abstract bool RemoveItem(Tile curr);
        internal abstract bool MoveItem(Tile parent, Tile previous, Tile curr);

        internal abstract BPI.Entity MapEntity(Tile tileObj);
        internal abstract void NotifyDownloadDone(string url);

        public void AddObserver(IModelObserver observer) => observers.Add(observer);
        public void RemoveObserver(IModelObserver observer) => observers.Remove(observer);
        protected void Notify(FSModelEventArgs e)
        {
            // Iterates a copy, so an observer that adds or removes observers inside OnNotify does
            // not change the list being enumerated.
            List<IModelObserver> clone = new List<IModelObserver>(observers);
            clone.ForEach(o => { if (o == null) return; o.OnNotify(e); });
        }
    }
    internal abstract class FSViewBase : IViewModelObserver
    {
        public abstract void OnNotify(FSViewModelEventArgs e);

        internal abstract void CreateViews(object parent);
        internal abstract void OnShow(bool withAni);
        internal abstract void OnHide();
        internal abstract Tile GetFocusedTile();
    }

    internal class FSViewModelBase : IModelObserver
    {
        protected FSModelBase refModel = null;
        protected List<IViewModelObserver> observers = new List<IViewModelObserver>();

        public FSViewModelBase(FSModelBase model)
        {
            this.refModel = model;
        }
        internal void AddObserver(IViewModelObserver observer)
        {
            // Null observers are dropped here, unlike in the model's AddObserver.
            if (observer != null)
            {
                observers.Add(observer);
            }
        }
        internal void RemoveObserver(IViewModelObserver observer) => observers.Remove(observer);
        protected void Notify(FSViewModelEventArgs e)
        {
            // Observers are called in the order they were added.
            observers.ForEach(o => { if (o == null) return; o.OnNotify(e); });
        }

        /// <summary>
        /// The default does nothing; subclasses override it to react to model events.
        /// </summary>
        public virtual void OnNotify(FSModelEventArgs args)
        {
        }
    }

    internal static class Singleton
    {
        /// <summary>
        /// Keyed by the generic type argument, not by the object's runtime type. For example,
        /// Register&lt;Base&gt;(derivedObj) is found only by Resolve&lt;Base&gt;(), not by
        /// Resolve&lt;Derived&gt;().
        /// </summary>
        static Dictionary<Type, object> singletonMap = new Dictionary<Type, object>();
        internal static bool Register<T>(T obj) where T : class
        {
            var type = typeof(T);
            // The first registration wins. A second Register for the same type keeps the stored
            // instance and returns false.
            if (singletonMap.ContainsKey(type))
            {
                FSLogger.Debug("Type is Already Registered. Type = " + type.Name);
                return false;
            }
            else
            {
                singletonMap[type] = obj;
                return true;
            }
        }
        internal static T Resolve<T>() where T : class
        {
            object obj = null;
            if (singletonMap.TryGetValue(typeof(T), out obj) == false)
            {
                FSLogger.Debug("No Instance Found. Type = " + typeof(T).Name);
            }

            // Returns null when nothing is registered under T. Otherwise it returns the object
            // stored by Register<T>.
            return obj as T;
        }
    }
}
