using System;
using System.IO;
using Tizen.TV.Security.Privilege;

namespace Tizen.TV.Network.TVConnection
{
    /// <summary>
    /// User data for checking TCP connection.
    /// </summary>
    public class TcpSynUserData
    {
        public string target;
        public int timeout;
        public int port;

        ///<summary>
        ///Constructor with default value.
        ///</summary>
        internal TcpSynUserData()
        {
            target = "null";
            timeout = 0;
            port = 0;
        }
    }

    /// <summary>
    /// Provides data for the Tizen.TV.Network.TVConnection.NetworkAPIs.Tizen.TV.Network.TVConnection.ClientRegistrationStateChanged.
    /// </summary>
    public class ClientRegistrationStateChangedEventArgs : EventArgs
    {
        private int _result;
        private IntPtr _eventData;

        /// <summary>
        /// The event data is kept as a raw native pointer. No copy or conversion happens here, so
        /// the pointed-to memory must stay valid while handlers read it.
        /// </summary>
        internal ClientRegistrationStateChangedEventArgs(int result, IntPtr eventData)
        {
            _result = result;
            _eventData = eventData;
        }

        /// <summary>
        /// Gets the result of the client registration.
        /// </summary>
        /// <value>Error Value.</value>
        public int Result => _result;

        /// <summary>
        /// Gets the string serialized from the structure "peer_port_sockaddr - { char addr[NX_DNSD_PROXY_IPSTRING_LEN]; short port; }".
        /// </summary>
        /// <value>Event Data.</value>
        public IntPtr EventData => _eventData;
    }

    /// <summary>
    /// Provides data for the Tizen.TV.Network.TVConnection.NetworkAPIs.Tizen.TV.Network.TVConnection.DNSLookupStateChanged.
    /// </summary>
    public class DNSLookupStateChangedEventArgs : EventArgs
    {
        private int _result;
        private int _error;

        /// <summary>
        /// The parameters come in error-then-result order, the opposite of the field order below,
        /// so callers must pass the error code first.
        /// </summary>
        internal DNSLookupStateChangedEventArgs(int error, int result)
        {
            _result = result;
            _error = error;
        }

        /// <summary>
        /// Gets the result of the DNS lookup.
        /// </summary>
        /// <value>Preferred address List</value>
        public int Result => _result;

        /// <summary>
        /// Gets the error of the DNS lookup.
        /// </summary>
        /// <value>Error Value.</value>
        public int Error => _error;
    }

    /// <summary>
    /// Provides data for the Tizen.TV.Network.TVConnection.NetworkAPIs.Tizen.TV.Network.TVConnection.IsOnlineAsyncStateChanged.
    /// </summary>
    public class IsOnlineAsyncStateChangedEventArgs : EventArgs
    {
        private int _result;

        internal IsOnlineAsyncStateChangedEventArgs(int result)
        {
            _result = result;
        }

        /// <summary>
        /// Gets the result of the IsOnlineAsync State Changed.
        /// </summary>
        /// <value>Result Value.</value>
        public int Result => _result;
    }

    /// <summary>
    /// Provides data for the Tizen.TV.Network.TVConnection.NetworkAPIs.Tizen.TV.Network.TVConnection.IsOnlineIPV6AsyncStateChanged.
    /// </summary>
    public class IsOnlineIPV6AsyncStateChangedEventArgs : EventArgs
    {
        private int _result;

        internal IsOnlineIPV6AsyncStateChangedEventArgs(int result)
        {
            _result = result;
        }

        /// <summary>
        /// Gets the result of the IsOnlineIPV6Async State Changed.
        /// </summary>
        /// <value>Result Value.</value>
        public int Result => _result;
    }

    /// <summary>
    /// Provides data for the Tizen.TV.Network.TVConnection.NetworkAPIs.Tizen.TV.Network.TVConnection.TcpSynStateChanged.
    /// </summary>
    public class TcpSynStateChangedEventArgs : EventArgs
    {
        private int _result;

        internal TcpSynStateChangedEventArgs(int result)
        {
            _result = result;
        }

        /// <summary>
        /// Gets the result of the Tcp Syn State Changed.
        /// </summary>
        /// <value>Result Value.</value>
        public int Result => _result;
    }

    /// <summary>
    /// Provides data for the Tizen.TV.Network.TVConnection.NetworkAPIs.Tizen.TV.Network.TVConnection.WifiIsOnlineAsyncStateChanged.
    /// </summary>
    public class WifiIsOnlineAsyncStateChangedEventArgs : EventArgs
    {
        private int _result;

        internal WifiIsOnlineAsyncStateChangedEventArgs(int result)
        {
            _result = result;
        }

        /// <summary>
        /// Gets the result of the callback of WifiIsOnlineAsync State Changed.
        /// </summary>
        /// <value>Result Value.</value>
        public int Result => _result;
    }

    /// <summary>
    /// Provides data for the Tizen.TV.Network.TVConnection.NetworkAPIs.Tizen.TV.Network.TVConnection.WifiIsOnlineIPV6AsyncStateChanged.
    /// </summary>
    public class WifiIsOnlineIPV6AsyncStateChangedEventArgs : EventArgs
    {
        private int _result;

        internal WifiIsOnlineIPV6AsyncStateChangedEventArgs(int result)
        {
            _result = result;
        }

        /// <summary>
        /// Gets the result of the callback of WifiIsOnlineIPV6Async State Changed.
        /// </summary>
        /// <value>Result Value.</value>
        public int Result => _result;
    }

    /// <summary>
    /// Provides data for the Tizen.TV.Network.TVConnection.NetworkAPIs.Tizen.TV.Network.TVConnection.WifiScanFinishedStateChanged.
    /// </summary>
    public class WifiScanFinishedStateChangedEventArgs : EventArgs
    {
        private int _error;

        internal WifiScanFinishedStateChangedEventArgs(int error)
        {
            _error = error;
        }

        /// <summary>
        /// Gets the error of the WifiScanFinished State Changed.
        /// </summary>
        /// <value>Error Value.</value>
        public int Error => _error;
    }

    /// <summary>
    /// Provides data for the Tizen.TV.Network.TVConnection.NetworkAPIs.Tizen.TV.Network.TVConnection.WifiAPGatewayAsyncStateChanged.
    /// </summary>
    public class WifiAPGatewayAsyncStateChangedEventArgs : EventArgs
    {
        private int _error;

        internal WifiAPGatewayAsyncStateChangedEventArgs(int error)
        {
            _error = error;
        }

        /// <summary>
        /// Gets the error of the callback of WifiAPGatewayAsync State Changed.
        /// </summary>
        /// <value>Error Value.</value>
        public int Error => _error;
    }

    /// <summary>
    /// Provides data for the Tizen.TV.Network.TVConnection.NetworkAPIs.Tizen.TV.Network.TVConnection.WifiAPGateway6AsyncStateChanged.
    /// </summary>
    public class WifiAPGateway6AsyncStateChangedEventArgs : EventArgs
    {
        private int _error;

        internal WifiAPGateway6AsyncStateChangedEventArgs(int error)
        {
            _error = error;
        }

        /// <summary>
        /// Gets the error of the callback of WifiAPGateway6Async State Changed.
        /// </summary>
        /// <value>Error Value.</value>
        public int Error => _error;
    }

    /// <summary>
    /// Provides data for the Tizen.TV.Network.TVConnection.NetworkAPIs.Tizen.TV.Network.TVConnection.WifiSingleChannelScanStateChanged.
    /// </summary>
    public class WifiSingleChannelScanStateChangedEventArgs : EventArgs
    {
        private int _error;

        internal WifiSingleChannelScanStateChangedEventArgs(int error)
        {
            _error = error;
        }

        /// <summary>
        /// Gets the error of the WifiSingleChannelScan State Changed.
        /// </summary>
        /// <value>Error Value.</value>
        public int Error => _error;
    }

    /// <summary>
    /// Provides data for the Tizen.TV.Network.TVConnection.NetworkAPIs.Tizen.TV.Network.TVConnection.ConnProfileCheckGatewayStateChanged.
    /// </summary>
    public class ConnProfileCheckGatewayStateChangedEventArgs : EventArgs
    {
        private int _result;
        private IntPtr _eventData;

        /// <summary>
        /// The pointer is stored as given and is not converted to a managed string here. Reading it
        /// as JSON text is left to the handler.
        /// </summary>
        internal ConnProfileCheckGatewayStateChangedEventArgs(int result, IntPtr eventData)
        {
            _result = result;
            _eventData = eventData;
        }

        /// <summary>
        /// Gets the result of the callback of ConnProfileCheckGateway State Changed.
        /// </summary>
        /// <value>Result Value</value>
        public int Result => _result;

        /// <summary>
        /// Gets the user data defined by the exterior application as a JSON string.
        /// </summary>
        /// <value>EventData</value>
        public IntPtr EventData => _eventData;
    }

    /// <summary>
    /// Provides data for the Tizen.TV.Network.TVConnection.NetworkAPIs.Tizen.TV.Network.TVConnection.ConnProfileCheckGateway6StateChanged.
    /// </summary>
    public class ConnProfileCheckGateway6StateChangedEventArgs : EventArgs
    {
        private int _result;
        private IntPtr _eventData;

        /// <summary>
        /// Same layout as the IPv4 gateway check arguments: a raw result code plus an unconverted
        /// native pointer.
        /// </summary>
        internal ConnProfileCheckGateway6StateChangedEventArgs(int result, IntPtr eventData)
        {
            _result = result;
            _eventData = eventData;
        }

        /// <summary>
        /// Gets the result of the callback of ConnProfileCheckGateway State Changed.
        /// </summary>
        /// <value>Result Value</value>
        public int Result => _result;

        /// <summary>
        /// Gets the user data defined by the exterior application as a JSON string.
        /// </summary>
        /// <value>EventData</value>
        public IntPtr EventData => _eventData;
    }

    /// <summary>
    /// Writes an "Entered" log entry on construction and a "Left" entry from its finalizer.
    /// </summary>
    internal class CallTracker
    {
        private string FuncName;

        public CallTracker(string function)
        {
            FuncName = function;
            Log.Info("Tizen.TV.Network.TVConnection", "Entered " + FuncName);
        }

        /// <summary>
        /// The finalizer runs only when the garbage collector collects the object, so the "Left"
        /// entry need not follow the traced method's return promptly or in call order.
        /// </summary>
        ~CallTracker()
        {
            Log.Info("Tizen.TV.Network.TVConnection", "Left " + FuncName);
        }
    }

    /// <summary>
    /// Created at the start of each public call purely for its constructor side effect.
    /// Constructing it either returns normally, meaning access is granted, or throws
    /// MethodAccessException.
    /// </summary>
    internal class PriviledgeChecker
    {
        public PriviledgeChecker(bool type)
        {
            string subject;
            string user = "";
            string uid;
            string priviledge = "";
            // An initialization failure is only logged, not thrown, so the checks below still run
            // and their own results decide access.
            if (Cynara.CynaraInitialize(false) != 0)
            {
                Log.Info("Tizen.TV.Network.TVConnection", "error : Failed to initialize cynara structure");
            }
            // The security label of the calling process is read from its own attribute file and
            // passed to every check as the subject, with an empty user string and the uid from
            // Cynara.
            subject = File.ReadAllText("/proc/self/attr/current");
            uid = Cynara.GetUid();
            Log.Info("Tizen.TV.Network.TVConnection", "Cynara initialized");
            try
            {
                // Only a check result of exactly 2 counts as allowed; any other value, including
                // zero, denies the call. The platform privilege is always checked first, before
                // the get or set privilege.
                int CheckResult = (int) Cynara.CynaraCheck(subject, user, uid, "http://tizen.org/privilege/internal/default/platform");
                if(CheckResult!=2)
                    throw new MethodAccessException("http://tizen.org/privilege/internal/default/platform");
                // A false type selects the network.get privilege for read calls, and true selects
                // network.set for calls that change settings.
                if (!type)
                    priviledge = "http://tizen.org/privilege/network.get";
                else
                    priviledge = "http://tizen.org/privilege/network.set";
                CheckResult = (int)Cynara.CynaraCheck(subject, user, uid, priviledge);
                // A denial throws MethodAccessException carrying the privilege that failed, so the
                // caller can see whether the platform or the get/set check refused it.
                if (CheckResult != 2)
                {
                    Log.Info("Tizen.TV.Network.TVConnection", "Throwing exception");
                    throw new MethodAccessException(priviledge);
                }
                // Finish is reached only when both checks pass, because either denial leaves the
                // try block by throwing first.
                Cynara.CynaraFinish();
            }
            catch (ObjectDisposedException error)
            {
                // Only ObjectDisposedException is swallowed here; MethodAccessException is not
                // caught and reaches the public API caller.
                Log.Info("Tizen.TV.Network.TVConnection", " error case : " + error);
            }
        }
    }
}
