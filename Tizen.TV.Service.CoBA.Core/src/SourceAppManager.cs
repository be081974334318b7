/*
 * A single instance places sources on the launcher home. Construction only registers a lazy job.
 * That job's thread creates the AppListManager and the AddToHomeHandler, registers the handler as
 * a reset listener and subscribes to source-list changes, so alm and addToHomeHandler stay null
 * until then. A source-list change is forwarded to the handler first; the manager then removes
 * LiveTV components for sources whose MBR mapping changed. The handler calls back through
 * IAddToHome to add or remove launcher components according to each source's AddToHomeMode, and
 * the finalizer undoes both registrations.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Tizen.Applications;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core.Manager;

namespace Tizen.TV.Service.CoBA.Core
{
    public sealed class SourceAppManager : IAddToHome
    {
        /// <summary>
        /// Created eagerly on first use of the type; GetInstance always returns this object.
        /// </summary>
        private static readonly SourceAppManager Instance = new SourceAppManager();
        private AddToHomeHandler addToHomeHandler = null;
        private AppListManager alm = null;
        private SourceManager.SourceListChangedEvent delegateSourceListChangedEvent = null;

        public static SourceAppManager GetInstance()
        {
            return Instance;
        }

        private SourceAppManager()
        {
            // The constructor itself does no setup; all wiring happens later on a separate thread
            // started by the lazy job.
            FSLazyThread.RegisterJob(new DelegateJob((o) =>
            {
                new Thread(InitializingThread).Start();
            }));
        }

        /// <summary>
        /// Unregisters the same delegate instance and handler that InitializingThread registered.
        /// </summary>
        ~SourceAppManager()
        {
            SourceManager mgr = SourceManager.GetInstance();
            mgr.UnregisterEventHandler(delegateSourceListChangedEvent);
            delegateSourceListChangedEvent = null;

            HandlerManager.GetInstance().RemoveResetListener(addToHomeHandler);
            addToHomeHandler = null;
        }

        private void InitializingThread()
        {
            using (new CheckTime("SourceAppManager - InitializingThread"))
            {
                alm = new AppListManager(null);
                addToHomeHandler = new AddToHomeHandler(this);
                HandlerManager.GetInstance().AddResetListener(addToHomeHandler);

                SourceManager mgr = SourceManager.GetInstance();
                // The delegate is stored so the finalizer can unregister this exact instance.
                delegateSourceListChangedEvent = new SourceManager.SourceListChangedEvent(OnSourceListChangedEvent);
                mgr.RegisterEventHandler(delegateSourceListChangedEvent, true);
            }
        }

        private bool IsDuplicatedChild(string childID)
        {
            return alm.CheckComponent(childID);
        }

        #region Event from SourceList
        private void OnSourceListChangedEvent(object sender, SourceListChangedEventArgs e)
        {
            FSLogger.Error("OnSourceListChangedEvent");
            // The handler is told about the change before the MBR cleanup runs.
            addToHomeHandler.NotifySourceListChangedEvent();
            RemoveMbrChangedSourceFromHome();
        }
        #endregion

        #region For AddToHomeHandler
        /// <summary>
        /// context.param[0] is expected to map source IDs to modes, and param[1] is read only in
        /// the Movable branch. When param[0] is not such a dictionary, the loop is skipped but
        /// CheckToRemoveLiveTV still runs.
        /// </summary>
        void IAddToHome.OnAddToHome(FSEventManager.Object context)
        {
            FSLogger.Error("OnAddToHome called!!!");

            Dictionary<string, AddToHomeHandler.AddToHomeMode> sourceList;
            if ((sourceList = context.param[0] as Dictionary<string, AddToHomeHandler.AddToHomeMode>) != null)
            {
                foreach (KeyValuePair<string, AddToHomeHandler.AddToHomeMode> info in sourceList)
                {
                    SourceInfo sourceInfo;
                    SourceManager.GetInstance().GetSourceInfo(info.Key, out sourceInfo);

                    // Sources no longer known to SourceManager are skipped, and the rest of the
                    // list continues.
                    if (sourceInfo == null)
                    {
                        FSLogger.Error("requested [" + info.Key + "] doesn't exist...");
                        continue;
                    }

                    string childID = AddToHomeHandler.GenerateComponentID(sourceInfo.SourceType, info.Key);
                    if (childID == null)
                    {
                        FSLogger.Error(string.Format("Invliad Source: [{0}|{1}]", sourceInfo.SourceType, info.Key));
                        continue;
                    }
                    FSLogger.Error("available on Source Layer : [" + childID + "]" + " ==>> " + "AddToHome Mode : [" + info.Value.ToString() + "]");
                    switch (info.Value)
                    {
                        // Instant mode replaces any existing component for the source with a
                        // LiveTV component for the same ID, inserting the LiveTV one only if it is
                        // not already present.
                        case AddToHomeHandler.AddToHomeMode.Instant:
                            if (IsDuplicatedChild(childID))
                            {
                                FSLogger.Error("Remove duplicate [" + childID + "] from Launcher");
                                alm.RemoveComponent(childID);
                            }

                            string livetvChildID = Component.ComponentID(AddToHomeHandler.LIVETV_CLASSID, info.Key);
                            if (!IsDuplicatedChild(livetvChildID))
                            {
                                alm.InsertComponent(null, livetvChildID); // livetv should be added to last position
                            }

                            break;
                        // Movable mode adds the source's component only when absent; a Hotplug
                        // origin appends HOTPLUG_POSTFIX, and any other origin passes null.
                        case AddToHomeHandler.AddToHomeMode.Movable:
                            if (!IsDuplicatedChild(childID))
                            {
                                AddToHomeHandler.AddToHomeFrom from = (AddToHomeHandler.AddToHomeFrom)context.param[1];
                                string postfix = (from == AddToHomeHandler.AddToHomeFrom.Hotplug) ? Globals.HOTPLUG_POSTFIX : null;
                                alm.AddComponent(childID, true, postfix);
                            }
                            break;
                        default:
                            FSLogger.Error("Invalid AddToHome mode ... WHY!!!");
                            break;
                    }
                }
            }

            // Runs after every call, even with no valid dictionary; the null-conditional skips it
            // when the init thread has not yet created the handler.
            addToHomeHandler?.CheckToRemoveLiveTV();
        }

        void IAddToHome.OnRemoveFromHome(FSEventManager.Object context)
        {
            FSLogger.Error("OnRemoveFromHome called!!!");

            // param[0] must be a string ID; the cast throws otherwise.
            string childID = (string)context.param[0];
            FSLogger.Error("Remove Child ID : " + childID);
            alm.RemoveComponent(childID);
        }

        #endregion For AddToHomeHandler

        #region For MBR Changed Sources
        /// <summary>
        /// For each entry from GetMbrChangedList, values containing "/" are skipped. For the
        /// others, a LiveTV component under the old key is removed, and one under the new value is
        /// only logged. For example, "A"→"B" removes LiveTV for "A" if present, while "A"→"x/y" is
        /// left alone. Any exception, including a null list in foreach, is logged and swallowed.
        /// </summary>
        private void RemoveMbrChangedSourceFromHome()
        {
            using (new CheckTime("RemoveMbrChangedSourceFromHome"))
            {
                try
                {
                    Dictionary<string, string> changedList;
                    SourceManager.GetInstance().GetMbrChangedList(out changedList);
                    foreach (var item in changedList)
                    {
                        if (item.Value.Contains("/"))
                            continue;

                        FSLogger.Error("Found Non-MBR : [" + item.Key + "|" + item.Value + "]");

                        // remove LiveTV
                        string liveTVChildID = Component.ComponentID(AddToHomeHandler.LIVETV_CLASSID, item.Key);
                        if (alm.CheckComponent(liveTVChildID))
                        {
                            FSLogger.Error("Found Previous LiveTV : [" + liveTVChildID + "] ==> Remove");
                            alm.RemoveComponent(liveTVChildID);
                        }

                        string liveTVChildIDNewName = Component.ComponentID(AddToHomeHandler.LIVETV_CLASSID, item.Value);
                        if (alm.CheckComponent(liveTVChildIDNewName))
                        {
                            FSLogger.Error("Found New LiveTV : [" + liveTVChildIDNewName + "] ==> This case is not allowed!!!");
                        }
                    }
                }
                catch (Exception e)
                {
                    FSLogger.Error(e.Message ?? "");
                }
            }
        }
        #endregion For MBR Changed Sources

    }
}
