/*
 * Manages the shared app list through two classes. HandlerManager is a process-wide singleton that
 * holds IReset listeners behind a lock and calls them back when a reset is raised. AppListManager
 * is a thin facade over one static AppListManagerST that all its instances share. Instances are
 * reference-counted: the first constructor creates the shared AppListManagerST, and the finalizer
 * that brings the count back to zero releases it. Every component call locks on that shared object
 * and forwards to it, so the calls only work while at least one instance is alive.
 */
using System;
using System.Collections.Generic;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.TV.Service.CoBA.Core
{

    /// <summary>
    /// Singleton registry of reset listeners; all access to the list is serialized by locking the
    /// list itself.
    /// </summary>
    public class HandlerManager
    {
        public static HandlerManager GetInstance()
        {
            return instance;
        }

        public void AddResetListener(IReset listener)
        {
            FSLogger.Debug("AddResetListener");
            lock (listReset)
            {
                listReset.Add(listener);
            }
        }

        public void RemoveResetListener(IReset listener)
        {
            FSLogger.Debug("RemoveResetListener");

            lock (listReset)
            {
                listReset.Remove(listener);
            }
        }

        /// <summary>
        /// The listeners are copied under the lock and called outside it. A callback can then add
        /// or remove listeners without changing the list being iterated, and no lock is held while
        /// outside code runs.
        /// </summary>
        internal void InvokeResetListener(ref List<String> list)
        {
            FSLogger.Debug("InvokeResetListener");
            List<IReset> resetList;

            lock (listReset)
            {
                resetList = new List<IReset>(listReset);
            }

            foreach (IReset iter in resetList)
            {
                iter.OnReset(list);
            }
        }

        /// <summary>
        /// Guarded by its own monitor in each method above.
        /// </summary>
        List<IReset> listReset = new List<IReset>();

        private static readonly HandlerManager instance = new HandlerManager();
    }

    public class AppListManager
    {
        /// <summary>
        /// The reset listener this instance registered, kept so that a later SetResetListener or
        /// the finalizer can unregister exactly this one.
        /// </summary>
        IReset listenerReset = null;
        /// <summary>
        /// Handle returned when this instance registered its app-change listener; removing the
        /// listener later requires this handle, not the listener itself.
        /// </summary>
        AppListManagerST.ObjChangeApp obj = null;
        /// <summary>
        /// Increments the shared instance count under autolock. Only the first instance creates the
        /// shared AppListManagerST.
        /// </summary>
        public AppListManager(IChangeApp listener = null)
        {
            lock (autolock)
            {
                cnt++;

                // GetInstance re-enters this constructor on the same thread, which is allowed
                // because Monitor locks are reentrant. For a first `new AppListManager()`, cnt
                // becomes 1, st is created, then the static instance is built and cnt becomes 2,
                // which skips this branch.
                if(cnt == 1)
                {
                    FSLogger.Debug("default new AppListManagerST()");

                    st = new AppListManagerST();
                    AppListManager.GetInstance();
                }

                FSLogger.Debug("AppListManager Constructor:" + cnt);

                if (listener != null)
                {
                    obj = st.AddAppChangeListener(listener);
                }
            }
        }

        /// <summary>
        /// Runs on the finalizer thread. It first unregisters this instance's listeners under the
        /// st lock, then decrements the count under autolock. The shared AppListManagerST is
        /// released only when the count returns to 0.
        /// </summary>
        ~AppListManager()
        {
            lock(st)
            {
                if(obj != null)
                {
                    st.RemoveAppChangeListener(obj);
                }

                if(listenerReset != null)
                {
                    st.RemoveResetListener(listenerReset);
                }
            }

            lock (autolock)
            {
                cnt--;

                FSLogger.Debug("AppListManager Destructor:" + cnt);

                if(cnt==0)
                {
                    st = null;
                }
            }
        }

        internal static readonly int MAX_TILE = 40;

        /// <summary>
        /// Creates the static instance lazily, with no lock of its own.
        /// </summary>
        public static AppListManager GetInstance()
        {
            if (instance == null)
                instance = new AppListManager(null);
            return instance;
        }

        /// <summary>
        /// Shared by all instances; every instance method below locks on it, so they assume it has
        /// been set by a constructor.
        /// </summary>
        private static AppListManagerST st = null;
        private static int cnt = 0;

        private static readonly object autolock = new object();

        /// <summary>
        /// Asserts that the caller's managed thread id equals the main thread id reported by
        /// BPIFactory.
        /// </summary>
        private void CheckMainThread()
        {
            FSLogger.Assert(global::System.Threading.Thread.CurrentThread.ManagedThreadId == BPIFactory.GetInstance().MainThreadID());
        }

        public void SetInitialFocusID(string CompID)
        {
            lock(st)
            {
                FSLogger.Error("SetInitiailFocusID :" + CompID);
                st.SetInitialFocusID(CompID);
            }
        }
        public bool AddComponent(string id, bool move = true, object userdata = null)
        {
            lock(st)
            {
                FSLogger.Error(string.Format("AddComponents id{0}, move{1}", id, move));
                bool ret = st.AddComponent(id, move, userdata);
                FSLogger.Debug(string.Format("AddComponents ret:{0}", ret));
                return ret;
            }
        }

        public Component InsertComponent(string previous, string id, bool move = true, object userdata = null)
        {
            lock(st)
            {
                FSLogger.Error(string.Format("InsertComponent previons:{0}, id:{1}, move:{2}", previous, id, move));
                Component comp = st.InsertComponent(previous, id, move, userdata);
                FSLogger.Debug("InsertComponent Comp.ID:"+comp?.ID);
                return comp;
            }
        }

        /// <summary>
        /// An id that CheckComponent does not find is logged and never forwarded to
        /// RemoveComponent.
        /// </summary>
        public void RemoveComponent(string id)
        {
            lock (st)
            {
                FSLogger.Error("RemoveComponent:" + id);
                if (st.CheckComponent(id))
                {
                    st.RemoveComponent(id);
                }
                else
                {
                    FSLogger.Error("Can't find " + id);
                }
            }
        }

        public void RenameComponent(String oldname, String newname)
        {
            lock (st)
            {
                FSLogger.Error("RenameComponent : " + oldname + " / " + newname);
                st.RenameComponent(oldname, newname);
            }
        }

        internal void MoveComponent(int from, int to)
        {
            lock (st)
            {
                FSLogger.Error(string.Format("MoveComponent from:{0}, to:{1}", from, to));
                st.MoveComponent(from, to);
            }
        }

        public enum Type { All, App, System };

        public List<string> Components()
        {
            lock(st)
            {
                FSLogger.Debug("Components");
                return st.Components();
            }
        }

        internal void GetLauncherComponenetCount(ref int count)
        {
            lock (st)
            {
                FSLogger.Debug("GetLauncherComponenetCount");
                st.GetLauncherComponenetCount(ref count);
            }
        }

        /// <summary>
        /// Replaces any app-change listener this instance registered earlier, so each instance
        /// holds at most one registration.
        /// </summary>
        internal void SetAppChangeListener(IChangeApp listener)
        {
            lock (st)
            {
                if(obj != null)
                {
                    st.RemoveAppChangeListener(obj);
                }
                obj = st.AddAppChangeListener(listener);
            }
        }

        /// <summary>
        /// Same replace-then-add pattern as SetAppChangeListener. The listener is stored so that
        /// the finalizer can remove it.
        /// </summary>
        internal void SetResetListener(IReset listener)
        {
            lock (st)
            {
                if(listenerReset != null)
                {
                    st.RemoveResetListener(listenerReset);
                }
                listenerReset = listener;
                st.AddResetListener(listener);
            }
        }

        public bool GetComponents(string id, ref List<Component> list)
        {
            lock (st)
            {
                FSLogger.Debug("GetComponents");
                return st.GetComponents(id, ref list, 9999);
            }
        }

        public bool CheckComponent(string id)
        {
            lock (st)
            {
                FSLogger.Debug("CheckComponent");
                return st.CheckComponent(id);
            }
        }

        public void SetFocusOnShow()
        {
            lock (st)
            {
                st.SetFocusOnShow();
            }
        }

        public void UpdateAll()
        {
            lock (st)
            {
                st.UpdateAll();
            }
        }

        internal void LoadApp()
        {
            lock (st)
            {
                st.LoadApp();
            }
        }

        public int VisibleChildCount(Type type)
        {
            lock (st)
            {
                return st.VisibleChildCount(type);
            }
        }

        internal void Preloading(string id)
        {
            lock (st)
            {
                st.Preloading(id);
            }
        }

        internal void UpdateAppLayer()
        {
            lock(st)
            {
                st.UpdateAppLayer();
            }
        }

        internal void UpdateEdenList()
        {
            lock(st)
            {
                st.UpdateEdenList();
            }
        }

        public void Finish()
        {
            lock(st)
            {
                st.Finish();
            }
        }

        /// <summary>
        /// Static and not synchronized; it forwards to AppListManagerST.Clear and leaves cnt and st
        /// unchanged.
        /// </summary>
        internal static void Clear()
        {
            AppListManagerST.Clear();
        }

        static AppListManager instance = null;
    }
}
