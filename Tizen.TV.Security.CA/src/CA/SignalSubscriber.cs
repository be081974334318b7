using System;
using System.Runtime.InteropServices;
using Tizen.TV.Broadcast.TVService.Types;

namespace Tizen.TV.Security.CA
{
    public static partial class API
    {
        /// <summary>
        /// Returns null when the CA module gives no subscriber handle.
        /// </summary>
        public static SignalSubscriber GetSignalSubscriber(SignalSubscriber.SignalCallback callback)
        {
            var subscriber = new SignalSubscriber(callback);
            return subscriber.handle == IntPtr.Zero ? null : subscriber;
        }
    }

    /// <summary>
    /// Receives the CA module's signals: each subscribed signal calls the callback given at
    /// creation.
    /// </summary>
    public class SignalSubscriber
    {
        public enum SignalType
        {
            OperatorAppInstallationChanged,
            OperatorAppInstallationReChanged,
        }

        public delegate int SignalCallback(SignalType signalType, Profile profile, ushort screenId, SignalData signalData, IntPtr userData);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate int NativeSignalCallback(int signalType, int profile, ushort screenId, IntPtr signalData, IntPtr userData);

        private readonly SignalCallback callback;
        /// <summary>
        /// Kept in a field so the function pointer the native side holds stays valid.
        /// </summary>
        private readonly NativeSignalCallback nativeCallback;
        internal IntPtr handle;

        internal SignalSubscriber(SignalCallback callback)
        {
            this.callback = callback;
            nativeCallback = OnSignal;
            handle = Interop.Internal.ca_sig_sub_create(Marshal.GetFunctionPointerForDelegate(nativeCallback));
        }

        ~SignalSubscriber()
        {
            if (handle != IntPtr.Zero)
            {
                Interop.Internal.ca_sig_sub_release(handle);
            }
        }

        public bool Subscribe(SignalType type, IntPtr userData, Profile profileId, ushort screenId)
        {
            return Interop.Internal.ca_sig_subscribe(handle, (int)type, userData, (int)profileId, screenId);
        }

        private int OnSignal(int signalType, int profile, ushort screenId, IntPtr signalData, IntPtr userData)
        {
            return callback((SignalType)signalType, (Profile)profile, screenId, new SignalData(), userData);
        }
    }
}
