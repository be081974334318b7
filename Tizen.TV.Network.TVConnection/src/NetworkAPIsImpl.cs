/*
 * Wraps a native connection library (Vdcapi) for the TV connection package as one shared instance.
 * It exposes five internal events: client registration state, DNS lookup state, IPv4 online check,
 * IPv6 online check and TCP SYN state. Each event's add and remove accessors install or remove a
 * matching native callback through the handle from ConnectionManager.GetConnectionHandle(). A
 * native callback, once installed, raises the private event on whatever thread the native side
 * calls it from. Install and remove failures are turned into exceptions by
 * TVConnectionErrorFactory. The remaining methods pass their arguments straight to Vdcapi and
 * return its raw int result code without checking it.
 */
using Interop;
using System;
using System.Reflection;
using Tizen.Network.Connection;
using Tizen.Security;

namespace Tizen.TV.Network.TVConnection
{
    /// <summary>
    /// Only the static _instance at the bottom creates an instance, reached through Instance, so
    /// every event field and native callback below is shared by all callers in the process.
    /// </summary>
    internal class NetworkAPIsImpl : IDisposable
    {
        /// <summary>
        /// Backing multicast event; null means there are no subscribers, and the accessors below
        /// use that null state to decide when to install or remove the native callback.
        /// </summary>
        private event EventHandler<ClientRegistrationStateChangedEventArgs> EvClientRegistrationStateEventArgs;
        /// <summary>
        /// Holds the delegate handed to native code, so it stays reachable for as long as this
        /// instance lives instead of being collected while the native side may still call it.
        /// </summary>
        private Vdcapi.ClientRegistrationStateChangedCallback EvClientRegistrationStateEventCb;

        /// <summary>
        /// Subscribers arrive here; the first subscription installs the native callback, and later
        /// ones only join the existing multicast list.
        /// </summary>
        internal event EventHandler<ClientRegistrationStateChangedEventArgs> ClientRegistrationStateEventArgs
        {
            add
            {
                // The null test runs before the handler is added, so only the transition from zero
                // to one subscriber calls into native code.
                if (null == EvClientRegistrationStateEventArgs)
                {
                    Log.Error("Tizen.TV.Network.TVConnection", " Registering Callback ");
                    RegisterClientRegistrationStateChangedEventCb();
                }
                else
                {
                    Log.Error("Tizen.TV.Network.TVConnection", "[Error] Callback already registered please deregister before registering new callback");
                }
                // Added after registration, so if RegisterClientRegistrationStateChangedEventCb
                // throws, the handler is never added and the event stays null for the next
                // attempt.
                EvClientRegistrationStateEventArgs += value;
            }
            remove
            {
                EvClientRegistrationStateEventArgs -= value;
                // Checked after removal: the native callback is unset whenever the list is null at
                // this point, including when the handler being removed was never subscribed.
                if (null == EvClientRegistrationStateEventArgs)
                {
                    Log.Error("Tizen.TV.Network.TVConnection", " Deregistering Callback ");
                    UnregisterClientRegistrationStateChangedEventCb();
                }
                else
                {
                    Log.Error("Tizen.TV.Network.TVConnection", "Multiple registrations happened will deregister when all callbacks are deregistered");
                }
            }
        }

        /// <summary>
        /// Builds the forwarding lambda, stores it in EvClientRegistrationStateEventCb, then passes
        /// it to Vdcapi with IntPtr.Zero as the native user data.
        /// </summary>
        private void RegisterClientRegistrationStateChangedEventCb()
        {
            // PriviledgeChecker is built with false and CallTracker with this method's name, taken
            // from reflection, before any native call.
            PriviledgeChecker privilegeCheck = new PriviledgeChecker(false);
            CallTracker tempCallTracker = new CallTracker(MethodBase.GetCurrentMethod().Name);
            // The field is assigned before the native set call, so the delegate is already kept
            // alive by this instance when native code receives it.
            EvClientRegistrationStateEventCb = (result, eventData, userData) =>
            {
                // Subscribers are checked again at call time, because they can all be removed
                // between installation and a native invocation; in that case the callback does
                // nothing.
                if (null != EvClientRegistrationStateEventArgs)
                {
                    int t_ret = result;
                    IntPtr t_eventData = eventData;
                    // The sender is always null; the native result code and raw event-data pointer
                    // go unchanged into the event arguments.
                    EvClientRegistrationStateEventArgs(null, new ClientRegistrationStateChangedEventArgs(t_ret, t_eventData));
                }
            };

            ConnectionError ret_set = (ConnectionError)Vdcapi.SetClientRegistrationStateChangedCallback(ConnectionManager.GetConnectionHandle(),
                EvClientRegistrationStateEventCb, IntPtr.Zero);
            // Any code other than ConnectionError.None is logged and then thrown through
            // TVConnectionErrorFactory; the delegate field keeps its new value even then.
            if (ret_set != ConnectionError.None)
            {
                Console.WriteLine(@"******************************Client Registration fail*****************************");
                Log.Error("Tizen.TV.Network.TVConnection", "Failed to get register client, Error - " + ret_set);
                TVConnectionErrorFactory.ThrowConnectionException((int)ret_set);
            }
            else
            {
                Console.WriteLine(@"******************************Client Registration Success******************************");
            }
        }

        /// <summary>
        /// Unsets the native callback on the current connection handle;
        /// EvClientRegistrationStateEventCb is left in place.
        /// </summary>
        private void UnregisterClientRegistrationStateChangedEventCb()
        {
            PriviledgeChecker privilegeCheck = new PriviledgeChecker(false);
            CallTracker tempCallTracker = new CallTracker(MethodBase.GetCurrentMethod().Name);
            ConnectionError ret_set = (ConnectionError)Vdcapi.UnsetClientRegistrationStateChangedCallback(ConnectionManager.GetConnectionHandle());
            if (ret_set != ConnectionError.None)
            {
                Console.WriteLine(@"******************************Client Deregistration fail*****************************");
                Log.Error("Tizen.TV.Network.TVConnection", "Failed to get unregister client, Error - " + ret_set);
                // When this throws from the remove accessor, the handler has already been removed
                // from the list.
                TVConnectionErrorFactory.ThrowConnectionException((int)ret_set);
            }
            else
            {
                Console.WriteLine(@"******************************Client Deregistration Success******************************");
            }
        }

        /// <summary>
        /// DNS lookup subscribers; the same first-add and last-remove rule as the client
        /// registration event applies here.
        /// </summary>
        private event EventHandler<DNSLookupStateChangedEventArgs> EvDNSLookupStateEventArgs;
        /// <summary>
        /// Keeps the DNS delegate reachable while native code holds it.
        /// </summary>
        private Vdcapi.DNSLookupStateChangedCallback EvDNSLookupStateEventCb;

        internal event EventHandler<DNSLookupStateChangedEventArgs> DNSLookupStateEventArgs
        {
            add
            {
                // Only the first subscriber installs the DNS native callback.
                if (null == EvDNSLookupStateEventArgs)
                {
                    Log.Error("Tizen.TV.Network.TVConnection", " Registering Callback ");
                    RegisterDNSLookupStateChangedEventCb();
                }
                else
                {
                    Log.Error("Tizen.TV.Network.TVConnection", "[Error] Callback already registered please deregister before registering new callback");
                }
                EvDNSLookupStateEventArgs += value;
            }
            remove
            {
                EvDNSLookupStateEventArgs -= value;
                // The DNS native callback is unset whenever no subscriber remains after a removal.
                if (null == EvDNSLookupStateEventArgs)
                {
                    Log.Error("Tizen.TV.Network.TVConnection", " Deregistering Callback ");
                    UnregisterDNSLookupStateChangedEventCb();
                }
                else
                {
                    Log.Error("Tizen.TV.Network.TVConnection", "Multiple registrations happened will deregister when all callbacks are deregistered");
                }
            }
        }

        private void RegisterDNSLookupStateChangedEventCb()
        {
            PriviledgeChecker privilegeCheck = new PriviledgeChecker(false);
            CallTracker tempCallTracker = new CallTracker(MethodBase.GetCurrentMethod().Name);
            // Native code calls with (error, result, userData), and DNSLookupStateChangedEventArgs
            // takes the error first, then the result.
            EvDNSLookupStateEventCb = (error, result, userData) =>
            {
                if (null != EvDNSLookupStateEventArgs)
                {
                    int t_ret = result;
                    int t_error = error;
                    EvDNSLookupStateEventArgs(null, new DNSLookupStateChangedEventArgs(t_error, t_ret));
                }
            };

            // A failure here throws out of the add accessor before the handler is added to
            // EvDNSLookupStateEventArgs.
            ConnectionError ret_set = (ConnectionError)Vdcapi.SetDNSLookupStateChangedCallback(ConnectionManager.GetConnectionHandle(),
                EvDNSLookupStateEventCb, IntPtr.Zero);
            if (ret_set != ConnectionError.None)
            {
                Console.WriteLine(@"******************************DNS Lookup fail*****************************");
                Log.Error("Tizen.TV.Network.TVConnection", "Failed to get DNS Lookup, Error - " + ret_set);
                TVConnectionErrorFactory.ThrowConnectionException((int)ret_set);
            }
            else
            {
                Console.WriteLine(@"******************************DNS Lookup Success******************************");
            }
        }

        private void UnregisterDNSLookupStateChangedEventCb()
        {
            PriviledgeChecker privilegeCheck = new PriviledgeChecker(false);
            CallTracker tempCallTracker = new CallTracker(MethodBase.GetCurrentMethod().Name);
            // Removal of the DNS callback uses the handle fetched at call time, not one saved when
            // the callback was set.
            ConnectionError ret_set = (ConnectionError)Vdcapi.UnsetDNSLookupStateChangedCallback(ConnectionManager.GetConnectionHandle());
            if (ret_set != ConnectionError.None)
            {
                Console.WriteLine(@"******************************DNS Lookup Deregistration fail*****************************");
                Log.Error("Tizen.TV.Network.TVConnection", "Failed to get DNS Lookup, Error - " + ret_set);
                TVConnectionErrorFactory.ThrowConnectionException((int)ret_set);
            }
            else
            {
                Console.WriteLine(@"******************************DNS Lookup Deregistration Success******************************");
            }
        }
          /// <summary>
          /// The IsOnline event uses different accessor rules from the other four, described below.
          /// </summary>
          private event EventHandler<IsOnlineAsyncStateChangedEventArgs> EvIsOnlineAsyncStateEventArgs;
          private Vdcapi.IsOnlineAsyncStateChangedCallback EvIsOnlineAsyncStateEventCb;

          /// <summary>
          /// Add installs the native callback on every subscription; remove unsets it after any
          /// successful removal.
          /// </summary>
          internal event EventHandler<IsOnlineAsyncStateChangedEventArgs> IsOnlineAsyncStateEventArgs
          {
              add
              {
                // This branch only chooses the log message; registration happens either way.
                if (null == EvIsOnlineAsyncStateEventArgs)
                  {
                      Log.Error("Tizen.TV.Network.TVConnection", " Registering Callback ()");
                  }
                else
                  {
                      Log.Error("Tizen.TV.Network.TVConnection", "Callback already registered please deregister before registering new callback but still registering callback");
                  }
                // Runs for every add, so each call replaces EvIsOnlineAsyncStateEventCb with a new
                // lambda and calls SetIsOnlineAsyncStateChangedCallback again; if it throws, value
                // is not added.
                RegisterIsOnlineAsyncStateChangedEventCb();
                EvIsOnlineAsyncStateEventArgs += value;
              }
              remove
              {
                  // With no subscribers, removal only logs and never calls into native code.
                  if (null == EvIsOnlineAsyncStateEventArgs)
                  {
                      Log.Error("Tizen.TV.Network.TVConnection", "No callback already registered ignoring deregistration ()");

                  }
                  else
                  {
                      // Removal from a non-empty list always reaches the native unset below,
                      // whatever remains subscribed.
                      EvIsOnlineAsyncStateEventArgs -= value;
                      if (null == EvIsOnlineAsyncStateEventArgs)
                      {
                          Log.Error("Tizen.TV.Network.TVConnection", " Deregistering Callback ()");
                      }
                      else
                      {
                          // Handlers can still be subscribed here, but the native callback is
                          // unset anyway, so they receive no further callbacks until the next add
                          // installs it again.
                          Log.Error("Tizen.TV.Network.TVConnection", "Multiple registrations happened ");
                      }
                      UnregisterIsOnlineAsyncStateChangedEventCb();
                  }
              }

          }

          private void RegisterIsOnlineAsyncStateChangedEventCb()
          {
            PriviledgeChecker privilegeCheck = new PriviledgeChecker(false);
            CallTracker tempCallTracker = new CallTracker(MethodBase.GetCurrentMethod().Name);
            // Native code calls with (result, userData); only result is forwarded, after being
            // logged.
            EvIsOnlineAsyncStateEventCb = (result, userData) =>
            {
                if (null != EvIsOnlineAsyncStateEventArgs)
                {
                    int t_ret = result;
                    Log.Error("Tizen.TV.Network.TVConnection", "EvIsOnlineAsyncStateEventCb Callback received " + t_ret);
                    EvIsOnlineAsyncStateEventArgs(null, new IsOnlineAsyncStateChangedEventArgs(t_ret));
                }
            };

            // The call registers EvIsOnlineAsyncStateEventCb as it stands after the assignment
            // above, with IntPtr.Zero as user data.
            ConnectionError ret_set = (ConnectionError)Vdcapi.SetIsOnlineAsyncStateChangedCallback(ConnectionManager.GetConnectionHandle(),
                                      EvIsOnlineAsyncStateEventCb, IntPtr.Zero);
            if (ret_set != ConnectionError.None)
            {
                Console.WriteLine(@"******************************Online Async registration fail*****************************");
                Log.Error("Tizen.TV.Network.TVConnection", "Failed to Online Async registration, Error - " + ret_set);
                TVConnectionErrorFactory.ThrowConnectionException((int)ret_set);
            }
            else
            {
                Console.WriteLine(@"******************************Online Async registration Success******************************");
            }
        }

          private void UnregisterIsOnlineAsyncStateChangedEventCb()
          {
              PriviledgeChecker privilegeCheck = new PriviledgeChecker(false);
              CallTracker tempCallTracker = new CallTracker(MethodBase.GetCurrentMethod().Name);
              // Unsets the native IsOnline callback; the delegate field keeps the last lambda.
              ConnectionError ret_set = (ConnectionError)Vdcapi.UnsetIsOnlineAsyncStateChangedCallback(ConnectionManager.GetConnectionHandle());
              if (ret_set != ConnectionError.None)
              {
                  Console.WriteLine(@"******************************Online Async deregistration fail*****************************");
                  Log.Error("Tizen.TV.Network.TVConnection", "Failed to get Online Async deregistration, Error - " + ret_set);
                  TVConnectionErrorFactory.ThrowConnectionException((int)ret_set);
              }
              else
              {
                  Console.WriteLine(@"******************************Online Async deregistration Success******************************");
              }
          }

        /// <summary>
        /// IPv6 online-check subscribers; installation happens only on the first add and removal
        /// only when the list becomes empty.
        /// </summary>
        private event EventHandler<IsOnlineIPV6AsyncStateChangedEventArgs> EvIsOnlineIPV6AsyncStateEventArgs;
        /// <summary>
        /// Keeps the IPv6 delegate reachable while the native side holds it.
        /// </summary>
        private Vdcapi.IsOnlineIPV6AsyncStateChangedCallback EvIsOnlineIPV6AsyncStateEventCb;

        internal event EventHandler<IsOnlineIPV6AsyncStateChangedEventArgs> IsOnlineIPV6AsyncStateEventArgs
        {
            add
            {
                // Only the zero-to-one subscriber change installs the IPv6 native callback.
                if (null == EvIsOnlineIPV6AsyncStateEventArgs)
                {
                    Log.Error("Tizen.TV.Network.TVConnection", " Registering Callback ");
                    RegisterIsOnlineIPV6AsyncStateChangedEventCb();
                }
                else
                {
                    Log.Error("Tizen.TV.Network.TVConnection", "[Error] Callback already registered please deregister before registering new callback");
                }
                EvIsOnlineIPV6AsyncStateEventArgs += value;
            }

            remove
            {
                EvIsOnlineIPV6AsyncStateEventArgs -= value;
                // The IPv6 callback is unset whenever the list is null after a removal.
                if (null == EvIsOnlineIPV6AsyncStateEventArgs)
                {
                    Log.Error("Tizen.TV.Network.TVConnection", " Deregistering Callback ");
                    UnregisterIsOnlineIPV6AsyncStateChangedEventCb();
                }
                else
                {
                    Log.Error("Tizen.TV.Network.TVConnection", "Multiple registrations happened will deregister when all callbacks are deregistered");
                }
            }
        }

        private void RegisterIsOnlineIPV6AsyncStateChangedEventCb()
        {
            PriviledgeChecker privilegeCheck = new PriviledgeChecker(false);
            CallTracker tempCallTracker = new CallTracker(MethodBase.GetCurrentMethod().Name);
            // Only the integer result is forwarded; userData from native code is ignored.
            EvIsOnlineIPV6AsyncStateEventCb = (result, userData) =>
            {
                if (null != EvIsOnlineIPV6AsyncStateEventArgs)
                {
                    int t_ret = result;
                    EvIsOnlineIPV6AsyncStateEventArgs(null, new IsOnlineIPV6AsyncStateChangedEventArgs(t_ret));
                }
            };

            // IntPtr.Zero is passed as user data; a failure throws before the handler is added.
            ConnectionError ret_set = (ConnectionError)Vdcapi.SetIsOnlineIPV6AsyncStateChangedCallback(ConnectionManager.GetConnectionHandle(),
                                      EvIsOnlineIPV6AsyncStateEventCb, IntPtr.Zero);
            if (ret_set != ConnectionError.None)
            {
                Console.WriteLine(@"******************************Online Async registration fail*****************************");
                Log.Error("Tizen.TV.Network.TVConnection", "Failed to Online Async registration, Error - " + ret_set);
                TVConnectionErrorFactory.ThrowConnectionException((int)ret_set);
            }
            else
            {
                Console.WriteLine(@"******************************Online Async registration Success******************************");
            }
        }

        private void UnregisterIsOnlineIPV6AsyncStateChangedEventCb()
        {
            PriviledgeChecker privilegeCheck = new PriviledgeChecker(false);
            CallTracker tempCallTracker = new CallTracker(MethodBase.GetCurrentMethod().Name);
            // Unsets the IPv6 native callback on the current connection handle.
            ConnectionError ret_set = (ConnectionError)Vdcapi.UnsetIsOnlineIPV6AsyncStateChangedCallback(ConnectionManager.GetConnectionHandle());
            if (ret_set != ConnectionError.None)
            {
                Console.WriteLine(@"******************************Online Async deregistration fail*****************************");
                Log.Error("Tizen.TV.Network.TVConnection", "Failed to get Online Async deregistration, Error - " + ret_set);
                TVConnectionErrorFactory.ThrowConnectionException((int)ret_set);
            }
            else
            {
                Console.WriteLine(@"******************************Online Async deregistration Success******************************");
            }
        }

        /// <summary>
        /// TCP SYN subscribers; the same first-add and last-remove rule as the DNS event applies
        /// here.
        /// </summary>
        private event EventHandler<TcpSynStateChangedEventArgs> EvTcpSynStateEventArgs;
        /// <summary>
        /// Keeps the TCP SYN delegate reachable while native code holds it.
        /// </summary>
        private Vdcapi.TcpSynStateChangedCallback EvTcpSynStateEventCb;

        internal event EventHandler<TcpSynStateChangedEventArgs> TcpSynStateEventArgs
        {
            add
            {
                // The native set call that starts this check runs only for the first subscriber.
                if (null == EvTcpSynStateEventArgs)
                {
                    Log.Error("Tizen.TV.Network.TVConnection", " Registering Callback ");
                    RegisterTcpSynStateChangedEventCb();
                }
                else
                {
                    Log.Error("Tizen.TV.Network.TVConnection", "[Error] Callback already registered please deregister before registering new callback");
                }
                EvTcpSynStateEventArgs += value;
            }

            remove
            {
                EvTcpSynStateEventArgs -= value;
                // The TCP SYN callback is unset when the last subscriber leaves, or when removal
                // leaves the list null.
                if (null == EvTcpSynStateEventArgs)
                {
                    Log.Error("Tizen.TV.Network.TVConnection", " Deregistering Callback ");
                    UnregisterTcpSynStateChangedEventCb();
                }
                else
                {
                    Log.Error("Tizen.TV.Network.TVConnection", "Multiple registrations happened will deregister when all callbacks are deregistered");
                }
            }
        }

        /// <summary>
        /// Reads target, timeout and port from a new TcpSynUserData and passes them, with the
        /// forwarding lambda, to SetTcpSynStateChangedCallback.
        /// </summary>
        private void RegisterTcpSynStateChangedEventCb()
        {
            PriviledgeChecker privilegeCheck = new PriviledgeChecker(false);
            CallTracker tempCallTracker = new CallTracker(MethodBase.GetCurrentMethod().Name);
            // The lambda captures this local, so the assignment inside it changes the local, not
            // the values already passed to the native set call.
            TcpSynUserData userData = new TcpSynUserData();
            // Native code calls with (result, temp); the event gets only result.
            EvTcpSynStateEventCb = (result, temp) =>
            {
                if (null != EvTcpSynStateEventArgs)
                {
                    int t_ret = result;
                    EvTcpSynStateEventArgs(null, new TcpSynStateChangedEventArgs(t_ret));
                }
                // Runs after subscribers have been raised, and even when there are none.
                userData = temp;
            };

            // userData.target, userData.timeout and userData.port are read once here, as they
            // stand on the newly constructed object.
            ConnectionError ret_set = (ConnectionError)Vdcapi.SetTcpSynStateChangedCallback(ConnectionManager.GetConnectionHandle(),
                userData.target, userData.timeout, userData.port, EvTcpSynStateEventCb, IntPtr.Zero);
            if (ret_set != ConnectionError.None)
            {
                Console.WriteLine(@"******************************Online Async registration fail*****************************");
                Log.Error("Tizen.TV.Network.TVConnection", "Failed to Online Async registration, Error - " + ret_set);
                TVConnectionErrorFactory.ThrowConnectionException((int)ret_set);
            }
            else
            {
                Console.WriteLine(@"******************************Online Async registration Success******************************");
            }
        }

        private void UnregisterTcpSynStateChangedEventCb()
        {
            PriviledgeChecker privilegeCheck = new PriviledgeChecker(false);
            CallTracker tempCallTracker = new CallTracker(MethodBase.GetCurrentMethod().Name);
            // Unsets the TCP SYN native callback; the target, timeout and port from registration
            // are not passed again.
            ConnectionError ret_set = (ConnectionError)Vdcapi.UnsetTcpSynStateChangedCallback(ConnectionManager.GetConnectionHandle());
            if (ret_set != ConnectionError.None)
            {
                Console.WriteLine(@"******************************Online Async deregistration fail*****************************");
                Log.Error("Tizen.TV.Network.TVConnection", "Failed to get Online Async deregistration, Error - " + ret_set);
                TVConnectionErrorFactory.ThrowConnectionException((int)ret_set);
            }
            else
            {
                Console.WriteLine(@"******************************Online Async deregistration Success******************************");
            }
        }

        /// <summary>
        /// The parameter order differs from the native call: the wrapper takes the DNS string
        /// first, while Vdcapi receives the handle, then addressFamily, then dNS.
        /// </summary>
        internal int NetworkChangeDNS(string dNS, int addressFamily)
        {
            return Vdcapi.NetworkChangeDNS(ConnectionManager.GetConnectionHandle(), addressFamily, dNS);
        }

        /// <summary>
        /// Returns the native code as is; 0 is not checked here and no exception is raised.
        /// </summary>
        internal int RestoreDNSServer()
        {
            return Vdcapi.RestoreDNSServer(ConnectionManager.GetConnectionHandle());
        }


        /// <summary>
        /// Native code writes its outcome into result by reference; the return value is the
        /// separate call status code.
        /// </summary>
        internal int CheckHTTP(string url, string keyword,
            string requestHeader, ref int result)
        {
            return Vdcapi.CheckHTTP(ConnectionManager.GetConnectionHandle(),
                url, keyword, requestHeader, ref result);
        }

        /// <summary>
        /// Passes arpInterval straight through; no range check is done here.
        /// </summary>
        internal int SetArpIntervalForCheckGateway(int arpInterval)
        {
            return Vdcapi.SetArpIntervalForCheckGateway(ConnectionManager.GetConnectionHandle(),
                arpInterval);
        }

        /// <summary>
        /// arpInterval is written by native code through the reference; callers should read it only
        /// after checking the returned code.
        /// </summary>
        internal int GetArpIntervalForCheckGateway(ref int arpInterval)
        {
            return Vdcapi.GetArpIntervalForCheckGateway(ConnectionManager.GetConnectionHandle(),
                ref arpInterval);
        }

        /// <summary>
        /// A null or empty vendor string is passed on unchanged to native code.
        /// </summary>
        internal int SetVendorName(string vendor)
        {
            return Vdcapi.SetVendorName(ConnectionManager.GetConnectionHandle(),
                vendor);
        }

        /// <summary>
        /// The out string is filled through Vdcapi.GetVendorName, which also receives the constant
        /// false as its last argument.
        /// </summary>
        internal int GetVendorName(out string data)
        {
            return Vdcapi.GetVendorName(ConnectionManager.GetConnectionHandle(),
                out data, false);
        }

        /// <summary>
        /// This call and the Util methods below do not take the connection handle, unlike the
        /// methods above.
        /// </summary>
        internal int SetVDPrint(bool flag)
        {
            return Vdcapi.SetVDPrint(flag);
        }

        /// <summary>
        /// Each Util wrapper forwards its single argument to the Vdcapi method of the same name and
        /// returns its code unchanged.
        /// </summary>
        internal int UtilSetSTSMode(bool mode)
        {
            return Vdcapi.UtilSetSTSMode(mode);
        }

        internal int UtilSetWakeOnMobileMode(bool mode)
        {
            return Vdcapi.UtilSetWakeOnMobileMode(mode);
        }

        internal int UtilSetNTPTimeServer(string address)
        {
            return Vdcapi.UtilSetNTPTimeServer(address);
        }

        internal int UtilSetUseNTP(bool use)
        {
            return Vdcapi.UtilSetUseNTP(use);
        }

        /// <summary>
        /// mode is written by native code through the reference.
        /// </summary>
        internal int UtilGetWakeOnMobileMode(ref int mode)
        {
            return Vdcapi.UtilGetWakeOnMobileMode(ref mode);
        }

        internal int UtilRunEUWirelessRegulationTestMode(string options)
        {
            return Vdcapi.UtilRunEUWirelessRegulationTestMode(options);
        }

        /// <summary>
        /// Takes no arguments and no handle; it returns whatever code the native reset gives.
        /// </summary>
        internal int UtilResetNetworkSettingInfo()
        {
            return Vdcapi.UtilResetNetworkSettingInfo();
        }

        internal int UtilSetWowFilterSourceIP(string ip)
        {
            return Vdcapi.UtilSetWowFilterSourceIP(ip);
        }

        /// <summary>
        /// SaveNetworkInfo and RestoreNetworkInfo take no arguments and use no handle; any pairing
        /// between them is kept on the native side.
        /// </summary>
        internal int SaveNetworkInfo()
        {
            return Vdcapi.SaveNetworkInfo();
        }

        internal int RestoreNetworkInfo()
        {
            return Vdcapi.RestoreNetworkInfo();
        }

        /// <summary>
        /// Always returns the one object created by the static initializer below.
        /// </summary>
        internal static NetworkAPIsImpl Instance
        {
            get
            {
                return _instance;
            }
        }

        /// <summary>
        /// The finalizer goes through the same Dispose(bool) path with disposing set to false.
        /// </summary>
        ~NetworkAPIsImpl()
        {
            Dispose(false);
        }

        /// <summary>
        /// After an explicit Dispose, GC.SuppressFinalize keeps the finalizer from running a second
        /// time for this object.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Set once by Dispose(bool); later calls see it and return at once.
        /// </summary>
        private bool disposed = false;

        /// <summary>
        /// Releases nothing in either mode and does not unset any native callback; it only marks
        /// the instance as disposed, and the instance still works afterwards.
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

        /// <summary>
        /// Static readonly field initializer; it runs during type initialization before Instance
        /// can return, so Instance never returns null.
        /// </summary>
        private static readonly NetworkAPIsImpl _instance = new NetworkAPIsImpl();

    }
}
