using System.Runtime.InteropServices;
using Tizen.TV.System.Config;

public static partial class Interop
{
    /// <summary>
    /// System information: platform and custom keys by name, TV keys by number. Strings are
    /// allocated for the caller and freed by the marshaller after the copy.
    /// </summary>
    internal static class SystemInfo
    {
        [DllImport(Libraries.SystemInfo)]
        internal static extern int system_info_get_platform_bool(string key, out bool value);

        [DllImport(Libraries.SystemInfo)]
        internal static extern int system_info_get_platform_int(string key, out int value);

        [DllImport(Libraries.SystemInfo)]
        internal static extern int system_info_get_platform_string(string key, out string value);

        [DllImport(Libraries.SystemInfo)]
        internal static extern int system_info_get_custom_bool(string key, out bool value);

        [DllImport(Libraries.SystemInfo)]
        internal static extern int system_info_get_custom_int(string key, out int value);

        [DllImport(Libraries.SystemInfo)]
        internal static extern int system_info_get_custom_string(string key, out string value);

        [DllImport(Libraries.SystemInfo)]
        internal static extern int system_info_get_value_int(SystemInfoKeye key, out int value);

        [DllImport(Libraries.SystemInfo)]
        internal static extern int system_info_get_value_bool(SystemInfoKeye key, out bool value);

        [DllImport(Libraries.SystemInfo)]
        internal static extern int system_info_get_value_string(SystemInfoKeye key, out string value);

        [DllImport(Libraries.SystemInfo)]
        internal static extern int system_info_get_value_int_array(SystemInfoKeye key, out system_info_value_array value);
    }
}
