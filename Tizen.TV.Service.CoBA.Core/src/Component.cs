/*
 * Models one node of a component tree whose GUI items are created through the BPIFactory instance.
 * Each component keeps its GUI handle in Node, its parent in Parent and its children in
 * m_control.listComponent. Run first refreshes the elements and creates the GUI item, either added
 * or, after Run(Component) sets the insert flag, inserted. It then lets m_control load the
 * children and finally notifies the ComponentObserver singleton. RemoveChildAll tears the subtree
 * down and sends an Exit notification. Focus and selection callbacks record perf JSON, KPI data
 * and context-aware actions.
 */
using System;
using System.Collections.Generic;

using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Newtonsoft.Json;

using System.Threading;
using Newtonsoft.Json.Linq;
using Tizen.TV.ContextAware;

namespace Tizen.TV.Service.CoBA.Core
{
    public abstract partial class Component : Entity
    {
        /**
         * Public APIs
         */
        public object Node
        {
            get;
            protected set;
        }

        /// <summary>
        /// Set only by the constructor here; null marks a root, which Depth counts as 0 and AddItem
        /// attaches with a null parent handle.
        /// </summary>
        public Component Parent
        {
            get;
            protected set;
        } = null;

        public enum SubMenu
        {
            None,
            Move,
            MoveAndRemove,
            Remove
        }
        public SubMenu MenuOption
        {
            get;
            protected set;
        } = SubMenu.MoveAndRemove;

        public enum Status
        {
            Normal,
            WaitingForUserResponse,
            MOVABLE
        }
        /// <summary>
        /// The public field and SetStatus/GetStatus read and write the same value.
        /// </summary>
        public Status status = Status.Normal;

        /// <summary>
        /// Owner of the child list; null marks a leaf, which Run, ReloadChild and the tree queries
        /// treat as having no children.
        /// </summary>
        protected internal ComponentControl m_control = null;
        private object userdata = null;
        /// <summary>
        /// Set only for the duration of Run(Component), so the virtual Run takes the insert path
        /// and passes prevComponent to InsertItem.
        /// </summary>
        private bool flagInsert = false;
        private Component prevComponent = null;

        protected Component(Component parent, string classId, string instanceId)
        {
            Parent = parent;
            ClassID = classId;
            InstanceID = instanceId;
        }

        /// <summary>
        /// Opts out by default; an override returns true and sets priority, and the threaded
        /// UpdateElements path keeps the highest-priority such component as focusComponent.
        /// </summary>
        public virtual bool WantToFocus(ref int priority)
        {
            return false;
        }

        public enum Preloading
        {
            Unknown,
            No,
            Always,
            Selected,
        }
        public virtual Preloading WantToPreload()
        {
            return Preloading.No;
        }

        public void SetStatus(Status status)
        {
            this.status = status;
        }

        public Status GetStatus()
        {
            return status;
        }

        public virtual void SetUserData(object userdata)
        {
            this.userdata = userdata;
        }

        protected object UserData()
        {
            return userdata;
        }

        public virtual bool WantToMaintainLastFocus()
        {
            return false;
        }

        /// <summary>
        /// Depth-first, pre-order search by ID over this subtree. With a null list it is an
        /// existence test that returns true at the first match. With a list it appends matches
        /// until list.Count reaches max, counting items the caller already added. Example: max 1
        /// and this component matching: the list gets this and no child is visited.
        /// </summary>
        public bool GetComponents(string id, List<Component> list, int max = 9999)
        {
            bool ret = false;

            if (this.ID == id)
            {
                if (list != null)
                {
                    list.Add(this);
                }
                ret = true;
            }

            // This stop check comes after the own match and is repeated after each child, so the
            // walk ends as soon as the goal is met.
            if (list == null)
            {
                if (ret)
                {
                    return ret;
                }
            }
            else
            {
                if (list.Count >= max)
                {
                    return ret;
                }
            }

            if (m_control?.listComponent != null)
            {
                foreach (Component childComponent in m_control.listComponent)
                {
                    ret |= childComponent.GetComponents(id, list, max);

                    if (list == null)
                    {
                        if (ret)
                        {
                            return ret;
                        }
                    }
                    else
                    {
                        if (list.Count >= max)
                        {
                            return ret;
                        }
                    }
                }
            }
            return ret;
        }
        /// <summary>
        /// Creates the GUI item under the parent's Node, or as a root when Parent is null, and
        /// stores it in Node. The log indents the ID by four spaces per depth level: depth 2 gives
        /// eight spaces.
        /// </summary>
        public object AddItem()
        {
            using (new CheckTime($"AddItem ID:{this.ID}"))
            {
                if (Parent == null)
                {
                    Node = BPIFactory.GetInstance().AddItem(null, this);
                }
                else
                {
                    Node = BPIFactory.GetInstance().AddItem(Parent.Node, this);
                }

                string spaces = new string(' ', Depth() * 4);
                FSLogger.Debug($"AddItem : {spaces}{ID}" +
                        $",      Parent {((Parent?.Node != null) ? "exist" : "null")}");

                return Node;
            }
        }

        /// <summary>
        /// Like AddItem, but hands previous?.Node to BPI InsertItem to place the item relative to
        /// that sibling; a root ignores previous and is simply added.
        /// </summary>
        public object InsertItem(Component previous)
        {
            if (Parent == null)
            {
                Node = BPIFactory.GetInstance().AddItem(null, this);
            }
            else
            {
                Node = BPIFactory.GetInstance().InsertItem(Parent.Node, previous?.Node, this);
            }

            string spaces = new string(' ', Depth() * 4);
            FSLogger.Debug($"InsItem : {spaces}{ID}");

            return Node;
        }

        /// <summary>
        /// Returns comp itself when it is a direct child, else null; grandchildren are not
        /// searched.
        /// </summary>
        public Component Child(Component comp)
        {
            return m_control?.listComponent?.Find(item => item == comp);
        }

        public Component Child(string id)
        {
            return m_control?.listComponent?.Find(item => { return item.ID == id; });
        }

        /// <summary>
        /// Returns the live child list rather than a copy, or null for a leaf, so changing the
        /// result changes the children.
        /// </summary>
        public List<Component> ChildAll()
        {
            return m_control?.listComponent;
        }

        public List<string> CacheList()
        {
            return m_control?.CacheList();
        }

        /// <summary>
        /// Zero-based index of comp among the direct children, or -1 if absent. With checkVisible,
        /// hidden siblings before comp are skipped: for children A (visible), B (hidden), C,
        /// Position(C) is 2 but Position(C, true) is 1. The visibility of comp itself is not
        /// checked.
        /// </summary>
        public int Position(Component comp, bool checkVisible = false)
        {
            int posCounter = 0;

            if (m_control?.listComponent != null)
            {
                foreach (Component childComponent in m_control.listComponent)
                {
                    if (childComponent == comp)
                    {
                        return posCounter;
                    }

                    if (checkVisible && !childComponent.Visible)
                    {
                        continue;
                    }

                    ++posCounter;
                }
            }

            return -1;
        }

        public int VisibleChildCount()
        {
            int posCounter = 0;

            if (m_control?.listComponent != null)
            {
                foreach (Component childComponent in m_control.listComponent)
                {
                    if (childComponent.Visible)
                    {
                        ++posCounter;
                    }
                }
            }

            return posCounter;
        }

        /// <summary>
        /// Refreshes this component's elements and GUI item, then the whole subtree depth-first,
        /// parents before children.
        /// </summary>
        public void UpdateAll()
        {
            UpdateElements();
            UpdateItem();

            if (m_control?.listComponent != null)
            {
                foreach (Component childComponent in m_control.listComponent)
                {
                    childComponent.UpdateAll();
                }
            }
        }

        /// <summary>
        /// Updates this component, then runs a full subtree update on the first direct child whose
        /// ClassID contains "s/app.layer"; other children are left as they are.
        /// </summary>
        public void UpdateAppLayer()
        {
            UpdateElements();
            UpdateItem();

            if (m_control?.listComponent != null)
            {
                foreach (Component childComponent in m_control.listComponent)
                {
                    string classId = childComponent.ClassID;

                    if (classId.Contains("s/app.layer"))
                    {
                        childComponent.UpdateAll();
                        break;
                    }
                }
            }
        }

        public void UpdateItem()
        {
            BPIFactory.GetInstance().UpdateItem(Node, this);

            FSLogger.Debug("UpdateItem : " + ID);
        }

        public void SetFocus()
        {
            BPIFactory.GetInstance().SetFocus(Node);

            FSLogger.Debug("SetFocus : " + ID);
        }

        public bool IsVisible()
        {
            bool ret = BPIFactory.GetInstance().IsVisible(Node);

            FSLogger.Debug($"IsVisible : {ID} = {ret}");

            return ret;
        }

        /// <summary>
        /// The GUI item is removed before the child list is checked, so even a component without
        /// m_control drops the child's item. Any exception is logged and rethrown.
        /// </summary>
        public void RemoveChild(Component child)
        {
            try
            {
                BPIFactory.GetInstance().RemoveItem(child.Node);
                if (null == m_control)
                {
                    FSLogger.Debug($"this component doesn't have any child!!!{child.ID}");
                    return;
                }
                m_control.RemoveChild(child);
                FSLogger.Debug("RemoveChild Item : " + child.ID);
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
                throw e;
            }
        }

        /// <summary>
        /// Recursive teardown: each child's GUI item is removed and its own subtree torn down, so
        /// every descendant also gets OnExit and an Exit notification, children before their
        /// parent. The list is cleared after the loop, because changing a List during foreach
        /// throws.
        /// </summary>
        public void RemoveChildAll()
        {
            FSLogger.Debug("RemoveChildAll Parent : " + ID);

            if (m_control?.listComponent != null)
            {
                foreach (Component childComponent in m_control.listComponent)
                {
                    FSLogger.Debug("RemoveChildAll Item : " + childComponent.ID);
                    BPIFactory.GetInstance().RemoveItem(childComponent.Node);
                    childComponent.RemoveChildAll();
                }
                m_control.listComponent.Clear();
                FSLogger.Debug("RemoveChildAll Item : Done.");
            }

            /**
             * Below code should be called just before method returned.
             */
            OnExit();
            Singleton<ComponentObserver>.GetInstance().SetNotify(CompNotifyType.Exit, this);
        }

        /// <summary>
        /// Reloads the children only when both m_control and the GUI Node exist; otherwise it logs
        /// and does nothing.
        /// </summary>
        public void ReloadChild()
        {
            FSLogger.Debug("Reload Children Components. => " + ID);

            if (m_control == null)
            {
                FSLogger.Debug("m_control of " + ID + " is null");
                return;
            }

            if (Node == null)
            {
                FSLogger.Debug("GUI Node isn't created yet. Skip this request.");
                return;
            }

            m_control.Load();
        }

        /// <summary>
        /// Joins class and instance with '@', e.g. ("tile", "3") gives "tile@3";
        /// SeperateComponentID splits it back.
        /// </summary>
        public static string ComponentID(string classID, string instanceId)
        {
            return classID + "@" + instanceId;
        }

        public void RequestCreateSubComponents(string[] ids, bool useThread)
        {
            m_control.RequestCreateSubComponents(ids, useThread);
        }

        /// <summary>
        /// Runs this component in insert mode: the flags make the virtual Run call InsertItem(prev)
        /// instead of adding. They are reset afterwards, so later Run calls add normally.
        /// </summary>
        public void Run(Component prev)
        {
            flagInsert = true;
            prevComponent = prev;
            Run();
            prevComponent = null;
            flagInsert = false;
        }

        /// <summary>
        /// Builds this component's GUI item, loads its children, then sends the Run notification. A
        /// call from a thread other than the BPI main thread is logged as an exception but still
        /// proceeds. A leaf (no m_control) only gets its item and the notification.
        /// </summary>
        public virtual void Run(int syncCount = 0)
        {
            int mainThreadID = BPIFactory.GetInstance().MainThreadID();
            int mythreadID = Thread.CurrentThread.ManagedThreadId;

            if (mainThreadID != mythreadID)
            {
                FSLogger.Exception(new Exception($"Run() has been called by ThreadID[{mythreadID}]  (Main:[{mainThreadID}])"));
            }

            using (var ct = new CheckTime($"CompRun:{ID}, Depth:{Depth()}"))
            {
                UpdateElements();

                if (flagInsert)
                {
                    if (m_control == null)
                    {
                        FSLogger.Debug("m_control is null. leaf comp: " + ToString());

                        InsertItem(prevComponent);
                        Singleton<ComponentObserver>.GetInstance().SetNotify(CompNotifyType.Run, this);
                        return;
                    }
                    InsertItem(prevComponent);
                }
                else
                {
                    if (m_control == null)
                    {
                        FSLogger.Debug("m_control is null. leaf comp: " + ToString());

                        AddItem();
                        Singleton<ComponentObserver>.GetInstance().SetNotify(CompNotifyType.Run, this);
                        return;
                    }
                    // In add mode with children, the item comes from m_control.GenerateItem rather
                    // than AddItem.
                    m_control.GenerateItem();
                }

                ct.Check();

                // Children load only after this component's item exists; syncCount is passed
                // through unchanged.
                m_control.Load(syncCount);
            }

            Singleton<ComponentObserver>.GetInstance().SetNotify(CompNotifyType.Run, this);
        }

        public virtual void OnExit()
        {
        }

        /// <summary>
        /// Builds a root-first path by prepending each ancestor's ID with '&gt;': root "r", parent
        /// "p" and this "c" give "r&gt;p&gt;c".
        /// </summary>
        public string Address()
        {
            Component comp = this;
            string ret = null;

            while (comp != null)
            {
                if (ret == null)
                {
                    ret = comp.ID;
                }
                else
                {
                    ret = comp.ID + ">" + ret;
                }

                comp = comp.Parent;
            }
            return ret;
        }


        /// <summary>
        /// Counts ancestors by following Parent: a root is 0, its children 1.
        /// </summary>
        public int Depth()
        {
            int depth = 0;
            Component comp = Parent;

            while (comp != null)
            {
                depth += 1;
                comp = comp.Parent;
            }

            return depth;
        }

        /// <summary>
        /// Splits at the first '@': "a@b@c" gives class "a" and instance "b@c". Without '@', the
        /// whole string is the class and the instance is empty.
        /// </summary>
        public static void SeperateComponentID(string id, out string classID, out string instanceID)
        {
            int idx = id.IndexOf('@');

            if (idx == -1)
            {
                classID = id;
                instanceID = "";
            }
            else
            {
                classID = id.Substring(0, idx);
                instanceID = id.Substring(idx + 1);
            }
        }

        public override void OnShow()
        {
            FSLogger.Debug("OnShow:" + ID);
        }

        public override void OnHide()
        {
            FSLogger.Debug("OnHide:" + ID);
        }

        private class PerfJson
        {
            public string id;
            public string title;
        }

        /// <summary>
        /// Serializes this component's ID plus the "title" property of the element's UIJson:
        /// {"title":"X"} gives an object with id set to ID and title "X". A missing title
        /// serializes as null, and a null element or UIJson yields an empty string.
        /// </summary>
        private string JsonPerf(Tizen.TV.Service.CoBA.BPI.Element element)
        {
            if (element?.UIJson == null)
            {
                FSLogger.Debug("element.UIJson == NULL");
                return "";
            }

            PerfJson perJson = new PerfJson();

            JObject jsobj = JObject.Parse(element.UIJson);
            if (jsobj != null)
            {
                jsobj.TryGetValue("title", out JToken vTitle);

                perJson.id = ID;

                perJson.title = vTitle?.ToString();

                return JsonConvert.SerializeObject(perJson);
            }
            return "";
        }

        /// <summary>
        /// Records the focus perf JSON, marks a focus move in Vdb and shows debug toasts when the
        /// GuiLog value is 1. It then lets the KPI logger note this component before the base
        /// handler runs.
        /// </summary>
        public override void OnFocused(Tizen.TV.Service.CoBA.BPI.Element element)
        {
            using (var ct = new CheckTime($"OnFocused:{ID}"))
            {
                FSConfigAdapter.GetInstance().SetConfigStr(FSConfigAdapter.StrKey.EdenOnFocus, JsonPerf(element));
                

                Singleton<Vdb>.GetInstance().Set(Vdb.IntegerKey.FocusMove, 1);

                if (Singleton<Vdb>.GetInstance().Data(Vdb.IntegerKey.GuiLog) == 1)
                {
                    BPIFactory.GetInstance().ShowToastDebugPopup(new ToastPopup($"Focus : {ID} / {GC.GetTotalMemory(false)}"));
                    BPIFactory.GetInstance().ShowToastDebugPopup(new ToastPopup($"  {element.UIJson}"));
                }

                using (new CheckTime("OnFocused - KPI"))
                {
                    Singleton<KPILogger>.GetInstance().SetCurFocusedComp(this);
                    base.OnFocused(element);
                }

                // Only a component whose grandparent's ID equals ComponentFirstScreen.CLASS_ID
                // asks AppListManager to preload by this ID.
                if (Parent != null)
                {
                    if (Parent.Parent != null)
                    {
                        if (Parent.Parent.ID == ComponentFirstScreen.CLASS_ID)
                        {
                            FSLogger.Debug("OnFocused : " + ID);
                            AppListManager.GetInstance().Preloading(ID);
                        }
                    }
                }
            }
        }

        public override void OnUnfocused(Tizen.TV.Service.CoBA.BPI.Element element)
        {
            base.OnUnfocused(element);
        }

        /// <summary>
        /// Records the select perf JSON and a "click" hide reason for KPI, and queues the
        /// ContextAwareManager report through FSParallelThread.Task. The base handler runs last.
        /// </summary>
        public override void OnSelected(Tizen.TV.Service.CoBA.BPI.Element element)
        {
            using (var ct = new CheckTime($"OnSelected ID:{ID}"))
            {
                FSConfigAdapter.GetInstance().SetConfigStr(FSConfigAdapter.StrKey.EdenOnSelect, JsonPerf(element));

                FSLogger.Debug($"UIJson:{element.UIJson}");
                ct.Check();

                Singleton<KPILogger>.GetInstance().SetHideReason("click", this);

                ct.Check();

                FSParallelThread.Task((o) =>
                {
                    using (new CheckDeadlock("ContextAwareManager.SetFirstscreenAction"))
                    {
                        ContextAwareManager.SetFirstscreenAction(ID, element.UIJson);
                    }
                    return null;
                }, null);


                ct.Check();
                base.OnSelected(element);
            }
        }

        public virtual void OnVoiceCommand(string sid)
        {
        }
    }
}
