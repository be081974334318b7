/*
 * Keeps the process-wide list of search entries and tells subscribers when it changes. Entries
 * arrive as bundles on the firstscreen message port. The static callback copies their fields into
 * a SearchData, derives an id, and passes it to UpdateSearchData. That method adds the entry to
 * the SearchCache and raises Update unless the cache reports a duplicate. Removals raise Remove or
 * ClearAll, and downloads started by the cache raise Update again through DownloadDone. Handlers
 * receive only the event type and read the data back through the query methods.
 */
using System.Collections.Generic;
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Common.Manager;
using Tizen.Tv.App.FirstScreen.Common.Util;
using Tizen.Applications.Messages;

namespace Tizen.Tv.App.FirstScreen.Components.Search
{
    public sealed class SearchManager
    {
        /// <summary>
        /// This must stay above instance, because static initializers run in textual order. The
        /// port name is therefore set before the singleton's messagePort is built from it.
        /// </summary>
        public static readonly string NAME_FIRSTSCREEN = "firstscreenPort";
        private static readonly SearchManager instance = new SearchManager();
        private SearchCache cacheInstance;
        /// <summary>
        /// The field initializer runs before the constructor body, so the port already exists when
        /// the constructor registers the callback.
        /// </summary>
        private FSMessagePort messagePort = new FSMessagePort(NAME_FIRSTSCREEN);

        public enum EEventType
        {
            Update,
            Remove,
            ClearAll,
        }

        public delegate void ChangeSearchDataHandler(EEventType eventType);

        /// <summary>
        /// This is a multicast delegate: a handler registered twice runs twice per event, and each
        /// unregister call removes one registration.
        /// </summary>
        private ChangeSearchDataHandler notifier = null;
        private DownloadDone downLoadListener = new DownloadDone();
        public class DownloadDone : IDownloadManagerListener
        {
            /// <summary>
            /// It raises Update whether the download succeeded or failed, so subscribers refresh in
            /// both cases.
            /// </summary>
            public void OnDownloadComplete(bool success, DownloadManager.Url url)
            {
                Logger.Debug("OnDownloadComplete Result:" + ((success) ? "SUCCESS" : "FAIL")
                                + "  URI:" + url.srcUrl, nameof(OnDownloadComplete));
                SearchManager.GetInstance().NotifyUpdate();
            }
        }

        public SearchManager()
        {
            cacheInstance = new SearchCache();
            messagePort.RegisterOnMessageReceived(MessageReceivedCallback);
        }

        ~SearchManager()
        {
            messagePort.UnregisterOnMessageReceived(MessageReceivedCallback);
        }

        public static SearchManager GetInstance()
        {
            return instance;
        }

        public void RegisterEventHandler(ChangeSearchDataHandler eventHandler)
        {
            this.notifier += eventHandler;
        }
        public void UnregisterEventHandler(ChangeSearchDataHandler eventHandler)
        {
            this.notifier -= eventHandler;
        }

        public List<SearchData> SearchDataList()
        {
            return cacheInstance?.SearchDataList();
        }

        public bool IsDataEmpty()
        {
            // When cacheInstance is null, the lifted comparison null == 0 gives false, so a
            // missing cache counts as not empty.
            return cacheInstance?.SearchDataList().Count == 0;
        }

        public SearchData SearchDataById(string instanceId)
        {
            return cacheInstance?.SearchDataById(instanceId);
        }

        public void RemoveAllSearchData()
        {
            Logger.Debug("RemoveAllSearchData", nameof(RemoveAllSearchData));
            cacheInstance?.RemoveAllSearchData();
            this.notifier?.Invoke(EEventType.ClearAll);
        }

        public void RemoveSearchData(string instanceId)
        {
            Logger.Debug("Remove search item id: " + instanceId, nameof(RemoveSearchData));
            cacheInstance?.RemoveSearchData(instanceId);
            this.notifier?.Invoke(EEventType.Remove);
        }

        public void UpdateSearchData(SearchData searchData)
        {
            // ret is null only when cacheInstance is null. Null does not equal false, so that case
            // skips the duplicate branch and still raises Update.
            bool? ret = cacheInstance?.AddSearchData(searchData, downLoadListener);
            if (ret == false)
            {
                Logger.Debug("duplicated item do not add. Id: " + searchData.instanceId, nameof(UpdateSearchData));
                return;
            }

            Logger.Debug("Add search item id: " + searchData.instanceId, nameof(UpdateSearchData));
            this.notifier?.Invoke(EEventType.Update);
        }

        public void NotifyUpdate()
        {
            this.notifier?.Invoke(EEventType.Update);
        }

        /// <summary>
        /// The method is static, so it reaches manager state only through GetInstance.
        /// </summary>
        private static void MessageReceivedCallback(object sender, MessageReceivedEventArgs e)
        {
            SearchData data = new SearchData();

            data.bundleEncode = e.Message.Encode();
            e.Message.TryGetItem("type_new", out data.type);
            e.Message.TryGetItem("poster", out data.poster);
            e.Message.TryGetItem("name", out data.name);
            e.Message.TryGetItem("url", out data.url);
            e.Message.TryGetItem("title", out data.title);
            e.Message.TryGetItem("keyword", out data.keyword);
            e.Message.TryGetItem("content", out data.content);
            e.Message.TryGetItem("adult_flag", out data.adultFlag);
            e.Message.TryGetItem("appname", out data.appname);
            e.Message.TryGetItem("from", out data.from);
            e.Message.TryGetItem("post_body", out data.post_body);
            // The parts are joined with no separator: type "a" with poster "bc" gives the same id
            // as type "ab" with poster "c". Null parts add nothing.
            data.instanceId = data.type + data.poster + data.url + data.name + data.title;

            Logger.Debug("type: " + data.type, nameof(MessageReceivedCallback));
            Logger.Debug("poster: " + data.poster, nameof(MessageReceivedCallback));
            Logger.Debug("name: " + data.name, nameof(MessageReceivedCallback));
            Logger.Debug("url: " + data.url, nameof(MessageReceivedCallback));
            Logger.Debug("title: " + data.title, nameof(MessageReceivedCallback));
            Logger.Debug("keyword: " + data.keyword, nameof(MessageReceivedCallback));
            Logger.Debug("content: " + data.content, nameof(MessageReceivedCallback));
            Logger.Debug("adult_flag: " + data.adultFlag, nameof(MessageReceivedCallback));
            Logger.Debug("appname: " + data.appname, nameof(MessageReceivedCallback));
            Logger.Debug("from: " + data.from, nameof(MessageReceivedCallback));
            Logger.Debug("post_body: " + data.post_body, nameof(MessageReceivedCallback));
            Logger.Debug("instanceId: " + data.instanceId, nameof(MessageReceivedCallback));

            // Subscribers are invoked synchronously from inside this callback, through
            // UpdateSearchData.
            SearchManager.GetInstance().UpdateSearchData(data);
        }
    }
}
