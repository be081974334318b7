/*
 * Supplies the child component IDs for the search layer: a single empty-state ID when
 * SearchManager reports no data, otherwise one recent-item ID per search entry, in list order.
 */
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;
namespace Tizen.Tv.App.CoBA.Components.Search
{
	public sealed class CompSearchLayerList : ComponentCache
	{
		public override bool GetItems(out string[] items)
		{
			items = null;
			// Emptiness here comes from IsDataEmpty, not the Count test in CompSearchLayer.
			if (SearchManager.GetInstance().IsDataEmpty())
			{
				items = new string[]
				{
				Component.ComponentID(CompSearchEmpty.CLASS_ID, "SEARCH_EMPTY")
				};
				return true;
			}
			var searchDataList = SearchManager.GetInstance().SearchDataList();
			FSLogger.Debug("CompSearchLayerList searchDataList.Count: " + searchDataList.Count.ToString());
			// For example, three entries give three IDs, each built from CompSearchRecent.CLASS_ID
			// and that entry's instanceId.
			items = new string[searchDataList.Count];
			for (int i = 0; i < searchDataList.Count; i++)
			{
				items[i] = Component.ComponentID(CompSearchRecent.CLASS_ID, searchDataList[i].instanceId);
				FSLogger.Debug("Index: "+i.ToString() + " /instanceId: " + searchDataList[i].instanceId);
				FSLogger.Debug("URL: "+searchDataList[i].poster);
			}

			return true;
		}
	}
}
