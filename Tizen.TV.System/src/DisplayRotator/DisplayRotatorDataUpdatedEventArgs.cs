/*
 * Carries one DataUpdated notification: the status, orientation and angle taken from a single
 * native status struct. Only code in this assembly can create it, and the properties are read-only
 * to callers.
 */
using System;
using Tizen;

namespace Tizen.TV.System.DisplayRotator
{
    public class DisplayRotatorDataUpdatedEventArgs : EventArgs
    {
        public DisplayRotatorStatus Status { get; private set; }
        public DisplayRotatorOrientation Orientation { get; private set; }
        /// <summary>
        /// Gets the z-axis(azimuth) around intial position changed
        /// </summary>
        /// <since_tizen> 5 </since_tizen>
        public float Angle { get; private set; }

        /// <summary>
        /// Logs all three values at debug level each time an instance is built.
        /// </summary>
        internal DisplayRotatorDataUpdatedEventArgs(DisplayRotatorStatus status,DisplayRotatorOrientation orientation, float angle)
        {
            Status = status;
            Orientation = orientation;
            Angle = angle;
            Log.Debug("DisplayRotator", "Status: " + Status + " Orientation: " + Orientation + "Angle: " + Angle);
        }
    }
}
