/*
 * Keeps the recent search items, newest first and at most seven, saved as a JSON array in a file
 * under the data path. The constructor loads that file, and every add or remove rewrites it.
 * Loading or adding an item requests its poster from the DownloadManager and raises the poster's
 * reference count. Removing the item lowers the count again.
 */
using System;
using System.IO;
using System.Collections.Generic;
using Newtonsoft.Json;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.Components.Search
{
    public sealed class SearchCache
    {
        private static readonly string SEARCH_DB_PATH = DB.PATH_DATA + ".searchCache";
        /// <summary>
        /// With seven items, an add inserts at index 0 and makes eight, so the oldest item, now at
        /// index 7, is evicted.
        /// </summary>
        private static readonly int MAX_LIST_NUM = 7;

        private List<SearchData> searchDataList = new List<SearchData>();
        DownloadManager downLoadManager = new DownloadManager();

        public SearchCache()
        {
            LoadSearchData();
        }

        /// <summary>
        /// Returns the live list rather than a copy, so callers see later changes and can alter it.
        /// </summary>
        public List<SearchData> SearchDataList()
        {
            return searchDataList;
        }

        public SearchData SearchDataById(string instanceId)
        {
            FSLogger.Debug($"instanceId: {instanceId}");
            return searchDataList.Find(data => data.instanceId.Equals(instanceId));
        }

        public bool AddSearchData(SearchData data, IDownloadManagerListener downLoadListner)
        {
            // Contains compares by instanceId through SearchData.Equals. A new object with an
            // existing id counts as a duplicate, so nothing is downloaded or saved.
            if (searchDataList.Contains(data))
            {
                FSLogger.Debug($"Duplicated item. Do not add");
                return false;
            }

            // The listener, which may be null, is passed to the download. The poster reference is
            // taken before the item joins the list.
            RequestDownloadImage(data.poster, downLoadListner);

            searchDataList.Insert(0, data);
            FSLogger.Debug($"searchDataList.Count: {searchDataList.Count.ToString()} /MAX_LIST_NUM: {MAX_LIST_NUM.ToString()}");
            if (searchDataList.Count > MAX_LIST_NUM)
            {
                FSLogger.Debug($"RemoveAt last item");
                // Goes through RemoveSearchData so the evicted item's poster reference is released
                // and the file is saved.
                RemoveSearchData(searchDataList[searchDataList.Count - 1].instanceId);
            }
            SaveSearchData();
            return true;
        }

        public void RemoveSearchData(string instanceId)
        {
            FSLogger.Debug($"Start instanceId: {instanceId}");
            SearchData itemToRemove = searchDataList.Find(data => data.instanceId.Equals(instanceId));
            if (itemToRemove == null)
            {
                FSLogger.Error($"Cannot iind intance");
            }
            else
            {
                if (itemToRemove.poster != null)
                {
                    downLoadManager.DecReferenceCount(itemToRemove.poster, false);
                }
                searchDataList.Remove(itemToRemove);
                SaveSearchData();
            }
        }

        public void RemoveAllSearchData()
        {
            FSLogger.Debug($"Start");

            // Releases one poster reference per item before clearing, balancing the increments
            // made when items were loaded or added.
            foreach (var item in searchDataList)
            {
                if (item.poster != null)
                {
                    downLoadManager.DecReferenceCount(item.poster, false);
                }
            }

            searchDataList.Clear();
            SaveSearchData();
        }

        private void LoadSearchData()
        {
            searchDataList.Clear();

            String loadData = null;
            // Data file read
            try
            {
                FileInfo dbFileInfo = new FileInfo(SEARCH_DB_PATH);
                // OpenOrCreate turns a missing file into an empty one, which reads back as "" and
                // is treated as no data below.
                using (FileStream dbFile = dbFileInfo.Open(FileMode.OpenOrCreate))
                using (StreamReader dbFileReader = new StreamReader(dbFile))
                {
                    loadData = dbFileReader.ReadToEnd();
                }
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
            }

            // Parse & add to searchDataList
            try
            {
                if (loadData == "")
                {
                    FSLogger.Debug($"No data");
                    return;
                }

                // Each loaded item gets a download request with no listener and takes a poster
                // reference, as AddSearchData does for new items.
                foreach (SearchData data in JsonConvert.DeserializeObject<List<SearchData>>(loadData))
                {
                    RequestDownloadImage(data.poster, null);

                    searchDataList.Add(data);
                }
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
            }
        }

        private void SaveSearchData()
        {
            FSLogger.Debug($"Start");
            try
            {
                FileInfo dbFileInfo = new FileInfo(SEARCH_DB_PATH);
                // Deleting first keeps a longer earlier JSON text from leaving a tail behind,
                // since OpenOrCreate does not truncate.
                dbFileInfo.Delete();
                using (FileStream dbFile = dbFileInfo.Open(FileMode.OpenOrCreate))
                using (StreamWriter dbFileWriter = new StreamWriter(dbFile))
                {
                    FSLogger.Debug($"searchDataList.Count: {searchDataList.Count.ToString()}");
                    // An empty list leaves the file empty instead of writing "[]", and
                    // LoadSearchData reads an empty file as no data.
                    if (searchDataList.Count != 0)
                    {
                        string serializeData = JsonConvert.SerializeObject(searchDataList);
                        dbFileWriter.Write(serializeData);
                    }
                }
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
            }
        }

        private void RequestDownloadImage(string url, IDownloadManagerListener downLoadListner)
        {
            //download, increase refcount
            if (url == null)
            {
                FSLogger.Debug($"URL is null");
            }
            else
            {
                FSLogger.Debug($"URL: {url}");
                downLoadManager.RequestDownloadImage(new DownloadManager.Url("", "", url, null, null), downLoadListner);
                downLoadManager.IncReferenceCount(url);
            }
        }
    }
}
