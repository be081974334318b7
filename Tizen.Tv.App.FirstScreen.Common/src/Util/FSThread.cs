/*
 * Names the calling thread both at the OS level, through pthread_setname_np on pthread_self, and
 * as the managed Thread.Name, so the same name shows in native and managed tools.
 */
using System.Runtime.InteropServices;


namespace Tizen.Tv.App.FirstScreen.Common.Util
{
    public class FSThread
    {

        [DllImport("/usr/lib/libpthread.so.0")]
        private static extern System.IntPtr pthread_self();
        [DllImport("/usr/lib/libpthread.so.0")]
        private static extern void pthread_setname_np(System.IntPtr threadHandle, string name);
        public static void SetName(string name)
        {
            System.IntPtr threadHandle = pthread_self();
            pthread_setname_np(threadHandle, name);
            System.Threading.Thread.CurrentThread.Name = name;
        }

    }
}
