/*
 * Keeps the recent searches in memory and in a JSON file, newest first and capped at seven. The
 * constructor loads the file and requests each entry's poster image, and every add or remove
 * rewrites the whole file. Each poster URL takes a download reference when its entry enters the
 * list and releases one when the entry leaves, both through the same DownloadManager. Removals
 * must therefore go through this class to keep the counts balanced.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Tizen.Tv.App.FirstScreen.Common.Manager;
using Tizen.Tv.App.FirstScreen.Common;

namespace Tizen.Tv.App.FirstScreen.Components.Search
{
    public sealed class SearchCache
    {
        private static readonly string SEARCH_DB_PATH = DB.PATH_DATA + ".searchCache";
        /// <summary>
        /// The upper bound on stored entries; AddSearchData drops the oldest entry once the count
        /// passes it.
        /// </summary>
        private static readonly int MAX_LIST_NUM = 7;
        private List<SearchData> searchDataList = new List<SearchData>();
        private DownloadManager downLoadManager = new DownloadManager();

        public SearchCache()
        {
            LoadSearchData();
        }

        public List<SearchData> SearchDataList()
        {
            return searchDataList;
        }

        public SearchData SearchDataById(string instanceId)
        {
            Logger.Debug("instanceId: " + instanceId, nameof(SearchDataById));
            // Returns the first entry whose instanceId matches, or null when none does.
            return searchDataList.Find(data => data.instanceId.Equals(instanceId));
        }

        public bool AddSearchData(SearchData data, IDownloadManagerListener downLoadListner)
        {
            // Contains uses SearchData.Equals, so an entry whose instanceId is already stored is
            // rejected even if its other fields differ. Nothing is downloaded or saved in that
            // case.
            if (searchDataList.Contains(data))
            {
                // Duplication Item cannot insert again
                Logger.Debug("Duplicated item. Do not add", nameof(AddSearchData));
                return false;
            }

            // Downloads the poster and takes one reference on it before the entry is inserted. A
            // null poster skips both steps.
            RequestDownloadImage(data.poster, downLoadListner);

            // Index 0 holds the newest entry, so the last index always holds the oldest.
            searchDataList.Insert(0, data);

            Logger.Debug("searchDataList.Count: " + searchDataList.Count + " /MAX_LIST_NUM: " + MAX_LIST_NUM, nameof(AddSearchData));
            // Example: with seven entries stored, inserting an eighth makes Count 8, which is
            // greater than 7. The entry at index 7 is removed, its poster reference is released
            // and the list is saved. The save below then writes the seven entries that remain.
            if (searchDataList.Count > MAX_LIST_NUM)
            {
                Logger.Debug("RemoveAt last item", nameof(AddSearchData));
                RemoveSearchData(searchDataList[searchDataList.Count - 1].instanceId);
            }

            SaveSearchData();

            return true;
        }

        public void RemoveSearchData(string instanceId)
        {
            Logger.Debug("Start instanceId: " + instanceId, nameof(RemoveSearchData));
            var SearchData = searchDataList.Find(data => data.instanceId.Equals(instanceId));

            if (SearchData == null)
            {
                Logger.Error("Cannot iind intance", nameof(RemoveSearchData));
                return;
            }

            if (SearchData.poster != null)
            {
                // Releases the reference that RequestDownloadImage took when the entry was added
                // or loaded.
                downLoadManager.DecReferenceCount(SearchData.poster, false);
            }

            searchDataList.Remove(SearchData);
            SaveSearchData();
        }

        public void RemoveAllSearchData()
        {
            Logger.Debug("Start", nameof(RemoveAllSearchData));

            // clear all downloaded data
            foreach (SearchData i_SearchData in searchDataList)
            {
                if (i_SearchData.poster != null)
                {
                    downLoadManager.DecReferenceCount(i_SearchData.poster, false);
                }
            }

            searchDataList.Clear();
            SaveSearchData();
        }

        private void LoadSearchData()
        {
            // Clears the list first so that it holds only what the file contains.
            searchDataList.Clear();

            string searchJson = null;

            // Read file
            try
            {
                FileInfo info = new FileInfo(SEARCH_DB_PATH);
                // OpenOrCreate makes an empty file on first run, so ReadToEnd returns an empty
                // string instead of failing.
                using (FileStream fs = info.Open(FileMode.OpenOrCreate))
                using (StreamReader sr = new StreamReader(fs))
                {
                    searchJson = sr.ReadToEnd();
                }
            }
            catch (Exception e)
            {
                Logger.Exception(e, nameof(LoadSearchData));
            }

            try
            {
                // SaveSearchData stores an empty list as an empty file, so an empty string means
                // there are no entries.
                if (searchJson == "")
                {
                    Logger.Debug("No data", nameof(LoadSearchData));
                    return;
                }

                var searchList = JsonConvert.DeserializeObject<List<SearchData>>(searchJson);

                foreach (var i_SearchData in searchList)
                {
                    // Loaded entries take poster references too, with no listener, which matches
                    // the releases in the remove methods.
                    RequestDownloadImage(i_SearchData.poster, null);
                    searchDataList.Add(i_SearchData);
                }

            }
            catch (Exception e)
            {
                Logger.Exception(e, nameof(LoadSearchData));
            }
        }

        // Save File
        private void SaveSearchData()
        {
            Logger.Debug("Start", nameof(SaveSearchData));
            try
            {
                // Remove Existing File
                FileInfo info = new FileInfo(SEARCH_DB_PATH);
                // OpenOrCreate does not truncate, so the file is deleted first. Without that,
                // bytes from a longer earlier JSON text would remain after a shorter one is
                // written.
                info.Delete();

                using (FileStream fs = info.Open(FileMode.OpenOrCreate))
                using (StreamWriter sw = new StreamWriter(fs))
                {
                    Logger.Debug("searchDataList.Count: " + searchDataList.Count, nameof(SaveSearchData));

                    // An empty list writes nothing and leaves a zero-length file, which
                    // LoadSearchData reads back as no data.
                    if (searchDataList.Count != 0)
                    {
                        string searchJson = JsonConvert.SerializeObject(searchDataList);
                        sw.Write(searchJson);
                    }
                }
            }

            catch (Exception e)
            {
                Logger.Exception(e, nameof(SaveSearchData));
            }
        }

        private void RequestDownloadImage(string url, IDownloadManagerListener downLoadListner)
        {
            if (url == null)
            {
                Logger.Debug("URL is null", nameof(RequestDownloadImage));
                return;
            }

            // Download Image
            Logger.Debug($"URL: {url}", nameof(RequestDownloadImage));

            // Only the URL is given; the other Url arguments are empty or null.
            downLoadManager.RequestDownloadImage(new DownloadManager.Url("", "", url, null, null), downLoadListner, null);
            downLoadManager.IncReferenceCount(url);
        }
    }
}
