/*
 * Declares P/Invoke bindings to a native analyzer library. The bindings are two Cdecl callback
 * delegate types and four entry points: one initializes the library, one connects by name, and two
 * register callbacks. One callback takes no arguments and the other takes four ints named x, y, w
 * and h.
 */
using System;
using System.Runtime.InteropServices;
using Tizen.NUI.BaseComponents;


namespace Tizen.TV.NUI
{
	internal static class Interop
	{
		internal static class Library
		{
            public const string NUIAnalyzer = "libclouseau.so.0.2.0";
        }

		internal static class NUIAnalyzer
		{
			/// <summary>
			/// Callers must keep the delegates they pass to the register functions referenced,
			/// because the garbage collector does not know that native code holds them.
			/// </summary>
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void NUIAnalyzerCallback();
			[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
			internal delegate void NUIAnalyzerHighlightCallback(int x, int y, int w, int h);

			[DllImport(Interop.Library.NUIAnalyzer, EntryPoint = "clouseau_init", CallingConvention = CallingConvention.Cdecl)]
			public static extern IntPtr Initialize();
			[DllImport(Interop.Library.NUIAnalyzer, EntryPoint = "clouseau_app_connect", CallingConvention = CallingConvention.Cdecl)]
			public static extern IntPtr Connect(string name);
			[DllImport(Interop.Library.NUIAnalyzer, EntryPoint = "analyzer_user_recive_event_register", CallingConvention = CallingConvention.Cdecl)]
			public static extern void RegisterRequestCallback(NUIAnalyzerCallback func);
			[DllImport(Interop.Library.NUIAnalyzer, EntryPoint = "analyzer_user_highlight_register", CallingConvention = CallingConvention.Cdecl)]
			public static extern void RegisterHighlighyCallback(NUIAnalyzerHighlightCallback func);
		}
	}
}
