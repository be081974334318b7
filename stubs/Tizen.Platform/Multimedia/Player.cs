// Stands in for the TV platform: the base media player. No native player here: the handle is zero and the state is kept in memory.
using System;

namespace Tizen.Multimedia
{
    public enum PlayerState
    {
        Idle,
        Ready,
        Playing,
        Paused,
    }

    /// <summary>The base player's error kinds; the stand-in names none.</summary>
    public enum PlayerError
    {
    }

    public enum StreamType
    {
        Audio,
        Video,
        Text,
    }

    public partial class Player
    {
        public Player()
        {
            State = PlayerState.Idle;
        }

        /// <summary>The native player handle; zero, as no native player stands behind the stand-in.</summary>
        public IntPtr Handle { get; } = IntPtr.Zero;

        public PlayerState State { get; protected set; }

        public MediaSource Source { get; private set; }

        public void SetSource(MediaSource source)
        {
            Source = source;
        }

        public void SetSubtitle(string path)
        {
        }

        /// <summary>Runs while the player prepares; derived players register their callbacks here.</summary>
        protected virtual void OnPreparing()
        {
        }

        /// <summary>The exception for a native error code; the stand-in has no error table, so none.</summary>
        protected static Exception GetException(int errorCode, string message) => null;
    }
}
