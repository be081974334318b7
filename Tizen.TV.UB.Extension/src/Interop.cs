/*
 * Declares P/Invoke bindings into a native network library. One call starts an asynchronous online
 * check on a connection handle and reports back through a Cdecl callback with a result and a
 * user-data pointer. The other call removes that callback.
 */
using System;
using System.Runtime.InteropServices;
using Tizen.Network.Connection;

namespace Tizen.TV.UB.Extension
{
	internal static class Interop
	{
		internal static class Vdcapi
		{
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void IsOnlineAsyncStateChangedCallback(int result, IntPtr userData);
			public const string VDCapiNetwork = "libvd-capi-network.so.0";

			/// <summary>
			/// The delegate passed here must stay referenced from managed code while native code
			/// may still call it, or the garbage collector can collect it.
			/// </summary>
			[DllImport(VDCapiNetwork, EntryPoint = "connection_get_is_online_async")]
			internal static extern int SetIsOnlineAsyncStateChangedCallback(SafeConnectionHandle handle, IsOnlineAsyncStateChangedCallback IsOnlineAsyncStateChnagedCb, IntPtr userData);

			[DllImport(VDCapiNetwork, EntryPoint = "connection_unset_async_cb")]
			internal static extern int UnsetIsOnlineAsyncStateChangedCallback(SafeConnectionHandle handle);
		}
	}
}
