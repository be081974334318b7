using System;
using System.Runtime.InteropServices;
using Tizen.TV.Security.Privilege;

namespace Tizen.TV.Security.SecureStorage
{
    internal class Library
    {
        internal const string Name = "securestorage-client";
    }

    /// <summary>
    /// Wraps the secure storage client library; every public call first checks the platform
    /// privilege through the shared privChecker instance and throws MethodAccessException when it
    /// is not granted.
    /// </summary>
    public class API
    {
        private const string LogTag = "Tizen.TV.Security.SecureStorage";

        private static string privilegeName;
        private static string smackLabel;
        private static string uid;
        private static string clientSession;

        [DllImport(Library.Name, CallingConvention = CallingConvention.Cdecl)]
        private static extern int ss_init_credential(
            [Out] IntPtr creds,
            [In] uint module_id,
            [In] ulong a,
            [In] ulong b,
            [In] uint major_ver,
            [In] uint minor_ver);

        [DllImport(Library.Name, CallingConvention = CallingConvention.Cdecl)]
        private static extern int ss_write(
            [In] byte[] data,
            [In] uint dataSize,
            [In] uint offset,
            [In] string basePath,
            [In] string dataName,
            [In] IntPtr creds,
            [In] uint options
            );

        [DllImport(Library.Name, CallingConvention = CallingConvention.Cdecl)]
        private unsafe static extern int ss_read(
            [In][Out] byte** p_Result,
            [In][Out] uint* p_DataSize,
            [In] uint offset,
            [In] string basePath,
            [In] string dataName,
            [In] IntPtr creds,
            [In] uint options
            );

        [DllImport(Library.Name, CallingConvention = CallingConvention.Cdecl)]
        private static extern int ss_delete(
            [In] string basePath,
            [In] string dataName,
            [In] IntPtr creds,
            [In] uint options
            );

        [DllImport(Library.Name, CallingConvention = CallingConvention.Cdecl)]
        private unsafe static extern int ss_free_buffer(
            [In][Out] byte* buffer
            );

        public API()
        {
            privilegeName = "http://tizen.org/privilege/internal/default/platform";
            // The process's own security label is read once and reused as the client identity for
            // every privilege check.
            smackLabel = System.IO.File.ReadAllText("/proc/self/attr/current");
            uid = Cynara.GetUid().ToString();
            clientSession = "";

            // Each API instance adds one to the shared Cynara init count; the finalizer takes it
            // back off, so the handle lives until the last instance is finalized.
            if (Cynara.CynaraInitialize(false) != 0)
            {
                throw new Exception("Cynara Initialization Fail");
            }
        }

        ~API()
        {
            Cynara.CynaraFinish();
        }

        public void SecureStorageCheckPrivilege()
        {
            int result;
            result = Cynara.CynaraCheck(smackLabel, clientSession, uid, privilegeName);

            Log.Info(LogTag, "CynaraCheck return value:" + result);

            // The check passes only on a result of exactly 2; any other value, including error
            // codes, is treated as denied.
            if (result != 2)
            {
                Log.Error(LogTag, "CynaraCheck denied (return value:"+result+" /smackLabel:"+smackLabel+" /privilege name:"+privilegeName+")");
                throw new MethodAccessException("Only allowed for platform level privileged app");
            }
        }

        /// <summary>
        /// Returns the native result code, where 0 means success; cred is overwritten only on
        /// success and is left as passed in otherwise.
        /// </summary>
        public static int InitCredentials(
            ref Credentials cred,
            uint module_id,
            ulong a,
            ulong b,
            uint major_ver,
            uint minor_ver
            )
        {
            privChecker.SecureStorageCheckPrivilege();

            int ret = 1;

            Log.Info(LogTag, "Entering InitCredentials()");

            // The struct is copied into unmanaged memory for the native call and freed in finally,
            // so the block is released even when the call throws.
            IntPtr intPtrForCredentials = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(Credentials)));
            try {
                Marshal.StructureToPtr(cred, intPtrForCredentials, false);

                ret = ss_init_credential(intPtrForCredentials, module_id, a, b, major_ver, minor_ver);

                if (ret == 0)
                {
                    cred = (Credentials)Marshal.PtrToStructure(intPtrForCredentials, typeof(Credentials));
                }
            } finally {
                Marshal.FreeHGlobal(intPtrForCredentials);
            }

            Log.Info(LogTag, "Leaving InitCredentials()");

            return ret;
        }

        public static int Write(
            byte[] BytesToWrite,
            string DataName,
            Credentials Creds)
        {
            privChecker.SecureStorageCheckPrivilege();

            Log.Info(LogTag, "Entering Write()");

            int ret = 1;

            // A null BytesToWrite throws here, before any native call is made.
            uint dataSize = (uint)BytesToWrite.Length;
            string basePath = "";
            uint option = 0;

            IntPtr intPtrForCredentials = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(Credentials)));
            try {
                Marshal.StructureToPtr(Creds, intPtrForCredentials, false);

                ret = ss_write(BytesToWrite, dataSize, 0, basePath, DataName, intPtrForCredentials, option);
            } finally {
                Marshal.FreeHGlobal(intPtrForCredentials);
            }

            Log.Info(LogTag, "Leaving Write()");

            return ret;
        }

        /// <summary>
        /// On success BufferForRead is replaced by a new array of the stored size; on failure it is
        /// left untouched.
        /// </summary>
        public static unsafe int Read(
            ref byte[] BufferForRead,
            string DataName,
            Credentials Creds)
        {
            privChecker.SecureStorageCheckPrivilege();

            Log.Info(LogTag, "Entering Read()");

            int ret = 1;

            uint dataSize = 0;
            string basePath = "";
            uint option = 0;

            IntPtr intPtrForCredentials = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(Credentials)));
            try {
                Marshal.StructureToPtr(Creds, intPtrForCredentials, false);
                byte* result;
                ret = ss_read(&result, &dataSize, 0, basePath, DataName, intPtrForCredentials, option);

                if (ret == 0)
                {
                    BufferForRead = new byte[dataSize];
                    IntPtr intPtr = new IntPtr((void*)result);

                    // The native buffer is copied into managed memory first and only then handed
                    // back to the library to free, so the copy must stay ahead of ss_free_buffer.
                    Marshal.Copy(intPtr, BufferForRead, 0, (int)dataSize);

                    ss_free_buffer(result);
                }
            } finally {
                Marshal.FreeHGlobal(intPtrForCredentials);
            }

            Log.Info(LogTag, "Leaving Read()");

            return ret;
        }

        public static int Delete(
            string DataName,
            Credentials Creds)
        {
            privChecker.SecureStorageCheckPrivilege();

            Log.Info(LogTag, "Entering Delete()");

            int ret = 1;

            string basePath = "";
            uint option = 0;

            IntPtr intPtrForCredentials = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(Credentials)));
            try {
                Marshal.StructureToPtr(Creds, intPtrForCredentials, false);

                ret = ss_delete(basePath, DataName, intPtrForCredentials, option);
            } finally {
                Marshal.FreeHGlobal(intPtrForCredentials);
            }

            Log.Info(LogTag, "Leaving Delete()");

            return ret;
        }

        /// <summary>
        /// Created during static initialization, so a failure to set up Cynara surfaces as a
        /// TypeInitializationException on first use of any static member.
        /// </summary>
        private static API privChecker = new API();
    }
}
