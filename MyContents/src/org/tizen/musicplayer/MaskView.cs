using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.Log;

namespace org.tizen.musicplayer
{
    class  MaskView : CustomView
    {
      /// <summary>
      /// Managed fields are cleared only on explicit disposal; the visual is unregistered on both
      /// paths, and base.Dispose runs last.
      /// </summary>
      protected override void Dispose(DisposeTypes type)
      {
        if (disposed)
        {
          return;
        }

        if (type == DisposeTypes.Explicit)
        {
            //Called by User
            //Release your own managed resources here.
            //You should release all of your own disposable objects here.
            this.imageVisual = null;

            imageVisualBase?.Dispose();

            imageVisualBase = null;
        }

        //  Release your own unmanaged resources here.
        //You should not access any managed member here except static instance.
        //because the execution order of Finalizes is non-deterministic.

        UnregisterVisual(imageVisualIndex);

        // You must call base.Dispose(type) just before exit.
        base.Dispose(type);
      }
        public ImageVisual Image
        {
            get
            {
                return imageVisual;
            }
        }
        private ImageVisual imageVisual = new ImageVisual();
        // Visual indexes
        private VisualBase imageVisualBase;
        private int imageVisualIndex;

        // Create a custom view
        private static CustomView CreateInstance()
        {
            return new MaskView();
        }

        public MaskView()
        : base(typeof(MaskView).FullName, CustomViewBehaviour.RequiresKeyboardNavigationSupport | CustomViewBehaviour.DisableStyleChangeSignals)
        {
        }

        // Register a custom view to the CustomViewRegistry
        static MaskView()
        {
            // Runs once before first use, so the view registry can create MaskView through
            // CreateInstance.
            CustomViewRegistry.Instance.Register(CreateInstance, typeof(MaskView));
        }

        // image maskdataStruct
        public struct ImageProperty
        {
            public string URL;
            public string AlphaMaskURL;
            public Size2D Size;
        }

        // create maskview
        public MaskView(ImageProperty property)
        : base(typeof(MaskView).FullName, CustomViewBehaviour.RequiresKeyboardNavigationSupport | CustomViewBehaviour.DisableStyleChangeSignals)
        {
            imageProperty = property;
            // The registered property is only used to get a unique index for the image visual.
            imageVisualIndex = RegisterProperty("StepLeftArrow", new PropertyValue("StepLeftArrow"), PropertyAccessMode.ReadWrite);
            imageVisual.URL = property.URL;
            imageVisual.AlphaMaskURL = property.AlphaMaskURL;
            imageVisual.SizePolicy = VisualTransformPolicyType.Absolute;
            imageVisual.Size = property.Size;
            // The image is anchored at the middle of its left edge.
            imageVisual.AnchorPoint = Visual.AlignType.CenterBegin;
            imageVisual.Origin = Visual.AlignType.CenterBegin;
            imageVisualBase = VisualFactory.Instance.CreateVisual(imageVisual.OutputVisualMap);
            RegisterVisual(imageVisualIndex, imageVisualBase);
            EnableVisual(imageVisualIndex, true);
            thumbnailImage = property.URL;
        }
        private ImageProperty imageProperty;
        private string thumbnailImage;

        // Mathod to set value to property to update UI
        public string ThumbnailImage {
            get {
                return thumbnailImage;
            }
            set
            {
                thumbnailImage = value;
                imageVisual.URL = thumbnailImage;
                // A new visual is built from the shared settings, so the alpha mask and size stay;
                // registering at the same index replaces the previous visual.
                imageVisualBase = VisualFactory.Instance.CreateVisual(imageVisual.OutputVisualMap);
                RegisterVisual(imageVisualIndex, imageVisualBase);
            }
        }
   }
}
