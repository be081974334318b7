/*
 * Builds the UI JSON for the UG advertisement layer. Each Update takes the first UgAdsPreview
 * entry's text as the title and stores the layer resource built from that title in UIJson.
 */
using System;
using System.Collections.Generic;

using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;

namespace Tizen.Tv.App.CoBA.Components.Advertise
{
    internal sealed class UgAdvertiseLayerElement : Element
    {
        public UgAdvertiseLayerElement(Entity parent) : base(parent)
        {
            FSLogger.Debug("UgAdsLayerElement");
        }

        public override void Update()
        {
            FSLogger.Debug("layer Update");
            List<AdvertiseData> list = AdvertiseManager.GetInstance().AdsDataListByType(AdvertiseType.UgAdsPreview);
            string title = "";
            // Only the first entry is used. A null or empty list keeps the title empty.
            if (list != null && list.Count > 0) {
                title = list[0].adText;
            }
            FSLogger.Debug("layer Update title: " + title);

            // An empty title, whether there were no entries or the text was blank, is replaced by
            // the configured AD3_TITLE string.
            if (String.IsNullOrEmpty(title)) {
                FSConfigAdapter.GetInstance().GetConfigStr(FSConfigAdapter.StrKey.AD3_TITLE, out title);
            }

            UIJson = ResourceAdvertise.Data(ResourceAdvertise.Type.Layer, title);
        }
    }
}
