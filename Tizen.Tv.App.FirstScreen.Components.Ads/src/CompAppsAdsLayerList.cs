/*
 * Lists one CompAdsPreview component ID for each AppsAdsPreview entry held by the AdsManager
 * singleton.
 */
using System.Collections.Generic;

using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Common.Util;

namespace Tizen.Tv.App.FirstScreen.Components.Ads
{
    public sealed class CompAppsAdsLayerList : ComponentCache
    {
        public override bool GetItems(out string[] items)
        {
            items = null;

            List<AdsData> adsDataList = Singleton<AdsManager>.GetInstance().AdsDataListByType(EAdsType.AppsAdsPreview);
            // Unlike CompAdsList there is no visibility or empty check, so with no entries it
            // returns true and an empty array.
            items = new string[adsDataList.Count];
            for (int i = 0; i < adsDataList.Count; i++)
            {
                items[i] = Component.ComponentID(CompAdsPreview.CLASS_ID, adsDataList[i].instanceId);
            }
            return true;
        }
    }
} // Tizen.Tv.App.FirstScreen.Components.Ads
