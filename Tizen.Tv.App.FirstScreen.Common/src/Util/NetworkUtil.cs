/*
 * Classifies the device's current network link as one EStatus value. It combines the connection
 * type and state from ConnectionManager, the Wi-Fi signal level from WiFiManager, and a
 * caller-supplied flag saying whether the link has internet access. CurrentNetworkStatus chooses a
 * helper by connection type, and each helper turns the state and the flag into a Connected or
 * NoAccess value. FlagNetworkConnected reduces the result to a yes or no. Nothing here tests
 * internet reachability itself; flagOnline is taken as given.
 */
using Tizen.Applications;
using Tizen.Network.Connection;
using Tizen.Network.WiFi;
using Tizen.TV.Service.SourceList;

namespace Tizen.Tv.App.FirstScreen.Common.Util
{

    public sealed class NetworkUtil
    {
        /// <summary>
        /// Checking is 0, the type's default, and is returned for connection types with no mapping
        /// below. Each Wi-Fi strength has a Connected and a NoAccess value, and flagOnline picks
        /// between them.
        /// </summary>
        public enum EStatus
        {
            Checking = 0,

            WireConnected,
            WireConnectedNoAccess,

            CellularConnected,
            Disconnected,

            WifiVeryWeakConnected,
            WifiWeakConnected,
            WifiMediumConnected,
            WifiStrongConnected,
            WifiVeryStrongConnected,
            WifiNoSignal,


            WifiVeryWeakNoAccess,
            WifiWeakNoAccess,
            WifiMediumNoAccess,
            WifiStrongNoAccess,
            WifiVeryStrongNoAccess
        }



        /// <summary>
        /// If reading CurrentConnection throws, both values stay Disconnected and the result is
        /// EStatus.Disconnected. Ethernet and cellular use the connection state from
        /// ConnectionManager, while Wi-Fi ignores it and asks WiFiManager instead.
        /// </summary>
        public static EStatus CurrentNetworkStatus(bool flagOnline)
        {
            Logger.Debug($"CurrentNetworkStatus {flagOnline}");

            ConnectionType connectionType = ConnectionType.Disconnected;
            ConnectionState connectionState = ConnectionState.Disconnected;

            try
            {
                ConnectionItem connectionItem = ConnectionManager.CurrentConnection;

                connectionType = connectionItem.Type;
                connectionState = connectionItem.State;
                Logger.Debug($"connectionType: {connectionType}, connectionState: {connectionState}");
            }
            catch (System.Exception e)
            {
                Logger.Exception(e);
            }
           
            Logger.Debug($"connectionType: {connectionType}, connectionState: {connectionState}");

            switch (connectionType)
            {
                case ConnectionType.Ethernet:
                    return EthernetStatus(connectionState, flagOnline);
                case ConnectionType.Cellular:
                    return CellularStatus(connectionState, flagOnline);
                case ConnectionType.WiFi:
                    return WiFiStatus(flagOnline);
                case ConnectionType.Disconnected:
                    return EStatus.Disconnected;
                default:
                    return EStatus.Checking;
            }
        }

        /// <summary>
        /// Passes flagOnline as true, so no NoAccess value can come back and the answer depends
        /// only on whether a link is up. Example: Wi-Fi at Level2 gives WifiStrongConnected and
        /// true. Wi-Fi with no connected access point gives WifiNoSignal and false, as do
        /// Disconnected and Checking.
        /// </summary>
        public static bool FlagNetworkConnected()
        {
            Logger.Debug("FlagNetworkConnected");
            var currentStatus = CurrentNetworkStatus(true);
            Logger.Debug("currentStatus: " + currentStatus.ToString());
            switch (currentStatus)
            {

                case EStatus.WireConnected:
                case EStatus.CellularConnected:
                case EStatus.WifiVeryWeakConnected:
                case EStatus.WifiWeakConnected:
                case EStatus.WifiMediumConnected:
                case EStatus.WifiStrongConnected:
                case EStatus.WifiVeryStrongConnected:
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Only the Connected state counts. Any other state gives Disconnected regardless of
        /// flagOnline.
        /// </summary>
        private static EStatus EthernetStatus(ConnectionState connectionState, bool flagOnline)
        {
            if (connectionState == ConnectionState.Connected)
            {
                if (flagOnline)
                {
                    return EStatus.WireConnected;
                }
                else
                {
                    return EStatus.WireConnectedNoAccess;
                }
            }
            return EStatus.Disconnected;
        }

        private static EStatus CellularStatus(ConnectionState connectionState, bool flagOnline)
        {
            if (connectionState == ConnectionState.Connected)
            {
                if (flagOnline)
                {
                    return EStatus.CellularConnected;
                }
                else
                {
                    return EStatus.WireConnectedNoAccess;
                }
            }
            return EStatus.Disconnected;
        }


        /// <summary>
        /// Wi-Fi status comes from the connected access point and WiFiManager.ConnectionState, not
        /// from the ConnectionManager state. A null access point or a Disconnected state gives
        /// WifiNoSignal. Every other state, Connected or not, is graded by the RSSI level.
        /// </summary>
        private static EStatus WiFiStatus(bool flagOnline)
        {
            try
            {
                var connectedAP = WiFiManager.GetConnectedAP();

                if (connectedAP == null)
                {
                    Logger.Debug("GetConnectedAP can be null, means Disconnected");
                    return EStatus.WifiNoSignal;
                }
                Logger.Debug("ConnectionState: " + WiFiManager.ConnectionState.ToString()
                + " /level: " + connectedAP.NetworkInformation.Rssi.ToString());

                switch (WiFiManager.ConnectionState)
                {
                    case WiFiConnectionState.Disconnected:
                        return EStatus.WifiNoSignal;

                    case WiFiConnectionState.Connected:

                        return WiFiLevel(
                            connectedAP.NetworkInformation.RssiLevel, flagOnline);

                    default:
                        return WiFiLevel(connectedAP.NetworkInformation.RssiLevel, flagOnline);
                }
            }
            catch (System.InvalidOperationException ioe)
            {
                Logger.Debug($"InvalidOperationException means no signal: {ioe.Message}");
                return EStatus.WifiNoSignal;

            }
            catch (System.NotSupportedException ioe)
            {
                Logger.Debug($"System Not Supported: {ioe.Message}");
                return EStatus.WifiNoSignal;

            }
            catch (System.Exception e)
            {

                // Every exception ends in WifiNoSignal, including the one WiFiLevel throws for an
                // RSSI level outside Level0 to Level4, so this method does not throw.
                Logger.Exception(e);
                return EStatus.WifiNoSignal;


            }
        }

        /// <summary>
        /// Maps an RSSI level and the access flag to one Wi-Fi EStatus. Example: Level2 with
        /// flagOnline false gives WifiStrongNoAccess.
        /// </summary>
        private static EStatus WiFiLevel(WiFiRssiLevel rssiLevel, bool flagOnline)
        {
            Logger.Debug($"WiFiRssiLevel: {rssiLevel} ,/FlagOnline: {flagOnline}");

            // Signal levels map one step shifted: Level0 gives Weak and Level1 gives Medium.
            // Level3 and Level4 both give VeryStrong. The VeryWeak values are never returned.
            switch (rssiLevel)
            {
                case WiFiRssiLevel.Level0 /*Weak*/:
                    if (flagOnline)
                    {
                        return EStatus.WifiWeakConnected;
                    }
                    else
                    {
                        return EStatus.WifiWeakNoAccess;
                    }
                case WiFiRssiLevel.Level1: /*Medium*/
                    if (flagOnline)
                    {
                        return EStatus.WifiMediumConnected;
                    }
                    else
                    {
                        return EStatus.WifiMediumNoAccess;
                    }
                case WiFiRssiLevel.Level2:
                    if (flagOnline)
                    {
                        return EStatus.WifiStrongConnected;
                    }
                    else
                    {
                        return EStatus.WifiStrongNoAccess;
                    }
                case WiFiRssiLevel.Level3:
                case WiFiRssiLevel.Level4:
                    if (flagOnline)
                    {
                        return EStatus.WifiVeryStrongConnected;
                    }
                    else
                    {
                        return EStatus.WifiVeryStrongNoAccess;
                    }

                default:

                    throw new System.Exception($"Invalid  RssiLevel: {rssiLevel}");
            }
        }
    }
}
