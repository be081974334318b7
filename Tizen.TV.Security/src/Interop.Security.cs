using System;
using System.Runtime.InteropServices;

namespace Tizen.TV.Security.Interop
{
    /// <summary>The native calls of the privilege checker: the process's uid and the Cynara client.</summary>
    internal static class Internal
    {
        const string Libc = "libc";
        const string CynaraClient = "libcynara-client.so.0";

        [DllImport(Libc)]
        internal static extern uint getuid();

        [DllImport(CynaraClient, CallingConvention = CallingConvention.Cdecl)]
        internal static extern unsafe int cynara_initialize(IntPtr* cynara, IntPtr configuration);

        [DllImport(CynaraClient, CallingConvention = CallingConvention.Cdecl)]
        internal static extern int cynara_finish(IntPtr cynara);

        [DllImport(CynaraClient, CallingConvention = CallingConvention.Cdecl)]
        internal static extern int cynara_check(IntPtr cynara, string client, string clientSession, string user, string privilege);
    }

    /// <summary>What the DRM library returns.</summary>
    public enum eCDMReturnType
    {
        E_SUCCESS = 0,
        E_ERROR = -1,
    }

    /// <summary>A decrypted buffer: its native handle and its size.</summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct HandleSize
    {
        public int handle;
        public uint size;
    }

    /// <summary>One piece of a cipher: the data to decrypt and where it lies in the stream.</summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct sMsdCipherParam
    {
        public IntPtr pdata;
        public uint udatalen;
        public IntPtr piv;
        public uint uivlen;
        public IntPtr pkid;
        public uint ukidlen;
        public uint uoffset;
    }

    /// <summary>The player's decrypt function that the DRM library calls.</summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public unsafe delegate HandleSize* fpDecryptArray(int hdrm_context, sMsdCipherParam* pparamarray, int numofparam, void* pextrainfo, uint uextrainfolen);
}

namespace Tizen.TV.Security.Privilege
{
    /// <summary>What cynara_initialize and cynara_finish return.</summary>
    public enum eCynaraReturnType
    {
        CYNARA_API_SUCCESS = 0,
        CYNARA_API_OUT_OF_MEMORY = -3,
        CYNARA_API_FILESYSTEM_ERROR = -16,
    }

    /// <summary>What cynara_check answers; access is allowed on 2.</summary>
    public enum eCynaraCheckResponseType
    {
        CYNARA_API_ACCESS_DENIED = 1,
        CYNARA_API_ACCESS_ALLOWED = 2,
    }
}

namespace Tizen.TV.Security.SecureStorage
{
    /// <summary>The identity under which secure storage keeps an item, filled by InitCredentials.</summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct Credentials
    {
        public uint moduleId;
        public ulong a;
        public ulong b;
        public uint majorVersion;
        public uint minorVersion;
    }
}
