/*
 * Fetches the accelerator app list from the store server over HTTP, parses the JSON into AppsData
 * entries keyed by store id, and keeps them in a dictionary guarded by lock(this) and mirrored to
 * a cache through AppsRecommendManager. UpdateAppsConfiguration builds the request and starts
 * DoHttpAsync, which passes the response, or the last good one, to ParseJson. ParseJson clears the
 * list, runs Process on a background task, then swaps in the result, saves it and notifies
 * listeners inside an FSEventManager callback. Process takes icons from installed web app info and
 * otherwise downloads sized copies of the server's icon into a per-app folder. The remaining
 * public methods restore, add, remove or re-resolve entries, saving and notifying only when
 * something changed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;

namespace Tizen.Tv.App.CoBA.Components.Apps
{
    public sealed class AppsHttpRequestManager : HttpRequestManager
    {
        /// <summary>
        /// Keyed by storeId and touched only under lock(this); callers get copies of the
        /// dictionary, and ParseJson replaces the whole reference rather than filling it in place.
        /// </summary>
        private Dictionary<string, AppsData> appsAcceleratorList = new Dictionary<string, AppsData>();
        /// <summary>
        /// Holds the last non-empty response body, so a failed or empty fetch re-parses the
        /// previous response instead of leaving the list empty.
        /// </summary>
        private string jsonData = "";

        private readonly FileDownloader downloader = new FileDownloader();
        /// <summary>
        /// Shared callback passed only with the 250x250 accelerator download, so each fallback app
        /// triggers one preview update.
        /// </summary>
        IconResult iconResult = new IconResult();

        /// <summary>
        /// Set after the first cache restore; ClearAll does not reset it, so a cleared list is not
        /// reloaded from the cache.
        /// </summary>
        private bool init = false;

        /// <summary>
        /// On the first call the cache replaces the dictionary through the out parameter. Every
        /// call returns a new dictionary, so callers can iterate or change it without holding the
        /// lock.
        /// </summary>
        public Dictionary<string, AppsData> GetAppsAcceleratorList()
        {
            lock (this)
            {
                if (!init)
                {
                    Singleton<AppsRecommendManager>.GetInstance().LoadCache(out appsAcceleratorList);

                    FSLogger.Debug(string.Format("==> (restore from file) count :{0}", appsAcceleratorList.Count));

                    init = true;                 
                }
                FSLogger.Debug(string.Format("count :{0}", appsAcceleratorList.Count));
                return new Dictionary<string, AppsData>(appsAcceleratorList);
            }
        }

        /// <summary>
        /// Runs the base result handling first, then passes the downloaded file path to
        /// AppsRecommendManager so the preview can refresh.
        /// </summary>
        class IconResult : FileDownloader.Result
        {
            public override void OnResult(Ret result, DownloadManager.Url url)
            {
                FSLogger.Debug(string.Format("OnResult {0}, {1}, {2}", url.srcUrl, url.fullfilename, result));
                base.OnResult(result, url);

                Singleton<AppsRecommendManager>.GetInstance().UpdatePreview(url.fullfilename);
            }
        }

        /// <summary>
        /// Empties only the in-memory list; nothing is saved or notified, and the cache is not
        /// reloaded afterwards.
        /// </summary>
        internal void ClearAll()
        {
            lock (this)
            {
                FSLogger.Debug("ClearAll");
                appsAcceleratorList.Clear();              
            }
        }

        /*create asyn*/
        public void UpdateAppsConfiguration()
        {
            // GetHttpRequestData fills inputData for the given path; only when it reports true is
            // DoHttpAsync started, and it is not awaited, so this returns before any response.
            // Exceptions from request setup are logged and swallowed.
            Boolean getResult = false;

            try
            {
                FSLogger.Debug("");
               

                InputData inputData;
                getResult = GetHttpRequestData("/store/firstscreen/v2/accelerator/", "APPS", out inputData);
                FSLogger.Debug(string.Format("getResult:{0}", getResult));
                if (getResult)
                {
                    DoHttpAsync(inputData);
                }                
            }
            catch (Exception e)
            {
                FSLogger.Debug("Exception occur: " + e);
            }
        }

        // DO Http Communication
        public async void DoHttpAsync(InputData inputData)
        {
            // A null or empty fetch leaves jsonData unchanged, so the list is rebuilt from the
            // last good response; if nothing was ever fetched, no parse happens.
            FSLogger.Debug("");
            //Get the http data

            string fetched = await getHttpWebRequestData(inputData);
            if (!string.IsNullOrEmpty(fetched))
            {
                jsonData = fetched;
            }            
            if (!string.IsNullOrEmpty(jsonData))
            {
                FSLogger.Debug("JSON DATA // : " + jsonData);
                //Parse the json

                Boolean ret = ParseJson(jsonData);
                FSLogger.Debug(string.Format("ret:{0}", ret));
            }
        }

        // Process the json.
        private Dictionary<string, AppsData> Process(JArray array)
        {
            // Builds a fresh dictionary rather than touching the shared one, so it can run off the
            // lock. Any exception ends the loop through the catch blocks below and returns the
            // entries built so far.
            var retList = new Dictionary<string, AppsData>();
            try
            {
                IEnumerator enu = array.GetEnumerator();
                while (enu.MoveNext())
                {
                    JObject o = (JObject)enu.Current;

                    AppsData addApps = new AppsData();

                    // Missing keys yield null through the ?. operator instead of throwing.
                    addApps.storeId = o["appId"]?.ToString();
                    addApps.packageName2 = "";
                    // packageName2 is set to "" first because it is passed by ref and
                    // GetPackageName2 may fill it from the storeId.
                    Singleton<WebAppCommon>.GetInstance().GetPackageName2(addApps.storeId, ref addApps.packageName2);
                    addApps.titleLang = o["titleLang"]?.ToString();
                    addApps.title = o["title"]?.ToString();
                    addApps.icon_r = o["icon_r"]?.ToString();
                    addApps.order = o["order"]?.ToString();
                    addApps.launcherApp = o["launcherApp"]?.ToString();
                    addApps.launcherAppType = o["launcherAppType"]?.ToString();
                    addApps.squareIcon = o["squareIcon"]?.ToString();

                    FSLogger.Debug("AppsHttpIcon:" + o["appId"]?.ToString() + ", " + o["icon_r"]?.ToString());
                    FSLogger.Debug("AppsData.squareIcon: " + addApps.squareIcon);

                    var wasAppInfo = FSWebApp.GetAppInfoByStoreIdOrAppId(addApps.storeId);

                    // Exact, case-sensitive match on the string "true"; any other value, null
                    // included, selects the launcher-sized icons.
                    if (addApps.squareIcon == "true")
                    {
                        addApps.normalIcon = FSWebApp.GetWasIcon(wasAppInfo, FSWebApp.WasIconType.SquareIconNormalSize);
                        addApps.focusedIcon = FSWebApp.GetWasIcon(wasAppInfo, FSWebApp.WasIconType.SquareIconFocusedSize);
                    }
                    else
                    {
                        addApps.normalIcon = FSWebApp.GetWasIcon(wasAppInfo, FSWebApp.WasIconType.WasLauncherNormalSize);
                        addApps.focusedIcon = FSWebApp.GetWasIcon(wasAppInfo, FSWebApp.WasIconType.WasLauncherFocusedSize);
                    }
                    
                    addApps.acceleratorIcon = FSWebApp.GetWasIcon(wasAppInfo, FSWebApp.WasIconType.WasAcceleratorNormalSize);

                    // An empty normal icon means the installed web app info gave none, so the
                    // server's icon_r is downloaded instead.
                    if ( string.IsNullOrEmpty(addApps.normalIcon) )
                    {
                        FSLogger.Debug("IsNullOrEmpty");

                        // The server-supplied storeId becomes a folder name, so it must resolve to
                        // a subfolder of the webapp directory; otherwise the entry is skipped and
                        // never added.
                        if (!IsInsideFolder(DB.PATH_DATA + "webapp/", addApps.storeId))
                        {
                            FSLogger.Error("invalid storeId: " + addApps.storeId);
                            continue;
                        }

                        //set fallback

                        addApps.normalIcon = addApps.focusedIcon = addApps.acceleratorIcon = addApps.icon_r;

                        // icon_r is a URL template with {w} and {h} placeholders; each of the
                        // three copies is filled with its own size.
                        string urlDefault = addApps.icon_r;
                        string urlSelected = addApps.icon_r;
                        string urlAccelerator = addApps.icon_r;

                        // Square icons get 94x94 and 138x138, others 167x94 and 245x138; the
                        // accelerator is 250x250 in both cases, and the local file names carry the
                        // same sizes.
                        if (addApps.squareIcon == "true")
                        {
                            urlDefault = urlDefault.Replace("{w}", "94");
                            urlDefault = urlDefault.Replace("{h}", "94");
                            urlSelected = urlSelected.Replace("{w}", "138");
                            urlSelected = urlSelected.Replace("{h}", "138");

                            addApps.normalIcon = DB.PATH_DATA + "/webapp/" + addApps.storeId + "/94X94.png";
                            addApps.focusedIcon = DB.PATH_DATA + "webapp/" + addApps.storeId + "/138X138.png";
                        }
                        else
                        {
                            urlDefault = urlDefault.Replace("{w}", "167");
                            urlDefault = urlDefault.Replace("{h}", "94");
                            urlSelected = urlSelected.Replace("{w}", "245");
                            urlSelected = urlSelected.Replace("{h}", "138");

                            addApps.normalIcon = DB.PATH_DATA + "webapp/" + addApps.storeId + "/167X94.png";
                            addApps.focusedIcon = DB.PATH_DATA + "webapp/" + addApps.storeId + "/245X138.png";
                        }
                        urlAccelerator = urlAccelerator.Replace("{w}", "250");
                        urlAccelerator = urlAccelerator.Replace("{h}", "250");
                        addApps.acceleratorIcon = DB.PATH_DATA + "webapp/" + addApps.storeId + "/250X250.png";


                        // The folder is created before the downloads because each one writes
                        // straight to its path inside it.
                        DirectoryInfo di = new DirectoryInfo( DB.PATH_DATA + "webapp/" + addApps.storeId + "/" );
                        if ( !di.Exists ) { di.Create(); }

                        // Each download starts with empty ids and then gets its target path set to
                        // the local file chosen above; no result callback is passed here.
                        DownloadManager.Url addUrlDefault;
                        addUrlDefault = null;
                        addUrlDefault = new DownloadManager.Url("", "", urlDefault, null, null);
                        addUrlDefault.fullfilename = addApps.normalIcon;
                        downloader.DownloadInBackground(addUrlDefault, null);

                        DownloadManager.Url addUrlSelected;
                        addUrlSelected = null;
                        addUrlSelected = new DownloadManager.Url("", "", urlSelected, null, null);
                        addUrlSelected.fullfilename = addApps.focusedIcon;
                        downloader.DownloadInBackground(addUrlSelected, null);

                        DownloadManager.Url addUrlPreview;
                        addUrlPreview = null;
                        addUrlPreview = new DownloadManager.Url("", "", urlAccelerator, null, null);
                        addUrlPreview.fullfilename = addApps.acceleratorIcon;
                        downloader.DownloadInBackground(addUrlPreview, iconResult);
                    }

                    // Dictionary.Add throws on a duplicate storeId; the general catch then ends
                    // the loop, so later entries in the array are dropped.
                    retList.Add(addApps.storeId, addApps);

                    FSLogger.Debug("title: " + addApps.title + " / storeId: " + addApps.storeId);
                    FSLogger.Debug("AppsData.normalIcon      : " + addApps.normalIcon);
                    FSLogger.Debug("AppsData.focusedIcon     : " + addApps.focusedIcon);
                    FSLogger.Debug("AppsData.acceleratorIcon : " + addApps.acceleratorIcon);
                }

            }
            catch (JsonReaderException jre)
            {
                FSLogger.Debug("JsonReaderException : " + jre.Message);
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
            }
            return retList;
        }


        /// <summary>
        /// Normalizes the base to a full path with exactly one trailing separator, then requires
        /// the combined full path to be longer and to start with it (ordinal). Example: base
        /// /d/webapp/ with "abc" gives /d/webapp/abc and passes; "../abc" gives /d/abc and fails;
        /// null or "" equals the base and fails on length.
        /// </summary>
        private static bool IsInsideFolder(string baseFolder, string name)
        {
            string basePath = Path.GetFullPath(baseFolder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            string fullPath = Path.GetFullPath(Path.Combine(basePath, name ?? ""));
            return fullPath.Length > basePath.Length && fullPath.StartsWith(basePath, StringComparison.Ordinal);
        }

        private static int recommend_max = 0;

        // Parse the json.
        private Boolean ParseJson(string json)
        {
            // Returns true once processing is scheduled, not when it finishes. The list is cleared
            // first, so readers see it empty until the event callback swaps in the new one, and it
            // stays empty if the JSON has the wrong shape.
            Boolean ret = false;
            try
            {
                FSLogger.Debug("json:" + json);
                if (string.IsNullOrEmpty(json))
                {
                    FSLogger.Debug("The JSON is empty. return!");

                    return ret;
                }

                lock (this)
                {
                    appsAcceleratorList.Clear();
                }

                JObject jobjects = JObject.Parse(json);

                // The expected shape is an object whose rsp member holds an accelerator member.
                if (jobjects["rsp"] == null || jobjects["rsp"]["accelerator"] == null)
                {
                    FSLogger.Debug("The JSON is different. return!");

                    return ret;
                }

                // Re-parsing the accelerator value as an array throws when it is not an array; the
                // catches below log it and return false.
                JArray array = JArray.Parse(jobjects["rsp"]["accelerator"].ToString());
                recommend_max = array.Count * 3; // 3 playlists

                // Process runs on the thread pool because it downloads files and looks up app
                // info; its exceptions are logged inside the task and never reach this method's
                // return value.
                Task.Run(() =>
                {
                    try
                    {
                        var dicTmp = Process(array);

                        FSEventManager.Send<FSEventManager.Object>(o =>
                        {
                            lock (this)
                            {
                                // Reference swap under the lock; dicTmp becomes the live list, and
                                // the loop below reads it outside the lock.
                                appsAcceleratorList = dicTmp;
                            }

                            //Notify data expired
                            foreach (var item in dicTmp)
                            {
                                Singleton<AppsRecommendManager>.GetInstance().UpdateAppInfo(item.Value.storeId);
                            }

                            // Saving after the swap keeps the cache equal to the new list before
                            // listeners are notified.
                            SaveAppsRecommendInfo();

                            Singleton<AppsRecommendManager>.GetInstance().NotifiyUpdate(AppsType.RecommendDataUpdate);
                        });
                    }
                    catch (Exception e)
                    {
                        FSLogger.Exception(e);
                    }
                });

                ret = true;
            }
            catch (JsonReaderException jre)
            {
                FSLogger.Debug("JsonReaderException : " + jre.Message);
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
            }
            return ret;
        }


        //
        // WAS Icon
        //
        public void UpdateWasAppIconPath(string storeId)
        {
            FSLogger.Debug("storeId:" + storeId);
            // Without installed app info there is nothing to resolve, so the entry keeps its
            // current icons.
            var wasAppInfo = FSWebApp.GetAppInfoByStoreIdOrAppId(storeId);

            if (wasAppInfo == null)
            {
                FSLogger.Error("wasAppInfo is not null");
                return;
            }

            bool dirty = false;

            // The membership check and the update take separate locks so the icon lookups run
            // unlocked; the second check covers an entry removed or a list swapped in between.
            lock (this)
            {
                if (appsAcceleratorList.ContainsKey(storeId))
                {
                    dirty = true;
                }
            }

            if (dirty)
            {
                // Launcher sizes are used here whatever the entry's squareIcon value.
                var WasDefaultIcon = FSWebApp.GetWasIcon(wasAppInfo, FSWebApp.WasIconType.WasLauncherNormalSize);
                var WasSelectedIcon = FSWebApp.GetWasIcon(wasAppInfo, FSWebApp.WasIconType.WasLauncherFocusedSize);
                var WasAcceleratorIcon = FSWebApp.GetWasIcon(wasAppInfo, FSWebApp.WasIconType.WasAcceleratorNormalSize);


                dirty = false;
                lock (this)
                {
                    if (appsAcceleratorList.ContainsKey(storeId))
                    {
                        appsAcceleratorList[storeId].normalIcon = WasDefaultIcon;
                        appsAcceleratorList[storeId].focusedIcon = WasSelectedIcon;
                        appsAcceleratorList[storeId].acceleratorIcon = WasAcceleratorIcon;

                        dirty = true;
                    }
                }

                if (dirty)
                {
                    //Notify apps was updated
                    Singleton<AppsRecommendManager>.GetInstance().UpdateAppInfo(storeId);

                    SaveAppsRecommendInfo();
                }
            }
        }

        private void SaveAppsRecommendInfo()
        {
            FSLogger.Debug("");

            lock (this)
            {
                // The copy is taken under the lock so SaveCache receives a snapshot that later
                // edits cannot change.
                Singleton<AppsRecommendManager>.GetInstance().SaveCache(new Dictionary<string, AppsData>(appsAcceleratorList));
            }                
        }


        //update with raw data
        public void RecommendAddItem(AppsData data)
        {
            // An entry whose storeId is already present is kept, not replaced; the save and
            // notification happen only when something was actually added.
            FSLogger.Debug("");

            bool dirty = false;

            lock (this)
            {
                if (!appsAcceleratorList.ContainsKey(data.storeId))
                {
                    appsAcceleratorList.Add(data.storeId, data);

                    dirty = true;
                }                        
            }

            if (dirty)
            {
                SaveAppsRecommendInfo();

                Singleton<AppsRecommendManager>.GetInstance().NotifiyUpdate(AppsType.RecommendDataUpdate);
            }
        }


        //delete with id
        internal void RecommendDeleteItem(AppsData data)
        {
            // Only storeId is used for matching; the other fields of data are ignored.
            FSLogger.Debug("RecommendDeleteItem data.storeId:" + data.storeId);

            bool dirty = false;
            lock (this)
            {
                if (appsAcceleratorList.ContainsKey(data.storeId))
                {
                    FSLogger.Debug("Remove :" + data.storeId);
                    appsAcceleratorList.Remove(data.storeId);

                    dirty = true;
                }
            }

            if (dirty)
            {
                SaveAppsRecommendInfo();

                Singleton<AppsRecommendManager>.GetInstance().NotifiyUpdate(AppsType.RecommendDataUpdate);
            }
        }
    }
}
