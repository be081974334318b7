using System;
using System.Runtime.InteropServices;
using Tizen.TV.Multimedia;

internal static partial class Interop
{
    /// <summary>
    /// The native DRM manager. A session is created for one DRM type and then driven by named
    /// SetData/GetData calls ("Initialize", "Finalize", "install_license", ...).
    /// </summary>
    internal static class DRMManagerAPI
    {
        /// <summary>Native DRM types; the tree gives no numbers, they must match the library's.</summary>
        internal enum DRMType
        {
            DM_TYPE_PLAYREADY,
            DM_TYPE_EME,
        }

        /// <summary>Parameter block of SetData; which fields are read depends on the data name.</summary>
        [StructLayout(LayoutKind.Sequential)]
        internal struct SetDataParam
        {
            public IntPtr param1;
            public IntPtr param2;
        }

        [DllImport(Libraries.DRMManager, EntryPoint = "DMGRCreateDRMSession")]
        internal static extern IntPtr CreateDRMSession(Tizen.TV.Multimedia.DRMType type, string appId);

        [DllImport(Libraries.DRMManager, EntryPoint = "DMGRSetData")]
        internal static extern DMGRRet SetData(IntPtr session, string name, IntPtr value);

        [DllImport(Libraries.DRMManager, EntryPoint = "DMGRGetData")]
        internal static extern DMGRRet GetData(IntPtr session, string name, out IntPtr value);

        [DllImport(Libraries.DRMManager, EntryPoint = "DMGRReleaseDRMSession")]
        internal static extern int ReleaseDRMSession(IntPtr session);

        [DllImport(Libraries.DRMManager, EntryPoint = "DMGRReleaseDRMManager")]
        internal static extern void ReleaseDRMManager();

        [DllImport(Libraries.DRMManager, EntryPoint = "DMGRWaitForGetrightsCompleteCallback")]
        internal static extern bool WaitForGetrightsCompleteCallback(out int drmHandle, uint len, IntPtr psshData, IntPtr param);
    }
}
