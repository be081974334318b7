using System;

namespace Tizen.TV.Multimedia
{
    /// <summary>
    /// Provides support for the DRM configurations.
    /// </summary>
    public partial class DRMManager
    {
        private bool disposedValue = false;

        /// <summary>
        /// A destructor retreating unmanaged resources which created by DRMManager
        /// </summary>
        /// <since_tizen> 5 </since_tizen>
        ~DRMManager()
        {
            Dispose(false);
        }
        /// <summary>
        /// Releases the resources holds by the DRM instance.
        /// </summary>
        /// <since_tizen> 5 </since_tizen>
        public void Dispose()
        {
            // Dispose needs the privilege, so a caller without it gets an exception and the
            // finalizer is not suppressed.
            PrivilegeChecker();
            Dispose(true);
            // prevent GC to call destructor
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                // Releasing the DRM manager does not depend on disposing, so the finalizer
                // releases it too. The disposedValue flag makes this happen at most once per
                // instance.
                Interop.DRMManagerAPI.ReleaseDRMManager();
                Log.Info(LogTag, "DRMManager resource is released.");

                disposedValue = true;
            }
        }
    }
}
