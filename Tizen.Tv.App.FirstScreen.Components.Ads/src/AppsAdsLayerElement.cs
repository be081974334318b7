/*
 * A layer element for apps ads whose title is read from configuration on every Update, so a
 * changed setting appears on the next refresh rather than only at construction.
 */
using Tizen.Tv.App.FirstScreen.Common.Wrapper.Config;
using Tizen.Tv.App.FirstScreen.Presentation;

using static Tizen.Tv.App.FirstScreen.Components.Ads.ResourceAds;

namespace Tizen.Tv.App.FirstScreen.Components.Ads
{
    sealed class AppsAdsLayerElement : Element
    {
        public AppsAdsLayerElement(Entity parent)
            : base(parent)
        {
        }

        public override void Update()
        {
            string title;
            ConfigAdapter.GetInstance().GetConfigStr(ConfigAdapter.EStrKey.AdsSettingMenuDescriptionString,
                out title);
            UIJson = Data(EType.Layer, title);
        }
    }
} // Tizen.Tv.App.FirstScreen.Components.Ads
