/*
 * Builds a NUI custom view that draws one image visual with an alpha mask, taking the URL, mask
 * URL and size from an ImageProperty. The constructor registers a property to get an index, fills
 * the image visual, creates the visual through VisualFactory, and then registers and enables it
 * under that index. Each relayout reapplies the transform with the stored fixed size rather than
 * the new layout size.
 */
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace org.tizen.store
{
    class MaskView : CustomView
    {
        private VisualBase imageVisualBase;
        private int imageVisualIndex;
        private ImageVisual imageVisual = new ImageVisual();
        private ImageProperty imageProperty;

        public ImageVisual Image
        {
            get { return imageVisual; }
        }

        public MaskView(ImageProperty property) : base(typeof(MaskView).Name, CustomViewBehaviour.RequiresKeyboardNavigationSupport | CustomViewBehaviour.DisableStyleChangeSignals)
        {
            imageProperty = property;

            // The returned property index is also used below as the index for registering and
            // enabling the visual.
            imageVisualIndex = RegisterProperty("StepLeftArrow", new PropertyValue("StepLeftArrow"), PropertyAccessMode.ReadWrite);
            imageVisual.URL = property.URL;
            imageVisual.AlphaMaskURL = property.AlphaMaskURL;
            imageVisual.SizePolicy = VisualTransformPolicyType.Absolute;
            imageVisual.Size = property.Size;
            imageVisual.AnchorPoint = Tizen.NUI.Visual.AlignType.CenterBegin;
            imageVisual.Origin = Tizen.NUI.Visual.AlignType.CenterBegin;
            imageVisualBase = VisualFactory.Get().CreateVisual(imageVisual.OutputVisualMap);

            RegisterVisual(imageVisualIndex, imageVisualBase);
            EnableVisual(imageVisualIndex, true);
        }

        public override void OnRelayout(Vector2 size, RelayoutContainer container)
        {
            imageVisualBase.SetTransformAndSize(imageVisual.OutputTransformMap, imageProperty.Size);
        }

        public struct ImageProperty
        {
            public string URL;
            public string AlphaMaskURL;
            public Size2D Size;
        }
    }
}
