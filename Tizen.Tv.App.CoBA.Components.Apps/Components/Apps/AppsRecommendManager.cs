/*
 * Keeps one AppUpdateInfo per store id, holding weakly referenced IAppUpdate listeners, and fires
 * them when UpdateAppInfo is called for that id. All dictionary access runs under autoLock, and
 * each AppUpdateInfo receives the same lock so its listener snapshot is serialized with
 * registration and removal. Because the references are weak, a listener that is garbage-collected
 * without unregistering simply stops being called.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Newtonsoft.Json;
using Tizen.TV.DownloadableApplications;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;

namespace Tizen.Tv.App.CoBA.Components.Apps
{
    public sealed partial class AppsRecommendManager : Singleton<AppsRecommendManager>, IAppsCache
    {
        private Dictionary<String, AppUpdateInfo> appUpdateInfo = new Dictionary<string, AppUpdateInfo>();

        public void RegisterAppUpdateListner(String storeId, IAppUpdate listener)
        {
            lock (autoLock)
            {
                FSLogger.Debug("");
                if (!appUpdateInfo.ContainsKey(storeId))
                {
                    FSLogger.Debug($"Add storeId:{storeId} / listener:{listener}");
                    appUpdateInfo.Add(storeId, new AppUpdateInfo(autoLock));
                }
                // A listener registered twice is stored twice, and it is called twice per update
                // until it is unregistered.
                appUpdateInfo[storeId].listListener.Add(new WeakReference<IAppUpdate>(listener));
            }
        }

        public void UnRegisterAppUpdateListener(String storeId, IAppUpdate listener)
        {
            lock (autoLock)
            {
                FSLogger.Debug("");

                if (!appUpdateInfo.ContainsKey(storeId))
                {
                    return;
                }
                FSLogger.Debug($"InstanceID:{storeId} / listener:{listener}");
                // RemoveAll drops every entry for this listener, and the next line drops entries
                // whose target has been collected.
                appUpdateInfo[storeId].listListener.RemoveAll(item => item.Get() == listener);
                appUpdateInfo[storeId].listListener.RemoveAll(item => item.Get() == null);


                //리스너를 호출하여 하나도 남지 않은경우 삭제
                if (appUpdateInfo[storeId].listListener.Count == 0)
                {
                    appUpdateInfo.Remove(storeId);
                }
            }
        }

        public void UpdateAppInfo(string storeId)
        {
            FSLogger.Debug("storeId:" + storeId);
            // The entry is fetched under the lock but invoked outside it, and InvokeListener takes
            // autoLock only while copying its live listeners.
            AppUpdateInfo appUpdateInfo = null;
            this.GetAppUpdateInfoByStoreId(storeId, out appUpdateInfo);
            if (appUpdateInfo != null)
            {
                FSLogger.Debug("invoke");
                appUpdateInfo.InvokeListener();
            }
        }

        private void GetAppUpdateInfoByStoreId(String storeId, out AppUpdateInfo data)
        {
            lock (autoLock)
            {
                FSLogger.Debug("storeId:" + storeId);
                if (appUpdateInfo.ContainsKey(storeId))
                {
                    FSLogger.Debug("get~");
                    data = appUpdateInfo[storeId];
                }
                else
                {
                    data = null;
                }
            }
        }


    }
}
