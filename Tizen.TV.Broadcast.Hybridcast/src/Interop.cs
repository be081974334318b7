/*
 * Bridges managed code to the native slive provider library. FIIPCConnection_Bridge sends a
 * function name and an input string to the native Call entry, gets back a pointer to a native
 * result block, and wraps it in a CallResult. RemoteCall reads the reply text, releases the native
 * block through DisposeCallResult, and turns the JSON "ret" field into a bool; a JObject overload
 * is layered on the string one. CallResult keeps a process-wide map from native addresses to
 * managed wrappers, so a pointer already registered yields the same wrapper. Event subscription
 * and callback registration pass straight through to native exports.
 */
using System;
using System.Collections.Concurrent;
using System.Runtime.InteropServices;
using Newtonsoft.Json.Linq;
using Tizen.TV.Broadcast.Hybridcast.Utility;

internal static partial class Interop
{
    internal static class Libraries
    {
        /// <summary>
        /// Absolute path of the native library that every DllImport in this file binds to.
        /// </summary>
        public const string ITVSlib = "/usr/lib/libslive-provider.so.0.1";
    }

    internal partial class CallResult : IDisposable
    {
        /// <summary>
        /// True only when this wrapper allocated its 12-byte block itself; Dispose frees the block
        /// only then, so wrappers over pointers returned by native Call leave that memory to
        /// DisposeCallResult.
        /// </summary>
        protected bool __ownsNativeInstance;

        public IntPtr __Instance { get; protected set; }

        /// <summary>
        /// Call looks up returned pointers here to reuse a wrapper, and Dispose removes the entry.
        /// Only the allocating constructors register, so a wrapper made by __CreateInstance from a
        /// raw pointer is not found by a later lookup.
        /// </summary>
        public static readonly ConcurrentDictionary<IntPtr, CallResult> NativeToManagedMap = new ConcurrentDictionary<IntPtr, CallResult>();

        /// <summary>
        /// Mirrors the native result block: pointer at offset 0, int length at 4, byte result flag
        /// at 8, 12 bytes in all, which is why every allocation here asks for 12 bytes.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Size = 12)]
        public struct Internal
        {
            [FieldOffset(0)]
            public IntPtr OutString;

            [FieldOffset(4)]
            public int OutLength;

            [FieldOffset(8)]
            public byte bResult;

            [DllImport(Libraries.ITVSlib, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.ThisCall, EntryPoint = "??0CallResult@@QAE@ABU0@@Z")]
            internal static extern global::System.IntPtr cctor_1(global::System.IntPtr instance, global::System.IntPtr _0);
        }

        public static unsafe CallResult __CreateInstance(IntPtr native, bool skipVTables = false)
        {
            return new CallResult((Internal*)native.ToPointer(), skipVTables);
        }

        public static CallResult __CreateInstance(Internal native, bool skipVTables = false)
        {
            return new CallResult(native, skipVTables);
        }

        /// <summary>
        /// Copies the struct into a fresh 12-byte unmanaged block that must later be released with
        /// Marshal.FreeHGlobal, which Dispose does when the ownership flag is set.
        /// </summary>
        private static unsafe Internal* __CopyValue(Internal native)
        {
            var ret = (Internal*)Marshal.AllocHGlobal(12).ToPointer();
            *ret = native;
            return ret;
        }

        /// <summary>
        /// Chains to the pointer constructor with the copied block, then marks ownership and
        /// registers the wrapper in the map.
        /// </summary>
        private unsafe CallResult(Internal native, bool skipVTables = false)
            : this(__CopyValue(native), skipVTables)
        {
            __ownsNativeInstance = true;
            NativeToManagedMap[__Instance] = this;
        }

        protected unsafe CallResult(Internal* native, bool skipVTables = false)
        {
            if (native == null)
                return;
            __Instance = new IntPtr(native);
        }

        public CallResult()
        {
            __Instance = Marshal.AllocHGlobal(12);
            __ownsNativeInstance = true;
            NativeToManagedMap[__Instance] = this;
        }

        /// <summary>
        /// Copies all 12 bytes from the other wrapper's block into a new owned block, so the two
        /// wrappers can be disposed independently.
        /// </summary>
        public unsafe CallResult(CallResult _0)
        {
            __Instance = Marshal.AllocHGlobal(12);
            __ownsNativeInstance = true;
            NativeToManagedMap[__Instance] = this;
            *((Internal*)__Instance.ToPointer()) = *((Internal*)_0.__Instance.ToPointer());
        }

        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// The map entry is removed whatever the ownership; the disposing flag is not consulted.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            CallResult removed;
            NativeToManagedMap.TryRemove(__Instance, out removed);
            if (__ownsNativeInstance)
                Marshal.FreeHGlobal(__Instance);
        }
    }

    internal static class FIIPCConnection_Bridge
    {
        /// <summary>
        /// Callback registration
        /// This will register the callback to let AP to receive callback from S-Live
        /// </summary>
        /// <param name="callback"></param>
        public static void RegisterSliveCallBack(Tizen.TV.Broadcast.Hybridcast.EventHandleFunc callback)
        {
            // A null delegate passes a zero pointer. The function pointer does not keep the
            // delegate alive, so the caller must hold its own reference for as long as native code
            // may invoke it.
            IntPtr native_callback = (callback == null) ? global::System.IntPtr.Zero : Marshal.GetFunctionPointerForDelegate(callback);

            Interop.FIIPCConnection_Bridge.Internal.RegisterSliveCallBack_0(native_callback);
        }

        public static Interop.CallResult Call(string FunctionCode, string InputString)
        {
            // Both strings are copied to ANSI unmanaged buffers for the native call and freed
            // right after it returns.
            IntPtr native_FunctionCode = Marshal.StringToHGlobalAnsi(FunctionCode);
            IntPtr native_InputString = Marshal.StringToHGlobalAnsi(InputString);
            var __result = Interop.FIIPCConnection_Bridge.Internal.Call_0(native_FunctionCode, native_InputString);
            Marshal.FreeHGlobal(native_FunctionCode);
            Marshal.FreeHGlobal(native_InputString);
            global::Interop.CallResult __result1;
            // Zero yields null, a registered address yields its existing wrapper, and anything
            // else gets a new non-owning wrapper.
            if (__result == global::System.IntPtr.Zero)
                __result1 = null;
            else if (global::Interop.CallResult.NativeToManagedMap.ContainsKey(__result))
                __result1 = global::Interop.CallResult.NativeToManagedMap[__result];
            else
                __result1 = global::Interop.CallResult.__CreateInstance(__result);
            return __result1;
        }

        /// <summary>
        /// Event Subscribe
        /// </summary>
        /// <param name="event"></param>
        /// <returns> True on success, otherwise False </returns>
        public static int SubscribeSliveEvent(int @event)
        {
            // Passes the native int result through unchanged.
            return Interop.FIIPCConnection_Bridge.Internal.SubscribeSliveEvent_0(@event);
        }

         /// <summary>
        /// Event Unsubscribe
        /// </summary>
        /// <param name="event"></param>
        /// <returns> True on success, otherwise False </returns>
        public static int UnSubsribeSliveEvent(int @event)
        {
            return Interop.FIIPCConnection_Bridge.Internal.UnSubsribeSliveEvent_0(@event);
        }

        public struct Internal
        {
            /// <summary>
            /// Callback registration
            /// This will register the callback to let AP to receive callback from S-Live
            /// </summary>
            /// <param name="callback"></param>
            [DllImport(Libraries.ITVSlib, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint = "RegisterSliveCallBack")]
            internal static extern void  RegisterSliveCallBack_0(global::System.IntPtr callback);

            [DllImport(Libraries.ITVSlib, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint = "Call")]
            internal static extern global::System.IntPtr Call_0(global::System.IntPtr FunctionCode, global::System.IntPtr InputString);

            /// <summary>
            /// Event Subscribe
            /// </summary>
            /// <param name="event"></param>
            /// <returns> True on success, otherwise False </returns>
            [DllImport(Libraries.ITVSlib, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint = "SubscribeSliveEvent")]
            internal static extern int SubscribeSliveEvent_0(int @event);

            /// <summary>
            /// Event Unsubscribe
            /// </summary>
            /// <param name="event"></param>
            /// <returns> True on success, otherwise False </returns>
            [DllImport(Libraries.ITVSlib, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint = "UnSubsribeSliveEvent")]
            internal static extern int UnSubsribeSliveEvent_0(int @event);

            /// <summary>
            /// Releases a result block returned by Call; callers use this rather than
            /// CallResult.Dispose, which does not free memory it does not own.
            /// </summary>
            [DllImport(Libraries.ITVSlib, CallingConvention = global::System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint = "DisposeCallResult")]
            internal static extern void DisposeCallResult_0(global::System.IntPtr pResult);
        }

        public static void DisposeCallResult(Interop.CallResult pResult)
        {
            // A null wrapper sends a zero pointer to the native release function.
            IntPtr native_pResult = (pResult == null) ? global::System.IntPtr.Zero : pResult.__Instance;
            Interop.FIIPCConnection_Bridge.Internal.DisposeCallResult_0(native_pResult);
        }

        /// <summary>
        /// Returns true only when the native reply is non-blank JSON whose "ret" field is true, yet
        /// the raw reply is still handed back when ret is false or missing. For example a reply of
        /// {"ret":false,"x":1} gives false with that text as output, while no reply gives false
        /// with an empty string.
        /// </summary>
        internal static bool RemoteCall(string methodName, string jsonEncodedInput, out string jsonEncodedOutput)
        {
            string _msg;
            _msg = string.Format("Before call /{0}/{1}", methodName, jsonEncodedInput);
            Logger.Debug(_msg);

            var tmpJsonEncodedOutput = Interop.FIIPCConnection_Bridge.Call(methodName, jsonEncodedInput);
            if (tmpJsonEncodedOutput == null || tmpJsonEncodedOutput.OutString == null)
            {
                if (tmpJsonEncodedOutput != null)
                    DisposeCallResult(tmpJsonEncodedOutput);
                jsonEncodedOutput = "";
                _msg = string.Format("jsonEncodedInput is null");
                Logger.Debug(_msg);
                return false;
            }

            // The text is read before DisposeCallResult releases the native block.
            jsonEncodedOutput = tmpJsonEncodedOutput.OutString;
            DisposeCallResult(tmpJsonEncodedOutput);

            _msg = string.Format("After call /{0}/{1}/{2}/", methodName, jsonEncodedInput, jsonEncodedOutput);
            Logger.Debug(_msg);
            // Result
            bool ret = false;

            if (!string.IsNullOrWhiteSpace(jsonEncodedOutput))
            {
                // Malformed JSON makes JObject.Parse throw, and a "ret" value not convertible to
                // bool makes the cast throw; neither is caught here.
                JObject joOutput = JObject.Parse(jsonEncodedOutput);
                JToken token;
                if (joOutput.TryGetValue("ret", out token))
                {
                    ret = (bool)token;

                    _msg = string.Format("[ret]value {0}", ret);
                    Logger.Debug(_msg);
                }

            }

            return ret;
        }

        /// <summary>
        /// Serializes the input, delegates to the string overload, and parses the reply only on
        /// success; when "ret" is false or missing the caller gets an empty JObject even if the
        /// native side returned data.
        /// </summary>
        internal static bool RemoteCall(string methodName, JObject inJObject, out JObject outJObject)
        {
            string strInput = inJObject.ToString();
            string strOutput;

            if (!(RemoteCall(methodName, strInput, out strOutput)))
            {
                outJObject = new JObject();
                return false;
            }

            outJObject = JObject.Parse(strOutput);
            return true;
        }

        /// <summary>
        /// Applies the same "ret" rule to a reply string already obtained: blank input or a missing
        /// field gives false.
        /// </summary>
        internal static bool ParseReturnValue(string jsonString)
        {
            // Result
            bool ret = false;

            if (!string.IsNullOrWhiteSpace(jsonString))
            {
                JObject joOutput = JObject.Parse(jsonString);
                JToken token;
                if (joOutput.TryGetValue("ret", out token))
                {
                    ret = (bool)token;
                    Logger.Debug("[ret]value :" + ret.ToString());
                }

            }

            return ret;
        }
    }

}
