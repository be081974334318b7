/*
 * Produces layer UI JSON like the titled layer element, but reads the title from the launcher
 * default-title configuration key on every Update, so a changed setting shows on the next update.
 */
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.Components.Advertise
{
    internal sealed class AppsAdvertiseLayerElement : Element
    {
        public AppsAdvertiseLayerElement(Entity parent) : base(parent)
        {
        }

        public override void Update()
        {
            string title;
            FSConfigAdapter.GetInstance().GetConfigStr(
                FSConfigAdapter.StrKey.ADS_DEFAULT_TITLE_CATEGORY_LAUNCHER,
                out title
            );
            UIJson = ResourceAdvertise.Data(ResourceAdvertise.Type.Layer, title);
        }
    }
}
