/*
 * Gives each caller its own handle to one shared AppListManagerST and forwards the handle's
 * instance calls to it. The shared object comes from the forkALM factory. A static counter guarded
 * by autolock tracks live handles: the constructor that raises it to 1 creates the shared object,
 * and the finalizer that drops it to 0 releases it. Each handle records the listeners it
 * registered so its finalizer can unregister them. SetInstanceImpl has to run before the first
 * handle is constructed, because the constructor invokes forkALM.
 */
using System;
using System.Collections.Generic;

namespace Tizen.Tv.App.FirstScreen.Components
{
    public class AppListManager
    {
        /// <summary>
        /// Used as the filter argument of VisibleChildCount.
        /// </summary>
        public enum Type
        {
            All,
            App,
            System
        }

        public static readonly int MAX_TILE = 40;

        /// <summary>
        /// Shared by all handles; it is set while cnt, the number of handles constructed and not
        /// yet finalized, is above zero.
        /// </summary>
        private static AppListManagerST st = null;
        private static int cnt = 0;
        private static readonly object autolock = new object();
        public static ForkAppListManagerInstance forkALM;
        private IReset listenerReset = null;
        /// <summary>
        /// Handle returned by AddAppChangeListener; removal takes this handle rather than the
        /// listener itself.
        /// </summary>
        private AppListManagerST.ObjChangeApp obj = null;

        public AppListManager(IChangeApp listener = null)
        {
            lock (autolock)
            {
                // Only the step from 0 to 1 creates st, so later handles reuse the same instance;
                // once cnt returns to 0, the next handle gets a fresh one from forkALM.
                cnt++;
                if (cnt == 1)
                {
                    st = forkALM();
                }
                Common.Logger.Debug("AppListManager Constructor:" + cnt);

                if (listener != null)
                {
                    obj = st.AddAppChangeListener(listener);
                }
            }
        }

        /// <summary>
        /// Runs only when the garbage collector finalizes this handle, so unregistering and the
        /// count drop happen at an unpredictable time, not when the caller stops using it.
        /// </summary>
        ~AppListManager()
        {
            lock (autolock)
            {
                if (obj != null)
                {
                    st.RemoveAppChangeListener(obj);
                }
                if (listenerReset != null)
                {
                    st.RemoveResetListener(listenerReset);
                }
                cnt--;
                Common.Logger.Debug("AppListManager Destructor:" + cnt);
                if (cnt == 0)
                {
                    // Dropping the reference means the next constructor calls forkALM again
                    // instead of reusing the old instance.
                    st = null;
                }
            }
        }

        public static void SetInstanceImpl(ForkAppListManagerInstance func)
        {
            forkALM = func;
        }

        public static void Clear()
        {
            AppListManagerST.Clear();
        }

        public bool AddComponent(string id, bool move = true, object userdata = null)
        {
            Common.Logger.Error(string.Format("AddComponents id{0}, move{1}", id, move));
            bool ret = st.AddComponent(id, move, userdata);
            Common.Logger.Debug(string.Format("AddComponents ret:{0}", ret));
            return ret;
        }

        /// <summary>
        /// AddComponentAfterCreation
        /// </summary>
        public Component InsertComponent(string previous, string id, bool move = true, object userdata = null)
        {
            Common.Logger.Error(string.Format("InsertComponent previons:{0}, id:{1}, move:{2}", previous, id, move));
            Component comp = st.InsertComponent(previous, id, move, userdata);
            Common.Logger.Debug(string.Format("InsertComponent Comp.ID:{0}", comp?.ID));
            return comp;
        }
        public void RemoveComponent(string id)
        {
            Common.Logger.Error(string.Format("RemoveComponent:{0}", id));
            // Checks existence first, so an unknown id is only logged and is not passed to
            // st.RemoveComponent.
            if (st.CheckComponent(id))
            {
                st.RemoveComponent(id);
            }
            else
            {
                Common.Logger.Error(string.Format("Can't find {0}", id));
            }
        }

        public void RenameComponent(string oldname, string newname)
        {
            Common.Logger.Error(string.Format("RenameComponent : {0} / {1}", oldname, newname));
            st.RenameComponent(oldname, newname);
        }

        public void MoveComponent(int from, int to)
        {
            Common.Logger.Error(string.Format("MoveComponent from:{0}, to:{1}", from, to));
            st.MoveComponent(from, to);
        }

        /// <summary>
        /// Component 리스트를 가져온다.
        /// </summary>
        public List<string> Components()
        {
            Common.Logger.Debug("Components");
            return st.Components();
        }

        /// <summary>
        /// LM의 Component 갯수를 가져온다.
        /// </summary>
        public void GetLauncherComponenetCount(ref int count)
        {
            Common.Logger.Debug("GetLauncherComponenetCount");
            // count is passed by reference so st can write its value into the caller's variable.
            st.GetLauncherComponenetCount(ref count);
        }

        /// <summary>
        /// Component 리스트를 가져온다.
        /// </summary>
        public bool GetComponents(string id, ref List<Component> list)
        {
            Common.Logger.Debug("GetComponents");
            return st.GetComponents(id, ref list);
        }

        public bool CheckComponent(string id)
        {
            Common.Logger.Debug("CheckComponent");
            return st.CheckComponent(id);
        }

        public void SetAppChangeListener(IChangeApp listener)
        {
            // Unregisters the earlier registration, so each handle has at most one change listener
            // registered through it.
            if (obj != null)
            {
                st.RemoveAppChangeListener(obj);
            }
            obj = st.AddAppChangeListener(listener);
        }

        public void SetResetListener(IReset listener)
        {
            // Same replacement rule as SetAppChangeListener; here the listener itself is kept
            // because removal takes it directly.
            if (listenerReset != null)
            {
                st.RemoveResetListener(listenerReset);
            }
            listenerReset = listener;
            st.AddResetListener(listener);
        }

        public void LoadApp()
        {
            st.LoadApp();
        }

        public void Preloading(string id)
        {
            st.Preloading(id);
        }

        public void SetFocusOnShow()
        {
            st.SetFocusOnShow();
        }

        public void UpdateAll()
        {
            st.UpdateAll();
        }

        public void UpdateAppLayer()
        {
            st.UpdateAppLayer();
        }

        public int VisibleChildCount(Type type)
        {
            return st.VisibleChildCount(type);
        }
    }
}
