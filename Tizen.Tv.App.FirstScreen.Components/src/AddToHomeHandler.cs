/*
 * Decides which external inputs and live TV entries should appear on the launcher home row, and
 * raises add or remove requests for them. Source-list changes arrive through
 * NotifySourceListChangedEvent. It narrows the current inputs to HDMI, AV and component types and
 * compares them with the snapshot kept from the previous call. Outside setup, it passes cable
 * boxes whose details all changed to the IAddToHome handler as ManualSetup requests. Config and
 * service-list callbacks are routed through EventManager.Send to private handlers, which insert or
 * remove the RF and TV Plus live TV components through AppListManager. OnReset wraps the caller's
 * component list with the front and rear lists built by MakeAddToHomeList.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Common.Util;
using Tizen.Tv.App.FirstScreen.Common.Wrapper.Config;
using Tizen.Tv.App.FirstScreen.Manager.Source;

namespace Tizen.Tv.App.FirstScreen.Components
{
    public partial class AddToHomeHandler : IReset, IConfigIntListener, IConfigStrListener, IServiceListChangedListener
    {
        /// <summary>
        /// Class part shared by every live TV component id. CheckToRemoveLiveTV treats a launcher
        /// id that starts with this value and contains "HDMI" as a cable box entry.
        /// </summary>
        public static readonly string LIVETV_CLASSID = "s/livetv";
        /// <summary>
        /// Fixed component ids for the RF tuner, TV Plus and RVU live TV entries, built once from
        /// the shared class id.
        /// </summary>
        public static readonly string LIVETV_TV_ID = Component.ComponentID(LIVETV_CLASSID, "RF");
        public static readonly string LIVETV_TVPLUS_ID = Component.ComponentID(LIVETV_CLASSID, "TVPLUS");
        public static readonly string LIVETV_RVU_ID = Component.ComponentID(LIVETV_CLASSID, "RVU");

        /// <summary>
        /// Origin of an add-to-home request. It is sent with the source map to
        /// IAddToHome.OnAddToHome. This class itself raises only ManualSetup.
        /// </summary>
        public enum EAddToHomeFrom
        {
            Setup = 0,
            Hotplug = 1,
            ManualSetup = 2,// to add secondary TV input by setup > manual setup
            User = 3
        }

        /// <summary>
        /// GetAddToHomeSourceList picks Instant for cable boxes and Movable for the other HDMI
        /// categories it accepts. The manual setup path only ever uses Instant.
        /// </summary>
        public enum EAddToHomeMode
        {
            Instant = 0,
            Movable = 1
        }

        private IAddToHome eventHandler;
        /// <summary>
        /// Snapshot stored at the end of each NotifySourceListChangedEvent, and null when no inputs
        /// matched. IsFullyChanged compares against it.
        /// </summary>
        private Dictionary<string, SourceInfo> previousSourceList;

        /// <summary>
        /// Cached result that each CheckInSetupProcessMode call overwrites.
        /// </summary>
        private bool inSetupProcess = false;

        /// <summary>
        /// InitializeHotplug must run before the MsoConfig listener is registered. That callback
        /// reaches NotifySourceListChangedEvent, which calls HotplugState.HandleSourceList.
        /// </summary>
        public AddToHomeHandler(IAddToHome eventHandler)
        {
            Logger.Debug("Create AddToHomeHandler");

            this.eventHandler = eventHandler;
            InitializeSetup();
            InitializeHotplug();

            TVServiceManager mgr = Singleton<TVServiceManager>.GetInstance();
            mgr.RegisterServiceListChangedHandler(this);
            ConfigAdapter.GetInstance().RegisterConfigIntChanged(ConfigAdapter.EIntKey.NumOfVirtualService, this);
            ConfigAdapter.GetInstance().RegisterConfigStrChanged(ConfigAdapter.EStrKey.MsoConfig, this);
        }

        /// <summary>
        /// Unregisters only the three listeners added directly in the constructor body.
        /// </summary>
        ~AddToHomeHandler()
        {
            TVServiceManager mgr = Singleton<TVServiceManager>.GetInstance();
            mgr.UnregisterServiceListChangedHandler(this);
            ConfigAdapter.GetInstance().UnregisterConfigIntChanged(ConfigAdapter.EIntKey.NumOfVirtualService, this);
            ConfigAdapter.GetInstance().UnregisterConfigStrChanged(ConfigAdapter.EStrKey.MsoConfig, this);
        }

        /// <summary>
        /// Stores the new snapshot even when the list is empty or setup is running, so the next
        /// comparison is always against the latest input list.
        /// </summary>
        public void NotifySourceListChangedEvent()
        {
            Dictionary<string, SourceInfo> current;
            GetCurrentSourceList(out current);

            // GetCurrentSourceList returns null instead of an empty map when no HDMI, AV or
            // component input exists, so the null test is the usual empty case.
            if (current == null || current.Count() == 0)
            {

                Logger.Info("No SOURCE to Handle AddToHome!!!");
            }
            else if (!CheckInSetupProcessMode())
            {
                // The hotplug state receives the list before the manual-setup candidates are
                // worked out.
                HotplugState.HandleSourceList(current);
                Dictionary<string, EAddToHomeMode> addToHomeSourceList;

                if (GetAddToHomeSourceListViaManualSetup(current, out addToHomeSourceList))
                {
                    NotifyAddToHome(addToHomeSourceList, EAddToHomeFrom.ManualSetup);
                }
            }

            previousSourceList = current;
        }

        /// <summary>
        /// Null or empty maps are dropped, so OnAddToHome always gets at least one source. Its
        /// payload is object[] { sourceList, from }, in that order.
        /// </summary>
        public void NotifyAddToHome(Dictionary<string, EAddToHomeMode> sourceList, EAddToHomeFrom from)
        {
            Logger.Info("NotifyAddToHome");

            if (sourceList == null || sourceList.Count() == 0)
            {
                Logger.Error("Empty SourceList for AddToHome");
                return;
            }

            EventManager.Send(eventHandler.OnAddToHome, new EventManager.Object(this, new object[] { sourceList, from }));
        }

        /// <summary>
        /// Returns true only with a non-empty map. On false, addToHomeSourceList is null rather
        /// than empty.
        /// </summary>
        private bool GetAddToHomeSourceListViaManualSetup(Dictionary<string, SourceInfo> sourceList, out Dictionary<string, EAddToHomeMode> addToHomeSourceList)
        {
            Logger.Info("GetAddToHomeSourceListViaManualSetup");

            List<string> addedAndModified;
            GetAddedAndModifiedSourceIDList(sourceList, out addedAndModified);

            if (addedAndModified.Count() == 0)
            {
                addToHomeSourceList = null;
                return false;
            }

            addToHomeSourceList = new Dictionary<string, EAddToHomeMode>();

            foreach (string key in addedAndModified)
            {
                // Inputs that have no detected device name are skipped without a log line.
                if (string.IsNullOrEmpty(sourceList[key].DetectedName))
                    continue;

                // One id can appear in both the added and modified lists. The ContainsKey test
                // stops Dictionary.Add from throwing on its second occurrence.
                if (SourceManager.GetInstance().IsLiveTVCableBox(sourceList[key])
                    && IsFullyChanged(key, sourceList[key])
                    && !addToHomeSourceList.ContainsKey(key))
                {
                    addToHomeSourceList.Add(key, EAddToHomeMode.Instant);
                }
                else
                {
                    Logger.Error(string.Format("Cannot AddToHome - CUR:[{0}]", sourceList[key].SourceType));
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
        /// With no previous snapshot or no entry for the id, the input counts as changed. Otherwise
        /// all three fields must differ. For example, a new DetectedName with the same EditName
        /// gives false.
        /// </summary>
        private bool IsFullyChanged(string sourceID, SourceInfo current)
        {
            bool fulyChanged = true;
            SourceInfo previous;
            if (previousSourceList != null && previousSourceList.TryGetValue(sourceID, out previous))
            {
                fulyChanged = (
                    (previous.DetectedName != current.DetectedName)
                    && (previous.EditName != current.EditName)
                    && (previous.SourceCategory != current.SourceCategory)
                    );
            }

            Logger.Error(string.Format("[{0}] is fully changed ---> {1}", sourceID, fulyChanged));

            return fulyChanged;
        }

        /// <summary>
        /// Returns null if the class id lookup or ComponentID throws, so callers can receive null.
        /// </summary>
        public static string GenerateComponentID(ESourceType sourceType, string sourceID)
        {
            try
            {
                return Component.ComponentID(SourceIDConverter.SourceClassID(sourceType), sourceID);
            }
            catch (Exception e)
            {
                Logger.Error(string.Format("Exception: {0}", e));
            }

            return null;
        }

        /// <summary>
        /// Added ids come first, then modified ones, and only ids starting with HDMI, AV or COMP
        /// are kept. Ids missing from sourceList are only logged. An id in both lists is added
        /// twice.
        /// </summary>
        public static void GetAddedAndModifiedSourceIDList(Dictionary<string, SourceInfo> sourceList, out List<string> sourceIDList)
        {
            sourceIDList = new List<string>();
            List<string> added;
            SourceManager.GetInstance().GetAddedList(out added);

            foreach (string id in added.Where(id => id.StartsWith("HDMI") || id.StartsWith("AV") || id.StartsWith("COMP")))
            {
                if (sourceList.ContainsKey(id))
                {
                    sourceIDList.Add(id);
                    Logger.Error(string.Format("Added - Candidates : [{0}]", id));
                    SourceManager.PrintSourceInfo(sourceList[id]);
                }
                else
                {
                    Logger.Error(string.Format("Non-exist [{0}]", id));
                }
            }

            List<string> modified;
            SourceManager.GetInstance().GetModifiedList(out modified);
            foreach (string id in modified.Where(id => id.StartsWith("HDMI") || id.StartsWith("AV") || id.StartsWith("COMP")))
            {
                if (sourceList.ContainsKey(id))
                {
                    sourceIDList.Add(id);
                    Logger.Error(string.Format("Modified - Candidates : [{0}]", id));
                    SourceManager.PrintSourceInfo(sourceList[id]);
                }
                else
                {
                    Logger.Error(string.Format("Non-exist [{0}]", id));
                }
            }
        }

        /// <summary>
        /// The filter is on the SourceType name, while GetAddedAndModifiedSourceIDList filters on
        /// the id text.
        /// </summary>
        public static void GetCurrentSourceList(out Dictionary<string, SourceInfo> sourceList)
        {
            sourceList = new Dictionary<string, SourceInfo>();
            List<string> srcList;
            SourceManager.GetInstance().GetCurrentList(out srcList);

            foreach (string id in srcList)
            {
                SourceInfo info = null;
                SourceManager.GetInstance().GetSourceInfo(id, out info);
                if (info.SourceType.ToString().StartsWith("HDMI")
                    || info.SourceType.ToString().StartsWith("AV")
                    || info.SourceType.ToString().StartsWith("COMP"))
                {
                    sourceList.Add(id, info);
                    SourceManager.PrintSourceInfo(info);
                }
            }

            // Empty becomes null so callers only need a null check.
            if (sourceList.Count() == 0)
            {
                sourceList = null;
            }
        }

        /// <summary>
        /// A null preSourceList makes every input count as new, which is how MakeAddToHomeList
        /// calls it. A null postSourceList yields null.
        /// </summary>
        public static void GetAddToHomeSourceList(Dictionary<string, SourceInfo> preSourceList, Dictionary<string, SourceInfo> postSourceList, out Dictionary<string, EAddToHomeMode> addToHomeSourceList)
        {
            Dictionary<string, SourceInfo> currSourceList;

            if (postSourceList == null)
            {
                Logger.Error("postSourceList is null!!!");
                addToHomeSourceList = null;
                return;
            }
            else
            {
                Logger.Error("GetAddToHomeSourceList");
                currSourceList = postSourceList;
            }

            addToHomeSourceList = new Dictionary<string, EAddToHomeMode>();

            foreach (KeyValuePair<string, SourceInfo> item in currSourceList)
            {
                ESourceType sourceType = item.Value.SourceType;

                bool isHDMIInput = sourceType.ToString().StartsWith("HDMI");
                bool isNewSlot = preSourceList != null ? !preSourceList.ContainsKey(item.Key) : true;
                bool hasDetectedName = (item.Value.DetectedName != null) && (item.Value.DetectedName.Length > 0);
                bool hasNewDetectedName = isNewSlot && hasDetectedName;

                if (isNewSlot && hasNewDetectedName)
                {
                    Logger.Error(string.Format("hasNewDetectedName : [{0}]", item.Value.DetectedName));
                }

                // The indexer is reached only when isNewSlot is false, which means preSourceList
                // is non-null and holds the key. Example: "Player" then "Box" gives true, and
                // "Player" twice gives false.
                bool hasModifiedDetectedName = !isNewSlot && hasDetectedName && (item.Value.DetectedName != preSourceList[item.Key].DetectedName);

                if (hasModifiedDetectedName)
                {
                    Logger.Error(string.Format("hasModifiedDetectedName : [{0}] -> [{1}]", preSourceList[item.Key].DetectedName, item.Value.DetectedName));
                }

                // Only HDMI inputs go on, so AV and component inputs are never returned here.
                if (isHDMIInput && (hasNewDetectedName || hasModifiedDetectedName))
                {
                    ESourceCategory sourceCategory = SourceManager.GetInstance().SourceCategory(item.Value);

                    // Unknown categories fall to default and are added as Movable, just like game
                    // consoles, PCs and OTT devices.
                    switch (sourceCategory)
                    {
                        case ESourceCategory.None:
                        case ESourceCategory.DISC_PLAYER:// STB & BDKIT - No need to handle these device even though there is CEC connection
                        case ESourceCategory.HOME_THEATER:
                            Logger.Error(string.Format("Hotplug - NONE : {0}", item.Key));
                            SourceManager.PrintSourceInfo(item.Value);
                            break;

                        case ESourceCategory.CABLE_BOX: // Instant Mode
                            addToHomeSourceList.Add(item.Key, EAddToHomeMode.Instant);
                            Logger.Error(string.Format("Hotplug - Instant Mode : {0}", item.Key));
                            SourceManager.PrintSourceInfo(item.Value);
                            break;

                        case ESourceCategory.GAME_CONSOLE:
                        case ESourceCategory.PC:
                        case ESourceCategory.OTT:
                        default: // Movable Mode
                            addToHomeSourceList.Add(item.Key, EAddToHomeMode.Movable);
                            Logger.Error(string.Format("Hotplug - Movable Mode : {0}", item.Key));
                            SourceManager.PrintSourceInfo(item.Value);
                            break;

                    }
                }
            }

            // An empty result becomes null, matching GetCurrentSourceList.
            if (addToHomeSourceList.Count() == 0)
            {
                addToHomeSourceList = null;
            }
        }

        /// <summary>
        /// With at least one RF channel, the RF LiveTV entry is inserted if absent. With none,
        /// CheckToRemoveLiveTV decides whether it stays.
        /// </summary>
        public void OnServiceListChanged(ServiceListChangedEventArgs e)
        {
            Logger.Info("AddToHomeHandler - OnServiceListChangedEvent");

            if (CheckInSetupProcessMode())
            {
                Logger.Debug("In Setup Process... SKIP!!!");
                return;
            }

            int rfChannelCount = Singleton<TVServiceManager>.GetInstance().GetRFChannelCount();

            if (rfChannelCount > 0)
            {
                AppListManager listMgr = new AppListManager(null);
                if (!listMgr.CheckComponent(LIVETV_TV_ID))
                {
                    Logger.Debug(string.Format("RF Channel Count is {0} ===> Add LiveTV ({1})", rfChannelCount, LIVETV_TV_ID));
                    listMgr.InsertComponent(null, LIVETV_TV_ID, false);
                }
            }
            else
            {
                CheckToRemoveLiveTV();
            }
        }

        /// <summary>
        /// HotplugStatus, registered by the hotplug part, and NumOfVirtualService are forwarded
        /// with the value as param[0]. Other keys are ignored.
        /// </summary>
        public void OnChange(ConfigAdapter.EIntKey key, int changedValue)
        {
            Logger.Info(string.Format("Config Changed : key[{0}] value[{1}]", key.ToString(), changedValue));

            switch (key)
            {
                case ConfigAdapter.EIntKey.HotplugStatus:
                    EventManager.Send(OnHotplugEvent, new EventManager.Object(this, new object[] { changedValue }));
                    break;

                case ConfigAdapter.EIntKey.NumOfVirtualService:
                    EventManager.Send(OnVirtualServiceEvent, new EventManager.Object(this, new object[] { changedValue }));
                    break;
            }
        }

        /// <summary>
        /// The wizard keys call OnSetupEvent directly rather than through EventManager.Send.
        /// </summary>
        public void OnChange(ConfigAdapter.EStrKey key, string changedValue)
        {
            Logger.Info(string.Format("Config Changed : key[{0}] value[{1}]", key.ToString(), changedValue));

            switch (key)
            {
                case ConfigAdapter.EStrKey.WizardMode:
                case ConfigAdapter.EStrKey.WizardDone:
                    OnSetupEvent(new EventManager.Object(this, new object[] { changedValue }));
                    break;

                case ConfigAdapter.EStrKey.MsoConfig:
                    EventManager.Send(OnMsoConfigEvent, new EventManager.Object(this, new object[] { changedValue }));
                    break;
            }
        }

        /// <summary>
        /// Mutates the caller's list in place. Example: list [A,B], front [F1,F2] and rear [R]
        /// become [F1,F2,A,B,R].
        /// </summary>
        public void OnReset(List<string> list)
        {
            Logger.Info("OnReset Called");

            foreach (string id in list)
            {
                Logger.Debug(string.Format("  [B] ID:[{0}]", id));
            }

            List<string> front, rear;
            MakeAddToHomeList(out front, out rear);

            list.InsertRange(0, front);
            list.AddRange(rear);

            foreach (string id in list)
            {
                Logger.Debug(string.Format("  [A] ID:[{0}]", id));
            }
        }

        /// <summary>
        /// Any MsoConfig change reruns the full source-list handling.
        /// </summary>
        private void OnMsoConfigEvent(EventManager.Object context)
        {
            string changedValue = (string)context.param[0];
            Logger.Info(string.Format("OnMsoConfigEvent for MAIN Thread [MsoConfig:{0}]", changedValue));

            NotifySourceListChangedEvent();
        }

        /// <summary>
        /// A count of zero removes TV Plus through IAddToHome.OnRemoveFromHome, while a non-zero
        /// count inserts it directly. CheckToRemoveLiveTV then reconsiders the RF entry, because TV
        /// Plus presence changes its outcome.
        /// </summary>
        private void OnVirtualServiceEvent(EventManager.Object context)
        {
            int changedValue = (int)context.param[0];
            Logger.Info(string.Format("OnVirtualServiceEvent for MAIN Thread [NumOfVirtualService:{0}]", changedValue));

            if (changedValue == 0)
            {
                Logger.Debug("Virtual Service Count is 0 ===> remove TVPlus!");
                AppListManager listMgr = new AppListManager(null);
                if (listMgr.CheckComponent(LIVETV_TVPLUS_ID))
                {
                    eventHandler.OnRemoveFromHome(new EventManager.Object(this, new object[] { LIVETV_TVPLUS_ID }));
                }
            }
            else
            {
                AppListManager listMgr = new AppListManager(null);
                if (!listMgr.CheckComponent(LIVETV_TVPLUS_ID))
                {
                    Logger.Debug(string.Format("Virtual Service Count is {0} ===> Add TVPlus ({1})", changedValue, LIVETV_TVPLUS_ID));
                    listMgr.InsertComponent(null, LIVETV_TVPLUS_ID, false);
                }
            }

            CheckToRemoveLiveTV();
        }

        //Remove the LiveTV component from the launcher if there are no RF channels and another live source exists
        public void CheckToRemoveLiveTV()
        {
            // Nothing happens while any RF channel exists.
            int rfChannelCount = Singleton<TVServiceManager>.GetInstance().GetRFChannelCount();

            if (rfChannelCount == 0)
            {
                List<string> currentList = new AppListManager(null).Components();
                // If Components() returns null, the ?. chain yields null, so both flags are false
                // and the RF entry is inserted.
                bool isTVPlus = (currentList?
                    .Where(id => id == LIVETV_TVPLUS_ID)
                    .FirstOrDefault() != null);

                bool isCablebox = (currentList?
                    .Where(id => id.StartsWith(LIVETV_CLASSID) && id.Contains("HDMI"))
                    .FirstOrDefault() != null);

                AppListManager listMgr = new AppListManager(null);

                //(priority) TV Plus, CABLE BOX(STB)
                if (isTVPlus || isCablebox)
                {
                    // Either alternative live source replaces the RF entry. CheckComponent avoids
                    // removing an entry that is already absent.
                    if (listMgr.CheckComponent(LIVETV_TV_ID))
                    {
                        listMgr.RemoveComponent(LIVETV_TV_ID);
                    }

                    Logger.Info(string.Format("TVPLUS:[{0}] STB:[{1}] -> remove LIVETV", isTVPlus, isCablebox));
                }
                else
                {
                    // With neither alternative present, the RF entry is put back so the launcher
                    // keeps a live TV entry even without channels.
                    if (!listMgr.CheckComponent(LIVETV_TV_ID))
                    {
                        Logger.Info("No TVPLUS & STB on Launcher -> insert LIVETV");
                        listMgr.InsertComponent(null, LIVETV_TV_ID, false);
                    }

                    Logger.Info("No TVPLUS & STB on Launcher -> insert LIVETV");
                }
            }
        }
    }
}
