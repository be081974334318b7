/*
 * A view that holds an image and, for web addresses, covers the wait with a loading spinner.
 * Setting ResourceUrl hands the path to the image. A value starting with "http" subscribes to the
 * image's ResourcesLoaded event, hides the image and plays the spinner, while any other value
 * counts as loaded at once. The loaded callback then reacts to the image's loading status,
 * removing the spinner and showing the image on both success and failure. Nothing here creates
 * loadableImage, so it has to be assigned before ResourceUrl is set or the view is disposed.
 */
using System;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.NUI;

namespace Com.Quavilor.TV.NotificationApp.UI.Components
{
    internal class LoadableImageContainer : View
    {
        /// <summary>
        /// The spinner exists only while a load is pending. It is released, not just stopped, when
        /// loading ends, and rebuilt for the next remote image.
        /// </summary>
        private Loading loadingCircle = null;
        /// <summary>
        /// Guards against adding or removing the handler twice, so repeated ConnectEvent calls
        /// never double the callbacks.
        /// </summary>
        private bool isResourceLoadedEventSubscribed = false;
        protected ImageView loadableImage = null;
        protected bool isLoadingCirclePlaying = false;
        protected bool isResourceLoaded = false;

        /// <summary>
        /// Constructor
        /// </summary>
        public LoadableImageContainer()
        {

        }

        protected override void Dispose(DisposeTypes type)
        {
            // The handler is detached first, while the image reference is still valid.
            DisconnectEvent();

            loadableImage.ReleaseObject();
            loadableImage = null;

            loadingCircle?.ReleaseObject();
            loadingCircle = null;
            isLoadingCirclePlaying = false;

            base.Dispose(type);
        }

        /// <summary>
        /// Resource path for LoadableImage
        /// </summary>
        public string ResourceUrl
        {
            get
            {
                return GetResourcePath();
            }

            set
            {
                bool isUrl = false;
                if (value != null)
                {
                    // A plain prefix test: both "http" and "https" addresses count as remote, and
                    // any other path, or null, counts as local.
                    isUrl = value.StartsWith("http");
                }

                OnResourceChanged(value, isUrl);
            }
        }

        protected virtual string GetResourcePath()
        {
            return loadableImage.ResourceUrl;
        }

        /// <summary>
        /// Callback function for ResourceLoadingFailed
        /// </summary>
        protected virtual void OnResourceLoadingFailed()
        {
            DisableProgressCircle();
            DisconnectEvent();
        }

        /// <summary>
        /// Callback function for ResourceLoadingCompleted
        /// </summary>
        protected virtual void OnResourceLoadingCompleted()
        {
            DisableProgressCircle();
        }

        /// <summary>
        /// Callback function for ResourceChange
        /// </summary>
        /// <param name="value"> LoadableImageContainer resource URL. </param>
        /// <param name="isUrl"> Flag value whether URL or not.</param>
        protected virtual void OnResourceChanged(string value, bool isUrl)
        {
            // A null value leaves the current image in place but still runs the local branch,
            // which removes any spinner.
            if (value != null)
            {
                loadableImage.SetImage(value);
            }

            if (isUrl)
            {
                NotiLogger.Info("web image");
                ConnectEvent();
                EnableProgressCircle();
            }
            else
            {
                // Local images are treated as loaded immediately, with no wait on the loading
                // event.
                isResourceLoaded = true;
                DisconnectEvent();
                // The spinner is removed only if it is playing. DisableProgressCircle would also
                // return early if there were none.
                if (isLoadingCirclePlaying)
                {
                    DisableProgressCircle();
                }
            }
        }

        /// <summary>
        /// Show LoadingCircle while content is loading
        /// </summary>
        private void EnableProgressCircle()
        {
            NotiLogger.Info("Show loading circle");

            // The spinner is 86 by 86 and centered in the container. It is added once per pending
            // load.
            if (loadingCircle == null)
            {
                loadingCircle = new Loading("C_Loading_WhiteMedium")
                {
                    PivotPoint = PivotPoint.Center,
                    ParentOrigin = ParentOrigin.Center,
                    PositionUsesPivotPoint = true,
                    Size2D = new Size2D(86, 86)
                };
                Add(loadingCircle);
            }

            // The image stays hidden while the spinner plays, and DisableProgressCircle shows it
            // again.
            loadableImage.Hide();
            loadingCircle.Play();
            isLoadingCirclePlaying = true;
        }

        /// <summary>
        /// Hide LoadingCircle
        /// </summary>
        private void DisableProgressCircle()
        {
            NotiLogger.Info("Remove loading circle");

            // With no spinner, the image's visibility is left as it is.
            if (loadingCircle == null)
            {
                return;
            }

            loadableImage.Show();
            loadingCircle.Stop();
            isLoadingCirclePlaying = false;

            // The spinner is released rather than kept, so each new remote load builds a fresh
            // one.
            loadingCircle.ReleaseObject();
            loadingCircle = null;
        }

        /// <summary>
        /// Callback function for ResourceLoaded
        /// </summary>
        /// <param name="sender"> The object who triggered the event is ResourceLoaded. </param>
        /// <param name="e"> The event params. </param>
        private void OnThumbnailResourceLoaded(object sender, EventArgs e)
        {
            NotiLogger.Info("###################### Resources loaded");
            var imageView = sender as ImageView;

            if (imageView != null)
            {
                // Preparing starts the spinner if it is not already playing. Ready and Failed both
                // remove it, and Failed also detaches this handler. Other statuses are ignored.
                switch (imageView.LoadingStatus)
                {
                    case ImageView.LoadingStatusType.Preparing:
                        {
                            if (!isLoadingCirclePlaying)
                            {
                                EnableProgressCircle();
                            }
                            break;
                        }
                    case ImageView.LoadingStatusType.Ready:
                        {
                            OnResourceLoadingCompleted();
                            break;
                        }
                    case ImageView.LoadingStatusType.Failed:
                        {
                            OnResourceLoadingFailed();
                            break;
                        }
                    default:
                        {
                            break;
                        }
                }
            }
            else
            {
                // A sender that is not an ImageView is logged and handled as a failed load.
                NotiLogger.Error($"Failed to get sender. is sender null ? {sender == null} type of sender ? {sender?.GetType()}");
                OnResourceLoadingFailed();
            }
        }

        /// <summary>
        /// Create event listener to track resource loading status
        /// </summary>
        public void ConnectEvent()
        {
            if (!isResourceLoadedEventSubscribed)
            {
                loadableImage.ResourcesLoaded += OnThumbnailResourceLoaded;
                isResourceLoadedEventSubscribed = true;
            }
        }

        /// <summary>
        /// Remove event listener to track resource loading status
        /// </summary>
        private void DisconnectEvent()
        {
            if (isResourceLoadedEventSubscribed)
            {
                loadableImage.ResourcesLoaded -= OnThumbnailResourceLoaded;
                isResourceLoadedEventSubscribed = false;
            }
        }
    }
}
