/*
 * Keeps the ordered list of source component IDs and persists it as JSON between runs. The
 * constructor loads the saved map and adds the fixed default entries. Each GetItems call then
 * brings the map in line with SourceManager's current, added and removed source lists and sorts
 * it. The sorted map is written back to the file and published to SourceData.SourceCache.
 * SourceData also carries MBR-changed sources into the map: when its ComponentIDChanged flag is
 * set, its SourceCache replaces the local map before the update runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Tizen.Tv.App.FirstScreen.Components;
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Manager.Source;

namespace Tizen.Tv.App.FirstScreen.Components.Source
{
    internal class CompSourceLayerCache : ComponentCache
    {
        /// <summary>
        /// Maps component ID to a class ID, or to the component ID itself for sources whose ID
        /// contains "HDMI"; the value, not the key, decides the sort position.
        /// </summary>
        private Dictionary<string, string> itemList = new Dictionary<string, string>();

        public CompSourceLayerCache()
        {
            // Load must run before SetDefaultItems, because Load clears the map and would drop the
            // defaults; the defaults added here are only saved once a later GetItems call sorts
            // the map.
            using (CheckTime check = new CheckTime("CompSourceLayerCache:Constructor"))
            {
                Load();
                check.Check();
                SetDefaultItems();
            }
        }

        /// <summary>
        /// Always returns true; callers learn of problems only through the log or the returned
        /// array.
        /// </summary>
        public override bool GetItems(out string[] items)
        {
            using (CheckTime check = new CheckTime("GetItems"))
            {
                // The shared cache must be adopted before the update, or the update would run
                // against the old map and its result would overwrite the shared one.
                UpdateMbrChagnedSources();
                // This runs outside the try below, so an exception thrown while updating
                // propagates out of GetItems rather than reaching the fallback.
                UpdateItemList();

                try
                {
                    // Only keys accepted by IsValidComponentID are returned, but every key, valid
                    // or not, stays in the saved map.
                    items = itemList.Keys
                        .Where((item) => { Logger.Debug($"  [CSL]: {item}"); return CompSourceCommon.IsValidComponentID(item); })
                        .ToArray();
                }
                catch (Exception ex)
                {
                    Logger.Error("Cannot build itemList. EX : " + ex.Message);
                    // The fallback clears the map in place without saving and returns all default
                    // keys unfiltered.
                    ItemList.Clear();
                    SetDefaultItems();
                    items = itemList.Keys.ToArray();
                }
            }
            return true;
        }

        #region update itemList
        /// <summary>
        /// Order matters: entries are removed before additions are checked, so a source that left
        /// and came back gets a fresh entry; the final pass adds any current source still missing,
        /// then SortItemList saves the result.
        /// </summary>
        private void UpdateItemList()
        {
            RemoveNonExistItems();
            UpdateRemovedItems();
            UpdateAddedItems();

            CheckAndUpdateNotInItemList();
            using (CheckTime check = new CheckTime("CP-B-SortItemList CompSourceLayerCache.UpdateItemList"))
            {
                SortItemList();
            }
        }

        private void SortItemList()
        {
            foreach (KeyValuePair<string, string> pair in itemList)
            {
                Logger.Debug($"[B] => {pair.Key} | {pair.Value}");
            }

            Dictionary<string, string> tempList = new Dictionary<string, string>();
            try
            {
                // Sorts by each value's IndexOf in orderingRefTable, so lower positions come
                // first; OrderBy is stable, so entries with equal indexes keep their current
                // relative order. The new order is carried only by the order in which the entries
                // were added to the new dictionary.
                tempList = itemList.OrderBy(id => Globals.orderingRefTable.IndexOf(id.Value))
                .ToDictionary(x => x.Key, x => x.Value);
            }
            catch (Exception ex)
            {
                Logger.Error("Exception: " + ex);
                // If sorting fails, the unsorted map is still saved and published, so a failure
                // here does not lose entries.
                tempList = itemList;
            }

            foreach (KeyValuePair<string, string> pair in tempList)
            {
                Logger.Debug($"[A] => {pair.Key} | {pair.Value}");
            }

            // The setter also publishes to SourceData and writes the file, so every GetItems call
            // that reaches this point saves the map.
            ItemList = tempList;
        }

        private void UpdateAddedItems()
        {
            List<string> addedList;
            SourceManager.GetInstance().GetAddedList(out addedList);
            try
            {
                foreach (string mdSourceID in addedList)
                {
                    ESourceType sourceType = SourceManager.GetInstance().SourceType(mdSourceID);
                    string newID = CompSourceCommon.GenerateComponentID(sourceType, mdSourceID);
                    // An ID already in the map is skipped, so reporting the same addition twice
                    // gives one entry.
                    if (itemList.ContainsKey(newID))
                    {
                        Logger.Debug("Already Exists : " + newID);
                        continue;
                    }
                    else
                    {
                        // A source type missing from classIDRefTable throws here and ends the
                        // loop, so later items in addedList are left for
                        // CheckAndUpdateNotInItemList.
                        itemList.Add(newID, (mdSourceID.Contains("HDMI") ? newID : Globals.classIDRefTable[sourceType]));
                        Logger.Debug("Add Item : " + newID + " (" + mdSourceID + ")");
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Exception(ex);
            }
        }

        private void UpdateRemovedItems()
        {
            List<string> removedList;
            SourceManager.GetInstance().GetRemovedList(out removedList);
            try
            {
                foreach (string removedContentID in removedList)
                {
                    Logger.Debug("Removed Item : " + removedContentID);

                    // Keys are matched by substring, and only the first matching key is removed
                    // for each removed ID.
                    var matchedKey = itemList.Keys.Where(key => key.Contains(removedContentID)).FirstOrDefault();
                    if (matchedKey != null)
                    {
                        itemList.Remove(matchedKey);
                        Logger.Debug("Remove Item : " + matchedKey + " (" + removedContentID + ")");
                    }
                    else
                    {
                        Logger.Debug("Cannot Find Item : " + removedContentID);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Debug("Exception: " + ex);
            }
        }

        /// <summary>
        /// Drops entries whose instance ID no longer appears in SourceManager's current list, and
        /// removes their components from the home app list.
        /// </summary>
        private void RemoveNonExistItems()
        {
            try
            {
                List<string> SMList;
                SourceManager.GetInstance().GetCurrentList(out SMList);
                Logger.Info("ORG from SourceManager : " + SMList.Count);
                foreach (string mdSourceID in SMList)
                {
                    Logger.Info("  SourceID : " + mdSourceID);
                }

                // Keys that yield no instance ID are left out, so entries such as the default
                // connection-guide key are never candidates for removal here.
                List<string> cachedList = itemList.Keys.Select(kvp => CompSourceCommon.InstanceID(kvp))
                                                        .Where(kvp => kvp != null && kvp.Length > 0)
                                                        .ToList();
                Logger.Info("CacheList : " + cachedList.Count);
                foreach (string mdSourceID in cachedList)
                {
                    Logger.Info("  SourceID : " + mdSourceID);
                }

                // Except also removes duplicates; e.g. cached {A, B} against current {B} gives
                // removeList {A}.
                List<string> removeList =  cachedList.Except(SMList).ToList();
                if (removeList.Count > 0)
                {
                    Logger.Info("To be Removed : " + removeList.Count);

                    Dictionary<string, string> mbrChangedList = SourceData.GetInstance().MbrChangedList;
                    foreach (string removeListItem in removeList)
                    {
                        // An old ID that MbrChangedList maps to a new one is kept, because that
                        // entry is being renamed rather than removed.
                        if (mbrChangedList.ContainsKey(removeListItem))
                        {
                            Logger.Debug($"Mbr Changed ... SKIP!!! Old:[{removeListItem}] ---> New:[{mbrChangedList[removeListItem]}]");
                            continue;
                        }

                        Logger.Info($"  SourceID : {removeListItem} ---> convert to Component ID");
                        var keyvaluePair = itemList.Where((kvp) => kvp.Key.Contains(removeListItem)).FirstOrDefault();
                        Logger.Info($"  remove Component ID : {keyvaluePair.Key}");
                        itemList.Remove(keyvaluePair.Key);
                        RemoveFromHome(keyvaluePair.Key, removeListItem);
                    }

                    cachedList = itemList.Keys.Select(kvp => CompSourceCommon.InstanceID(kvp))
                                                        .Where(kvp => kvp != null && kvp.Length > 0)
                                                        .ToList();
                    Logger.Info("after removing - CacheList : " + cachedList.Count);
                    foreach (string mdSourceID in cachedList)
                    {
                        Logger.Info($"  - SourceID : {mdSourceID}");
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Debug("Exception: " + ex);
            }
        }

        /// <summary>
        /// Removes the component under two IDs: the cache's own component ID, and the LiveTV
        /// component ID built from the same instance ID.
        /// </summary>
        private void RemoveFromHome(string componentID, string instanceID)
        {
            Logger.Debug("  removed item : " + componentID);
            AppListManager appList = new AppListManager(null);
            appList.RemoveComponent(componentID);

            string id = Component.ComponentID(CompSourceTV.LIVETV_CLASSID, instanceID);
            Logger.Debug("  removed item [LiveTV] : " + id);
            AppListManager appListLiveTV = new AppListManager(null);
            appListLiveTV.RemoveComponent(id);
        }

        /// <summary>
        /// Adds every current source whose instance ID has no entry yet. Unlike UpdateAddedItems,
        /// it does not check for an existing key, so a clash makes Add throw.
        /// </summary>
        private void CheckAndUpdateNotInItemList()
        {
            List<string> SMList;
            SourceManager.GetInstance().GetCurrentList(out SMList);

            List<string> itemListInstanceList = itemList.Keys
                                                        .Select(kvp => CompSourceCommon.InstanceID(kvp))
                                                        .Where(kvp => kvp != null && kvp.Length > 0)
                                                        .ToList();

            Dictionary<string, string> mbrChangedList = SourceData.GetInstance().MbrChangedList;
            List<string> addList = SMList.Except(itemListInstanceList).ToList();
            foreach (string addItem in addList)
            {
                // Searches by value: a source that is the new side of an MBR change is skipped. No
                // match gives the default pair with both parts null, and the comparison on the
                // next line checks for exactly that.
                KeyValuePair<string, string> kvpair = mbrChangedList.Where((kvp) => kvp.Value == addItem).FirstOrDefault();
                if (!kvpair.Equals(new KeyValuePair<string,string>())) {
                    Logger.Debug($"Mbr Changed ... SKIP!!! Old:[{kvpair.Key}] ---> New:[{kvpair.Value}]");
                    continue;
                }

                Logger.Debug($"  To be Added : [{addItem}]");
                ESourceType type = SourceManager.GetInstance().SourceType(addItem);
                string newComponentID = CompSourceCommon.GenerateComponentID(type, addItem);
                itemList.Add(newComponentID, (addItem.Contains("HDMI") ? newComponentID : Globals.classIDRefTable[type]));
                Logger.Debug("Add Item : " + newComponentID + " (" + addItem + ")");
            }
        }
        #endregion update itemList

        /// <summary>
        /// Makes sure the TV and connection-guide entries exist, and that the universal-remote
        /// entry exists exactly when MBR is supported; calling it again changes nothing.
        /// </summary>
        private void SetDefaultItems()
        {
            string tvComponentID = CompSourceCommon.GenerateComponentID(ESourceType.TV);
            if (tvComponentID == null)
            {
                // When called from the constructor this exception escapes the constructor, so the
                // cache cannot be created without a TV component ID.
                throw new System.NullReferenceException("cannot generate TV ID. This should be never happen!");
            }
            if (!itemList.ContainsKey(tvComponentID))
            {
                // TV is keyed by its generated component ID, while the connection guide and
                // universal remote are keyed by their class IDs.
                itemList.Add(tvComponentID, CompSourceTV.CLASS_ID);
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
            }
            else
            {
                if (itemList.ContainsKey(CompSourceUniversalRemote.CLASS_ID))
                {
                    itemList.Remove(CompSourceUniversalRemote.CLASS_ID);
                }
            }
        }

        private void UpdateMbrChagnedSources()
        {
            // The flag is cleared after adopting the shared cache, so each change is taken over
            // once and later calls keep the local map.
            if (SourceData.GetInstance().ComponentIDChanged)
            {
                itemList = SourceData.GetInstance().SourceCache;
                SourceData.GetInstance().ComponentIDChanged = false;
            }
        }

        /// <summary>
        /// Setting this property replaces the map, publishes it to SourceData and saves it;
        /// assigning the field directly does neither.
        /// </summary>
        private Dictionary<string, string> ItemList
        {
            get { return itemList; }
            set
            {
                itemList = value;
                SourceData.GetInstance().SourceCache = itemList;
                Save();
            }
        }

        #region Cache management
        private void Load()
        {
            Logger.Debug("Load");
            // Clearing first means any failure below leaves an empty map rather than a partial
            // one.
            itemList.Clear();
            try
            {
                string rawJson = null;
                using (new CheckTime("CP-B-FILEIO CompSourceLayerCache.Load"))
                {
                    System.IO.FileInfo fI = new System.IO.FileInfo(SORTED_ITEM_LIST_CACHE_PATH);
                    using (System.IO.FileStream stream = fI.Open(System.IO.FileMode.Open))
                    using (System.IO.StreamReader reader = new System.IO.StreamReader(stream))
                    {
                        rawJson = reader.ReadToEnd();
                    }
                }

                // An empty file, or JSON that deserializes to null, leaves the map empty.
                if (rawJson?.Length > 0)
                {
                    Logger.Debug("Cache Data : " + rawJson);

                    Dictionary<string, string> newList = Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<string, string>>(rawJson);
                    if (newList != null)
                    {
                        itemList = newList;
                        PrintItemList();
                    }
                }
            }
            catch (System.Security.SecurityException ex)
            {
                Logger.Exception(ex);
                // Access errors delete the file so a later Save can create it again; a missing
                // file is expected on first run and is only logged.
                TryToDelete(SORTED_ITEM_LIST_CACHE_PATH);
            }
            catch (UnauthorizedAccessException ex)
            {
                Logger.Exception(ex);
                TryToDelete(SORTED_ITEM_LIST_CACHE_PATH);
            }
            catch (System.IO.FileNotFoundException ex)
            {
                Logger.Debug("MESSAGE:" + ex.Message);
            }
            catch (Exception ex)
            {
                Logger.Error("Exception : " +  ex.Message);
            }
        }

        private void Save()
        {
            Logger.Debug("Save");
            try
            {
                System.IO.FileInfo fI = new System.IO.FileInfo(SORTED_ITEM_LIST_CACHE_PATH);
                // FileMode.Create replaces any existing file, so the file always holds just the
                // latest map.
                using (System.IO.FileStream stream = fI.Open(System.IO.FileMode.Create))
                using (System.IO.StreamWriter writer = new System.IO.StreamWriter(stream))
                {
                    string rawJson = Newtonsoft.Json.JsonConvert.SerializeObject(itemList);
                    writer.Write(rawJson);

                    PrintItemList();
                }
            }
            catch (Exception ex)
            {
                Logger.Error("Exception: " + ex);
                // Deletes the file rather than leave a partly written one; Load then starts with
                // an empty map.
                TryToDelete(SORTED_ITEM_LIST_CACHE_PATH);
            }
        }

        /// <summary>
        /// CallerMemberName fills memberName with the calling method's name, e.g. "Load" or "Save",
        /// so the log shows which step printed the map.
        /// </summary>
        private void PrintItemList([System.Runtime.CompilerServices.CallerMemberName] string memberName = "")
        {
            Logger.Info("Caller : " + memberName);
            foreach (KeyValuePair<string, string> pair in itemList)
            {
                Logger.Info("  [" + pair.Key + "] [" + pair.Value + "]");
            }
        }

        private void TryToDelete(string filepath)
        {
            try
            {
                Logger.Debug($"Try to Delete : [{filepath}]");
                System.IO.FileInfo fI = new System.IO.FileInfo(filepath);
                // FileInfo.Delete does not throw when the file is already absent; other errors are
                // only logged.
                fI.Delete();
            }
            catch (Exception ex)
            {
                Logger.Exception(ex);
            }
        }
        #endregion Cache management

        /// <summary>
        /// Static initializers run in textual order, so this must stay above the cache path; if
        /// moved below, the concatenation would see null and the path would become only the file
        /// name.
        /// </summary>
        private static readonly string DB_ROOT_PATH = Tizen.Tv.App.FirstScreen.Common.DB.PATH_DATA;
        /// <summary>
        /// The file name is appended with no separator, so PATH_DATA must end with one for the file
        /// to sit inside that directory.
        /// </summary>
        private static readonly string SORTED_ITEM_LIST_CACHE_PATH = DB_ROOT_PATH + ".sourceSortedItemListCache";
    }
}
