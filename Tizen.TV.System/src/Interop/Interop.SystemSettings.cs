using System;
using System.Runtime.InteropServices;
using Tizen.TV.System.Information;

public static partial class Interop
{
    /// <summary>
    /// The user's system settings by key. Strings read are allocated for the caller and freed by
    /// the marshaller after the copy.
    /// </summary>
    public static class SystemSettings
    {
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void system_settings_changed_cb(SystemSettingsKey key, IntPtr userData);

        [DllImport(Libraries.SystemSettings)]
        internal static extern int system_settings_set_value_int(SystemSettingsKey key, int value);

        [DllImport(Libraries.SystemSettings)]
        internal static extern int system_settings_get_value_int(SystemSettingsKey key, out int value);

        [DllImport(Libraries.SystemSettings)]
        internal static extern int system_settings_set_value_bool(SystemSettingsKey key, bool value);

        [DllImport(Libraries.SystemSettings)]
        internal static extern int system_settings_get_value_bool(SystemSettingsKey key, out bool value);

        [DllImport(Libraries.SystemSettings)]
        internal static extern int system_settings_set_value_string(SystemSettingsKey key, string value);

        [DllImport(Libraries.SystemSettings)]
        internal static extern int system_settings_get_value_string(SystemSettingsKey key, out string value);

        [DllImport(Libraries.SystemSettings)]
        internal static extern int system_settings_set_changed_cb(SystemSettingsKey key, IntPtr callback, IntPtr userData);

        [DllImport(Libraries.SystemSettings)]
        internal static extern int system_settings_unset_changed_cb(SystemSettingsKey key);
    }
}
