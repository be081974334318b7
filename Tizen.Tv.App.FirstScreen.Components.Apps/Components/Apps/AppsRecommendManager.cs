/*
 * Keeps the home screen's list of recommended apps and two separate ways of telling other code
 * about changes. One way is a set of weakly held IAppUpdate listeners per store id, fired by
 * UpdateAppInfo; the other is a set of strong delegate handlers per EAppsType, fired by
 * NotifiyUpdate. UpdateAll rebuilds recommendDataList from AppsHttpRequestManager's accelerator
 * list, hiding apps that are already in the launcher or visible in the recent list, and
 * GetAppsRecommendID turns the visible entries into component ids. The listener dictionary is
 * guarded by autolock, recommendDataList is locked on itself, and notifier has no lock.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Common.Util;
using Tizen.Tv.App.FirstScreen.Presentation;
using Tizen.Tv.App.FirstScreen.Components;

namespace Tizen.Tv.App.FirstScreen.Components.Apps
{
    static class Ext
    {
        /// <summary>
        /// Returns the live target, or null once it has been collected; UnRegisterAppUpdateListener
        /// uses it both to match a listener and to find dead entries.
        /// </summary>
        public static T Get<T>(this WeakReference<T> reference) where T : class
        {
            T result = default(T);
            if (reference.TryGetTarget(out result))
            {
                return result;
            }
            else
            {
                return default(T);
            }
        }
    }

    /// <summary>
    /// Holds weak references to listeners, so a registered listener can still be garbage collected
    /// without being unregistered.
    /// </summary>
    public sealed class AppUpdateInfo
    {
        public List<WeakReference<IAppUpdate>> listListener = new List<WeakReference<IAppUpdate>>();

        public AppUpdateInfo()
        {
        }

        /// <summary>
        /// Calls OnUpdateApp on each listener that is still alive, in registration order; collected
        /// entries are skipped here but stay in the list.
        /// </summary>
        public void InvokeListener()
        {
            Logger.Debug("", "InvokeListener");

            // This loop runs without taking the manager's lock; UpdateAppInfo hands it a copy of
            // the list, so registering for the same store id during the loop does not change it.
            foreach (WeakReference<IAppUpdate> _weakListener in listListener)
            {
                IAppUpdate _listener = null;
                _weakListener.TryGetTarget(out _listener);
                Logger.Debug(string.Format("listener:{0}", _listener), "InvokeListener");

                if (_listener == null)
                    continue;

                _listener.OnUpdateApp();
            }
        }
    }

    /// <summary>
    /// This class is for managing Apps recommend that has recommend apps and recent apps.
    /// </summary>
    public class AppsRecommendManager : Singleton<AppsRecommendManager>
    {
        /// <summary>
        /// Store Id as key value, AppUpdateInfo as information
        /// </summary>
        Dictionary<string, AppUpdateInfo> appUpdateInfo = new Dictionary<string, AppUpdateInfo>();

        /// <summary>
        /// Register app update listener.
        /// </summary>
        /// <param name="storeId">Store identifier.</param>
        /// <param name="listener">Listener.</param>
        public void RegisterAppUpdateListner(string storeId, IAppUpdate listener)
        {
            // Duplicates are not checked, so registering the same listener twice makes it fire
            // twice per update; one unregister call removes both entries.
            lock (autolock)
            {
                Logger.Debug("", "RegisterAppUpdateListner");

                if (!appUpdateInfo.ContainsKey(storeId))
                {
                    Logger.Debug(string.Format("storeId:{0} / listener:{1}",
                                               storeId,
                                               listener
                                              )
                                 , "RegisterAppUpdateListner");

                    appUpdateInfo.Add(storeId, new AppUpdateInfo());
                }

                appUpdateInfo[storeId].listListener.Add(new WeakReference<IAppUpdate>(listener));
            }
        }

        /// <summary>
        /// Unregister app update listener.
        /// </summary>
        /// <param name="storeId">Store identifier.</param>
        /// <param name="listener">Listener.</param>
        public void UnRegisterAppUpdateListener(string storeId, IAppUpdate listener)
        {
            // The first RemoveAll drops every entry for this listener and the second prunes
            // collected ones; the store id key stays in the dictionary even when its list becomes
            // empty.
            lock (autolock)
            {
                Logger.Debug("", "UnRegisterAppUpdateListener");
                if (!appUpdateInfo.ContainsKey(storeId))
                {
                    return;
                }

                Logger.Debug(string.Format("InstanceID:{0} / listener:{1}",
                                           storeId,
                                           listener
                                          )
                             , "UnRegisterAppUpdateListener");

                appUpdateInfo[storeId].listListener.RemoveAll(item => item.Get<IAppUpdate>() == listener);
                appUpdateInfo[storeId].listListener.RemoveAll(item => item.Get<IAppUpdate>() == null);
            }
        }

        /// <summary>
        /// The listener list is copied under autolock and the listeners are invoked after the lock
        /// is released, so work done in OnUpdateApp does not hold up other threads that register or
        /// unregister. An unknown store id does nothing.
        /// </summary>
        public void UpdateAppInfo(string storeId)
        {
            Logger.Debug(string.Format("storeId:{0}", storeId), "UpdateAppInfo");

            AppUpdateInfo _AppUpdateInfo = null;

            GetAppUpdateInfoByStoreId(storeId, ref _AppUpdateInfo);

            if (_AppUpdateInfo != null)
            {
                Logger.Debug("invoke", "UpdateAppInfo");

                _AppUpdateInfo.InvokeListener();
            }
        }

        /// <summary>
        /// Get app update info by storeid.
        /// </summary>
        /// <param name="storeId">Store identifier.</param>
        /// <param name="data">Data.</param>
        private void GetAppUpdateInfoByStoreId(string storeId, ref AppUpdateInfo data)
        {
            // Leaves data unchanged (null from UpdateAppInfo) when the store id is absent;
            // otherwise it gets a new AppUpdateInfo whose list holds the same WeakReference
            // objects.
            lock (autolock)
            {
                Logger.Debug(string.Format("storeId:{0}", storeId), "GetAppUpdateInfoByStoreId");
                if (appUpdateInfo.ContainsKey(storeId))
                {
                    Logger.Debug("get~", "GetAppUpdateInfoByStoreId");
                    data = new AppUpdateInfo();
                    data.listListener.AddRange(appUpdateInfo[storeId].listListener);
                }
            }
        }



        /// <summary>
        /// One multicast handler per EAppsType; every key is created by the constructor, and a
        /// value is null while no handler is attached.
        /// </summary>
        Dictionary<EAppsType, ChangRecommendDataHandler> notifier = new Dictionary<EAppsType, ChangRecommendDataHandler>();
        public delegate void ChangRecommendDataHandler();

        AppsHttpRequestManager httpRequest = new AppsHttpRequestManager();
        List<AppsData> recommendDataList = new List<AppsData>();

        readonly object autolock = new object();

        /// <summary>
        /// Upper bound on the number of ids GetAppsRecommendID returns.
        /// </summary>
        readonly int MAX_COUNT = 10;
        #region 생성자
        /// <summary>
        /// Seeding every enum value with null is needed because `notifier[type] += handler` first
        /// reads the indexer, and that read throws KeyNotFoundException for a missing key.
        /// </summary>
        private AppsRecommendManager()
        {
            foreach (EAppsType item in Enum.GetValues(typeof(EAppsType)))
            {
                notifier.Add(item, null);
            }
        }
        #endregion

        public void RegisterEventHandler(EAppsType type, ChangRecommendDataHandler handler)
        {
            notifier[type] += handler;
        }

        public void UnRegisterEventHandler(EAppsType type, ChangRecommendDataHandler handler)
        {
            notifier[type] -= handler;
        }

        public void NotifiyUpdate(EAppsType type)
        {
            // The null-conditional call covers types with no handlers, including a type whose last
            // handler has been removed.
            notifier[type]?.Invoke();
        }

        /// <summary>
        /// Rebuilds recommendDataList from the accelerator list. The exclusion list starts with the
        /// launcher store ids, and the store id of every visible recent item is added to it.
        /// </summary>
        public void UpdateAll()
        {
            Logger.Debug("", "UpdateAll");

            Dictionary<string, AppsData> appsDataInfo = httpRequest.GetAppsAcceleratorList();

            // An empty fetch returns before the list is cleared, so the previous recommendations
            // are kept.
            if (appsDataInfo.Count == 0)
            {
                return;
            }

            List<string> launcher_recent_store_Ids;
            AppsCommon.LauncherAppListByStoreId(out launcher_recent_store_Ids);

            var launcher_recent_data = Singleton<AppsRecentManager>.GetInstance().GetItems();

            foreach (var data in launcher_recent_data)
            {
                Logger.Debug("aa title:" + data.title + " / visiable:" + data.visible.ToString());


                if (data.visible) launcher_recent_store_Ids.Add(data.storeId);

            }

            launcher_recent_data = null;


            foreach (var data in launcher_recent_store_Ids)
            {
                Logger.Debug("launcher_recent data :" + data);
            }

            // Clearing and refilling happen under one lock, so GetAppsRecommendID never sees a
            // half-built list.
            lock (recommendDataList)
            {
                recommendDataList.Clear();

                Logger.Debug("COUNT:" + recommendDataList.Count);

                foreach (KeyValuePair<string, AppsData> appsData in appsDataInfo)
                {
                    Logger.Debug(string.Format("focusedIcon:{0}", appsData.Value.focusedIcon));

                    if (string.IsNullOrEmpty(appsData.Value.focusedIcon))
                    {
                        httpRequest.UpdateWasAppIconPath(appsData.Value.storeId);
                    }

                    // Example: with exclusions {A, B} and entries whose store ids are A, C, C,
                    // entry A is added but hidden, the first C is added visible, and the second C
                    // is skipped at the duplicate check below.
                    if (launcher_recent_store_Ids.IndexOf(appsData.Value.storeId) == -1)
                    {
                        appsData.Value.visible = true;
                    }
                    else
                    {
                        appsData.Value.visible = false;
                    }

                    appsData.Value.appsLayerType = EAppsLayerType.Recommend;

                    Logger.Debug(string.Format("visible:{0} / storeId:{1} / title:{2}",
                                               appsData.Value.visible,
                                               appsData.Value.storeId,
                                               appsData.Value.title
                                              ));

                    // Duplicates are found by storeId rather than by dictionary key, so two keys
                    // that carry the same store id produce one entry.
                    if (recommendDataList.Exists(x => x.storeId == appsData.Value.storeId))
                    {
                        Logger.Debug(string.Format("already add item : {0}", appsData.Value.title));
                        continue;
                    }

                    recommendDataList.Add(appsData.Value);
                }
            }
        }

        /// <summary>
        /// Recommend add item.
        /// </summary>
        /// <param name="data">Data.</param>
        public void RecommendAddItem(AppsData data)
        {
            Logger.Debug("");

            httpRequest.RecommendAddItem(data);
        }

        /// <summary>
        /// Gets the apps recommend I.
        /// </summary>
        /// <returns>The apps recommend I.</returns>
        public string[] GetAppsRecommendID()
        {
            // Returns an empty array when the list is empty, null when no entry is both visible
            // and of layer type Recommend, and null on any exception. Otherwise it returns
            // distinct component ids in list order.
            try
            {
                lock (recommendDataList)
                {
                    Logger.Debug("[Apps] recommendDataList.count:" + recommendDataList.Count);

                    if (recommendDataList.Count == 0)
                        return new string[0];

                    List<string> recommendList = new List<string>();

                    foreach (AppsData data in recommendDataList)
                    {
                        if (data.visible && data.appsLayerType == EAppsLayerType.Recommend)
                        {
                            if (recommendList.Contains(Component.ComponentID(CompAppsRecommend.CLASS_ID, data.storeId)))
                            {
                                Logger.Debug(string.Format("already add item : {0}", data.title));
                                continue;
                            }

                            recommendList.Add(Component.ComponentID(CompAppsRecommend.CLASS_ID, data.storeId));
                        }
                    }

                    if (recommendList == null || recommendList.Count < 1)
                        return null;

                    var temp = new List<string>();
                    int count = 0;
                    foreach (string index in recommendList)
                    {
                        Logger.Debug("[Apps] GetAppsRecommendID:" + index);    //test한 Log

                        temp.Add(index);
                        count++;

                        // Example: twelve eligible entries yield only the first ten ids.
                        if (count == MAX_COUNT)
                            break;
                    }

                    return temp.ToArray();
                }
            }
            catch (Exception ex)
            {
                Logger.Exception(ex);
                return null;
            }
        }

        /// <summary>
        /// Looks the id up as a dictionary key, unlike RecommendDataByStoredId, which matches the
        /// storeId field; it returns null when nothing is found or on an exception.
        /// </summary>
        public AppsData AppsDataById(string instanceId)
        {
            try
            {
                Logger.Debug("AppsDataById Start instanceId:" + instanceId);
                Dictionary<string, AppsData> appsDataInfo = httpRequest.GetAppsAcceleratorList();

                if (appsDataInfo.Count > 0)
                {
                    if (appsDataInfo.ContainsKey(instanceId))
                    {
                        return appsDataInfo[instanceId];
                    }
                }

                return null;
            }
            catch (Exception ex)
            {
                Logger.Exception(ex);
                return null;
            }
        }

        public void HasUpdateAppsConfiguration()
        {
            Logger.Debug("HasUpdateAppsConfiguration");

            httpRequest.UpdateAppsConfiguration();
        }

        /// <summary>
        /// When the accelerator list is empty, this requests a configuration update and returns
        /// false; otherwise it returns true only if some entry carries this store id.
        /// </summary>
        public bool UpdateRecommendDataByStoredId(string storedId)
        {
            Logger.Debug(string.Format("storedId:{0}", storedId));
            Dictionary<string, AppsData> appsDataInfo = httpRequest.GetAppsAcceleratorList();

            if (appsDataInfo.Count == 0)
            {
                Logger.Debug("re update");

                HasUpdateAppsConfiguration();
            }
            else
            {
                AppsData appsData;

                bool isExist = RecommendDataByStoredId(storedId, out appsData);

                Logger.Debug(string.Format("isExist:{0}",
                                           isExist
                                          )
                             , "UpdateRecommendDataByStoredId");

                if (isExist)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Returns the first match in dictionary enumeration order; appsData stays null when the
        /// result is false.
        /// </summary>
        public bool RecommendDataByStoredId(string storedId, out AppsData appsData)
        {
            appsData = null;

            Dictionary<string, AppsData> appsDataInfo = httpRequest.GetAppsAcceleratorList();

            foreach (var data in appsDataInfo)
            {
                if (data.Value.storeId == storedId)
                {
                    appsData = data.Value;
                    return true;
                }
            }

            return false;
        }
    }
}
