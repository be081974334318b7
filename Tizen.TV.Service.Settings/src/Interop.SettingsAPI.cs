/*
 * Declares the P/Invoke bindings that the Settings and SettingsBlockedMenuEventHandler wrappers
 * use to reach the native settings library. The synchronous calls pass menu IDs and app names as
 * strings and get results as a bool return, a bool out parameter or a caller-supplied
 * StringBuilder. The asynchronous and subscription calls hand native code a Cdecl delegate that it
 * calls later with a result and a menu ID or a JSON list. Such a delegate must stay referenced on
 * the managed side until native code stops using it.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

internal static class Interop
{
    internal static class Libraries
    {
        /// <summary>
        /// Every DllImport below loads this library name, so renaming the library means changing
        /// only this constant.
        /// </summary>
        public const string SettingsAPI = "libsettings-api.so";
    }

    internal static class SettingsAPI
    {
        /// <summary>
        /// callback handler  to be filled by when SettingsGetItemVisibleAsync has completes and returns
        /// the result in string , if SettingsGetItemVisibleAsync fails the OnComplete
        /// function with is never be called.
        /// </summary> 
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate int settings_async_bool_cb(bool result, string menuID, IntPtr data);
       	/// <summary>
        /// callback handler to be filled after successful SubscribeBlockedMenuListCallback of Settings,if Settings Blocked MenuList fails this function will not be called.
        /// </summary> 
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		public delegate int settings_blocked_menu_list_cb(int status, [MarshalAs(UnmanagedType.LPStr)]string menuIDList, IntPtr data);

		/// <summary>
		/// The size argument gives the number of entries in menuIDList, and the wrapper passes
		/// menuList.Length. The delegate is called on each blocked-menu change, with a JSON text
		/// holding a menuIDList array.
		/// </summary>
		[DllImport(Libraries.SettingsAPI, EntryPoint = "CSharpSubscribeBlockedMenuListCallback")]
		internal static extern int CSharpSubscribeBlockedMenuListCallback([In] string[] menuIDList,[In] int size, settings_blocked_menu_list_cb cb, IntPtr data);

		/// <summary>
		/// The subscription is identified by the delegate, so this must get the same instance that
		/// was passed to the subscribe call.
		/// </summary>
		[DllImport(Libraries.SettingsAPI, EntryPoint = "CSharpUnsubscribeBlockedMenuListCallback")]
		internal static extern int CSharpUnsubscribeBlockedMenuListCallback(settings_blocked_menu_list_cb cb);

		/// <summary>
		/// The return value only reports whether the request started. The result comes later
		/// through cb, so cb must stay reachable until it runs.
		/// </summary>
		[DllImport(Libraries.SettingsAPI, EntryPoint = "CSharpGetItemVisibleAsync")]
        internal static extern  bool CSharpGetItemVisibleAsync([In] string menuID, settings_async_bool_cb cb, IntPtr data);
		[DllImport(Libraries.SettingsAPI, EntryPoint = "CSharpGetItemPathEnableAsync" )]
	    internal static extern  bool CSharpGetItemPathEnableAsync([In] string menuID, settings_async_bool_cb cb, IntPtr data);
		[DllImport(Libraries.SettingsAPI, EntryPoint = "CSharpDisableItem")]
        internal static extern  void CSharpDisableItem([In] string menuID , [In] string appName);
		[DllImport(Libraries.SettingsAPI, EntryPoint = "CSharpEnableItem")]
        internal static extern  void CSharpEnableItem([In] string menuID , [In] string appName);
		/// <summary>
		/// nLenght is the entry count sent alongside the array.
		/// </summary>
		[DllImport(Libraries.SettingsAPI, EntryPoint = "CSharpDisableItemsByList")]
	 	internal static extern  void CSharpDisableItemsByList([In] string [] menuID , [In] int nLenght, [In] string appName);
		[DllImport(Libraries.SettingsAPI, EntryPoint = "CSharpRemoveDisabledItemsByAppname")]
	 	internal static extern  void CSharpRemoveDisabledItemsByAppname([In] string appName);
		/// <summary>
		/// Native code writes into the caller's buffer, which Settings sizes to 512. Settings
		/// splits the text on ';' and drops the last piece, so it expects every entry to end with
		/// ';'.
		/// </summary>
		[DllImport(Libraries.SettingsAPI, EntryPoint = "CSharpGetDisabledItemsList")]
	 	internal static extern  void CSharpGetDisabledItemsList([Out] System.Text.StringBuilder itemList);

		[DllImport(Libraries.SettingsAPI, EntryPoint = "CSharpIsItemEnabled")]
		internal static extern bool CSharpIsItemEnabled([In] string menuID);
		/// <summary>
		/// The return value reports whether the query succeeded. The enable state itself comes back
		/// through the out parameter.
		/// </summary>
		[DllImport(Libraries.SettingsAPI, EntryPoint = "CSharpGetItemEnable")]
       	internal static extern  bool CSharpGetItemEnable([In] string menuID,[Out] out bool bItemEnable);
		[DllImport(Libraries.SettingsAPI, EntryPoint = "CSharpGetItemPathEnable")]
       	internal static extern  bool CSharpGetItemPathEnable([In] string menuID, [Out] out bool bItemEnable);
		[DllImport(Libraries.SettingsAPI, EntryPoint = "CSharpGetItemVisible")]
       	internal static extern bool CSharpGetItemVisible([In] string menuID, [Out] out bool bItemVisible);
		[DllImport(Libraries.SettingsAPI, EntryPoint = "CSharpGetItemPathVisible")]
       	internal static extern bool CSharpGetItemPathVisible([In] string menuID, [Out] out bool bItemVisible);
		[DllImport(Libraries.SettingsAPI, EntryPoint = "CSharpFlagServiceReady")]
       	internal static extern bool CSharpFlagServiceReady();
    }
}
