/*
 * A full-screen view that drives one Tizen TV media player, rendered into a VideoImageView. It
 * loads one URL at a time and prepares, starts, pauses and stops that URL, and it shows the video
 * surface only after the player reports Playing. Callers set a URL, then call Prepare, then Play.
 * Play, Pause and Stop first await any prepare still running, through the shared prepareTask
 * field. Player events are forwarded through FSEventManager.Send to callbacks that either rebuild
 * the player or raise PlayBackCompleted. Playback progress is stored as a percentage under the Vdb
 * view-status key, and only when it exceeds the stored value.
 */
using System;
using System.Threading.Tasks;
using Tizen.TV.NUI;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.Multimedia;
using Tizen.Multimedia;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;

namespace Tizen.Tv.App.CoBA.Edenview.NUI
{
    class FSVideoView : View, PowerManager.IListener
    {
        private Tizen.TV.Multimedia.Player player;
        private VideoImageView videoView;
        private string videoUrl;
        /// <summary>
        /// Holds the running PreparePlayerImpl task so that Play, Pause and Stop can await it
        /// instead of acting on a player that is halfway through preparing; Prepare resets it to
        /// null in its finally block.
        /// </summary>
        private Task prepareTask;

        /// <summary>
        /// Invoked from CbPlaybackCompleted after completion is routed through FSEventManager; when
        /// it is null, nobody is notified.
        /// </summary>
        internal Action PlayBackCompleted = null;

        /// <summary>
        /// Created by the first Play with playWithTimer set and reused after that; each Start gives
        /// a single tick one second later.
        /// </summary>
        private Timer showVideoViewTimer = null;
        private PowerManager powerManager = null;

        ///cons-tructor
        public FSVideoView()
        {
            powerManager = new PowerManager();
            // Registers this view so OnPowerChange receives power state changes; Dispose removes
            // the registration.
            powerManager.SetListener(this);
            videoView = new VideoImageView()
            {
                WidthResizePolicy = ResizePolicyType.FillToParent,
                HeightResizePolicy = ResizePolicyType.FillToParent,
                PositionUsesPivotPoint = true,
                PivotPoint = PivotPoint.TopLeft,
                Position2D = new Position2D(0, 0),
            };
            Add(videoView);
            
            // If building the player throws InvalidOperationException, the player is destroyed and
            // built once more; a second failure propagates out of the constructor.
            try
            {
                InitPlayer();
            }
            catch (InvalidOperationException e)
            {
                FSLogger.Error($"InvalidOperationException occured when invoking API, need check : {e}");
                //de-init->init 
                DestroyPlayer();
                InitPlayer();
            }
        }

        private void InitPlayer()
        {
            FSLogger.Debug("Player.ctor");
            player = new Tizen.TV.Multimedia.Player();

            player.IsLooping = false;
            player.Muted = true;

            // The surface stays hidden until Play or the timer tick sees the Playing state.
            videoView.Hide();
            // Binds the video surface to this player's native handle; PreparePlayerImpl binds it
            // again after setting a source.
            videoView.SetPlayerHandle(player.GetType(), player.Handle);

            player.ErrorOccurred += PlayerOnErrorOccurred;
            player.PlaybackCompleted += PlayerOnPlaybackCompleted;
            player.PlaybackInterrupted += PlayerOnPlaybackInterrupted;
        }

        private void DestroyPlayer()
        {
            FSLogger.Debug("Player.dtor");
            // Returns without effect when the player is already null, so repeated calls after
            // standby or Dispose do nothing.
            if(player != null)
            {
                player.ErrorOccurred -= PlayerOnErrorOccurred;
                player.PlaybackCompleted -= PlayerOnPlaybackCompleted;
                player.PlaybackInterrupted -= PlayerOnPlaybackInterrupted;
                player.Dispose();
                player = null;
            }
        }

        private void PlayerOnPlaybackInterrupted(object sender, PlaybackInterruptedEventArgs playbackInterruptedEventArgs)
        {
            FSLogger.Error("OnPlaybackInterrupted");

            // Clearing the URL makes Prepare return early until a URL is set again, and it stops
            // SetVideoUrl from skipping the same address as unchanged.
            videoUrl = null;
            FSEventManager.Send(CbPlaybackInterrupted, sender);
        }

        /// <summary>
        /// Rebuilds the player from scratch, retrying once on InvalidOperationException; InitPlayer
        /// leaves the surface hidden.
        /// </summary>
        private void CbPlaybackInterrupted(object o)
        {
            //de-init->init 
            DestroyPlayer();
            try{
                InitPlayer();
            }
            catch (InvalidOperationException e)
            {
                FSLogger.Error($"InvalidOperationException occured when invoking API, need check : {e}");
                DestroyPlayer();
                InitPlayer();
            }
        }

        private void PlayerOnPlaybackCompleted(object o, EventArgs eventArgs)
        {
            // On completion, 100 percent is recorded without querying the play position.
            WritePlayPercent(true);
            FSEventManager.Send(CbPlaybackCompleted, o);
        }

        private void CbPlaybackCompleted(object o)
        {
            // No longer hidding videoView. Stop() will do it instead.
            PlayBackCompleted?.Invoke();
        }

        private void PlayerOnErrorOccurred(object o, PlayerErrorOccurredEventArgs playerErrorOccurredEventArgs)
        {
            // On a player error only the surface is hidden; the player state and the URL are left
            // as they are.
            videoView.Hide();
        }

        /// <summary>
        /// Because this override is async void, its caller regains control at the first pending
        /// await inside Stop, and the rest of the teardown, base.Dispose included, runs afterwards.
        /// </summary>
        protected override async void Dispose(DisposeTypes type)
        {
            FSLogger.Debug($"Player dispose");
            await Stop();
            if (videoView != null)
            {
                Remove(videoView);
                videoView.Dispose();
            }
            if (showVideoViewTimer != null)
            {
                showVideoViewTimer.Stop();
                showVideoViewTimer.Tick -= ShowVideoViewTimerTick;
                showVideoViewTimer.Dispose();
            }
            // A null videoView makes any later Stop call return early.
            videoView = null;
            DestroyPlayer();
            powerManager.RemoveListener(this);
            powerManager = null;
            base.Dispose(type);
        }

        internal void UpdateCanvasVisibility(bool isVisible)
        {
            FSLogger.Debug($"Canvas visibility change : {isVisible}, isPlaying : {IsVideoPlaying()}");
            // The surface is shown only when the canvas is visible and the player is Playing;
            // every other combination hides it.
            if(isVisible && IsVideoPlaying())
            {
                videoView.Show();
            }
            else
            {
                videoView.Hide();
            }
        }

        /// <summary>
        /// Returns Idle both when there is no player and when reading the state throws; in the
        /// throwing case the player is also rebuilt, so Prepare will run again.
        /// </summary>
        public PlayerState GetPlayerState()
        {
            try
            {
                if(player == null)
                {
                    FSLogger.Error("Player is null!");
                    return PlayerState.Idle;
                }
                
                return player.State;
            }
            catch (InvalidOperationException e)
            {
                FSLogger.Error($"Can't get player state from player: {e}");
                //de-init->init 
                DestroyPlayer();
                InitPlayer();
                return PlayerState.Idle;
            }
        }

        private bool IsVideoPlaying()
        {
            return GetPlayerState() == PlayerState.Playing;
        }

        public string VideoUrl
        {
            get
            {
                return videoUrl;
            }
        }

        public async Task SetVideoUrl(string videoUrl)
        {
            // Passing the same URL, including null after null, does nothing and leaves current
            // playback running; a new URL stops and unprepares the old one.
            if (this.videoUrl == videoUrl)
            {
                return;
            }

            FSLogger.Debug("FSVideoView.SetVideoUrl " + videoUrl);
            this.videoUrl = videoUrl;

            // Set to earlier state
            await Stop();
        }

        public async Task Prepare(System.Threading.CancellationToken ct)
        {
            FSLogger.Debug($"Try Preparing, state = {GetPlayerState()}");

            // A null, empty or whitespace URL leaves nothing to load.
            if (string.IsNullOrWhiteSpace(videoUrl))
            {
                return;
            }

            // Only an Idle player is prepared; in any other state, such as Ready, Playing or
            // Paused, a repeated Prepare without Stop does not reload the source.
            if (GetPlayerState() == PlayerState.Idle)
            {
                try
                {
                    prepareTask = PreparePlayerImpl(videoUrl, ct);
                    await prepareTask;
                    // Reports cancellation to the caller even if it arrived just as the prepare
                    // finished.
                    ct.ThrowIfCancellationRequested();
                }
                finally
                {
                    prepareTask = null;
                }
            }
        }

        public async Task<bool> Play(System.Threading.CancellationToken ct, bool playWithTimer)
        {
            FSLogger.Debug("FSVideoView.Play");

            // Waits for any pending prepare so the state read below reflects its outcome;
            // AwaitPrepareIfNeeded swallows a cancelled prepare, so the token is checked here.
            await AwaitPrepareIfNeeded();
            ct.ThrowIfCancellationRequested();

            PlayerState playerState = GetPlayerState();
            FSLogger.Debug($"playerState = {playerState}");
            // Any other state returns false without starting; for example, a prepare whose error
            // was logged and swallowed leaves the player not Ready.
            if (playerState == PlayerState.Ready ||
                playerState == PlayerState.Paused)
            {
                FSLogger.Debug($"Player.Start");
                player.Start();
                // Gives the player 150 ms to change state before it is read below; if cancelled
                // during this delay, Task.Delay throws while the player is already started.
                await Task.Delay(150, ct);
                ct.ThrowIfCancellationRequested();

                // With the timer, showing is deferred to the tick one second later; without it,
                // the surface is shown at once if Playing. In both cases it stays hidden if
                // Playing was not reached.
                if (playWithTimer == true)
                {
                    if (showVideoViewTimer == null)
                    {
                        showVideoViewTimer = new Tizen.NUI.Timer(1000);
                        showVideoViewTimer.Tick += ShowVideoViewTimerTick;
                    }
                    showVideoViewTimer.Start();
                }
                else
                {
                    if (showVideoViewTimer != null)
                    {
                        showVideoViewTimer.Stop();
                    }
                    if (GetPlayerState() == PlayerState.Playing)
                    {
                        FSLogger.Debug("VideoView.Show");
                        videoView.Show();
                    }
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returning false makes each timer Start produce a single tick.
        /// </summary>
        private bool ShowVideoViewTimerTick(object source, Tizen.NUI.Timer.TickEventArgs e)
        {
            FSLogger.Debug("PlayVideoTimer ticked");
            
            if (GetPlayerState() == PlayerState.Playing)
            {
                FSLogger.Debug("VideoView.Show");
                videoView.Show();
            }
            // Return false if we want to stop to repeating, Return true if we want to continue to repeat as it is.
            return false;
        }

        /// <summary>
        /// Runs in this order: stop the timer, record progress while the player still has a
        /// position, wait for prepare, hide the surface, stop from Playing or Paused, then
        /// unprepare from Ready. A null token disables the cancellation checks.
        /// </summary>
        public async Task Stop(System.Threading.CancellationToken? ct = null)
        {
            if(videoView == null)
            {
                FSLogger.Error ("Already videoView was disposed.");
                return;
            }
            if (showVideoViewTimer != null)
            {
                showVideoViewTimer.Stop();
            }
            PlayerState playerState = GetPlayerState();
            if (playerState == PlayerState.Playing ||
                playerState == PlayerState.Paused)
            {
                FSLogger.Debug($"Player WritePlayPercent");
                WritePlayPercent();
            }

            await AwaitPrepareIfNeeded();
            ct?.ThrowIfCancellationRequested();

            // The visibility is read before hiding, because the cancellation check below runs only
            // when the surface was visible.
            bool isAcceleratorShown = videoView.Visibility;
            FSLogger.Debug($"VideoView.Hide, before hide its visibility = {isAcceleratorShown}");

            videoView.Hide();

            if (isAcceleratorShown)
            {
                ct?.ThrowIfCancellationRequested();
            }

            // The state is read again because the prepare awaited above may have moved the player
            // to Ready.
            playerState = GetPlayerState();
            if (playerState == PlayerState.Playing ||
                playerState == PlayerState.Paused)
            {
                using (new CheckTime("player.Stop"))
                {
                    player.Stop();
                }
                // The state is taken as Ready after Stop without reading it again, so Unprepare
                // follows directly.
                playerState = PlayerState.Ready;
            }
            if (playerState == PlayerState.Ready)
            {
                using (new CheckTime("player.Unprepare"))
                {
                    player.Unprepare();
                }
            }
        }

        /// <summary>
        /// Example: a duration of 30000 and a position of 12345 give 41.15, truncated to 41. The
        /// value is stored only if it exceeds the current Vdb value. An unknown or zero duration
        /// returns without writing, and an exception leaves percent at 0.
        /// </summary>
        private void WritePlayPercent(bool isPlayCompleted = false){
            int percent = 0;
            if(isPlayCompleted == true)
            {
                FSLogger.Debug("Video play is completed, percent: 100");
                percent = 100;
            }
            else
            {
                try{
                    var totalDuration = player.StreamInfo?.GetDuration() ?? 0;
                    if (totalDuration <= 0)
                        return;
                        
                    double duration = player.GetPlayPosition();
                    percent = (int)((duration / totalDuration) * 100);
                    FSLogger.Debug($"totalDuration: {totalDuration}, duration: {duration}, percent: {percent}");
                    // Clamps a position reported past the duration to 100.
                    percent = percent > 100 ? 100 : percent;
                }catch(Exception e){
                    FSLogger.Error(e);
                }
            }
            if(percent > Singleton<Vdb>.GetInstance().Data(Vdb.IntegerKey.CONTENTS_VIEW_STATUS)){
                Singleton<Vdb>.GetInstance().Set(Vdb.IntegerKey.CONTENTS_VIEW_STATUS, percent);
            }
        }

        /// <summary>
        /// Passing false for updateCanvans leaves the surface's visibility unchanged while pausing.
        /// </summary>
        public async Task Pause(bool updateCanvans = true)
        {
            if (showVideoViewTimer != null)
            {
                showVideoViewTimer.Stop();
            }

            await AwaitPrepareIfNeeded();
            if (GetPlayerState() == PlayerState.Playing)
            {
                FSLogger.Debug("Player.Pause");
                if (updateCanvans)
                {
                    UpdateCanvasVisibility(false);
                }
                player.Pause();
            }
        }

        private async Task PreparePlayerImpl(string videoUrl, System.Threading.CancellationToken ct)
        {
            FSLogger.Debug($"Preparing player...");
            try
            {
                // Video uses the alternative resource and the audio stream is deactivated before
                // the source is set; InitPlayer has already muted the player.
                player.StreamControl.Video.UseAlternativeResource();
                player.StreamControl.Audio.Deactivate();

                MediaUriSource uri = new MediaUriSource(videoUrl);
                FSLogger.Debug("Player.SetSource("+uri.Uri+")");
                player.SetSource(uri);
                videoView.SetPlayerHandle(player.GetType(), player.Handle);
                // Asks for 3000 ms of buffering before playback and 5000 ms when rebuffering.
                player.BufferingTime = new PlayerBufferingTime(3000, 5000);
                
                FSLogger.Debug($"Player.PrepareAsync");
                await player.PrepareAsync();
            }
            catch (Exception e)
            {
                FSLogger.Error("Couldn't prepare player: " + e);
            }
            ct.ThrowIfCancellationRequested();
            FSLogger.Debug("Player prepared");
        }

        /// <summary>
        /// Returns true when a prepare was pending; a cancelled prepare is swallowed here and
        /// prepareTask is cleared.
        /// </summary>
        public async Task<bool> AwaitPrepareIfNeeded()
        {
            if (prepareTask != null)
            {
                try
                {
                    await prepareTask;
                }
                catch (OperationCanceledException)
                {
                    FSLogger.Debug("Prepare was cancelled");
                    prepareTask = null;
                }
                return true;
            }
            return false;
        }

        public async void OnPowerChange(PowerManager.State curState, PowerManager.State prevState)
        {
            // Only Standby is handled: playback is stopped, and the surface and player are
            // disposed; other transitions are ignored.
            if(curState == PowerManager.State.Standby) {
                await Stop();
                videoView.Dispose();
                videoView = null;
                DestroyPlayer();
            }
        }
    };
}
