/*
 * Gives the calling thread one name at two levels, the native pthread name through libpthread and
 * the managed Thread.Name, so both views of the thread agree.
 */
using System;
using System.Runtime.InteropServices;
using System.Threading;

namespace Tizen.TV.Service.CoBA.Common
{
    public class FSThread
    {
        [DllImport("/usr/lib/libpthread.so.0")]
        static extern IntPtr pthread_self();

        [DllImport("/usr/lib/libpthread.so.0")]
        static extern void pthread_setname_np(IntPtr threadHandle, string name);

        public static void SetName(string name)
        {
            var handle = pthread_self();
            pthread_setname_np(handle, name);

            Thread.CurrentThread.Name = name;
        }
    }
}
