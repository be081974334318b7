/*
 * Creates a secure RFCOMM socket for a UUID through the native layer and returns its descriptor
 * through socket_fd; an error is raised when the adapter is off or the call fails.
 */
using Tizen;

namespace Tizen.TV.Network.Bluetooth
{
    public class BluetoothProductSocket
    {
        public static void BtSocketCreateSecureRfcomm(string uuid, out int socket_fd)
        {
            if (true == BluetoothProductAdapter.IsBluetoothEnabled)
            {
                int ret = Interop.Bluetooth.BtSocketCreateSecureRfcomm(uuid, out socket_fd);

                if (ret != (int)BluetoothError.None)
                {
                    Log.Error("BTCSAPI", "Failed to BtSocketCreateSecureRfcomm, Error - " + (BluetoothError)ret);
                    BluetoothErrorFactory.ThrowBluetoothException(ret);
                }
            }
            else
            {
                // The adapter is disabled, so the native layer is never called.
                BluetoothErrorFactory.ThrowBluetoothException(-29359870);
                socket_fd = -1;
            }
        }
    }
}
