/*
 * Non-focusable recent-layer element. Its Update reloads the recent-layer UI template on every
 * call, with no high-contrast variant.
 */
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.Core.Util;

namespace Tizen.Tv.App.CoBA.Components.Apps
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
            return ResourceApps.Data(ResourceApps.UIType.RECENT_LAYER);
        }
    }

}
