using System.Collections.Generic;
using System;
using System.IO;
using System.Runtime.InteropServices;
using Tizen.TV.Security.Privilege;

namespace Tizen.TV.System.Information
{
    /// <summary>
    /// The RuntimeInfo class
    /// </summary>
    public class RuntimeInfo
    {
        private static string PlatformPrivilege = "http://tizen.org/privilege/internal/default/platform";

        /// <summary>
        /// One static instance initializes Cynara once. It captures the SMACK label and uid at that
        /// point and reuses them for every check. If initialization fails, the IOException from the
        /// static initializer reaches callers as a TypeInitializationException on first use.
        /// </summary>
        internal class PrivilegeUtil
        {
            private string smackLabel;
            private string uid;
            private string clientSession;
            private static PrivilegeUtil privUtil = new PrivilegeUtil();

            internal PrivilegeUtil()
            {
                if (Cynara.CynaraInitialize(false) != (int)eCynaraReturnType.CYNARA_API_SUCCESS)
                {
                    throw new IOException("Cynara initialization failed");
                }

                smackLabel = File.ReadAllText("/proc/self/attr/current");
                uid = Cynara.GetUid();
                clientSession = "";
            }
            /// <summary>
            /// Ends the Cynara session only when the instance is finalized.
            /// </summary>
            ~PrivilegeUtil()
            {
                Cynara.CynaraFinish();
            }
            public bool IsAllowed(String privilegeName)
            {
                if ((eCynaraCheckResponseType)Cynara.CynaraCheck(smackLabel, clientSession, uid, privilegeName) != eCynaraCheckResponseType.CYNARA_API_ACCESS_ALLOWED)
                {
                    return false;
                }
                return true;
            }
            public static bool IsAllowedStatic(string privilegeName)
            {
                return privUtil.IsAllowed(privilegeName);
            }
        }

        /// <summary>
        /// Function to get an integer runtime information value
        /// </summary>
        /// <param name="key">Runtime Info Enum Argument - RUNTIME_INFO_KEY_ENUM</param>
        /// <param name="value">Out value</param>
        /// <returns>ErrorCode</returns>
        public static int RuntimeInfoGetValueInt(RuntimeInfoKeyE key, out int value)
        {
            // The privilege is checked before any native call. Results are the native error codes,
            // returned unchanged.
            if (!PrivilegeUtil.IsAllowedStatic(PlatformPrivilege))
            {
                throw new MethodAccessException(PlatformPrivilege);
            };

            int result = Interop.RuntimeInfo.runtime_info_get_value_int_0(key, out value);
            return result;
        }

        /// <summary>
        /// Function to get a boolean runtime information value
        /// </summary>
        /// <param name="key">Runtime Info Enum Argument - RUNTIME_INFO_KEY_ENUM</param>
        /// <param name="value">Out value</param>
        /// <returns>ErrorCode</returns>
        public static int RuntimeInfoGetValueBool(RuntimeInfoKeyE key, out bool value)
        {
            if (!PrivilegeUtil.IsAllowedStatic(PlatformPrivilege))
            {
                throw new MethodAccessException(PlatformPrivilege);
            };

            int result = Interop.RuntimeInfo.runtime_info_get_value_bool_0(key, out value);
            return result;

        }

        /// <summary>
        /// Function to get a double runtime information value
        /// </summary>
        /// <param name="key">Runtime Info Enum Argument - RUNTIME_INFO_KEY_ENUM</param>
        /// <param name="value">Out value</param>
        /// <returns>ErrorCode</returns>
        public static int RuntimeInfoGetValueDouble(RuntimeInfoKeyE key, out double value)
        {
            if (!PrivilegeUtil.IsAllowedStatic(PlatformPrivilege))
            {
                throw new MethodAccessException(PlatformPrivilege);
            };

            int result = Interop.RuntimeInfo.runtime_info_get_value_double_0(key, out value);
            return result;
        }

        /// <summary>
        /// Function to get a string runtime information value
        /// </summary>
        /// <param name="key">Runtime Info Enum Argument - RUNTIME_INFO_KEY_ENUM</param>
        /// <param name="value">Out value</param>
        /// <returns>ErrorCode</returns>
        public static int RuntimeInfoGetValueString(RuntimeInfoKeyE key, out string value)
        {
            if (!PrivilegeUtil.IsAllowedStatic(PlatformPrivilege))
            {
                throw new MethodAccessException(PlatformPrivilege);
            };

            int result = Interop.RuntimeInfo.runtime_info_get_value_string_0(key, out value);
            return result;
        }

        /// <summary>
        /// Function to register to callback for runtime information change notification
        /// </summary>
        /// <param name="key">Runtime Info Enum Argument - RUNTIME_INFO_KEY_ENUM</param>
        /// <param name="callBack">Runtime Info Changed Callback</param>
        /// <param name="userData">UserData</param>
        /// <returns>ErrorCode</returns>
        public static int RuntimeInfoSetChangedCb(RuntimeInfoKeyE key, RuntimeInfoChangedCb callBack, IntPtr userData)
        {
            if (!PrivilegeUtil.IsAllowedStatic(PlatformPrivilege))
            {
                throw new MethodAccessException(PlatformPrivilege);
            };
            // The dictionary holds the delegate so the garbage collector does not collect it while
            // native code keeps its pointer. The indexer replaces an earlier callback for the same
            // key once native code has taken the new one; both happen under the lock.
            lock (_locker)
            {
                RuntimeInfoKeyE inputkey = key;
                // A null callback is passed as a null function pointer. When native code accepts
                // it, it is recorded in the dictionary, so unsetting that key succeeds.
                IntPtr CbPtr = callBack == null ? IntPtr.Zero : Marshal.GetFunctionPointerForDelegate(callBack);
                IntPtr UserData = userData;

                int result = Interop.RuntimeInfo.runtime_info_set_changed_cb_0(inputkey, CbPtr, UserData);
                if (result != 0)
                    return result;

                try
                {
                    runtimeInfoCallback[key] = callBack;
                }
                catch (ArgumentException)
                {
                    return -1;
                }
                return result;
            }
        }
        private static readonly object _locker = new object();
        private static Dictionary<RuntimeInfoKeyE, RuntimeInfoChangedCb> runtimeInfoCallback = new Dictionary<RuntimeInfoKeyE, RuntimeInfoChangedCb>();

        /// <summary>
        /// Function to register to Unset Changed callback for runtime information change notification
        /// </summary>
        /// <param name="key">Runtime Info Enum Argument - RUNTIME_INFO_KEY_ENUM</param>
        /// <returns>ErrorCode</returns>
        public static int RuntimeInfoUnsetChangedCb(RuntimeInfoKeyE key)
        {
            int ret = -1;
            if (!PrivilegeUtil.IsAllowedStatic(PlatformPrivilege))
            {
                throw new MethodAccessException(PlatformPrivilege);
            };
            lock (_locker)
            {
                // Unsetting a key that was never set throws instead of returning an error code.
                if (!runtimeInfoCallback.ContainsKey(key))
                {
                    throw new Exception("cannot find registered callback");
                }
                ret = Interop.RuntimeInfo.runtime_info_unset_changed_cb_0(key);
                // The delegate is dropped only after the native unset, so it stays alive as long
                // as native code may call it.
                runtimeInfoCallback.Remove(key);
            }
            return ret;
        }

        /// <summary>
        /// Function to get system memory information
        /// </summary>
        /// <param name="info"> RuntimeMemoryInfoS structure variable</param>
        /// <returns>ErrorCode</returns>
        public static int RuntimeInfoGetSystemMemoryInfo(ref RuntimeMemoryInfoS info)
        {
            // The null check comes before the privilege check, so null input throws
            // ArgumentNullException even without the privilege.
            if (info == null)
                throw new ArgumentNullException("Input value is Null");

            if (!PrivilegeUtil.IsAllowedStatic(PlatformPrivilege))
            {
                throw new MethodAccessException(PlatformPrivilege);
            };

            // The structure is copied into unmanaged memory, filled by native code and copied back
            // into the ref argument. The buffer is freed in every case once the call returns.
            IntPtr mem = Marshal.AllocHGlobal(Marshal.SizeOf(info));
            Marshal.StructureToPtr(info, mem, false);
            int result = Interop.RuntimeInfo.runtime_info_get_system_memory_info_0(mem);
            info = (RuntimeMemoryInfoS)Marshal.PtrToStructure(mem, typeof(RuntimeMemoryInfoS));
            Marshal.FreeHGlobal(mem);
            mem = IntPtr.Zero;

            return result;

        }

        /// <summary>
        /// Function to get process memory information
        /// </summary>
        /// <param name="pid"> array of process ID</param>
        /// <param name="size">number of processes' information</param>
        /// <param name="info">array of ProcessMemoryInfoS structure variable</param>
        /// <returns>ErrorCode</returns>
        public static int RuntimeInfoGetProcessMemoryInfo(int[] pid, int size, ref ProcessMemoryInfoS[] info)
        {
            if (!PrivilegeUtil.IsAllowedStatic(PlatformPrivilege))
            {
                throw new MethodAccessException(PlatformPrivilege);
            };
            IntPtr usage;
            // Passes the address of the first pid element, so pid must not be empty. The native
            // side writes the usage array pointer into usage.
            int result = Interop.RuntimeInfo.runtime_info_get_process_memory_info_0(out pid[0], size, out usage);
            if (result != 0)
            {
                return result;
            }
            int sizeOfMyStruct = Marshal.SizeOf(typeof(ProcessMemoryInfoS));

            // Reads size consecutive structures starting at usage. info must have at least size
            // slots. For example, with size 3 and a 24-byte structure, the offsets are 0, 24 and
            // 48.
            for (int i = 0; i < size; i++)
            {
                info[i] = (ProcessMemoryInfoS)Marshal.PtrToStructure(new IntPtr(usage.ToInt64() + sizeOfMyStruct * i), typeof(ProcessMemoryInfoS));
            }
            Marshal.FreeHGlobal(usage);
            return result;
        }

        /// <summary>
        /// Function to get system CPU usage
        /// </summary>
        /// <param name="usage"> RuntimeCpuUsageS structure</param>
        /// <returns>ErrorCode</returns>
        public static int RuntimeInfoGetCpuUsage(ref RuntimeCpuUsageS usage)
        {
            if (usage == null)
                throw new ArgumentNullException("Input value is Null");

            if (!PrivilegeUtil.IsAllowedStatic(PlatformPrivilege))
            {
                throw new MethodAccessException(PlatformPrivilege);
            };

            // Same copy-in, native fill and copy-back pattern as the memory query. The buffer is
            // freed before returning.
            IntPtr cpu_usage = Marshal.AllocHGlobal(Marshal.SizeOf(usage));
            Marshal.StructureToPtr(usage, cpu_usage, false);
            int result = Interop.RuntimeInfo.runtime_info_get_cpu_usage_0(cpu_usage);
            usage = (RuntimeCpuUsageS)Marshal.PtrToStructure(cpu_usage, typeof(RuntimeCpuUsageS));
            Marshal.FreeHGlobal(cpu_usage);
            cpu_usage = IntPtr.Zero;

            return result;
        }

        /// <summary>
        /// Function to get process CPU usage
        /// </summary>
        /// <param name="pid"> process ID</param>
        /// <param name="size">number of processes' information</param>
        /// <param name="usage">ProcessCpuUsageS structure array - process_cpu_usage</param>
        /// <returns>ErrorCode</returns>
        public static int RuntimeInfoGetProcessCpuUsage(int[] pid, int size, ref ProcessCpuUsageS[] usage)
        {
            if (!PrivilegeUtil.IsAllowedStatic(PlatformPrivilege))
            {
                throw new MethodAccessException(PlatformPrivilege);
            };
            IntPtr process_cpu_usage;
            // Passes the address of pid[0] and receives a pointer to size consecutive
            // ProcessCpuUsageS records. usage must hold at least size entries.
            int result = Interop.RuntimeInfo.runtime_info_get_process_cpu_usage_0(out pid[0], size, out process_cpu_usage);
            if (result != 0)
            {
                return result;
            }
            int sizeOfMyStruct = Marshal.SizeOf(typeof(ProcessCpuUsageS));
            for (int i = 0; i < size; i++)
            {
                usage[i] = (ProcessCpuUsageS)Marshal.PtrToStructure(new IntPtr(process_cpu_usage.ToInt64() + sizeOfMyStruct * i), typeof(ProcessCpuUsageS));
            }
            Marshal.FreeHGlobal(process_cpu_usage);

            return result;
        }

        /// <summary>
        /// Function to get number of CPU cores
        /// </summary>
        /// <param name="num_core">number of CPU cores</param>
        /// <returns>ErrorCode</returns>
        public static int RuntimeInfoGetProcessorCount(out int num_core)
        {
            if (!PrivilegeUtil.IsAllowedStatic(PlatformPrivilege))
            {
                throw new MethodAccessException(PlatformPrivilege);
            };

            int result = Interop.RuntimeInfo.runtime_info_get_processor_count_0(out num_core);
            return result;
        }

        /// <summary>
        /// Function to get current CPU core frequency
        /// </summary>
        /// <param name="core_idx"> core index</param>
        /// <param name="cpu_freq">current cpu frequency</param>
        /// <returns>ErrorCode</returns>
        public static int RuntimeInfoGetProcessorCurrentFrequency(int core_idx, out int cpu_freq)
        {
            if (!PrivilegeUtil.IsAllowedStatic(PlatformPrivilege))
            {
                throw new MethodAccessException(PlatformPrivilege);
            };
            // core_idx is passed unchanged. Its range is decided by the native side.
            int result = Interop.RuntimeInfo.runtime_info_get_processor_current_frequency_0(core_idx, out cpu_freq);
            return result;
        }

        /// <summary>
        /// Function to get maximum CPU core frequency
        /// </summary>
        /// <param name="core_idx">core index</param>
        /// <param name="max_cpu_freq">maximum cpu frequency</param>
        /// <returns>ErrorCode</returns>
        public static int RuntimeInfoGetProcessorMaxFrequency(int core_idx, out int max_cpu_freq)
        {
            if (!PrivilegeUtil.IsAllowedStatic(PlatformPrivilege))
            {
                throw new MethodAccessException(PlatformPrivilege);
            };
            int result = Interop.RuntimeInfo.runtime_info_get_processor_max_frequency_0(core_idx, out max_cpu_freq);
            return result;
        }
    }
}
