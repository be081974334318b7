/*
 * Two single-purpose elements whose Update sets the UI JSON for the empty-state layer or the
 * recent-preview layer, each with a parameter of 0.
 */
using Tizen.Tv.App.FirstScreen.Presentation;

namespace Tizen.Tv.App.FirstScreen.Components.Search
{
    internal sealed class SearchEmptyLayerElement : Element
    {
        public SearchEmptyLayerElement(Entity parent) : base(parent) { }

        public override void Update()
        {
            UIJson = ResourceSearch.Data(ResourceSearch.EUIType.EmptyLayer, 0);
        }
    }
    internal sealed class SearchLayerElement : Element
    {
        public SearchLayerElement(Entity parent) : base(parent) { }

        public override void Update()
        {
            UIJson = ResourceSearch.Data(ResourceSearch.EUIType.RecentPreviewLayer, 0);
        }
    }
}
