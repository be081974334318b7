/*
 * Exposes Wi-Fi operations and notifications as static members by forwarding each call to the
 * single WifiAPIsImpl.Instance object. The events only attach or detach handlers on that shared
 * instance, so every subscriber uses one set of handler lists. Each method follows the same order:
 * it constructs a PriviledgeChecker, creates a CallTracker named after the method, calls the
 * matching native-style method, and checks the integer result. A result other than
 * ConnectionError.None is logged, then passed to
 * TVConnectionErrorFactory.ThrowConnectionException; getters return values through ref, out or a
 * string result.
 */
using System;
using System.Reflection;

namespace Tizen.TV.Network.TVConnection
{
    /// <summary>
    /// Provides APIs which are not provided by Tizen.Network.Connection.
    /// Wifi(Wifi Manager)
    /// </summary>
    public static class WifiAPIs
    {
        /// <summary>
        /// Tag for every Log.Error call in this class, so entries from these wrappers can be
        /// filtered together.
        /// </summary>
        private const string LogTag = "Tizen.TV.Network.TVConnection";

        /// <summary>
        /// Occurs when Wifi Async State.
        /// </summary>
        public static event EventHandler<WifiIsOnlineAsyncStateChangedEventArgs> WifiIsOnlineAsyncStateEventArgs
        {
            // Stores nothing here: the handler is added to the same-named event on the shared
            // instance, so adding it twice through this class registers it twice there.
            add
            {
                WifiAPIsImpl.Instance.WifiIsOnlineAsyncStateEventArgs += value;
            }

            // Removal must pass the same delegate that was added, because it is matched against
            // the list held by the shared instance.
            remove
            {
                WifiAPIsImpl.Instance.WifiIsOnlineAsyncStateEventArgs -= value;
            }
        }

        /// <summary>
        /// Occurs when Wifi IPV6 Async State.
        /// </summary>
        public static event EventHandler<WifiIsOnlineIPV6AsyncStateChangedEventArgs> WifiIsOnlineIPV6AsyncStateEventArgs
        {
            add
            {
                WifiAPIsImpl.Instance.WifiIsOnlineIPV6AsyncStateEventArgs += value;
            }

            remove
            {
                WifiAPIsImpl.Instance.WifiIsOnlineIPV6AsyncStateEventArgs -= value;
            }
        }

        /// <summary>
        /// Occurs when Wifi Scan Finished State.
        /// </summary>
        public static event EventHandler<WifiScanFinishedStateChangedEventArgs> WifiScanFinishedStateEventArgs
        {
            add
            {
                WifiAPIsImpl.Instance.WifiScanFinishedStateEventArgs += value;
            }

            remove
            {
                WifiAPIsImpl.Instance.WifiScanFinishedStateEventArgs -= value;
            }
        }

        /// <summary>
        /// Occurs when Wifi AP Gateway Async State.
        /// </summary>
        public static event EventHandler<WifiAPGatewayAsyncStateChangedEventArgs> WifiAPGatewayAsyncStateEventArgs
        {
            add
            {
                WifiAPIsImpl.Instance.WifiAPGatewayAsyncStateEventArgs += value;
            }

            remove
            {
                WifiAPIsImpl.Instance.WifiAPGatewayAsyncStateEventArgs -= value;
            }
        }

        /// <summary>
        /// Occurs when Wifi AP Gateway IPV6 Async State.
        /// </summary>
        public static event EventHandler<WifiAPGateway6AsyncStateChangedEventArgs> WifiAPGateway6AsyncStateEventArgs
        {
            add
            {
                WifiAPIsImpl.Instance.WifiAPGateway6AsyncStateEventArgs += value;
            }

            remove
            {
                WifiAPIsImpl.Instance.WifiAPGateway6AsyncStateEventArgs -= value;
            }
        }

        /// <summary>
        /// Occurs when Wifi Single Channel Scan State.
        /// </summary>
        public static event EventHandler<WifiSingleChannelScanStateChangedEventArgs> WifiSingleChannelScanStateEventArgs
        {
            add
            {
                WifiAPIsImpl.Instance.WifiSingleChannelScanStateEventArgs += value;
            }

            remove
            {
                WifiAPIsImpl.Instance.WifiSingleChannelScanStateEventArgs -= value;
            }
        }
        /// <summary>
        /// Sets Wifi module state as high.
        /// </summary>
        public static void WifiSetModuleHigh()
        {
            // The argument to PriviledgeChecker is true here and in the other setters (module low,
            // BSSID, flush), and false in the getters.
            new PriviledgeChecker(true);
            // Kept in a local for the length of the call; it is given the name from reflection,
            // "WifiSetModuleHigh", so renaming the method changes what is passed.
            CallTracker trackCall = new CallTracker(MethodBase.GetCurrentMethod().Name);
            // The implementation reports its outcome as an int error code, not as an exception.
            int ret = WifiAPIsImpl.Instance.WifiSetModuleHigh();
            // Zero-cost comparison of the raw code against the None member cast to int; any other
            // value is treated as failure.
            if (ret != (int)Tizen.Network.Connection.ConnectionError.None)
            {
                // Casting ret back to ConnectionError makes the log show the member name when the
                // code matches one, or the bare number otherwise, as with any C# enum ToString.
                Log.Error(LogTag, "Failed to set wifi module high, Error - " + (Tizen.Network.Connection.ConnectionError)ret);
                TVConnectionErrorFactory.ThrowConnectionException(ret);
            }
        }

        /// <summary>
        /// Sets Wifi module state as low.
        /// </summary>
        public static void WifiSetModuleLow()
        {
            // Same sequence as WifiSetModuleHigh, with the low-state call in place of the
            // high-state one.
            new PriviledgeChecker(true);
            CallTracker trackCall = new CallTracker(MethodBase.GetCurrentMethod().Name);
            int ret = WifiAPIsImpl.Instance.WifiSetModuleLow();
            if (ret != (int)Tizen.Network.Connection.ConnectionError.None)
            {
                Log.Error(LogTag, "Failed to set wifi module low, Error - " + (Tizen.Network.Connection.ConnectionError)ret);
                TVConnectionErrorFactory.ThrowConnectionException(ret);
            }
        }
        /// <summary>
        /// Gets Is Wifi module high.
        /// </summary>
        /// <param name="isHigh">Returns Wifi module high or not</param>
        public static void WifiIsModuleHigh(ref int isHigh)
        {
            // Passes false to the checker, the value used by the read-only methods in this class.
            new PriviledgeChecker(false);
            CallTracker trackCall = new CallTracker(MethodBase.GetCurrentMethod().Name);
            // isHigh is passed by ref, so the caller's variable is written by the implementation;
            // on failure the caller still sees whatever the implementation left in it.
            int ret = WifiAPIsImpl.Instance.WifiIsModuleHigh(ref isHigh);
            if (ret != (int)Tizen.Network.Connection.ConnectionError.None)
            {
                Log.Error(LogTag, "Failed to get is wifi module high, Error - " + (Tizen.Network.Connection.ConnectionError)ret);
                TVConnectionErrorFactory.ThrowConnectionException(ret);
            }
            else
            {
                // Logged only on success, printing the int exactly as returned, at the Error level
                // like the failure messages.
                Log.Error(LogTag, "Wifi Module Status found to be " + isHigh);
            }
        }
        /// <summary>
        /// Gets protocol of Wifi AP.
        /// </summary>
        /// <returns>Returns WifiAccessPoint protocol </returns>
        public static string WifiAPGetProtocol()
        {
            // Returns the protocol as a string rather than through a ref parameter like the int
            // getters.
            new PriviledgeChecker(false);
            CallTracker trackCall = new CallTracker(MethodBase.GetCurrentMethod().Name);
            string protocol = "";
            // Because the argument is out, the implementation must assign protocol, so the value
            // returned below always comes from this call, not from the empty-string initializer.
            int ret = WifiAPIsImpl.Instance.WifiAPGetProtocol(out protocol);
            if (ret != (int)Tizen.Network.Connection.ConnectionError.None)
            {
                Log.Error(LogTag, "Failed to get wifi ap protocol, Error - " + (Tizen.Network.Connection.ConnectionError)ret);
                TVConnectionErrorFactory.ThrowConnectionException(ret);
            }
            // Reached on success, or on failure if the error factory returns without throwing.
            return protocol;
        }

        /// <summary>
        /// Gets the WifiAccessPoint Bandwidth.
        /// </summary>
        /// <param name="bandwidth">Returns the WifiAccessPoint bandwidth </param>
        public static void WifiAPGetBandwidth(ref int bandwidth)
        {
            // Bandwidth is written into the caller's variable by ref; this method only checks the
            // error code and adds no range checks of its own.
            new PriviledgeChecker(false);
            CallTracker trackCall = new CallTracker(MethodBase.GetCurrentMethod().Name);
            int ret = WifiAPIsImpl.Instance.WifiAPGetBandwidth(ref bandwidth);
            if (ret != (int)Tizen.Network.Connection.ConnectionError.None)
            {
                Log.Error(LogTag, "Failed to get wifi ap bandwidth, Error - " + (Tizen.Network.Connection.ConnectionError)ret);
                TVConnectionErrorFactory.ThrowConnectionException(ret);
            }
        }
        /// <summary>
        /// Checks TDLS P2P Hand over Feature.
        /// </summary>
        /// <param name="featureSupported">Returns the TDLS P2P Hand over feature available or Not .</param>
        public static void WifiCheckTDLSP2PHandoverFeature(ref int featureSupported)
        {
            // featureSupported is an int filled by ref; this wrapper does not map it to a bool, so
            // callers interpret the raw value.
            new PriviledgeChecker(false);
            CallTracker trackCall = new CallTracker(MethodBase.GetCurrentMethod().Name);
            int ret = WifiAPIsImpl.Instance.WifiCheckTDLSP2PHandoverFeature(ref featureSupported);
            if (ret != (int)Tizen.Network.Connection.ConnectionError.None)
            {
                Log.Error(LogTag, "Failed to WifiCheckTDLSP2PHandoverFeatur, Error - " + (Tizen.Network.Connection.ConnectionError)ret);
                TVConnectionErrorFactory.ThrowConnectionException(ret);
            }
        }
        /// <summary>
        /// Gets the WifiAccessPoint Pass Phrase.
        /// </summary>
        /// <returns>Returns the Wifi ap Passphrase.</returns>
        public static string WifiGetAPPassphrase()
        {
            // The passphrase itself is never written to the log, only the error code on failure.
            new PriviledgeChecker(false);
            CallTracker trackCall = new CallTracker(MethodBase.GetCurrentMethod().Name);
            string passphrase = "";
            // As with the protocol getter, the out argument guarantees passphrase is overwritten
            // by this call before it is returned.
            int ret = WifiAPIsImpl.Instance.WifiGetAPPassphrase(out passphrase);
            if (ret != (int)Tizen.Network.Connection.ConnectionError.None)
            {
                Log.Error(LogTag, "Failed to GetAPPassphrase, Error - " + (Tizen.Network.Connection.ConnectionError)ret);
                TVConnectionErrorFactory.ThrowConnectionException(ret);
            }
            return passphrase;
        }

        /// <summary>
        /// Sets the WifiAccessPoint BSSID.
        /// </summary>
        /// <param name="bssid">Sets BSSID </param>
        public static void WifiSetBSSID(string bssid)
        {
            // bssid is passed through unchanged; no null, empty or format check happens here, so
            // any rejection comes back as a non-None code.
            new PriviledgeChecker(true);
            CallTracker trackCall = new CallTracker(MethodBase.GetCurrentMethod().Name);
            int ret = WifiAPIsImpl.Instance.WifiSetBSSID(bssid);
            if (ret != (int)Tizen.Network.Connection.ConnectionError.None)
            {
                Log.Error(LogTag, "Failed to WifiSetBSSID, Error - " + (Tizen.Network.Connection.ConnectionError)ret);
                TVConnectionErrorFactory.ThrowConnectionException(ret);
            }
        }
        /// <summary>
        /// Requests the resetting the BSS Table of the WiFi firmware.
        /// </summary>
        public static void WifiFlushBss()
        {
            // Takes no input and returns nothing; success is signalled only by the absence of the
            // error path below.
            new PriviledgeChecker(true);
            CallTracker trackCall = new CallTracker(MethodBase.GetCurrentMethod().Name);
            int ret = WifiAPIsImpl.Instance.WifiFlushBss();
            if (ret != (int)Tizen.Network.Connection.ConnectionError.None)
            {
                Log.Error(LogTag, "Failed to flush wifi Bss, Error - " + (Tizen.Network.Connection.ConnectionError)ret);
                TVConnectionErrorFactory.ThrowConnectionException(ret);
            }
        }
    }
}
