using System;
using System.Runtime.InteropServices;
using Tizen.TV.Security.Interop;
using Tizen.TV.Security.Privilege;

namespace Tizen.TV.Security.DrmDecrypt
{
    internal class Library
    {
        internal const string Name = "/usr/lib/libdrmdecrypt.so.0";
    }

    /// <summary>
    /// Links the player's decryption to the DRM library. Most calls need the platform privilege;
    /// EmeDecryptarray instead needs a separate partner privilege.
    /// </summary>
    public class API
    {
        private static string privilegeName;
        private static string smackLabel;
        private static string uid;
        private static string clientSession;

        [DllImport(Library.Name, CallingConvention = CallingConvention.Cdecl)]
        private extern static int set_drm_real_decryptarray(
            int hDRMContext, 
            IntPtr pFuncDecryptArray);

        [DllImport(Library.Name, CallingConvention = CallingConvention.Cdecl)]
        private extern static int unset_drm_real_decryptarray(
            int hDRMContext);

        [DllImport(Library.Name, CallingConvention = CallingConvention.Cdecl)]
        private unsafe static extern HandleSize* decryptarray(
            [In][MarshalAs(UnmanagedType.SysUInt)] int hdrm_context, 
            [In][MarshalAs(UnmanagedType.LPStruct)] sMsdCipherParam[] pparamarray, 
            [In][MarshalAs(UnmanagedType.SysUInt)] int numofparam, 
            [In] void* pextrainfo, 
            [In] uint uextrainfolen);

        [DllImport(Library.Name, CallingConvention = CallingConvention.Cdecl)]
        private extern static int release_handle(
            ref HandleSize handle_and_size);

        [DllImport(Library.Name, CallingConvention = CallingConvention.Cdecl)]
        private static extern eCDMReturnType eme_decryptarray(
            [In] eCDMReturnType eme_decryptor,
            [In][MarshalAs(UnmanagedType.LPArray)] ref sMsdCipherParam[] pparamarray,
            [In] int numofparam,
            [In] IntPtr pextrainfo,
            [In] uint uextrainfolen,
            [In][Out][MarshalAs(UnmanagedType.LPArray)] ref HandleSize[] pparamarray_decrypted);

        public API()
        {
            privilegeName = "http://tizen.org/privilege/internal/default/platform";
            smackLabel = System.IO.File.ReadAllText("/proc/self/attr/current");
            uid = Cynara.GetUid().ToString();
            clientSession = "";

            if (Cynara.CynaraInitialize(false) != 0)
            {
                throw new Exception("Cynara Initialization Fail");
            }
        }

        ~API()
        {
            Cynara.CynaraFinish();
        }

        private void DrmDecryptCheckPrivilege()
        {
            int result;
            result = Cynara.CynaraCheck(smackLabel, clientSession, uid, privilegeName);

            if (result != 2)
            {
                throw new MethodAccessException("Only allowed for platform level privileged app");
            }
        }

        public static int SetDrmRealDecryptarray(
            int hDRMContext,
            fpDecryptArray pFuncDecryptArray)
        {
            privChecker.DrmDecryptCheckPrivilege();

            int ret = 1;

            // The delegate passed in must stay referenced by the caller for as long as it is
            // registered. Once it is collected, the function pointer becomes invalid.
            ret = set_drm_real_decryptarray(hDRMContext, Marshal.GetFunctionPointerForDelegate(pFuncDecryptArray));

            return ret;

        }

        public static int UnsetDrmRealDecryptarray(
            int hDRMContext)
        {
            privChecker.DrmDecryptCheckPrivilege();

            int ret = 1;
            ret = unset_drm_real_decryptarray(hDRMContext);

            return ret;
        }

        public unsafe static HandleSize* DecryptArray(
            int hdrm_context, 
            ref sMsdCipherParam[] pparamarray, 
            int numofparam, 
            ref int pextrainfo, 
            uint uextrainfolen)
        {
            privChecker.DrmDecryptCheckPrivilege();

            HandleSize* hs;
            // Only a copy of pextrainfo, held on the stack, is passed, so changes the native side
            // makes to it never reach the caller's variable.
            int temp = pextrainfo;             
            sMsdCipherParam[] a = pparamarray;
            hs=decryptarray(hdrm_context, a, numofparam, &temp, uextrainfolen);

            // The returned pointer belongs to the native library; ReleaseHandle is the matching
            // call to free it.
            return hs;
        }

        public static int ReleaseHandle(
            HandleSize handle_and_size)
        {
            privChecker.DrmDecryptCheckPrivilege();

            int ret = 1;
            // A local copy is passed by ref, so changes the native side makes to the handle are
            // not seen by the caller.
            HandleSize a = handle_and_size;
            ret=release_handle(ref a);

            return ret;
        }

        /// <summary>
        /// Skips the platform privilege check and checks only the partner privilege. An
        /// uninitialized Cynara is turned into a plain Exception.
        /// </summary>
        public static eCDMReturnType EmeDecryptarray(
            eCDMReturnType eme_decryptor,
            ref sMsdCipherParam[] pparamarray,
            int numofparam,
            IntPtr pextrainfo,
            uint uextrainfolen,
            ref HandleSize[] pparamarray_decrypted)
        {
            try
            {
                string privilege_name = "http://developer.quavilor.com/privilege/drminfo";
                int ret = Cynara.CynaraCheck(smackLabel, clientSession, uid, privilege_name);

                if (ret != (int)eCynaraCheckResponseType.CYNARA_API_ACCESS_ALLOWED)
                {
                    Log.Error("Tizen.TV.Security.DrmDecrypt", "CynaraCheck Failed. Access Denied (return value : " + ret + " /smackLabel : " + smackLabel + " /privilege name : " + privilege_name + " )");
                    throw new MethodAccessException("CynaraCheck Failed. Access Denied. Only Supported for Applications which have Partner Level Certificate.");
                }
            }
            catch (ObjectDisposedException e)
            {
                Log.Fatal("Tizen.TV.Security.DrmDecrypt", "Not Initialize Cynara : " + e.Message);
                throw new Exception(e.Message + " :: Cynara Initialization Fail");
            }

            eCDMReturnType retFuncVal = eCDMReturnType.E_ERROR;

            // Both arrays go by ref, so the native side may fill or replace the decrypted handles
            // the caller gets back.
            retFuncVal = eme_decryptarray(eme_decryptor, ref pparamarray, numofparam, pextrainfo, uextrainfolen, ref pparamarray_decrypted);

            return retFuncVal;
        }

        private static API privChecker = new API();
    }
}
