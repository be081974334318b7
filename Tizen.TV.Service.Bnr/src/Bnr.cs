/*
 * Wraps a native backup-and-restore library for managed callers: each public static method of Bnr
 * first calls Inspector.Check, then forwards its arguments through Interop.BnrApi and casts the
 * native integer result to ErrorCode. Native code calls back through two static delegate fields,
 * and the methods behind them forward to the single stored user callback of each kind. The
 * Subscribe methods register those static delegates and then store the user callback, and the
 * Unsubscribe methods deregister and clear it. PrivilegeInspector is built once, when Bnr is first
 * used, and its Check throws PlatformNotSupportedException on every call, so in this build no
 * public method gets past its first line.
 */
using System;
using System.Runtime.InteropServices;
using System.IO;
using Tizen;
using Tizen.TV.Security.Privilege;

namespace Tizen.TV.Service.Bnr
{
    public class Bnr
    {
        //tag name to print log(s).
        private const string Tag = "BNR_CS";

        // Privilege
        private const string PrivilegePlatform = "http://tizen.org/privilege/internal/default/platform";
        /// <summary>
        /// Built by the static field initializer, so its constructor, including the file read and
        /// the Cynara setup, runs when Bnr is first used. If that constructor throws, the runtime
        /// reports it as a TypeInitializationException on that first use and on each later use of
        /// Bnr.
        /// </summary>
        private static PrivilegeInspector Inspector = new PrivilegeInspector();

        /// <summary>
        /// Each value is the integer the native functions return, so the numbers must stay equal to
        /// the library's codes. A native value outside 0 to 7 still casts, but to an unnamed
        /// ErrorCode.
        /// </summary>
        public enum ErrorCode
        {
            BNR_ERROR_SUCCESS                               = 0,
            BNR_ERROR_ERROR                                 = 1,
            BNR_ERROR_NOT_INITIALIZED                       = 2,
            BNR_ERROR_NOT_SUPPORTED                         = 3,
            BNR_ERROR_SSO_NOT_LOGIN                         = 4,
            BNR_ERROR_INVALID_PARAMETER                     = 5,
            BNR_ERROR_BACKUP_UNAVAILABLE                    = 6,
            BNR_ERROR_UNKNOWN                               = 7,
        }

        /// <summary>
        /// Passed straight from native code as the first argument of the trigger callback, so the
        /// numbers must match the native values.
        /// </summary>
        public enum TriggerCode
        {
            BNR_TRG_NONE                                    = 0,
            BNR_TRG_BACKUP                                  = 1,
            BNR_TRG_RESTORE                                 = 2,
        }

        /// <summary>
        /// Done responses sit in the 100s and errors in the 500s, for example 503 for a timeout,
        /// and the numbers must match what native code passes to the response callback.
        /// </summary>
        public enum ResponseCode
        {
            BNR_RSP_NONE                                    = 0,
                                                            // 1~99, Reserved
            BNR_RSP_DONE_BACKUP                             = 101,
            BNR_RSP_DONE_RESTORE                            = 102,
            BNR_RSP_DONE_LIST_DEVICES                       = 103,
            BNR_RSP_DONE_DELETE_DEVICE                      = 104,
            BNR_RSP_ERROR_GENERAL                           = 500,
            BNR_RSP_ERROR_SSO_NOT_LOGIN                     = 501,
            BNR_RSP_ERROR_INVALID_PARAMETER                 = 502,
            BNR_RSP_ERROR_TIMEOUT                           = 503,
            BNR_RSP_ERROR_DUPLICATED                        = 504,
        }

        /// <summary>
        /// Filled from native memory by Marshal.PtrToStructure, so the field order and types must
        /// keep matching the native structure's layout: two string pointers in this order.
        /// </summary>
        public struct ResponseData
        {
            public string jsonrsp;
            public string filepath;
        }

        public delegate void TriggerCallback(TriggerCode trigger);
        /// <summary>
        /// respdata is passed by ref, but it refers to a managed copy, so changes the handler makes
        /// are not written back to native memory.
        /// </summary>
        public delegate void ResponseCallback(ResponseCode response, ref ResponseData respdata, System.IntPtr userdata);

        /// <summary>
        /// Only one slot of each kind exists for the whole process, so a second subscription
        /// replaces the first managed callback, and unsubscribing any handler clears it for every
        /// registration.
        /// </summary>
        private static ResponseCallback RefResponseCallback = null;
        private static TriggerCallback RefTriggerCallback = null;

        // Kept alive for as long as native code may call back into them.
        private static readonly Interop.BnrApi.BNRCB_fn NativeResponseCallback = BnrCallback;
        private static readonly Interop.BnrApi.BNRTRGCB_fn NativeTriggerCallback = BnrTriggerCallback;

        /// <summary>
        /// Receives every native response callback, whichever registration it came from, and routes
        /// it to the one stored managed callback.
        /// </summary>
        private static void BnrCallback(ResponseCode response, System.IntPtr respdata, System.IntPtr userdata)
        {
            // A native callback can arrive after UnsubscribeResponse has cleared the slot, or
            // before SubscribeResponse has stored it, so the call is dropped and logged instead of
            // invoking null.
            if (null == RefResponseCallback)
            {
                Log.Error(Tag, "Unexpected Error :: Callback is not registered. Abort.");
                return;
            }

            // Copies the native structure into a managed ResponseData, converting its two string
            // pointers into managed strings.
            ResponseData data = (ResponseData)Marshal.PtrToStructure(respdata, typeof(ResponseData));

            Log.Info(Tag, ">>> CSAPI callback called.");
            RefResponseCallback(response, ref data, userdata);

            return;
        }

        /// <summary>
        /// Receives every native trigger callback and forwards only the trigger code; userdata is
        /// not passed on to the managed callback.
        /// </summary>
        private static void BnrTriggerCallback(TriggerCode trigger, System.IntPtr userdata)
        {
            if (null == RefTriggerCallback)
            {
                Log.Error(Tag, "Unexpected Error :: Callback is not registered. Abort.");
                return;
            }

            Log.Info(Tag, ">>> CSAPI trigger callback called.");
            RefTriggerCallback(trigger);

            return;
        }

        /****************************************/
        /* CSAPI functions					        */
        /****************************************/
        /**
         * @brief   Initiate BnR
         * @details Initialize BnR
         * @return  error code
         */
        public static ErrorCode Initialize(string cid, string appname)
        {
            Inspector.Check(PrivilegePlatform);
            Log.Info(Tag, "Initialize is invoked!");

            ErrorCode csharp_ret;
            // The native result comes back as an IntPtr and is narrowed with ToInt32, which throws
            // OverflowException on a 64-bit process if the value does not fit in an int.
            var csapi_ret = Interop.BnrApi.bnr_init(cid, appname);
            csharp_ret = (ErrorCode)csapi_ret.ToInt32();

            return csharp_ret;
        }

        /**
         * @brief   Finalize BnR
         * @details Finalize BnR
         * @return  error code
         */
        public static ErrorCode Finalize(string cid)
        {
            Inspector.Check(PrivilegePlatform);
            Log.Info(Tag, "Finalize is invoked!");

            ErrorCode csharp_ret;
            var csapi_ret = Interop.BnrApi.bnr_deinit(cid);
            csharp_ret = (ErrorCode)csapi_ret.ToInt32();

            return csharp_ret;
        }

        /**
         * @brief   Backup
         * @details Backups app data with a designated schema
         * @return  error code
         */
        public static ErrorCode Backup(string cid, string jsonschema, string filepath)
        {
            Inspector.Check(PrivilegePlatform);
            Log.Info(Tag, "Backup is invoked!");

            // Only jsonschema is checked here; a null cid or filepath is passed on to native code
            // unchanged.
            if (null == jsonschema) throw new ArgumentException("Input value is null");

            ErrorCode csharp_ret;
            var csapi_ret = Interop.BnrApi.bnr_backup(cid, jsonschema, filepath);
            csharp_ret = (ErrorCode)csapi_ret.ToInt32();

            return csharp_ret;
        }

        /**
         * @brief   Restore
         * @details Restore app data from a designated folder
         * @return  error code
         */
        public static ErrorCode Restore(string cid, string folderpath)
        {
            Inspector.Check(PrivilegePlatform);
            Log.Info(Tag, "Restore is invoked!");

            ErrorCode csharp_ret;
            var csapi_ret = Interop.BnrApi.bnr_restore(cid, folderpath);
            csharp_ret = (ErrorCode)csapi_ret.ToInt32();

            return csharp_ret;
        }

        /**
         * @brief   Report success
         * @details Report result of successful backup or restore
         * @return  error code
         */
        public static ErrorCode ReportSuccess(string cid)
        {
            Inspector.Check(PrivilegePlatform);
            Log.Info(Tag, "ReportSuccess is invoked!");

            ErrorCode csharp_ret;
            var csapi_ret = Interop.BnrApi.bnr_report_success(cid);
            csharp_ret = (ErrorCode)csapi_ret.ToInt32();

            return csharp_ret;
        }

        /**
         * @brief   Report failure
         * @details Report result of failed backup or restore
         * @return  error code
         */
        public static ErrorCode ReportFailure(string cid)
        {
            Inspector.Check(PrivilegePlatform);
            Log.Info(Tag, "ReportFailure is invoked!");

            ErrorCode csharp_ret;
            var csapi_ret = Interop.BnrApi.bnr_report_failure(cid);
            csharp_ret = (ErrorCode)csapi_ret.ToInt32();

            return csharp_ret;
        }

        /**
         * @brief   Register a callback
         * @details Register a result callback
         * @return  error code
         */
        public static ErrorCode SubscribeResponse(string cid, ResponseCallback callback, System.IntPtr userdata, ref int handler)
        {
            Inspector.Check(PrivilegePlatform);

            // The static NativeResponseCallback is passed rather than the user's delegate, so
            // native code keeps a pointer that stays valid, and the native side writes the new
            // registration id into handler.
            var csapi_ret = Interop.BnrApi.bnr_callback_register(cid, NativeResponseCallback, userdata, ref handler);
            Log.Info(Tag, "SubscribeResponse is invoked! -> " + handler);

            ErrorCode csharp_ret;
            // Stored after native registration and whatever the native result was, so a failed
            // registration still replaces the current callback.
            RefResponseCallback = callback;
            csharp_ret = (ErrorCode)csapi_ret.ToInt32();

            return csharp_ret;
        }

        /**
         * @brief   Deregister a callback
         * @details Deregister a result callback
         * @return  error code
         */
        public static ErrorCode UnsubscribeResponse(int handler)
        {
            Inspector.Check(PrivilegePlatform);
            Log.Info(Tag, "UnsubscribeResponse is invoked! -> " + handler);

            // The handler value is the id written by SubscribeResponse; the managed slot is
            // cleared below whatever the native call returns.
            var csapi_ret = Interop.BnrApi.bnr_callback_deregister(handler);

            ErrorCode csharp_ret;
            RefResponseCallback = null;
            csharp_ret = (ErrorCode)csapi_ret.ToInt32();

            return csharp_ret;
        }

        /**
         * @brief   Register a trigger callback
         * @details Register a trigger callback
         * @return  error code
         */
        public static ErrorCode SubscribeTrigger(string cid, TriggerCallback callback, System.IntPtr userdata, ref int handler)
        {
            Inspector.Check(PrivilegePlatform);

            // Same pattern as SubscribeResponse, but with the static trigger delegate and the
            // trigger registration function.
            var csapi_ret = Interop.BnrApi.bnr_trigger_callback_register(cid, NativeTriggerCallback, userdata, ref handler);
            Log.Info(Tag, "SubscribeTrigger is invoked! -> " + handler);

            ErrorCode csharp_ret;
            RefTriggerCallback = callback;
            csharp_ret = (ErrorCode)csapi_ret.ToInt32();

            return csharp_ret;
        }

        /**
         * @brief   Deregister a trigger callback
         * @details Deregister a trigger callback
         * @return  error code
         */
        public static ErrorCode UnsubscribeTrigger(int handler)
        {
            Inspector.Check(PrivilegePlatform);
            Log.Info(Tag, "UnsubscribeResponse is invoked! -> " + handler);

            var csapi_ret = Interop.BnrApi.bnr_trigger_callback_deregister(handler);

            ErrorCode csharp_ret;
            // Clearing the slot makes any later trigger callback log an error and return in
            // BnrTriggerCallback.
            RefTriggerCallback = null;
            csharp_ret = (ErrorCode)csapi_ret.ToInt32();

            return csharp_ret;
        }

        /// <summary>
        /// Holds the process's Cynara state, its SMACK label and its uid, and is used only through
        /// the static Inspector field.
        /// </summary>
        private class PrivilegeInspector
        {
            private const string Tag = "BNR_CS_INSPECTOR";
            //Service side
            string smackLabel;
            string uid;
            string clientSession;

            bool OnInitialized;

            public PrivilegeInspector()
            {
                OnInitialized = false;
                // Runs Initialize at once, so the inspector is fully set up by the time the static
                // field initializer finishes.
                Initialize();
            }

            public void Initialize()
            {
                // A failure here is only logged; the label and uid are still read below, and
                // construction does not stop.
                if(Cynara.CynaraInitialize(false) != 0)
                {
                    Log.Error(Tag, "Failed to initialize cynara structre");
                }

                //Get Smack Label
                smackLabel = System.IO.File.ReadAllText("/proc/self/attr/current");
                //Get UID
                uid = Cynara.GetUid();

                //Clear Client Session
                clientSession = "";

                OnInitialized = true;
                Log.Info(Tag, "Consturtor Insepctor");
            }

            public void Release()
            {
                OnInitialized = false;
                // Marks the inspector as not initialized before Cynara.CynaraFinish releases the
                // Cynara state.
                Cynara.CynaraFinish();
            }

            public void Check(string privilegeUrl)
            {
                // Throws whatever the privilege URL is, so every public Bnr method ends here with
                // PlatformNotSupportedException.
                throw new PlatformNotSupportedException("NOT supported on emulator");
            }
        }
    }

    internal static class Interop
    {
        internal static class BnrApi
        {
            /// <summary>
            /// Matches the native response callback signature; respdata points at the structure
            /// that BnrCallback copies into ResponseData.
            /// </summary>
            public delegate void BNRCB_fn(Bnr.ResponseCode response, IntPtr respdata, IntPtr userdata);
            public delegate void BNRTRGCB_fn(Bnr.TriggerCode trigger, IntPtr userdata);

            /// <summary>
            /// An absolute path, so the library is loaded from exactly this location rather than
            /// found through the loader's search paths.
            /// </summary>
            private const string LibPath = "/usr/lib/libcapi-convergence-bnr.so";

            /// <summary>
            /// Each import below returns the native result as an IntPtr, and the Bnr wrappers
            /// narrow it to an int and then cast it to ErrorCode.
            /// </summary>
            [DllImport(LibPath, EntryPoint="bnr_init")]
            internal static extern System.IntPtr bnr_init(string cid, string appname);

            [DllImport(LibPath, EntryPoint="bnr_deinit")]
            internal static extern System.IntPtr bnr_deinit(string cid);

            [DllImport(LibPath, EntryPoint="bnr_backup")]
            internal static extern System.IntPtr bnr_backup(string cid, string jsonschema, string filepath);

            [DllImport(LibPath, EntryPoint="bnr_restore")]
            internal static extern System.IntPtr bnr_restore(string cid, string folderpath);

            [DllImport(LibPath, EntryPoint="bnr_report_success")]
            internal static extern System.IntPtr bnr_report_success(string cid);

            [DllImport(LibPath, EntryPoint="bnr_report_failure")]
            internal static extern System.IntPtr bnr_report_failure(string cid);

            /// <summary>
            /// handler is passed by ref so the native side can write the new registration id into
            /// the caller's variable.
            /// </summary>
            [DllImport(LibPath, EntryPoint="bnr_callback_register")]
            internal static extern System.IntPtr bnr_callback_register(string cid, BNRCB_fn fn, System.IntPtr userdata, ref int handler);

            [DllImport(LibPath, EntryPoint="bnr_callback_deregister")]
            internal static extern System.IntPtr bnr_callback_deregister(int handler);

            /// <summary>
            /// Takes the BNRTRGCB_fn delegate type, so only a delegate with the trigger signature
            /// can be registered here.
            /// </summary>
            [DllImport(LibPath, EntryPoint="bnr_trigger_callback_register")]
            internal static extern System.IntPtr bnr_trigger_callback_register(string cid, BNRTRGCB_fn fn, System.IntPtr userdata, ref int handler);

            [DllImport(LibPath, EntryPoint="bnr_trigger_callback_deregister")]
            internal static extern System.IntPtr bnr_trigger_callback_deregister(int handler);
        }
    }
}
