using System;
using System.Runtime.InteropServices;
using Tizen.TV.System.Information;

public static partial class Interop
{
    /// <summary>
    /// Runtime information: values by key, change callbacks, memory and CPU figures. The process
    /// queries take the address of the first pid and hand back a pointer to an array of records.
    /// </summary>
    internal static class RuntimeInfo
    {
        [DllImport(Libraries.RuntimeInfo)]
        internal static extern int runtime_info_get_value_int_0(RuntimeInfoKeyE key, out int value);

        [DllImport(Libraries.RuntimeInfo)]
        internal static extern int runtime_info_get_value_bool_0(RuntimeInfoKeyE key, out bool value);

        [DllImport(Libraries.RuntimeInfo)]
        internal static extern int runtime_info_get_value_double_0(RuntimeInfoKeyE key, out double value);

        [DllImport(Libraries.RuntimeInfo)]
        internal static extern int runtime_info_get_value_string_0(RuntimeInfoKeyE key, out string value);

        [DllImport(Libraries.RuntimeInfo)]
        internal static extern int runtime_info_set_changed_cb_0(RuntimeInfoKeyE key, IntPtr callback, IntPtr userData);

        [DllImport(Libraries.RuntimeInfo)]
        internal static extern int runtime_info_unset_changed_cb_0(RuntimeInfoKeyE key);

        [DllImport(Libraries.RuntimeInfo)]
        internal static extern int runtime_info_get_system_memory_info_0(IntPtr info);

        [DllImport(Libraries.RuntimeInfo)]
        internal static extern int runtime_info_get_process_memory_info_0(out int pid, int size, out IntPtr info);

        [DllImport(Libraries.RuntimeInfo)]
        internal static extern int runtime_info_get_cpu_usage_0(IntPtr usage);

        [DllImport(Libraries.RuntimeInfo)]
        internal static extern int runtime_info_get_process_cpu_usage_0(out int pid, int size, out IntPtr usage);

        [DllImport(Libraries.RuntimeInfo)]
        internal static extern int runtime_info_get_processor_count_0(out int numCore);

        [DllImport(Libraries.RuntimeInfo)]
        internal static extern int runtime_info_get_processor_current_frequency_0(int coreIdx, out int cpuFreq);

        [DllImport(Libraries.RuntimeInfo)]
        internal static extern int runtime_info_get_processor_max_frequency_0(int coreIdx, out int cpuFreq);
    }
}
