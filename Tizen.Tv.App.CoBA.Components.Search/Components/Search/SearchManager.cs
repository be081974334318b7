/*
 * Holds the process-wide list of search results and tells UI listeners when it changes. Results
 * arrive as bundles on the firstscreen message port. The static callback turns each message into a
 * SearchData and hands it to the singleton, which adds it to SearchCache unless it is a duplicate
 * and then raises Update. Remove calls raise Remove or ClearAll, and each finished download raises
 * Update so views can redraw.
 */
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;
using Tizen.Applications;
using Tizen.Applications.Messages;

namespace Tizen.Tv.App.CoBA.Components.Search
{
    public sealed class SearchManager
    {
        /// <summary>
        /// Must stay declared above instance: static initializers run in text order, and the
        /// singleton's messagePort field reads this name when it is built.
        /// </summary>
        public static readonly string NAME_FIRSTSCREEN = "firstscreenPort";
        private static readonly SearchManager instance = new SearchManager();

        private SearchCache cacheInstance;
        public delegate void ChangeSearchDataHandler(EventType eventType);
        /// <summary>
        /// Multicast delegate, so every registered handler receives each event. It stays null until
        /// the first registration, which is why each invoke is null-conditional.
        /// </summary>
        private ChangeSearchDataHandler notifier = null;

        public enum EventType
        {
            Update,
            Remove,
            ClearAll
        }

        /// <summary>
        /// Passed to the cache with each added item so that downloads started for it report back
        /// here.
        /// </summary>
        private DownloadDone downLoadListener = new DownloadDone();

        private FSMessagePort messagePort = new FSMessagePort(NAME_FIRSTSCREEN);

        /// <summary>
        /// Field initializers have already created messagePort before this body runs, so the port
        /// exists when the callback is registered.
        /// </summary>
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
            notifier += eventHandler;
        }

        public void UnregisterEventHandler(ChangeSearchDataHandler eventHandler)
        {
            notifier -= eventHandler;
        }

        public System.Collections.Generic.List<SearchData> SearchDataList()
        {
            return cacheInstance?.SearchDataList();
        }

        public bool IsDataEmpty()
        {
            return cacheInstance?.SearchDataList().Count == 0;
        }

        public SearchData SearchDataById(string instanceId)
        {
            return cacheInstance?.SearchDataById(instanceId);
        }

        public void RemoveAllSearchData()
        {
            FSLogger.Debug($"RemoveAllSearchData");
            cacheInstance?.RemoveAllSearchData();
            notifier?.Invoke(EventType.ClearAll);
        }

        public void RemoveSearchData(string instanceId)
        {
            FSLogger.Debug($"Remove search item id: {instanceId}");
            cacheInstance?.RemoveSearchData(instanceId);
            notifier?.Invoke(EventType.Remove);
        }

        public void UpdateSearchData(SearchData searchData)
        {
            // A false result from AddSearchData marks a duplicate id, and only a real add raises
            // Update, so listeners are not refreshed for repeats.
            if (cacheInstance?.AddSearchData(searchData, downLoadListener) == false)
            {
                FSLogger.Debug($"duplicated item do not add. Id: {searchData.instanceId}");
            }
            else
            {
                FSLogger.Debug($"Add search item id: {searchData.instanceId}");
                notifier?.Invoke(EventType.Update);
            }
        }

        public void NotifyUpdate()
        {
            notifier?.Invoke(EventType.Update);
        }

        public class DownloadDone : IDownloadManagerListener
        {
            public void OnDownloadComplete(bool success, DownloadManager.Url url)
            {
                // Success and failure are handled alike: either way listeners get Update and
                // re-read the list.
                FSLogger.Debug($"OnDownloadComplete Result:" + (success ? "SUCCESS" : "FAIL") + "  URI:" + url.srcUrl);
                SearchManager.GetInstance().NotifyUpdate();
            }
        }

        /// <summary>
        /// Static, so it captures no instance; every message goes to GetInstance(), whichever
        /// object registered it. Any key missing from the bundle leaves the matching field at its
        /// default.
        /// </summary>
        private static void MessageReceivedCallback(object sender, MessageReceivedEventArgs e)
        {
            SearchData searchData = new SearchData();
            // The full encoded bundle is kept alongside the parsed fields.
            searchData.bundleEncode = e.Message.Encode();
            e.Message.TryGetItem("type_new", out searchData.type);
            e.Message.TryGetItem("poster", out searchData.poster);
            e.Message.TryGetItem("name", out searchData.name);
            e.Message.TryGetItem("url", out searchData.url);
            e.Message.TryGetItem("title", out searchData.title);
            e.Message.TryGetItem("keyword", out searchData.keyword);
            e.Message.TryGetItem("content", out searchData.content);
            e.Message.TryGetItem("adult_flag", out searchData.adultFlag);
            // Add for firstscreen
            e.Message.TryGetItem("appname", out searchData.appname);
            e.Message.TryGetItem("from", out searchData.from);
            e.Message.TryGetItem("post_body", out searchData.post_body);

            // instanceId make composing by type, poster, url, name, title value
            searchData.instanceId = searchData.type + searchData.poster + searchData.url + searchData.name + searchData.title;

            // In the id built above, null parts add nothing: type "movie", poster null, url "u",
            // name "n" and title "t" give "movieunt".
            FSLogger.Debug($"type: {searchData.type}");
            FSLogger.Debug($"poster: {searchData.poster}");
            FSLogger.Debug($"name: {searchData.name}");
            FSLogger.Debug($"url: {searchData.url}");
            FSLogger.Debug($"title: {searchData.title}");
            FSLogger.Debug($"keyword: {searchData.keyword}");
            FSLogger.Debug($"content: {searchData.content}");
            FSLogger.Debug($"adult_flag: {searchData.adultFlag}");
            FSLogger.Debug($"appname: {searchData.appname}");
            FSLogger.Debug($"from: {searchData.from}");
            FSLogger.Debug($"post_body: {searchData.post_body}");
            FSLogger.Debug($"instanceId: {searchData.instanceId}");

            // Going through UpdateSearchData makes the duplicate check and the Update event apply
            // to port messages too.
            GetInstance().UpdateSearchData(searchData);
        }
    }
}
