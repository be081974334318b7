/*
 * An image tile that overlays a video player while its accelerator page is visible. BindData reads
 * a video URL from the bound element's UI extension. When the attached AcceleratorBridge reports
 * the page shown, a one-second timer calls PlayVideo. PlayVideo goes through BindVideoUrl, which
 * creates, retargets or removes the FSVideoView as the URL requires, and then through
 * StartVideoPlay, which waits for preparation and a start delay before playing. Three cancellation
 * token sources for play, resume and stop let a newer request cancel an older one. AttachToBridge
 * must run before UnbindData, which unsubscribes from the bridge.
 */
using System;
using System.Threading.Tasks;
using System.Threading;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Multimedia;
using Tizen.TV.NUI;
using Newtonsoft.Json.Linq;
using Timer = Tizen.NUI.Timer;

namespace Tizen.Tv.App.FirstScreen.Presentation.NUI
{
    internal class VideoTileView : AcceleratorImageView
    {
        /// <summary>
        /// Created lazily and set to null on removal; async paths check it again after awaits
        /// because it can be removed while they wait.
        /// </summary>
        private FSVideoView videoView;
        private AcceleratorBridge bridge;
        private View remindView;
        /// <summary>
        /// Guards the current prepare-and-play sequence; cancelling it aborts that sequence.
        /// </summary>
        private CancellationTokenSource playVideoCts;
        /// <summary>
        /// Holds the current stop request; UpdateVideoVisibility reads a non-null value as already
        /// stopped.
        /// </summary>
        private CancellationTokenSource stopVideoCts;
        /// <summary>
        /// Guards the one-second delay used when resuming from Paused.
        /// </summary>
        private CancellationTokenSource pauseVideoCts;
        private string videoUrl;
        /// <summary>
        /// Last value reported by bridge.IsAcceleratorVisible; PlayVideo plays only while it is
        /// true.
        /// </summary>
        private bool videoVisible = false;
        private Timer playVideoTimer = null;
        private Timer selectVideoTimer = null;

        public VideoTileView() : base()
        {
            remindView = new View();
        }

        private void CreateVideoViewIfNotExists()
        {
            if (this.videoView == null)
            {
                videoView = new FSVideoView();
                videoView.PlayBackCompleted += OnVideoPlayCompleted;
                videoView.WidthResizePolicy = ResizePolicyType.FillToParent;
                videoView.HeightResizePolicy = ResizePolicyType.FillToParent;
                this.Add(videoView);
                // Keeps the video above the image content of the base view.
                videoView.RaiseToTop();
            }
        }

        private async Task RemoveVideoViewIfExists()
        {
            var existingVideoView = this.videoView;
            // The field is cleared before awaiting Stop, so code running during that await sees no
            // view and returns early.
            this.videoView = null;

            playVideoCts?.Cancel();
            playVideoCts = null;
            if (existingVideoView != null)
            {
                await existingVideoView.Stop().ConfigureAwait(true);
                existingVideoView.PlayBackCompleted -= OnVideoPlayCompleted;

                DisposeAndErase(ref existingVideoView);
            }
        }

        internal override View GetRemindView()
        {
            return remindView;
        }

        private bool PlayVideoTimerTick(object source, Timer.TickEventArgs e)
        {
            Logger.Debug("PlayVideoTimer ticked");
            PlayVideo();
            // Returning false stops the timer after this tick, so each Start gives a single
            // delayed play.
            return false;
        }

        private bool SelectVideoTimerTick(object source, Timer.TickEventArgs e)
        {
            Logger.Debug("SelectVideoTimer ticked");
            // Shows the canvas again three seconds after UpdateCanvasOnSelected hid it.
            videoView?.UpdateCanvasVisibility(true);
            return false;
        }

        private async Task PlayVideo()
        {
            // Binding first ensures the view exists with the current URL; an empty URL removes the
            // view, and nothing plays.
            await BindVideoUrl().ConfigureAwait(true);
            Logger.Debug($"Try to play video, {videoView != null}, {videoVisible}, url = {videoUrl}");
            if (videoView != null && videoVisible)
            {
                await StartVideoPlay().ConfigureAwait(true);
            }
        }

        public async override void DisposeItem()
        {
            // Stopping the timer before the awaited removal keeps later ticks from calling
            // PlayVideo; as an async void method, callers do not wait for the removal or
            // base.DisposeItem.
            if (playVideoTimer != null)
            {
                playVideoTimer.Stop();
                playVideoTimer.Dispose();
                playVideoTimer = null;
            }
            await RemoveVideoViewIfExists().ConfigureAwait(true);
            DisposeAndErase(ref remindView);

            base.DisposeItem();
        }

        public override void BindData(TileViewModel data)
        {
            base.BindData(data);

            // Data without an extension gives no URL, so the tile plays no video.
            var extension = data.CurrentElement.UiExtension?.ToObject<Extension>();
            videoUrl = extension?.videoUrl;
        }

        private async Task BindVideoUrl()
        {
            // A matching URL means no change; for example, a null URL with no view returns here
            // without calling removal.
            if (videoUrl == videoView?.VideoUrl)
            {
                return;
            }

            if (string.IsNullOrWhiteSpace(videoUrl))
            {
                await RemoveVideoViewIfExists().ConfigureAwait(true);
                return;
            }

            CreateVideoViewIfNotExists();
            await videoView.SetVideoUrl(videoUrl).ConfigureAwait(true);
        }

        /// <summary>
        /// Target of the JSON UI extension; the field maps to the extension's videoUrl key.
        /// </summary>
        private class Extension
        {
            public string videoUrl;
        }

        private async void OnVideoPlayCompleted()
        {
            if (videoView != null)
            {
                // The end of playback is handled like a pause: pending play is cancelled, the play
                // timer is stopped and the player is stopped.
                await PauseVideoPlay().ConfigureAwait(true);
            }
        }

        private async Task StartVideoPlay()
        {
            if (string.IsNullOrWhiteSpace(videoView.VideoUrl))
                return;

            Logger.Debug($"VideoTileView.StartVideoPlay");
            // From Paused, the resume path keeps playVideoCts and waits 1 s under a new
            // pauseVideoCts; otherwise a fresh playVideoCts replaces the old one and the wait is 2
            // s.
            var isPausedState = videoView.GetPlayerState() == PlayerState.Paused; //current state

            //set CancellationToken according to current state and cancel the other one
            pauseVideoCts?.Cancel();
            if (!isPausedState)
            {
                pauseVideoCts = null;
                playVideoCts?.Cancel();
                playVideoCts = new CancellationTokenSource();
            }
            else
            {
                pauseVideoCts = new CancellationTokenSource();
            }
            //always cancel current
            stopVideoCts?.Cancel();
            // Clearing this tells UpdateVideoVisibility that the player is no longer stopped, so
            // hiding the page will stop it.
            stopVideoCts = null;

            var cancellationToken = playVideoCts.Token;
            try
            {
                // only after 2 seconds, reset video if the video focus leave then restore
                Task resumeDelayTask = isPausedState ? Task.Delay(1000, pauseVideoCts.Token) : Task.Delay(2000, cancellationToken);
                Task prepareTask = videoView.AwaitPrepareIfNeeded();

                // Together with the next line, this waits for any pending prepare while the delay
                // keeps running. For example, if the pending prepare ends at 500 ms, Prepare runs
                // during the remaining 1500 ms and Play starts once both finish.
                await Task.WhenAny(resumeDelayTask, prepareTask).ConfigureAwait(true);
                await prepareTask.ConfigureAwait(true);

                //if video view has been removed during current await
                if (videoView == null)
                {
                    Logger.Error($"videoView has been removed, no need try preparing now");
                    return;
                }

                Task prepareVideoTask = videoView.Prepare(cancellationToken);
                // If either token was cancelled, this throws OperationCanceledException into the
                // catch below.
                await Task.WhenAll(prepareVideoTask, resumeDelayTask).ConfigureAwait(true);

                //if not canceled by pause, just clear the token
                pauseVideoCts = null;

                if (videoView != null)
                {
                    //If previous prepare is cancelled, current Play should also be cancelled
                    Task playTask = videoView.Play(cancellationToken);
                    await playTask.ConfigureAwait(true);
                    playTask = null;
                }
                else
                {
                    Logger.Error($"Video view is removed during current prepare!");
                }

                resumeDelayTask = null;
                prepareTask = null;
                prepareVideoTask = null;
            }
            catch (OperationCanceledException)
            {
                // A cancelled resume leaves the player in its current state.
                if(isPausedState)
                {
                    Logger.Debug("Player is paused and not restarted.");
                    return;
                }
                //If some one cancel my task, I sould cancel myself
                if (playVideoCts?.Token == cancellationToken)
                {
                    Logger.Debug("Cancelled previous Play.");
                    await InvokeCancelableStop().ConfigureAwait(true);
                }
                else
                {
                    Logger.Debug("Player another video, but not stop previous one.");
                }
            }
        }

        private async Task PauseVideoPlay()
        {
            Logger.Debug($"VideoTileView.PauseVideoPlay");
            playVideoCts?.Cancel();
            // Stopping the timer keeps a pending tick from restarting playback.
            playVideoTimer?.Stop();

            await InvokeCancelableStop().ConfigureAwait(true);
        }

        private async Task InvokeCancelableStop()
        {
            if (videoView == null)
            {
                return;
            }
            // A new stop cancels any stop still in progress; that cancellation is logged and
            // swallowed.
            stopVideoCts?.Cancel();
            stopVideoCts = new CancellationTokenSource();

            try
            {
                await videoView.Stop(stopVideoCts.Token).ConfigureAwait(true);
            }
            catch (OperationCanceledException)
            {
                Logger.Debug("Cancelled previous Stop");
            }
        }

        public override void AttachToBridge(LinearBridge linearBridge)
        {
            // Only an AcceleratorBridge provides the page visibility and selection events this
            // tile depends on.
            if (linearBridge is AcceleratorBridge acceleratorBridge)
            {
                this.bridge = acceleratorBridge;
                bridge.AcceleratorPageVisibilityChanged += UpdateVideoVisibility;
                bridge.FocusedItemSelected += UpdateCanvasOnSelected;
            }
            else
            {
                throw new Exception("Can't use VideoTileView not in accelerator bridge");
            }
        }

        private async void UpdateVideoVisibility()
        {
            var oldVisible = this.videoVisible;
            this.videoVisible = bridge?.IsAcceleratorVisible() ?? false;

            // Only a change in visibility is acted on; repeated events with the same value are
            // ignored.
            if (oldVisible == this.videoVisible)
                return;

            if(videoVisible)
            {
                Logger.Debug("VideoTileView AcceleratorShown");

                if (playVideoTimer == null)
                {
                    // The timer is created once and reused; each Start schedules a play one second
                    // later.
                    playVideoTimer = new Timer(1000);
                    playVideoTimer.Tick += PlayVideoTimerTick;
                }
                playVideoTimer.Start();
            }
            else
            {
                Logger.Debug("VideoTileView AcceleratorHidden");

                playVideoTimer?.Stop();
                selectVideoTimer?.Stop();
                if (videoView == null)
                {
                    return;
                }

                playVideoCts?.Cancel();
                playVideoCts = null;
                pauseVideoCts?.Cancel();
                pauseVideoCts = null;

                // A stop issued by InvokeCancelableStop and not cleared by a later StartVideoPlay
                // makes a second stop unnecessary.
                if (stopVideoCts != null)
                {
                    Logger.Debug("Video has been stopped before, no need to stop again.");
                    return;
                }

                await videoView.Stop().ConfigureAwait(true);
            }
        }

        internal async void UpdateCanvasOnFocusChange()
        {
            Logger.Debug($"Try to update canvas visibility, video playing state is {IsVideoPlaying()}");

            if (videoView == null)
            {
                Logger.Debug("Video view is null.");
                return;
            }
            var playerState = videoView.GetPlayerState();

            if (!videoVisible)
            {
                Logger.Debug("AD preview is hiden");
                return;
            }

            if (GUIDef.TIZEN_LITE_FLAG && IsVideoPlaying())
            {
                Logger.Debug("In Lite case, do nothing if video is playing.");
                return;
            }
            // Restart is skipped when the player is neither playing nor paused and this tile holds
            // focus.
            if (playerState != PlayerState.Playing && playerState != PlayerState.Paused && this.Focused)
            {
                Logger.Debug("Focus out from video view, no need to restart play.");
                return;
            }
            playVideoTimer?.Stop();
            // Pausing first makes StartVideoPlay take the resume path with its 1 s delay instead
            // of 2 s.
            await videoView.Pause();
            await this.PlayVideo().ConfigureAwait(true);
        }

        private void UpdateCanvasOnSelected()
        {
            Logger.Debug($"Try to update canvas when focused item selected, video playing state is {IsVideoPlaying()}");
            if (IsVideoPlaying())
            {
                // The canvas is hidden while playing after a selection; the three-second timer is
                // reused across selections.
                videoView.UpdateCanvasVisibility(false);
                if (selectVideoTimer == null)
                {
                    selectVideoTimer = new Timer(3000);
                    selectVideoTimer.Tick += SelectVideoTimerTick;
                }
                selectVideoTimer.Start();
            }
        }

        internal bool IsVideoPlaying()
        {
            // False when no video view exists.
            return videoView?.GetPlayerState() == PlayerState.Playing;
        }

        public override async void UnbindData()
        {
            // Requires a prior AttachToBridge, because bridge is used here without a null check.
            bridge.AcceleratorPageVisibilityChanged -= UpdateVideoVisibility;
            bridge.FocusedItemSelected -= UpdateCanvasOnSelected;
            bridge = null;
            playVideoTimer?.Stop();

            base.UnbindData();

            // Because the method is async void, the caller returns before the view is removed.
            await RemoveVideoViewIfExists().ConfigureAwait(true);
        }
    }
}
