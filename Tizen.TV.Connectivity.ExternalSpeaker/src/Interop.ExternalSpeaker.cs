/*
 * Binds the native speaker-control library's C functions for managed code, all using the cdecl
 * calling convention. The public SSCBridgeAPI wrapper calls each of these only after its privilege
 * check, and casts the raw int results to its enums. The two list getters use an in/out pointer
 * and length pair, and sound-mode changes come back through a registered callback.
 */
using System;
using System.Runtime.InteropServices;

internal static class Interop
{
    internal static class ExternalSpeakerLibraries
    {
        /// <summary>
        /// The runtime loads this shared library by name the first time any BridgeAPI member is
        /// called.
        /// </summary>
        public const string Bridge = "libsscservice-api.so";
    }

    internal static class BridgeAPI
    {
        [DllImport(ExternalSpeakerLibraries.Bridge, CallingConvention = CallingConvention.Cdecl)]
        internal static extern int InitDbusConnection();

        [DllImport(ExternalSpeakerLibraries.Bridge, CallingConvention = CallingConvention.Cdecl)]
        internal static extern int IsSoundBarConnected();

        [DllImport(ExternalSpeakerLibraries.Bridge, CallingConvention = CallingConvention.Cdecl)]
        internal static extern int IsFeatureSupported();

        [DllImport(ExternalSpeakerLibraries.Bridge, CallingConvention = CallingConvention.Cdecl)]
        internal static extern int GetMode();

        [DllImport(ExternalSpeakerLibraries.Bridge, CallingConvention = CallingConvention.Cdecl)]
        internal static extern int GetWooferLevel();

        [DllImport(ExternalSpeakerLibraries.Bridge, CallingConvention = CallingConvention.Cdecl)]
        internal static extern bool IsAvailableEqualizer();

        [DllImport(ExternalSpeakerLibraries.Bridge, CallingConvention = CallingConvention.Cdecl)]
        internal static extern int IsSSCReady();

        [DllImport(ExternalSpeakerLibraries.Bridge, CallingConvention = CallingConvention.Cdecl)]
        internal static extern int SetMode(int mode);

        [DllImport(ExternalSpeakerLibraries.Bridge, CallingConvention = CallingConvention.Cdecl)]
        internal static extern int SetWooferLevel(int wooferLevel);

        [DllImport(ExternalSpeakerLibraries.Bridge, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void FiniDbusConnection();

        [DllImport(ExternalSpeakerLibraries.Bridge, CallingConvention = CallingConvention.Cdecl)]
        internal static extern bool IsAvailableWooferMode();

        /// <summary>
        /// eqLevels must point to length ints that stay fixed in memory for the call;
        /// SetEqualizerLevel pins a seven-element array to meet this.
        /// </summary>
        [DllImport(ExternalSpeakerLibraries.Bridge, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void SetEqualizerLevel(nint eqLevels, int length);

        /// <summary>
        /// Both arguments are in/out: the caller passes a buffer it allocated and its capacity in
        /// ints (10 in GetEqualizerLevel). Afterwards it copies length ints from the returned
        /// pointer, skipping the copy when length is 0 or less, and frees that pointer with
        /// FreeCoTaskMem.
        /// </summary>
        [DllImport(ExternalSpeakerLibraries.Bridge, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void GetEqualizerLevel(ref nint eqLevel, ref int length);

        /// <summary>
        /// Uses the same pointer and length protocol as GetEqualizerLevel, with a capacity of 100
        /// in GetModeList.
        /// </summary>
        [DllImport(ExternalSpeakerLibraries.Bridge, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void GetModeList(ref nint modeList, ref int length);

        [DllImport(ExternalSpeakerLibraries.Bridge, CallingConvention = CallingConvention.Cdecl)]
        internal static extern int GetWooferState();

        /// <summary>
        /// Native code keeps only the function pointer, so the caller must keep the delegate
        /// referenced; SSCBridgeAPI stores it in a static field and passes zero as user_data.
        /// </summary>
        [DllImport(ExternalSpeakerLibraries.Bridge, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void ExtSpkSetSoundModeChangedCb(ExtSpkSoundModeChangedCallback ext_spk_set_soundmode_changed_cb, nint user_data);

        /// <summary>
        /// Native code passes the sound mode as an int, which is marshalled straight into
        /// SoundmodeType (defined values 100 to 115).
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate void ExtSpkSoundModeChangedCallback(Tizen.TV.Connectivity.ExternalSpeaker.SoundmodeType soundmode, nint user_data);
    }
}
