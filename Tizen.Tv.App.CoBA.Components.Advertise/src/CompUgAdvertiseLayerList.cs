/*
 * Supplies the component IDs for the UG advertisement layer. It asks AdvertiseManager for the
 * UgAdsPreview entries and turns each entry's instanceId into a preview component ID, keeping the
 * list order.
 */
using System;
using System.Collections.Generic;

using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;

namespace Tizen.Tv.App.CoBA.Components.Advertise
{
    public sealed class CompUgAdvertiseLayerList : ComponentCache
    {
        public override bool GetItems(out string[] items)
        {
            FSLogger.Debug("GetItems");
            items = null;

            List<AdvertiseData> list = AdvertiseManager.GetInstance().AdsDataListByType(AdvertiseType.UgAdsPreview);
            FSLogger.Debug(string.Format("GetItems: count {0}", list.Count));

            items = new string[list.Count];
            for (int i = 0; i < list.Count; i++) {
                FSLogger.Debug("GetItems: instanceId " + list[i].instanceId);
                // Each ID joins the preview class ID with the entry's instanceId, so entries
                // sharing an instanceId get the same ID.
                items[i] = Component.ComponentID(CompAdvertisePreview.CLASS_ID, list[i].instanceId);
            }

            // Returns true even when no entries exist; the result is then an empty array.
            return true;
        }
    }
}
