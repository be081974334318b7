/*
 * Fetches recommended browser entries from a server and keeps them in a process-wide singleton
 * list for other components to read. UpdateInternetConfiguration builds a request for the
 * accelerator path with the "BROWSER" key, DoHttpAsync awaits the body, and ParseJson turns the
 * rsp.accelerator array into InternetRecommendData entries. ParseJson replaces the previous list,
 * asks for each icon image to be downloaded, and then notifies registered handlers. Readers get
 * IDs, a lookup by url, or a provider structure, and each of them touches recommendDataList only
 * inside lock(this). Each finished image download notifies the handlers again.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;


using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.Common;

using static Tizen.TV.Service.CoBA.Core.HttpRequestManager;


namespace Tizen.Tv.App.CoBA.Components.Internet
{
	/// <summary>
	/// One accelerator entry. ParseJson fills the fields from the JSON keys of the same name,
	/// leaving a field null when its key is absent, and sets srcUrl to the icon after size
	/// substitution.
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
	};

	public sealed class InternetRecommendManager : HttpRequestManager
	{
		public delegate void ChangeDataHandler();
		/// <summary>
		/// Multicast delegate, null until a handler is registered. It is only invoked through
		/// NotifiyUpdate.
		/// </summary>
		ChangeDataHandler notifier = null;
        /// <summary>
        /// The true argument makes the Lazy thread-safe, so CreateInstance runs once, on the first
        /// GetInstance call.
        /// </summary>
        private static readonly Lazy<InternetRecommendManager> instance = new Lazy<InternetRecommendManager>(() => CreateInstance(), true);

        /// <summary>
        /// Holds the current entries in server order. Every shown read and write takes lock(this)
        /// first.
        /// </summary>
        private List<InternetRecommendData> recommendDataList = new List<InternetRecommendData>();

        private DownloadManager downloadManager = new DownloadManager();
        /// <summary>
        /// Serializes the local-path lookup and the download request in SaveLocalImage.
        /// </summary>
        private readonly object autolock = new object();

        #region get the instance of the RecommendManager
        private static InternetRecommendManager CreateInstance()
        {
            // Passing true for nonPublic lets Activator reach a non-public parameterless
            // constructor as well as a public one.
            return Activator.CreateInstance(typeof(InternetRecommendManager), true) as InternetRecommendManager;
        }

        /// <summary>
        /// Empties the list under the same lock the readers use. ParseJson calls this just before
        /// refilling it.
        /// </summary>
        public void Reset()
        {           
            lock (this)
            {
                FSLogger.Debug("Reset");
                recommendDataList.Clear();
            }
        }

        public static InternetRecommendManager GetInstance()
        {
            return instance.Value;
        }
        #endregion

        #region Event
        public void RegisterEventHandler(ChangeDataHandler eventHandler)
	    {
		    // Delegate combination: registering the same handler twice makes it run twice per
		    // notification.
		    notifier += eventHandler;
	    }
	
	    public void UnRegisterEventHandler(ChangeDataHandler eventHandler)
	    {
		    // Removes one occurrence of the handler. Removing one that was never added leaves
		    // notifier unchanged.
		    notifier -= eventHandler;
	    }
	
	    public void NotifiyUpdate()
	    {
            // Handlers are invoked from the callback given to FSEventManager.Send, not called here
            // directly. The null-conditional call does nothing when no handler is registered.
            FSEventManager.Send<FSEventManager.Object>((obj) =>
            {
                notifier?.Invoke();
            }, null);
        }
        #endregion

        #region Request From Server - OK
        public void UpdateInternetConfiguration()
		{
            try
            {
                InputData inputInfo;

                // The HTTP call starts only when GetHttpRequestData reports success. DoHttpAsync
                // is async void, so this returns without waiting for the response, and the
                // surrounding try covers only the work before its first await.
                if (GetHttpRequestData("/store/firstscreen/v2/accelerator/", "BROWSER", out inputInfo))
                {
                    DoHttpAsync(inputInfo);
                }
            }
            catch (Exception e)
            {
                FSLogger.Debug("Exception occur: " + e);
            }
		}

		public async void DoHttpAsync(HttpRequestManager.InputData inputData)
		{
			var jsonData = "";

			// Parsing runs after the await completes, on its continuation.
			jsonData = await HttpRequestManager.getHttpWebRequestData(inputData);
			FSLogger.Debug("JSON DATA // : " + jsonData);

			ParseJson(jsonData);
		}

		private void ParseJson(string json)
		{
            try
            {
                FSLogger.Debug("json:" + json);
                // A null or empty body returns at once and leaves the current list and handlers
                // untouched.
                if (json == null || json == "")
                {
                    return;
                }

                JObject rsp = JObject.Parse(json);
                if (rsp["rsp"] == null || rsp["rsp"]["accelerator"] == null)
                {
                    FSLogger.Debug("The JSON is different. return!");
                    return;
                }
                JArray ja = JArray.Parse(rsp["rsp"]["accelerator"].ToString());

                // The old list is cleared only once the response parsed and holds an accelerator
                // array, so a response without one, or one that fails to parse, keeps the
                // previous entries.
                Reset();

                foreach (JToken el in ja)
                {
                    InternetRecommendData data = new InternetRecommendData();

                    // An array element that is not a JSON object makes this cast throw. The
                    // general catch logs it, entries added before it stay in the list, and
                    // NotifiyUpdate is skipped.
                    var eo = (JObject)el;
                    data.appId = eo["appId"]?.ToString();
                    data.titleLang = eo["titleLang"]?.ToString();
                    data.title = eo["title"]?.ToString();
                    data.icon = eo["icon"]?.ToString();
                    data.url = eo["url"]?.ToString();
                    // An entry with no "icon" field keeps a null icon and no image is saved for it.
                    data.icon = data.icon?.Replace("{w}", "444");
                    // Together with the line above, an icon template such as "img_{w}x{h}.jpg"
                    // becomes "img_444x250.jpg". This matches the iconSize reported by
                    // EdenMobileAcceleratorData.
                    data.icon = data.icon?.Replace("{h}", "250");
                    data.order = eo["order"]?.ToString();
                    data.launcherApp = eo["launcherApp"]?.ToString();
                    data.launcherAppType = eo["launcherAppType"]?.ToString();

                    // Each entry is added under its own lock before its image request, so it is in
                    // the list even if the download is still pending.
                    lock (this)
                    {
                        recommendDataList.Add(data);
                    }

                    //Save local image
                    if (data.icon != null)
                    {
                        SaveLocalImage(data);
                    }

                    // srcUrl receives the substituted remote icon URL, not a local file path.
                    data.srcUrl = data.icon;

                    FSLogger.Debug("title:" + eo["title"]?.ToString());
                    FSLogger.Debug("url:" + eo["url"]?.ToString());
                    FSLogger.Debug("icon:" + eo["icon"]?.ToString());
                    FSLogger.Debug("srcUrl:" + data.srcUrl);
                }

                // Runs only when every element was handled without an exception. An empty
                // accelerator array still notifies, after the list has been cleared.
                NotifiyUpdate();
            }
            catch (JsonReaderException je)
            {
                // Raised when the body is not valid JSON or accelerator is not an array. Both
                // happen before Reset, so the old entries stay.
                FSLogger.Debug("JsonReaderException : " + je.Message);
            }
            catch (Exception e)
            {
                FSLogger.Debug("exception occuered : " + e);
            }
        }
        #endregion

        /* Get Data */
        #region Provider, Entertainment, Settings 에서 사용하는 함수
        public string[] GetInternetRecommendID()
        {
            try
            {
                lock (this)
                {
                    FSLogger.Debug("[Internet] recommendDataList.count:" + recommendDataList.Count);

                    var list = new List<string>();
                    foreach (var rdata in recommendDataList)
                    {
                        // One ID per entry, in list order, built from the class ID and the entry's
                        // url.
                        var strId = Component.ComponentID(CompInternetRecommend.CLASS_ID, rdata.url);
                        list.Add(strId);

                        FSLogger.Debug("[Internet] GetInternetRecommendID:" + strId);
                    }

                    return list.ToArray();
                }
            }
            catch (Exception ex)
            {
                FSLogger.Exception(ex);
                // On failure the caller gets null, not an empty array.
                return null;
            }
        }

        public InternetRecommendData InternetDataById(string instanceId)
        {
            try
            {
                using (new CheckTime("InternetDataById:" + instanceId))
                {
                    lock (this)
                    {
                        foreach (var rdata in recommendDataList)
                        {
                            FSLogger.Debug("   " + rdata.url + " vs. " + instanceId);
                            // Exact, case-sensitive comparison with url. With duplicate urls the
                            // first entry in list order wins, and null is returned when none
                            // matches.
                            if (rdata.url == instanceId)
                            {
                                return rdata;
                            }
                        }
                    }
                }

                return null;
            }
            catch (Exception ex)
            {
                FSLogger.Exception(ex);
                return null;
            }
        }
        #endregion

        /// <summary>
        /// Download callback used by SaveLocalImage. Success and failure both trigger
        /// NotifiyUpdate, so handlers re-read the data either way.
        /// </summary>
        public class DownloadDone : IDownloadManagerListener
        {
            public void OnDownloadComplete(bool success, DownloadManager.Url url)
            {
                FSLogger.Debug("OnDownloadComplete Result:" + (success ? "SUCCESS" : "FAIL") + "  URL:" + url.srcUrl);
                InternetRecommendManager.GetInstance().NotifiyUpdate();
            }
        }

        private void SaveLocalImage(InternetRecommendData internetData)
        {
            var downloadManager = new DownloadManager();
            var listener = new DownloadDone();

            lock (autolock)
            {
                var srcUrl = downloadManager.GetPath(internetData.icon);
                FSLogger.Debug("internetData.icon:" + internetData.icon + " => srcUrl:" + srcUrl);

                // A download is requested only when GetPath returns an empty string. Any other
                // result needs no request.
                if (srcUrl == "")
                {
                    downloadManager.RequestDownloadImage(new DownloadManager.Url("", "", internetData.icon), listener);
                }
            }
        }

        #region Provider
        /// <summary>
        /// The out value is always assigned, with title, title SID and the 444x250 icon size, even
        /// when the method returns false. It returns true only when at least one entry was copied
        /// into appDatas.
        /// </summary>
        public bool EdenMobileAcceleratorData(out EdenMobileAccelerators edenMobileAccelerators)
        {
            FSLogger.Debug("");
            edenMobileAccelerators = new EdenMobileAccelerators();
            edenMobileAccelerators.title = "Recommended For You";
            edenMobileAccelerators.titleSID = "TV_SID_EDEN_RECOMMENDED_FOR_YOU";

            edenMobileAccelerators.iconSize = new EdenMobileAccelerators.IconSize();
            edenMobileAccelerators.iconSize.w = 444;
            edenMobileAccelerators.iconSize.h = 250;

            try
            {
                bool bData = false;
                List<InternetRecommendData> dataList = null;
                lock (this)
                {
                    // ToList copies the list under the lock, so the loop below runs on a snapshot
                    // and ParseJson can refill the live list meanwhile.
                    dataList = recommendDataList.ToList();
                    bData = true;
                }

                if (bData)
                {
                    if (dataList == null || dataList.Count == 0)
                    {
                        return false;
                    }

                    if (edenMobileAccelerators.appDatas != null)
                    {
                        edenMobileAccelerators.appDatas = null;
                    }

                    edenMobileAccelerators.appDatas = new List<AppDatas>();
                    foreach (var rdata in dataList)
                    {
                        FSLogger.Debug("title:" + rdata.title);
                        AppDatas appData = new AppDatas();
                        appData.id = "";
                        appData.name = rdata.title;
                        appData.appId = rdata.appId;
                        appData.appType = "bookmark";
                        // Both icon fields get the substituted remote icon URL. Every entry is
                        // reported with appType "bookmark" and an empty id.
                        appData.icon = appData.launcherNormalIcon = rdata.icon;
                        appData.title = rdata.title;

                        edenMobileAccelerators.appDatas.Add(appData);
                    }

                    return true;
                }

                return false;
            }
            catch (Exception ex)
            {
                // Any exception while building the data is logged and reported as no data.
                FSLogger.Exception(ex);
                return false;
            }
        }
        #endregion
    }
}
