using Tizen.Multimedia;
using NativeVR360 = Interop.NativeVR360;
namespace Tizen.TV.Multimedia
{
    /// <summary>
    /// Provides the 360 degree playing feature of a <see cref="Player"/>.
    /// </summary>
    /// <remarks>
    /// Tizen.Multimedia.VR360 allow you to playback 360 contents in 2 Modes.
    /// STIREO and MONO can be chosen.
    /// </remarks>
    public class VR360
    {
        /// <summary>
        /// VR360 is only created in the Idle state, and Mode can only be set while the player is
        /// still Idle.
        /// </summary>
        Player _player;

        internal VR360(Player owner)
        {
            owner.ValidatePlayerState(PlayerState.Idle);
            _player = owner;
        }
        /// <summary>
        /// Gets/Sets a player mode for 360 media format support.
        /// it indicates the property values mode, which can be set values depending on Media.
        /// 
        /// </summary>
        public VR360Mode Mode
        {
            set
            {
                // The 360 mode has to be chosen before preparing, so any state other than Idle
                // throws InvalidOperationException.
                _player.ValidatePlayerState(PlayerState.Idle);

                PlayerErrorCodeExtensions.ThrowIfFailed(NativeVR360.SetMode(_player.Handle, value),
                    "Failed to VR360 SetMode");
            }
        }
    }
}
