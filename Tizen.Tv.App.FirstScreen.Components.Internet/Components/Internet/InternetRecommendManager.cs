/*
 * Holds, as a singleton, the recommended browser sites fetched over HTTP, and serves them to the
 * tiles. UpdateInternetConfiguration builds the request; if GetHttpRequestData reports one is due,
 * DoHttpAsync awaits the response and passes it to ParseJson. ParseJson replaces
 * recommendDataList, queues downloads for icons not yet stored locally, then calls the handlers
 * registered under the single "recommend" key. GetInternetRecommendID supplies component IDs,
 * InternetDataById finds a record by URL, and EdenMobileAcceleratorData exports the list.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Common.Manager;
using Tizen.Tv.App.FirstScreen.Components;
using System;
using System.Collections.Generic;

namespace Tizen.Tv.App.FirstScreen.Components.Internet
{
    public sealed class InternetRecommendManager : HttpRequestManager
    {
        public delegate void ChangeRecommendDataHandler();

        /// <summary>
        /// Listener for icon downloads; it only logs whether the download succeeded and which
        /// source URL it was for.
        /// </summary>
        public class DownloadDone : IDownloadManagerListener
        {
            public void OnDownloadComplete(bool success, DownloadManager.Url url)
            {
                Logger.Debug("OnDownloadComplete Result:" + ((success) ? "SUCCESS" : "FAIL") + "  URL:" + url.srcUrl);
            }
        }
        /// <summary>
        /// Holds one multicast delegate under the key "recommend". The key is added with a null
        /// value in the constructor, so the += and -= in Register and UnRegister always find it.
        /// </summary>
        private Dictionary<string, ChangeRecommendDataHandler> notifier = new Dictionary<string, ChangeRecommendDataHandler>();
        /// <summary>
        /// Cleared and refilled in place by ParseJson; records keep the order of the response
        /// array.
        /// </summary>
        private List<InternetRecommendData> recommendDataList = new List<InternetRecommendData>();
        private DownloadManager downloadManager = new DownloadManager();

        /// <summary>
        /// Created lazily and thread-safely on first GetInstance; CreateInstance goes through
        /// Activator with nonPublic set to true because the constructor is private.
        /// </summary>
        private static readonly Lazy<InternetRecommendManager> instance = new Lazy<InternetRecommendManager>( () => CreateInstance(), true);
        /// <summary>
        /// Serializes the local-path lookup and download request in SaveLocalImage.
        /// </summary>
        private readonly object autolock = new object();

        InternetRecommendManager()
        {
            notifier.Add("recommend", null);
        }


        private static InternetRecommendManager CreateInstance()
        {
            return Activator.CreateInstance(typeof(InternetRecommendManager), true) as InternetRecommendManager;
        }


        public static InternetRecommendManager GetInstance()
        {
            return instance.Value;
        }

        public void RegisterEventHandler(ChangeRecommendDataHandler handler)
        {
            notifier["recommend"] += handler;
        }

        public void UnRegisterEventHandler(ChangeRecommendDataHandler handler)
        {
            notifier["recommend"] -= handler;
        }

        public void UpdateInternetConfiguration()
        {
            //HTTP Request
            try
            {
                HttpRequestManager.InputData inputData = new InputData();
                // When GetHttpRequestData returns false nothing is fetched, and the current list
                // and handlers are left as they are.
                bool bupdate = GetHttpRequestData("/store/firstscreen/v2/accelerator/", "BROWSER", out inputData);
                if (bupdate == true)
                {
                    DoHttpAsync(inputData);
                }
            }
            catch (Exception ex)
            {
                Logger.Debug("Exception occur: " + ex);
            }
        }

        /// <summary>
        /// The caller does not await this method, so parsing and notification happen later, when
        /// the awaited request completes.
        /// </summary>
        public async void DoHttpAsync(HttpRequestManager.InputData inputData)
        {
            string jsonData = "";
            jsonData = await getHttpWebRequestData(inputData);
            Logger.Debug("JSON DATA // : " + jsonData);

            ParseJson(jsonData);
        }

        void ParseJson(string json)
        {
            try
            {
                Logger.Debug("json:" + json);

                // A null or empty response returns before the list or the handlers are touched.
                if (json == null || json == "")
                {
                    return;
                }

                JObject obj = JObject.Parse(json);
                // A response without rsp.accelerator returns here, with no notification.
                if (obj["rsp"] == null ||  obj["rsp"]["accelerator"] == null)
                {
                    Logger.Debug("The JSON is different. return!");
                    return;
                }

                // The accelerator node is reparsed as an array; if it is not an array the
                // exception is caught below and the last list is kept.
                JArray rsp = JArray.Parse(obj["rsp"]["accelerator"].ToString());

                // The list is cleared only once the response parsed and holds an accelerator
                // array, so a malformed or differently shaped response keeps the last list.
                if(recommendDataList.Count != 0)
                {
                    recommendDataList.Clear();
                }

                foreach (JToken jt in rsp)
                {
                    // Each array item must be a JSON object. Any other token makes this cast throw
                    // after the list was cleared, leaving it partly filled and sending no
                    // notification.
                    JObject accelerator = (JObject)jt;

                    InternetRecommendData internetData = new InternetRecommendData();
                    // A missing key yields a null field through ?. rather than an exception.
                    internetData.appId = accelerator["appId"]?.ToString();
                    internetData.titleLang = accelerator["titleLang"]?.ToString();
                    internetData.title = accelerator["title"]?.ToString();
                    internetData.icon = accelerator["icon"]?.ToString();
                    internetData.icon_r = accelerator["icon_r"]?.ToString();
                    internetData.url = accelerator["url"]?.ToString();
                    // The icon template gets a fixed 444x250 size, e.g. ".../{w}x{h}.png" becomes
                    // ".../444x250.png". A missing icon stays null and no image is saved for it.
                    internetData.icon = internetData.icon?.Replace("{w}", "444");
                    internetData.icon = internetData.icon?.Replace("{h}", "250");
                    internetData.order = accelerator["order"]?.ToString();
                    internetData.launcherApp = accelerator["launcherApp"]?.ToString();
                    internetData.launcherAppType = accelerator["launcherAppType"]?.ToString();

                    recommendDataList.Add(internetData);
                    if (internetData.icon != null)
                    {
                        SaveLocalImage(internetData);
                    }
                    // srcUrl always mirrors the size-filled icon URL, not the path returned by
                    // GetPath; CompInternetRecommendElement shows this value.
                    internetData.srcUrl = internetData.icon;
                    Logger.Debug("title:" + accelerator["title"]?.ToString());
                    Logger.Debug("appId:" + accelerator["appId"]?.ToString());
                    Logger.Debug("url:" + accelerator["url"]?.ToString());
                    Logger.Debug("icon:" + accelerator["icon"]?.ToString());
                    Logger.Debug("srcUrl:" + internetData.srcUrl);
                }


                // Handlers run once per successful parse, even when the array was empty and the
                // list is now empty.
                notifier["recommend"]?.Invoke();

            }
            catch (JsonReaderException ex)
            {
                Logger.Debug("JsonReaderException : " + ex.Message);
            }
            catch (Exception ex)
            {
                Logger.Debug("exception occuered : " +ex);
            }
        }

        /// <summary>
        /// Builds one component ID per record from CompInternetRecommend.CLASS_ID and the record's
        /// URL, in list order. The URL is therefore the instance id that InternetDataById later
        /// matches. Returns null if anything throws.
        /// </summary>
        public string[] GetInternetRecommendID()
        {
            try
            {
                Logger.Debug("[Internet] recommendDataList.count:" + recommendDataList.Count);

                List<string> list = new List<string>();
                foreach (InternetRecommendData internetData in recommendDataList)
                {
                    list.Add(Component.ComponentID(CompInternetRecommend.CLASS_ID, internetData.url));
                }

                string[] ret = new string[list.Count];

                int i = 0;
                foreach( string str in list)
                {
                    Logger.Debug("[Internet] GetInternetRecommendID:" + str);
                    ret[i++] = str;
                }

                return ret;
            }
            catch (Exception ex)
            {
                Logger.Exception(ex);
                return null;
            }
        }


        public InternetRecommendData InternetDataById(string instanceId)
        {
            try
            {
                foreach (InternetRecommendData internetData in recommendDataList)
                {
                    // Matching is by URL and the first hit wins, so two records with the same URL
                    // both resolve to the earlier one; no match gives null.
                    if (internetData.url == instanceId)
                    {
                        return internetData;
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

        /// <summary>
        /// Asks a DownloadManager for the icon's local path and requests a download only when
        /// GetPath returns an empty string. The download Url is built from two empty strings and
        /// the icon URL, with the logging DownloadDone listener.
        /// </summary>
        void SaveLocalImage(InternetRecommendData internetData)
        {
            DownloadManager downloadManager = new DownloadManager();
            DownloadDone listener = new DownloadDone();
            lock (autolock)
            {
               string srcUrl = downloadManager.GetPath(internetData.icon, false);
                Logger.Debug(string.Format("internetData.icon:{0} => srcUrl:{1}", internetData.icon, srcUrl));
                if (srcUrl == "")
                {
                    downloadManager.RequestDownloadImage(new DownloadManager.Url("", "", internetData.icon), listener);
                }
            }
        }

        /// <summary>
        /// Exports the list as a fixed "Recommended For You" group with a 444x250 icon size, the
        /// same size written into each icon URL. When the list is empty it returns false, with the
        /// header filled in but appDatas left unset.
        /// </summary>
        public bool EdenMobileAcceleratorData(out EdenMobileAccelerators edenMobileAccelerators)
        {
            Logger.Debug();
            edenMobileAccelerators = new EdenMobileAccelerators();
            edenMobileAccelerators.title = "Recommended For You";
            edenMobileAccelerators.titleSID = "TV_SID_EDEN_RECOMMENDED_FOR_YOU";
            edenMobileAccelerators.iconSize = new EdenMobileAccelerators.IconSize();
            edenMobileAccelerators.iconSize.w = 444;
            edenMobileAccelerators.iconSize.h = 250;

            try
            {
                if (recommendDataList == null||recommendDataList.Count == 0)
                {
                    return false;
                }

                if (edenMobileAccelerators.appDatas != null)
                {
                    edenMobileAccelerators.appDatas = null;
                }

                edenMobileAccelerators.appDatas = new List<AppDatas>();
                // Each record becomes a bookmark entry with an empty id, its title as both name
                // and title, and its icon URL as both icon and launcher icon; url and order are
                // not copied.
                foreach(InternetRecommendData ardata in recommendDataList)
                {
                    AppDatas appdata = new AppDatas();
                    appdata.id = "";
                    appdata.name = ardata.title;
                    appdata.appId = ardata.appId;
                    appdata.appType = "bookmark";
                    appdata.icon=appdata.launcherNormalIcon = ardata.icon;
                    appdata.title = ardata.title;
                    edenMobileAccelerators.appDatas.Add(appdata);
                }

                return true;
            }
            catch(Exception ex)
            {
                Logger.Exception(ex);
                return false;
            }
        }
    }

    /// <summary>
    /// Plain record for one recommended site, with every field a string copied from the response.
    /// Its url also serves as the identity used by InternetDataById and the component IDs.
    /// </summary>
    public class InternetRecommendData
    {
        public string appId;
        public string titleLang;
        public string title;
        public string icon;
        public string icon_r;
        public string url;
        public string order;
        public string launcherApp;
        public string launcherAppType;
        public string srcUrl;
    }
}
