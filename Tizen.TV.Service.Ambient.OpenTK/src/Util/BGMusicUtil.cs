/*
 * Plays a background music file through one Tizen TV player held in a static field, so every
 * instance shares it, and reports start and end through utilEventHandler. RequestAudioPlay records
 * the path and looping flag, and PlayWithVolumeIncrease later replays that stored path while a 100
 * ms timer raises the volume from 0.1 to 1.0. StopWithVolumeDecrease runs the reverse timer and,
 * once the volume reaches zero, stops and disposes the player. Player setup runs on the thread
 * pool and timer callbacks run on timer threads, so utilEventHandler listeners are not called on
 * the thread that made the request.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Timers;
using System.IO;

using Timer = System.Timers.Timer;
using System.Diagnostics;
using Tizen.Multimedia;
using Tizen.TV.Multimedia;

namespace Tizen.TV.Service.Ambient.Util
{
    internal class BGMusicUtil
    {
        public enum E_BG_MUSIC_STATUS
        {
            E_BG_MUSIC_STOP = 0,
            E_BG_MUSIC_PLAY,
            E_BG_MUSIC_REQUEST_STOP,
            E_BG_MUSIC_REQUEST_PLAY,
        }

        /// <summary>
        /// RequestAudioPlay checks this gate first; while it is false a play request only logs and
        /// returns, and no event is raised.
        /// </summary>
        private bool musicFeasibility = false;
        public bool MusicFeasibility
        {
            get { return musicFeasibility; }
            set { musicFeasibility = value; }
        }
        /// <summary>
        /// The path from the last RequestAudioPlay, kept so PlayWithVolumeIncrease can replay it;
        /// RequestAudioStop clears it when a player exists.
        /// </summary>
        private string audioPath = null;
        /// <summary>
        /// The looping flag from the last RequestAudioPlay, reused by PlayWithVolumeIncrease.
        /// </summary>
        private bool isLooping = false;

        /// <summary>
        /// Static, so the source and player are shared by all instances; a play from any instance
        /// replaces the player that another instance started.
        /// </summary>
        private static Tizen.Multimedia.MediaUriSource uriSoruce;
        private static Tizen.TV.Multimedia.Player player;

        /// <summary>
        /// Gets E_EVENT_BG_MUSIC_START after a player starts, and E_EVENT_BG_MUSIC_END on a stop,
        /// at the end of a fade-out or after a failed play; it can be raised from thread-pool or
        /// timer threads.
        /// </summary>
        public event EventHandler<ContentAppEventArgs> utilEventHandler;

        internal void RequestAudioPlay([MarshalAs(UnmanagedType.LPStr)] string bgMusicPath, bool isLooping)
        {
            if (!MusicFeasibility)
            {
                SerialLog.E("MusicFeasibility == false");
                return;
            }
            SerialLog.E("bgMusicPath" + bgMusicPath);

            // A missing file goes through RequestAudioStop, so listeners still get an end event
            // and a playing player is stopped.
            if (!File.Exists(bgMusicPath))
            {
                RequestAudioStop();
                SerialLog.E("Invalid Sound file Path (" + bgMusicPath + ")");
                return;
            }

            // The call returns at once; prepare and start happen on the thread pool, so the start
            // event comes later, or a thrown exception leads to a stop.
            Task.Run(async () =>
            {
                try
                {
                    audioPath = bgMusicPath;
                    this.isLooping = isLooping;
                    uriSoruce = new MediaUriSource(bgMusicPath);
                    // The new player is prepared before the old one is released, so the current
                    // music keeps playing until its replacement is ready.
                    var player = await CreatePreparedPlayerAsync(uriSoruce);
                    // Any player already held in the static field is stopped and disposed before
                    // being replaced here.
                    ReleasePlayer(BGMusicUtil.player);
                    BGMusicUtil.player = player;

                    BGMusicUtil.player.IsLooping = this.isLooping;
                    BGMusicUtil.player.Start();

                    ContentAppEventArgs eventArgs = new ContentAppEventArgs();
                    eventArgs.eventType = EContentAppEvent.E_EVENT_BG_MUSIC_START;
                    utilEventHandler?.Invoke(this, eventArgs);
                }
                catch (Exception ex)
                {
                    SerialLog.E(ex.ToString());
                    RequestAudioStop();
                }
            });
        }

        /// <summary>
        /// Stops and disposes the shared player only when it is in the Playing state. The end event
        /// is raised on every call, even when no player exists.
        /// </summary>
        internal void RequestAudioStop()
        {
            if (player != null)
            {
                audioPath = null;

                if (player.State == PlayerState.Playing)
                {
                    player.Stop();
                    player.Unprepare();
                    player.Dispose();
                    player = null;
                }
            }

            ContentAppEventArgs eventArgs = new ContentAppEventArgs();
            eventArgs.eventType = EContentAppEvent.E_EVENT_BG_MUSIC_END;
            utilEventHandler?.Invoke(this, eventArgs);
        }

        /// <summary>
        /// Replays the path stored by the last RequestAudioPlay with a fade-in. File.Exists returns
        /// false for null, so before any play, or after RequestAudioStop has cleared the path, this
        /// only stops and sends an end event.
        /// </summary>
        internal void PlayWithVolumeIncrease()
        {
            if (!File.Exists(audioPath))
            {
                RequestAudioStop();
                SerialLog.E(" audio Path is Invalid !!! return !!! ");
                return;
            }

            Task.Run(async () =>
            {
                try
                {
                    SerialLog.E(" Audio Path : " + audioPath);
                    uriSoruce = new MediaUriSource(audioPath);
                    var player = await CreatePreparedPlayerAsync(uriSoruce);
                    ReleasePlayer(BGMusicUtil.player);
                    BGMusicUtil.player = player;

                    BGMusicUtil.player.IsLooping = this.isLooping;
                    BGMusicUtil.player.Start();

                    ContentAppEventArgs eventArgs = new ContentAppEventArgs();
                    eventArgs.eventType = EContentAppEvent.E_EVENT_BG_MUSIC_START;
                    utilEventHandler?.Invoke(this, eventArgs);

                    // The volume starts at 0.1 and OnPlayBgMusic adds 0.1 on each 100 ms tick;
                    // from 0.1 it reaches the 1.0 clamp after about nine ticks, close to one
                    // second.
                    BGMusicUtil.player.Volume = startVolume;
                    currentVolume = BGMusicUtil.player.Volume;
                    startPlayTimer = new Timer(timeInterval);
                    startPlayTimer.Elapsed += OnPlayBgMusic;
                    startPlayTimer.Start();
                }
                catch (Exception ex)
                {
                    SerialLog.E(ex.ToString());
                    RequestAudioStop();
                }
            });
        }
        Timer startPlayTimer;
        Timer endPlayTimer;

        /// <summary>
        /// Fade settings: the fade-in starts at volume 0.1, and both fades change the volume by 0.1
        /// on each 100 ms tick.
        /// </summary>
        private const float startVolume = 0.1f;
        private const int timeInterval = 100;
        private const float volumeInterval = 0.1f;
        /// <summary>
        /// Only logged by the timer callbacks, next to the live volume.
        /// </summary>
        private float currentVolume;

        /// <summary>
        /// Awaits PrepareAsync while listening to ErrorOccurred. If preparing throws after the
        /// player has reported an error, that error code is rethrown in a new Exception; otherwise
        /// the original exception goes on up. The handler is removed in finally so it does not stay
        /// attached to the player.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private static async Task PreparePlayerAsync(Tizen.TV.Multimedia.Player player)
        {
            Nullable<PlayerError> error = null;

            void OnError(object s, PlayerErrorOccurredEventArgs e)
            {
                error = e.Error;
            }

            player.ErrorOccurred += OnError;

            try
            {
                await player.PrepareAsync();
            }
            catch
            {
                if (error != null)
                {
                    string ex = string.Format("Failed to prepare the player. Error : {0}.", error);
                    throw new Exception(ex);
                }
                else
                {
                    throw;
                }
            }
            finally
            {
                player.ErrorOccurred -= OnError;
            }
        }

        /// <summary>
        /// Tears down a replaced player by Stop, then Unprepare, then Dispose, running each step
        /// only in a state that allows it; failures are logged and swallowed so the caller can
        /// still install the new player.
        /// </summary>
        private static void ReleasePlayer(Tizen.TV.Multimedia.Player oldPlayer)
        {
            if (oldPlayer == null)
            {
                return;
            }

            try
            {
                if (oldPlayer.State == PlayerState.Playing || oldPlayer.State == PlayerState.Paused)
                {
                    oldPlayer.Stop();
                }
                if (oldPlayer.State != PlayerState.Idle)
                {
                    oldPlayer.Unprepare();
                }
                oldPlayer.Dispose();
            }
            catch (Exception ex)
            {
                SerialLog.E(ex.ToString());
            }
        }

        /// <summary>
        /// Creates a player, sets its source and prepares it; an exception from preparing reaches
        /// the caller's catch, which logs it and calls RequestAudioStop.
        /// </summary>
        private static async Task<Tizen.TV.Multimedia.Player> CreatePreparedPlayerAsync(MediaSource source)
        {
            SerialLog.E("start preparing");

            var player = new Tizen.TV.Multimedia.Player();

            SerialLog.E("player creation done");
            player.SetSource(source);
            SerialLog.E("set source done");
            await PreparePlayerAsync(player);
            SerialLog.E("player prepare done");

            return player;
        }

        /// <summary>
        /// Fade-in tick. If the player has been released, the tick cancels its own timer. Otherwise
        /// it raises the volume by 0.1 until the next step would pass 1.0, then sets 1.0 and
        /// cancels the timer.
        /// </summary>
        private void OnPlayBgMusic(Object source, ElapsedEventArgs e)
        {
            if (player == null)
            {
                SerialLog.E(" Player is null !!! Stop timer !!! ");
                CancelStartPlayTimer();
                return;
            }

            SerialLog.E(" start volume : " + currentVolume + " volume : " + player.Volume);

            if (player.Volume + volumeInterval <= 1.0)
            {
                player.Volume += volumeInterval;
            }
            else
            {
                CancelStartPlayTimer();
                player.Volume = 1.0f;
            }
        }

        private void CancelStartPlayTimer()
        {
            SerialLog.E("Remove Start Play Timer");
            if (startPlayTimer != null)
            {
                startPlayTimer.Stop();
                startPlayTimer.Dispose();
                startPlayTimer = null;
            }
        }

        /// <summary>
        /// Starts a fade-out. The player keeps running while OnStopBgMusic lowers the volume by 0.1
        /// every 100 ms.
        /// </summary>
        internal void StopWithVolumeDecrease()
        {
            try
            {
                endPlayTimer = new Timer(timeInterval);
                endPlayTimer.Elapsed += OnStopBgMusic;
                endPlayTimer.Start();
            }
            catch (Exception ex)
            {
                SerialLog.E(ex.StackTrace);
                RequestAudioStop();
            }
        }

        /// <summary>
        /// Fade-out tick. It cancels itself if the player is gone or no longer Playing, and then
        /// leaves the player alone. From 1.0 about ten ticks bring the volume to zero; the player
        /// is then stopped, disposed and cleared, and the end event is raised.
        /// </summary>
        private void OnStopBgMusic(Object source, ElapsedEventArgs e)
        {
            if (player == null)
            {
                SerialLog.E(" Player is null !!! Stop timer !!! ");
                CancelEndPlayTimer();
                return;
            }

            SerialLog.E(" Start volume : " + currentVolume + " volume : " + player.Volume);

            if (player.State != PlayerState.Playing)
            {
                SerialLog.E(" bg is not playing state");
                CancelEndPlayTimer();
                return;
            }

            if (player.Volume - volumeInterval > 0.0f)
            {
                player.Volume -= volumeInterval;
            }
            else
            {
                SerialLog.E(" Stop Timer");
                CancelEndPlayTimer();
                player.Volume = 0.0f;

                player.Stop();
                player.Unprepare();
                player.Dispose();
                player = null;

                ContentAppEventArgs eventArgs = new ContentAppEventArgs();
                eventArgs.eventType = EContentAppEvent.E_EVENT_BG_MUSIC_END;
                utilEventHandler?.Invoke(this, eventArgs);
            }
        }

        private void CancelEndPlayTimer()
        {
            SerialLog.E("Remove End Play Timer");
            if (endPlayTimer != null)
            {
                endPlayTimer.Stop();
                endPlayTimer.Dispose();
                endPlayTimer = null;
            }
        }
    }
}
