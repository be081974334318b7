/*
 * Lists the recommendation item IDs held by InternetRecommendManager for the recommend layer.
 */
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.Components.Internet
{
    public class CompInternetRecommendLayerList : ComponentCache
    {
        public override bool GetItems(out string[] items)
        {
            FSLogger.Debug("[Internet] GetItems");
            items = InternetRecommendManager.GetInstance().GetInternetRecommendID();
            // An empty array counts as failure, just like null, so a layer with no recommendations
            // reports no items.
            if (items == null || items.Length == 0)
            {
                return false;
            }

            return true;
        }
    }
}
