/*
 * Shows one advertisement as a single preview element and reacts when it is shown or selected. The
 * constructor looks up the ad by instance ID in AdvertiseManager and caches its IDs. OnShow
 * reports an impression. OnSelected sends a selection KPI and launches the ad, unless
 * Valsalin.ShowPopup returns true. The remaining overrides return fixed "ad" labels and
 * accelerator strings.
 */
using Tizen.TV.Service.CoBA.Core;
using Util = Tizen.TV.Service.CoBA.Core.Util;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.BPI;

namespace Tizen.Tv.App.CoBA.Components.Advertise
{
    public sealed class CompAdvertisePreview : Component
    {
        public static readonly string CLASS_ID ="s/ads.layer.preview";
        private AdvertiseData adsData = new AdvertiseData();
        private string adId;
        private string clickId;

        public CompAdvertisePreview(Component parent, string instanceId)
            : base(parent, CLASS_ID, instanceId)
        {
            FSLogger.Debug("instanceId: " + instanceId);
            adsData = Singleton<AdvertiseManager>.GetInstance().AdsDataById(instanceId);
            // Falling back to empty strings keeps AcceleratorInfo from returning null when no ad
            // matches the ID.
            adId = adsData?.adId ?? string.Empty;
            clickId = adsData?.clickId ?? string.Empty;
            FSLogger.Debug("adId: " + adId + " / clickId: " + clickId);

            Elements = new Element[]
            {
                new PreviewElement(this, adsData)
            };
            CurrentElement = Elements[0];
        }

        ~CompAdvertisePreview()
        {
            adsData = null;
        }

        /// <summary>
        /// Matches the allocation delegate the factory registers under CLASS_ID.
        /// </summary>
        public static Component Alloc(Component parent, string instanceId)
        {
            return new CompAdvertisePreview(parent, instanceId);
        }

        public override void OnShow()
        {
            FSLogger.Debug("GUI Show");
            base.OnShow();
            Singleton<AdvertiseManager>.GetInstance().ImpressionAds(adsData);
        }

        public override void OnSelected(Element element)
        {
            base.OnSelected(element);
            // base.OnSelected has already run at this point; only the KPI report and the launch
            // are skipped here.
            if (Util.Valsalin.ShowPopup())
            {
                return;
            }

            KPIManager.SendSelect(this);

            Singleton<AdvertiseManager>.GetInstance().LaunchAds(adsData);
        }

        public override string ContentInfo()
        {
            return "ad";
        }

        public override string ContentType()
        {
            return "ad";
        }

        public override string AcceleratorSectionInfo()
        {
            return adsData?.adText;
        }

        public override string AcceleratorInfo()
        {
            // For example, adId "A1" and clickId "C9" give "A1_C9"; without a clickId only "A1" is
            // returned.
            if (string.IsNullOrEmpty(clickId))
            {
                return adId;
            }
            else
            {
                return adId + "_" + clickId;
            }
        }

        public override string AcceleratorType()
        {
            return "ad";
        }
    }
}
