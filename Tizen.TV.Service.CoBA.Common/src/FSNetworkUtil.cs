/*
 * Maps the platform's current network connection to one Status value. CurrentNetworkStatus reads
 * the type and state of ConnectionManager.CurrentConnection and dispatches by type. Ethernet and
 * cellular are decided from the connection state. Wi-Fi is decided from WiFiManager's own state
 * and the connected access point's signal level. The caller supplies flagOnline: the code never
 * probes reachability itself and only uses the flag to choose between the Connected and NoAccess
 * variants. FlagNetworkConnected is a separate, lighter check of the connection state alone.
 * Failures from the platform APIs are logged and turned into a disconnected or no-signal result
 * rather than thrown.
 */
using Tizen.Network.Connection;
using Tizen.Network.WiFi;

namespace Tizen.TV.Service.CoBA.Common
{
    /// <summary>
    /// Network Status Util
    /// </summary>
    public sealed class FSNetworkUtil
    {
        /// <summary>
        /// Status constant
        /// </summary>
        public enum Status
        {
            /// <summary>
            /// Checking
            /// </summary>
            Checking,

            /// <summary>
            /// WireConnected
            /// </summary>
            WireConnected,

            /// <summary>
            /// WireConnectedNoAccess
            /// </summary>
            WireConnectedNoAccess,

            /// <summary>
            /// CellularConnected
            /// </summary>
            CellularConnected,

            /// <summary>
            /// Disconnected
            /// </summary>
            Disconnected,

            //Wi-Fi
            /// <summary>
            /// VeryWeakConnected
            /// </summary>
            WifiVeryWeakConnected,

            /// <summary>
            /// WeakConnected
            /// </summary>
            WifiWeakConnected,

            /// <summary>
            /// MidumConnected
            /// </summary>
            WifiMediumConnected,

            /// <summary>
            /// StrongConnected
            /// </summary>
            WifiStrongConnected,

            /// <summary>
            /// VeryStrongConnected
            /// </summary>
            WifiVeryStrongConnected,

            /// <summary>
            /// NoSignal
            /// </summary>
            WifiNoSignal,

            /// <summary>
            /// WifiVeryWeakNoAccess
            /// </summary>
            WifiVeryWeakNoAccess,

            /// <summary>
            /// WifiWeakNoAccess
            /// </summary>
            WifiWeakNoAccess,

            /// <summary>
            /// WifiMediumNoAccess
            /// </summary>
            WifiMediumNoAccess,

            /// <summary>
            /// WifiStrongNoAccess
            /// </summary>
            WifiStrongNoAccess,

            /// <summary>
            /// WifiVeryStrongNoAccess
            /// </summary>
            WifiVeryStrongNoAccess
        }

        /// <summary>
        /// Get current netrwork connection status
        /// </summary>
        /// <param name="flagOnline">online check flag</param>
        /// <returns>Status or Checking</returns>
        public static Status CurrentNetworkStatus(bool flagOnline)
        {
            FSLogger.Debug(string.Format("CurrentNetworkStatus {0}", flagOnline));

            // Both start as Disconnected, so if reading the current connection throws, the switch
            // below still runs and returns Status.Disconnected.
            ConnectionType connectionType = ConnectionType.Disconnected;
            ConnectionState connectionState = ConnectionState.Disconnected;

            try
            {
                var connection = ConnectionManager.CurrentConnection;
                connectionType = connection.Type;
                connectionState = connection.State;
                FSLogger.Debug(string.Format("connectionType: {0}, connectionState: {1}", connectionType, connectionState));
            }
            catch (global::System.Exception e)
            {
                // The exception is only logged, and control continues with whatever was read
                // before it. For example, if Type was read as Ethernet but reading State threw,
                // state is still Disconnected and EthernetStatus returns Disconnected.
                FSLogger.Exception(e);
            }

            FSLogger.Debug(string.Format("connectionType: {0}, connectionState: {1}", connectionType, connectionState));
            // Wi-Fi ignores connectionState and asks WiFiManager instead, so a Wi-Fi connection
            // reaches WiFiStatus whatever its generic state is.
            switch (connectionType)
            {
                case ConnectionType.Ethernet:
                    return EthernetStatus(connectionState, flagOnline);

                case ConnectionType.Cellular:
                    return CellularStatus(connectionState, flagOnline);

                case ConnectionType.WiFi:
                    return WiFiStatus(flagOnline);

                case ConnectionType.Disconnected:
                    return Status.Disconnected;
            }
            // Reached only for a ConnectionType value outside the four handled cases.
            return Status.Checking;
        }

        /// <summary>
        /// Check network connection only.
        /// </summary>
        /// <returns>True if connectionState is Connected, false on Exception.</returns>
        public static bool FlagNetworkConnected()
        {
            FSLogger.Debug("FlagNetworkConnected");

            try
            {
                var connection = ConnectionManager.CurrentConnection;
                FSLogger.Debug(string.Format("connectionState: {0}", connection.State));

                // Any state other than Connected gives false, and so does an exception from the
                // platform; internet reachability is not considered here.
                if (connection.State == ConnectionState.Connected)
                {
                    return true;
                }
            }
            catch (global::System.Exception e)
            {
                FSLogger.Exception(e);
            }
            return false;
        }

        /// <summary>
        /// Connected maps to WireConnected or WireConnectedNoAccess depending on flagOnline. Every
        /// other connection state, including transitional ones, maps to Disconnected.
        /// </summary>
        private static Status EthernetStatus(ConnectionState connectionState, bool flagOnline)
        {
            if (connectionState == ConnectionState.Connected)
            {
                if (flagOnline)
                {
                    return Status.WireConnected;
                }
                else
                {
                    return Status.WireConnectedNoAccess;
                }
            }

            return Status.Disconnected;
        }

        /// <summary>
        /// Handles a cellular connection; a state other than Connected gives Disconnected whatever
        /// flagOnline is.
        /// </summary>
        private static Status CellularStatus(ConnectionState connectionState, bool flagOnline)
        {
            if (connectionState == ConnectionState.Connected)
            {
                if (flagOnline)
                {
                    return Status.CellularConnected;
                }
                else
                {
                    return Status.WireConnectedNoAccess;
                }
            }

            return Status.Disconnected;
        }

        /// <summary>
        /// Decides Wi-Fi status from WiFiManager rather than the generic connection state. A null
        /// access point, a Disconnected Wi-Fi state or any exception gives WifiNoSignal. Every
        /// other Wi-Fi state is graded by the access point's RSSI level.
        /// </summary>
        private static Status WiFiStatus(bool flagOnline)
        {
            try
            {
                var connectedAP = WiFiManager.GetConnectedAP();
                if (connectedAP == null)
                {
                    FSLogger.Debug("GetConnectedAP can be null, means Disconnected");
                    return Status.WifiNoSignal;
                }
                // Reading the RSSI for this log line can itself throw; that also ends in one of
                // the catch blocks below and returns WifiNoSignal.
                FSLogger.Debug("ConnectionState: " + WiFiManager.ConnectionState.ToString() + " /level: " + connectedAP.NetworkInformation.Rssi.ToString());
                switch (WiFiManager.ConnectionState)
                {
                    case WiFiConnectionState.Disconnected:
                        return Status.WifiNoSignal;                    
                    case WiFiConnectionState.Connected:
                        return WiFiLevel(connectedAP.NetworkInformation.RssiLevel, flagOnline);                        
                    // Wi-Fi states other than Connected and Disconnected are graded the same way
                    // as Connected.
                    default:
                        return WiFiLevel(connectedAP.NetworkInformation.RssiLevel, flagOnline);
                }
            }
            catch (global::System.InvalidOperationException e)
            {
                FSLogger.Debug("InvalidOperationException means no signal: " + e.Message);
                return Status.WifiNoSignal;
            }
            catch (global::System.NotSupportedException ne)
            {
                FSLogger.Debug("System Not Supported: " + ne.Message);
                return Status.WifiNoSignal;
            }
            catch (global::System.Exception e)
            {
                FSLogger.Exception(e);
                return Status.WifiNoSignal;
            }
        }

        /// <summary>
        /// Grades the signal into four bands: Level0 weak, Level1 medium, Level2 strong, and Level3
        /// and Level4 very strong. Each band has a Connected or NoAccess form chosen by flagOnline;
        /// for example, Level1 with flagOnline false gives WifiMediumNoAccess. No level maps to the
        /// VeryWeak statuses.
        /// </summary>
        private static Status WiFiLevel(WiFiRssiLevel rssiLevel, bool flagOnline)
        {
            FSLogger.Debug(string.Format("WiFiRssiLevel: {0} ,/FlagOnline: {1}", rssiLevel, flagOnline));

            switch (rssiLevel)
            {
                case WiFiRssiLevel.Level0:
                    if (flagOnline)
                    {
                        return Status.WifiWeakConnected;
                    }
                    return Status.WifiWeakNoAccess;
                case WiFiRssiLevel.Level1:
                    if (flagOnline)
                    {
                        return Status.WifiMediumConnected;
                    }
                    return Status.WifiMediumNoAccess;
                case WiFiRssiLevel.Level2:
                    if (flagOnline)
                    {
                        return Status.WifiStrongConnected;
                    }
                    return Status.WifiStrongNoAccess;
                case WiFiRssiLevel.Level3:
                case WiFiRssiLevel.Level4:
                    if (flagOnline)
                    {
                        return Status.WifiVeryStrongConnected;
                    }
                    return Status.WifiVeryStrongNoAccess;
            }
            // An unlisted level throws here; WiFiStatus catches it in its general handler and
            // returns WifiNoSignal.
            throw new global::System.Exception("Invalid  RssiLevel: " + rssiLevel.ToString());
        }
    }
}
