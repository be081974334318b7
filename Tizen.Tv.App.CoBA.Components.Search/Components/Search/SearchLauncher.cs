/*
 * Opens a saved search item. A "web" item opens its URL in the web browser, and any other item
 * launches the search app with the item's keyword and encoded bundle. Launch chooses the path from
 * the item's type and returns false only when the data or the needed URL is missing.
 */
using System.Collections.Generic;

using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.Core.Util;

namespace Tizen.Tv.App.CoBA.Components.Search
{
    public sealed class SearchLauncher
    {
        private SearchData launchData = null;

        public SearchLauncher(SearchData data)
        {
            this.launchData = data;
        }

        ~SearchLauncher()
        {
            this.launchData = null;
        }

        public bool Launch()
        {
            FSLogger.Debug($"Launch Type: {launchData?.type}");
            // A null launchData makes type null, so it falls through to LaunchSearch, whose null
            // check returns false. LaunchWeb is therefore reached only with non-null data.
            switch (launchData?.type)
            {
                case "web":
                    return LaunchWeb();
                default:
                    return LaunchSearch();
            }
        }

        private bool LaunchSearch()
        {
            if (launchData == null)
            {
                FSLogger.Error($"launchData == null");
                return false;
            }
            // Names this package as the caller and as the app to relocate below, and marks the
            // entry point as the first-screen recent list.
            var param = new Dictionary<string, string>
            {
                { "caller_id", DB.PACKAGE_NAME },
                { "keywords", launchData.keyword },
                { "data", launchData.bundleEncode },
                { "enter_point", "firstscreen_recent" },
                { "__K_RELOCATE_BELOW", DB.PACKAGE_NAME }
            };
            AppLauncher.LaunchApp("com.quavilor.tv.searchall", param, false);
            return true;
        }

        private bool LaunchWeb()
        {
            FSLogger.Debug($"url: {launchData.url}");
            if (launchData.url == null)
            {
                FSLogger.Error($"launchData.url == null");
                return false;
            }

            AppLauncher.LaunchWebBrowser(launchData.url);
            return true;
        }
    }
}
