/*
 * Keeps, for each user id, the recent internet items that were deleted, so that later browser
 * history can hide them. LoadRemoveData fills the in-memory map removeDataDB from the JSON file at
 * INTERNET_DB_PATH. AddDeletedCache appends an item taken from recentDataList to its user's list.
 * SaveRemoveData writes the whole map back to the file. Deletions should be added before saving,
 * because the file only reflects removeDataDB at the moment it is saved.
 */
using System;
using System.IO;
using System.Collections.Generic;
using Newtonsoft.Json;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;

namespace Tizen.Tv.App.CoBA.Components.Internet
{
    public sealed partial class InternetRecentManager
    {
        private static readonly string INTERNET_DB_PATH = DB.PATH_DATA + ".internetCache";

        /// <summary>
        /// Clears removeDataDB first, so a missing, empty or unparsable file leaves the map empty.
        /// OpenOrCreate creates an empty file if none exists. A read failure is logged and leaves
        /// data null, which the second block treats as "No data".
        /// </summary>
        private void LoadRemoveData()
        {
            removeDataDB.Clear();
            string data = null;
            try
            {
                FileInfo fileInfo = new FileInfo(INTERNET_DB_PATH);
                FSLogger.Debug(string.Format("file exist:{0}", fileInfo.Exists));
                using (FileStream fileStream = fileInfo.Open(FileMode.OpenOrCreate))
                {
                    using (StreamReader streamReader = new StreamReader(fileStream))
                    {
                        data = streamReader.ReadToEnd();
                    }
                }
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
            }
            try
            {
                if (string.IsNullOrEmpty(data))
                {
                    FSLogger.Debug("No data");
                    return;
                }

                var deserialized = JsonConvert.DeserializeObject<Dictionary<string, List<InternetRecentData>>>(data);

                // A file holding the JSON literal null deserializes to null, and the resulting
                // exception is caught and logged like any other parse error.
                foreach (var entry in deserialized)
                {
                    removeDataDB.Add(entry.Key, entry.Value);
                }
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
            }
        }

        /// <summary>
        /// OpenOrCreate does not truncate, so the file is deleted first; otherwise shorter JSON
        /// would leave old bytes after it. An empty map leaves an empty file, which LoadRemoveData
        /// reads as no data. Errors are logged and not rethrown.
        /// </summary>
        private void SaveRemoveData()
        {
            FSLogger.Debug("Start");
            try
            {
                FileInfo fileInfo = new FileInfo(INTERNET_DB_PATH);
                /*Delete data file if already exist */
                fileInfo.Delete();
                using (FileStream fileStream = fileInfo.Open(FileMode.OpenOrCreate))
                {
                    using (StreamWriter streamWriter = new StreamWriter(fileStream))
                    {
                        FSLogger.Debug("removeDataList.Count: " + removeDataDB.Count.ToString());
                        if (removeDataDB.Count != 0)
                        {
                            string serialized = JsonConvert.SerializeObject(removeDataDB);
                            streamWriter.Write(serialized);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
            }
        }

        /**
         * recentData item delete TYPE AddDeletedCach is that deleted flag setting.
         */
        private void AddDeletedCache(string instanceId)
        {
            FSLogger.Debug("Add deleted item id: " + instanceId);
            // Only items from the last parsed history in recentDataList can be cached; an unknown
            // id is logged and ignored.
            var internetRecentData = recentDataList.Find(data => data.id.Equals(instanceId));
            if (internetRecentData == null)
            {
                FSLogger.Error("Cannot iind intance");
                return;
            }

            List<InternetRecentData> internetDataList = new List<InternetRecentData>();
            if (removeDataDB.ContainsKey(internetRecentData.userId))
            {
                internetDataList = removeDataDB[internetRecentData.userId];
            }
            // Appending and then dropping index 0 keeps the newest MAX_REMOVE_LIST_NUM items:
            // [A,B] plus C becomes [A,B,C], then [B,C]. One removal is enough because each call
            // adds exactly one item.
            internetDataList.Add(internetRecentData);

            /*save the only 2 data per each user in cache*/
            if (internetDataList.Count > MAX_REMOVE_LIST_NUM)
            {
                internetDataList.RemoveAt(0);
            }

            // When the key exists, internetDataList is the list already stored there, so this
            // assignment stores the same object again.
            if (removeDataDB.ContainsKey(internetRecentData.userId))
            {
                /* Update the cache data */
                removeDataDB[internetRecentData.userId] = internetDataList;
            }
            else
            {
                /* Make the new cache data */
                removeDataDB.Add(internetRecentData.userId, internetDataList);
            }
        }
    }
}
