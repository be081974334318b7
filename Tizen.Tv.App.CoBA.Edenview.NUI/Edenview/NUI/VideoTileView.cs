/*
 * Shows a tile that can play a video over its image, taking the URL and hover mode from the
 * element's UI extension. The video child view is created only when a URL is played, and it is
 * removed when the URL is blank or the item is unbound or disposed. Events from an
 * AcceleratorBridge drive playback: non-hover tiles play when the accelerator page becomes
 * visible, while hover tiles start from a 100 ms timer on focus and pause when focus leaves. Three
 * cancellation sources coordinate overlapping play, resume and stop requests. The paused flag
 * records a pause made through PauseAndResume.
 */
using System;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Tizen.NUI;
using Tizen.TV.NUI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;
using Tizen.Uix.Tts;
using Tizen.Multimedia;
using Tizen.NUI.BaseComponents;
using Object = Tizen.TV.Service.CoBA.Common.FSEventManager.Object;

namespace Tizen.Tv.App.CoBA.Edenview.NUI
{
    class VideoTileView : AcceleratorImageView
    {
        /// <summary>
        /// Shape of the UI extension JSON; the field names match its keys.
        /// </summary>
        private class Extension
        {
            public string videoUrl;

            /// <summary>
            /// Hover mode is on only when this value is exactly "1".
            /// </summary>
            public string on_hover;
        }

        private FSVideoView videoView;

        private AcceleratorBridge bridge;

        private View remindView;

        /// <summary>
        /// Cancels a fresh play; StartVideoPlay compares its token with this source to tell whether
        /// a cancellation hit the current play or one already replaced.
        /// </summary>
        private System.Threading.CancellationTokenSource playVideoCts;

        /// <summary>
        /// Non-null once a stop has been issued; UpdateVideoVisibility treats that as the video
        /// already being stopped, and StartVideoPlay clears it.
        /// </summary>
        private System.Threading.CancellationTokenSource stopVideoCts;

        /// <summary>
        /// Set while a resume of a paused player waits out its 1000 ms delay, so a later play or
        /// hide can cancel that wait.
        /// </summary>
        private System.Threading.CancellationTokenSource pauseVideoCts;

        private string videoUrl;

        private bool videoVisible = false;

        private bool onHover = false;

        private Timer playVideoTimer = null;

        private Timer selectVideoTimer = null;

        /// <summary>
        /// Set by PauseAndResume; it stops an already queued Play from starting.
        /// </summary>
        private bool paused = false;

        public VideoTileView()
        {
            remindView = new View();
        }

        private void CreateVideoViewIfNotExists()
        {
            if (videoView == null)
            {
                videoView = new FSVideoView();
                videoView.PlayBackCompleted += OnVideoPlayCompleted;
                videoView.WidthResizePolicy = ResizePolicyType.FillToParent;
                videoView.HeightResizePolicy = ResizePolicyType.FillToParent;

                this.Add(videoView);
                // Raised above the tile's other children so the video covers the image.
                videoView.RaiseToTop();
            }
        }

        private async Task RemoveVideoViewIfExists()
        {
            var existingVideoView = videoView;
            // Cleared before any await so that StartVideoPlay's checks see the view as gone while
            // the old player is still stopping.
            videoView = null;
            playVideoCts?.Cancel();
            playVideoCts = null;
            if (existingVideoView != null)
            {
                await existingVideoView.Stop();
                existingVideoView.PlayBackCompleted -= OnVideoPlayCompleted;
                DisposeAndErase(ref existingVideoView);
            }
        }

        internal override View GetRemindView()
        {
            return remindView;
        }

        /// <summary>
        /// Returning false stops the NUI timer, so each Start gives a single tick.
        /// </summary>
        private bool PlayVideoTimerTick(object source, Timer.TickEventArgs e)
        {
            FSLogger.Debug("PlayVideoTimer ticked");
            paused = false;
            // The hover delay has already passed, so play starts without the timer flag; the task
            // is not awaited.
            PlayVideo(false);
            return false;
        }

        private bool SelectVideoTimerTick(object source, Timer.TickEventArgs e)
        {
            FSLogger.Debug("SelectVideoTimer ticked");
            // Restores the canvas that UpdateCanvasOnSelected hid, three seconds after selection.
            videoView?.UpdateCanvasVisibility(true);
            return false;
        }

        private async Task PlayVideo(bool playWithTimer = true)
        {
            await BindVideoUrl();
            FSLogger.Debug($"Try to play video, {videoView != null}, {videoVisible}, url = {videoUrl}");
            // Plays only when a view exists for a non-blank URL and the accelerator page is
            // visible.
            if (videoView != null && videoVisible)
            {
                await StartVideoPlay(playWithTimer);
            }
        }

        public override async void DisposeItem()
        {
            if (playVideoTimer != null)
            {
                playVideoTimer.Stop();
                playVideoTimer.Dispose();
                playVideoTimer = null;
            }

            // The video view is fully removed before remindView and the base item are disposed.
            await RemoveVideoViewIfExists();
            DisposeAndErase(ref remindView);
            base.DisposeItem();
        }

        public override void BindData(TileViewModel data)
        {
            base.BindData(data);
            // A missing extension leaves videoUrl null and hover mode off.
            var e = data.CurrentElement.UiExtension?.ToObject<Extension>();
            videoUrl = e?.videoUrl;
            onHover = e?.on_hover == "1";
            FSLogger.Debug($"onHover={onHover}, on_hover={e?.on_hover}");
        }

        private async Task BindVideoUrl()
        {
            // The same URL, including both being null when no view exists, means there is nothing
            // to rebind.
            if (videoUrl == videoView?.VideoUrl)
            {
                return;
            }

            if (string.IsNullOrWhiteSpace(videoUrl))
            {
                await RemoveVideoViewIfExists();
                return;
            }

            CreateVideoViewIfNotExists();
            await videoView.SetVideoUrl(videoUrl);
        }

        private async void OnVideoPlayCompleted()
        {
            if (videoView != null)
            {
                // A finished video is handled like a pause: any pending play is cancelled, the
                // hover timer stopped and the player stopped.
                await PauseVideoPlay();
            }
        }

        public override void OnFocused(TileViewModel tile, TtsPlayer.Mode ttsMode, int groupCount = 0, TileViewModel groupTile = null, string buttonText = null)
        {
            FSLogger.Debug("OnFocused " + tile?.Tile?.ID);
            base.OnFocused(tile, ttsMode, groupCount, groupTile, buttonText);
            if (onHover)
            {
                // A tile that is already playing is left alone; otherwise one timer is reused
                // across focus changes.
                if (!IsVideoPlaying())
                {
                    if (playVideoTimer == null)
                    {
                        playVideoTimer = new Timer(100);
                        playVideoTimer.Tick += PlayVideoTimerTick;
                    }

                    playVideoTimer.Start();
                }
            }
        }

        public override async void OnUnfocused(TileViewModel tile, bool selected = false)
        {
            FSLogger.Debug($"OnUnfocused {tile?.Tile?.ID}, selected = {selected}");
            base.OnUnfocused(tile, selected);
            if (onHover)
            {
                // Stopping the timer drops a play still waiting within 100 ms of focus.
                playVideoTimer?.Stop();
                if (videoView != null)
                {
                    await videoView.Pause();
                }
            }
        }

        private async Task StartVideoPlay(bool playWithTimer)
        {
            if (!string.IsNullOrWhiteSpace(videoView.VideoUrl))
            {
                FSLogger.Debug("VideoTileView.StartVideoPlay");
                // A paused player is resumed under the existing play token; any other state starts
                // a fresh play with a new token.
                var resume = videoView.GetPlayerState() == PlayerState.Paused;
                pauseVideoCts?.Cancel();
                if (!resume)
                {
                    pauseVideoCts = null;
                    playVideoCts?.Cancel();
                    playVideoCts = new System.Threading.CancellationTokenSource();
                }
                else
                {
                    pauseVideoCts = new System.Threading.CancellationTokenSource();
                }

                stopVideoCts?.Cancel();
                stopVideoCts = null;
                var playCt = playVideoCts.Token;
                try
                {
                    // A resume waits at least 1000 ms and a fresh play at least 10 ms, because
                    // this delay is awaited together with Prepare below.
                    var delayTask = resume ? Task.Delay(1000, pauseVideoCts.Token) : Task.Delay(10, playCt);
                    var prepareWaitTask = videoView.AwaitPrepareIfNeeded();
                    // Any preparation already in progress must finish before a new Prepare is
                    // issued.
                    await Task.WhenAny(delayTask, prepareWaitTask);
                    await prepareWaitTask;
                    // An unbind or a blank URL may have removed the view during the await.
                    if (videoView == null)
                    {
                        FSLogger.Error($"videoView has been removed, no need try preparing now");
                        return;
                    }

                    // Both preparation and the minimum delay must complete; cancelling either
                    // token lands in the catch below.
                    await Task.WhenAll(videoView.Prepare(playCt), delayTask);

                    pauseVideoCts = null;
                    if (videoView != null)
                    {
                        // Play is posted as a high-priority event, and the paused flag and view
                        // are checked again when it runs, since either can change after posting.
                        FSEventManager.Send<Object>(o =>
                        {
                            using (new CheckTime("videoView.Play"))
                            {
                                if (paused || videoView == null)
                                {
                                    return;
                                }

                                videoView.Play(playCt, playWithTimer);
                            }
                        }, null, priority: FSEventManager.Priority.High);
                    }
                    else
                    {
                        FSLogger.Error("Video view is removed during current prepare!");
                    }
                }
                catch (OperationCanceledException)
                {
                    if (resume)
                    {
                        // A cancelled resume was replaced by a newer play or a hide, so nothing
                        // further is stopped.
                        FSLogger.Debug("Player is paused and not restarted.");
                    }
                    else if (playVideoCts?.Token == playCt)
                    {
                        // The token still belongs to the current source, so this play itself was
                        // cancelled and the player is stopped.
                        FSLogger.Debug("Cancelled previous Play.");
                        await InvokeCancelableStop();
                    }
                    else
                    {
                        // A newer play replaced this one, so the player is left to it.
                        FSLogger.Debug("Player another video, but not stop previous one.");
                    }
                }
            }
        }

        private async Task PauseVideoPlay()
        {
            FSLogger.Debug("VideoTileView.PauseVideoPlay");
            playVideoCts?.Cancel();
            playVideoTimer?.Stop();
            await InvokeCancelableStop();
        }

        private async Task InvokeCancelableStop()
        {
            if (videoView == null)
            {
                return;
            }

            // Each stop cancels the one before, so only the latest stop completes.
            stopVideoCts?.Cancel();
            stopVideoCts = new System.Threading.CancellationTokenSource();
            try
            {
                await videoView.Stop(stopVideoCts.Token);
            }
            catch (OperationCanceledException)
            {
                FSLogger.Debug("Cancelled previous Stop");
            }
        }

        public override void AttachToBridge(LinearBridge linearBridge)
        {
            // Only an AcceleratorBridge supplies the visibility and selection events this view
            // relies on.
            if (linearBridge is AcceleratorBridge b)
            {
                bridge = b;
                bridge.AcceleratorPageVisibilityChanged += UpdateVideoVisibility;
                bridge.FocusedItemSelected += UpdateCanvasOnSelected;
                // Applies the current visibility at once, which may start playback.
                UpdateVideoVisibility();
            }
            else
            {
                throw new Exception("Can't use VideoTileView not in accelerator bridge");
            }
        }

        private async void UpdateVideoVisibility()
        {
            var wasVisible = videoVisible;
            videoVisible = bridge?.IsAcceleratorVisible() ?? false;
            // Only a change of visibility acts, so repeated events neither restart nor stop the
            // video again.
            if(wasVisible == videoVisible) return;
            if (videoVisible)
            {
                if (!onHover)
                {
                    FSLogger.Debug("VideoTileView AcceleratorShown");
                    paused = false;
                    // Non-hover tiles start when shown, with playWithTimer true; hover tiles wait
                    // for focus.
                    PlayVideo();
                }
            }
            else
            {
                FSLogger.Debug("VideoTileView AcceleratorHidden");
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

                // A stop issued earlier already covers this hide.
                if (stopVideoCts != null)
                {
                    FSLogger.Debug("Video has been stopped before, no need to stop again.");
                    return;
                }

                await videoView.Stop();
            }
        }

        private void UpdateCanvasOnSelected()
        {
            FSLogger.Debug($"Try to update canvas when focused item selected, video playing state is {IsVideoPlaying()}");
            playVideoTimer?.Stop();
            // While playing, selection hides the canvas and a one-shot 3000 ms timer restores it.
            if (IsVideoPlaying())
            {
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
            // Returns false when no video view exists.
            return videoView?.GetPlayerState() == Multimedia.PlayerState.Playing;
        }

        public override void PauseAndResume(bool Resume)
        {
            FSLogger.Debug($"PauseAndResume Resume : {Resume}");
            if (Resume)
            {
                // Resume restarts only a pause made here; the flag is cleared first so that the
                // posted Play is not blocked.
                if (paused)
                {
                    paused = false;
                    if (!IsVideoPlaying())
                    {
                        PlayVideo(false);
                    }
                }
            }
            else
            {
                if (!paused)
                {
                    if (videoView != null)
                    {
                        // The flag is set only when there is a player to pause.
                        paused = true;
                        videoView.Pause(false);
                    }
                }
            }
        }

        public override async void UnbindData()
        {
            FSLogger.Debug("");
            // Relies on the bridge set by AttachToBridge.
            bridge.AcceleratorPageVisibilityChanged -= UpdateVideoVisibility;
            bridge.FocusedItemSelected -= UpdateCanvasOnSelected;
            bridge = null;
            // Reset so that the next AttachToBridge sees a change of visibility and can start
            // play.
            videoVisible = false;
            base.UnbindData();
            await RemoveVideoViewIfExists();
        }
    }
}
