/*
 * A custom NUI view that draws one image visual, with the image clipped by an alpha mask and the
 * image, mask and absolute size taken from an ImageProperty. The property-based constructor builds
 * an ImageVisual description and turns its output map into a VisualBase through the VisualFactory.
 * It registers that visual under an index obtained from RegisterProperty. The ThumbnailImage
 * setter reuses the same description and index, changes only the URL, and registers a newly
 * created visual under that index. The static constructor registers a parameterless factory with
 * CustomViewRegistry.
 */
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace MyContents.Musicplayer
{
    class MaskView : CustomView
    {
        private VisualBase imageVisualBase;
        /// <summary>
        /// Holds the visual's description only; what is drawn is the VisualBase built from its
        /// OutputVisualMap, so a change here shows only after a new visual is created and
        /// registered.
        /// </summary>
        private ImageVisual imageVisual = new ImageVisual();
        /// <summary>
        /// Index under which the visual is registered; the parameterless constructor leaves it at
        /// 0.
        /// </summary>
        private int imageVisualIndex;

        public struct ImageProperty
        {
            public string URL;
            public string AlphaMaskURL;
            public Size2D Size;
        }
        private ImageProperty imageProperty;

        private string thumbnailImage;

        protected override void Dispose(DisposeTypes type)
        {
            // Returns early once disposed; explicit disposal also drops the visual references,
            // while unregistering the visual and the base disposal run for both dispose types.
            if (disposed)
            {
                return;
            }

            if (type == DisposeTypes.Explicit)
            {
                imageVisual = null;

                imageVisualBase?.Dispose();
                imageVisualBase = null;
            }

            this.UnregisterVisual(imageVisualIndex);
            base.Dispose(type);
        }
        public ImageVisual Image
        {
            get
            {
                return imageVisual;
            }
        }

        static CustomView CreateInstance()
        {
            return new MaskView();
        }

        public MaskView() : base(typeof(MaskView).FullName, CustomViewBehaviour.RequiresKeyboardNavigationSupport | CustomViewBehaviour.DisableStyleChangeSignals)
        {

        }

        static MaskView()
        {
            CustomViewRegistry.Instance.Register(CreateInstance, typeof(MaskView));
        }

        public MaskView(ImageProperty property) : base(typeof(MaskView).FullName, CustomViewBehaviour.RequiresKeyboardNavigationSupport | CustomViewBehaviour.DisableStyleChangeSignals)
        {
            imageProperty = property;

            // The index returned here is also used as the visual index by RegisterVisual,
            // EnableVisual and the ThumbnailImage setter.
            imageVisualIndex = this.RegisterProperty("StepLeftArrow", new PropertyValue("StepLeftArrow"), PropertyAccessMode.ReadWrite);
            imageVisual.URL = property.URL;
            imageVisual.AlphaMaskURL = property.AlphaMaskURL;
            // Absolute size policy makes Size a pixel size; CenterBegin anchor and origin place
            // the image vertically centred at the view's leading edge.
            imageVisual.SizePolicy = VisualTransformPolicyType.Absolute;
            imageVisual.Size = property.Size;
            imageVisual.AnchorPoint = Visual.AlignType.CenterBegin;
            imageVisual.Origin = Visual.AlignType.CenterBegin;
            imageVisualBase = Tizen.NUI.VisualFactory.Instance.CreateVisual(imageVisual.OutputVisualMap);
            this.RegisterVisual(imageVisualIndex, imageVisualBase);
            this.EnableVisual(imageVisualIndex, true);

            thumbnailImage = property.URL;
        }

        public string ThumbnailImage
        {
            set
            {
                // Only the URL changes; the mask, size and alignment set in the constructor carry
                // over because the same ImageVisual description is reused.
                thumbnailImage = value;
                imageVisual.URL = thumbnailImage;
                imageVisualBase = Tizen.NUI.VisualFactory.Instance.CreateVisual(imageVisual.OutputVisualMap);
                this.RegisterVisual(imageVisualIndex, imageVisualBase);
            }
            get { return thumbnailImage; }
        }
    }
}
