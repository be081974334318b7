using System;
using static Interop.NativePlayer;

namespace Tizen.TV.Multimedia
{
    /// <summary>
    /// Provides the <see cref="Player.DualMonoDetected"/> event and the status of Dual Mono.
    /// </summary>
    public class DualMonoEventArgs : EventArgs
    {
        /// <summary>
        /// Carries the flag reported by the native dual mono callback, unchanged.
        /// </summary>
        internal DualMonoEventArgs(bool dualMono)
        {
            IsDualMono = dualMono;
        }

        /// <summary>
        /// Contains the status of Dual Mono.
        /// 
        /// If true, the current content supports Dual Mono.
        /// </summary>
        public bool IsDualMono { get; }

    }
}
