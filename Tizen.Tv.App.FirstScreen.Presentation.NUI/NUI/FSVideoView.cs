/*
 * Wraps a muted, non-looping TV media player and a video canvas so one URL can be loaded, played,
 * paused and stopped, with the video surface kept hidden until playback is really running. Callers
 * set the URL, which stops and unprepares any current source, then call Prepare and Play. Play,
 * Stop and Pause first await any preparation still running, which is held in the shared
 * prepareTask field. Player events are handed to EventManager as posted work. An interruption, or
 * a failed state read, destroys the player and builds a new one. The watched share of the video is
 * written to a Vdb integer key, and that stored value only ever rises.
 */
using System;
using System.Threading;
using Tizen.TV.NUI;
using Tizen.TV.NUI.VideoWindowControl;
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Common.Util;

namespace Tizen.Tv.App.FirstScreen.Presentation.NUI
{
    internal class FSVideoView : FSView
    {
        #region NoBorderVideoControl

        /// <summary>
        /// This function is WA to remove black border shown during video playback.
        /// </summary>
        private class NoBorderVideoControl : IVideoWindowControl
        {
            /// <summary>
            /// Control from the player's display settings; every call is forwarded to it.
            /// </summary>
            private readonly IVideoWindowControl original;

            public NoBorderVideoControl(IVideoWindowControl original)
            {
                this.original = original;
            }

            public void SetDisplayArea(int x, int y, int width, int height)
            {
                try
                {
                    // Grows the area by one pixel on each side: a request for (10, 20, 100, 50)
                    // becomes (9, 19, 102, 52). Exceptions from the control are logged, not
                    // rethrown.
                    original.SetDisplayArea(x - 1, y - 1, width + 2, height + 2);
                }
                catch (InvalidOperationException e)
                {
                    Logger.Error($"InvalidOperationException occured when invoking API, need check : {e}");
                }
            }

            public void SetEcoreWindowHandle(IntPtr handle)
            {
                original.SetEcoreWindowHandle(handle);
            }
        }

        #endregion

        private static Tizen.NUI.Position2D VideoPositionShown = new Tizen.NUI.Position2D(0, 0);
        private static Tizen.NUI.Vector3 VideoScaleShown = new Tizen.NUI.Vector3(1f, 1f, 1f);
        /// <summary>
        /// Hidden scale shrinks the canvas to 1% in X and Y. UpdateVideoAreaVisibility pairs it
        /// with an offset position; the shown values put it back at the top-left at full size.
        /// </summary>
        private static Tizen.NUI.Vector3 VideoScaleHiden = new Tizen.NUI.Vector3(0.01f, 0.01f, 1f);

        private TV.Multimedia.Player player = null;
        private VideoCanvasView videoView;
        private string videoUrl;
        /// <summary>
        /// Non-null only while Prepare awaits PreparePlayerImpl, so Play, Stop and Pause can wait
        /// for it instead of acting on a half-prepared player.
        /// </summary>
        private System.Threading.Tasks.Task prepareTask = null;
        /// <summary>
        /// Run after playback ends, from work posted through EventManager rather than from the
        /// player's own callback.
        /// </summary>
        internal Action PlayBackCompleted = null;

        /// <summary>
        /// The canvas fills this view, and its pivot is top-left, so Position2D offsets move its
        /// top-left corner. If InitPlayer throws InvalidOperationException, the player is torn down
        /// and built once more; a second failure escapes the constructor.
        /// </summary>
        public FSVideoView() : base()
        {
            videoView = new VideoCanvasView();
            videoView.WidthResizePolicy = Tizen.NUI.ResizePolicyType.FillToParent;
            videoView.HeightResizePolicy = Tizen.NUI.ResizePolicyType.FillToParent;
            videoView.PositionUsesPivotPoint = true;
            videoView.PivotPoint = Tizen.NUI.PivotPoint.TopLeft;
            Add(videoView);
            try
            {
                InitPlayer();
            }
            catch (InvalidOperationException e)
            {
                Logger.Error($"InvalidOperationException occured when invoking API, need check : {e}");
                DestroyPlayer();
                InitPlayer();
            }
        }

        private void InitPlayer()
        {
            Logger.Debug("Player.ctor");
            player = new TV.Multimedia.Player
            {
                Display = new Tizen.Multimedia.Display(Tizen.NUI.Window.Instance),
                IsLooping = false,
                Muted = true,
            };
            // The canvas starts hidden; Play shows it only after the player reports Playing.
            videoView.Hide();
            // The canvas drives the player's window through the wrapper, so every display area it
            // sets is enlarged.
            videoView.SetPlayer(new NoBorderVideoControl(player.DisplaySettings.GetVideoWindowControl()));
            // These three handlers are the ones DestroyPlayer detaches; both lists must stay in
            // step, or a disposed player keeps calling into this view.
            player.ErrorOccurred += PlayerOnErrorOccurred;
            player.PlaybackCompleted += PlayerOnPlaybackCompleted;
            player.PlaybackInterrupted += PlayerOnPlaybackInterrupted;
        }


        private void DestroyPlayer()
        {
            Logger.Debug("Player.dtor");
            // The canvas is detached before the player is disposed; this also runs when player is
            // already null.
            videoView.SetPlayer(null);
            if (player != null)
            {
                player.ErrorOccurred -= PlayerOnErrorOccurred;
                player.PlaybackCompleted -= PlayerOnPlaybackCompleted;
                player.PlaybackInterrupted -= PlayerOnPlaybackInterrupted;
                player.Dispose();
                player = null;
            }
        }

        private void PlayerOnPlaybackInterrupted(object sender, Tizen.Multimedia.PlaybackInterruptedEventArgs playbackInterruptedEventArgs)
        {
            EventManager.Send(CbPlaybackInterrupted, sender, EventManager.Priority.High);
        }

        private void CbPlaybackInterrupted(object o)
        {
            // The view may have been disposed before the posted work runs.
            if (videoView == null)
            {
                return;
            }
            // Player may be interrupted when changing focus and the work can't be done, need redo.
            Logger.Error("OnPlaybackInterrupted");
            // Clearing the URL means a later SetVideoUrl with the same URL is not skipped, and
            // Prepare does nothing until a URL is set again.
            videoUrl = null;
            DestroyPlayer();
            try
            {
                InitPlayer();
            }
            catch (InvalidOperationException e)
            {
                Logger.Error($"InvalidOperationException occured when invoking API, need check : {e}");
                DestroyPlayer();
                InitPlayer();
            }
        }
    
        private void PlayerOnPlaybackCompleted(object o, EventArgs eventArgs)
        {
            // Completion records 100 percent, provided the duration is positive, before the
            // callback is posted.
            WritePlayPercent(true);
            EventManager.Send(CbPlaybackCompleted, o, EventManager.Priority.High);
        }

        private void CbPlaybackCompleted(object o)
        {
            PlayBackCompleted?.Invoke();
        }

        private void PlayerOnErrorOccurred(object o, Tizen.Multimedia.PlayerErrorOccurredEventArgs playerErrorOccurredEventArgs)
        {
            // Only the canvas is hidden here; the player and its state are left as they are.
            videoView.Hide();
        }

        protected override void Dispose(Tizen.NUI.DisposeTypes type)
        {
            Logger.Debug("Player dispose");
            // The play position is recorded before DestroyPlayer disposes the player, and all
            // cleanup finishes before this returns.
            if (videoView != null)
            {
                // Position is read only in Playing or Paused. The null check on videoView makes a
                // second Dispose skip the teardown.
                var playerState = GetPlayerState();
                if (playerState == Tizen.Multimedia.PlayerState.Playing ||
                    playerState == Tizen.Multimedia.PlayerState.Paused)
                {
                    try
                    {
                        WritePlayPercent();
                    }
                    catch (InvalidOperationException e)
                    {
                        Logger.Error($"InvalidOperationException occured when invoking API, need check : {e}");
                    }
                }
                DestroyPlayer();
                videoView.Dispose();
                videoView = null;
            }
            base.Dispose(type);
        }

        internal void UpdateCanvasVisibility(bool isVisible)
        {
            // videoView.Visibility shows the deep state of whether the surface video is showing.
            Logger.Debug($"Canvas visibility change : {isVisible}, isPlaying : {IsVideoPlaying()}");
            // The canvas is shown only when requested and the player is Playing; paused or idle
            // players keep it hidden.
            if (isVisible && IsVideoPlaying())
            {
                videoView.Show();
            }
            else
            {
                videoView.Hide();
            }
        }

        public Tizen.Multimedia.PlayerState GetPlayerState()
        {
            try
            {
                // A missing player reads as Idle. If reading the state throws, the player is
                // rebuilt and Idle is returned, so a mere state query can drop a prepared source.
                if (player == null)
                {
                    Logger.Error("Player is null!");
                    return Tizen.Multimedia.PlayerState.Idle;
                }
                return player.State;
            }
            catch (InvalidOperationException ior)
            {
                Logger.Error($"Can't get player state from player: {ior}");
                DestroyPlayer();
                InitPlayer();
                return Tizen.Multimedia.PlayerState.Idle;
            }
        }

        private bool IsVideoPlaying()
        {
            return GetPlayerState() == Tizen.Multimedia.PlayerState.Playing;
        }

        public string VideoUrl => videoUrl;

        public async System.Threading.Tasks.Task SetVideoUrl(string videoUrl)
        {
            // The same URL is a no-op. A new URL is stored before Stop, so the old source is
            // unprepared and the next Prepare loads the new one.
            if (this.videoUrl == videoUrl)
            {
                return;
            }

            Logger.Debug($"FSVideoView.SetVideoUrl {videoUrl}");
            this.videoUrl = videoUrl;
            await Stop();
        }

        public async System.Threading.Tasks.Task Prepare(CancellationToken ct)
        {
            Logger.Debug($"Try Preparing, state = {GetPlayerState()}");
            // A null, empty or whitespace URL returns without touching the player.
            if (string.IsNullOrWhiteSpace(videoUrl))
            {
                return;
            }

            // Preparation starts only from Idle; Ready, Playing and Paused are left unchanged.
            if (GetPlayerState() == Tizen.Multimedia.PlayerState.Idle)
            {
                try
                {
                    // The task is published before awaiting so concurrent calls can wait on it;
                    // the finally clears it even on error or cancellation.
                    prepareTask = PreparePlayerImpl(videoUrl, ct);
                    await prepareTask;
                    // Cancellation is checked after preparation has finished, so it can throw even
                    // though the player is already Ready.
                    ct.ThrowIfCancellationRequested();
                }
                finally
                {
                    prepareTask = null;
                }
            }
        }

        /// <returns>true if successfully started to play</returns>
        public async System.Threading.Tasks.Task<bool> Play(CancellationToken ct)
        {
            Logger.Debug("FSVideoView.Play");
            // Waits for any pending preparation before reading the state, so a just-prepared
            // player is seen as Ready.
            await AwaitPrepareIfNeeded();
            ct.ThrowIfCancellationRequested();

            var playerState = GetPlayerState();
            Logger.Debug($"playerState = {playerState}");

            // Only Ready or Paused can start. Any other state returns false with nothing changed,
            // for example Idle when Prepare was skipped or failed.
            if (playerState == Tizen.Multimedia.PlayerState.Ready ||
                playerState == Tizen.Multimedia.PlayerState.Paused)
            {
                Logger.Debug("Player.Start");
                // The video area moves back to the top-left at full scale before Start, while the
                // canvas itself stays hidden until the state check below.
                UpdateVideoAreaVisibility(true);
                player.Start();

                // Show() should be called after player state change, otherwise it will cause flickering animation.
                await System.Threading.Tasks.Task.Delay(150, ct);  // it needs due to no any player state change event API.
                ct.ThrowIfCancellationRequested();
                // If the player is not Playing after the delay, the canvas stays hidden but true
                // is still returned. Cancelling during the delay throws after Start, and the
                // player keeps running.
                if (GetPlayerState() == Tizen.Multimedia.PlayerState.Playing)
                {
                    Logger.Debug("VideoView.Show");
                    videoView.Show();
                }

                return true;
            }

            return false;
        }

        public async System.Threading.Tasks.Task Stop(CancellationToken? ct = null)
        {
            // The position must be written here, while it is still valid, before any awaiting can
            // change the state.
            var playerState = GetPlayerState();
            if (playerState == Tizen.Multimedia.PlayerState.Playing ||
                playerState == Tizen.Multimedia.PlayerState.Paused)
            {
                // write VDB before stopping, as the position is invalid in other states.
                Logger.Debug("Player WritePlayPercent");
                WritePlayPercent();
            }

            await AwaitPrepareIfNeeded();
            ct?.ThrowIfCancellationRequested();

            // Visibility is captured before hiding, because it decides whether the extra delay
            // below is needed.
            bool isAcceleratorShown = videoView.Visibility;
            Logger.Debug($"VideoView.Hide, before hide its visibility = {isAcceleratorShown}");
            UpdateVideoAreaVisibility(false);
            videoView.Hide();

            if (isAcceleratorShown)
            {
                // W/A for masked image used with live accelerator
                // async call is already hide view event.
                await System.Threading.Tasks.Task.Delay(100);
                ct?.ThrowIfCancellationRequested();
            }

            // The state is re-read because the awaited steps may have changed it. Playing or
            // Paused goes through Stop to Ready, and Ready is unprepared back to Idle, the only
            // state from which Prepare will prepare again.
            playerState = GetPlayerState();
            if (playerState == Tizen.Multimedia.PlayerState.Playing ||
                playerState == Tizen.Multimedia.PlayerState.Paused)
            {
                Logger.Debug("Player.Stop");
                player.Stop();
                // Set locally rather than re-read, so Unprepare always follows a Stop.
                playerState = Tizen.Multimedia.PlayerState.Ready;
            }

            if (playerState == Tizen.Multimedia.PlayerState.Ready)
            {
                Logger.Debug("Player.Unprepare");
                player.Unprepare();
            }
        }

        private void WritePlayPercent(bool isPlayCompleted = false)
        {
            // With no stream info, or a duration of zero or less, nothing is written.
            int duration = player.StreamInfo?.GetDuration() ?? 0;
            if (duration <= 0)
            {
                return;
            }

            int percent = 0;
            if (isPlayCompleted)
            {
                Logger.Debug("Video play is completed, percent: 100");
                percent = 100;
            }
            else
            {
                double playingPosition = player.GetPlayPosition();
                Logger.Debug($"totalDuration: {playingPosition}, duration: {duration}");
                // Position 45000 with duration 60000 gives (int)75.0 = 75. The cast truncates, and
                // the next line caps the result at 100.
                percent = (int)((playingPosition / duration) * 100);
                Logger.Debug($"percent: {percent}");
                percent = percent > 100 ? 100 : percent;
            }

            // Only a higher percent replaces the stored one, so the key holds the maximum reached.
            if (percent > Singleton<Vdb>.GetInstance().Data(Vdb.IntegerKey.AutoVideoPlayPercent))
            {
                Singleton<Vdb>.GetInstance().Set(Vdb.IntegerKey.AutoVideoPlayPercent, percent);
            }
        }

        public async System.Threading.Tasks.Task Pause()
        {
            await AwaitPrepareIfNeeded();
            if (GetPlayerState() == Tizen.Multimedia.PlayerState.Playing)
            {
                Logger.Debug("Player.Pause");
                // The canvas is hidden before pausing; Play shows it again once playback resumes.
                UpdateCanvasVisibility(false);
                player.Pause();
            }
        }

        private async System.Threading.Tasks.Task PreparePlayerImpl(string videoUrl, System.Threading.CancellationToken ct)
        {
            Logger.Debug("Preparing player...");
            try
            {
                player.StreamControl.Video.UseAlternativeResource();
                // Alternative video resource use and audio deactivation are set before the source,
                // so they apply to this preparation.
                player.StreamControl.Audio.Deactivate();

                var uri = new Tizen.Multimedia.MediaUriSource(videoUrl);
                Logger.Debug($"Player.SetSource({uri.Uri})");
                player.SetSource(uri);

                Logger.Debug($"Player.PrepareAsync");
                //Setting the video visibility to false because the surface previously stored is being loaded on the screen when the Player call prepare. 
                UpdateVideoAreaVisibility(false);
                // Below line may cause InvalidOperationException : Failed to prepare async!.
                await player.PrepareAsync();
            }
            catch (Exception e)
            {
                // Any failure, including from PrepareAsync, is logged and swallowed, so Prepare
                // completes normally with the player possibly still Idle; Play then returns false.
                Logger.Error($"Couldn't prepare player: {e}");
            }
            // Cancellation is checked only after the attempt, so a cancelled prepare still
            // completes the native step.
            ct.ThrowIfCancellationRequested();
            Logger.Debug("Player prepared");
        }

        // Just hiding the videoView is not enough to prevent auto-scrolling of parent G2D views.
        private void UpdateVideoAreaVisibility(bool isVisible)
        {
            if (isVisible)
            {
                videoView.Position2D = VideoPositionShown;
                videoView.Scale = VideoScaleShown;
            }
            else
            {
                // With this view at screen position (300, 200), the canvas moves to (-300, -200),
                // putting its top-left at the screen origin when this view is unscaled, and
                // shrinks to 1%.
                videoView.Position2D = new Tizen.NUI.Position2D((int)-ScreenPosition.X, (int)-ScreenPosition.Y);
                videoView.Scale = VideoScaleHiden;
            }
        }

        /// <returns>true if waited for player preparation to finish</returns>
        public async System.Threading.Tasks.Task<bool> AwaitPrepareIfNeeded()
        {
            // Returns true whenever a preparation was pending, even if it was cancelled.
            // Cancellation is swallowed here, but other exceptions propagate to the caller.
            if (prepareTask != null)
            {
                try
                {
                    await prepareTask;
                }
                catch (OperationCanceledException)
                {
                    Logger.Debug("Prepare was cancelled");
                    prepareTask = null;
                }

                return true;
            }

            return false;
        }
    }
}
