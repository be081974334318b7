using System;
using System.Runtime.InteropServices;

namespace Tizen.TV.Multimedia
{
    /// <summary>
    /// Provides data for the <see cref="Player.AudioSpectrumDetected"/> event.
    /// </summary>
    /// <since_tizen> 6 </since_tizen>
    public class AudioSpectrumEventArgs : EventArgs
    {
        private int[] _bands;
        private string LogTag = "Tizen.Multimedia.Player";

        internal AudioSpectrumEventArgs(IntPtr bands, int size)
        {
            // When size is zero or negative, nothing is copied and GetBands returns null.
            if (size > 0)
            {
                _bands = new int[size];
                // The band values are copied, so the array does not depend on native memory after
                // the event is raised.
                Marshal.Copy(bands, _bands, 0, size);
            }

            else
            {
                Log.Warn(LogTag, "Size is zero");
            }
        }

        /// <summary>
        /// Gets the array of decibels values in order of frequencys.
        /// </summary>
        /// <since_tizen> 6 </since_tizen>
        public int[] GetBands()
        {
            // The internal array is returned as is, so changes made by a caller are seen by every
            // later call.
            return _bands;
        }
    }
}
