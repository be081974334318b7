using System;
using System.Runtime.InteropServices;

namespace Tizen.Tv.App.FirstScreen.Common
{
    /// <summary>
    /// Static wrapper around the native allocator's trim call, used to return unused heap pages to
    /// the operating system.
    /// </summary>
    public static class NativeHeap
    {
        /// <summary>
        /// See Native C Function.
        /// Clean Unused memory
        /// <see href="http://linux.die.net/man/3/malloc_trim">http://linux.die.net/man/3/malloc_trim</see>
        /// </summary>
        /// <param name="pad">if 0, all potentially freeable memory is freed. Otherwise, specified as number of bytes to be reserved</param>
        [DllImport("libglib-2.0.so.0", EntryPoint = "malloc_trim")]
        private static extern int malloc_trim(int pad);

        /// <summary>
        /// Reclaim unused memory
        /// </summary>
        public static void ReclaimMemory()
        {
            Logger.Debug("doing malloc_trim");
            try
            {
                // A pad of 0 asks to release all freeable memory; the int result is ignored.
                malloc_trim(0);
            }
            catch (Exception e)
            {
                // Errors such as a missing native library are logged rather than thrown, so
                // callers never see a failure.
                Logger.Exception(e, "ReclaimMemory");
            }
        }
    }
}
