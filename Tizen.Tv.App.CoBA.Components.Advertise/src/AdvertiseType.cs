/*
 * Lists the advertisement kinds; AdsLauncher is 0 and each later member is one higher.
 */
namespace Tizen.Tv.App.CoBA.Components.Advertise
{
    public enum AdvertiseType
    {
        AdsLauncher = 0,
        AdsPreview,
        AppsAdsPreview,
        UgAdsPreview,
        AdsHide,
        UgAdsHide,
        Websdp,
        AdsApp,
    };
}
