/*
 * Carries the elapsed time, in seconds, for one frame callback.
 */
using System;
namespace Tizen.TV.NUI
{
    internal class FrameCallbackEventArgs : EventArgs
    {
        public FrameCallbackEventArgs(float elapsedSeconds)
        {
            ElapsedSeconds = elapsedSeconds;
        }

        public float ElapsedSeconds { get; }
    }
}
