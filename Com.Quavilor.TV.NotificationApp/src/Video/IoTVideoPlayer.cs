/*
 * Plays a notification's video stream through an IoT player and reports its progress as events.
 * The constructor creates and configures the player. Start only asks it to prepare, and the
 * player's state callbacks in ProcessStateEvent drive the rest: connect to the video URI and
 * allocate the PIP resource, then start playback, then raise the matching events. Most events and
 * every error are posted to the UI synchronization context, but Prepared is raised on the callback
 * thread. The last reported state is stored in _playerState, and Stop reads it to choose which
 * teardown calls to make.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Tizen.TV.NUI.VideoWindowControl;
using Tizen.TV.Service.IoTPlayer;
using Com.Quavilor.TV.NotificationApp.Interfaces;
using Com.Quavilor.TV.NotificationApp.Models;

namespace Com.Quavilor.TV.NotificationApp.Video
{

    /// <summary>
    /// Ported from Media App
    /// </summary>
    public class IoTVideoPlayer
        : Interfaces.IVideoPlayer, IDisposable, IIoTPlayerListener
    {
        private IIoTPlayer ioTPlayer = null;
        /// <summary>
        /// Starts as IdleInternal, so Stop does nothing until a state callback has arrived; only
        /// ProcessStateEvent changes it.
        /// </summary>
        private IoTPlayerState _playerState = IoTPlayerState.IdleInternal;
        public event Action Started;
        public event Action Stopped;
        public event Action<string> ErrorOccured;
        public event Action Prepared;
        public event Action Playing;
        /// <summary>
        /// Its Uri is the connect target used once preparation completes.
        /// </summary>
        private NotificationInfo.Video videoInfo;

        /// <summary>
        /// Constructor of Video player
        /// </summary>
        /// <param name="video">Video data</param>
        public IoTVideoPlayer(NotificationInfo.Video video)
        {
            videoInfo = video;
            CreatePlayer();
        }

        /// <summary>
        /// Disposing this object
        /// </summary>
        public void Dispose()
        {
            // The listener is removed first so no further state callbacks reach this object while
            // the player is torn down.
            this.ioTPlayer?.UnsetListener();
            try
            {
                // Any exception from the player's Dispose is logged and swallowed, so the fields
                // below are still cleared.
                this.ioTPlayer?.Dispose();
            }
            catch (Exception)
            {
                NotiLogger.Error("Already disposed");
            }
            this.videoInfo = null;
            this.ioTPlayer = null;
        }

        /// <summary>
        /// video playback is based on VideoWindowControl.
        /// </summary>
        /// <returns>IVideoWindowControl is interface for LiveTV video playback.</returns>
        public IVideoWindowControl GetVideoWindowControl()
        {
            // Returns null when no player exists, for example after Dispose.
            return ioTPlayer?.GetVideoWindowControl();
        }

        /// <summary>
        /// Start to play
        /// </summary>
        /// <param name="ct">cancellation</param>
        /// <returns></returns>
        public async Task Start(CancellationToken ct)
        {
            if (ioTPlayer == null)
            {
                NotiLogger.Error("player is null");
                // A disposed player is recreated here with the same transport, listener and mute
                // settings before preparing.
                CreatePlayer();
            }

            try
            {
                // Prepare runs on a thread-pool task so the caller is not blocked. Passing the
                // token to StartNew means an already cancelled token skips the task entirely. The
                // task finishes when Prepare returns, and the remaining steps happen in
                // ProcessStateEvent.
                await Task.Factory.StartNew(() =>
                {
                    if (ioTPlayer == null)
                    {
                        return;
                    }
                    NotiLogger.Debug("Start Prepare");

                    ioTPlayer.Prepare(IoTPlayerMode.BroadcastingMode);

                    // The token is checked only after Prepare has returned, so a late cancellation
                    // does not undo preparation.
                    ct.ThrowIfCancellationRequested();

                }, ct);
            }
            catch (OperationCanceledException)
            {
                // Cancellation is only logged, so the returned task completes normally instead of
                // faulting.
                NotiLogger.Info("Caceled");
            }
        }

        /// <summary>
        /// Stop to play
        /// </summary>
        public void Stop()
        {
            if(this.ioTPlayer == null)
            {
                NotiLogger.Error("Failed to stop. player is null");
                return;
            }

            NotiLogger.Debug("Stop player");
            // Works from the last state reported through the callback rather than querying the
            // player. For example, a state of Playing gives Disconnect then Unprepare, Ready or
            // PreparedInternal gives Unprepare only, and IdleInternal gives nothing.
            IoTPlayerState state = this._playerState;
            if(state != IoTPlayerState.None)
            {
                switch(state)
                {
                    case IoTPlayerState.IdleInternal:
                        break;
                    case IoTPlayerState.Connected:
                    case IoTPlayerState.Playing:
                    case IoTPlayerState.PipPlaying:
                        ioTPlayer.Disconnect();
                        ioTPlayer.Unprepare();
                        break;
                    case IoTPlayerState.PreparedInternal:
                        ioTPlayer.Unprepare();
                        break;
                    case IoTPlayerState.Ready:
                        ioTPlayer.Unprepare();
                        break;
                    // Any state not listed returns without touching the player.
                    default:
                        return;
                }
            }
        }

        /// <summary>
        /// Process Event of IoTPlayer
        /// </summary>
        /// <param name="player">iotPlayer object</param>
        /// <param name="ev">event type</param>
        public void ProcessEvent(IIoTPlayer player, IoTPlayerEvent ev)
        {
            NotiLogger.Debug("IoTPlayerEvent : " + ev.ToString());
        }


        /// <summary>
        /// Process state change Event of IoTPlayer
        /// </summary>
        /// <param name="player">iotPlayer object</param>
        /// <param name="state">state type</param>
        /// <param name="error">error type</param>
        public void ProcessStateEvent(IIoTPlayer player, IoTPlayerState state, IoTPlayerError error)
        {
            if(player == null || this == null)
            {
                NotiLogger.Error("player is null !!");
                return;
            }

            NotiLogger.Error($"state : {state.ToString()} error : {error.ToString()} (ThreadNum : {Thread.CurrentThread.ManagedThreadId})");

            // The state is stored before the error check, so Stop also sees states that arrive
            // together with an error.
            _playerState = state;

            if (error != IoTPlayerError.None)
            {
                // An error is passed to the UI thread and skips the state handling below.
                // ErrorOccured is invoked only when a handler is subscribed.
                AppMain.UISynchronizationContext.Post(_ =>
                {
                    ErrorOccured?.Invoke(error.ToString());
                }, null);
                return;
            }

            switch (state)
            {
                case IoTPlayerState.None:
                case IoTPlayerState.IdleInternal:
                    NotiLogger.Info("None/Null");
                    break;
                case IoTPlayerState.PreparedInternal:
                    // Raised synchronously on the player's callback thread, unlike Started,
                    // Playing and Stopped, which are posted to the UI context.
                    Prepared?.Invoke();
                    NotiLogger.Debug("Prepare done. start Connect");
                    try
                    {
                        // Connecting is followed by PIP resource allocation. If allocation returns
                        // false, the player is unprepared. Exceptions from either call are logged
                        // and do not propagate to the player.
                        player.Connect(videoInfo.Uri);
                        bool res = player.AllocatePipResource();
                        if (res == false)
                        {
                            NotiLogger.Error("Failed to AllocatePipResource");
                            player.Unprepare();
                            return;
                        }
                    }
                    catch(Exception e)
                    {
                        NotiLogger.Error(e.ToString());
                    }

                    break;
                case IoTPlayerState.Connected:
                    {
                        // Started is raised before player.Start on the UI context, so subscribers
                        // are notified even if starting then throws; that failure is only logged.
                        AppMain.UISynchronizationContext.Post(_ =>
                        {
                            if(this == null)
                            {
                                NotiLogger.Error("invalid state");
                                return;
                            }
                            Started?.Invoke();

                            try
                            {
                                player.Start();
                            }
                            catch (Exception)
                            {
                                NotiLogger.Error("Failed to start");
                            }
                        }, null);
                    }
                    break;
                case IoTPlayerState.Playing:
                    AppMain.UISynchronizationContext.Post(_ =>
                    {
                        if(this == null)
                        {
                            NotiLogger.Error("invalid state");
                            return;
                        }

                        Playing?.Invoke();
                    }, null);
                    break;
                case IoTPlayerState.Ready:
                    // A Ready state is answered by unpreparing the player.
                    player?.Unprepare();
                    break;
                case IoTPlayerState.PipPlaying:
                    AppMain.UISynchronizationContext.Post(_ =>
                    {
                        if(this == null)
                        {
                            NotiLogger.Error("invalid state");
                            return;
                        }

                        // The PipPlaying state is reported to subscribers as Stopped.
                        Stopped?.Invoke();
                    }, null);

                    break;
            }
        }

        /// <summary>
        /// Creating player
        /// </summary>
        private void CreatePlayer()
        {
            // Every player is built the same way: RTSP over TCP, this object as listener, and
            // audio muted.
            ioTPlayer = IoTPlayerFactory.Create();
            ioTPlayer.SetRtspLowerTransport(IoTPlayerRtspLowerTransport.Tcp);
            ioTPlayer.SetListener(this);
            ioTPlayer.SetAudioMute(true);
        }
    }
}
