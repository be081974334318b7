/*
 * Supplies the item list of the app ad layer: one component ID for each AppsAdsPreview entry held
 * by the advertise manager, built from CompAdvertisePreview's class ID and the entry's instanceId,
 * in cache order.
 */
using System.Collections.Generic;

using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.Components.Advertise
{
    public sealed class CompAppsAdvertiseLayerList : ComponentCache
    {
        /// <summary>
        /// Always returns true; when there are no entries, the array is empty.
        /// </summary>
        public override bool GetItems(out string[] items)
        {
            items = null;

            List<AdvertiseData> adsList = Singleton<AdvertiseManager>.GetInstance().AdsDataListByType(AdvertiseType.AppsAdsPreview);

            items = new string[adsList.Count];
            for (int i = 0; i < adsList.Count; ++i)
            {
                items[i] = Component.ComponentID(CompAdvertisePreview.CLASS_ID, adsList[i].instanceId);
            }

            return true;
        }
    }
}
