using System;
using System.Runtime.InteropServices;
using Tizen.TV.System;

public static partial class Interop
{
    /// <summary>
    /// The vconf key store. Keys are paths such as "db/menu_widget/language"; every call returns 0
    /// on success and a negative value on failure.
    /// </summary>
    internal static class Vconf
    {
        [DllImport(Libraries.Vconf, EntryPoint = "vconf_get_int")]
        internal static extern int GetInt(string key, out int value);

        [DllImport(Libraries.Vconf, EntryPoint = "vconf_get_bool")]
        internal static extern int GetBool(string key, out bool value);

        /// <summary>
        /// The native string is allocated for the caller; the marshaller copies it and frees it.
        /// </summary>
        [DllImport(Libraries.Vconf, EntryPoint = "vconf_get_str")]
        internal static extern string GetString(string key);

        [DllImport(Libraries.Vconf, EntryPoint = "vconf_set_int")]
        internal static extern int SetInt(string key, int value);

        [DllImport(Libraries.Vconf, EntryPoint = "vconf_set_bool")]
        internal static extern int SetBool(string key, bool value);

        [DllImport(Libraries.Vconf, EntryPoint = "vconf_set_str")]
        internal static extern int SetString(string key, string value);

        [DllImport(Libraries.Vconf, EntryPoint = "vconf_notify_key_changed")]
        internal static extern int NotifyKeyChanged(string key, Tizen.TV.System.Vconf.VconfCallBack callback, IntPtr userData);

        [DllImport(Libraries.Vconf, EntryPoint = "vconf_ignore_key_changed")]
        internal static extern int IgnoreKeyChanged(string key, Tizen.TV.System.Vconf.VconfCallBack callback);

        /// <summary>
        /// The name and string of a key node belong to the node, so they come back as pointers
        /// and are only copied, never freed.
        /// </summary>
        [DllImport(Libraries.Vconf, EntryPoint = "vconf_keynode_get_name")]
        internal static extern IntPtr KeynodeGetName(ref VconfKeyNode keynode);

        [DllImport(Libraries.Vconf, EntryPoint = "vconf_keynode_get_int")]
        internal static extern int KeynodeGetInt(ref VconfKeyNode keynode);

        [DllImport(Libraries.Vconf, EntryPoint = "vconf_keynode_get_bool")]
        internal static extern int KeynodeGetBool(ref VconfKeyNode keynode);

        [DllImport(Libraries.Vconf, EntryPoint = "vconf_keynode_get_str")]
        internal static extern IntPtr KeynodeGetStr(ref VconfKeyNode keynode);
    }
}
