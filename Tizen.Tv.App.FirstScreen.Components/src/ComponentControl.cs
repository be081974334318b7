/*
 * Manages the child components of one component. A cache supplies the ordered list of child ids,
 * and Load either creates the children when there are none or reconciles the existing children
 * against the list. Children can be created in four ways: through the shared ComponentThreadPool,
 * on a new thread, on a background task, or inline on the calling thread. Except for the
 * thread-pool path, the allocated list is then passed to CbThreadAllocForMainThread, either queued
 * through EventManager or called directly, and the children are added one at a time with a short
 * yield between them. listComponent is the state that every path reads and writes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Common.Util;
using Tizen.Tv.App.FirstScreen.Presentation;

namespace Tizen.Tv.App.FirstScreen.Components
{
    /// <summary>
    /// A fixed cache: GetItems always succeeds and always reports the system layer id followed by
    /// the app layer id.
    /// </summary>
    public class CompFirstScreenCache : ComponentCache
    {
        public override bool GetItems(out string[] items)
        {
            items = new string[]
            {
                ComponentSystemLayer.CLASS_ID,
                ComponentAppLayer.CLASS_ID,
            };
            return true;
        }
    }

    /// <summary>
    /// Bound to one owning component (m_component). Every child it creates gets m_component as its
    /// parent and is tracked in listComponent.
    /// </summary>
    public class ComponentControl
    {
        /// <summary>
        /// define improve performance method
        /// </summary>
        private static readonly int CONFIG_IMPROVE_PERFORMANCE = 1;

        /// <summary>
        /// Children in display order. At the end of a reload that started with children, this list
        /// is replaced by a newly sorted list, so a reference taken earlier does not see the new
        /// order.
        /// </summary>
        public List<Component> listComponent = new List<Component>();
        private ComponentCache m_list = null;
        /// <summary>
        /// Node of the parent component, read once at construction. It stays null when the
        /// component has no parent.
        /// </summary>
        private Object m_parentNode = null;
        protected Component m_component = null;

        /// <summary>
        /// component must not be null, because its Parent is read here.
        /// </summary>
        public ComponentControl(Component component, ComponentCache list)
        {
            m_component = component;
            m_list = list;
            if (component.Parent != null)
            {
                m_parentNode = component.Parent.Node;
            }
        }

        public void GenerateItem()
        {
            m_component.AddItem();
        }

        /// <summary>
        /// Only a tracked child is dropped and torn down with RemoveChildAll. A child that is not
        /// in listComponent is ignored.
        /// </summary>
        public void RemoveChild(Component child)
        {
            if (listComponent.Contains(child))
            {
                listComponent.Remove(child);
                child.RemoveChildAll();
            }
        }

        /// <summary>
        /// The default looks the class up in the ComponentManager registry. That lookup returns
        /// null when the class is not registered or when creation throws, and callers here log and
        /// skip null results.
        /// </summary>
        protected virtual Component Alloc(string id, Component parent)
        {
            return Singleton<ComponentManager>.GetInstance().Instance(id, parent);
        }

        /// <summary>
        /// When the shared ComponentThreadPool is enabled, it takes the ids and useThread is
        /// ignored. Otherwise useThread starts a new thread running ThreadAlloc. Without useThread,
        /// ThreadAlloc runs fully synchronously when the current thread is the main thread reported
        /// by BPI, and in its background-task mode on any other thread. Load always passes false
        /// for useThread.
        /// </summary>
        public void RequestCreateSubComponents(string[] ids, bool useThread)
        {
            if (Singleton<ComponentThreadPool>.GetInstance().Enable())
            {
                Logger.Debug("CASE1:" + m_component.ID);
                Singleton<ComponentThreadPool>.GetInstance().AddComponents(m_component, ids);
            }
            else
            {
                if (useThread)
                {
                    Logger.Debug("CASE2:" + m_component.ID);
                    if (m_component.ID == "s/source")
                    {
                        Logger.Debug("CHECK");
                    }
                    // ThreadAlloc is called here without sync, so the allocation itself still runs
                    // in Task.Run. This thread only starts that task and returns at the first
                    // await.
                    System.Threading.Thread thread = new System.Threading.Thread(unused => ThreadAlloc(ids));
                    thread.Start();

                    Logger.Debug("DEBUG");
                }
                else
                {
                    Logger.Debug($"CASE3:{m_component.ID}");
                    if (System.Threading.Thread.CurrentThread.ManagedThreadId == BPI.GetInstance().MainThreadID())
                    {
                        ThreadAlloc(ids, true);
                    }
                    else
                    {
                        ThreadAlloc(ids);
                    }
                }
            }
        }
        /// <summary>
        /// Alloc instance component
        /// </summary>
        private void Alloc(string[] ids, List<Component> list)
        {
            // Allocates each id in order with m_component as the parent and appends each success
            // to the caller's list. Ids that fail are logged and skipped, so the list can end up
            // shorter than ids. Nothing is added to listComponent here.
            using (new CheckTime($"ThreadAlloc Child Component:{m_component.ID}"))
            {
                foreach (string id in ids)
                {
                    Logger.Debug($"Load {((m_component.Parent != null) ? m_component.Parent.ID : "NULL")} -> {id}");
                    Component component = null;
                    component = Alloc(id, m_component);
                    if (component == null)
                    {
                        Logger.Debug("            > Can not alloc id : " + id);
                    }
                    else
                        list.Add(component);
                }
            }
        }
        /// <summary>
        /// With sync false, allocation runs on a thread-pool task and the result is queued with
        /// high priority to CbThreadAllocForMainThread through EventManager.Send. With sync true,
        /// both steps run directly on the calling thread. In both cases the payload is this control
        /// as userdata and the list as param[0].
        /// </summary>
        private async void ThreadAlloc(string[] ids, bool sync = false)
        {
            List<Component> list = new List<Component>();
            using (new CheckTime($"ThreadAlloc {m_component.ID}, sync:{sync}"))
            {
                if (!sync)
                {
                    await Task.Run(() =>
                    {
                        Alloc(ids, list);
                    });
                }
                else
                {
                    Alloc(ids, list);
                }
            }
            if (!sync)
            {
                EventManager.Send(CbThreadAllocForMainThread, new EventManager.Object(this, new object[] { list }), EventManager.Priority.High);
            }
            else
            {
                CbThreadAllocForMainThread(new EventManager.Object(this, new object[] { list }));
            }
        }

        /// <summary>
        /// Unpacks the payload in the exact layout that ThreadAlloc builds: the control from
        /// userdata and the component list from param[0].
        /// </summary>
        private static void CbThreadAllocForMainThread(EventManager.Object obj)
        {
            ComponentControl ctrl = (ComponentControl)obj.userdata;
            using (new CheckTime($"CbThreadAllocForMainThread:{ctrl.m_component.ID}"))
            {
                List<Component> list = (List<Component>)(obj.param[0]);
                ctrl.ThreadAllocForMainThread(list);
            }
        }

        /// <summary>
        /// Does nothing if children already exist, and skips a child whose id a reload added
        /// during a yield, so neither a second request nor a reload can add duplicates.
        /// </summary>
        private async void ThreadAllocForMainThread(List<Component> list)
        {
            using (new CheckTime($"ThreadAllocForMainThread {m_component.ID}, cnt:{list.Count}"))
            {
                if (listComponent.Count > 0)
                    return;

                // Each child is added, announced through OnAddComponent and started with Run(0).
                // Task.Delay(1) then returns control to the caller before the next child, so other
                // work can run between children.
                foreach (var comp in list)
                {
                    Logger.Debug("listComp: " + comp.ID);
                    // A reload during the yield may have made this child already; the copy is let go.
                    if (listComponent.Exists(item => item.ID.Equals(comp.ID)))
                    {
                        comp.RemoveChildAll();
                        continue;
                    }
                    listComponent.Add(comp);
                    OnAddComponent(comp);
                    comp.Run(0);
                    await Task.Delay(1);
                    // If listComponent was emptied during the yield, the remaining components in
                    // list are neither added nor run.
                    if (listComponent.Count == 0)
                    {
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Hook called for each child right after it joins listComponent and before it is run. It
        /// does nothing by default.
        /// </summary>
        public virtual void OnAddComponent(Component comp)
        {

        }

        /// <summary>
        /// Returns false when there is no cache, when the cache reports failure, or when it yields
        /// null ids. Otherwise it returns true, even if some ids could not be allocated. With no
        /// children yet, inline creation runs each child with syncCount - 1, so Load(2) starts its
        /// children with Run(1). Load(0) takes the asynchronous request path instead.
        /// </summary>
        public virtual bool Load(int syncCount=0)
        {
            if (m_list == null)
            {
                return false;
            }

            using (new CheckTime($"ComponentControl::Load:{m_component.ID}, syncCount:{syncCount}, listComp.Count:{listComponent.Count}"))
            {
                string[] ids;

                if (!m_list.GetItems(out ids))
                    return false;

                if (ids == null)
                    return false;

                Logger.Debug($"GetItem:ids:{m_component.ID}, {ids.Length}");
                if (listComponent.Count == 0)
                {
                    if (CONFIG_IMPROVE_PERFORMANCE == 1 && syncCount <= 0)
                        RequestCreateSubComponents(ids, false);
                    else
                    {
                        foreach (string id in ids)
                        {
                            Logger.Debug($"Load {((m_component.Parent != null) ? m_component.Parent.ID : "NULL")} -> {id}");
                            Component component = Alloc(id, m_component);
                            if (component == null)
                            {
                                Logger.Debug("            > Can not alloc id : " + id);
                            }
                            else
                            {
                                listComponent.Add(component);
                                OnAddComponent(component);
                                component.Run(syncCount - 1);
                            }
                        }
                    }
                }
                else
                {
                    // Reconcile step 1: collect the children whose id is no longer in ids. They
                    // are removed afterwards through the owning component, not while listComponent
                    // is being enumerated.
                    List<Component> list = new List<Component>();

                    foreach (Component child in listComponent)
                    {
                        bool bFinded = false;
                        foreach (string id in ids)
                        {
                            if (child.ID.Equals(id))
                            {
                                bFinded = true;
                                break;
                            }
                        }
                        if (!bFinded)
                        {
                            Logger.Debug($"          remove");
                            list.Add(child);
                        }
                    }

                    try
                    {
                        for (int idx = list.Count - 1; idx >= 0; idx--)
                        {
                            Logger.Debug(@"          remove -> List idx :" + idx);
                            m_component.RemoveChild(list[idx]);
                        }
                        list.Clear();
                    }
                    catch (Exception e)
                    {
                        Logger.Exception(e);
                        throw e;
                    }

                    foreach (Component child in listComponent)
                    {
                        Logger.Debug("QQQQQ1 : " + child.ID);
                    }

                    // count is the number of children left after removals and before new ones are
                    // allocated. When every old child was removed, count is 0 and the reorder is
                    // skipped, because the new children were appended in ids order anyway.
                    int count = listComponent.Count();

                    // Step 2: allocate every id that has no child with an equal ID and start it
                    // with Run(). Example: children [a,b,c] and ids [c,d,a] remove b and add d,
                    // giving [a,c,d] with count 2.
                    foreach (string id in ids)
                    {
                        Component component = listComponent.Find(item => item.ID.Equals(id));
                        if (component == null)
                        {
                            component = Alloc(id, m_component);
                            if (component == null)
                            {
                                Logger.Debug("            > Can not alloc id : " + id);
                            }
                            else
                            {
                                Logger.Debug("                  new : " + id);
                                listComponent.Add(component);
                                OnAddComponent(component);
                                component.Run();
                            }
                        }
                    }

                    // Step 3: when the sizes still differ, both lists are logged. With more
                    // children than ids, each id cancels one child with that ID, and the leftover
                    // children are removed through the owning component. With fewer children, for
                    // example after an id failed to allocate, the mismatch is only logged.
                    if (ids.Length != listComponent.Count)
                    {
                        foreach (var id in ids)
                        {
                            Logger.Debug($"  ID1:{id}");
                        }
                        foreach (var comp in listComponent)
                        {
                            Logger.Debug($"  ID2:{comp.ID}");
                        }

                        if (ids.Length < listComponent.Count)
                        {
                            List<Component> temp = new List<Component>();
                            foreach (var comp in listComponent)
                            {
                                temp.Add(comp);
                            }

                            foreach (var id in ids)
                            {
                                int index = temp.FindIndex(item => item.ID == id);
                                if (index >= 0)
                                    temp.RemoveAt(index);
                            }

                            foreach (var comp in temp)
                            {
                                Logger.Debug($" RemoveComponent:{comp.ID}");
                                m_component.RemoveChild(comp);
                            }


                        }
                        else if (ids.Length == listComponent.Count)
                        {
                            Logger.Error("If you look at this log, please check which component has been removed.");
                        }
                        else
                        {
                            Exception e = new Exception($"Mismatch {ids.Length} vs. {listComponent.Count}");
                            Logger.Exception(e);
                        }
                    }


                    if (count > 0)
                    {
                        foreach (Component child in listComponent)
                        {
                            Logger.Debug("QQQQQ2 : " + child.ID);
                        }

                        // Step 4: stable sort by each child's index in ids, where an ID absent
                        // from ids gets -1 and sorts first. BPI.MoveItem is then called for each
                        // adjacent pair of nodes. Continuing the example, [a,c,d] becomes [c,d,a],
                        // with moves for (c,d) and then (d,a).
                        listComponent = listComponent.OrderBy(component => Array.FindIndex(ids, id => component.ID.Equals(id))).ToList();

                        for (int i = 0; i < listComponent.Count - 1; i++)
                        {
                            BPI.GetInstance().MoveItem(null, listComponent[i].Node, listComponent[i + 1].Node);
                        }

                        foreach (Component child in listComponent)
                        {
                            Logger.Debug("QQQQQ3 : " + child.ID);
                        }
                    }
                }
            }

            return true;
        }
    }
}
