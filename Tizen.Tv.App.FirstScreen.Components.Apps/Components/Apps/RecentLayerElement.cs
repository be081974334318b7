/*
 * Non-focusable element for the recent layer; each Update sets UIJson to the RECENT_LAYER resource
 * JSON with a fixed UI type of 0.
 */
using Tizen.Tv.App.FirstScreen.Presentation;

namespace Tizen.Tv.App.FirstScreen.Components.Apps
{
    class RecentLayerElement : Element
    {
        public RecentLayerElement(Entity parent) : base(parent)
        {
            Focusable = false;
        }

        public override void Update()
        {
            UIJson = UIData();
        }

        private string UIData()
        {
            return ResourceApps.Data(ResourceApps.EUIType.RECENT_LAYER, 0);
        }
    }
}
