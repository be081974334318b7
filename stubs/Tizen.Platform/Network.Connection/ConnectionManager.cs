// Stands in for the TV platform: the connection manager; its one handle holds no native connection here.
using System;

namespace Tizen.Network.Connection
{
    public static class ConnectionManager
    {
        static readonly SafeConnectionHandle handle = new SafeConnectionHandle(IntPtr.Zero);

        public static SafeConnectionHandle GetConnectionHandle()
        {
            return handle;
        }

        public static ConnectionItem CurrentConnection => new ConnectionItem();

        // The connection here is device.json's and does not change while the program runs: nothing raises these.
        public static event EventHandler ConnectionTypeChanged;
        public static event EventHandler EthernetCableStateChanged;
        public static event EventHandler IPAddressChanged;
        public static event EventHandler ProxyAddressChanged;
    }
}
