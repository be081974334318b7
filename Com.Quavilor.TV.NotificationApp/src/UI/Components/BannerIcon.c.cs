using System.IO;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Com.Quavilor.TV.NotificationApp.UI.Components
{
    /// <summary>
    /// Icon shown in the banner, drawn over a circular background.
    /// </summary>
    class BannerIcon : LoadableImageContainer
    {
        /// <summary>
        /// Background image of the icon.
        /// </summary>
        private ImageView iconBg = null;

        /// <summary>
        /// Constructor
        /// </summary>
        public BannerIcon()
        {
            iconBg = new ImageView
            {
                PivotPoint = PivotPoint.Center,
                ParentOrigin = ParentOrigin.Center,
                PositionUsesPivotPoint = true,
                ResourceUrl = Resource.Banner.BgIconCircle
            };
            // Added first so the icon added after it draws on top of the circle.
            Add(iconBg);

            loadableImage = new ImageView
            {
                PivotPoint = PivotPoint.Center,
                ParentOrigin = ParentOrigin.Center,
                PositionUsesPivotPoint = true,
                SizeScalePolicy = SizeScalePolicyType.FitWithAspectRatio,
                MaximumSize = new Size2D(163, 136)
            };

            Add(loadableImage);
        }

        /// <summary>
        /// Dispose function when destroying instance
        /// </summary>
        /// <param name="type">dispose type parameter</param>
        protected override void Dispose(DisposeTypes type)
        {
            iconBg.ReleaseObject();
            iconBg = null;

            base.Dispose(type);
        }

        /// <summary>
        /// Handle the resource change event.
        /// </summary>
        /// <param name="value">The changed resource path.</param>
        /// <param name="isURL">True if provided resource path is URL. False otherwise.</param>
        protected override void OnResourceChanged(string value, bool isURL)
        {
            NotiLogger.Info("value : " + value);

            if (loadableImage == null)
            {
                NotiLogger.Error("null");
                // The base constructor path must have created loadableImage before any resource
                // event arrives.
                throw new System.NullReferenceException("loadableImage is null");
            }

            // URLs go straight to the base. A local path that is null or missing is replaced by
            // the default icon, which is handed to the base and not set here.
            if (isURL == false)
            {
                if (value != null && File.Exists(value))
                {
                    loadableImage.ResourceUrl = value;
                }
                else
                {
                    value = Resource.Banner.IconDefault;
                }
            }

            base.OnResourceChanged(value, isURL);
        }

        /// <summary>
        /// Handle the loading failed event.
        /// </summary>
        protected override void OnResourceLoadingFailed()
        {
            if (loadableImage == null)
            {
                NotiLogger.Error("null");
                throw new System.NullReferenceException("loadableImage is null");
            }

            NotiLogger.Info("Failed to load. Display default icon");
            // Set before the base runs so the failure handling already sees the default icon in
            // place.
            loadableImage.ResourceUrl = Resource.Banner.IconDefault;
            base.OnResourceLoadingFailed();
        }

        /// <summary>
        /// Handle the loading completed event.
        /// </summary>
        protected override void OnResourceLoadingCompleted()
        {
            NotiLogger.Info("Completed");
            base.OnResourceLoadingCompleted();
        }
    }
}
