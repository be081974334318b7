/*
 * Sets UIJson to the recent-layer layout from ResourceInternet on every Update, with no
 * per-instance data.
 */
using Tizen.Tv.App.FirstScreen.Presentation;

namespace Tizen.Tv.App.FirstScreen.Components.Internet
{
    class CompInternetRecentLayerElement : Element
    {
        public CompInternetRecentLayerElement(Entity parent) : base(parent, null)
        {

        }
        public override void Update()
        {
            UIJson = ResourceInternet.Data(ResourceInternet.EUIType.RECENT_LAYER);
        }
    }
}
