/*
 * Declares native entry points into the ad library, plus a release routine for native-allocated
 * strings that Common.PtrToStringUtf8 frees after copying.
 */
using System;
using System.Runtime.InteropServices;

internal static partial class Interop
{
    internal static partial class AdAgent
    {
        /// <summary>
        /// Strings marshal as ANSI; the caller must keep the callback delegate referenced while
        /// native code can still invoke it.
        /// </summary>
        [DllImport(Libraries.AdAgentApi, CharSet = CharSet.Ansi)]
        internal static extern int InitialzeAd(string strLocalAppId, Tizen.TV.Service.AdAgent.MsgPortResponseCallback callback);

        [DllImport(Libraries.AdAgentApi, CharSet = CharSet.Ansi)]
        internal static extern void FinalizeAd();

        [DllImport(Libraries.AdAgentApi, CharSet = CharSet.Ansi)]
        internal static extern void ExecuteAd(string strMsg);
    }

    internal static partial class Common
    {
        /// <summary>
        /// After this call the pointer must not be read again.
        /// </summary>
        [DllImport(Libraries.CommonBridge, EntryPoint = "free_native_data")]
        internal static extern void free_native_data(IntPtr data);
    }
}
