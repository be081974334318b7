using System;

namespace Tizen.TV.Network.WiFiDirect
{
    /// <summary>
    /// The native Wi-Fi Direct result codes the manager compares with and reports.
    /// </summary>
    internal enum WiFiDirectError
    {
        None = 0,
        InvalidParameter = -22,     // EINVAL
    }

    /// <summary>
    /// Maps a native result code to an exception. Every branch throws.
    /// </summary>
    internal static class WiFiDirectErrorFactory
    {
        internal static void ThrowWiFiDirectException(int exception)
        {
            WiFiDirectError error = (WiFiDirectError)exception;
            switch (error)
            {
                case WiFiDirectError.InvalidParameter:
                    throw new ArgumentException("Invalid parameter");

                default:
                    throw new InvalidOperationException("Wi-Fi Direct error " + exception);
            }
        }
    }
}
