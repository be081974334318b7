/*
 * Registers and unregisters managed delegates as native signal and result callbacks. Each delegate
 * is converted to a function pointer and passed to the native register or unregister call. While
 * it is registered, the delegate is held in a static dictionary, which keeps it reachable so the
 * garbage collector cannot reclaim it while native code holds its pointer. The callback methods
 * are static and share one lock with the instance creation.
 */
using System;
using System.Collections.Generic;
using Tizen.TV.Broadcast.Pvr.Types;
using Tizen.TV.Broadcast.Pvr;

namespace Tizen.TV.Broadcast.Pvr
{
    public class RegisterAPI
    {
        private static RegisterAPI instance = null;
        private static object _locker = new object();
        /// <summary>
        /// The delegate is both key and value, since only the strong reference matters; delegates
        /// equal by target and method share one entry.
        /// </summary>
        private static Dictionary<PvrServiceSignalCb, PvrServiceSignalCb> mySignalCallback = new Dictionary<PvrServiceSignalCb, PvrServiceSignalCb>();
        private static Dictionary<PvrServiceResultCb, PvrServiceResultCb> myResultCallback = new Dictionary<PvrServiceResultCb, PvrServiceResultCb>();

        private RegisterAPI()
        {
            if (!PrivilegeChecker.IsAllowed("http://tizen.org/privilege/internal/default/platform"))
            {
                throw new MethodAccessException("http://tizen.org/privilege/internal/default/platform");
            }
        }

        /// <summary>
        /// Uses the same double-checked creation as the other API classes, here sharing _locker
        /// with the callback methods; a failed privilege check throws and leaves instance null.
        /// </summary>
        public static RegisterAPI GetInstance()
        {
            if (instance == null)
            {
                lock (_locker)
                {
                    if (instance == null)
                    {
                        instance = new RegisterAPI();
                        return instance;
                    }
                }
            }
            return instance;
        }

        public static int RegisterSignalCb(PvrServiceSignalCb func, IntPtr userData)
        {
            Interop.Logger.Fatal("Csharpside RegisterSignalCb PvrServiceSignal");
            lock (_locker)
            {
                try
                {
                    // The indexer overwrites an existing key rather than throwing, so registering
                    // the same delegate twice keeps one entry but calls the native register again.
                    // Only a null func raises ArgumentNullException, which this catch handles by
                    // returning 0 without a native call.
                    mySignalCallback[func] = func;
                    Interop.Logger.Fatal("Csharpside RegisterSignalCb");
                }
                catch (ArgumentException)
                {
                    Interop.Logger.Fatal("callback was already registered with same key");
                    return 0;
                }
                // The pointer is taken after the delegate is stored, so the delegate is already
                // held when native code receives it.
                IntPtr fnPtr = System.Runtime.InteropServices.Marshal.GetFunctionPointerForDelegate(func);
                IntPtr myuserData = userData;

                int ret = PvrServiceCTypeAPI.Internal.svc_pvr_register_signal_cb(fnPtr ,myuserData);

                Interop.Logger.Fatal("Csharpside svc_pvr_register_signal_cb end");

                return ret;

            }

        }

        public static int UnregisterSignalCb(PvrServiceSignalCb func)
        {
            Interop.Logger.Fatal("Csharpside UnregisterSignalCb PvrServiceSignal");
            lock (_locker)
            {
                try
                {
                    // Remove returns false for an unknown delegate instead of throwing, so the
                    // native unregister still runs; a null func is the only case caught here, and
                    // it returns 0.
                    mySignalCallback.Remove(func);
                    Interop.Logger.Fatal("Csharpside UnregisterSignalCb");
                }
                catch (ArgumentException)
                {
                    Interop.Logger.Fatal("callback was not registered with this key");
                    return 0;
                }
                IntPtr fnPtr = System.Runtime.InteropServices.Marshal.GetFunctionPointerForDelegate(func);
                return PvrServiceCTypeAPI.Internal.svc_pvr_unregister_signal_cb(fnPtr);
            }
        }

        public static int RegisterPvrResultCb(PvrServiceResultCb func, IntPtr userData)
        {
            Interop.Logger.Fatal("Csharpside RegisterPvrResultCb PsToPvrAppCb");
            lock (_locker)
            {
                try
                {
                    // Follows the same rules as RegisterSignalCb: a duplicate overwrites its entry
                    // and registers again natively, and a null delegate returns 0.
                    myResultCallback[func] = func;
                    Interop.Logger.Fatal("Csharpside RegisterPvrResultCb");
                }
                catch (ArgumentException)
                {
                    Interop.Logger.Fatal("callback was already registered with same key");
                    return 0;
                }

                IntPtr fnPtr = (func == null) ? IntPtr.Zero : System.Runtime.InteropServices.Marshal.GetFunctionPointerForDelegate(func);
                IntPtr myuserData = userData;

                int ret = PvrServiceCTypeAPI.Internal.svc_pvr_register_result_pvr_cb(fnPtr, myuserData);

                return ret;
            }

        }

        public static int UnRegisterPvrResultCb(PvrServiceResultCb func)
        {
            Interop.Logger.Fatal("Csharpside UnRegisterPvrResultCb PvrServiceSignal");
            lock (_locker)
            {
                try
                {
                    // As in UnregisterSignalCb, an unknown delegate still reaches the native
                    // unregister call.
                    myResultCallback.Remove(func);
                    Interop.Logger.Fatal("Csharpside UnRegisterPvrResultCb");

                }
                catch (ArgumentException)
                {
                    Interop.Logger.Fatal("callback was not registered with this key");
                    return 0;
                }

                IntPtr fnPtr = (func == null) ? IntPtr.Zero : System.Runtime.InteropServices.Marshal.GetFunctionPointerForDelegate(func);
                return PvrServiceCTypeAPI.Internal.svc_pvr_unregister_result_pvr_cb(fnPtr);
            }

        }
    }

}
