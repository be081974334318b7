/*
 * Binds the native logging library's asynchronous event-log call and the removal of its completion
 * callback.
 */
using System;
using System.Runtime.InteropServices;

internal static partial class Interop
{
    /// <summary>
    /// The native side calls this with an error code and the userData pointer given at submission.
    /// The managed delegate must stay referenced until then, or the garbage collector may collect
    /// it.
    /// </summary>
    internal delegate void NativeCallback(int errorCode, IntPtr userData);

    internal static partial class Logger
    {
        [DllImport(Libraries.Logger, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void AddEventLogAsync(string serviceName, string eventName, string category, string description, NativeCallback userCallback, IntPtr userData);
        [DllImport(Libraries.Logger, CallingConvention = CallingConvention.Cdecl)]
        public static extern void UnregisterClientCallback(NativeCallback userCallback);
    }
}
