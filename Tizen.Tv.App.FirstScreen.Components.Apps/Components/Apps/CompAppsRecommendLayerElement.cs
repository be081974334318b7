/*
 * Non-focusable element for the recommend layer; each Update fetches RECOMMEND_LAYER resource JSON
 * with a fixed UI type of 0, so HighContrast has no effect.
 */
using Tizen.Tv.App.FirstScreen.Presentation;

namespace Tizen.Tv.App.FirstScreen.Components.Apps
{
    class CompAppsRecommendLayerElement : Element
    {
        public CompAppsRecommendLayerElement(Entity parent) : base(parent)
        {
            Focusable = false;
        }

        public override void Update()
        {
            UIJson = UIData();
        }

        private string UIData()
        {
            return ResourceApps.Data(ResourceApps.EUIType.RECOMMEND_LAYER, 0);
        }
    }
}
