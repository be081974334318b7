/*
 * Child list for the recommend layer: GetItems first calls UpdateAll on AppsRecommendManager, then
 * returns its recommended IDs, so every reload refreshes the data before reading it.
 */
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Common.Util;

namespace Tizen.Tv.App.FirstScreen.Components.Apps
{
    public class CompAppsRecommendLayerList : ComponentCache
    {
        public override bool GetItems(out string[] items)
        {
            Logger.Debug("GetAppsRecommendID Start");
            Singleton<AppsRecommendManager>.GetInstance().UpdateAll();
            items = Singleton<AppsRecommendManager>.GetInstance().GetAppsRecommendID();
            return true;
        }
    }
}
