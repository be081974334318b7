// Stands in for the TV platform: the base media player's playback. No media is decoded here: the player walks its
// states as the platform's does (Idle, Ready, Playing, Paused), its position stays at the start, its stream reports
// no duration and it never completes, is interrupted or fails.
using System;
using System.Threading.Tasks;

namespace Tizen.Multimedia
{
    /// <summary>Where the player shows its video: a window of the UI toolkit, kept as given.</summary>
    public class Display
    {
        public Display(object window)
        {
            Window = window;
        }

        public object Window { get; }
    }

    public class PlayerErrorOccurredEventArgs : EventArgs
    {
        public PlayerErrorOccurredEventArgs(PlayerError error)
        {
            Error = error;
        }

        public PlayerError Error { get; }
    }

    public class PlaybackInterruptedEventArgs : EventArgs
    {
    }

    public class PlayerStreamInfo
    {
        internal PlayerStreamInfo()
        {
        }

        /// <summary>The duration in milliseconds; no media is decoded here, so none is known (0).</summary>
        public int GetDuration() => 0;
    }

    /// <summary>How long a stream buffers before playback starts and when it rebuffers, in milliseconds.</summary>
    public struct PlayerBufferingTime
    {
        public PlayerBufferingTime(int preBufferMillisecond, int reBufferMillisecond)
        {
            PreBufferMillisecond = preBufferMillisecond;
            ReBufferMillisecond = reBufferMillisecond;
        }

        public int PreBufferMillisecond { get; set; }

        public int ReBufferMillisecond { get; set; }
    }

    public partial class Player : IDisposable
    {
        bool disposed;

        /// <summary>Kept as given; no stream is buffered here.</summary>
        public PlayerBufferingTime BufferingTime { get; set; }

        public event EventHandler<PlayerErrorOccurredEventArgs> ErrorOccurred;
        public event EventHandler<EventArgs> PlaybackCompleted;
        public event EventHandler<PlaybackInterruptedEventArgs> PlaybackInterrupted;

        public Display Display { get; set; }

        public bool IsLooping { get; set; }

        public bool Muted { get; set; }

        /// <summary>The player's own volume, 0 to 1: kept, nothing sounds.</summary>
        public float Volume { get; set; } = 1;

        public PlayerStreamInfo StreamInfo { get; } = new PlayerStreamInfo();

        void RequireState(params PlayerState[] states)
        {
            if (disposed)
                throw new ObjectDisposedException(nameof(Player));
            if (Array.IndexOf(states, State) < 0)
                throw new InvalidOperationException($"The player is not in a valid state. Current State : {State}, Valid State : {string.Join(", ", states)}.");
        }

        /// <summary>Idle to Ready; the source must be set.</summary>
        public Task PrepareAsync()
        {
            RequireState(PlayerState.Idle);
            if (Source == null)
                throw new InvalidOperationException("No source is set.");
            OnPreparing();
            State = PlayerState.Ready;
            return Task.CompletedTask;
        }

        public void Unprepare()
        {
            if (disposed)
                throw new ObjectDisposedException(nameof(Player));
            State = PlayerState.Idle;
        }

        public void Start()
        {
            RequireState(PlayerState.Ready, PlayerState.Paused);
            State = PlayerState.Playing;
        }

        public void Pause()
        {
            RequireState(PlayerState.Playing, PlayerState.Paused);
            State = PlayerState.Paused;
        }

        public void Stop()
        {
            RequireState(PlayerState.Playing, PlayerState.Paused);
            State = PlayerState.Ready;
        }

        /// <summary>The position in milliseconds: nothing plays here, so it stays at the start.</summary>
        public int GetPlayPosition()
        {
            RequireState(PlayerState.Ready, PlayerState.Playing, PlayerState.Paused);
            return 0;
        }

        public void Dispose()
        {
            if (disposed)
                return;
            State = PlayerState.Idle;
            disposed = true;
        }
    }
}
