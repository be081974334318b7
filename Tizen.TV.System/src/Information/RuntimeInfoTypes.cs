using System;
using System.Runtime.InteropServices;

namespace Tizen.TV.System.Information
{
    /// <summary>
    /// The runtime information keys; the numbers are the native keys.
    /// </summary>
    public enum RuntimeInfoKeyE
    {
    }

    /// <summary>
    /// Called by the native side when the value of a key changes.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void RuntimeInfoChangedCb(RuntimeInfoKeyE key, IntPtr userData);

    /// <summary>
    /// System memory in KiB, filled by RuntimeInfo.RuntimeInfoGetSystemMemoryInfo.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public class RuntimeMemoryInfoS
    {
        public int total;
        public int used;
        public int free;
        public int cache;
        public int swap;
    }

    /// <summary>
    /// The memory of one process in KiB, as the native side lays it out.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct ProcessMemoryInfoS
    {
        public int vsz;
        public int rss;
        public int pss;
        public int shared_clean;
        public int shared_dirty;
        public int private_clean;
        public int private_dirty;
    }

    /// <summary>
    /// System CPU usage in percent per kind of time.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public class RuntimeCpuUsageS
    {
        public double user;
        public double system;
        public double nice;
        public double iowait;
    }

    /// <summary>
    /// The CPU time of one process in clock ticks.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct ProcessCpuUsageS
    {
        public int utime;
        public int stime;
    }
}
