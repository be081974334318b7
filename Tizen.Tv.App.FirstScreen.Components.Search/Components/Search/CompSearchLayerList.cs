/*
 * Lists the children of the recent-search layer: one CompSearchRecent ID for each stored search
 * item, in list order, or a single empty placeholder when there is no data. It always returns
 * true.
 */
using Tizen.Tv.App.FirstScreen.Components;
using Tizen.Tv.App.FirstScreen.Common;
using System.Collections.Generic;

namespace Tizen.Tv.App.FirstScreen.Components.Search
{
    public sealed class CompSearchLayerList : ComponentCache
    {
        
        public override bool GetItems(out string[] items)
        {
            items = null;

            // The placeholder uses the fixed instance ID "SEARCH_EMPTY", so only one empty child
            // exists.
            if (SearchManager.GetInstance().IsDataEmpty()) // no data
            {
                items = new string[1] { Component.ComponentID(CompSearchEmpty.CLASS_ID, "SEARCH_EMPTY") };
                return true;
            }
            List<SearchData> searchDataList = SearchManager.GetInstance().SearchDataList();
            Logger.Debug("CompSearchLayerList searchDataList.Count: " + searchDataList.Count.ToString());

            items = new string[searchDataList.Count];
            for (int i = 0; i < searchDataList.Count; i++)
            {
                // Each child's instance ID is the item's instanceId. For example, three items give
                // three IDs at indices 0 to 2, which CompSearchRecent later uses to look its data
                // up.
                items[i] = Component.ComponentID(CompSearchRecent.CLASS_ID, searchDataList[i].instanceId);
                Logger.Debug("Index: " + i.ToString() + " /instanceId: " + searchDataList[i].instanceId);
                Logger.Debug("URL: " + searchDataList[i].poster);
            }
            return true;
        }
    }
}
