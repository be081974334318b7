/*
 * Child IDs for the recent-apps layer come straight from AppsRecentManager. GetItems reports
 * failure when the manager returns null.
 */
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.Components.Apps
{
    public class CompAppsRecentLayerList : ComponentCache
    {
        public override bool GetItems(out string[] items)
        {
            items = AppsRecentManager.GetInstance().GetAppsRecentID();
            return items != null;
        }

    }
}
