using System;
using Tizen.Multimedia;

namespace Tizen.TV.Multimedia
{
    /// <summary>
    /// Specifies the information about plugin missed error message type.
    /// </summary>
    public abstract class PluginMissedEventArgs : EventArgs
    {
        /// <summary>
        /// Base class for the decoder-missed events. The message names the plugin that is missing.
        /// </summary>
        internal PluginMissedEventArgs(string message)
        {
            // The message is stored as received, and no check for null or empty text is made.
            Message = message;
        }

        /// <summary>
        /// Contains which plugin is not supported.
        /// </summary>
        public string Message { get; }
    }

    /// <summary>
    /// Provides the <see cref="Player.VideoDecoderMissed"/> event with message about unsupported video codec.
    /// </summary>
    public class VideoDecoderMissedEventArgs : PluginMissedEventArgs
    {
        /// <summary>
        /// Raised when no video decoder is available. All data lives in the base message.
        /// </summary>
        internal VideoDecoderMissedEventArgs(string message) : base(message)
        {
        }
    }

    /// <summary>
    /// Provides the <see cref="Player.AudioDecoderMissed"/> event with message about unsupported audio codec.
    /// </summary>
    public class AudioDecoderMissedEventArgs : PluginMissedEventArgs
    {
        /// <summary>
        /// Raised when no audio decoder is available. All data lives in the base message.
        /// </summary>
        internal AudioDecoderMissedEventArgs(string message) : base(message)
        {
        }
    }
}
