/*
 * Sets UIJson to the recommend-layer layout from ResourceInternet on every Update, with no
 * per-instance data.
 */
using Tizen.Tv.App.FirstScreen.Presentation;

namespace Tizen.Tv.App.FirstScreen.Components.Internet
{
    class CompInternetRecommendLayerElement : Element
    {
        public CompInternetRecommendLayerElement(Entity parent) : base(parent, null)
        {
        }
        public override void Update()
        {
            UIJson = ResourceInternet.Data(ResourceInternet.EUIType.RECOMMEND_LAYER);
        }
    }
}
