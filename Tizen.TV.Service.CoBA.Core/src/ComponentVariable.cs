/*
 * Adds shared static state and tree helpers to the component class. When listThread is null,
 * UpdateElements refreshes elements and menu items inline. Otherwise it starts one thread per
 * component and records the thread in listThread and the component in listUpdateComponent. Each
 * thread lets a component that wants focus replace focusComponent when its priority beats
 * minPriority. updateCount rises before a thread is created and falls when its body starts. The
 * other helpers count and index visible components across the layer hierarchy and dump the subtree
 * for debugging.
 */
using System;
using System.Collections.Generic;
using System.Threading;

using Tizen.TV.Service.CoBA.BPI;

using Tizen.TV.Service.CoBA.Common;

namespace Tizen.TV.Service.CoBA.Core
{
    public abstract partial class Component : Entity
    {
        /// <summary>
        /// Static fields, so one set is shared by every component.
        /// </summary>
        internal static List<WorkerTask> listMainJob = new List<WorkerTask>();
        /// <summary>
        /// A non-null value switches UpdateElements to threaded mode, and then listUpdateComponent
        /// must be non-null too, since each call adds to it.
        /// </summary>
        internal static List<Thread> listThread = null;
        internal static List<Component> listUpdateComponent = null;
        internal static Component focusComponent = null;
        internal static int minPriority = 0;

        internal static int updateCount = 0;
        internal static object updateCountLock = new object();

        public void UpdateElements()
        {
            // A null Elements array means there is nothing to refresh in either mode.
            if (Elements == null)
            {
                return;
            }

            if (listThread == null)
            {
                using (new CheckTime($"UpdateElements:{ID}, {Elements?.Length}"))
                {
                    foreach (var element in Elements)
                    {
                        element.Update();

                        if (element.Menu == null)
                        {
                            continue;
                        }

                        foreach (MenuItem menuitem in element.Menu)
                        {
                            menuitem.Update();
                        }
                    }
                }
                return;
            }

            // Counted before the thread exists, so UpdateCount stays above zero until every
            // spawned thread has begun running.
            lock (updateCountLock)
            {
                FSLogger.Debug(".");
                ++updateCount;
            }

            listUpdateComponent.Add(this);

            Thread t = new Thread(() =>
            {
                lock (updateCountLock)
                {
                    FSLogger.Debug(".");
                    --updateCount;
                }

                using (var ct = new CheckTime("UpdateElement:" + ID))
                {
                    foreach (var element in Elements)
                    {
                        element.Update();

                        if (element.Menu == null)
                        {
                            continue;
                        }

                        ct.Check();

                        foreach (MenuItem menuitem in element.Menu)
                        {
                            menuitem.Update();
                        }
                    }
                    ct.Check();

                    int priority = 0;
                    FSLogger.Debug(".");
                    // Only a strictly higher priority takes over, so on a tie the first thread to
                    // get the lock keeps focusComponent; while minPriority is 0, the priority must
                    // be positive.
                    if (WantToFocus(ref priority))
                    {
                        FSLogger.Debug(".");
                        lock (listUpdateComponent)
                        {
                            if (minPriority < priority)
                            {
                                focusComponent = this;
                                minPriority = priority;
                            }
                        }
                    }
                    FSLogger.Debug(".");
                }
            });

            t.Start();
            lock (listThread)
            {
                listThread.Add(t);
                FSLogger.Debug(".");
            }
        }

        internal static int UpdateCount()
        {
            lock (updateCountLock)
            {
                return updateCount;
            }
        }

        /// <summary>
        /// Asks BPI for the focused entity; any exception is logged and null is returned.
        /// </summary>
        public static Entity FocusedEntity()
        {
            Entity focusEntity = null;

            try
            {
                focusEntity = BPIFactory.GetInstance().FocusedEntity();
                FSLogger.Debug($"FocusedCompoennt : {focusEntity}");
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
            }

            return focusEntity;
        }

        /// <summary>
        /// Default value "n" for this content and accelerator string family.
        /// </summary>
        public virtual string ContentType()
        {
            return "n";
        }

        public virtual string ContentInfo()
        {
            return "n";
        }

        public virtual string AcceleratorSectionInfo()
        {
            return "n";
        }

        public virtual string AcceleratorType()
        {
            return "n";
        }

        public virtual string AcceleratorInfo()
        {
            return "n";
        }

        /// <summary>
        /// Parent must be non-null. Only when Parent is an app or system layer base does it sum the
        /// visible children of each visible child. For example, visible sections with 3 and 2
        /// visible tiles plus a hidden section give 5. Otherwise the count stays 0.
        /// </summary>
        public void AcceleratorTileCount(out int acceleratorTileCount)
        {
            acceleratorTileCount = 0;

            FSLogger.Debug($"CurrentID:" + ID +
                ", ParentID:" + Parent.ID + "/" + Parent.ClassID);

            if (Parent.ClassID == ComponentAppLayerBase.CLASS_ID
                || Parent.ClassID == ComponentSystemLayerBase.CLASS_ID)
            {
                if (m_control?.listComponent != null)
                {
                    foreach (Component childComponent in m_control.listComponent)
                    {
                        if (childComponent.Visible)
                        {
                            acceleratorTileCount += childComponent.VisibleChildCount();
                        }
                    }
                }

                FSLogger.Debug($"COUNT : {acceleratorTileCount}");
            }
        }

        /// <summary>
        /// Expects this tile to sit three levels below an app or system layer. It walks the
        /// grandparent's visible children in order, adding each one's visible child count until one
        /// holds this as a direct child. Example: sections with 4 and 3 visible tiles and this at
        /// position 1 in the second give 5; any other shape gives -1.
        /// </summary>
        public void GetAcceleratorTilePositionIndex(out int positionIndex)
        {
            if (Parent == null || Parent.Parent == null ||
                Parent.Parent.Parent == null)
            {
                positionIndex = -1;

                FSLogger.Error($"It is not acclerator: {ID}");
                return;
            }

            int acceleratorTileCount = 0;

            if (Parent.Parent.Parent?.ClassID == ComponentAppLayerBase.CLASS_ID
                || Parent.Parent.Parent.ClassID == ComponentSystemLayerBase.CLASS_ID)
            {
                if (Parent.Parent.m_control?.listComponent == null)
                {
                    positionIndex = -1;
                    FSLogger.Debug("Laucher's m_control is null");
                    return;
                }

                foreach (Component childComponent in Parent.Parent.m_control.listComponent)
                {
                    if (!childComponent.Visible)
                    {
                        continue;
                    }

                    // Position here also counts hidden tiles before this in its own section, while
                    // the offset counts only visible ones.
                    int ret = childComponent.Position(this);

                    if (ret != -1)
                    {
                        positionIndex = ret + acceleratorTileCount;
                        FSLogger.Debug("positionIndex: " + positionIndex + " /acceleratorTileCount: " + acceleratorTileCount);
                        return;
                    }

                    acceleratorTileCount += childComponent.VisibleChildCount();
                }
            }

            positionIndex = -1;
            FSLogger.Debug("Does not found: " + ID);
        }

        /// <summary>
        /// When Parent is an app or system layer, it counts the visible components before this
        /// across all children of Parent.Parent, in order, and puts the last one counted in
        /// positionId. Example: one layer with two visible components, then this behind one hidden
        /// one, gives 2 and the first layer's second ID. Parent must be non-null, and each layer
        /// visited needs m_control.
        /// </summary>
        public void PositionIndex(out int positionIndex, out string positionId)
        {
            positionIndex = 0;
            positionId = "";

            FSLogger.Debug("CurrentID:" + ID +
                ", ParentID:" + Parent.ID + "/" + Parent.ClassID);

            if (Parent.ClassID == ComponentAppLayerBase.CLASS_ID
                || Parent.ClassID == ComponentSystemLayerBase.CLASS_ID)
            {
                int isFound = 0;

                if (Parent.Parent?.m_control?.listComponent != null)
                {
                    foreach (Component layerComponent in Parent.Parent.m_control.listComponent)
                    {
                        FSLogger.Debug("LAYER ID:" + layerComponent.ID);
                        foreach (Component childComponent in layerComponent.m_control.listComponent)
                        {
                            FSLogger.Debug("    COMP ID:" + childComponent.ID);
                            if (childComponent == this)
                            {
                                isFound = 1;
                                break;
                            }

                            if (childComponent.Visible)
                            {
                                positionIndex = positionIndex + 1;
                                positionId = childComponent.ID;
                            }
                        }

                        if (isFound == 1)
                        {
                            break;
                        }
                    }
                }

                FSLogger.Debug($"Current App/System Index : {positionIndex}");
            }
        }

        public virtual string VoiceName()
        {
            return null;
        }

        /// <summary>
        /// Indents one space per depth level and lists each element as "&gt;index:UIJson", then
        /// appends the children at depth + 1. DebugInfo(0) on a root with one element prints its
        /// ID, then "&gt;0:" followed by the JSON.
        /// </summary>
        public string DebugInfo(int depth)
        {
            string ret = "";

            ret += new string(' ', depth);
            ret += ID;
            ret += "\n";

            int elementId = 0;
            if (Elements != null)
            {
                foreach (var element in Elements)
                {
                    ret += new string(' ', depth);
                    ret += ">" + elementId + ":" + element.UIJson + "\n";
                    elementId++;
                }
            }

            if (m_control?.listComponent != null)
            {
                foreach (Component childComponent in m_control.listComponent)
                {
                    ret += childComponent.DebugInfo(depth + 1);
                }
            }

            return ret;
        }

        /// <summary>
        /// Marked obsolete with the error flag, so any call fails to compile; it only converts
        /// Components to an array.
        /// </summary>
        [Obsolete("Deprecated API, Please do not use AppList", true)]
        public virtual string[] AppList()
        {
            List<string> result = Components();

            return result.ToArray();
        }

        /// <summary>
        /// Also a compile error to call. It loops, logging and sleeping 100 ms, until
        /// FSLogger.CurrentTime has advanced by 1000000, then returns the IDs of the direct
        /// children.
        /// </summary>
        [Obsolete("Deprecated API, Please do not use Components", true)]
        public virtual List<string> Components()
        {
            long timeReserve = Common.FSLogger.CurrentTime();

            while (Common.FSLogger.CurrentTime() - timeReserve < 1000000)
            {
                Common.FSLogger.Debug("Deprecated API...");
                global::System.Threading.Thread.Sleep(100);
            }

            List<Component> listChild = ChildAll();
            List<string> listComponentName = new List<string>();

            foreach (Component childComponent in listChild)
            {
                listComponentName.Add(childComponent.ID);
            }

            return listComponentName;
        }
    }
}
