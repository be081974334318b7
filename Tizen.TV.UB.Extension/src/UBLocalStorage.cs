/*
 * Gives each panel ID its own persistent key/value store through the shared Instance. Get, Set,
 * Remove and Clear each call getStorage, which opens a LocalStorage the first time a panel ID is
 * seen and caches it in storageList, so later calls reuse the same object.
 */
using System;
using System.Collections.Generic;
using Tizen.TV.Service.SAF;

namespace Tizen.TV.UB.Extension
{
    /// <summary>
    /// Pairs a LocalStorage with an initialization flag.
    /// </summary>
    class StorageInfo
    {
        public LocalStorage Storage { get; set; }

        public bool IsInit { get; set; }


        public StorageInfo()
        {

        }

        public StorageInfo(LocalStorage storage, bool isInit)
        {
            this.Storage = storage;
            this.IsInit = isInit;
        }
    }
    public class UBLocalStorage
    {
        public static readonly UBLocalStorage Instance = new UBLocalStorage();
        /// <summary>
        /// Package name used to build each panel's storage file path.
        /// </summary>
        private string PACKAGENAME = "com.quavilor.tv.UniversalBrowse";

        private Dictionary<string, LocalStorage> storageList = new Dictionary<string, LocalStorage>();
        /// <summary>
        /// Opens and caches storage on first use of a panel ID; every later call with the same ID
        /// returns that cached instance.
        /// </summary>
        private LocalStorage getStorage(string panelID)
        {
            LocalStorage storage = null;
            UBFLogger.Log("init PanelID = " + panelID + "'s storage");
            if (!storageList.ContainsKey(panelID))
            {
                UBFLogger.E("this.storageList.ContainsKey(" + panelID + ") == false");
                // One file per panel under the package's data directory, named after the panel ID;
                // for example, panel ID "P1" uses "P1.dat".
                string panelStorageAddr = "/home/owner/apps_rw/" + PACKAGENAME + "/data/" + panelID + ".dat";
                storage = new LocalStorage();
                storage.Init(panelStorageAddr);
                storageList.Add(panelID, storage);
            }
            else
            {
                UBFLogger.E("The panelID = " + panelID + " has been created storage");
                // Scans the cache for the matching key to return the stored instance.
                foreach (var keyValue in storageList)
                {
                    if (keyValue.Key.Equals(panelID))
                    {
                        storage = keyValue.Value;
                    }
                }
            }
            return storage;
        }


        public string Get(string panelID, string key)
        {
            UBFLogger.Log("");
            LocalStorage storage = getStorage(panelID);
            string str = "";
            // The "as string" cast turns any non-string item into null, and null is then returned
            // to the caller.
            str = storage.GetItem(key) as string;
            UBFLogger.E(panelID + "'s storage [" + key + "] = " + str);
            return (str);
        }


        public void Set(string panelID, string key, string value)
        {
            UBFLogger.E("panelID = " + panelID + ", key = " + key + ", value = " + value);
            LocalStorage storage = getStorage(panelID);
            storage.SetItem(key, value);
        }


        public void Remove(string panelID, string key)
        {
            UBFLogger.E("panelId = " + panelID + ", key = " + key);
            LocalStorage storage = getStorage(panelID);
            storage.RemoveItem(key);
        }



        public void Clear(string panelID)
        {
            UBFLogger.Log("");
            LocalStorage storage = getStorage(panelID);
            storage.Clear();
        }
    }
}
