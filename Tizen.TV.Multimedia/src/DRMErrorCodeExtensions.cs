/*
 * Converts any DMGRRet other than DM_ERROR_NONE into an InvalidOperationException carrying the
 * caller's message, after logging the code and disposing the given manager.
 */
using System;

namespace Tizen.TV.Multimedia
{
    internal static class DRMErrorCodeExtensions
    {
        internal static void ThrowIfFailed(this DMGRRet err, DRMManager manager, string message)
        {
            if (err != DMGRRet.DM_ERROR_NONE)
            {
                Log.Error(DRMManager.LogTag, $"Invalid Operation. Error code : {err.ToString()}");
                // Disposing before throwing releases the native DRM manager even if the caller
                // catches the exception.
                manager.Dispose();
                throw new InvalidOperationException(message);
            }
        }
    }
}
