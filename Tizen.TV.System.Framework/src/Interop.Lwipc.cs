using System.Runtime.InteropServices;

internal static partial class Interop
{
    /// <summary>
    /// Event names are marshalled with the default string marshalling for DllImport; nothing here
    /// enforces MaxEventName, so callers must keep names within that length.
    /// </summary>
    internal static class Lwipc
    {
        /// <summary>
        /// This function wait event.
        /// </summary>
        /// <param name="name">The event name.</param>
        /// <param name="timeOut">The time out.</param>
        /// <returns>The result of waiting the event.</returns>
        /// <since_tizen> 3 </since_tizen>
        [DllImport(Libraries.Lwipc, EntryPoint = "LwipcWaitEvent", CallingConvention = CallingConvention.Cdecl)]
        internal static extern int WaitEvent(string name, uint timeOut);

        /// <summary>
        /// This function raise event for wait_event.
        /// </summary>
        /// <param name="name">The event name.</param>
        /// <returns>The result of raising the event.</returns>
        /// <since_tizen> 3 </since_tizen>
        [DllImport(Libraries.Lwipc, EntryPoint = "LwipcEventDone", CallingConvention = CallingConvention.Cdecl)]
        internal static extern int EventDone(string name);

        /// <summary>
        /// This function reset event.
        /// </summary>
        /// <param name="name">The event name.</param>
        /// <returns>The result of resetting the event.</returns>
        /// <since_tizen> 3 </since_tizen>
        [DllImport(Libraries.Lwipc, EntryPoint = "LwipcResetEvent", CallingConvention = CallingConvention.Cdecl)]
        internal static extern int ResetEvent(string name);

        /// <summary>
        /// This function checks if event is done.
        /// </summary>
        /// <param name="name">The event name.</param>
        /// <returns>If done is positive value otherwise 0.</returns>
        /// <since_tizen> 3 </since_tizen>
        [DllImport(Libraries.Lwipc, EntryPoint = "LwipcIsDone", CallingConvention = CallingConvention.Cdecl)]
        internal static extern int IsDone(string name);
    }
}
