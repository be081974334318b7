using Com.Quavilor.TV.NotificationApp.Models;
using Com.Quavilor.TV.NotificationApp.Utils;
using Tizen.NUI;
using Tizen.NUI.Binding;
using Tizen.NUI.BaseComponents;
using Tizen.NUI.Components;

namespace Com.Quavilor.TV.NotificationApp.UI.Components
{
    /// <summary>
    /// RichImage class
    /// </summary>
    public class RichImage : RichComponent
    {
        ImageView thumbnail;              // Thumbnail of RichNotification
        private string thumbnailUrl = null;

        /// <summary>
        /// Constructor of RichImage
        /// </summary>
        /// <param name="url">image url</param>
        public RichImage(string url)
        {
            // At construction the image view does not exist yet, so only the stored URL is set.
            ThumbnailUrl = url;
        }

        /// <summary>
        /// Gets and sets the URL of thumbnail image.
        /// </summary>
        public string ThumbnailUrl
        {
            get
            {
                return thumbnailUrl;
            }
            set
            {
                thumbnailUrl = value;
                // After creation a URL change is also pushed to the live image view so it reloads.
                if (thumbnail != null)
                {
                    thumbnail.ResourceUrl = value;
                }
            }
        }

        /// <summary>
        /// Dispose
        /// </summary>
        public override void Dispose()
        {
            // GetView returns null again after disposal.
            thumbnail?.ReleaseObject();
            thumbnail = null;

            base.Dispose();
        }

        /// <summary>
        /// Returns the View object created.
        /// </summary>
        public override View GetView()
        {
            return thumbnail;
        }

        /// <summary>
        /// Called when the rich image is created.
        /// </summary>
        protected override void OnCreate()
        {
            CreateImageView();
        }

        /// <summary>
        /// Create the Image View.
        /// </summary>
        private void CreateImageView()
        {
            // The image view is created once; later calls keep the existing view.
            if (thumbnail != null) return;

            /* Create thumbnail imagr view */
            thumbnail = new ImageView(ThumbnailUrl)
            {
                PivotPoint = PivotPoint.Center,
                ParentOrigin = ParentOrigin.Center,
                MaximumSize = new Size2D(345, 196),
                SizeScalePolicy = SizeScalePolicyType.FitWithAspectRatio,
                PositionUsesPivotPoint = true
            };
            // Applies the layout direction from the shared style to the image.
            Style.SetUIDirection(thumbnail);
        }
    }
}
