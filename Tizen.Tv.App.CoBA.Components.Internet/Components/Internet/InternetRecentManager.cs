/*
 * Singleton that turns the browser's recent-history config string into component ids for the
 * logged-in user and hides items that were deleted. Config listeners drive it. Changes to
 * BrowserRecent and SsoLoginStatus notify subscribers. A BrowserDeletedRecentInfo change records
 * the deleted items in the removed cache and saves it. A false BrowserRecentUpdate asks a running
 * browser for its history over a message port. GetInternetRecentID re-parses the history into
 * recentDataList, which InternetDataById, RemoveRecentData and RemoveAllData read, so they only
 * see items from the last parse.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Tizen.Applications;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.Sso;

namespace Tizen.Tv.App.CoBA.Components.Internet
{
    public sealed partial class InternetRecentManager : IConfigBoolListener, IConfigStrListener, IConfigIntListener
    {
        public delegate void ChangeDataHandler();

        private static InternetRecentManager instance = null;

        ChangeDataHandler notifier = null;

        /// <summary>
        /// The first access runs the constructor, which loads the removed cache from disk and
        /// registers the config listeners.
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

        private List<InternetRecentData> recentDataList = new List<InternetRecentData>();

        private Dictionary<string, List<InternetRecentData>> removeDataDB = new Dictionary<string, List<InternetRecentData>>();

        /// <summary>
        /// Cap on the removed items kept per user; AddDeletedCache drops the oldest beyond it.
        /// </summary>
        private static readonly int MAX_REMOVE_LIST_NUM = 2;

        /// <summary>
        /// Used only to send the history request to the browser's port in OnChange(BoolKey).
        /// </summary>
        private FSMessagePort messagePort = new FSMessagePort("InternetRecentManager");

        /// <summary>
        /// The removed cache is loaded before the listeners are registered, so removeDataDB is
        /// filled before any change callback reads it.
        /// </summary>
        private InternetRecentManager()
        {
            FSLogger.Debug("InternetRecentManager");
            LoadRemoveData();

            FSConfigAdapter.GetInstance().RegisterConfigBoolChanged(FSConfigAdapter.BoolKey.BrowserRecentUpdate, this);
            FSConfigAdapter.GetInstance().RegisterConfigStrChanged(FSConfigAdapter.StrKey.BrowserRecent, this);
            FSConfigAdapter.GetInstance().RegisterConfigIntChanged(FSConfigAdapter.IntKey.SsoLoginStatus, this);
            FSConfigAdapter.GetInstance().RegisterConfigStrChanged(FSConfigAdapter.StrKey.BrowserDeletedRecentInfo, this);
        }

        /// <summary>
        /// Unregisters the same four keys the constructor registered.
        /// </summary>
        ~InternetRecentManager()
        {
            FSLogger.Debug("~InternetRecentManager");
            FSConfigAdapter.GetInstance().UnregisterConfigBoolChanged(FSConfigAdapter.BoolKey.BrowserRecentUpdate, this);
            FSConfigAdapter.GetInstance().UnregisterConfigStrChanged(FSConfigAdapter.StrKey.BrowserRecent, this);
            FSConfigAdapter.GetInstance().UnregisterConfigIntChanged(FSConfigAdapter.IntKey.SsoLoginStatus, this);
            FSConfigAdapter.GetInstance().UnregisterConfigStrChanged(FSConfigAdapter.StrKey.BrowserDeletedRecentInfo, this);
        }

        /// <summary>
        /// Does not touch the caches itself. It publishes the item as a one-element JSON array on
        /// BrowserDeletedRecentInfo, the format UpdateCacheByDeletedInfo parses when OnChange
        /// reports that key. An id not in recentDataList publishes nothing.
        /// </summary>
        internal void RemoveRecentData(string instanceId)
        {
            FSLogger.Debug("instanceId:" + instanceId);
            List<InternetRecentData> list = new List<InternetRecentData>();

            var data = InternetDataById(instanceId);
            if (data == null)
                return;

            /*liveboard module should mark the item as delete when the item is deleted 
                 * and user id and recomm date data inside item should be sent to Internet Module*/
            list.Add(data);
            string serialized_data = JsonConvert.SerializeObject(list);
            FSConfigAdapter.GetInstance().SetConfigStr(FSConfigAdapter.StrKey.BrowserDeletedRecentInfo, serialized_data);
        }

        /// <summary>
        /// Only SsoLoginStatus is registered as an int key. A login change just notifies
        /// subscribers, who can then re-query ids for the new user.
        /// </summary>
        public void OnChange(FSConfigAdapter.IntKey key, int changedValue)
        {
            FSLogger.Debug(string.Format("key: {0}, changedValue: {1}", key, changedValue));
            NotifiyUpdate();
        }

        public void OnChange(FSConfigAdapter.StrKey key, string changedValue)
        {
            FSLogger.Debug("key: " + key.ToString() + " /changedValue: " + changedValue);
            // Empty values are ignored for both keys, so clearing a key never triggers an update.
            if (string.IsNullOrEmpty(changedValue))
                return;

            switch (key)
            {
                case FSConfigAdapter.StrKey.BrowserRecent:
                    NotifiyUpdate();
                    break;
                case FSConfigAdapter.StrKey.BrowserDeletedRecentInfo:
                    UpdateCacheByDeletedInfo(changedValue);
                    break;
            }
        }

        /// <summary>
        /// For each item, AddDeletedCache first looks up the id in recentDataList, so the stored
        /// copy with its date is cached, and the item is then removed from the list. The file is
        /// saved once after the loop, and subscribers are notified once. A parse error is logged
        /// and skips both the save and the notify.
        /// </summary>
        private void UpdateCacheByDeletedInfo(string changedValue)
        {
            if (string.IsNullOrEmpty(changedValue))
                return;

            try
            {
                var deServialized = JsonConvert.DeserializeObject<List<InternetRecentData>>(changedValue);
                /*recentData item delete*/
                foreach (InternetRecentData data in deServialized)
                {
                    FSLogger.Debug("(" + data.userId + ") : " + data.title + ", " + data.id);
                    AddDeletedCache(data.id);
                    recentDataList.Remove(data);
                }
                SaveRemoveData();
                NotifiyUpdate();
            }
            catch (Exception e)
            {
                FSLogger.Error(e);
            }
        }

        /// <summary>
        /// Acts only when the flag turns false. It then needs a non-empty Atoken and a running
        /// browser, and otherwise returns without changing the flag. If both hold, it sends a
        /// getBrowserHistory request and sets the flag back to true.
        /// </summary>
        public void OnChange(FSConfigAdapter.BoolKey key, bool changedValue)
        {
            FSLogger.Debug(string.Format("key : {0} / changedValue : {1}", key.ToString(), changedValue));
            if (changedValue)
                return;

            string atoken = "";
            FSConfigAdapter.GetInstance().GetConfigStr(FSConfigAdapter.StrKey.Atoken, out atoken);
            FSLogger.Debug("atoken : " + (string.IsNullOrEmpty(atoken) ? "empty" : "set"));
            if (string.IsNullOrEmpty(atoken))
            {
                               return;
            }

            bool isRunning = ApplicationManager.IsRunning("org.tizen.browser");
            FSLogger.Debug(string.Format("isRunning : {0}", isRunning));
            if (!isRunning)
            {
                return;
            }

            try
            {
                Bundle bundle = new Bundle();
                bundle.AddItem("externalRequest", "getBrowserHistory");
                messagePort.SendMessage(bundle, "org.tizen.browser", "webbrowserPort");
            }
            catch (InvalidOperationException e)
            {
                FSLogger.Debug("InvalidOperationException: " + e);
                /*getBrowserHistory call fail*/
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
                /*getBrowserHistory call fail*/
            }
            // Runs even when sending failed, because both catch blocks fall through to here.
            FSConfigAdapter.GetInstance().SetConfigBool(FSConfigAdapter.BoolKey.BrowserRecentUpdate, true);
        }

        /// <summary>
        /// Handlers are combined into the multicast notifier; UnRegisterEventHandler removes one
        /// occurrence.
        /// </summary>
        public void RegisterEventHandler(ChangeDataHandler eventHandler)
        {
            notifier += eventHandler;
        }

        public void UnRegisterEventHandler(ChangeDataHandler eventHandler)
        {
            notifier -= eventHandler;
        }

        //If Recent Cache is Changed, use this function!!!
        public void NotifiyUpdate()
        {
            // The subscribers are invoked through FSEventManager.Send rather than directly; the
            // obj argument is not used.
            FSEventManager.Send<FSEventManager.Object>((obj) =>
            {
                notifier?.Invoke();
            });
        }

        /// <summary>
        /// Searches only recentDataList as left by the last ParseJson. Returns null when the id is
        /// absent, or when the search throws, after logging.
        /// </summary>
        public InternetRecentData InternetDataById(string instanceId)
        {
            try
            {
                var recentData = recentDataList.Find(data => data.id.Equals(instanceId));
                if (recentData == null)
                {
                    return null;
                }
                else
                {
                    return recentData;
                }
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
                return null;
            }
        }

        /// <summary>
        /// Returns null rather than an empty array when the config is empty or "0", when nothing
        /// qualifies, or on error. Example: the history has u1 items a and b, and u2 item c; the
        /// login uid is u1; the removed cache for u1 holds a with the same date. The result is then
        /// one component id, built from b.
        /// </summary>
        public string[] GetInternetRecentID()
        {
            try
            {
                FSLogger.Debug();

                string browserRecent;
                FSConfigAdapter.GetInstance().GetConfigStr(FSConfigAdapter.StrKey.BrowserRecent, out browserRecent);
                if (string.IsNullOrEmpty(browserRecent) || browserRecent == "0")
                {
                    FSLogger.Debug("browserRecent is empty");
                    return null;
                }

                string uid = SsoLoginUidInfo();
                var recentJsonDataList = new List<string>();
                // ParseJson also replaces recentDataList, which later lookups and deletions rely
                // on.
                List<InternetRecentData> list = Instance.ParseJson(browserRecent);
                foreach (var internetData in list)
                {
                    if (internetData.userId != uid)
                    {
                        FSLogger.Debug("userId: " + internetData.userId + " /uid: " + uid);
                        continue;
                    }

                    // Skips items the user deleted, matched by id and date in the removed cache.
                    if (IsRemovedData(internetData))
                    {
                        continue;
                    }
                    FSLogger.Debug("Add => " + internetData.title + ", id:" + internetData.id);
                    recentJsonDataList.Add(Component.ComponentID(CompInternetRecent.CLASS_ID, internetData.id));
                }

                if (recentJsonDataList.Count == 0)
                {
                    return null;
                }

                // Copies the ids into an array in the same order as the history.
                var recentDataListArray = new string[recentJsonDataList.Count];
                int i = 0;
                foreach (var data in recentJsonDataList)
                {
                    recentDataListArray[i++] = data;
                }
                return recentDataListArray;
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
                return null;
            }
        }

        /// <summary>
        /// A null userId means the current login uid; an empty string is used as given. If nothing
        /// matches, "[]" is published, which deserializes to an empty list, so only a save and a
        /// notify follow.
        /// </summary>
        public void RemoveAllData(string userId = null)
        {
            FSLogger.Debug("RemoveAllData userId: " + userId);
            if (userId == null)
            {
                userId = SsoLoginUidInfo();
            }

            try
            {
                // Publishes the entries of recentDataList that belong to userId as deleted through
                // the same key RemoveRecentData uses.
                var serialized = JsonConvert.SerializeObject(recentDataList.FindAll(data => data.userId == userId));
                FSConfigAdapter.GetInstance().SetConfigStr(FSConfigAdapter.StrKey.BrowserDeletedRecentInfo, serialized);
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
            }
        }

        /// <summary>
        /// Both id and date must match. An item with the same id but a new date, for example one
        /// visited again, is shown again.
        /// </summary>
        private bool IsRemovedData(InternetRecentData internetData)
        {
            /*removed data is 2 data per each user. (total 2 data in removeDataList)*/
            if (!removeDataDB.ContainsKey(internetData.userId))
            {
                return false;
            }

            List<InternetRecentData> removeDataList = removeDataDB[internetData.userId];
            foreach (InternetRecentData removedData in removeDataList)
            {
                if (removedData.id == internetData.id
                    && removedData.date == internetData.date)
                {
                    /// DO NOT forward data to domain
                    /// because its's inetended to be deleted
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Clears recentDataList and refills it from JSON shaped as historyOfUsers, an array of
        /// objects with userId and items; each item has counter, date, id, snapshot_data, title and
        /// url. If any step throws, the exception is logged and the list parsed up to that point is
        /// returned.
        /// </summary>
        private List<InternetRecentData> ParseJson(string json)
        {
            try
            {
                if (recentDataList.Count != 0)
                {
                    recentDataList.Clear();
                }

                JObject jObject = JObject.Parse(json);
                JArray jUserArray = JArray.Parse(jObject["historyOfUsers"].ToString());

                foreach (JToken token in jUserArray)
                {
                    JObject jUserInfo = (JObject)token;
                    string userId = jUserInfo["userId"]?.ToString();

                    FSLogger.Debug("userId: " + userId);

                    JArray jItemArray = JArray.Parse(jUserInfo["items"]?.ToString());
                    foreach (JToken item in jItemArray)
                    {
                        JObject jItem = (JObject)item;
                        InternetRecentData recentData = new InternetRecentData();

                        int result = 0;
                        // An unparsable counter leaves result at 0.
                        int.TryParse(jItem["counter"].ToString(), out result);
                        recentData.counter = result;
                        recentData.date = jItem["date"].ToString();
                        recentData.id = jItem["id"].ToString();
                        recentData.snapshot_data = jItem["snapshot_data"].ToString();
                        recentData.title = jItem["title"].ToString();
                        recentData.url = jItem["url"].ToString();
                        recentData.userId = userId;

                        FSLogger.Debug("counter: " + recentData.counter.ToString());
                        FSLogger.Debug("date: " + recentData.date);
                        FSLogger.Debug("id: " + recentData.id);
                        FSLogger.Debug("snapshot_data: " + recentData.snapshot_data);
                        FSLogger.Debug("title: " + recentData.title);
                        FSLogger.Debug("url: " + recentData.url);
                        FSLogger.Debug("userId: " + recentData.userId);

                        recentDataList.Add(recentData);
                    }
                }
                return recentDataList;
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
                return recentDataList;
            }
        }

        /// <summary>
        /// Returns an empty uid on an emulator (SdkEmulator == 1) or when the SSO call fails. An
        /// empty uid then matches only history items whose userId is also empty.
        /// </summary>
        private string SsoLoginUidInfo()
        {
            string loginUid = "";
            int psp = 0;
            FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.SdkEmulator, out psp);
            if (psp == 1)
            {
                FSLogger.Debug("This target is emulator");
                return loginUid;
            }

            try
            {
                loginUid = Sso.GetLoginUid();
            }
            catch (Exception ex) when (ex is PlatformNotSupportedException)
            {
                FSLogger.Error(ex);
                loginUid = "";
            }
            catch (InvalidOperationException e)
            {
                FSLogger.Debug("MESSAGE :" + e);
                loginUid = "";
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
                loginUid = "";
            }
            FSLogger.Debug("loginUid : " + loginUid);
            return loginUid;
        }
    }
}
