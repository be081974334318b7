/*
 * Element used by the HTTP, MBR and RVU function-layer components. It stores the layer's
 * parameter, and on Update it builds its UI JSON from a newly created UIDataPreviewLayer.
 */
namespace Tizen.Tv.App.FirstScreen.Components.LiveTV
{
    using Tizen.Tv.App.FirstScreen.Common;
    using Tizen.Tv.App.FirstScreen.Common.Util;
    using Tizen.Tv.App.FirstScreen.Presentation;

    internal class FuncLayerElement : Element
    {
        public LiveTVParameter Param = null;

        public FuncLayerElement(Entity parent, LiveTVParameter param)
            : base(parent)
        {
            this.Param = param;
        }

        public override void Update()
        {
            this.UIJson = ResourcePreviewLayer.GeneratePreviewLayer(new UIDataPreviewLayer());
        }
    }
}
