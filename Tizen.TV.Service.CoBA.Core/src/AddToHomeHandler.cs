/*
 * Decides which external input sources and live-TV components are offered to the home launcher,
 * and adds or removes the RF live-TV and TV Plus components as channel and service counts change.
 * Source changes are reduced to HDMI, AV and component inputs and compared with the snapshot in
 * previousSourceList, and the ones that qualify are posted to the IAddToHome receiver with a
 * placement mode through FSEventManager.Send. Service-list, configuration and command callbacks
 * decide, from RF channel count, virtual service count and tuner count, whether the launcher holds
 * the RF live-TV component, TV Plus or neither, working through AppListManager. Whether the user
 * removed the RF live-TV component is kept in removedList, saved as JSON and checked before it is
 * added back. Setup and hotplug logic live in the other parts of this partial class, and the
 * constructor initializes them before it registers any listener.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core.Manager;

namespace Tizen.TV.Service.CoBA.Core
{
    internal partial class AddToHomeHandler : IReset, IConfigIntListener, IConfigStrListener, IServiceListChangedListener, IChangeApp, IHandleService
    {
        /// <summary>
        /// Placement mode sent with each source: GetAddToHomeSourceList gives Instant to cable
        /// boxes and Movable to other recognised HDMI categories, and the manual-setup path uses
        /// Instant only.
        /// </summary>
        public enum AddToHomeMode
        {
            Instant = 0,
            Movable = 1
        }

        /// <summary>
        /// Sent together with the list to OnAddToHome, so the receiver knows which path produced
        /// the list.
        /// </summary>
        public enum AddToHomeFrom
        {
            Setup,
            Hotplug,
            ManualSetup,
            User
        }

        public static readonly string LIVETV_CLASSID        = "s/livetv";
        /// <summary>
        /// Each ID joins the shared live-TV class ID with an instance name through
        /// Component.ComponentID. The same IDs are used for launcher lookups, for the
        /// removed-by-user map and for command matching.
        /// </summary>
        public static readonly string LIVETV_TV_ID          = Component.ComponentID(LIVETV_CLASSID, "RF");
        public static readonly string LIVETV_TVPLUS_ID      = Component.ComponentID(LIVETV_CLASSID, "TVPLUS");
        public static readonly string LIVETV_RVU_ID         = Component.ComponentID(LIVETV_CLASSID, "RVU");

        private AppListManager alm = null;
        /// <summary>
        /// File name appended to DB.PATH_DATA. The file holds removedList as a JSON object mapping
        /// component IDs to booleans.
        /// </summary>
        private const string LIST_OF_REMOVED_BY_USER = ".listofremovedbyuser";
        /// <summary>
        /// Component ID mapped to "removed by the user". This class reads and writes only the
        /// LIVETV_TV_ID entry. A true value stops OnServiceListChanged from adding RF live TV back.
        /// </summary>
        private Dictionary<string, bool> removedList;

        private IAddToHome eventHandler;

        private static readonly string SERVICE_CMD_REMOVED_BY_USER = "removed_by_user";
        /// <summary>
        /// Help text registered together with the command. It describes the key-value pair that
        /// OnCommand expects.
        /// </summary>
        private static readonly string SERVICE_CMD_DOXYGEN = @"key: ComponentID, value:[" + LIVETV_TV_ID + @"]";
        /// <summary>
        /// Handle returned by RegisterCommand. The finalizer needs it to unregister, and skips that
        /// step when it is null.
        /// </summary>
        private object serviceCommand = null;

        /// <summary>
        /// Source list from the previous NotifySourceListChangedEvent call, which IsFullyChanged
        /// compares against. It is null before the first call and after a call that found no
        /// sources.
        /// </summary>
        private Dictionary<string, SourceInfo> previousSourceList;

        /// <summary>
        /// Setup and hotplug are initialized first, so HotplugState and inSetupProcess are set
        /// before any listener registered here can deliver a callback. removedList is loaded before
        /// the config and command listeners that read it are registered.
        /// </summary>
        public AddToHomeHandler(IAddToHome eventHandler)
        {
            FSLogger.Debug("Create AddToHomeHandler");

            this.eventHandler = eventHandler;

            InitializeSetup();
            InitializeHotplug();

            TVServiceManager serviceManager = Singleton<TVServiceManager>.GetInstance(); 
            serviceManager.RegisterServiceListChangedHandler(this);

            alm = new AppListManager(this);
            LoadRemovedListFile();

            FSConfigAdapter.GetInstance().RegisterConfigIntChanged(FSConfigAdapter.IntKey.MSOCONFIG, this);
            FSConfigAdapter.GetInstance().RegisterConfigStrChanged(FSConfigAdapter.StrKey.COBA_SETUP_SKIPPED_STATUS, this);
            // Routes the "removed_by_user" service command to OnCommand.
            serviceCommand = Singleton<ServiceManager>.GetInstance().RegisterCommand(SERVICE_CMD_REMOVED_BY_USER, SERVICE_CMD_DOXYGEN, this);
        }

        /// <summary>
        /// Undoes the service-list, MSOCONFIG, COBA_SETUP_SKIPPED_STATUS and command registrations
        /// that the constructor made, when the object is finalized.
        /// </summary>
        ~AddToHomeHandler()
        {
            TVServiceManager serviceManager = Singleton<TVServiceManager>.GetInstance();
            serviceManager.UnregisterServiceListChangedHandler(this);

            alm = null;

            FSConfigAdapter.GetInstance().UnregisterConfigIntChanged(FSConfigAdapter.IntKey.MSOCONFIG, this);
            FSConfigAdapter.GetInstance().UnregisterConfigStrChanged(FSConfigAdapter.StrKey.COBA_SETUP_SKIPPED_STATUS, this);
            if (serviceCommand != null)
            {
                Singleton<ServiceManager>.GetInstance().UnregisterCommand(serviceCommand);
            }
        }

        /// <summary>
        /// Takes a fresh source list. Outside setup, it hands the list to the hotplug state and
        /// then works out manual-setup additions. previousSourceList is replaced in every case,
        /// including setup mode and an empty list. A change made during setup therefore becomes the
        /// baseline. After an empty list, every source counts as new.
        /// </summary>
        public void NotifySourceListChangedEvent()
        {
            Dictionary<string, SourceInfo> sourceList;
            GetCurrentSourceList(out sourceList);
            if (sourceList == null || sourceList.Count() == 0)
            {
                FSLogger.Info("No SOURCE to Handle AddToHome!!!");
            }
            else if (CheckInSetupProcessMode() == false)
            {
                // Given the full current list, so the hotplug state machine can finish a pending
                // detection before the manual-setup check runs.
                HotplugState.HandleSourceList(sourceList);

                Dictionary<string, AddToHomeMode> addToHomeList;
                // At this point previousSourceList still holds the previous snapshot, which
                // IsFullyChanged needs. The assignment below must stay after this call.
                if (GetAddToHomeSourceListViaManualSetup(sourceList, out addToHomeList))
                {
                    NotifyAddToHome(addToHomeList, AddToHomeFrom.ManualSetup);
                }
            }
            previousSourceList = sourceList;
        }

        /// <summary>
        /// Posts the OnAddToHome handler with parameters {sourceList, from}. A null or empty list
        /// is logged and dropped, so the receiver never gets an empty list from here.
        /// </summary>
        public void NotifyAddToHome(Dictionary<string, AddToHomeMode> sourceList, AddToHomeFrom from)
        {
            FSLogger.Info("NotifyAddToHome");

            if (sourceList == null || sourceList.Count() == 0)
            {
                FSLogger.Error("Empty SourceList for AddToHome");
                return;
            }

            FSEventManager.Send(eventHandler.OnAddToHome, new FSEventManager.Object(this, new object[] { sourceList, from }));
        }

        /// <summary>
        /// Takes the candidate IDs from the source manager's added and modified lists. A candidate
        /// is kept only if it has a detected name, is a live-TV cable box and IsFullyChanged says
        /// yes, and every kept source gets Instant. When nothing qualifies, the output is null and
        /// the result is false.
        /// </summary>
        private bool GetAddToHomeSourceListViaManualSetup(Dictionary<string, SourceInfo> sourceList, out Dictionary<string, AddToHomeMode> addToHomeSourceList)
        {
            FSLogger.Info("GetAddToHomeSourceListViaManualSetup");

            List<string> sourceIDList;
            GetAddedAndModifiedSourceIDList(sourceList, out sourceIDList);

            if (sourceIDList.Count() == 0)
            {
                addToHomeSourceList = null;
                return false;
            }

            addToHomeSourceList = new Dictionary<string, AddToHomeMode>();

            foreach (string sourceID in sourceIDList)
            {
                // A source without a detected name is not yet identified, so it is skipped without
                // logging.
                if (string.IsNullOrEmpty(sourceList[sourceID].DetectedName))
                {
                    continue;
                }
                else
                {
                    // The ContainsKey test matters because an ID that is both added and modified
                    // appears twice in sourceIDList, and a second Add of the same key would throw.
                    if (SourceManager.GetInstance().IsLiveTVCableBox(sourceList[sourceID]) && IsFullyChanged(sourceID, sourceList[sourceID]) &&
                       addToHomeSourceList.ContainsKey(sourceID) == false)
                    {
                        addToHomeSourceList.Add(sourceID, AddToHomeMode.Instant);
                    }
                    else
                    {
                        FSLogger.Error(string.Format(@"Cannot AddToHome - CUR:[{0}]", sourceList[sourceID].SourceType));
                    }
                }
            }

            if (addToHomeSourceList.Count() == 0)
            {
                addToHomeSourceList = null;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns true when there is no previous snapshot or the source is not in it. Otherwise it
        /// returns true only when detected name, edit name and category all differ. Example:
        /// previous {DetectedName "A", EditName "X"} and current {DetectedName "B", EditName "X"}
        /// gives false, because the edit name did not change.
        /// </summary>
        private bool IsFullyChanged(string sourceID, SourceInfo current)
        {
            bool fullyChanged = true;
            if (previousSourceList != null)
            {
                SourceInfo prev;
                if (previousSourceList.TryGetValue(sourceID, out prev))
                {
                    fullyChanged = ((prev.DetectedName != current.DetectedName) && (prev.EditName != current.EditName) && (prev.SourceCategory != current.SourceCategory));
                }
            }
            FSLogger.Error(string.Format(@"[{0}] is fully changed ---> {1}", sourceID, fullyChanged));
            return fullyChanged;
        }

        /// <summary>
        /// Builds the class ID from the source type and joins it with the source ID. Any exception
        /// from the conversion is logged and returns null, so callers can receive a null component
        /// ID.
        /// </summary>
        public static string GenerateComponentID(SourceType sourceType, string sourceID)
        {
            try
            {
                string classID = SourceIDConverter.SourceClassID(sourceType);
                return Component.ComponentID(classID, sourceID);
            }
            catch (Exception e)
            {
                FSLogger.Error(string.Format(@"Exception: {0}", e));
                return null;
            }
        }

        /// <summary>
        /// Collects added IDs first, then modified IDs, keeping only those starting with "HDMI",
        /// "AV" or "COMP". An ID missing from sourceList is logged and left out. The filter here
        /// tests the ID string, whereas GetCurrentSourceList tests the SourceType name. An ID
        /// present in both manager lists is added twice.
        /// </summary>
        public static void GetAddedAndModifiedSourceIDList(Dictionary<string, SourceInfo> sourceList, out List<string> sourceIDList)
        {
            sourceIDList = new List<string>();

            List<string> addedList;
            SourceManager.GetInstance().GetAddedList(out addedList);
            foreach (string id in addedList.Where(id => id.StartsWith("HDMI") || id.StartsWith("AV") || id.StartsWith("COMP")))
            {
                if (sourceList.ContainsKey(id))
                {
                    sourceIDList.Add(id);
                    FSLogger.Error("Added - Candidates : [" + id + "]");
                    SourceManager.PrintSourceInfo(sourceList[id]);
                }
                else
                {
                    FSLogger.Error("Non-exist [" + id + "]");
                }
            }

            List<string> modifiedList;
            SourceManager.GetInstance().GetModifiedList(out modifiedList);
            foreach (string id in modifiedList.Where(id => id.StartsWith("HDMI") || id.StartsWith("AV") || id.StartsWith("COMP")))
            {
                if (sourceList.ContainsKey(id))
                {
                    sourceIDList.Add(id);
                    FSLogger.Error("Modified - Candidates : [" + id + "]");
                    SourceManager.PrintSourceInfo(sourceList[id]);
                }
                else
                {
                    FSLogger.Error("Non-exist [" + id + "]");
                }
            }
        }

        /// <summary>
        /// Maps source ID to SourceInfo for every current source whose SourceType name starts with
        /// "HDMI", "AV" or "COMP". An empty result becomes null, so callers test for null rather
        /// than for Count.
        /// </summary>
        public static void GetCurrentSourceList(out Dictionary<string, SourceInfo> sourceList)
        {
            sourceList = new Dictionary<string, SourceInfo>();
            List<string> currentList;
            SourceManager.GetInstance().GetCurrentList(out currentList);
            foreach (string id in currentList)
            {
                SourceInfo sourceInfo;
                SourceManager.GetInstance().GetSourceInfo(id, out sourceInfo);
                if (sourceInfo.SourceType.ToString().StartsWith("HDMI") || sourceInfo.SourceType.ToString().StartsWith("AV") ||
                    sourceInfo.SourceType.ToString().StartsWith("COMP"))
                {
                    sourceList.Add(id, sourceInfo);
                    SourceManager.PrintSourceInfo(sourceInfo);
                }
            }

            if (sourceList.Count() == 0)
            {
                sourceList = null;
            }
        }

        /// <summary>
        /// Compares an earlier and a later source list, and a null earlier list makes every source
        /// new. Only HDMI sources whose detected name is newly present or has changed are
        /// considered. Their category then picks the mode: CABLE_BOX gives Instant; Invalid, None
        /// and HOME_THEATER are left out; anything else gives Movable. Example: earlier HDMI1 named
        /// "A", later "B", category CABLE_BOX, gives {HDMI1: Instant}. An empty result is returned
        /// as null.
        /// </summary>
        public static void GetAddToHomeSourceList(Dictionary<string, SourceInfo> preSourceList, Dictionary<string, SourceInfo> postSourceList,
                             out Dictionary<string, AddToHomeMode> addToHomeSourceList)
        {
            if (postSourceList == null)
            {
                FSLogger.Error("postSourceList is null!!!");
                addToHomeSourceList = null;
                return;
            }

            FSLogger.Error("GetAddToHomeSourceList");

            // Refers to postSourceList itself rather than a copy, and the loop only reads it.
            Dictionary<string, SourceInfo> todoList = postSourceList;

            addToHomeSourceList = new Dictionary<string, AddToHomeMode>();

            foreach (KeyValuePair<string, SourceInfo> item in todoList)
            {
                bool bHDMI                = item.Value.SourceType.ToString().StartsWith("HDMI");
                // True when no earlier list exists or the key is absent from it. This is what lets
                // the next check index preSourceList only for keys that exist.
                bool bHasNewComponent     = preSourceList == null || preSourceList.ContainsKey(item.Key) == false;
                bool bHasNewDetectedName  = item.Value.DetectedName != null && item.Value.DetectedName.Length > 0;
                bool hasNewDetectedName   = bHasNewComponent && bHasNewDetectedName;
                if (hasNewDetectedName)
                {
                    FSLogger.Error("hasNewDetectedName : [" + item.Value.DetectedName + "]");
                }

                // Because !bHasNewComponent is tested first, preSourceList[item.Key] is reached
                // only when the earlier list exists and contains the key. A detected name that was
                // cleared does not count as modified.
                bool hasModifiedDetectedName = !bHasNewComponent && bHasNewDetectedName && item.Value.DetectedName != preSourceList[item.Key].DetectedName;
                if (hasModifiedDetectedName)
                {
                    FSLogger.Error("hasModifiedDetectedName : [" + preSourceList[item.Key].DetectedName + "] -> [" + item.Value.DetectedName + "]");
                }

                if (bHDMI && (hasNewDetectedName || hasModifiedDetectedName))
                {
                    switch (SourceManager.GetInstance().SourceCategory(item.Value))
                    {
                        case SourceCategory.CABLE_BOX:
                            addToHomeSourceList.Add(item.Key, AddToHomeMode.Instant);
                            FSLogger.Error("Hotplug - Instant Mode : " + item.Key);
                            SourceManager.PrintSourceInfo(item.Value);
                            break;

                        case SourceCategory.Invalid:
                        case SourceCategory.None:
                        case SourceCategory.HOME_THEATER:
                            FSLogger.Error("Hotplug - NONE : " + item.Key);
                            SourceManager.PrintSourceInfo(item.Value);
                            break;

                        default:
                            addToHomeSourceList.Add(item.Key, AddToHomeMode.Movable);
                            FSLogger.Error("Hotplug - Movable Mode : " + item.Key);
                            SourceManager.PrintSourceInfo(item.Value);
                            break;
                    }
                }
            }

            if (addToHomeSourceList.Count() == 0)
            {
                addToHomeSourceList = null;
            }
        }

        /// <summary>
        /// Does nothing while setup or a channel search is in progress. When RF channels exist, it
        /// adds RF live TV unless the user removed it. Otherwise CheckToRemoveLiveTV decides
        /// between adding and removing.
        /// </summary>
        public void OnServiceListChanged(ServiceListChangedEventArgs e)
        {
            FSLogger.Info("AddToHomeHandler - OnServiceListChangedEvent");

            if (CheckInSetupProcessMode() == true)
            {
                FSLogger.Debug("In Setup Process... SKIP!!!");
                return;
            }

            int rfChannelCount = Singleton<TVServiceManager>.GetInstance().GetRFChannelCount();
            if (rfChannelCount > 0)
            {
                FSLogger.Debug(string.Format(@"RF Channel Count is {0}", rfChannelCount));
                // A null removedList counts as "not removed".
                if (removedList == null || !removedList[LIVETV_TV_ID])
                {
                    FSLogger.Debug(@"Add LiveTV (" + LIVETV_TV_ID + @")");
                    InsertCompToAppListManager(null, LIVETV_TV_ID, false, null);
                }
            }
            else
            {
                CheckToRemoveLiveTV();
            }

        }

        /// <summary>
        /// HotplugStatus and MSOCONFIG changes are sent on through FSEventManager.Send to the
        /// hotplug and virtual-service handlers, with the new value as the only parameter. Other
        /// integer keys are logged and ignored.
        /// </summary>
        public void OnChange(FSConfigAdapter.IntKey key, int changedValue)
        {
            FSLogger.Info(string.Format(@"Config Changed : key[{0}] value[{1}]", key.ToString(), changedValue));
            switch (key)
            {
                case FSConfigAdapter.IntKey.HotplugStatus:
                    {
                        FSEventManager.Send(OnHotplugEvent, new FSEventManager.Object(this, new object[] { changedValue }));
                        break;
                    }
                case FSConfigAdapter.IntKey.MSOCONFIG:
                    {
                        FSEventManager.Send(OnVirtualServiceEvent, new FSEventManager.Object(this, new object[] { changedValue }));
                        break;
                    }
            }
        }

        /// <summary>
        /// Run-mode changes call OnSetupEvent directly. COBA_SETUP_SKIPPED_STATUS goes through
        /// FSEventManager.Send to OnMsoConfigEvent.
        /// </summary>
        public void OnChange(FSConfigAdapter.StrKey key, string changedValue)
        {
            FSLogger.Info(@"Config Changed : key[" + key.ToString() + @"] value[" + changedValue + @"]");
            switch (key)
            {
                case FSConfigAdapter.StrKey.INIT_READONLY_RUNMODE:
                case FSConfigAdapter.StrKey.RUNMODE:
                    {
                        OnSetupEvent(new FSEventManager.Object(this, new object[] { changedValue }));
                        break;
                    }
                case FSConfigAdapter.StrKey.COBA_SETUP_SKIPPED_STATUS:
                    {
                        FSEventManager.Send(OnMsoConfigEvent, new FSEventManager.Object(this, new object[] { changedValue }));
                        break;
                    }
            }
        }

        /// <summary>
        /// Changes the caller's list in place. The front list from MakeAddToHomeList goes ahead of
        /// the existing entries, keeping its own order, and the rear list is appended. Example: [a,
        /// b] with front [x, y] and rear [z] becomes [x, y, a, b, z]. Entries are not deduplicated
        /// against the existing ones.
        /// </summary>
        public void OnReset(List<string> list)
        {
            FSLogger.Info("OnReset Called");

            foreach (string id in list)
            {
                FSLogger.Debug(@"  [B] ID:[" + id + @"]");
            }

            List<string> frontSourceList, rearSourceList;
            MakeAddToHomeList(out frontSourceList, out rearSourceList);

            list.InsertRange(0, frontSourceList);
            list.AddRange(rearSourceList);

            foreach (string id in list)
            {
                FSLogger.Debug(@"  [A] ID:[" + id + @"]");
            }
        }

        /// <summary>
        /// The passed value is only logged. Any change of this key triggers a full re-evaluation of
        /// the sources.
        /// </summary>
        private void OnMsoConfigEvent(FSEventManager.Object context)
        {
            string visibility = (string)context.param[0];
            FSLogger.Info(@"OnMsoConfigEvent for MAIN Thread [MsoConfig:" + visibility + @"]");

            NotifySourceListChangedEvent();
        }

        /// <summary>
        /// Acts only when the virtual-service count crosses zero, judged against the count cached
        /// from the previous event. Examples: 0 to 3 inserts TV Plus, 3 to 5 does nothing, 3 to 0
        /// asks for TV Plus removal. RF live TV is then re-checked, because TV Plus being present
        /// affects that decision.
        /// </summary>
        private void OnVirtualServiceEvent(FSEventManager.Object context)
        {
            int numOfVirtualService = (int)context.param[0];

            int previously = Singleton<VirtualServiceCache>.GetInstance().GetLastCount();
            FSLogger.Info(string.Format(@"OnVirtualServiceEvent for MAIN Thread [NumOfVirtualService:{0}, previouseCountFromCache:{1}]", numOfVirtualService, previously));

            // 1. insert or remove LiveTV+/TVPlus
            if (numOfVirtualService == 0)
            {
                if (previously != 0)
                {
                    // remove TVPlus Component
                    FSLogger.Debug(@"Virtual Service Count is 0 ===> remove TVPlus!");
                    if (alm.CheckComponent(LIVETV_TVPLUS_ID) == true)
                    {
                        // Removal goes straight to the receiver's OnRemoveFromHome rather than
                        // through alm, and only when the component is on the launcher.
                        eventHandler.OnRemoveFromHome(new FSEventManager.Object(this, new object[] { LIVETV_TVPLUS_ID }));
                    }
                }
            }
            else
            {
                if (previously == 0)
                {
                    // insert TVPlus Component
                    FSLogger.Debug(string.Format(@"Virtual Service Count is {0} ===> Add TVPlus ({1})", numOfVirtualService, LIVETV_TVPLUS_ID));
                    InsertCompToAppListManager(null, LIVETV_TVPLUS_ID, false, null);
                }
            }

            // Must come after the comparisons above, which depend on the old cached count read
            // earlier.
            Singleton<VirtualServiceCache>.GetInstance().UpdateCache(numOfVirtualService);

            // 2. insert or remove LiveTV
            CheckToRemoveLiveTV();
        }

        /// <summary>
        /// When the added ID matches RF live TV, ignoring case, its removed flag is cleared so
        /// later service-list changes can add it again. The file is rewritten for every non-null
        /// ID, even one that changed nothing.
        /// </summary>
        public void OnAddApp(string id)
        {

            FSLogger.Error("OnAddApp called!");
            if (id == null)
            {
                return;
            }

            // Same dictionary instance as removedList, so writes through it change the field
            // directly.
            Dictionary<string, bool> localRemovedList = removedList;
            FSLogger.Error("id: " + id);
            if (String.Compare(id, LIVETV_TV_ID, true) == 0)
            {
                FSLogger.Error("Set " + LIVETV_TV_ID + " false");
                localRemovedList[LIVETV_TV_ID] = false;
            }
            removedList = localRemovedList;
            SaveRemovedListFile();
        }

        public void OnRemoveApp(string id)
        {
        }

        public void OnMoveApp(string id)
        {
        }

        /// <summary>
        /// Handles only "removed_by_user", matched without regard to case. Values equal to the RF
        /// live-TV ID, ignoring case, are acted on, and keys are ignored. The removed flag is set
        /// only when no child of any RF live-TV component is the setup layer with instance SETUPTV.
        /// When that child exists, the flag is left alone.
        /// </summary>
        public void OnCommand(String command, Dictionary<string, string> values, ServiceManager.ReplyCallback callback)
        {
            if (String.Compare(command, SERVICE_CMD_REMOVED_BY_USER, true) != 0)
            {
                FSLogger.Error("Invalid Command:[" + command + "]");
                return;
            }

            if (values == null || values.Count == 0)
            {
                FSLogger.Error("Wrong KVP!!!");
                return;
            }

            Dictionary<string, bool> localRemovedList = removedList;
            foreach (KeyValuePair<string, string> pair in values)
            {
                if (String.Compare(pair.Value, LIVETV_TV_ID, true) == 0)
                {
                    List<Component> rfComps = new List<Component>();
                    alm.GetComponents(LIVETV_TV_ID, ref rfComps);
                    if(rfComps == null || rfComps.Count == 0) 
                    {
                        // Leaves the whole method, so neither the in-memory map nor the file is
                        // updated when no RF component exists.
                        return;
                    }

                    bool legacyExist = false;
                    foreach (Component rfComp in rfComps)
                    {
                        FSLogger.Error("rfComp ID " + rfComp.ID);
                        List<Component> childList = rfComp.ChildAll();
                        if (childList == null)
                        {
                            continue;
                        }
                        foreach (Component child in childList)
                        {
                            FSLogger.Error("comp Id:" + child.ID + " ClassID: " + child.ClassID + ", InstanceID: " + child.InstanceID); 
                            //legacy setup will care if s/setup.layer with setuptv instance id exists in children, otherwise do not care  
                            if (child.ClassID == "s/setup.layer" && child.InstanceID.ToUpperInvariant() == "SETUPTV")
                            {
                                legacyExist = true;
                                break;
                            }
                        }
                        if (legacyExist)
                        {
                            break;
                        }
                    }

                    // not care case
                    if (!legacyExist)
                    {
                        localRemovedList[LIVETV_TV_ID] = true;
                    }
                }
            }

            removedList = localRemovedList;
            SaveRemovedListFile();
        }

        /// <summary>
        /// A readable file containing a JSON map replaces removedList. A null parse result, or any
        /// read or parse exception, leads to a fresh map holding only {LIVETV_TV_ID: false}.
        /// </summary>
        private void LoadRemovedListFile()
        {
            try
            {
                Dictionary<string, bool> list = null;

                using (FSStreamReader reader = new FSStreamReader(DB.PATH_DATA + LIST_OF_REMOVED_BY_USER))
                {
                    String jsonString = reader.ReadToEnd();

                    list = JsonConvert.DeserializeObject<Dictionary<string, bool>>(jsonString);
                }

                if (list != null)
                {
                    FSLogger.Debug("Load from file");
                    removedList = list;
                }
                else
                {
                    FSLogger.Debug("Initialize removedList");
                    removedList = new Dictionary<string, bool>();
                    removedList.Add(LIVETV_TV_ID, false);
                }
            }
            catch (Exception e)
            {
                FSLogger.Error("Can't read .listofremovedbyuser file: " + e.Message);
                removedList = new Dictionary<string, bool>();
                removedList.Add(LIVETV_TV_ID, false);
            }
        }

        /// <summary>
        /// Writes the whole map as one JSON line. A failure is only logged, so the in-memory flags
        /// can differ from the file until the next successful save.
        /// </summary>
        private void SaveRemovedListFile()
        {
            try
            {
                using (FSStreamWriter writer = new FSStreamWriter(DB.PATH_DATA + LIST_OF_REMOVED_BY_USER))
                {
                    writer.WriteLine(JsonConvert.SerializeObject(removedList));
                }
            }
            catch (Exception e)
            {
                FSLogger.Error("Can't write .listofremovedbyuser file: " + e.Message);
            }
        }

        /// <summary>
        /// Does nothing when the launcher already shows MAX_TILE or more visible apps. A missing
        /// component is inserted. When the component is already present, the children of every RF
        /// live-TV component are reloaded instead.
        /// </summary>
        private void InsertCompToAppListManager(string previous, string id, bool move = true, object userdata = null)
        {
            FSLogger.Debug("InsertCompToAppListManager " + id);
            int appCount = alm.VisibleChildCount(AppListManager.Type.App);

            if (appCount < AppListManager.MAX_TILE)
            {
                if (alm.CheckComponent(id) == false)
                {
                    if (alm.InsertComponent(previous, id, move, userdata) == null)
                    {
                        FSLogger.Error("Cannot add " + id + " to Lacunter");
                    }
                }
                else
                {
                    List<Component> rfComps = new List<Component>();
                    alm.GetComponents(LIVETV_TV_ID, ref rfComps);
                    if(rfComps == null || rfComps.Count == 0) 
                    {
                        return;
                    }
                    foreach (Component comp in rfComps)
                    {
                        comp.ReloadChild();
                    }
                }
            }
            else
            {
                FSLogger.Error(string.Format(@"Launcher is full : {0}", appCount));
            }
        }

        /// <summary>
        /// Does nothing when the component is not on the launcher.
        /// </summary>
        private void RemoveCompFromAppListManager(string id)
        {
            FSLogger.Debug("RemoveCompFromAppListManager " + id);
            if (alm.CheckComponent(id) == true)
            {
                alm.RemoveComponent(id);
            }
        }

        /// <summary>
        /// Applies only on devices with tuners, and only when there are no RF channels and no
        /// channel search is running. If the TV service cache thread is still running, it returns
        /// and relies on a later OnServiceListChanged. Otherwise RF live TV is removed when TV Plus
        /// or an HDMI-based live-TV component is on the launcher, and inserted when neither is.
        /// </summary>
        public void CheckToRemoveLiveTV()
        {
            if (FSSystemProperty.NumberOfTuner == 0)
            {
                FSLogger.Debug(@"The number of tuner is 0, No need to add LiveTV Component");
                return;
            }

            int rfChannelCount = Singleton<TVServiceManager>.GetInstance().GetRFChannelCount();
            bool isChannelSearchRunning = Singleton<TVServiceManager>.GetInstance().IsChannelSearchRunning;
            FSLogger.Error(string.Format(@"rfChannelCount: {0}, isChannelSearchRunning: {1}", rfChannelCount, isChannelSearchRunning));
            if (rfChannelCount == 0 && !isChannelSearchRunning)
            {
                bool isTVSCacheThreadRunning = Singleton<TVServiceManager>.GetInstance().IsTVSCacheThreadRunning();
                FSLogger.Error(string.Format(@"isTVSCacheThreadRunning: {0}", isTVSCacheThreadRunning));
                if (isTVSCacheThreadRunning)
                {
                    FSLogger.Error("TVSCache Thread is running. Wait for OnServiceListChanged Event.");
                    return;
                }

                // check previous source list (in APPSLIST ALM)
                List<string> apps = new AppListManager(null).Components();
                // With a null list, both lookups give null, which leads to the insert branch.
                string tvplusComp = apps?.Where(id => id == LIVETV_TVPLUS_ID).FirstOrDefault();
                // A set-top box is any live-TV class component whose ID contains "HDMI" anywhere.
                string stbComp = apps?.Where(id => id.StartsWith(LIVETV_CLASSID) && id.Contains("HDMI")).FirstOrDefault();

                if(tvplusComp != null || stbComp != null)
                {
                    FSLogger.Info(string.Format(@"TVPLUS:[{0}] STB:[{1}] -> remove LIVETV", tvplusComp!=null, stbComp != null));
                    RemoveCompFromAppListManager(LIVETV_TV_ID);                    
                }
                else
                {
                    InsertCompToAppListManager(null, LIVETV_TV_ID, false);
                    FSLogger.Info(@"No TVPLUS & STB on Launcher -> insert LIVETV");
                }
            }
        }
    }
}
