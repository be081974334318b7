/*
 * Source preview layer element: each Update replaces its UI JSON with the layout from
 * ResourceSource.SourcePreviewLayer().
 */
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.Components.Source
{
    class CompSourceLayerElement : Element
    {
        public CompSourceLayerElement(Entity parent) : base(parent, null)
        {

        }
        public override void Update()
        {
            UIJson = ResourceSource.SourcePreviewLayer();
        }
    }
}
