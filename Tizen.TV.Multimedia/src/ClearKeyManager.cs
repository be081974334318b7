using System;
using System.Runtime.InteropServices;

namespace Tizen.TV.Multimedia
{
    /// <summary>
    ///  Class ClearKeyManager : Provides functions to manage DRM using ClearKey
    /// </summary>
    internal sealed class ClearKeyManager : DRMManager
    {
        public override DRMType Type
        {
            get
            {
                return DRMType.ClearKey;
            }
        }

        internal ClearKeyManager()
        {
        }

        /// <summary>
        /// Initialize the DRM manager for ClearKey
        /// </summary>
        /// <param name="appId">Application Id string</param>
        public override void Init(string appId = null)
        {
            base.Init(appId);
        }

        /// <summary>
        /// Install ClearKey
        /// </summary>
        /// <param name="clearKey">Clear Key String which is service login to install</param>
        public override void InstallClearKey(string clearKey)
        {
            // Null is rejected before any unmanaged allocation. An empty string passes with length
            // zero.
            if (clearKey == null)
                throw new ArgumentNullException("need to pass valid clearKey string");

            Interop.DRMManagerAPI.SetDataParam param = new Interop.DRMManagerAPI.SetDataParam();
            param.param1 = Marshal.StringToHGlobalAnsi(clearKey);
            // The length travels in a pointer-sized field and counts the string's characters, so
            // "abcd" is sent as 4.
            param.param2 = new IntPtr(clearKey.Length);

            var inPtr = Marshal.AllocHGlobal(Marshal.SizeOf(param));
            // The native call takes a pointer, so the struct is copied into unmanaged memory sized
            // to match it before SetData runs.
            Marshal.StructureToPtr(param, inPtr, false);
            try
            {
                Interop.DRMManagerAPI.SetData(DRMSession, "install_eme_key", inPtr).ThrowIfFailed(this, string.Format("InstallEMEKey for {0} is failed.", Type));
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                // The struct block is released whether SetData succeeds or throws, and only after
                // the call has returned.
                Marshal.FreeHGlobal(inPtr);
            }
        }
    }
}
