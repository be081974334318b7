/*
 * Child list for the recent layer: each GetItems call fetches the current recent app IDs from
 * AppsRecentManager and returns true.
 */
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Common.Util;

namespace Tizen.Tv.App.FirstScreen.Components.Apps
{
    public class CompAppsRecentLayerList : ComponentCache
    {
        public override bool GetItems(out string[] items)
        {
            items = Singleton<AppsRecentManager>.GetInstance().GetAppsRecentID();
            Logger.Debug("items:" + items);
            return true;
        }
    }
}
