/*
 * Turns a nonzero PictureErrorCode into an InvalidOperationException, e.g. "render error :
 * PICTURE_ERROR_RENDER."; a null message becomes "Operation failed".
 */
using System;

namespace Tizen.TV.Multimedia
{
    internal static class UnipictureErrorCodeExtensions
    {
        internal static void ThrowIfFailed(this PictureErrorCode err, string message)
        {
            if (err == PictureErrorCode.PICTURE_ERROR_NONE)
                return;

            string msg = string.Format("{0} : {1}.", message ?? "Operation failed", err.ToString());
            throw new InvalidOperationException(msg);
        }
    }
}
