using System;

namespace Tizen.TV.Multimedia
{
    /// <summary>
    /// Provides data for the <see cref="Player.DRMLicenseRequested"/> event.
    /// </summary>
    /// <since_tizen> 6 </since_tizen>
    public class DRMLicenseRequestEventArgs : EventArgs
    {
        /// <summary>
        /// Carries the DRM type together with the Base64 challenge that the PlayReady callback
        /// produced from the native data.
        /// </summary>
        internal DRMLicenseRequestEventArgs(DRMType type, string challengeData)
        {
            // Both values are set only here and cannot be changed afterwards.
            Type = type;
            ChallengeData = challengeData;
        }

        /// <summary>
        /// Gets the supported DRM type for the current streaming content.
        /// </summary>
        /// <value>
        /// One of the <see cref="DRMType"/> enumeration values.
        /// </value>
        /// <since_tizen> 6 </since_tizen>
        public DRMType Type { get; private set; }

        /// <summary>
        /// Gets the challenge data.
        /// </summary>
        /// <value>
        /// A string containing the challenge data.
        /// </value>
        /// <since_tizen> 6 </since_tizen>
        public string ChallengeData { get; private set; }
    }
}
