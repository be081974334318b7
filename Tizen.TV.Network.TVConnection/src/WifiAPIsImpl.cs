/*
 * Wraps a set of native Wi-Fi calls behind one shared instance: six internal events each map to a
 * native state-change callback, and a handful of methods pass straight through to native getters
 * and setters. Each event keeps a private multicast delegate. The first handler added triggers the
 * matching Register method, which builds a lambda, stores it in a field and hands it to a native
 * Set call; removing the last handler triggers the matching Unset call. When native code fires,
 * the lambda wraps the integer it receives in an event-args object and invokes the subscribed
 * handlers with a null sender. Native handles are fetched from ConnectionManager or WiFiManager on
 * each call and are not cached here.
 */
using System;
using System.Reflection;

using Tizen;
using Tizen.Network;
using Tizen.Network.WiFi;
using Tizen.Network.Connection;

namespace Tizen.TV.Network.TVConnection
{
    /// <summary>
    /// Callers reach this class through the static Instance property, so handlers added through
    /// that instance share one native registration per event kind.
    /// </summary>
    internal class WifiAPIsImpl : IDisposable
    {
        // TV events msgs
        private Interop.Vdcapi.WifiIsOnlineAsyncStateChangedCallback EvWifiIsOnlineAsyncStateEventCb = null;
        /// <summary>
        /// Each Ev...Cb field holds the lambda handed to a native Set call. Keeping it in a field
        /// rather than only in a local keeps the delegate reachable, so the garbage collector does
        /// not reclaim it while native code may still call it. A field is overwritten on each
        /// registration and is not cleared on unregistration.
        /// </summary>
        private Interop.Vdcapi.WifiIsOnlineIPV6AsyncStateChangedCallback EvWifiIsOnlineIPV6AsyncStateEventCb = null;
        private Interop.Vdcapi.WifiScanFinishedStateChangedCallback EvWifiScanFinishedStateEventCb = null;
        private Interop.Vdcapi.WifiAPGatewayAsyncStateChangedCallback EvWifiAPGatewayAsyncStateEventCb = null;
        private Interop.Vdcapi.WifiAPGateway6AsyncStateChangedCallback EvWifiAPGateway6AsyncStateEventCb = null;
        private Interop.Vdcapi.WifiSingleChannelScanStateChangedCallback EvWifiSingleChannelScanStateEventCb = null;

        /// <summary>
        /// Backing multicast delegates for the internal events below. Inside this class null means
        /// no handler is subscribed, and that null test decides when native registration and
        /// unregistration happen.
        /// </summary>
        private event EventHandler<WifiIsOnlineAsyncStateChangedEventArgs> EvWifiIsOnlineAsyncStateEventArgs;
        private event EventHandler<WifiIsOnlineIPV6AsyncStateChangedEventArgs> EvWifiIsOnlineIPV6AsyncStateEventArgs;
        private event EventHandler<WifiScanFinishedStateChangedEventArgs> EvWifiScanFinishedStateEventArgs;
        private event EventHandler<WifiAPGatewayAsyncStateChangedEventArgs> EvWifiAPGatewayAsyncStateEventArgs;
        private event EventHandler<WifiAPGateway6AsyncStateChangedEventArgs> EvWifiAPGateway6AsyncStateEventArgs;
        private event EventHandler<WifiSingleChannelScanStateChangedEventArgs> EvWifiSingleChannelScanStateEventArgs;

        /// <summary>
        /// Subscribing and unsubscribing drive native registration: the native callback is set only
        /// while at least one handler is attached.
        /// </summary>
        internal event EventHandler<WifiIsOnlineAsyncStateChangedEventArgs> WifiIsOnlineAsyncStateEventArgs
        {
            add {
                // Only the first handler triggers native registration. If Register throws, the
                // exception leaves before the += below, so the handler is not added and the next
                // add tries registration again. Later handlers skip registration, and after the
                // log line they are still added.
                if (EvWifiIsOnlineAsyncStateEventArgs == null) {
                    Log.Error(Interop.Global.LOG_TAG, " Registering Callback ");
                    this.RegisterWifiIsOnlineAsyncStateChangedEventCb();
                } else
                    Log.Error(Interop.Global.LOG_TAG, "[Error] Callback already registered please deregister before registering new callback");


                EvWifiIsOnlineAsyncStateEventArgs += value;
            }
            remove {
                // Removal comes first so that the null test below sees only the remaining
                // handlers. Removing a handler that was never added leaves the delegate as it was.
                // If the delegate was already null, the test passes again and the native Unset
                // call runs once more.
                EvWifiIsOnlineAsyncStateEventArgs -= value;

                if (EvWifiIsOnlineAsyncStateEventArgs == null) {
                    Log.Error(Interop.Global.LOG_TAG, " Deregistering Callback ");
                    // Reached only when the last handler is gone. For example, with handlers A and
                    // B attached, removing A leaves B and only logs, while removing B leaves null
                    // and unsets the native callback. If Unset throws, the handler has already
                    // been removed.
                    UnregisterWifiIsOnlineAsyncStateChangedEventCb();
                } else
                    Log.Error(Interop.Global.LOG_TAG, "Multiple registrations happened will deregister when all callbacks are deregistered");

            }
        }

        /// <summary>
        /// Builds the native callback and registers it against the connection handle. It is called
        /// only from the add accessor, when no handler is attached.
        /// </summary>
        private void RegisterWifiIsOnlineAsyncStateChangedEventCb()
        {
            // A PriviledgeChecker and a CallTracker are created at the start of every Register and
            // Unregister method here, and the tracker receives the current method's name through
            // reflection. Neither object is used again after construction.
            PriviledgeChecker checker = new PriviledgeChecker(false);
            CallTracker checker2 = new CallTracker(System.Reflection.MethodBase.GetCurrentMethod().Name);

            // The native layer reports a single integer. userData is the IntPtr.Zero passed at
            // registration and is ignored.
            EvWifiIsOnlineAsyncStateEventCb = (Int32 result, IntPtr userData) =>
            {
                // The delegate is re-checked on each call because handlers can be removed while
                // the native callback is still set. With no handlers attached, the notification is
                // dropped.
                if (EvWifiIsOnlineAsyncStateEventArgs != null)
                {
                    Int32 eResult = result;

                    // The result is forwarded unchanged, and the sender is always null, so
                    // handlers cannot tell which instance raised the event.
                    EvWifiIsOnlineAsyncStateEventArgs(null, new WifiIsOnlineAsyncStateChangedEventArgs (eResult)
                    );
                }
            };

            // Uses the connection handle fetched at call time. The last argument is the user-data
            // pointer that comes back to the lambda.
            int ret = Interop.Vdcapi.SetWifiIsOnlineAsyncStateChangedCallback(ConnectionManager.GetConnectionHandle(), EvWifiIsOnlineAsyncStateEventCb, System.IntPtr.Zero);
            // Any code other than ConnectionError.None counts as failure. The code is logged under
            // its ConnectionError name and passed to
            // TVConnectionErrorFactory.ThrowConnectionException.
            if (ret != (int)ConnectionError.None)
            {

                System.Console.WriteLine("******************************Online Async registration fail*****************************");
                Log.Error(Interop.Global.LOG_TAG, "Failed to Online Async registration, Error - " + (ConnectionError)ret);
                TVConnectionErrorFactory.ThrowConnectionException(ret);
                return;
            }else
                System.Console.WriteLine("******************************Online Async registration Success******************************");
        }

        private void UnregisterWifiIsOnlineAsyncStateChangedEventCb()
        {
            PriviledgeChecker checker = new PriviledgeChecker(false);
            CallTracker checker2 = new CallTracker(System.Reflection.MethodBase.GetCurrentMethod().Name);
            // Unsets by connection handle. On failure it takes the same
            // log-and-ThrowConnectionException path as registration.
            int ret = Interop.Vdcapi.UnsetWifiIsOnlineAsyncStateChangedCallback(ConnectionManager.GetConnectionHandle());
            if (ret != (int)ConnectionError.None)
            {
                System.Console.WriteLine("******************************Online Async deregistration fail*****************************");
                Log.Error(Interop.Global.LOG_TAG, "Failed to get Online Async deregistration, Error - " + (ConnectionError)ret);
                TVConnectionErrorFactory.ThrowConnectionException(ret);
                return;
            }else
                System.Console.WriteLine("******************************Online Async deregistration Success******************************");
        }

        /// <summary>
        /// IPv6 counterpart of the event above, with the same rule: the first add registers and the
        /// last remove unregisters.
        /// </summary>
        internal event EventHandler<WifiIsOnlineIPV6AsyncStateChangedEventArgs> WifiIsOnlineIPV6AsyncStateEventArgs
        {
            add {
                if (EvWifiIsOnlineIPV6AsyncStateEventArgs == null) {
                    Log.Error(Interop.Global.LOG_TAG, " Registering Callback ");
                    this.RegisterWifiIsOnlineIPV6AsyncStateChangedEventCb();
                } else
                    Log.Error(Interop.Global.LOG_TAG, "[Error] Callback already registered please deregister before registering new callback");


                EvWifiIsOnlineIPV6AsyncStateEventArgs += value;
            }
            remove {
                EvWifiIsOnlineIPV6AsyncStateEventArgs -= value;

                if (EvWifiIsOnlineIPV6AsyncStateEventArgs == null) {
                    Log.Error(Interop.Global.LOG_TAG, " Deregistering Callback ");
                    UnregisterWifiIsOnlineIPV6AsyncStateChangedEventCb();
                } else
                    Log.Error(Interop.Global.LOG_TAG, "Multiple registrations happened will deregister when all callbacks are deregistered");
                
            }
        }

        /// <summary>
        /// Same steps as the IPv4 registration, set against the connection handle fetched at call
        /// time.
        /// </summary>
        private void RegisterWifiIsOnlineIPV6AsyncStateChangedEventCb()
        {
            PriviledgeChecker checker = new PriviledgeChecker(false);
            CallTracker checker2 = new CallTracker(System.Reflection.MethodBase.GetCurrentMethod().Name);

            EvWifiIsOnlineIPV6AsyncStateEventCb = (Int32 result, IntPtr userData) =>
            {
                if (EvWifiIsOnlineIPV6AsyncStateEventArgs != null)
                {
                    Int32 eResult = result;

                    EvWifiIsOnlineIPV6AsyncStateEventArgs(null, new WifiIsOnlineIPV6AsyncStateChangedEventArgs (eResult)
                    );
                }
            };
            int ret = Interop.Vdcapi.SetWifiIsOnlineIPV6AsyncStateChangedCallback(ConnectionManager.GetConnectionHandle(), EvWifiIsOnlineIPV6AsyncStateEventCb, System.IntPtr.Zero);
            if (ret != (int)ConnectionError.None)
            {
                System.Console.WriteLine("******************************Online Async registration fail*****************************");
                Log.Error(Interop.Global.LOG_TAG, "Failed to Online Async registration, Error - " + (ConnectionError)ret);
                TVConnectionErrorFactory.ThrowConnectionException(ret);
                return;
            }else
                System.Console.WriteLine("******************************Online Async registration Success******************************");
        }

        private void UnregisterWifiIsOnlineIPV6AsyncStateChangedEventCb()
        {
            PriviledgeChecker checker = new PriviledgeChecker(false);
            CallTracker checker2 = new CallTracker(System.Reflection.MethodBase.GetCurrentMethod().Name);
            // Unsets by connection handle, with the same failure path as the other Unregister
            // methods.
            int ret = Interop.Vdcapi.UnsetWifiIsOnlineIPV6AsyncStateChangedCallback(ConnectionManager.GetConnectionHandle());
            if (ret != (int)ConnectionError.None)
            {
                System.Console.WriteLine("******************************Online Async deregistration fail*****************************");
                Log.Error(Interop.Global.LOG_TAG, "Failed to get Online Async deregistration, Error - " + (ConnectionError)ret);
                TVConnectionErrorFactory.ThrowConnectionException(ret);
                return;
            } else
                System.Console.WriteLine("******************************Online Async deregistration Success******************************");
        }

        /// <summary>
        /// Scan-finished notifications follow the same first-add, last-remove rule.
        /// </summary>
        internal event EventHandler<WifiScanFinishedStateChangedEventArgs> WifiScanFinishedStateEventArgs
        {
            add {
                if (EvWifiScanFinishedStateEventArgs == null) {
                    Log.Error(Interop.Global.LOG_TAG, " Registering Callback ");
                    this.RegisterWifiScanFinishedStateChangedEventCb();
                } else
                    Log.Error(Interop.Global.LOG_TAG, "[Error] Callback already registered please deregister before registering new callback");


                EvWifiScanFinishedStateEventArgs += value;
            }
            remove {
                EvWifiScanFinishedStateEventArgs -= value;

                if (EvWifiScanFinishedStateEventArgs == null) {
                    Log.Error(Interop.Global.LOG_TAG, " Deregistering Callback ");
                    UnregisterWifiScanFinishedStateChangedEventCb();
                } else
                    Log.Error(Interop.Global.LOG_TAG, "Multiple registrations happened will deregister when all callbacks are deregistered");
                
            }
        }

        private void RegisterWifiScanFinishedStateChangedEventCb()
        {
            PriviledgeChecker checker = new PriviledgeChecker(false);
            CallTracker checker2 = new CallTracker(System.Reflection.MethodBase.GetCurrentMethod().Name);

            // Here the native integer is named error, but it is forwarded into the event args the
            // same way as the result in the online callbacks.
            EvWifiScanFinishedStateEventCb = (Int32 error, IntPtr userData) =>
            {
                if (EvWifiScanFinishedStateEventArgs != null)
                {
                    Int32 eResult = error;

                    EvWifiScanFinishedStateEventArgs(null, new WifiScanFinishedStateChangedEventArgs (eResult)
                    );
                }
            };
            // This Set call takes no handle, only the callback and the user-data pointer.
            int ret = Interop.Vdcapi.SetWifiScanFinishedStateChangedCallback(EvWifiScanFinishedStateEventCb, System.IntPtr.Zero);
            if (ret != (int)ConnectionError.None)
            {
                System.Console.WriteLine("******************************Online Async registration fail*****************************");
                Log.Error(Interop.Global.LOG_TAG, "Failed to Online Async registration, Error - " + (ConnectionError)ret);
                TVConnectionErrorFactory.ThrowConnectionException(ret);
                return;
            }else
                System.Console.WriteLine("******************************Online Async registration Success******************************");
        }

        private void UnregisterWifiScanFinishedStateChangedEventCb()
        {
            PriviledgeChecker checker = new PriviledgeChecker(false);
            CallTracker checker2 = new CallTracker(System.Reflection.MethodBase.GetCurrentMethod().Name);
            // Unregistration passes the connection handle to the native Unset call.
            int ret = Interop.Vdcapi.UnsetWifiScanFinishedStateChangedCallback(ConnectionManager.GetConnectionHandle());
            if (ret != (int)ConnectionError.None)
            {
                System.Console.WriteLine("******************************Online Async deregistration fail*****************************");
                Log.Error(Interop.Global.LOG_TAG, "Failed to get Online Async deregistration, Error - " + (ConnectionError)ret);
                TVConnectionErrorFactory.ThrowConnectionException(ret);
                return;
            } else
                System.Console.WriteLine("******************************Online Async deregistration Success******************************");
        }

        /// <summary>
        /// Gateway notifications follow the same first-add, last-remove rule.
        /// </summary>
        internal event EventHandler<WifiAPGatewayAsyncStateChangedEventArgs> WifiAPGatewayAsyncStateEventArgs
        {
            add {
                if (EvWifiAPGatewayAsyncStateEventArgs == null) {
                    Log.Error(Interop.Global.LOG_TAG, " Registering Callback ");
                    this.RegisterWifiAPGatewayAsyncStateChangedEventCb();
                } else
                    Log.Error(Interop.Global.LOG_TAG, "[Error] Callback already registered please deregister before registering new callback");


                EvWifiAPGatewayAsyncStateEventArgs += value;
            }
            remove {
                EvWifiAPGatewayAsyncStateEventArgs -= value;

                if (EvWifiAPGatewayAsyncStateEventArgs == null) {
                    Log.Error(Interop.Global.LOG_TAG, " Deregistering Callback ");
                    UnregisterWifiAPGatewayAsyncStateChangedEventCb();
                } else
                    Log.Error(Interop.Global.LOG_TAG, "Multiple registrations happened will deregister when all callbacks are deregistered");
                
            }
        }

        private void RegisterWifiAPGatewayAsyncStateChangedEventCb()
        {
            PriviledgeChecker checker = new PriviledgeChecker(false);
            CallTracker checker2 = new CallTracker(System.Reflection.MethodBase.GetCurrentMethod().Name);

            EvWifiAPGatewayAsyncStateEventCb = (Int32 error, IntPtr userData) =>
            {
                if (EvWifiAPGatewayAsyncStateEventArgs != null)
                {
                    Int32 eResult = error;

                    EvWifiAPGatewayAsyncStateEventArgs(null, new WifiAPGatewayAsyncStateChangedEventArgs (eResult)
                    );
                }
            };   

            // Gateway callbacks are set against the Wi-Fi handle from WiFiManager, fetched at
            // registration time, rather than against the connection handle.
            var wifiHandle = WiFiManager.GetWiFiHandle();

            int ret = Interop.Vdcapi.SetWifiAPGatewayAsyncStateChangedCallback(wifiHandle, EvWifiAPGatewayAsyncStateEventCb, System.IntPtr.Zero);
            if (ret != (int)ConnectionError.None)
            {
                System.Console.WriteLine("******************************Online Async registration fail*****************************");
                Log.Error(Interop.Global.LOG_TAG, "Failed to Online Async registration, Error - " + (ConnectionError)ret);
                TVConnectionErrorFactory.ThrowConnectionException(ret);
                return;
            }else
                System.Console.WriteLine("******************************Online Async registration Success******************************");
        }

        private void UnregisterWifiAPGatewayAsyncStateChangedEventCb()
        {
            PriviledgeChecker checker = new PriviledgeChecker(false);
            CallTracker checker2 = new CallTracker(System.Reflection.MethodBase.GetCurrentMethod().Name);

            // The Unset call is given the connection handle from ConnectionManager.
            int ret = Interop.Vdcapi.UnsetWifiAPGatewayAsyncStateChangedCallback(ConnectionManager.GetConnectionHandle());
            if (ret != (int)ConnectionError.None)
            {
                System.Console.WriteLine("******************************Online Async deregistration fail*****************************");
                Log.Error(Interop.Global.LOG_TAG, "Failed to get Online Async deregistration, Error - " + (ConnectionError)ret);
                TVConnectionErrorFactory.ThrowConnectionException(ret);
                return;
            } else
                System.Console.WriteLine("******************************Online Async deregistration Success******************************");
        }

        /// <summary>
        /// IPv6 gateway notifications follow the same first-add, last-remove rule.
        /// </summary>
        internal event EventHandler<WifiAPGateway6AsyncStateChangedEventArgs> WifiAPGateway6AsyncStateEventArgs
        {
            add {
                if (EvWifiAPGateway6AsyncStateEventArgs == null) {
                    Log.Error(Interop.Global.LOG_TAG, " Registering Callback ");
                    this.RegisterWifiAPGateway6AsyncStateChangedEventCb();
                } else
                    Log.Error(Interop.Global.LOG_TAG, "[Error] Callback already registered please deregister before registering new callback");


                EvWifiAPGateway6AsyncStateEventArgs += value;
            }
            remove {
                EvWifiAPGateway6AsyncStateEventArgs -= value;

                if (EvWifiAPGateway6AsyncStateEventArgs == null) {
                    Log.Error(Interop.Global.LOG_TAG, " Deregistering Callback ");
                    UnregisterWifiAPGateway6AsyncStateChangedEventCb();
                } else
                    Log.Error(Interop.Global.LOG_TAG, "Multiple registrations happened will deregister when all callbacks are deregistered");
                
            }
        }

        private void RegisterWifiAPGateway6AsyncStateChangedEventCb()
        {
            PriviledgeChecker checker = new PriviledgeChecker(false);
            CallTracker checker2 = new CallTracker(System.Reflection.MethodBase.GetCurrentMethod().Name);

            EvWifiAPGateway6AsyncStateEventCb = (Int32 error, IntPtr userData) =>
            {
                if (EvWifiAPGateway6AsyncStateEventArgs != null)
                {
                    Int32 eResult = error;

                    EvWifiAPGateway6AsyncStateEventArgs(null, new WifiAPGateway6AsyncStateChangedEventArgs (eResult)
                    );
                }
            };

            // As with the IPv4 gateway, registration uses the Wi-Fi handle from WiFiManager.
            var wifiHandle = WiFiManager.GetWiFiHandle();

            int ret = Interop.Vdcapi.SetWifiAPGateway6AsyncStateChangedCallback(wifiHandle, EvWifiAPGateway6AsyncStateEventCb, System.IntPtr.Zero);
            if (ret != (int)ConnectionError.None)
            {
                System.Console.WriteLine("******************************Online Async registration fail*****************************");
                Log.Error(Interop.Global.LOG_TAG, "Failed to Online Async registration, Error - " + (ConnectionError)ret);
                TVConnectionErrorFactory.ThrowConnectionException(ret);
                return;
            }else
                System.Console.WriteLine("******************************Online Async registration Success******************************");
        }

        private void UnregisterWifiAPGateway6AsyncStateChangedEventCb()
        {
            PriviledgeChecker checker = new PriviledgeChecker(false);
            CallTracker checker2 = new CallTracker(System.Reflection.MethodBase.GetCurrentMethod().Name);
            // The Unset call is given the connection handle from ConnectionManager.
            int ret = Interop.Vdcapi.UnsetWifiAPGateway6AsyncStateChangedCallback(ConnectionManager.GetConnectionHandle());
            if (ret != (int)ConnectionError.None)
            {
                System.Console.WriteLine("******************************Online Async deregistration fail*****************************");
                Log.Error(Interop.Global.LOG_TAG, "Failed to get Online Async deregistration, Error - " + (ConnectionError)ret);
                TVConnectionErrorFactory.ThrowConnectionException(ret);
                return;
            } else
                System.Console.WriteLine("******************************Online Async deregistration Success******************************");
        }

        /// <summary>
        /// Single-channel scan notifications follow the same first-add, last-remove rule.
        /// </summary>
        internal event EventHandler<WifiSingleChannelScanStateChangedEventArgs> WifiSingleChannelScanStateEventArgs
        {
            add {
                if (EvWifiSingleChannelScanStateEventArgs == null) {
                    Log.Error(Interop.Global.LOG_TAG, " Registering Callback ");
                    this.RegisterWifiSingleChannelScanStateChangedEventCb();
                } else
                    Log.Error(Interop.Global.LOG_TAG, "[Error] Callback already registered please deregister before registering new callback");


                EvWifiSingleChannelScanStateEventArgs += value;
            }
            remove {
                EvWifiSingleChannelScanStateEventArgs -= value;

                if (EvWifiSingleChannelScanStateEventArgs == null) {
                    Log.Error(Interop.Global.LOG_TAG, " Deregistering Callback ");
                    UnregisterWifiSingleChannelScanStateChangedEventCb();
                } else
                    Log.Error(Interop.Global.LOG_TAG, "Multiple registrations happened will deregister when all callbacks are deregistered");
                
            }
        }

        private void RegisterWifiSingleChannelScanStateChangedEventCb()
        {
            PriviledgeChecker checker = new PriviledgeChecker(false);
            CallTracker checker2 = new CallTracker(System.Reflection.MethodBase.GetCurrentMethod().Name);

            // temp is a local captured by the lambda. The Set call below reads it as its first
            // argument before any callback can have run, so that argument is 0. Later writes from
            // the lambda change only the captured variable.
            int temp = 0;
            // Unlike the other callbacks, the second parameter is an Int32 rather than a pointer.
            // It is copied into temp, but the event args carry only the error code.
            EvWifiSingleChannelScanStateEventCb = (Int32 error, Int32 userData) =>
            {
                if (EvWifiSingleChannelScanStateEventArgs != null)
                {
                    Int32 eResult = error;
                    Int32 eData = userData;
                    temp = userData;

                    EvWifiSingleChannelScanStateEventArgs(null, new WifiSingleChannelScanStateChangedEventArgs (eResult)
                    );
                }
            };

            
            // The user-data pointer is IntPtr.Zero, as in the other registrations. Failure takes
            // the same log-and-throw path.
            int ret = Interop.Vdcapi.SetWifiSingleChannelScanStateChangedCallback(temp, EvWifiSingleChannelScanStateEventCb, System.IntPtr.Zero);
            if (ret != (int)ConnectionError.None)
            {
                System.Console.WriteLine("******************************Online Async registration fail*****************************");
                Log.Error(Interop.Global.LOG_TAG, "Failed to Online Async registration, Error - " + (ConnectionError)ret);
                TVConnectionErrorFactory.ThrowConnectionException(ret);
                return;
            }else
                System.Console.WriteLine("******************************Online Async registration Success******************************");
        }

        private void UnregisterWifiSingleChannelScanStateChangedEventCb()
        {
            PriviledgeChecker checker = new PriviledgeChecker(false);
            CallTracker checker2 = new CallTracker(System.Reflection.MethodBase.GetCurrentMethod().Name);
            // Unsets by connection handle.
            int ret = Interop.Vdcapi.UnsetWifiSingleChannelScanStateChangedCallback(ConnectionManager.GetConnectionHandle());
            if (ret != (int)ConnectionError.None)
            {
                System.Console.WriteLine("******************************Online Async deregistration fail*****************************");
                Log.Error(Interop.Global.LOG_TAG, "Failed to get Online Async deregistration, Error - " + (ConnectionError)ret);
                TVConnectionErrorFactory.ThrowConnectionException(ret);
                return;
            } else
                System.Console.WriteLine("******************************Online Async deregistration Success******************************");
        }

        /// <summary>
        /// From here down, the methods are thin pass-throughs. Each returns the native integer code
        /// unchanged, with no check against ConnectionError.None and no exception, so callers must
        /// test the returned code themselves.
        /// </summary>
        internal int WifiSetModuleHigh()
        {
            return Interop.Vdcapi.WifiSetModuleHigh();
        }

        internal int WifiSetModuleLow()
        {
            return Interop.Vdcapi.WifiSetModuleLow();
        }
       /// <summary>
       /// isHigh is passed by ref and filled by the native call. Read it together with the returned
       /// code.
       /// </summary>
       internal int WifiIsModuleHigh(ref int isHigh)
        {
            return Interop.Vdcapi.WifiIsModuleHigh(ref isHigh);
        }
        /// <summary>
        /// Fetches the Wi-Fi handle on each call, then lets the native call fill data through the
        /// out parameter.
        /// </summary>
        internal int WifiAPGetProtocol(out string data)
        {
            var wifiHandle = WiFiManager.GetWiFiHandle();
            return Interop.Vdcapi.WifiAPGetProtocol(wifiHandle, out data);
        }

        /// <summary>
        /// Fetches the Wi-Fi handle on each call. bandwidth is passed by ref and written by the
        /// native call.
        /// </summary>
        internal int WifiAPGetBandwidth(ref int bandwidth)
        {
            var wifiHandle = WiFiManager.GetWiFiHandle();
            return Interop.Vdcapi.WifiAPGetBandwidth(wifiHandle, ref bandwidth);
        }
        /// <summary>
        /// featureSupported is passed by ref and filled natively. No handle is involved.
        /// </summary>
        internal int WifiCheckTDLSP2PHandoverFeature(ref int featureSupported)
        {
            return Interop.Vdcapi.WifiCheckTDLSP2PHandoverFeature(ref featureSupported);
        }

        /// <summary>
        /// Takes no handle. The passphrase string comes back through the out parameter.
        /// </summary>
        internal int WifiGetAPPassphrase( out string passkey)
        {
            return Interop.Vdcapi.WifiGetAPPassphrase(out passkey);
        }

        /// <summary>
        /// The BSSID string is passed as given, and no format check happens here.
        /// </summary>
        internal int WifiSetBSSID(string bssid)
        {
            return Interop.Vdcapi.WifiSetBSSID(bssid);
        }

        internal int WifiFlushBss()
        {
            return Interop.Vdcapi.WifiFlushBss();
        }
        /// <summary>
        /// Returns the instance built by the static field initializer below. That field is created
        /// when the type is initialised, before this getter first returns.
        /// </summary>
        internal static WifiAPIsImpl Instance {
            get {
                return _instance;
            }
        }

        #region IDisposable Support
        /// <summary>
        /// Finalizer path: runs Dispose(false) if Dispose was never called.
        /// </summary>
        ~WifiAPIsImpl()
        {
            Dispose(false);
        }
        public void Dispose()
        {
            Dispose(true);
            // The finalizer is suppressed because the disposed state has already been set.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Guards against repeated disposal. No other member reads this flag, so the events and
        /// methods keep working after Dispose.
        /// </summary>
        private bool disposed = false;
        private static readonly WifiAPIsImpl _instance = new WifiAPIsImpl();

        /// <summary>
        /// Only sets the disposed flag: the disposing branch is empty and no native callback is
        /// unset here. The Unset calls therefore run only when the last handler of each event is
        /// removed.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (disposed)
            {
                return;
            }

            if (disposing)
            {
            }

            disposed = true;
        }

        #endregion

    }
}
