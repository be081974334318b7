/*
 * Plays a background music file through the TV multimedia player and tells subscribers when music
 * starts and ends through utilEventHandler. A request checks the feasibility flag and that the
 * file exists, then builds and prepares a new player on a thread-pool task and starts it. Timers
 * can fade music in from a low volume or fade it out to silence and stop it. The player and its
 * source are static, so every instance shares one playing track. Fade callbacks and play tasks run
 * off the caller's thread, so events can arrive on any thread.
 */
using System;
using System.Threading.Tasks;
using System.IO;
using Tizen.Multimedia;
using Tizen.TV.Multimedia;
using Player = Tizen.TV.Multimedia.Player;

namespace Tizen.TV.Service.Ambient.Util
{
    internal class BGMusicUtil
    {
        /// <summary>
        /// Gate for RequestAudioPlay; false by default, so callers must set it before any music
        /// plays.
        /// </summary>
        private bool musicFeasibility = false;
        private static MediaUriSource uriSoruce;
        /// <summary>
        /// Shared by all instances; each new play releases it first, so one player at most is kept
        /// here.
        /// </summary>
        private static Player player;
        /// <summary>
        /// Last requested path, reused by PlayWithVolumeIncrease; cleared when a stop finds a
        /// player.
        /// </summary>
        private string audioPath = null;
        private bool isLooping = false;

        public enum E_BG_MUSIC_STATUS
        {
            E_BG_MUSIC_STOP = 0,
            E_BG_MUSIC_PLAY = 1,
            E_BG_MUSIC_REQUEST_STOP = 2,
            E_BG_MUSIC_REQUEST_PLAY = 3,
        }

        /// <summary>
        /// Raised with E_EVENT_BG_MUSIC_START after a player starts and with E_EVENT_BG_MUSIC_END
        /// on stops, failures and fade-out completion.
        /// </summary>
        public event EventHandler<ContentAppEventArgs> utilEventHandler;

        public bool MusicFeasibility
        {
            get { return musicFeasibility; }
            set { musicFeasibility = value; }
        }

        internal void RequestAudioPlay([global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.LPStr)] string bgMusicPath, bool isLooping)
        {
            // The path is stored before the feasibility check, so it is kept even when playback is
            // refused.
            audioPath = bgMusicPath;
            if (MusicFeasibility == false)
            {
                SerialLog.E("MusicFeasibility == false");
                return;
            }
            SerialLog.E("audioPath : " + audioPath);
            // A missing file stops any current music and raises the end event instead of playing.
            if (!File.Exists(audioPath))
            {
                RequestAudioStop();
                SerialLog.E("Invalid Sound file Path (" + audioPath + ")");
                return;
            }
            // The caller returns at once; preparing and starting happen on the thread pool.
            _ = Task.Run(async () =>
            {
                try
                {
                    // Stored so a later PlayWithVolumeIncrease loops the same way.
                    this.isLooping = isLooping;
                    // Releases any earlier player before the new one replaces the static field.
                    ReleasePlayer();
                    uriSoruce = new MediaUriSource(audioPath);
                    player = await CreatePreparedPlayerAsync(uriSoruce);
                    player.IsLooping = this.isLooping;
                    player.Start();
                    ContentAppEventArgs args = new ContentAppEventArgs();
                    args.eventType = EContentAppEvent.E_EVENT_BG_MUSIC_START;
                    utilEventHandler?.Invoke(this, args);
                }
                catch (Exception err)
                {
                    // Any failure in creating, preparing or starting the player is logged and
                    // turned into a stop, which raises the end event.
                    SerialLog.E(err.ToString());
                    RequestAudioStop();
                }
            });
        }

        internal void RequestAudioStop()
        {
            // A player that is not in the Playing state stays in the field; only a playing one is
            // stopped, unprepared and disposed.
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

            // The end event is raised even when there was no player to stop.
            ContentAppEventArgs e = new ContentAppEventArgs();
            e.eventType = EContentAppEvent.E_EVENT_BG_MUSIC_END;
            utilEventHandler?.Invoke(this, e);
        }

        /// <summary>
        /// Replays the stored path with the stored looping flag, starting quietly and raising the
        /// volume on a timer; MusicFeasibility is not consulted here.
        /// </summary>
        internal void PlayWithVolumeIncrease()
        {
            // A null path also fails this check, so calling this before any request only stops and
            // raises the end event.
            if (!File.Exists(audioPath))
            {
                RequestAudioStop();
                SerialLog.E(" audio Path is Invalid !!! return !!! ");
                return;
            }
            _ = Task.Run(async () =>
            {
                try
                {
                    SerialLog.E(" Audio Path : " + audioPath);
                    ReleasePlayer();
                    uriSoruce = new MediaUriSource(audioPath);
                    player = await CreatePreparedPlayerAsync(uriSoruce);
                    player.IsLooping = isLooping;
                    player.Start();

                    ContentAppEventArgs args = new ContentAppEventArgs();
                    args.eventType = EContentAppEvent.E_EVENT_BG_MUSIC_START;
                    utilEventHandler?.Invoke(this, args);

                    // Starts at 0.1; OnPlayBgMusic adds 0.1 every 100 ms, reaching full volume in
                    // roughly a second.
                    player.Volume = startVolume;
                    currentVolume = player.Volume;
                    startPlayTimer = new global::System.Timers.Timer(timeInterval);
                    startPlayTimer.Elapsed += OnPlayBgMusic;
                    startPlayTimer.Start();
                }
                catch (Exception err)
                {
                    SerialLog.E(err.ToString());
                    RequestAudioStop();
                }
            });
        }

        /// <summary>
        /// Prepares the player, recording any ErrorOccurred report raised meanwhile so a failed
        /// prepare can name the player error.
        /// </summary>
        private static async Task PreparePlayerAsync(Player player)
        {
            PlayerError? error = null;
            EventHandler<PlayerErrorOccurredEventArgs> errorHandler = (s, e) =>
            {
                error = e.Error;
            };
            player.ErrorOccurred += errorHandler;
            try
            {
                await player.PrepareAsync();
            }
            catch
            {
                // When the player reported an error, a new exception carrying it replaces the
                // original; otherwise the original is rethrown.
                if (error.HasValue)
                {
                    string msg = string.Format("Failed to prepare the player. Error : {0}.", error);
                    throw new global::System.Exception(msg);
                }

                // Rethrow an original exception
                throw;
            }
            finally
            {
                // Detached in every case so handlers do not pile up on the player.
                player.ErrorOccurred -= errorHandler;
            }
        }

        /// <summary>
        /// Stops and disposes the player of an earlier request, so a new one never plays beside it.
        /// </summary>
        private static void ReleasePlayer()
        {
            Player oldPlayer = player;
            if (oldPlayer != null)
            {
                // The field is cleared before stopping, so fade timer callbacks that read it
                // afterwards see null and cancel themselves.
                player = null;
                if (oldPlayer.State == PlayerState.Playing)
                {
                    oldPlayer.Stop();
                }
                oldPlayer.Dispose();
            }
        }

        /// <summary>
        /// Builds a player for the source and returns it only once preparation succeeds; a prepare
        /// failure propagates to the caller's catch.
        /// </summary>
        private static async Task<Player> CreatePreparedPlayerAsync(MediaSource source)
        {
            SerialLog.E("start preparing");
            var player = new Player();
            SerialLog.E("player creation done");
            player.SetSource(source);
            SerialLog.E("set source done");
            await PreparePlayerAsync(player);
            SerialLog.E("player prepare done");
            return player;
        }

        /// <summary>
        /// Starts lowering the volume by 0.1 every 100 ms; OnStopBgMusic stops the player and
        /// raises the end event once the volume can drop no further.
        /// </summary>
        internal void StopWithVolumeDecrease()
        {
            try
            {
                endPlayTimer = new global::System.Timers.Timer(timeInterval);
                endPlayTimer.Elapsed += OnStopBgMusic;
                endPlayTimer.Start();
            }
            catch (Exception e)
            {
                SerialLog.E(e.StackTrace);
                RequestAudioStop();
            }
        }

        private global::System.Timers.Timer startPlayTimer;
        private global::System.Timers.Timer endPlayTimer;
        private const float startVolume = 0.1f;
        private const int timeInterval = 100;
        private const float volumeInterval = 0.1f;

        private float currentVolume;

        /// <summary>
        /// Timer callback for the fade-in; when the next step would pass 1 it sets exactly 1 and
        /// stops the timer.
        /// </summary>
        private void OnPlayBgMusic(object source, global::System.Timers.ElapsedEventArgs e)
        {
            if (player == null)
            {
                SerialLog.E(" Player is null !!! Stop timer !!! ");
                CancelStartPlayTimer();
                return;
            }
            SerialLog.E(" start volume : " + currentVolume + " volume : " + player.Volume);

            if ((player.Volume + volumeInterval) <= 1)
            {
                player.Volume = player.Volume + volumeInterval;
            }
            else
            {
                CancelStartPlayTimer();
                player.Volume = 1;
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
        /// Timer callback for the fade-out; stops the timer early when there is no player or it is
        /// not playing.
        /// </summary>
        private void OnStopBgMusic(object source, global::System.Timers.ElapsedEventArgs e)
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

            // Example: from 1.0 the volume falls by 0.1 per tick; once a further step would not
            // stay above zero, the else branch mutes and tears down the player.
            if ((player.Volume - volumeInterval) > 0)
            {
                player.Volume = player.Volume - volumeInterval;
            }
            else
            {
                SerialLog.E(" Stop Timer");
                CancelEndPlayTimer();
                player.Volume = 0;

                player.Stop();
                player.Unprepare();
                player.Dispose();
                player = null;

                ContentAppEventArgs args = new ContentAppEventArgs();
                args.eventType = EContentAppEvent.E_EVENT_BG_MUSIC_END;
                utilEventHandler?.Invoke(this, args);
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
