/*
 * Builds and serves the list of recommended apps. UpdateAll reads the accelerator list from
 * AppsHttpRequestManager and rebuilds recommendDataList. It marks an entry visible only if its
 * store id is neither a launcher app nor a visible recent app. GetAppsRecommendID then turns the
 * visible Recommend-layer entries into at most MAX_COUNT component ids. Change notification uses
 * one multicast delegate per AppsType, all created in the constructor, and the remaining methods
 * look up or edit entries through the same HTTP manager.
 */
using System;
using System.Collections.Generic;
using Tizen.TV.Service.CoBA.Common;
using System.Linq;
using System.Runtime.Serialization.Json;
using Tizen.TV.DownloadableApplications;
using Tizen.TV.Service.CoBA.Core;


namespace Tizen.Tv.App.CoBA.Components.Apps
{
    public sealed partial class AppsRecommendManager : Singleton<AppsRecommendManager>
    {
        public delegate void ChangRecommendDataHandler();

        /// <summary>
        /// A key exists for every AppsType value from construction onward. A null value means no
        /// handlers yet, and += on null simply creates the delegate.
        /// </summary>
        private Dictionary<AppsType, ChangRecommendDataHandler> notifier = new Dictionary<AppsType, ChangRecommendDataHandler>();
        private AppsHttpRequestManager httpRequest = new AppsHttpRequestManager();
        /// <summary>
        /// Guarded by locking on the list object itself, which is separate from autoLock, the lock
        /// that guards listener registration.
        /// </summary>
        private List<AppsData> recommendDataList = new List<AppsData>();
        private readonly object autoLock = new object();

        /// <summary>
        /// Upper bound on the number of ids that GetAppsRecommendID returns.
        /// </summary>
        private readonly int MAX_COUNT = 10;

        private AppsRecommendManager()
        {
            foreach (AppsType item in Enum.GetValues(typeof(AppsType)))
            {
                notifier.Add(item, null);
            }
        }

        /// <summary>
        /// Adding the same handler twice makes it run twice per notification, and each -= removes
        /// only one occurrence.
        /// </summary>
        public void RegisterEventHandler(AppsType type, ChangRecommendDataHandler handler)
        {
            notifier[type] += handler;
        }

        public void UnRegisterEventHandler(AppsType type, ChangRecommendDataHandler handler)
        {
            notifier[type] -= handler;
        }

        public void NotifiyUpdate(AppsType type)
        {
            // With no handlers registered the entry is null and nothing is invoked.
            notifier[type]?.Invoke();
        }
        internal void UpdateAll()
        {
            FSLogger.Debug("");


            // 서버 api
            var items  = httpRequest.GetAppsAcceleratorList();

            // An empty server list returns early and leaves recommendDataList holding its previous
            // contents.
            if (items.Count == 0)
            {
                return;
            }


            List<string> storeId = null;
            // storeId receives the launcher apps' store ids, and the loop below appends the
            // visible recent apps, building the exclusion set used when marking visibility.
            AppsCommon.LauncherAppListByStoreId(out storeId);

            var recent = Singleton<AppsRecentManager>.GetInstance().GetItems();

            foreach (var data in recent)
            {
                FSLogger.Debug("aa title:" + data.title + " / visiable:" + data.visible);

                if (data.visible == true)
                {
                    storeId.Add(data.storeId);
                }
            }

            recent = null;


            foreach (var id in storeId)
            {   
                FSLogger.Debug("launcher_recent data :" + id);
            }

            lock (recommendDataList)
            {
                // The list is rebuilt from scratch on every call rather than merged with the old
                // one.
                recommendDataList.Clear();
                FSLogger.Debug("COUNT:" + recommendDataList.Count);


                var storeMode = Singleton<AppsCommon>.GetInstance().IsStoreMode();

                foreach (var appsData in items)
                {
                    FSLogger.Debug("focusedIcon:" + appsData.Value.focusedIcon);

                    // An entry without a focused icon triggers a request for its icon path, but it
                    // is still processed below.
                    if (string.IsNullOrEmpty(appsData.Value.focusedIcon))
                    {
                        httpRequest.UpdateWasAppIconPath(appsData.Value.storeId);
                    }

                    // Example: if the launcher already holds store id A, entry A gets visible
                    // false; it stays in the list but GetAppsRecommendID filters it out. Entry B,
                    // which is absent from storeId, gets visible true.
                    if (storeId.IndexOf(appsData.Value.storeId) == -1)
                    {
                        appsData.Value.visible = true;
                    }
                    else
                    {
                        appsData.Value.visible = false;
                    }
                    appsData.Value.appsLayerType = AppsLayerType.Recommend;
                    FSLogger.Debug($"visible:{appsData.Value.visible} / storeId:{appsData.Value.storeId} / title:{appsData.Value.title}");

                    // When store ids repeat, the first entry seen is kept.
                    if (recommendDataList.Any(x => x.storeId == appsData.Value.storeId))
                    {
                        FSLogger.Debug("already add item : " + appsData.Value.title);
                    }
                    else
                    {
                        FSLogger.Debug($"ADD ITEM : installedSourceType:{appsData.Value.installedSourceType}");
                        // In store mode only entries whose installedSourceType is 3 are kept.
                        // Otherwise every non-duplicate entry is added.
                        if (storeMode == true)
                        {
                            if (appsData.Value.installedSourceType == 3)
                            {
                                recommendDataList.Add(appsData.Value);
                            }
                        }
                        else
                        {
                            recommendDataList.Add(appsData.Value);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Returns an empty array when the list is empty. Returns null when entries exist but none
        /// is visible in the Recommend layer, or when an exception is caught. Otherwise returns up
        /// to MAX_COUNT ids in list order.
        /// </summary>
        public String[] GetAppsRecommendID()
        {
            try
            {
                lock (recommendDataList)
                {
                    FSLogger.Debug("[Apps] recommendDataList.count:" + recommendDataList.Count);
                    if (recommendDataList.Count == 0)
                    {
                        return new String[0];
                    }

                    List<String> list = new List<String>();
                    foreach (var t in recommendDataList)
                    {
                        if ((t.visible == true) && (t.appsLayerType == AppsLayerType.Recommend))
                        {
                            // Ids are built from CompAppsRecommend.CLASS_ID and the store id, so a
                            // repeated store id produces the same id and is skipped.
                            if (list.Contains(Component.ComponentID(CompAppsRecommend.CLASS_ID, t.storeId)))
                            {
                                FSLogger.Debug("already add item : " + t.title);
                            }
                            else
                            {
                                FSLogger.Debug("add storeId :" + t.storeId);
                                list.Add(Component.ComponentID(CompAppsRecommend.CLASS_ID, t.storeId));
                            }
                        }
                    }

                    if (list == null || list.Count < 1)
                    {
                        return null;
                    }

                    List<String> resultList = new List<String>();
                    foreach (var t in list)
                    {
                        FSLogger.Debug("[Apps] GetAppsRecommendID:" + t);
                        resultList.Add(t);
                        // Example: with 14 qualifying entries the loop stops after the 10th id, so
                        // only the first ten are returned.
                        if (resultList.Count == MAX_COUNT)
                        {
                            break;
                        }
                    }

                    return resultList.ToArray();
                }
            }
            catch (System.Exception e)
            {
                FSLogger.Exception(e);
                return null;
            }
        }


        /// <summary>
        /// The argument is used as a key into the same accelerator dictionary that
        /// RecommendDataByStoredId checks with a store id. Returns null if the dictionary is empty,
        /// the key is absent, or an exception is caught.
        /// </summary>
        public AppsData AppsDataById(String instanceId)
        {
            try
            {
                FSLogger.Debug("AppsDataById Start instanceId:" + instanceId);
                var items = httpRequest.GetAppsAcceleratorList();
                if (items.Count > 0)
                {
                    if (items.ContainsKey(instanceId) == true)
                    {
                        return items[instanceId];
                    }
                }

                return null;
            }
            catch (System.Exception e)
            {
                FSLogger.Exception(e);
                return null;
            }
        }

        public void HasUpdateAppsConfiguration()
        {
            FSLogger.Debug("HasUpdateAppsConfiguration");
            httpRequest.UpdateAppsConfiguration();
        }

        /// <summary>
        /// Returns true only when the accelerator list is non-empty and contains the id. With an
        /// empty list it requests a configuration update and returns false for this call.
        /// </summary>
        public bool UpdateRecommendDataByStoredId(string storedId)
        {
            FSLogger.Debug($"storedId:{storedId}");
            var items = httpRequest.GetAppsAcceleratorList();
            if (items.Count == 0)
            {
                FSLogger.Debug("re update");
                HasUpdateAppsConfiguration();
            }
            else
            {
                var isExist = RecommendDataByStoredId(storedId);

                FSLogger.Debug($"isExist:{isExist}");
                if (isExist == true)
                {
                    return true;
                }
            }

            return false;
        }

        public bool RecommendDataByStoredId(string storedId)
        {
            var items = httpRequest.GetAppsAcceleratorList();
            // A null dictionary is treated like a missing key.
            if (items != null)
            {
                if (items.ContainsKey(storedId) == true)
                {
                    return true;
                }
            }

            return false;
        }

        internal void RecommendDeleteItem(AppsData data)
        {
            FSLogger.Debug("");
            httpRequest.RecommendDeleteItem(data);

        }

        internal void RecommendAddItem(AppsData data)
        {
            FSLogger.Debug("");

            httpRequest.RecommendAddItem(data);
        }

        /// <summary>
        /// Finds the first accelerator entry whose acceleratorIcon equals url and notifies that
        /// store id's listeners through UpdateAppInfo. If nothing matches, nothing is notified.
        /// </summary>
        internal void UpdatePreview(string url)
        {
            var items = httpRequest.GetAppsAcceleratorList();
            foreach (var info in items)
            {
                if (info.Value.acceleratorIcon == url)
                {
                    FSLogger.Debug("UpdatePreview : " + info.Value.storeId);
                    UpdateAppInfo(info.Value.storeId);
                    break;
                }
            }
        }
    }
}
