using System;
using System.Runtime.InteropServices;

internal static partial class Interop
{
    internal partial class CallResult
    {
        /// <summary>
        /// The reply text the native result points at, read up to its terminating zero; null when
        /// the result holds no string.
        /// </summary>
        public unsafe string OutString
        {
            get
            {
                return Marshal.PtrToStringAnsi(((Internal*)__Instance.ToPointer())->OutString);
            }
        }
    }
}
