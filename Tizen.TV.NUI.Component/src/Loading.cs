using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.NUI
{
    /// <summary>
    /// A loading indicator: a frame sequence played in a loop from Play until Stop.
    /// </summary>
    public class Loading : Control
    {
        /// <summary>
        /// The attributes of a loading indicator: its frames and their rate.
        /// </summary>
        public class Attributes : Control.Attributes
        {
            public string[] ImageArray = null;
            public int? FPS = null;

            public Attributes() : base()
            {
            }

            public Attributes(Attributes attrs) : base(attrs)
            {
                if (attrs == null)
                {
                    return;
                }

                ImageArray = attrs.ImageArray?.Clone() as string[];
                FPS = attrs.FPS;
            }

            public override Control.Attributes Clone()
            {
                return new Attributes(this);
            }
        }

        private ImageView image = null;
        private FrameAnimation frameAni = null;
        private bool playRequested = false;

        public Loading() : this((Attributes)null)
        {
        }

        public Loading(Attributes attrs) : base(attrs, "Loading")
        {
            Initialize();
        }

        public Loading(string style) : base(style, "Loading")
        {
            Initialize();
        }

        /// <summary>
        /// The frames, replaced by the attributes given later.
        /// </summary>
        public string[] ImageArray
        {
            get
            {
                return frameAni.ImageArray;
            }
            set
            {
                frameAni.ImageArray = value;
            }
        }

        public int FPS
        {
            get
            {
                return frameAni.FPS;
            }
            set
            {
                frameAni.FPS = value;
            }
        }

        /// <summary>
        /// Starts the loop. A Play before the frames are known starts it when they come.
        /// </summary>
        public void Play()
        {
            playRequested = true;
            frameAni.Play();
        }

        public void Stop()
        {
            playRequested = false;
            frameAni.Stop();
        }

        protected override void OnUpdate(Control.Attributes attrs)
        {
            Attributes newAttrs = attrs as Attributes;
            if (newAttrs == null)
            {
                return;
            }

            if (newAttrs.ImageArray != null)
            {
                frameAni.ImageArray = newAttrs.ImageArray;
                if (image.ResourceUrl == null || image.ResourceUrl.Length == 0)
                {
                    image.ResourceUrl = newAttrs.ImageArray.Length > 0 ? newAttrs.ImageArray[0] : "";
                }
            }
            if (newAttrs.FPS.HasValue)
            {
                frameAni.FPS = newAttrs.FPS.Value;
            }
            if (playRequested && !frameAni.IsPlaying)
            {
                frameAni.Play();
            }
        }

        protected override void Dispose(DisposeTypes type)
        {
            if (disposed)
            {
                return;
            }

            if (type == DisposeTypes.Explicit)
            {
                if (frameAni != null)
                {
                    frameAni.Stop();
                    frameAni.Detach();
                    frameAni = null;
                }
                if (image != null)
                {
                    Remove(image);
                    image.Dispose();
                    image = null;
                }
            }
            base.Dispose(type);
        }

        private void Initialize()
        {
            image = new ImageView
            {
                WidthResizePolicy = ResizePolicyType.FillToParent,
                HeightResizePolicy = ResizePolicyType.FillToParent,
                PositionUsesPivotPoint = true,
                ParentOrigin = Tizen.NUI.ParentOrigin.Center,
                PivotPoint = Tizen.NUI.PivotPoint.Center,
                Name = "LoadingImage",
            };
            Add(image);

            frameAni = new FrameAnimation();
            frameAni.Attach(image);
            frameAni.Looping = true;
            Focusable = false;
        }
    }
}
