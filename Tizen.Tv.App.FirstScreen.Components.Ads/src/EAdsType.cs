/*
 * Lists the ad display modes, from launcher and preview to hidden.
 */
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Presentation;

namespace Tizen.Tv.App.FirstScreen.Components.Ads
{
    public enum EAdsType
    {
        AdsLauncher = 0,
        AdsPreview = 1,
        AppsAdsPreview = 2,
        AdsHide = 3,
    }
}
