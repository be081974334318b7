using System;

namespace Tizen.TV.Network.Bluetooth
{
    /// <summary>
    /// The native Bluetooth result codes the wrappers compare with and report.
    /// </summary>
    internal enum BluetoothError
    {
        None = 0,
        InvalidParameter = -22,                 // EINVAL
        NotEnabled = -0x01C00000 | 0x0103,      // Bluetooth adapter is not enabled
    }

    /// <summary>
    /// Maps a native result code to an exception. Every branch throws.
    /// </summary>
    internal static class BluetoothErrorFactory
    {
        internal static void ThrowBluetoothException(int exception)
        {
            BluetoothError error = (BluetoothError)exception;
            switch (error)
            {
                case BluetoothError.InvalidParameter:
                    throw new ArgumentException("Invalid parameter");

                case BluetoothError.NotEnabled:
                    throw new InvalidOperationException("Bluetooth is not enabled");

                default:
                    throw new InvalidOperationException("Bluetooth error " + exception);
            }
        }
    }
}
