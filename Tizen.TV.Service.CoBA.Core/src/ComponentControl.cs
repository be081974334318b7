/*
 * Keeps a component's child list in step with the id list its ComponentCache reports. Load reads
 * the ids and splices in the cached items of any "extrasection&" entry. On a first load it creates
 * every child; otherwise it removes children whose ids are gone, reloads those still present,
 * appends new ones and reorders to match. First loads without a sync depth go through
 * RequestCreateSubComponents, which allocates on the component thread pool, a worker thread or the
 * caller's thread, then adds the results in CbThreadAllocForMainThread. Every add goes through
 * AddNewComponent, whose ticket counter lets a pending batch add notice that another add ran in
 * between.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.BPI;
using static Tizen.TV.Service.CoBA.Common.FSEventManager;

namespace Tizen.TV.Service.CoBA.Core
{
    public class ComponentControl
    {
        /// <summary>
        /// An id with this prefix names another component whose cached item list is spliced in
        /// place of the id during Load.
        /// </summary>
        const string PREFIX_EXTRA_SECTIONS = "extrasection&";
        /// <summary>
        /// Current children, kept in the order of the last loaded id list once a reload has
        /// reordered them.
        /// </summary>
        public List<Component> listComponent = new List<Component>();
        /// <summary>
        /// Bumped on every AddNewComponent; a batch add compares it with the ticket of its own last
        /// add to detect interference.
        /// </summary>
        private uint ticketToAddNewComponent = 0;
        private ComponentCache m_list = null;
        /// <summary>
        /// Node of the owning component's parent, captured at construction; stays null when the
        /// component has no parent.
        /// </summary>
        private object m_parentNode = null;

        protected Component m_component = null;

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

        public void RemoveChild(Component child)
        {
            // Only a child that is actually in the list gets its own children torn down, so an
            // unknown child is ignored.
            if (listComponent.Contains(child))
            {
                listComponent.Remove(child);
                child.RemoveChildAll();
            }
        }

        public void RequestCreateSubComponents(string[] ids, bool useThread)
        {
            // On the main thread with the component thread pool enabled, allocation is handed to
            // the pool and useThread is not consulted.
            if (Thread.CurrentThread.ManagedThreadId == BPIFactory.GetInstance().MainThreadID() && Singleton<ComponentThreadPool>.GetInstance().Enable())
            {
                FSLogger.Debug("CASE1:" + m_component.ID);
                Singleton<ComponentThreadPool>.GetInstance().AddComponents(m_component, ids);
            }
            else
            {
                if (useThread)
                {
                    FSLogger.Debug("CASE2:" + m_component.ID);

                    if (m_component.ID == "s/source")
                    {
                        FSLogger.Debug("CHECK");
                    }

                    // The new thread runs ThreadAlloc in its non-sync form, so the allocation
                    // itself moves again onto a Task.Run worker.
                    var tt = new Thread((unused) => ThreadAlloc(ids));
                    tt.Start();
                    FSLogger.Debug("DEBUG");
                }
                else
                {
                    FSLogger.Debug("CASE3:" + m_component.ID);
                    // Off the main thread the asynchronous path is used; on the main thread with
                    // the pool disabled, everything runs synchronously on the caller's thread.
                    if (Thread.CurrentThread.ManagedThreadId != BPIFactory.GetInstance().MainThreadID())
                    {
                        ThreadAlloc(ids);
                    }
                    else
                    {
                        ThreadAlloc(ids, true);
                    }
                }
            }
        }

        public virtual void OnAddComponent(Component comp) { }

        /// <summary>
        /// Returns false when there is no cache or the cache yields no ids (after dropping all
        /// children), true once children have been created or reconciled. A positive syncCount
        /// creates first-time children synchronously and passes syncCount-1 down to each child's
        /// Run.
        /// </summary>
        public virtual bool Load(int syncCount = 0)
        {
            int loadTime = 10000;

            // Without a cache there is nothing to compare against, so existing children are left
            // untouched.
            if (m_list == null)
            {
                return false;
            }

            using (new CheckTime("ComponentControl::Load:" + m_component.ID + ", syncCount:" + syncCount + ", listComp.Count:" + listComponent.Count))
            {
                if (!m_list.GetItems(out string[] ids) || ids == null)
                {
                    if (listComponent.Count > 0)
                    {
                        FSLogger.Debug("Remove All Component");
                        // Removal goes through a copy so that any change RemoveChild makes to
                        // listComponent cannot break the enumeration.
                        var list = new List<Component>();
                        foreach (var comp in listComponent)
                        {
                            list.Add(comp);
                        }
                        foreach (var comp in list)
                        {
                            FSLogger.Debug("Remove Child:" + comp.ID);
                            m_component.RemoveChild(comp);
                        }

                        // Cleared afterwards as well, so the list ends empty whatever RemoveChild
                        // did.
                        listComponent.Clear();
                    }
                    return false;
                }
                else
                {
                    FSLogger.Debug("GetItem:ids:" + m_component.ID + ", " + ids.Length);

                    //Find EXTRA Section. prefix is "extrasection&"
                    //==========================================================================
                    List<string> expendedItems = new List<string>();
                    foreach (var id in ids)
                    {
                        if (id.StartsWith(PREFIX_EXTRA_SECTIONS))
                        {
                            // Example: ids ["a", "extrasection&x", "b"] where x caches ["c", "d"]
                            // become ["a", "c", "d", "b"], keeping the spliced items at the
                            // entry's position.
                            string extraSection = id.Remove(0, PREFIX_EXTRA_SECTIONS.Length);
                            Component comp = null;
                            List<Component> components = new List<Component>();
                            // An existing component is preferred; only when none is found is one
                            // created, with this component's parent as its parent, making it a
                            // sibling.
                            AppListManager.GetInstance().GetComponents(extraSection, ref components);
                            comp = components.FirstOrDefault();

                            if (comp == null)
                            {
                                comp = Singleton<ComponentManager>.GetInstance().Instance(extraSection, m_component.Parent);
                            }
                            if (comp == null)
                            {
                                FSLogger.Error(extraSection + " not found");
                                // An unresolvable extra section contributes no ids and is dropped
                                // from the list.
                                continue;
                            }

                            var itemList = comp.CacheList();
                            if (itemList != null)
                            {
                                foreach (var item in itemList)
                                {
                                    expendedItems.Add(item);
                                    FSLogger.Debug("  Extra Section : [" + extraSection + "] ==>> [" + item + "]");
                                }
                            }
                            else
                            {
                                FSLogger.Error("  [" + extraSection + "] has No CacheList!");
                            }
                        }
                        else
                        {
                            expendedItems.Add(id);
                        }
                    }
                    ids = expendedItems.ToArray();
                    //==========================================================================

                    if (listComponent.Count == 0)
                    {
                        if (syncCount <= 0)
                        {
                            // Without a sync depth, the first load is asynchronous and Load
                            // returns true before the children exist.
                            RequestCreateSubComponents(ids, false);
                        }
                        else
                        {
                            foreach (var id in ids)
                            {
                                FSLogger.Debug("Load " + ((m_component.Parent != null) ? m_component.Parent.ID : "NULL") + " -> " + id);
                                Component s = Alloc(id, m_component);
                                if (s == null)
                                {
                                    FSLogger.Debug("            > Can not alloc id : " + id);
                                }
                                else AddNewComponent(s, true, syncCount-1);
                            }
                        }
                    }
                    else
                    {
                        // Reconcile step one: collect children whose id no longer appears in ids.
                        var list = new List<Component>();
                        foreach (var comp in listComponent)
                        {
                            bool f = false;
                            foreach (var id in ids)
                            {
                                if (comp.ID.Equals(id))
                                {
                                    f = true;
                                    break;
                                }
                            }
                            if (!f)
                            {
                                FSLogger.Debug("          remove");
                                list.Add(comp);
                            }
                        }
                        try
                        {
                            // Removed from the end of the collected list backwards.
                            for (int i = list.Count - 1; i >= 0; i--)
                            {
                                FSLogger.Debug("          remove -> List idx :" + i);
                                m_component.RemoveChild(list[i]);
                            }
                            list.Clear();
                        }
                        catch (Exception e)
                        {
                            FSLogger.Exception(e);
                            throw e;
                        }

                        foreach (var comp in listComponent)
                        {
                            FSLogger.Debug("QQQQQ1 : " + comp.ID);
                        }

                        // Counted after removals and before additions, so it is the number of
                        // surviving children; zero means every child below is newly appended.
                        var oldCount = listComponent.Count();

                        foreach (var id in ids)
                        {
                            // A surviving child is reloaded in place, while a new id is allocated
                            // and appended with OnAddComponent notification.
                            Component s = listComponent.Find((Component item) => item.ID.Equals(id));
                            if (s == null)
                            {
                                s = Alloc(id, m_component);
                                if (s == null)
                                {
                                    FSLogger.Debug("            > Can not alloc id : " + id);
                                }
                                else
                                {
                                    FSLogger.Debug("                  new : " + id);
                                    AddNewComponent(s, true);
                                }
                            }
                            else
                            {
                                FSLogger.Debug("               ReloadChild : " + id);
                                s.ReloadChild();
                            }
                        }

                        // Counts differ when ids and children do not pair one to one. Example: ids
                        // ["a", "a"] against one child "a" finds it twice, leaving 1 child for 2
                        // ids, which falls into the mismatch branch below.
                        if (!ids.Length.Equals(listComponent.Count))
                        {
                            foreach (var id in ids)
                            {
                                FSLogger.Debug("  ID1:" + id);
                            }
                            foreach (var comp in listComponent)
                            {
                                FSLogger.Debug("  ID2:" + comp.ID);
                            }
                            if (ids.Length < listComponent.Count)
                            {
                                // Example: children [a, a, b] and ids [a, b] leave compList as [a]
                                // after one match per id is struck off, so only the extra
                                // duplicate is removed.
                                var compList = new List<Component>();
                                foreach (var comp in listComponent)
                                {
                                    compList.Add(comp);
                                }
                                foreach (var id in ids)
                                {
                                    int idx = compList.FindIndex((Component item) => item.ID == id);
                                    if (idx >= 0)
                                    {
                                        compList.RemoveAt(idx);
                                    }
                                }
                                foreach (var comp in compList)
                                {
                                    FSLogger.Debug(" RemoveComponent:" + comp.ID);
                                    m_component.RemoveChild(comp);
                                }
                            }
                            else if (ids.Length.Equals(listComponent.Count))
                            {
                                FSLogger.Error("If you look at this log, please check which component has been removed.");
                            }
                            else
                            {
                                Exception e = new Exception(string.Format("Mismatch {0} vs. {1}", ids.Length, listComponent.Count));
                                FSLogger.Exception(e);
                            }
                        }
                        // Reordering is needed only when survivors existed; if all children are
                        // new they were already appended in ids order.
                        if (oldCount > 0)
                        {
                            foreach (var comp in listComponent)
                            {
                                FSLogger.Debug("QQQQQ2 : " + comp.ID);
                            }

                            // OrderBy is stable, so children sharing an index (such as duplicates)
                            // keep their relative order; an id missing from ids gives index -1 and
                            // sorts first.
                            listComponent = listComponent.OrderBy((Component component) => Array.FindIndex(ids, (string id) => component.ID.Equals(id))).ToList();
                            // Pushes the sorted order to the BPI layer one adjacent pair at a
                            // time, from the first child to the last.
                            for (int i = 0; i < listComponent.Count - 1; i++)
                            {   
                                BPIFactory.GetInstance().MoveItem(null, listComponent[i].Node, listComponent[i + 1].Node);
                            }

                            foreach (var comp in listComponent)
                            {
                                FSLogger.Debug("QQQQQ3 : " + comp.ID);
                            }
                        }
                        
                    }

                    return true;
                }
            }

        }

        /// <summary>
        /// Overridable creation hook used by every allocation path in this class; a null result
        /// means the id could not be allocated and is skipped.
        /// </summary>
        protected virtual Component Alloc(string id, Component parent)
        {
            return Singleton<ComponentManager>.GetInstance().Instance(id, parent);
        }
        /// <summary>
        /// Returns the cache's ids as a new list, or null when there is no cache, GetItems fails or
        /// it yields a null array.
        /// </summary>
        internal List<string> CacheList()
        {
            if (m_list == null)
            {
                FSLogger.Debug("m_list is null");
                return null;
            }
            if (!m_list.GetItems(out string[] arr))
            {
                FSLogger.Debug("GetItems return false");
                return null;
            }
            return arr != null ? arr.ToList() : null;

        }

        /// <summary>
        /// Allocates one component on a dedicated thread started by the constructor; comp is only
        /// meaningful after Wait has joined that thread.
        /// </summary>
        private class AllocComponent
        {
            public Component comp;
			private Component parent;
			private string id;
			private void MAlloc()
			{
                using (new CheckTime("m_Alloc " + id))
                {
                    comp = Singleton<ComponentManager>.GetInstance().Instance(id, parent);
                    if (comp == null)
                    {
                        FSLogger.Debug("            > Can not alloc id : " + id);
                    }
                }
			}
			private Thread th = null;


			public AllocComponent(string id, Component parent)
			{
				this.id = id;
				this.parent = parent;
				// A null parent throws before any thread starts, so Wait never joins a missing
				// thread.
				if(parent == null)
				{
					throw new Exception("Component is null");
				}
				FSLogger.Debug("Before Wait : " + id);
				th = new Thread((unused) => MAlloc());
                th.Start();
            }
			public void Wait()
			{
				if(parent == null)
				{
					return;
				}
                th.Join();
				FSLogger.Debug("After Wait : " + comp?.ID);
			}
		};

        /// <summary>
        /// Allocates sequentially into list in ids order, skipping ids that cannot be allocated;
        /// runs on whichever thread calls it.
        /// </summary>
        private void Alloc(string[] ids, List<Component> list)
        {
            using (new CheckTime("ThreadAlloc Child Component:" + m_component.ID))
            {
                foreach (var id in ids)
                {
                    FSLogger.Debug("Load " + ((m_component.Parent != null) ? m_component.Parent.ID : "NULL") + " -> " + id);

                    Component s = null;
                    s = Alloc(id, m_component);
                    if (s == null)
                    {
                        FSLogger.Debug("            > Can not alloc id : " + id);
                    }
                    else list.Add(s);
                }
            }
        }

		/// <summary>
		/// Without sync, allocation runs on a Task.Run worker and the result is passed to
		/// CbThreadAllocForMainThread through FSEventManager.Send; with sync both steps run
		/// directly on the calling thread.
		/// </summary>
		private async void ThreadAlloc(string[] ids, bool sync = false)
		{
            List<Component> list = new List<Component>();

            using (new CheckTime("ThreadAlloc " + m_component.ID + ", sync:" + sync))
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
				// The packing here (this as userdata, the list as element 0 of param) must match
				// the unpacking in CbThreadAllocForMainThread.
				Send<FSEventManager.Object>(CbThreadAllocForMainThread, new FSEventManager.Object(this, new object[] { list }));
			}
			else
            {
				CbThreadAllocForMainThread(new FSEventManager.Object(this, new object[] { list }));
			}
        }

		/// <summary>
		/// Static event callback that recovers the owning control and the allocated list from the
		/// event object and adds them.
		/// </summary>
		private static void CbThreadAllocForMainThread(FSEventManager.Object obj)
		{
			ComponentControl p = (obj.userdata as ComponentControl);
			using (new CheckTime("CbThreadAllocForMainThread:" + p.m_component.ID))
			{
				List<Component> list = (obj.param as object[])[0] as List<Component>;
				p.ThreadAllocForMainThread(list);
			}
		}

		/// <summary>
		/// Adds a freshly allocated batch to an empty child list, yielding periodically and
		/// stopping early when another add or a removal intervenes. Children added here get no
		/// OnAddComponent notification.
		/// </summary>
		private async void ThreadAllocForMainThread(List<Component> list)
		{

			long startTime = FSLogger.CurrentTime();
            using (new CheckTime("ThreadAllocForMainThread " + m_component.ID + ", cur_cnt:" + listComponent.Count + ", new_cnt:" + list.Count))
            {
                // Children already present (for example from a synchronous Load that ran first)
                // mean this batch is discarded.
                if (listComponent.Count > 0)
                {
                    return;
                }
                uint ticket = 0;
                foreach (var comp in list)
                {
                    FSLogger.Debug("listComp: " + comp.ID);

                    ticket = AddNewComponent(comp);

                    long currentTime = FSLogger.CurrentTime();
                    FSLogger.Debug(string.Format("currentTime: {0}, startTime: {1}", currentTime, startTime));
                    // Once 100 * 1000 units of FSLogger.CurrentTime have passed since the last
                    // yield, it awaits a short delay so other work can run, then restarts the
                    // interval.
                    if (currentTime - startTime >= 100 * 1000)
                    {
                        FSLogger.Debug("Execute await Task.Delay(1) - [" + m_component.ID + "|" + comp.ID + "]");
                        await Task.Delay(1);
                        startTime = currentTime;
                    }
                    // After the await, another AddNewComponent (such as from a reload) may have
                    // bumped the counter; a mismatch stops adding the rest of this batch.
                    if (ticket != ticketToAddNewComponent)
					{
                        FSLogger.Error($"Ticket was chagned by Load({m_component.ID})... [{ticket}:{ticketToAddNewComponent}]");
                        break;
                    }
                    // An emptied child list means the children were removed meanwhile, so the
                    // remainder of the batch is abandoned.
                    if (listComponent.Count == 0)
                    {
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Appends the child, bumps and returns the ticket, optionally notifies subclasses, then
        /// starts the child with syncCount. The ticket is taken before Run so the caller's
        /// comparison reflects only adds made after this one.
        /// </summary>
        private uint AddNewComponent(Component comp, bool notify = false, int syncCount = 0)
        {
            listComponent.Add(comp);
            uint ret = ++ticketToAddNewComponent;
            if (notify)
            {
                OnAddComponent(comp);
            }
            comp.Run(syncCount);

            return ret;
        }
    }
}
