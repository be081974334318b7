/*
 * Element shown when there is no search data; each Update loads the empty-layer UI JSON from
 * ResourceSearch.
 */
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
namespace Tizen.Tv.App.CoBA.Components.Search
{
	internal sealed class SearchEmptyLayerElement : Element
	{
		public SearchEmptyLayerElement(Entity parent) : base(parent)
		{

		}
		public override void Update()
		{
			UIJson = ResourceSearch.Data(ResourceSearch.UIType.EmptyLayer);
		}
	}
}
