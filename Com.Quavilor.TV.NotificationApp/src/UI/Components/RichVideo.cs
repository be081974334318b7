/*
 * Shows a rich notification video in a 345x196 container. OnCreate builds the container and, when
 * there is no video info, shows the thumbnail at once. Otherwise it shows a loading circle and,
 * after a one-shot 1000 ms timer, creates a player chosen by the video type and starts it. A
 * 30-second state-check timer runs until the player raises Playing or an error; on timeout the
 * player is torn down and the thumbnail path runs as on error. On Started a canvas is bound to the
 * player's window control; on Playing it is added to mainView and the circle and thumbnail are
 * released.
 */
using Com.Quavilor.TV.NotificationApp.Interfaces;
using Com.Quavilor.TV.NotificationApp.Models;
using Com.Quavilor.TV.NotificationApp.UI.Components;
using Com.Quavilor.TV.NotificationApp.Utils;
using Com.Quavilor.TV.NotificationApp.Video;
using System;
using System.Threading;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.NUI.Binding;
using Tizen.TV.NUI;
using Timer = Tizen.NUI.Timer;

namespace Com.Quavilor.TV.NotificationApp.UI.Components
{
    /// <summary>
    /// RichVideo class
    /// </summary>
    public class RichVideo : RichComponent
    {
        /// <summary>
        /// Milliseconds the player has after StartVideo to raise Playing before the state-check
        /// tick treats the connection as failed; 30000 ms is 30 seconds.
        /// </summary>
        private const int PLAYER_CONNECTION_TIMEOUT_MS = 30000;

        private IVideoPlayer player;
        private NotificationInfo.Video videoInfo;

        private View mainView;
        private VideoCanvasView videoCanvasView;
        private ImageView thumbnailView;

        private TextLabel loadFailedText;
        private Loading loadingCircle;
        /// <summary>
        /// Token source for the awaited start in StartVideo; RemovePlayer cancels it and drops the
        /// reference.
        /// </summary>
        private CancellationTokenSource playCts;
        private Timer prepareVideoTimer;
        private Timer stateCheckTimer;
        private string thumnailUrl;

        /// <summary>
        /// Thumbnail Url
        /// </summary>
        public string ThumbnailUrl {
            get
            {
                return thumnailUrl;
            }
            set
            {
                // A null URL is stored as a single space, so the getter never returns null and
                // ShowThumbnailImage always passes a string to ImageView.
                if (value == null)
                {
                    thumnailUrl = " ";
                }
                else
                {
                    thumnailUrl = value;
                }
            }
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="videoInfo">url of the video</param>
        public RichVideo(NotificationInfo.Video videoInfo)
        {
            // Only stored here; no view exists until Create calls OnCreate, so GetView returns
            // null before that.
            this.videoInfo = videoInfo;
        }

        /// <summary>
        /// Dispose
        /// </summary>
        public override void Dispose()
        {
            NotiLogger.Info("dispose");

            // Stopping the prepare timer first keeps a pending tick from starting a player after
            // teardown.
            UnsetPrepareTimer();

            // RemovePlayer also stops the state-check timer and releases the video canvas, so they
            // need no separate calls here.
            RemovePlayer();
            RemoveThumbnailImage();

            videoInfo = null;
            loadingCircle?.ReleaseObject();
            loadingCircle = null;

            mainView?.ReleaseObject();
            mainView = null;

            base.Dispose();
        }

        /// <summary>
        /// Returns the View object created.
        /// </summary>
        public override View GetView()
        {
            return mainView;
        }

        /// <summary>
        /// Called when the rich image is created.
        /// </summary>
        protected override void OnCreate()
        {
            // Repeated Create calls reuse the existing container.
            if (mainView != null) return;

            /* Create VideoAreaContent view */
            mainView = new View()
            {
                Size2D = new Size2D(345, 196),
                BackgroundColor = new Color(0, 0, 0, 0.25f)
            };

            // Without video info there is nothing to play, so the thumbnail is shown directly;
            // otherwise the loading circle covers the wait until Playing or an error.
            if (videoInfo == null)
            {
                ShowThumbnailImage();
            }
            else
            {
                EnableProgressCircle();
                // The player is not created inside OnCreate; RichArea gets and adds mainView
                // first, and the player starts on the timer tick one second later.
                StartPrepareVideoTimer();
            }
        }

        private void StartPrepareVideoTimer()
        {
            prepareVideoTimer = new Timer(1000);
            prepareVideoTimer.Tick += OnPrepareTimer;
            prepareVideoTimer.Start();
        }

        private void UnsetPrepareTimer()
        {
            if (prepareVideoTimer == null) return;

            prepareVideoTimer.Stop();
            prepareVideoTimer.Tick -= OnPrepareTimer;
            prepareVideoTimer.Dispose();
            prepareVideoTimer = null;
        }

        private bool OnPrepareTimer(object source, Timer.TickEventArgs e)
        {
            StartVideo();

            UnsetPrepareTimer();
            // Returning false stops the timer after this single tick; UnsetPrepareTimer also
            // detaches and disposes it.
            return false;
        }

        /// <summary>
        /// Being async void, any exception from player creation or the awaited start is caught and
        /// logged here, since no caller can observe it.
        /// </summary>
        private async void StartVideo()
        {
            try
            {
                NotiLogger.Info("Uri : " + videoInfo.Uri);

                CreateVideoPlayer();
                // The state-check timer starts before Start is awaited, so the 30 s limit covers
                // the whole connection attempt.
                StartPlayerStateCheckTimer();

                playCts = new CancellationTokenSource();
                // The token lets RemovePlayer cancel a start that is still in progress.
                await player.Start(playCts.Token);
            }
            catch (Exception ex)
            {
                NotiLogger.Error(ex.ToString());
            }
        }

        private void CreateVideoPlayer()
        {
            if (player != null) return;

            // Only the IoT and MM types map to a player class.
            switch(videoInfo.Type)
            {
                case NotificationInfo.Video.VideoType.IoT:
                    player = new IoTVideoPlayer(videoInfo);
                    break;
                case NotificationInfo.Video.VideoType.MM:
                    player = new MMVideoPlayer(videoInfo);
                    break;
            }

            // These three handlers are the same set detached in RemovePlayer before the player is
            // stopped and disposed.
            player.Started += OnPlayerStarted;
            player.Playing += OnPlayerPlaying;
            player.ErrorOccured += OnPlayerErrorOccured;
        }

        private void StartPlayerStateCheckTimer()
        {
            // Keeps a second call from replacing a running timer while its handler is still
            // attached.
            if (stateCheckTimer != null) return;

            stateCheckTimer = new Timer(PLAYER_CONNECTION_TIMEOUT_MS);
            stateCheckTimer.Tick += OnPlayerStateCheckTimerTick;
            stateCheckTimer.Start();
        }

        private void UnsetPlayerStateCheckTimer()
        {
            if (stateCheckTimer == null) return;

            stateCheckTimer.Stop();
            stateCheckTimer.Tick -= OnPlayerStateCheckTimerTick;
            stateCheckTimer.Dispose();
            stateCheckTimer = null;
        }

        /// <summary>
        /// Fires only if Playing or an error has not unset the timer within 30 s of
        /// StartPlayerStateCheckTimer.
        /// </summary>
        private bool OnPlayerStateCheckTimerTick(object source, Timer.TickEventArgs e)
        {
            string reason = "The Connection timeout or the response is not valid";

            NotiLogger.Error(reason);
            UnsetPlayerStateCheckTimer();

            // The player is released before the error path, so the RemovePlayer inside
            // ShowThumbnailImage finds nothing left to release.
            RemovePlayer();

            OnPlayerErrorOccured(reason);

            return false;
        }

        private void OnPlayerStarted()
        {
            NotiLogger.Error("Start");
            
            // Create a video canvas view for attaching player surface.
            CreateVideoCanvasView();
            // The canvas is bound to the player's window control and the control gets the app
            // window's handle, but the canvas is not added to mainView until Playing.
            videoCanvasView.SetPlayer(player.GetVideoWindowControl());
            player.GetVideoWindowControl().SetEcoreWindowHandle(TVWindow.GetWindowHandle(Window.Instance));
        }

        private void OnPlayerPlaying()
        {
            // Playing ends the timeout; the parent check keeps a repeated Playing event from
            // adding the canvas twice.
            UnsetPlayerStateCheckTimer();

            // If the video canvas view has no parent, add. 
            if (videoCanvasView.GetParent() == null)
            {
                mainView.Add(videoCanvasView);
            }

            DisableProgressCircle();
            // Once frames play, the thumbnail is released to leave only the video.
            RemoveThumbnailImage();
        }

        private void OnPlayerErrorOccured(string reason)
        {
            // Runs for both player-reported errors and the timeout tick; showing the thumbnail
            // also removes the player.
            UnsetPlayerStateCheckTimer();
            DisableProgressCircle();
            ShowThumbnailImage();
        }

        /// <summary>
        /// Called when thumbnail image is loaded(success or fail).
        /// </summary>
        /// <param name="sender">ImageView</param>
        /// <param name="e">argument</param>
        private void OnThumbnailImageLoad(object sender, EventArgs e)
        {
            var imageview = sender as ImageView;
            if (imageview == null) return;

            NotiLogger.Info(imageview.LoadingStatus.ToString());

            // Preparing counts as success, so the thumbnail stays shown while loading; only Failed
            // removes it, and any other status is ignored.
            switch (imageview.LoadingStatus)
            {
                case ImageView.LoadingStatusType.Preparing:
                case ImageView.LoadingStatusType.Ready:
                    OnThumbnailLoadSuccess();
                    break;
                case ImageView.LoadingStatusType.Failed:
                    OnThumbnailLoadFail();
                    break;
            }
        }

        private void OnThumbnailLoadSuccess()
        {
            // ShowThumbnailImage reuses the existing view and calls Show on it again.
            ShowThumbnailImage();
        }

        private void OnThumbnailLoadFail()
        {
            // Removing the view also detaches this load handler.
            RemoveThumbnailImage();
            DrawNotAvailableText();
        }

        /// <summary>
        /// Show the thumbnail image.
        /// </summary>
        private void ShowThumbnailImage()
        {
            NotiLogger.Info("show image " + ThumbnailUrl);

            // The view is created hidden and added to mainView once; later calls only show it
            // again.
            if (thumbnailView == null)
            {
                NotiLogger.Info("Create Image");

                /* Create thumbnail imagr view */
                thumbnailView = new ImageView(ThumbnailUrl)
                {
                    PivotPoint = PivotPoint.Center,
                    ParentOrigin = ParentOrigin.Center,
                    PositionUsesPivotPoint = true,
                    MaximumSize = new Size2D(345, 196),
                    SizeScalePolicy = SizeScalePolicyType.FitWithAspectRatio,
                };
                // ResourcesLoaded reports both success and failure, which OnThumbnailImageLoad
                // tells apart by LoadingStatus.
                thumbnailView.ResourcesLoaded += OnThumbnailImageLoad;

                /* Thumbnail image is not shown by default, initial */
                thumbnailView.Hide();

                /* Add Image view to 'mainView' */
                mainView.Add(thumbnailView);
            }

            // Removing the player here keeps video and thumbnail from being shown together.
            RemovePlayer();

            RemoveNotAvailableVideoText();
            thumbnailView.Show();
        }

        /// <summary>
        /// Release the thumbnail image view.
        /// </summary>
        private void RemoveThumbnailImage()
        {
            if (thumbnailView == null) return;

            // Detaching before release keeps a late load event from reaching a released view.
            thumbnailView.ResourcesLoaded -= OnThumbnailImageLoad;

            thumbnailView.ReleaseObject();
            thumbnailView = null;
        }

        /// <summary>
        /// Draw the 'Video not available' with ImageView.
        /// </summary>
        private void DrawNotAvailableText()
        {

        }

        private void RemoveNotAvailableVideoText()
        {
            loadFailedText?.ReleaseObject();
        }

        /// <summary>
        /// Release video player
        /// </summary>
        private void RemovePlayer()
        {
            UnsetPlayerStateCheckTimer();

            // Cancelling before Stop and Dispose lets the awaited Start in StartVideo see the
            // token cancelled.
            playCts?.Cancel();
            playCts = null;

            if (player != null)
            {
                player.ErrorOccured -= OnPlayerErrorOccured;
                player.Started -= OnPlayerStarted;
                player.Playing -= OnPlayerPlaying;
                player.Stop();

                player.Dispose();
                player = null;
            }

            // The canvas is released with the player because it was bound to that player's window
            // control.
            videoCanvasView?.ReleaseObject();
            videoCanvasView = null;
        }

        private void CreateVideoCanvasView()
        {
            if (videoCanvasView != null) return;

            // Create a video canvas view for attaching player surface.
            videoCanvasView = new VideoCanvasView()
            {
                Size2D = new Size2D(345, 196),
                SizeScalePolicy = SizeScalePolicyType.FitWithAspectRatio
            };
        }

        /// <summary>
        /// Create the Video loading progress circle. 
        /// </summary>
        private void EnableProgressCircle()
        {
            NotiLogger.Info("Show loading circle");

            if (loadingCircle == null)
            {
                // The circle is created and added once; Play runs on every call, including when it
                // already exists.
                loadingCircle = new Loading("C_Loading_WhiteMedium")
                {
                    PivotPoint = PivotPoint.Center,
                    ParentOrigin = ParentOrigin.Center,
                    PositionUsesPivotPoint = true,
                    Size2D = new Size2D(86, 86),
                };

                mainView.Add(loadingCircle);
            }

            loadingCircle.Play();
        }

        /// <summary>
        /// Release the 'Loading Circle'.
        /// </summary>
        private void DisableProgressCircle()
        {
            NotiLogger.Info("Remove loading circle");

            // Returns early if already released, so both the Playing and error paths can call it.
            if (loadingCircle == null) return;

            loadingCircle.Stop();
            loadingCircle.ReleaseObject();
            loadingCircle = null;
        }
    }
}
