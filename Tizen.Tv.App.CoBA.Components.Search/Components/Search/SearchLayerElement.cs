/*
 * Element shown when search data exists; each Update loads the recent-preview layer UI JSON from
 * ResourceSearch.
 */
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
namespace Tizen.Tv.App.CoBA.Components.Search
{
	internal sealed class SearchLayerElement : Element
	{
		public SearchLayerElement(Entity parent) : base(parent)
		{

		}
		public override void Update()
		{
			UIJson = ResourceSearch.Data(ResourceSearch.UIType.RecentPreviewLayer);
		}
	}
}
