using System;
using Tizen.Network.Connection;

namespace Tizen.TV.Network.TVConnection
{
    /// <summary>
    /// Maps a native ConnectionError code to an exception. Every branch throws.
    /// </summary>
    internal static class TVConnectionErrorFactory
    {
        internal static void ThrowConnectionException(int exception)
        {
            ConnectionError error = (ConnectionError)exception;
            switch (error)
            {
                case ConnectionError.InvalidParameter:
                    throw new ArgumentException("Invalid parameter");

                case ConnectionError.PermissionDenied:
                    throw new UnauthorizedAccessException("Permission denied");

                case ConnectionError.NotSupported:
                    throw new NotSupportedException("Unsupported feature");

                default:
                    throw new InvalidOperationException("Connection error: " + error);
            }
        }
    }
}
