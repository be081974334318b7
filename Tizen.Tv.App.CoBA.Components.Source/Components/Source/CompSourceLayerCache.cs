/*
 * Keeps the ordered source-layer component list as a map and returns its valid IDs through
 * GetItems. The constructor loads the saved map and adds the fixed entries. Each GetItems call
 * first adopts the map SourceData publishes when its changed flag is set. It then reconciles the
 * map with SourceManager's removed, added and current lists, and sorts it by the ordering value.
 * Finally it assigns the map through ItemList, which publishes it to SourceData and saves the
 * file. IDs that SourceData's MbrChangedList records as an old-to-new change are skipped during
 * reconciliation, so a renamed source is neither dropped nor added a second time.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.Core.Manager;

namespace Tizen.Tv.App.CoBA.Components.Source
{
    partial class CompSourceLayerCache : ComponentCache
    {
        /// <summary>
        /// Keys are component IDs. Values are what SortItemList orders by: the component ID itself
        /// for HDMI sources, or the class ID from Globals.classIDRefTable for other sources.
        /// Default entries use their class ID as both key and value.
        /// </summary>
        private Dictionary<string, string> itemList = new Dictionary<string, string>();

        public CompSourceLayerCache() : base()
        {

            using (CheckTime ct = new CheckTime("CompSourceLayerCache:Constructor"))
            {
                // Load runs before SetDefaultItems, so the defaults are added to the loaded map
                // instead of being wiped when Load clears it.
                Load();
                ct.Check();
                SetDefaultItems();
            }
        }

        /// <summary>
        /// Always returns true. If building the array fails, the out array falls back to the
        /// default entries.
        /// </summary>
        public override bool GetItems(out string[] items)
        {
            using (new CheckTime("GetItems"))
            {
                // The published map must be adopted first, so the reconciliation below works on it
                // and not on the older local copy.
                UpdateMbrChagnedSources();
                UpdateItemList();
                try
                {
                    // Only keys that pass IsValidComponentID are returned, but invalid keys stay
                    // in the map and in the saved file.
                    items = itemList.Keys.Where(item => {
                        FSLogger.Debug("  [CSL]: " + item);
                        return CompSourceCommon.IsValidComponentID(item);
                        }
                    ).ToArray();
                }
                catch (Exception e)
                {
                    FSLogger.Error("Cannot build itemList. EX : " + e.Message);
                    // Clearing through the ItemList getter does not save. The reset map is written
                    // at the next ItemList assignment.
                    ItemList.Clear();
                    SetDefaultItems();
                    items = itemList.Keys.ToArray();
                }
            }
            return true;
        }

        /// <summary>
        /// Removals run before additions. CheckAndUpdateNotInItemList runs last, so it only adds
        /// current sources still missing from the map after the earlier steps. The sort then
        /// publishes and saves the result.
        /// </summary>
        private void UpdateItemList()
        {
            RemoveNonExistItems();

            UpdateRemovedItems();
            UpdateAddedItems();

            CheckAndUpdateNotInItemList();
            using (new CheckTime("CP-B-SortItemList CompSourceLayerCache.UpdateItemList"))
            {
                SortItemList();
            }
        }

        private void SortItemList()
        {
            foreach (var item in itemList)
            {
                FSLogger.Debug("[B] => " + item.Key + " | " + item.Value);
            }

            Dictionary<string, string> sortedItemList = new Dictionary<string, string>();
            try
            {
                // OrderBy is stable, so entries at the same position in Globals.orderingRefTable
                // keep their relative order. Example: values at table positions 3, 0 and 3 come
                // out as the 0 entry first, then the two 3 entries in their old order.
                sortedItemList = itemList
                    .OrderBy(id => Globals.orderingRefTable.IndexOf(id.Value))
                    .ToDictionary(x => x.Key, x => x.Value);
            }
            catch (Exception e)
            {
                FSLogger.Error($"Exception: {e}");
                // If sorting fails, the unsorted map is still assigned, so it is still published
                // and saved.
                sortedItemList = itemList;
            }

            foreach (var item in sortedItemList)
            {
                FSLogger.Debug("[A] => " + item.Key+" | "+item.Value);
            }
            // Assigning the property rather than the field is what publishes the map to SourceData
            // and writes the cache file.
            ItemList = sortedItemList;
        }
        private void UpdateAddedItems()
        {
            List<string> addedList;
            SourceManager.GetInstance().GetAddedList(out addedList);
            try
            {
                 foreach (string k in addedList)
                 {
                    SourceType type = SourceManager.GetInstance().SourceType(k);
                    string componentID = CompSourceCommon.GenerateComponentID(type, k);
                    if (itemList.ContainsKey(componentID))
                    {
                        FSLogger.Debug("Already Exists : " + componentID);
                    }
                    else
                    {
                        // HDMI sources use their own component ID as the ordering value. Other
                        // sources use their type's class ID, so all sources of one type share one
                        // sort position. Any exception, such as a failed table lookup, ends the
                        // loop in the catch below, and items added before it stay.
                        itemList.Add(componentID, k.Contains("HDMI")?componentID:Globals.classIDRefTable[type]);
                        FSLogger.Debug("Add Item : " + componentID+ " ("+k+")");
                    }
                 }
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
            }
        }
        private void UpdateRemovedItems()
        {
            List<string> removedList;
            SourceManager.GetInstance().GetRemovedList(out removedList);
            try
            {
                foreach (string k in removedList)
                {
                    FSLogger.Debug("Removed Item : " + k);
                    // Matching is by substring: the first key whose text contains the removed
                    // source ID is dropped, and at most one key is dropped per ID.
                    string key = itemList.Keys.Where(itemKey => itemKey.Contains(k)).FirstOrDefault();
                    if (key != null)
                    {  
                        itemList.Remove(key);
                        FSLogger.Debug("Remove Item : " + key +" ("+k+")");
                    }else
                    {
                        FSLogger.Debug("Cannot Find Item : " + k);
                    }
                }
            }
            catch (Exception e)
            {
                FSLogger.Debug($"Exception: {e}");
            }
        }

        private void RemoveNonExistItems()
        {
            try
            { 
                List<string> currentList;
                SourceManager.GetInstance().GetCurrentList(out currentList);
                FSLogger.Info("ORG from SourceManager : "+currentList.Count);
                foreach (string sourceID in currentList)
                {
                    FSLogger.Info("  SourceID : " + sourceID);
                }

                // Instance IDs are taken from the cached component IDs. Keys with a null or empty
                // instance ID are left out, so this method never removes them.
                var cacheList = itemList.Keys.Select(kvp=> CompSourceCommon.InstanceID(kvp)).Where(kvp => kvp != null && kvp.Length > 0).ToList();


                FSLogger.Info("CacheList : " + cacheList.Count);
                foreach (string sourceID in cacheList)
                {
                    FSLogger.Info("  SourceID : " + sourceID);
                }
          
                // Example: SourceManager reports A and B while the map holds instance IDs A and C,
                // so C is removed, unless MbrChangedList has C as an old ID.
                var toBeRemoved = cacheList.Except(currentList).ToList() ;

                if (toBeRemoved.Count > 0)
                {
                    FSLogger.Info("To be Removed : " + toBeRemoved.Count);
                    var mbrIDChangedList = SourceData.GetInstance().MbrChangedList;
                    foreach (string sourceID in toBeRemoved)
                    {
                        // An old ID in MbrChangedList belongs to a renamed source, not a removed
                        // one, so its entry is kept.
                        if (mbrIDChangedList.ContainsKey(sourceID))
                        {
                            FSLogger.Debug("Mbr Changed ... SKIP!!! Old:[" + sourceID + "] ---> New:[" + mbrIDChangedList[sourceID]+"]");
                            continue;
                        }
                        FSLogger.Info("  SourceID : " + sourceID + " ---> convert to Component ID");

                        var needToRemove = itemList.Where(kvp => kvp.Key.Contains(sourceID)).FirstOrDefault();

                        FSLogger.Info("  remove Component ID : " + needToRemove.Key);
                        itemList.Remove(needToRemove.Key);
                        // The source is also removed from the home app list, together with the
                        // LiveTV component built for the same instance ID.
                        RemoveFromHome(needToRemove.Key, sourceID);
                   }


                    // Recomputed only for the log lines below.
                    cacheList = itemList.Keys.Select(kvp => CompSourceCommon.InstanceID(kvp)).Where(kvp => kvp != null && kvp.Length > 0).ToList();

                    FSLogger.Info("after removing - CacheList : " + cacheList.Count);
                    foreach (string sourceID in cacheList)
                    {
                        FSLogger.Info("  - SourceID : " + sourceID);
                    }
                }
            }
            catch (Exception e)
            {
                FSLogger.Debug($"Exception: {e}");
            }
        }

        private void RemoveFromHome(string componentID, string instanceID)
        {
            FSLogger.Debug("  removed item : " + componentID);
            new AppListManager().RemoveComponent(componentID);

            string key = Component.ComponentID(CompSourceTV.LIVETV_CLASSID, instanceID);
            FSLogger.Debug("  removed item [LiveTV] : " + key);
            new AppListManager().RemoveComponent(key);
        }

        private void CheckAndUpdateNotInItemList()
        {
            List<string> currentList;
            SourceManager.GetInstance().GetCurrentList(out currentList);
            var cacheList = itemList.Keys.Select(kvp => CompSourceCommon.InstanceID(kvp)).Where(kvp => kvp != null && kvp.Length > 0).ToList();

            var mbrIDChangedList = SourceData.GetInstance().MbrChangedList;
            // Current sources with no entry in the map are added here. This covers sources the
            // added list did not bring in.
            var toBeAdded = currentList.Except(cacheList).ToList();
            foreach (string newId in toBeAdded)
            {
                var oldMapped = mbrIDChangedList.Where(kvp => kvp.Value == newId).FirstOrDefault();
                // FirstOrDefault returns a default pair when nothing matches. A non-default pair
                // means newId is the new ID of a renamed source, whose entry under the old ID was
                // kept.
                if (!oldMapped.Equals(default(KeyValuePair<string, string>)))
                {
                    FSLogger.Debug("Mbr Changed ... SKIP!!! Old:[" + oldMapped.Key + "] ---> New:[" + oldMapped.Value+"]");
                    continue;
                }
                FSLogger.Debug("  To be Added : [" + newId + "]");

                SourceType type = SourceManager.GetInstance().SourceType(newId);
                string componentID = CompSourceCommon.GenerateComponentID(type, newId);

                // Uses the same HDMI versus class ID value rule as UpdateAddedItems.
                itemList.Add(componentID, newId.Contains("HDMI") ? componentID : Globals.classIDRefTable[type]);
                FSLogger.Debug("Add Item : " + componentID + " (" + newId + ")");
            }
        }

        /// <summary>
        /// The connection guide is always ensured, and the remote workspace only when its class is
        /// available. The universal remote is added or removed to match MBR support, so its entry
        /// disappears once support is off.
        /// </summary>
        private void SetDefaultItems()
        {
            if (Singleton<ComponentManager>.GetInstance().AvailableClassID("s/source.layer.remoteworkspace")
                    && !itemList.ContainsKey("s/source.layer.remoteworkspace"))
            {
                itemList.Add("s/source.layer.remoteworkspace", "s/source.layer.remoteworkspace");
            }

            if (!itemList.ContainsKey(CompSourceConnectionGuide.CLASS_ID))
            {
                itemList.Add(CompSourceConnectionGuide.CLASS_ID, CompSourceConnectionGuide.CLASS_ID);
            }

            if (SourceManager.GetInstance().IsMbrSupported())
            {
                if (!itemList.ContainsKey(CompSourceUniversalRemote.CLASS_ID))
                {
                    itemList.Add(CompSourceUniversalRemote.CLASS_ID, CompSourceUniversalRemote.CLASS_ID);
                }
            }else
            {
                if (itemList.ContainsKey(CompSourceUniversalRemote.CLASS_ID))
                {   itemList.Remove(CompSourceUniversalRemote.CLASS_ID);
                }
            }
        }

        private void UpdateMbrChagnedSources()
        {
            if (SourceData.GetInstance().ComponentIDChanged)
            {
                // Replaces the local map with SourceData's map, then clears the flag. Later calls
                // keep the local map until the flag is set again.
                itemList = SourceData.GetInstance().SourceCache;
                SourceData.GetInstance().ComponentIDChanged = false;
            }
        }

        private Dictionary<string, string> ItemList
        {
            get { return itemList; }
            // Save is called only from this setter. Writing to the itemList field directly changes
            // neither SourceData nor the file.
            set { 
                     itemList = value;
                    SourceData.GetInstance().SourceCache = itemList;
                Save();
            }
        }

        private static readonly string DB_ROOT_PATH = DB.PATH_DATA;
        /// <summary>
        /// Static initializers run in declaration order, so DB_ROOT_PATH must stay above this line.
        /// The name is appended with no separator, so the resulting path depends on how
        /// DB.PATH_DATA ends.
        /// </summary>
        private static readonly string SORTED_ITEM_LIST_CACHE_PATH = DB_ROOT_PATH + ".sourceSortedItemListCache";
    }

}
