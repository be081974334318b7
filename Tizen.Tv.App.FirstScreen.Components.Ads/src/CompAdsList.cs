/*
 * Lists one CompAdsLayer component ID for each AdsPreview entry held by the AdsManager singleton,
 * in that list's order.
 */
using System.Collections.Generic;

using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Common.Util;

namespace Tizen.Tv.App.FirstScreen.Components.Ads
{
    public sealed class CompAdsList : ComponentCache
    {
        public CompAdsList(Component component)
            : base(component)
        {
        }

        public override bool GetItems(out string[] items)
        {
            items = null;
            Logger.Debug("m_component.Visible: " + m_component?.Visible);

            // A missing component is thrown as an error rather than reported as having no items.
            if (m_component == null)
            {
                throw new System.Exception("m_component should not be null");
            }

            // A hidden component or an empty preview list returns false with items left null, so
            // callers must check the result before reading items.
            if (!m_component.Visible)
            {
                return false;
            }

            List<AdsData> adsDataList = Singleton<AdsManager>.GetInstance().AdsDataListByType(EAdsType.AdsPreview);
            if (adsDataList.Count == 0)
            {
                Logger.Debug("AdsPreview data null or empty");
                return false;
            }

            items = new string[adsDataList.Count];
            for (int i = 0; i < adsDataList.Count; i++)
            {
                items[i] = Component.ComponentID(CompAdsLayer.CLASS_ID, adsDataList[i].instanceId);
            }
            return true;
        }
    }
} // Tizen.Tv.App.FirstScreen.Components.Ads
