/*
 * Plays one notification video on the main window through a TV media player, muted and looping.
 * Start runs Prepare and then Play in order. Prepare keeps its running task in prepareTask so that
 * Play can wait on it. A failure during preparation is turned into OperationCanceledException,
 * which Start only logs. Player errors and Stopped are posted to the UI synchronization context,
 * while Prepared, Started and Playing are raised on the thread that runs Start.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Tizen.Multimedia;
using Player = Tizen.TV.Multimedia.Player;
using Tizen.TV;
using Tizen.TV.Multimedia;
using Tizen.TV.NUI.VideoWindowControl;

using Com.Quavilor.TV.NotificationApp.Models;

namespace Com.Quavilor.TV.NotificationApp.Video
{
    public class MMVideoPlayer : Interfaces.IVideoPlayer, IDisposable
    {
        private Player mmPlayer;
        private NotificationInfo.Video videoInfo;

        public event Action Started;
        public event Action Stopped;
        public event Action<string> ErrorOccured;
        public event Action Prepared;
        public event Action Playing;
        /// <summary>
        /// Set only while Prepare is awaiting preparation, and cleared in Prepare's finally block.
        /// </summary>
        private Task prepareTask = null;

        public MMVideoPlayer(NotificationInfo.Video videoInfo)
        {
            // A null video info throws here, so the later null checks on videoInfo only catch the
            // state after Dispose.
            this.videoInfo = videoInfo ??
                throw new ArgumentNullException("videoInfo is null");

            mmPlayer = new Player()
            {
                Display = new Display(Tizen.NUI.Window.Instance),
                IsLooping = true, // No infinite replay feature as of the day
                Muted = true  // For testing only
            };

            // Routes player errors to OnPlayerErrorOccurred, which raises ErrorOccured on the UI
            // context.
            mmPlayer.ErrorOccurred += OnPlayerErrorOccurred;

        }

        public void Dispose()
        {
            // Stop must run while mmPlayer is still set, and it only acts when the player is
            // Playing or Paused.
            Stop();
            videoInfo = null;

            if (mmPlayer != null)
            {
                mmPlayer.Dispose();
                mmPlayer.ErrorOccurred -= OnPlayerErrorOccurred;
                mmPlayer = null;
            }
        }

        public async Task Start(CancellationToken ct)
        {
            NotiLogger.Info("########### Start Prepare");

            // Dispose leaves mmPlayer null, so Start after Dispose throws instead of quietly doing
            // nothing.
            if (mmPlayer == null)
            {
                throw new Exception("mmplayer is null");
            }

            try
            {
                // Play expects the Ready state that PrepareAsync leads to. Cancellation from
                // either step, including a wrapped prepare failure, ends in the catch below, so no
                // exception reaches the caller.
                await Prepare(ct);
                await Play(ct);
            }
            catch (OperationCanceledException)
            {
                NotiLogger.Info("canceled");
            }
        }

        //optional: if preparing asynchronously
        private async Task Prepare(CancellationToken ct)
        {
            if(mmPlayer == null || videoInfo == null)
            {
                NotiLogger.Error("Failed to prepare MMPlayer");
                return;
            }

            try
            {
                prepareTask = RunPrepareTask();
                await prepareTask;

                // The token is checked only after preparation completes, because it is not passed
                // into PrepareAsync.
                ct.ThrowIfCancellationRequested();
            }
            finally
            {
                // Because this clears the task, AWaitPrepare in Play usually finds null and does
                // not wait again.
                prepareTask = null;
            }
        }

        private async Task RunPrepareTask()
        {
            try
            {
                // No video audio
                // This should not be needed for syncPlayer, but will be done.
                mmPlayer.StreamControl.Video.UseAlternativeResource();
                mmPlayer.StreamControl.Audio.Deactivate();

                mmPlayer.SetSource(new MediaUriSource(videoInfo.Uri));
                NotiLogger.Debug("########### await PrepareAsync");

                await mmPlayer.PrepareAsync();
                Prepared?.Invoke();
            }
            catch (Exception e)
            {
                string reason = "Prepare Failed. ";
                NotiLogger.Error(reason + e);
                // Any failure becomes OperationCanceledException, so Start logs it and stops, and
                // Prepared is not raised.
                throw new OperationCanceledException(reason, e);
            }
        }

        //true coroutine
        private async Task Play(CancellationToken ct)
        {
            if (mmPlayer == null)
            {
                NotiLogger.Error("invalid state");
                return;
            }

            await AWaitPrepare();
            ct.ThrowIfCancellationRequested();

            // If preparation did not reach Ready, ErrorOccured is raised directly on this thread,
            // unlike player errors, which are posted.
            if (mmPlayer.State != PlayerState.Ready)
            {
                ErrorOccured?.Invoke("Invalid state " + mmPlayer.State);
                return;
            }

            // Started fires before the player starts, and Playing fires after Start returns.
            Started?.Invoke();

            // This method waits until mmPlayer enter playing state.
            mmPlayer.Start();

            Playing?.Invoke();
        }

        private async Task AWaitPrepare()
        {
            // Waits only on a preparation still in flight, and absorbs its cancellation so that
            // the state check in Play decides what happens next.
            if (prepareTask != null)
            {
                try
                {
                    await prepareTask;
                }
                catch (OperationCanceledException)
                {
                    prepareTask = null;
                }
            }

        }

        #region IVideoPlayer

        public void Stop()
        {
            if (mmPlayer == null)
            {
                return;
            }

            var state = mmPlayer.State;

            // Ready or Idle players are skipped, so Stopped is not raised for a player that never
            // started.
            if (state != PlayerState.Playing && state != PlayerState.Paused)
                return;

            mmPlayer.Stop();
            // Because Stopped is posted, its handlers run on the UI context after Stop has
            // returned.
            AppMain.UISynchronizationContext.Post( // called directly from caller. not thread-safe
                d =>
            {
                Stopped?.Invoke();
            }, null);
        }

        public IVideoWindowControl GetVideoWindowControl()
        {
            // Returns null once the player has been disposed.
            return mmPlayer?.DisplaySettings.GetVideoWindowControl();
        }
        #endregion

        #region player events
        private void OnPlayerErrorOccurred(object sender, PlayerErrorOccurredEventArgs e)
        {
            string reason = e.Error.ToString();

            NotiLogger.Error("########### error " + reason);
            // Posting makes ErrorOccured handlers run on the UI context, whichever thread the
            // player raised the error on.
            AppMain.UISynchronizationContext.Post(
                d =>
                {
                    ErrorOccured?.Invoke(reason);
                }, null);
        }

        #endregion

    }
}
