/*
 * Turns a native status code into an exception. The int is cast to CurlError, and every case,
 * including an unrecognized value, throws InvalidOperationException, so the method never returns
 * normally. Only the message differs between cases.
 */
using System;

namespace Tizen.TV.Network.Curl
{
    internal static class CurlErrorFactory
    {
        internal static void ThrowCurlException(int exception)
        {
            // The cast succeeds for any int; a value that matches no CurlError member, such as -1,
            // reaches the default case and gives "unknown exception".
            CurlError error = (CurlError)exception;
            switch (error)
            {
                case CurlError.InvalidParameter:
                    throw new InvalidOperationException("Invalid Parameter");

                case CurlError.Cancelled:
                    throw new InvalidOperationException("Operation cancelled");

                case CurlError.NoData:
                    throw new InvalidOperationException("No data available");

                // CurlManager forwards a native result of 0 unchanged, so a zero status ends here
                // with this message rather than being treated as success.
                case CurlError.None:
                    throw new InvalidOperationException("None error occurred");

                case CurlError.NotInitialized:
                    throw new InvalidOperationException("TVCurl not initialized");

                case CurlError.TimedOut:
                    throw new InvalidOperationException("operation timed out");

                case CurlError.OutOfMemory:
                    throw new InvalidOperationException("out of memory");

                case CurlError.PermissionDenied:
                    throw new InvalidOperationException("permission denied");

                case CurlError.QuotaExceeded:
                    throw new InvalidOperationException("quota exceeded");

                case CurlError.ResourceBusy:
                    throw new InvalidOperationException("resource is busy");

                case CurlError.NowInProgress:
                    throw new InvalidOperationException("operation now in progress");

                case CurlError.NotSupported:
                    throw new InvalidOperationException("operation not supported");

                default:
                    throw new InvalidOperationException("unknown exception");
            }
        }
    }
}
