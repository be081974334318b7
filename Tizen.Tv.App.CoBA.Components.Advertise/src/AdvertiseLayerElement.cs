/*
 * Produces layer UI JSON from the fixed title given at construction, rebuilding it through
 * ResourceAdvertise.Data with the Layer type on each Update.
 */
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.Components.Advertise
{
    internal sealed class AdvertiseLayerElement : Element
    {
        string title;
        public AdvertiseLayerElement(Entity parent, string title) : base(parent)
        {
            this.title = title;
        }

        public override void Update()
        {
            UIJson = ResourceAdvertise.Data(ResourceAdvertise.Type.Layer, title);
        }
    }
}
