using System;

namespace Tizen.TV.Multimedia
{
    /// <summary>
    /// Provides data for the <see cref="Player.DRMOpenError"/> event.
    /// </summary>
    /// <since_tizen> 6 </since_tizen>
    public class DRMOpenErrorEventArgs : EventArgs
    {
        /// <summary>
        /// Built with the DRM type and the error text that describes why opening the session
        /// failed.
        /// </summary>
        internal DRMOpenErrorEventArgs(DRMType type, string message)
        {
            // Both values are set only here and cannot be changed afterwards.
            Type = type;
            Message = message;
        }

        /// <summary>
        /// Gets the DRM type.
        /// </summary>
        /// <value>
        /// One of the <see cref="DRMType"/> enumeration values.
        /// </value>
        /// <since_tizen> 6 </since_tizen>
        public DRMType Type { get; private set; }

        /// <summary>
        /// Gets the occurred error message.
        /// </summary>
        /// <value>
        /// A string containing the error message.
        /// </value>
        /// <since_tizen> 6 </since_tizen>
        public string Message { get; private set; }
    }
}
