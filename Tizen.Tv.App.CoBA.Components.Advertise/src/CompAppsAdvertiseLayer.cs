/*
 * Shows and hides an apps advertisement layer in response to events from the shared
 * AdvertiseManager. The constructor registers two handlers and OnExit removes them. A preview
 * event makes the layer visible, reloads its list control from index 0 and refreshes everything. A
 * hide event only clears visibility and refreshes elements and the item.
 */
using static Tizen.Tv.App.CoBA.Components.Advertise.ResourceAdvertise;
using System.Runtime.Loader;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;

namespace Tizen.Tv.App.CoBA.Components.Advertise
{
    public sealed class CompAppsAdvertiseLayer : Component
    {
        public static readonly string CLASS_ID = "s/ads.apps_layer";

        public CompAppsAdvertiseLayer(Component parent, string instanceId)
            : base(parent, CLASS_ID, instanceId)
        {
            // The layer starts hidden and stays hidden until an AppsAdsPreview event arrives.
            Visible = false;

            Elements = new Element[] { new AppsAdvertiseLayerElement(this) };
            // The single layer element is also the current one.
            CurrentElement = Elements[0];

            m_control = new ComponentControl(this, new CompAppsAdvertiseLayerList());
            Singleton<AdvertiseManager>.GetInstance().RegisterEventHandler(AdvertiseType.AppsAdsPreview, OnAdsDataChanged);
            Singleton<AdvertiseManager>.GetInstance().RegisterEventHandler(AdvertiseType.AdsHide, OnAdsHide);
        }

        ~CompAppsAdvertiseLayer()
        {
        }

        public override void OnExit()
        {
            base.OnExit();

            // Uses the same handler methods that were registered in the constructor.
            Singleton<AdvertiseManager>.GetInstance().UnregisterEventHandler(AdvertiseType.AppsAdsPreview, OnAdsDataChanged);
            Singleton<AdvertiseManager>.GetInstance().UnregisterEventHandler(AdvertiseType.AdsHide, OnAdsHide);
        }

        public static Component Alloc(Component parent, string instanceId)
        {
            return new CompAppsAdvertiseLayer(parent, instanceId);
        }

        private void OnAdsHide()
        {
            FSLogger.Debug("OnAdsHide");
            Visible = false;
            base.UpdateElements();
            base.UpdateItem();
        }

        private void OnAdsDataChanged()
        {
            FSLogger.Debug("OnAdsDataChanged");
            Visible = true;

            // The list reloads from index 0 before UpdateAll, so the refresh draws the new data.
            m_control.Load(0);

            base.UpdateAll();
        }
    }
} // namespace Tizen.Tv.App.CoBA.Components.Advertise
