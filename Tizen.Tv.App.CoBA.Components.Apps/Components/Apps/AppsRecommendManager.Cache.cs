/*
 * Stores the recommended-apps dictionary as a single JSON file under DB.PATH_DATA and reads it
 * back for IAppsCache. Saves are queued on FSEventManager instead of being written inline, and the
 * dirty flag merges repeated save requests until the queued handler runs. ClearAllCache clears the
 * HTTP-side data, the in-memory recommendation list and the file together, then raises
 * RecommendDataUpdate unless asked not to.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using Newtonsoft.Json;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.DownloadableApplications;

namespace Tizen.Tv.App.CoBA.Components.Apps
{
    public sealed partial class AppsRecommendManager : Singleton<AppsRecommendManager>, IAppsCache
    {
        public readonly static string APPS_RECOMMEND_DB_PATH = DB.PATH_DATA + ".appsRecommendCache";
        /// <summary>
        /// This is true from the moment a save is queued until OnSaveOnMainThread starts, and
        /// SaveCache calls in that window queue nothing.
        /// </summary>
        private bool dirty = false;



        public bool ExistsCacheFile()
        {
            return FSFile.Exists(APPS_RECOMMEND_DB_PATH);
        }
        public void ClearAllCache(bool update = true)
        {
            FSLogger.Debug("ClearAllCache");
            httpRequest.ClearAll();
            // Locks on the list object itself, as UpdateAll and GetAppsRecommendID do.
            lock (recommendDataList)
            {
                recommendDataList.Clear();
            }
            FSFile.Remove(APPS_RECOMMEND_DB_PATH);
            if (update)
            {
                Singleton<AppsRecommendManager>.GetInstance().NotifiyUpdate(AppsType.RecommendDataUpdate);
            }
        }

        public void LoadCache(out Dictionary<string, AppsData> appsCache)
        {
            FSLogger.Debug("LoadAppsRecommendCache");
            appsCache = null;
            try
            {
                bool isExist = FSFile.Exists(APPS_RECOMMEND_DB_PATH);
                FSLogger.Debug($"isExist:{isExist}");
                if (isExist)
                {
                    using (FSStreamReader reader = new FSStreamReader(APPS_RECOMMEND_DB_PATH))
                    {
                        string jsoninfo = reader.ReadToEnd();
                        appsCache = JsonConvert.DeserializeObject<Dictionary<string, AppsData>>(jsoninfo);

                    }
                }
            }
            catch (Exception e)
            {
                FSLogger.Error("File is not found : " + e.Message);
            }
            finally
            {
                // appsCache is never left null: a missing file, a read or parse exception, or JSON
                // that deserializes to null all end here with an empty dictionary.
                if (appsCache == null)
                {
                    FSLogger.Debug("appsCache is null!!!!");
                    appsCache = new Dictionary<string, AppsData>();
                }
            }
        }
        private void OnSaveOnMainThread(FSEventManager.Object obj)
        {
            try
            {
                // The flag is cleared before writing, so a SaveCache arriving after this point
                // queues a new save even if this write throws.
                dirty = false;
                Dictionary<string, AppsData> dic = (Dictionary<string, AppsData>)(obj.param[0]);
                FSLogger.Debug("OnSaveOnMainThread Count: " + dic.Count.ToString());
                // An empty dictionary is not written, so an existing file keeps its previous
                // contents.
                if (dic.Count == 0)
                {
                    return;
                }

                using (FSStreamWriter writer = new FSStreamWriter(APPS_RECOMMEND_DB_PATH))
                {
                    string jsoninfo = JsonConvert.SerializeObject(dic);
                    writer.WriteLine(jsoninfo);
                }
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
            }
        }
        public void SaveCache(Dictionary<string, AppsData> appsCache)
        {
            FSLogger.Debug("SaveAppsRecommendCache");
            try
            {
                if (!dirty)
                {
                    dirty = true;
                    // The dictionary reference is queued, so the handler serializes the contents
                    // it holds when it runs, not the contents at this call.
                    FSEventManager.Send(OnSaveOnMainThread, new FSEventManager.Object(this, new object[] { appsCache }));
                    // The second send uses High priority, and each queued call runs
                    // OnSaveOnMainThread independently.
                    FSEventManager.Send(OnSaveOnMainThread, new FSEventManager.Object(this, new object[] { appsCache }), FSEventManager.Priority.High);
                }
            }
            catch (Exception e)
            {
                FSLogger.Error(e);
            }
        }
    }
}
