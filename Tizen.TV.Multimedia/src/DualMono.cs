using System;
using Tizen.Multimedia;
using static Interop.NativePlayer;

namespace Tizen.TV.Multimedia
{
    /// <summary>
    /// Provides information about Dual Mono.
    /// </summary>
    public class DualMono
    {
        /// <summary>
        /// Defines stereo channel types which can be used with the SetStereoChannel(ChannelType type).
        /// </summary>
        public enum ChannelType
        {
            /// <summary>
            /// Channel mode of the left stream.
            /// </summary>
            Left = 0,
            /// <summary>
            /// Channel mode of the right stream.
            /// </summary>
            Right = 1,
            /// <summary>
            /// Channel mode of the left + right streams.
            /// </summary>
            Stereo = 2,
        }

        /// <summary>
        /// Occurs when player detects DualMono setting option, when player starts play, in current resource.
        /// </summary>
        public event EventHandler<DualMonoEventArgs> Detected;

        /// <summary>
        /// DualMono reports dual mono detection for its owning player.
        /// </summary>
        private const string LogTag = "Tizen.Multimedia.Player";
        private Player _player;
        private bool _isDualMono = false;

        /// <summary>
        /// The delegate is kept in a field so that the native player never calls a delegate that
        /// has already been garbage-collected.
        /// </summary>
        private AudioIsDualmonoCallback _audioIsDualMonoCallback;

        internal DualMono(Player owner)
        {
            // The callback can only be registered while the player is in the Idle state. Any other
            // state throws before registration.
            owner.ValidatePlayerState(PlayerState.Idle);

            _player = owner;

            _audioIsDualMonoCallback = (isDualMono, userData) =>
           {
               Log.Info(LogTag, "_audioIsDualMonoCallback");
               // The last reported state is stored before the event is raised. The event handler
               // runs on whatever thread the native player uses for the callback.
               _isDualMono = isDualMono;
               Detected?.Invoke(this, new DualMonoEventArgs(isDualMono));
           };

            Interop.NativePlayer.SetAudioIsDualmonoCB(_player.Handle, _audioIsDualMonoCallback, 0).ThrowIfFailed("Failed to set DualMonoDetected callback");
        }

    }
}
