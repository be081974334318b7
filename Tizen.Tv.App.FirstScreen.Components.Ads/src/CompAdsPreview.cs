/*
 * Screen component for one preview ad. The constructor fetches the ad's data from AdsManager by
 * instance id and shows it through a single PreviewElement. Showing reports an impression, and
 * selecting reports a click unless Valsalin.ShowPopup returns true. The accelerator getters expose
 * the ad's text and ids.
 */
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Common.Util;
using Tizen.Tv.App.FirstScreen.Common.Manager;
using Tizen.Tv.App.FirstScreen.Presentation;

namespace Tizen.Tv.App.FirstScreen.Components.Ads
{
    public sealed class CompAdsPreview : Component
    {
        public static readonly string CLASS_ID = "s/ads.layer.preview";
        private AdsData adsData = new AdsData();

        public CompAdsPreview(Component parent, string instanceId) : base(parent, CLASS_ID, instanceId)
        {
            Logger.Debug("instanceId: " + instanceId);

            // Replaces the empty AdsData from the field initializer with whatever the cache holds
            // for instanceId at construction. The component does not query the cache again later.
            adsData = Singleton<AdsManager>.GetInstance().AdsDataById(instanceId);
            Elements = new Element[] { new PreviewElement(this, adsData) };
            CurrentElement = Elements[0];
        }

        //destructor
        ~CompAdsPreview()
        {
            adsData = null;
        }

        public static Component Alloc(Component parent, string instanceId)
        {
            return new CompAdsPreview(parent, instanceId);
        }

        public override void OnShow()
        {
            Logger.Debug("GUI Show");
            base.OnShow();

            // ImpressionAds ignores entries whose index is not 0, so only that entry sends an
            // impression.
            Singleton<AdsManager>.GetInstance().ImpressionAds(adsData);
        }

        public override void OnSelected(Element element)
        {
            base.OnSelected(element);

            // When this returns true, selection stops here, and neither the KPI select nor the
            // click event is sent.
            if (Valsalin.ShowPopup())
            {
                return;
            }

            KPIManager.SendSelect(this);
            Singleton<AdsManager>.GetInstance().LaunchAds(adsData);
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
            return adsData.adText;
        }

        /// <summary>
        /// Example: adId A1 with clickId 7 gives A1_7. A null clickId gives A1, and an empty
        /// clickId gives A1_.
        /// </summary>
        public override string AcceleratorInfo()
        {
            if (null == adsData.clickId)
            {
                return adsData.adId;
            }
            else
            {
                return adsData.adId + "_" + adsData.clickId;
            }
        }

        public override string AcceleratorType()
        {
            return "ad";
        }
    }
}
