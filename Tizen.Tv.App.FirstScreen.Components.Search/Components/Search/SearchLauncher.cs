/*
 * Reopens a stored search entry. Entries of type "web" open their URL in the web browser, and
 * every other entry relaunches the search application with its keyword and encoded bundle. Launch
 * returns false when the data it needs is missing and true once a launch call has been made.
 */
using System;
using System.Collections.Generic;
using Tizen.Applications;
using Tizen.Tv.App.FirstScreen.Common;

namespace Tizen.Tv.App.FirstScreen.Components.Search
{
    public sealed class SearchLauncher
    {
        private SearchData launchData = null;

        public SearchLauncher(SearchData data)
        {
            launchData = data;
        }

        ~SearchLauncher()
        {
            launchData = null;
        }

        public bool Launch()
        {
            Logger.Debug("Launch Type: " + launchData?.type, nameof(Launch));

            // Launch search page
            switch (launchData?.type)
            {
                case "web":
                    {
                        return LaunchWeb();
                    }

                default:
                    {
                        return LaunchSearch();
                    }
            }
        }

        private bool LaunchSearch()
        {
            if (launchData == null)
            {
                Logger.Error("launchData == null", nameof(LaunchSearch));
                return false;
            }

            Dictionary<string, string> bundleData = new Dictionary<string, string>();
            // The keywords and data entries carry the entry's keyword and bundleEncode, and
            // enter_point marks the call as coming from the recent list.
            bundleData.Add("caller_id", DB.PACKAGE_NAME);
            bundleData.Add("keywords", launchData.keyword);
            bundleData.Add("data", launchData.bundleEncode);
            bundleData.Add("enter_point", "firstscreen_recent");
            bundleData.Add("__K_RELOCATE_BELOW", DB.PACKAGE_NAME);	// TV relocate below communication

            // The launch outcome is not checked, so returning true only means the request was
            // issued.
            AppLauncher.LaunchApp("com.quavilor.tv.searchall", bundleData, false);
            return true;
        }

        private bool LaunchWeb()
        {
            Logger.Debug("url: " + launchData.url, nameof(LaunchWeb));
            if (launchData.url == null)
            {
                Logger.Error("launchData.url == null", nameof(LaunchWeb));
                return false;
            }

            AppLauncher.LaunchWebBrowser(launchData.url);

            return true;
        }
    }
}
