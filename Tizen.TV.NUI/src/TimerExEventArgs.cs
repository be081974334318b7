/*
 * Carries a timer's elapsed time as an int and a float delta for timer events.
 */
using System;

namespace Tizen.TV.NUI
{
    internal class TimerExEventArgs : EventArgs
    {
        public TimerExEventArgs(int elapsedTime, float delta)
        {
            ElapsedTime = elapsedTime;
            Delta = delta;
        }

        public int ElapsedTime { get; private set; }

        public float Delta { get; private set; }
    }
}
