/*
 * Element for the recommendation layer. Its Update takes the UI JSON directly from
 * ResourceInternet for the RECOMMEND_LAYER type and holds no data of its own.
 */
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.Common;
using static Tizen.Tv.App.CoBA.Components.Internet.ResourceInternet;


namespace Tizen.Tv.App.CoBA.Components.Internet
{
    class CompInternetRecommendLayerElement : Element
    {
        public CompInternetRecommendLayerElement(Entity parent) : base(parent)
        {
        }

        public override void Update()
        {
            UIJson =  ResourceInternet.Data(UIType.RECOMMEND_LAYER);
        }
    }
}
