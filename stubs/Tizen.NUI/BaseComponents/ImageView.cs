// Stands in for the TV platform: the UI toolkit's image view, keeping its URL and image properties (loads nothing).
using System;

namespace Tizen.NUI.BaseComponents
{
    public class ImageView : View
    {
        public class ResourceReadyEventArgs : EventArgs
        {
            public ImageView ImageView { get; set; }
        }

        public class ResourceLoadedEventArgs : EventArgs
        {
            public ResourceLoadingStatusType Status { get; set; }
        }

        public enum LoadingStatusType
        {
            Preparing,
            Ready,
            Failed,
        }

        string resourceUrl = "";
        PropertyMap image = new PropertyMap();

        public event EventHandler<ResourceReadyEventArgs> ResourceReady;
        public event EventHandler<ResourceLoadedEventArgs> ResourceLoaded;

        public ImageView()
        {
        }

        public ImageView(string url)
        {
            ResourceUrl = url;
        }

        internal ImageView(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn)
        {
        }

        /// <summary>Setting a URL reports the resource ready on the main loop, as the platform does once loaded.</summary>
        public string ResourceUrl
        {
            get => resourceUrl;
            set
            {
                resourceUrl = value ?? "";
                image = new PropertyMap().Add(Visual.Property.Type, new PropertyValue((int)Visual.Type.Image)).Add(ImageVisualProperty.URL, new PropertyValue(resourceUrl));
                if (resourceUrl.Length > 0)
                    Tizen.StandIn.MainLoop.Post(() =>
                    {
                        if (IsDisposed)
                            return;
                        ResourceReady?.Invoke(this, new ResourceReadyEventArgs { ImageView = this });
                        ResourceLoaded?.Invoke(this, new ResourceLoadedEventArgs { Status = ResourceLoadingStatusType.Ready });
                        EmitResourcesLoaded();
                    });
            }
        }

        public string ResourceURL
        {
            get => ResourceUrl;
            set => ResourceUrl = value;
        }

        public PropertyMap Image
        {
            get => image;
            set
            {
                image = value ?? new PropertyMap();
                string url = null;
                image.Find(ImageVisualProperty.URL)?.Get(out url);
                if (url != null)
                    resourceUrl = url;
            }
        }

        public void SetImage(string url) => ResourceUrl = url;

        public Rectangle Border { get; set; } = new Rectangle(0, 0, 0, 0);

        public bool BorderOnly { get; set; }

        public bool SynchronosLoading { get; set; }

        public string AlphaMaskURL { get; set; }

        public int DesiredWidth { get; set; }

        public int DesiredHeight { get; set; }

        public void Reload()
        {
        }

        public void Play()
        {
        }

        public void Pause()
        {
        }

        public void Stop()
        {
        }

        /// <summary>Nothing is loaded here: an image with a URL reads as ready, one without as preparing.</summary>
        public LoadingStatusType LoadingStatus => resourceUrl.Length > 0 ? LoadingStatusType.Ready : LoadingStatusType.Preparing;

        public override string ToString() => base.ToString() + " " + resourceUrl;
    }
}
