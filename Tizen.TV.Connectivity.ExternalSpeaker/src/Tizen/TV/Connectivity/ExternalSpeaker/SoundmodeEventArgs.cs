using System;

namespace Tizen.TV.Connectivity.ExternalSpeaker
{
    /// <summary>
    /// Class for the Soundmode Event Arguments.
    /// </summary>
    public class SoundmodeEventArgs : EventArgs
    {
        /// <summary>
        /// Holds whatever pointer value the native notification supplied; this class never
        /// dereferences it. The registration in SSCBridgeAPI always passes a zero pointer.
        /// </summary>
        nint _user_data;
        SoundmodeType _soundmode;

        /// <summary>
        /// internal constructor to intialize property.
        /// </summary>
        /// <param name="soundmode">The new sound mode.</param>
        /// <param name="user_data">The user data passed with the notification.</param>
        internal SoundmodeEventArgs(SoundmodeType soundmode, nint user_data)
        {
            // Both values are fixed at construction; the properties are read-only, so handlers
            // cannot alter what other subscribers see.
            _soundmode = soundmode;
            _user_data = user_data;
        }

        /// <summary>
        /// The user data passed with the sound mode change notification.
        /// </summary>
        public nint UserData
        {
            get
            {
                return _user_data;
            }
        }

        /// <summary>
        /// The sound mode after the change.
        /// </summary>
        public SoundmodeType ChangedSoundMode
        {
            get
            {
                return _soundmode;
            }
        }
    }
}
