/*
 * Builds the preview-layer UI JSON for a channel layer from its title text and separator flag,
 * after letting a parent that implements ITitleUpdate refresh the title.
 */
namespace Tizen.Tv.App.CoBA.Components.LiveTV
{
    using Tizen.TV.Service.CoBA.BPI;
    using Tizen.TV.Service.CoBA.Core;

    internal class ChLayerElement : Element
    {
        public LiveTVParameter Param = null;
        public string TitleText = null;
        public bool UseSeperator = true;

        public ChLayerElement(Entity parent, LiveTVParameter param) : base(parent, null)
        {
            this.Param = param;
        }

        public override void Update()
        {
            UIDataPreviewLayer uiData = new UIDataPreviewLayer();
            ITitleUpdate parent;
            // The refresh runs before TitleText is copied, so a title change made during it is
            // included; a parent that is not ITitleUpdate leaves TitleText as it is.
            if ((parent = Parent as ITitleUpdate) != null)
                parent.UpdateTitleText();

            uiData.titleText = TitleText;
            uiData.useSeperator = UseSeperator;
            UIJson = ResourcePreviewLayer.GeneratePreviewLayer(uiData);
        }
    }
}
