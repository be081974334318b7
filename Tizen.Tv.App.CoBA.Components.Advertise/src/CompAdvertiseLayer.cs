/*
 * Builds an ad layer component whose single element shows the text of the ad that AdvertiseManager
 * holds under this component's instance id. The same id also picks the list behind its control, so
 * the element and the list refer to the same ad. Alloc just constructs it from a parent and id.
 */
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.Components.Advertise
{
    public sealed class CompAdvertiseLayer : Component
    {
        public static readonly string CLASS_ID = "s/ads.layer";

        public CompAdvertiseLayer(Component parent, string instanceId) : base(parent, CLASS_ID, instanceId)
        {
            // An unknown instanceId gives null data, so the layer element gets null text instead
            // of throwing.
            AdvertiseData adsData = AdvertiseManager.GetInstance().AdsDataById(instanceId);
            Elements = new Element[]
            {
                new AdvertiseLayerElement(this, adsData?.adText)
            };
            // With one element, the current element is that ad-text element.
            CurrentElement = Elements[0];
            m_control = new ComponentControl(this, new CompAdvertiseLayerList(instanceId));
        }

        ~CompAdvertiseLayer()
        {
        }

        public static Component Alloc(Component parent, string instanceId)
        {
            return new CompAdvertiseLayer(parent, instanceId);
        }
    }
}
