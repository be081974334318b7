using System;
using static Interop.NativePlayer;

namespace Tizen.TV.Multimedia
{
    /// <summary>
    /// Provides data for the <see cref="Player.SourceBitrateChanged"/> event.
    /// </summary>
    public class SourceBitrateChangedEventArgs : EventArgs
    {
        /// <summary>
        /// The bitrate in bps is stored exactly as the native side reported it.
        /// </summary>
        internal SourceBitrateChangedEventArgs(uint data)
        {
            Bitrate = data;
        }

        /// <summary>
        /// Gets the extracted bitrate meta data value.
        /// </summary>
        /// <value>
        /// An unsigned integer containing the bitrate value in a unit of bits per second (bps).
        /// </value>
        public uint Bitrate { get; private set; }

    }
}
