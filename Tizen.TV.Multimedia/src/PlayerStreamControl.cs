using Tizen.Multimedia;
using NativePlayer = Interop.NativePlayer;

namespace Tizen.TV.Multimedia
{
    /// <summary>
    /// Provides the stream control feature of a <see cref="Player"/> for multi-stream.
    /// </summary>
    public class PlayerStreamControl
    {
        ///<summary>
        /// Constructor
        /// </summary>
        internal PlayerStreamControl(Player owner)
        {
            Audio = new Stream(owner, StreamType.Audio);
            Video = new Stream(owner, StreamType.Video);
        }

        ///<summary> Audio stream </summary>
        public Stream Audio { get; }

        ///<summary> Video stream </summary>
        public Stream Video { get; }

        /// <summary>
        /// Stream class
        /// </summary>
        public class Stream
        {
            Player player;
            StreamType _streamType;

            internal Stream(Player owner, StreamType type)
            {
                _streamType = type;
                player = owner;
            }

            /// <summary>
            /// Change stream to alternative resource(like resource) when running multi stream
            /// This function is for special multi stream feature
            /// </summary>
            public void UseAlternativeResource()
            {
                // The alternative resource is set as an ini parameter, so it is only accepted
                // while the player is Idle.
                player.ValidatePlayerState(PlayerState.Idle);
                if (_streamType == StreamType.Audio)
                {
                    // The return codes of both SetIniParam calls are ignored, so a failure here is
                    // not reported to the caller.
                    NativePlayer.SetIniParam(player.Handle, "audio decoder type = sw");
                }
                else
                {
                    NativePlayer.SetIniParam(player.Handle, "use alternative resource = 2");
                }
            }

            /// <summary>
            /// Leaves this stream out of playback (a preview that plays muted video, for one), as an
            /// ini parameter, so it is only accepted while the player is Idle.
            /// </summary>
            public void Deactivate()
            {
                player.ValidatePlayerState(PlayerState.Idle);
                NativePlayer.SetIniParam(player.Handle, _streamType == StreamType.Audio ? "deactivate audio stream = 1" : "deactivate video stream = 1");
            }
        }
    }
}
