/*
 * Keeps the browser's recent-history entries for the first screen and hides entries the user has
 * removed. The singleton registers for two config keys. A change to the bool key sends a history
 * request to the running browser over a message port, and a change to the history string tells
 * subscribers to reload. GetInternetRecentID parses the history JSON into the shared
 * recentDataList, so InternetDataById and RemoveData can only find entries after it has run.
 * Removed entries are kept per user in removeDataDB, and that map is saved to a JSON file after
 * every removal and read back once at construction.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using Tizen.TV.Service.Sso;
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Common.Util;
using Tizen.Tv.App.FirstScreen.Common.Wrapper.Config;
using IO = System.IO;

namespace Tizen.Tv.App.FirstScreen.Components.Internet
{
    public class InternetRecentManager : IConfigBoolListener, IConfigStrListener
    {
        /// <summary>
        /// Signature for subscribers that are told to re-query the recent IDs after the history or
        /// removal state changes.
        /// </summary>
        public delegate void ChangeDataHandler();

        /// <summary>
        /// File that holds the per-user removed-entry map as JSON, written by SaveRemoveData and
        /// read by LoadRemoveData.
        /// </summary>
        private static readonly string INTERNET_DB_PATH = DB.PATH_DATA + ".internetCache";
        private static InternetRecentManager instance = null;
        /// <summary>
        /// Cap on how many removed entries are remembered per user; when the list grows past this,
        /// its oldest entry is dropped first.
        /// </summary>
        private static readonly int MAX_REMOVE_LIST_NUM = 2;
        /// <summary>
        /// Created on first access. The constructor runs then, so the removed-entry file is read
        /// and the config listeners are registered at that point.
        /// </summary>
        public static InternetRecentManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new InternetRecentManager();
                }
                return instance;
            }
        }

        private ChangeDataHandler notifier = null;

        private List<InternetRecentData> recentDataList = new List<InternetRecentData>();
        /// <summary>
        /// Keyed by user id. Each list holds the removed entries in the order they were removed,
        /// oldest first, and IsRemovedData checks entries against it.
        /// </summary>
        private Dictionary<string, List<InternetRecentData>> removeDataDB = new Dictionary<string, List<InternetRecentData>>();
        private FSMessagePort messagePort = new FSMessagePort("InternetRecentManager");

        /// <summary>
        /// Loads the saved removals before registering for config changes, so the first query
        /// already filters them.
        /// </summary>
        private InternetRecentManager()
        {
            Logger.Debug("InternetRecentManager");
            LoadRemoveData();
            ConfigAdapter.GetInstance().RegisterConfigBoolChanged(ConfigAdapter.EBoolKey.BrowserRecentUpdate, this);
            ConfigAdapter.GetInstance().RegisterConfigStrChanged(ConfigAdapter.EStrKey.BrowserRecent, this);
        }

        /// <summary>
        /// Removes the two config registrations made by the constructor.
        /// </summary>
        ~InternetRecentManager()
        {
            Logger.Debug("~InternetRecentManager");
            ConfigAdapter.GetInstance().UnregisterConfigBoolChanged(ConfigAdapter.EBoolKey.BrowserRecentUpdate, this);
            ConfigAdapter.GetInstance().UnregisterConfigStrChanged(ConfigAdapter.EStrKey.BrowserRecent, this);
        }

        /// <summary>
        /// A new history string is not parsed here; subscribers are only notified and are expected
        /// to call GetInternetRecentID again.
        /// </summary>
        public void OnChange(ConfigAdapter.EStrKey key, string changedValue)
        {
            Logger.Debug($"key: {key.ToString()} /changedValue: {changedValue.ToString()}");
            notifier?.Invoke();
        }

        /// <summary>
        /// Requests fresh history from the browser when the update flag is set to false. Nothing is
        /// sent unless the browser is running and an access token is present. After the send
        /// attempt, successful or not, the flag is set back to true. The early returns leave the
        /// flag unchanged.
        /// </summary>
        public void OnChange(ConfigAdapter.EBoolKey key, bool changedValue)
        {
            string atoken;
            ConfigAdapter.GetInstance().GetConfigStr(ConfigAdapter.EStrKey.Atoken, out atoken);
            Logger.Debug($"atoken exists:{!string.IsNullOrEmpty(atoken)}");
            bool isRunning = Applications.ApplicationManager.IsRunning("org.tizen.browser");
            Logger.Debug($"isRunning:{isRunning.ToString()} /key: {key.ToString()} /changedValue: {changedValue.ToString()}");
            // Leaves when the flag is true, so setting it to true below does not start another
            // request.
            if (changedValue || isRunning == false) return;
            if (atoken == null || atoken == "") return;
            try
            {
                if (changedValue == false)
                {
                    Applications.Bundle bundle = new Applications.Bundle();
                    bundle.AddItem("externalRequest", "getBrowserHistory");
                    messagePort.SendMessage(bundle, "org.tizen.browser", "webbrowserPort");
                }
            }
            catch (InvalidOperationException ie)
            {
                Logger.Debug("InvalidOperationException: " + ie);
            }
            catch (Exception e)
            {
                Logger.Exception(e);
            }
            ConfigAdapter.GetInstance().SetConfigBool(ConfigAdapter.EBoolKey.BrowserRecentUpdate, true);
        }

        public void RegisterEventHandler(ChangeDataHandler eventHandler)
        {
            notifier += eventHandler;
        }

        public void UnregisterEventHandler(ChangeDataHandler eventHandler)
        {
            notifier -= eventHandler;
        }

        /// <summary>
        /// Searches only what the last ParseJson call loaded; it returns null when no entry matches
        /// or the list is empty.
        /// </summary>
        public InternetRecentData InternetDataById(string instanceId)
        {
            try
            {
                foreach (InternetRecentData data in recentDataList)
                {
                    if (data.id == instanceId)
                    {
                        return data;
                    }
                }
                return null;
            }
            catch (Exception e)
            {
                Logger.Exception(e);
                return null;
            }
        }

        /// <summary>
        /// Returns component IDs for the current user's history entries, skipping removed ones. It
        /// returns null when the config string is empty, is "0", or any step throws. Parsing also
        /// refills recentDataList as a side effect.
        /// </summary>
        public string[] GetInternetRecentID()
        {
            try
            {
                Logger.Debug();
                ConfigAdapter.GetInstance().GetConfigStr(ConfigAdapter.EStrKey.BrowserRecent, out string browserRecent);
                if (string.IsNullOrEmpty(browserRecent) || browserRecent == "0")
                {
                    Logger.Debug("browserRecent is empty");
                    return null;
                }
                string uid = SsoLoginUidInfo();
                List<string> recentStringIDs = new List<string>();
                // ParseJson returns recentDataList itself, not a copy, so this loop walks the
                // shared list.
                List<InternetRecentData> internetRecentList = Instance.ParseJson(browserRecent);
                foreach (InternetRecentData data in internetRecentList)
                {
                    // Only entries whose userId equals the signed-in uid are kept. When the uid
                    // comes back empty, only entries with an empty userId pass.
                    if (data.userId != uid)
                    {
                        Logger.Debug("userId: " + data.userId + " /uid: " + uid);
                        continue;
                    }
                    if (IsRemovedData(data) == true)
                        continue;

                    recentStringIDs.Add(Tizen.Tv.App.FirstScreen.Components.Component.ComponentID(CompInternetRecent.CLASS_ID, data.id));
                }
                // Copies the collected IDs into an array of the same length, in history order.
                string[] ret = new string[recentStringIDs.Count];
                int i = 0;
                foreach (string item in recentStringIDs)
                {
                    ret[i++] = item;
                }
                return ret;
            }
            catch (Exception e)
            {
                Logger.Exception(e);
                return null;
            }
        }

        /// <summary>
        /// Clears the history string in config, then moves every loaded entry into this user's
        /// removed list. The entries are added regardless of their own userId. Because the per-user
        /// cap applies after each add, only the last two loaded entries remain remembered. For
        /// example, with an existing list [a] and loaded entries b, c, d the list becomes [c, d].
        /// </summary>
        public void RemoveAllData(string userId)
        {
            Logger.Debug("RemoveAllData");
            try
            {

                ConfigAdapter.GetInstance().SetConfigStr(ConfigAdapter.EStrKey.BrowserRecent, "");
                List<InternetRecentData> tmpList = new List<InternetRecentData>();
                if (removeDataDB.ContainsKey(userId))
                {
                    // This is the list object stored in the map, so the adds and trims below
                    // change the stored list directly.
                    tmpList = removeDataDB[userId];
                }
                foreach (InternetRecentData item in recentDataList)
                {
                    Logger.Debug($"item:{item.title}");
                    tmpList.Add(item);
                    if (tmpList.Count > MAX_REMOVE_LIST_NUM)
                    {
                        tmpList.RemoveAt(0);
                    }
                }
                if (removeDataDB.ContainsKey(userId))
                {
                    removeDataDB[userId] = tmpList;
                }
                else
                {
                    removeDataDB.Add(userId, tmpList);
                }
                // Persists before clearing the in-memory list, so the file reflects the removals
                // even if the list is later refilled.
                SaveRemoveData();
                recentDataList.Clear();
                notifier?.Invoke();
            }
            catch (Exception e)
            {
                Logger.Exception(e);
            }
        }

        /// <summary>
        /// Hides one entry: it is moved from recentDataList into its owner's removed list, that
        /// list is trimmed to the cap, and the result is saved. Unknown ids are logged and ignored.
        /// </summary>
        public void RemoveData(string instanceId)
        {
            Logger.Debug("Remove recent item id: " + instanceId);
            InternetRecentData data = recentDataList.Find((InternetRecentData item) => item.id.Equals(instanceId));
            if (data == null)
            {
                Logger.Error("Cannot iind intance");
                return;
            }

            List<InternetRecentData> tmpList = new List<InternetRecentData>();
            if (removeDataDB.ContainsKey(data.userId))
            {
                tmpList = removeDataDB[data.userId];
            }
            tmpList.Add(data);
            // Example: with removed list [a, b], adding c gives three items, so index 0 is dropped
            // and [b, c] remains.
            if (tmpList.Count > MAX_REMOVE_LIST_NUM)
            {
                tmpList.RemoveAt(0);
            }
            if (removeDataDB.ContainsKey(data.userId))
            {
                removeDataDB[data.userId] = tmpList;
            }
            else
            {
                removeDataDB.Add(data.userId, tmpList);
            }
            SaveRemoveData();
            recentDataList.Remove(data);
            notifier?.Invoke();
        }

        /// <summary>
        /// An entry counts as removed only if both id and date match. So a history entry with the
        /// same id but a newer date shows up again.
        /// </summary>
        private bool IsRemovedData(InternetRecentData internetData)
        {
            if (removeDataDB.ContainsKey(internetData.userId) == false)
                return false;

            foreach (InternetRecentData data in removeDataDB[internetData.userId])
            {
                if (data.id == internetData.id && data.date == internetData.date)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Expects an object whose "historyOfUsers" array holds objects with "userId" and an
        /// "items" array. Each item has counter, date, id, snapshot_data, title and url. Every item
        /// is tagged with its parent userId. Any exception is logged, and whatever was added before
        /// the failure is returned.
        /// </summary>
        private List<InternetRecentData> ParseJson(string json)
        {
            try
            {
                // Each call replaces the previous contents, so the shared list always reflects
                // only the latest history string.
                if (recentDataList.Count != 0)
                {
                    recentDataList.Clear();
                }
                JObject parsedObj = JObject.Parse(json);
                JArray parsedHistory = JArray.Parse(parsedObj["historyOfUsers"].ToString());
                foreach (JToken token in parsedHistory)
                {
                    JObject obj = (JObject)token;
                    string userId = obj["userId"]?.ToString();
                    Logger.Debug("userId: " + userId.ToString());

                    JArray jsonArray = JArray.Parse(obj["items"]?.ToString());
                    foreach (JToken t in jsonArray)
                    {
                        JObject o = (JObject)t;
                        InternetRecentData parsedData = new InternetRecentData();

                        int counter = 0;
                        // A counter that is not an integer leaves the value at 0 and does not
                        // throw.
                        int.TryParse(o["counter"].ToString(), out counter);
                        parsedData.counter = counter;
                        parsedData.date = o["date"].ToString();
                        parsedData.id = o["id"].ToString();
                        parsedData.snapshot_data = o["snapshot_data"].ToString();
                        parsedData.title = o["title"].ToString();
                        parsedData.url = o["url"].ToString();
                        parsedData.userId = userId;

                        Logger.Debug("counter: " + parsedData.counter.ToString());
                        Logger.Debug("date: " + parsedData.date);
                        Logger.Debug("id: " + parsedData.id);
                        Logger.Debug("snapshot_data: " + parsedData.snapshot_data);
                        Logger.Debug("title: " + parsedData.title);
                        Logger.Debug("url: " + parsedData.url);
                        Logger.Debug("userId: " + parsedData.userId);
                        recentDataList.Add(parsedData);
                    }
                }
                return recentDataList;
            }
            catch (Exception e)
            {
                Logger.Exception(e);
                return recentDataList;
            }
        }


        /// <summary>
        /// Rebuilds removeDataDB from the file. OpenOrCreate creates the file if it is missing, so
        /// a first run reads an empty string and returns with an empty map. Read or JSON errors are
        /// logged, and any entries added before the error are kept.
        /// </summary>
        private void LoadRemoveData()
        {
            removeDataDB.Clear();
            string json = null;
            try
            {
                var file = new IO.FileInfo(INTERNET_DB_PATH);
                Logger.Debug($"file exist:{file.Exists}");
                using (IO.FileStream stream = file.Open(IO.FileMode.OpenOrCreate))
                {
                    using (IO.StreamReader reader = new IO.StreamReader(stream))
                    {
                        json = reader.ReadToEnd();
                    }
                }
            }
            catch (Exception e)
            {
                Logger.Exception(e);
            }
            try
            {
                if (json == "")
                {
                    Logger.Debug("No data");
                    return;
                }
                Dictionary<string, List<InternetRecentData>> loadData = JsonConvert.DeserializeObject<Dictionary<string, List<InternetRecentData>>>(json);
                foreach (var item in loadData)
                {
                    removeDataDB.Add(item.Key, item.Value);
                }
            }
            catch (Exception e)
            {
                Logger.Exception(e);
            }
        }

        /// <summary>
        /// Deletes and rewrites the file with the whole map. When the map is empty nothing is
        /// written, leaving an empty file that LoadRemoveData treats as no data.
        /// </summary>
        private void SaveRemoveData()
        {
            Logger.Debug("Start");
            try
            {
                var file = new IO.FileInfo(INTERNET_DB_PATH);
                file.Delete();
                using (IO.FileStream stream = file.Open(IO.FileMode.OpenOrCreate))
                {
                    using (IO.StreamWriter writer = new IO.StreamWriter(stream))
                    {
                        Logger.Debug("removeDataList.Count: " + removeDataDB.Count.ToString());
                        if (removeDataDB.Count != 0)
                        {
                            string jsonString = JsonConvert.SerializeObject(removeDataDB);
                            writer.Write(jsonString);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Logger.Exception(e);
            }
        }

        /// <summary>
        /// Returns the signed-in user's uid, or an empty string on the emulator or when the lookup
        /// throws. GetInternetRecentID compares this value with each entry's userId.
        /// </summary>
        private string SsoLoginUidInfo()
        {
            string loginUid = "";
            int isEmulator;
            ConfigAdapter.GetInstance().GetConfigInt(ConfigAdapter.EIntKey.SdkEmulator, out isEmulator);
            if (isEmulator == 1)
            {
                Logger.Debug("This target is emulator");
                return loginUid;
            }
            try
            {
                loginUid = Sso.GetLoginUid();
            }
            catch (PlatformNotSupportedException ne)
            {
                Logger.Error(ne);
                loginUid = "";
            }
            catch (global::System.InvalidOperationException ie)
            {
                Logger.Debug("MESSAGE :" + ie);
                loginUid = "";
            }
            catch (Exception e)
            {
                Logger.Exception(e);
                loginUid = "";
            }
            Logger.Debug($"loginUid : {loginUid}");
            return loginUid;
        }
    }
}
