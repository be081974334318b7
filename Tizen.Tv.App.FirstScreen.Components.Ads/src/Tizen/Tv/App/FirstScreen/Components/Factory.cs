/*
 * Registers the four ads component classes with the version manager, each with its Alloc method
 * and the value 1, and always returns true.
 */
using Tizen.Tv.App.FirstScreen.Components.Ads;

namespace Tizen.Tv.App.FirstScreen.Components
{
    public sealed class Factory : IComponentFactory
    {
        public bool GetComponents(ref ComponentVersionManager cvm)
        {
            cvm.Add(CompAds.CLASS_ID, new ComponentAgent(CompAds.Alloc, 1));
            cvm.Add(CompAdsLayer.CLASS_ID, new ComponentAgent(CompAdsLayer.Alloc, 1));
            cvm.Add(CompAppsAdsLayer.CLASS_ID, new ComponentAgent(CompAppsAdsLayer.Alloc, 1));
            cvm.Add(CompAdsPreview.CLASS_ID, new ComponentAgent(CompAdsPreview.Alloc, 1));
            return true;
        }
    };
} // namespace Tizen.Tv.App.FirstScreen.Components
