/*
 * Sends ad requests, as JSON strings, to a native ad layer through Interop.AdAgent and routes the
 * asynchronous responses back to app callbacks. Every public entry point first initialises Cynara
 * once, reading the process's own security label and uid, and checks the fixed platform privilege;
 * on denial it throws MethodAccessException. The native layer is set up with the stored app id and
 * AdNativeCallback, and Msg_Port_Is_Avaiable records whether that worked, so later calls retry
 * setup until it does. AdNativeCallback sends each response either to the per-request callbacks
 * kept by key in ADExecuteCBList (the ExecuteAd path) or, once any SetAdCallback overload has
 * stored a callback, to those older callbacks. Callers usually call InitialzeAd or SetAdCallback
 * first, then ExecuteAd or AdExecute, and finally FinalizeAd.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections.Concurrent;
using Tizen.Applications;
using Tizen.TV.Security.Privilege;
using System.Threading;
using System.IO;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Tizen.TV.Service.AdAgent
{
    /// <summary>
    /// All state and members are static, so every caller in the process shares one port flag, one
    /// app id and one callback table.
    /// </summary>
    public class AdAgent
    {
        /// <summary>
        /// Values count up from 0 in declaration order, so AD_API_ERROR_NONE is 0 and
        /// AD_API_ERROR_UNKOWN_REASON is 7.
        /// </summary>
        public enum AD_API_ERROR_TYPE
        {
            /**
             * Successful
             * @since_tizen 4.0
             */
            AD_API_ERROR_NONE = 0,

            /**
             * invalid input parameter
             * @since_tizen 4.0
             */
            AD_API_ERROR_INVALID_PARAMETER,

            /**
             * Failed to register port
             * @since_tizen 4.0
             */
            AD_API_ERROR_FAILED_TO_REGISTER_PORT,

            /**
             * Failed to create thread
             * @since_tizen 4.0
             */
            AD_API_ERROR_FAILED_TO_CREAT_THREAD,

            /**
             * Failed to create flite instance
             * @since_tizen 4.0
             */
            AD_API_ERROR_FAILED_TO_CREAT_INSTANCE,

            /**
             * AD daemon is unavailable
             * @since_tizen 4.0
             */
            AD_API_ERROR_DAEMON_UNAVAILABLE,

            /**
             * Failed to dlopen so
             * @since_tizen 4.0
             */
            AD_API_ERROR_FAILED_DLOPEN_SO,

            /**
             * unkown-reason
             * @since_tizen 4.0
             */
            AD_API_ERROR_UNKOWN_REASON,
        };

        /// <summary>
        /// Older callback that receives a category pointer plus the raw response pointer; while it
        /// or myCallback is non-null, AdNativeCallback ignores ADExecuteCBList.
        /// </summary>
        static AdAgentResponseCallback myCallback_old = null;
        /// <summary>
        /// Newer callback that is run on uiSynchronizationContext with the request and response as
        /// managed strings.
        /// </summary>
        static AdAgentRespCallback myCallback = null;
        /// <summary>
        /// Set only by the SetAdCallback overload that takes a SynchronizationContext;
        /// AdNativeCallback posts myCallback to it.
        /// </summary>
        static SynchronizationContext uiSynchronizationContext;
        /// <summary>
        /// Captured once in the static constructor from whatever synchronization context is current
        /// at that moment.
        /// </summary>
        static readonly TaskScheduler TaskSchedulerUI;
        /// <summary>
        /// Held in a static field so the delegate handed to native code stays referenced for the
        /// life of the process.
        /// </summary>
        static MsgPortResponseCallback m_UserCallback = null;
        /// <summary>
        /// Maps a key built by GetMsgKey to the callback for that request; registering again under
        /// the same key replaces the old entry, and entries stay after they are invoked.
        /// </summary>
        static ConcurrentDictionary<string, AppCallbackDelegate> ADExecuteCBList = new ConcurrentDictionary<string, AppCallbackDelegate>();

        /// <summary>
        /// Filled from the process's security attribute by InitializeCynara and passed to each
        /// privilege check.
        /// </summary>
        private static string smackLabel;
        private static string uid;
        private static string clientSession = "";
        private static string privilege = "http://tizen.org/privilege/internal/default/platform";
        /// <summary>
        /// Becomes true only after CynaraInitialize succeeds; while it is false, each public call
        /// tries to initialise again.
        /// </summary>
        private static bool initCynara = false;

        private const string Tag = "CSINT_Adagent";
        /// <summary>
        /// Stored by InitialzeAd and reused by the lazy setups in AdExecute, ExecuteAd and both
        /// SetAdCallback overloads.
        /// </summary>
        private static string m_strLocalAppId;
        /// <summary>
        /// True after native setup returns 0 or a response arrives on the keyed path;
        /// AdInitCallback may set it either way and FinalizeAd clears it.
        /// </summary>
        private static bool Msg_Port_Is_Avaiable;

        /// <summary>
        /// Public codes 0 through 5 for the kinds of ad operation.
        /// </summary>
        public static readonly int AD_EXEC_REQUEST = 0;
        public static readonly int AD_EXEC_CLICK = 1;
        public static readonly int AD_EXEC_REPORT_IMPRESSION = 2;
        public static readonly int AD_EXEC_REPORT_HOVER = 3;
        public static readonly int AD_EXEC_REPORT_CLOSE = 4;
        public static readonly int AD_EXEC_IS_AVAILABLE = 5;

        /// <summary>
        /// AdAgent constructor
        /// </summary>
        /// <since_tizen> 4 </since_tizen>
        static AdAgent()
        {
            // Runs once before the first use of any member; if it throws, the runtime wraps the
            // error in TypeInitializationException and the type stays unusable for the rest of the
            // process.
            Tizen.Log.Info(Tag, "construct");
            try
            {
                if (initCynara == false)
                {
                    // A failed initialisation is not reported here; the privilege check below then
                    // runs with whatever label and uid are set.
                    InitializeCynara();
                }
                if (Tizen.TV.Security.Privilege.Cynara.CynaraCheck(smackLabel, clientSession, uid, privilege) == (int)Tizen.TV.Security.Privilege.eCynaraCheckResponseType.CYNARA_API_ACCESS_ALLOWED)
                {
                    // Binds the native response entry point once, so every later native setup
                    // passes the same delegate.
                    m_UserCallback = new MsgPortResponseCallback(AdNativeCallback);

                    //Since dll is invoked when the method is called, but not loading when the app is start up, it can't initializing uiSynchronizationContext in this point.
                    if (SynchronizationContext.Current == null)
                    {
                        // TaskScheduler.FromCurrentSynchronizationContext throws
                        // InvalidOperationException when no context is current, so a Tizen context
                        // is installed first.
                        TizenSynchronizationContext.Initialize();
                    }
                    TaskSchedulerUI = TaskScheduler.FromCurrentSynchronizationContext();
                }
                else
                {
                    // A denied privilege aborts type initialisation, and no member of the class
                    // can then be used.
                    throw new MethodAccessException(privilege);
                }
            }
            catch (MethodAccessException ea)
            {
                Tizen.Log.Info(Tag, "AccessErr = " + ea.Message);
                throw;
            }
            catch (Exception ev)
            {
                Tizen.Log.Info(Tag, "ev = " + ev.Message);
                throw;
            }
        }

        /// <summary>
        /// Returns without setting anything when CynaraInitialize fails, which leaves initCynara
        /// false so the next public call tries again.
        /// </summary>
        private static void InitializeCynara()
        {
            if (Tizen.TV.Security.Privilege.Cynara.CynaraInitialize(false) != (int)Tizen.TV.Security.Privilege.eCynaraReturnType.CYNARA_API_SUCCESS)
            {
                return;
            }
            // Reads the calling process's own security label from procfs; it becomes the client
            // identity in every privilege check.
            smackLabel = File.ReadAllText("/proc/self/attr/current");
            uid = Tizen.TV.Security.Privilege.Cynara.GetUid();
            // Set last, so the flag is true only when the label and uid have both been read.
            initCynara = true;
        }

        /// <summary>
        /// This method is used to handle AD related request
        /// </summary>
        /// <param name='strADData'>string, request(in json format)</param>
        /// <returns>string, unused, just for compatible</returns>
        /// <since_tizen> 4 </since_tizen>
        public static string AdExecute(string strADData)
        {
            Log.Info(Tag, "AdExecute in, strADData: " + strADData);
            // AdExecute returns "0" on every path that does not throw.
            string sRet = "0";
            try
            {
                if (initCynara == false)
                {
                    InitializeCynara();
                }
                if (Tizen.TV.Security.Privilege.Cynara.CynaraCheck(smackLabel, clientSession, uid, privilege) == (int)Tizen.TV.Security.Privilege.eCynaraCheckResponseType.CYNARA_API_ACCESS_ALLOWED)
                {
                    // Sets up the native port lazily with the stored app id; the request below is
                    // sent whatever the result.
                    if (Msg_Port_Is_Avaiable == false)
                    {
                        int init_ret = Interop.AdAgent.InitialzeAd(m_strLocalAppId, m_UserCallback);
                        if (init_ret == 0)
                        {
                            Msg_Port_Is_Avaiable = true;
                        }
                        else
                        {
                            Msg_Port_Is_Avaiable = false;
                        }
                    }

                    // Checked after the setup attempt; an empty request raises
                    // ArgumentNullException, which the general catch logs and rethrows.
                    if (strADData.Length <= 0)
                    {
                        Log.Fatal(Tag, "input parament is not right, return directly");
                        throw new ArgumentNullException("strMsg is empty or CbFunc is null");
                    }

                    Log.Info(Tag, "call SendMessageEvent api in dynamic so");
                    // No callback is registered here, so the response reaches the app only through
                    // the older callbacks in AdNativeCallback.
                    Interop.AdAgent.ExecuteAd(strADData);
                    return sRet;
                }
                else
                {
                    throw new MethodAccessException(privilege);
                }
            }
            catch (MethodAccessException ea)
            {
                Log.Info(Tag, "AccessErr = " + ea.Message);
                throw;
            }
            catch (ObjectDisposedException oe)
            {
                Log.Info(Tag, "ObjectErr: " + oe.Message);
                throw;
            }
            catch (DllNotFoundException de)
            {
                // A missing native library is the one failure that is logged and not rethrown; the
                // method then returns "0".
                Log.Error(Tag, "FileErr: " + de.Message);
            }
            catch (Exception ev)
            {
                Log.Info(Tag, "err: " + ev.Message);
                throw;
            }
            return sRet;
        }


        /// <summary>
        /// This function is used to de-initialize the AD client messageport
        /// </summary>
        /// <returns>string, ret is always 0(never failed), just for compatible</returns>
        /// <exception cref="ObjectDisposedException">If the object is disposed</exception>
        /// <since_tizen> 4 </since_tizen>
        public static string AdFinalize()
        {
            Log.Info(Tag, "AdFinalize in");

            string sRet = "0";
            try
            {
                if (initCynara == false)
                {
                    InitializeCynara();
                }
                if (Tizen.TV.Security.Privilege.Cynara.CynaraCheck(smackLabel, clientSession, uid, privilege) == (int)Tizen.TV.Security.Privilege.eCynaraCheckResponseType.CYNARA_API_ACCESS_ALLOWED)
                {
                    // Unlike FinalizeAd, this leaves Msg_Port_Is_Avaiable as it was, so later
                    // calls that see it true skip native setup.
                    Interop.AdAgent.FinalizeAd();
                    return sRet;
                }
                else
                {
                    throw new MethodAccessException(privilege);
                }
            }
            catch (MethodAccessException ea)
            {
                Log.Info(Tag, "AccessErr = " + ea.Message);
                throw;
            }
            catch (ObjectDisposedException oe)
            {
                Log.Info(Tag, "ObjectErr: " + oe.Message);
                throw;
            }
            catch (DllNotFoundException de)
            {
                Log.Error(Tag, "FileErr: " + de.Message);
            }
            catch (Exception ev)
            {
                Log.Info(Tag, "err: " + ev.Message);
                throw;
            }
            return sRet;
        }


        /// <summary>
        /// This method is used to set callback
        /// </summary>
        /// <param name='callback'>AdAgentResponseCallback</param>
        /// <exception cref="ObjectDisposedException">If the object is disposed</exception>
        /// <since_tizen> 4 </since_tizen>
        public static void SetAdCallback(AdAgentResponseCallback callback)
        {
            int ret = 0;
            try
            {
                if (initCynara == false)
                {
                    InitializeCynara();
                }
                if (Tizen.TV.Security.Privilege.Cynara.CynaraCheck(smackLabel, clientSession, uid, privilege) == (int)Tizen.TV.Security.Privilege.eCynaraCheckResponseType.CYNARA_API_ACCESS_ALLOWED)
                {
                    // A null callback is replaced by ADDefaultResponseCB, which is still non-null
                    // and so still moves AdNativeCallback onto the older path.
                    if (callback == null)
                    {
                        Log.Fatal(Tag, "input is null, use default callback");
                        myCallback_old = ADDefaultResponseCB;  //use default ad handler
                    }
                    else
                    {
                        myCallback_old = callback;
                    }
                    // The callback is stored before this test, so even when the port is already up
                    // the new callback takes effect at once.
                    if (Msg_Port_Is_Avaiable)
                    {
                        Log.Info(Tag, "already init message port");
                        return;
                    }
                    else
                    {
                        Log.Info(Tag, "call InitMessagePort api in dynamic so");
                        ret = Interop.AdAgent.InitialzeAd(m_strLocalAppId, m_UserCallback);
                        if (ret == 0)
                        {
                            Msg_Port_Is_Avaiable = true;
                        }
                        else
                        {
                            Msg_Port_Is_Avaiable = false;
                        }
                    }
                    // Reached only when setup was attempted here; it logs the native return code
                    // at error level.
                    Log.Error(Tag, "AD Init API return: " + ret);
                }
                else
                {
                    throw new MethodAccessException(privilege);
                }
            }
            catch (MethodAccessException ea)
            {
                Log.Info(Tag, "AccessErr = " + ea.Message);
                throw;
            }
            catch (ObjectDisposedException oe)
            {
                Log.Info(Tag, "ObjectErr: " + oe.Message);
                throw;
            }
            catch (DllNotFoundException de)
            {
                Log.Error(Tag, "FileErr: " + de.Message);
            }
            catch (Exception ev)
            {
                Log.Info(Tag, "err: " + ev.Message);
                throw;
            }
        }

        /// <summary>
        /// Set AD callback method
        /// </summary>
        /// <param name='callback'>AdAgentRespCallback</param>
        /// <param name='sc'>SynchronizationContext</param>
        /// <since_tizen> 4 </since_tizen>
        public static void SetAdCallback(AdAgentRespCallback callback, SynchronizationContext sc)
        {
            Log.Info(Tag, "SetAdCallback in");
            int ret = 0;
            try
            {
                if (initCynara == false)
                {
                    InitializeCynara();
                }
                if (Tizen.TV.Security.Privilege.Cynara.CynaraCheck(smackLabel, clientSession, uid, privilege) == (int)Tizen.TV.Security.Privilege.eCynaraCheckResponseType.CYNARA_API_ACCESS_ALLOWED)
                {
                    // Both arguments are required because AdNativeCallback posts myCallback to
                    // this context without checking it for null.
                    if (callback == null || sc == null)
                    {
                        Log.Fatal(Tag, "input parament is not right, return directly");
                        throw new ArgumentNullException("Input value is not right");
                    }

                    // Replaces any earlier pair; responses go to it only for requests that have
                    // both the app id and category properties.
                    myCallback = callback;
                    uiSynchronizationContext = sc;
                    if (Msg_Port_Is_Avaiable)
                    {
                        Log.Info(Tag, "already init message port");
                        return;
                    }
                    else
                    {
                        Log.Info(Tag, "call InitMessagePort api in dynamic so");
                        ret = Interop.AdAgent.InitialzeAd(m_strLocalAppId, m_UserCallback);
                        if (ret == 0)
                        {
                            Msg_Port_Is_Avaiable = true;
                        }
                        else
                        {
                            Msg_Port_Is_Avaiable = false;
                        }
                    }
                    Log.Error(Tag, "AD Init API return: " + ret);
                }
                else
                {
                    throw new MethodAccessException(privilege);
                }
            }
            catch (MethodAccessException ea)
            {
                Log.Info(Tag, "AccessErr = " + ea.Message);
                throw;
            }
            catch (ObjectDisposedException oe)
            {
                Log.Info(Tag, "ObjectErr: " + oe.Message);
                throw;
            }
            catch (DllNotFoundException de)
            {
                Log.Error(Tag, "FileErr: " + de.Message);
            }
            catch (Exception ev)
            {
                Log.Info(Tag, "err: " + ev.Message);
                throw;
            }
        }

        /// <summary>
        /// Initialize the AD client messageport
        /// </summary>
        /// <param name='strLocalAppId'>string, App ID, which is used for setting callback method.</param>
        /// <returns>int, result of the native initialization</returns>
        /// <since_tizen> 5 </since_tizen>
        public static int InitialzeAd(string strLocalAppId)
        {
            int ret = 0;
            try
            {
                Log.Fatal(Tag, "init message port, strLocalAppId: " + strLocalAppId); 
                if (initCynara == false)
                {
                    InitializeCynara();
                }
                if (Tizen.TV.Security.Privilege.Cynara.CynaraCheck(smackLabel, clientSession, uid, privilege) == (int)Tizen.TV.Security.Privilege.eCynaraCheckResponseType.CYNARA_API_ACCESS_ALLOWED)
                {
                    // Returns 0 at once when the port is already up, without checking or storing
                    // the new app id.
                    if (Msg_Port_Is_Avaiable)
                    {
                        Log.Info(Tag, "already init message port");
                        return ret;
                    }
                    else
                    {
                        // Checked only when setup is still needed; an empty id throws
                        // ArgumentNullException, which the general catch logs and rethrows.
                        if (strLocalAppId.Length <= 0)
                        {
                            Log.Fatal(Tag, "input parament is not right, return directly");
                            throw new ArgumentNullException("Input value is not right");
                        }

                        // Stored before the native call, so lazy setups elsewhere reuse this id
                        // even when this attempt fails.
                        m_strLocalAppId = strLocalAppId;
                        Log.Info(Tag, "call InitMessagePort api in dynamic so");
                        ret = Interop.AdAgent.InitialzeAd(strLocalAppId, m_UserCallback);
                        if (ret == 0)
                        {
                            Msg_Port_Is_Avaiable = true;
                        }
                        else
                        {
                            // After a failed setup, a status callback is registered so that a
                            // later status response can mark the port usable again.
                            Msg_Port_Is_Avaiable = false;
                            //register cb for daemon restarting
                            string ID_DaemonRestart = Common.AD_Daemon_Status_Request_Content;
                            // TryAdd does not overwrite an existing entry, so any earlier entry is
                            // removed first and replaced with a new one.
                            if (ADExecuteCBList.ContainsKey(ID_DaemonRestart))
                            {
                                ADExecuteCBList.TryRemove(ID_DaemonRestart, out _);
                            }
                            // AdNativeCallback invokes this when GetMsgKey of an incoming request
                            // equals the daemon status request content.
                            ADExecuteCBList.TryAdd(ID_DaemonRestart, AdInitCallback);
                        }
                    }

                    Log.Error(Tag, "AD Init API return: " + ret);
                }
                else
                {
                    throw new MethodAccessException(privilege);
                }
            }
            catch (MethodAccessException ea)
            {
                Log.Info(Tag, "AccessErr = " + ea.Message);
                throw;
            }
            catch (ObjectDisposedException oe)
            {
                Log.Info(Tag, "ObjectErr: " + oe.Message);
                throw;
            }
            catch (DllNotFoundException de)
            {
                Log.Error(Tag, "FileErr: " + de.Message);
            }
            catch (Exception ev)
            {
                Log.Info(Tag, "err: " + ev.Message);
                throw;
            }
            return ret;
        }

        /// <summary>
        /// This function is used to de-initialize the AD client messageport
        /// </summary>
        /// <since_tizen> 5 </since_tizen>
        public static void FinalizeAd()
        {
            Log.Info(Tag, "FinalizeAd in");

            try
            {
                if (initCynara == false)
                {
                    InitializeCynara();
                }
                if (Tizen.TV.Security.Privilege.Cynara.CynaraCheck(smackLabel, clientSession, uid, privilege) == (int)Tizen.TV.Security.Privilege.eCynaraCheckResponseType.CYNARA_API_ACCESS_ALLOWED)
                {
                    // The port flag is cleared here, so later calls initialise the port again.
                    Interop.AdAgent.FinalizeAd();
                    // Clears the flag only after FinalizeAd returns; if the native call throws,
                    // the flag keeps its old value.
                    Msg_Port_Is_Avaiable = false;
                }
                else
                {
                    throw new MethodAccessException(privilege);
                }
            }
            catch (MethodAccessException ea)
            {
                Log.Info(Tag, "AccessErr = " + ea.Message);
                throw;
            }
            catch (ObjectDisposedException oe)
            {
                Log.Info(Tag, "ObjectErr: " + oe.Message);
                throw;
            }
            catch (DllNotFoundException de)
            {
                Log.Error(Tag, "FileErr: " + de.Message);
            }
            catch (Exception ev)
            {
                Log.Info(Tag, "err: " + ev.Message);
                throw;
            }
        }

        /// <summary>
        /// This function is used to send request to AD daemon
        /// <para>Refer #ad_error_e for error code.</para>
        /// </summary>
        /// <param name='strMsg'>string, request in json format</param>
        /// <param name='CbFunc'>AppCallbackDelegate，callback function, return a json-format string to app</param>
        /// <returns>string</returns>
        /// <since_tizen> 5 </since_tizen>
        public static string ExecuteAd(string strMsg, AppCallbackDelegate CbFunc)
        {
            // Returns an empty string on every path that does not throw, unlike AdExecute, which
            // returns "0".
            string sRet = "";
            try
            {
                Log.Fatal(Tag, "send strMsg: " + strMsg);
                if (initCynara == false)
                {
                    InitializeCynara();
                }
                if (Tizen.TV.Security.Privilege.Cynara.CynaraCheck(smackLabel, clientSession, uid, privilege) == (int)Tizen.TV.Security.Privilege.eCynaraCheckResponseType.CYNARA_API_ACCESS_ALLOWED)
                {
                    if (Msg_Port_Is_Avaiable == false)
                    {
                        // Goes through the public InitialzeAd, which checks the privilege again
                        // and may register the daemon restart callback.
                        InitialzeAd(m_strLocalAppId);
                    }

                    // Checked after the setup attempt; both an empty message and a null callback
                    // raise ArgumentNullException, which is rethrown.
                    if (strMsg.Length <= 0 || CbFunc == null)
                    {
                        Log.Fatal(Tag, "input parament is not right, return directly");
                        throw new ArgumentNullException("strMsg is empty or CbFunc is null");
                    }

                    // An empty key means the message did not parse as a JSON object, and the
                    // request is then refused.
                    string strKey = GetMsgKey(strMsg);
                    if (strKey.Length <= 0)
                    {
                        Log.Fatal(Tag, "input parament is not right, return directly");
                        throw new ArgumentNullException("strMsg content is not right");
                    }

                    Log.Info(Tag, "call SendMessageEvent api in dynamic so");
                    // Removing and then adding replaces an earlier request that has the same key,
                    // so only the latest callback for that key fires.
                    if (ADExecuteCBList.ContainsKey(strKey))
                    {
                        ADExecuteCBList.TryRemove(strKey, out _);
                    }
                    // The callback is registered before the message is sent, so a response that
                    // arrives quickly can already find it.
                    ADExecuteCBList.TryAdd(strKey, CbFunc);
                    Interop.AdAgent.ExecuteAd(strMsg);

                }
                else
                {
                    throw new MethodAccessException(privilege);
                }
            }
            catch (MethodAccessException ea)
            {
                Log.Info(Tag, "AccessErr = " + ea.Message);
                throw;
            }
            catch (ObjectDisposedException oe)
            {
                Log.Info(Tag, "ObjectErr: " + oe.Message);
                throw;
            }
            catch (DllNotFoundException de)
            {
                Log.Error(Tag, "FileErr: " + de.Message);
            }
            catch (Exception ev)
            {
                Log.Info(Tag, "err: " + ev.Message);
                throw;
            }
            return sRet;
        }

        /// <summary>
        /// Get the key under which the callback of a request is kept
        /// </summary>
        /// <param name="strRequest">request in json format</param>
        /// <returns>MsgKey(string)</returns>
        /// <since_tizen> 5 </since_tizen>
        private static string GetMsgKey(string strRequest)
        {
            // Shared by ExecuteAd when registering a callback and by AdNativeCallback when looking
            // one up, so both sides must build the same key from the same request text.
            Log.Info(Tag, "GetMsgKey in, strRequest: " + strRequest);
            string sKey = "";
            try
            {
                // `as JObject` gives null for valid JSON that is not an object, such as an array;
                // malformed JSON throws and ends in the catch, which returns "".
                JObject reqJObj = JsonConvert.DeserializeObject(strRequest) as JObject;
                if (reqJObj != null)
                {
                    if (reqJObj.Property(Common.param_reqs_adid) != null && reqJObj.Property(Common.param_exec_type) != null)
                    {
                        // The ad id and exec type values are joined without a separator; for
                        // example, ad id "x7" and exec type 3 give the key "x73".
                        sKey = reqJObj[Common.param_reqs_adid].ToString() + reqJObj[Common.param_exec_type].ToString();
                    }
                    else if (reqJObj.Property(Common.param_reqs_appid) != null)
                    {
                        // Used when the request has no ad id and exec type pair, so all such
                        // requests from one app id share one key.
                        sKey = reqJObj[Common.param_reqs_appid].ToString();
                    }
                    else
                    {
                        // Used when neither property is present: the whole request text becomes
                        // the key.
                        sKey = strRequest;
                    }
                }
                else
                {
                    Log.Fatal(Tag, "strRequest format is not right");
                }
            }
            catch (Exception ex)
            {
                Log.Error(Tag, "err=" + ex.Message);
            }
            return sKey;
        }


        /// <summary>
        /// ADAgent callback
        /// </summary>
        /// <param name="requestMsg">request in json format</param>
        /// <param name="response">response in json format</param>
        /// <returns>bool</returns>
        /// <since_tizen> 5 </since_tizen>
        private static bool AdNativeCallback(IntPtr requestMsg, IntPtr response)
        {
            // Called from native code with two ANSI strings; it always reports true back, and
            // every exception is logged here rather than passed back to native code.
            Log.Info(Tag, "trigger C# message port callback");
            try
            {
                // Copies both native strings into managed strings, so the later steps and the
                // posted call do not use the native pointers.
                string strRequest = Marshal.PtrToStringAnsi(requestMsg);
                string strRsp = Marshal.PtrToStringAnsi(response);
                Log.Info(Tag, "strRequest: " + strRequest);
                Log.Info(Tag, "strRsp: " + strRsp);
                // While any older callback is set, this keyed branch is skipped and callbacks
                // registered by ExecuteAd do not fire.
                if (myCallback_old == null && myCallback == null)
                {
                    //new ad cb
                    string strKey = GetMsgKey(strRequest);
                    if (ADExecuteCBList.ContainsKey(strKey))
                    {
                        Log.Error(Tag, "It is new C# API, will invoke the CB that app set");
                        // A response that matches a key shows the port works; when the entry is
                        // AdInitCallback, that callback runs next and may set the flag back to
                        // false.
                        Msg_Port_Is_Avaiable = true;
                        // Looks the key up a second time and uses `?.`, so a null entry or one
                        // removed in between does not throw here.
                        ADExecuteCBList[strKey]?.Invoke(strRsp);
                    }
                }
                else
                {
                    // old C# API
                    Log.Error(Tag, "It is Old C# API, will check response and request");
                    // Only requests that carry both the app id and category properties are passed
                    // on; others are dropped, and non-object JSON throws into the catch.
                    var reqJObj = JObject.Parse(strRequest);
                    if (reqJObj.Property(Common.param_reqs_appid) != null && reqJObj.Property(Common.param_reqs_cat) != null)
                    {
                        var rspJobj = JObject.Parse(strRsp);
                        string strCat;
                        // "Hide" is chosen when the response has exactly one property and that
                        // property is not a non-null ad_list, or ad_list is an empty array:
                        // {"ad_list":[]} and {"code":1} give "Hide", while any two-property
                        // response gives the request's category.
                        if (rspJobj.Count == 1 && (!(rspJobj.Property("ad_list") != null && rspJobj["ad_list"] != null) || rspJobj["ad_list"].ToString() == "[]"))
                        {
                            strCat = "Hide";
                        }
                        else
                        {
                            strCat = reqJObj["param_reqs_cat"].ToString();
                        }
                        Log.Info(Tag, "strCat: " + strCat);
                        // Makes an unmanaged ANSI copy of the category for the older callback; it
                        // is freed once the callbacks return, so the callback must not keep the
                        // pointer.
                        IntPtr pReq = Marshal.StringToCoTaskMemAnsi(strCat);
                        myCallback_old?.Invoke(pReq, response);
                        if (myCallback != null)
                        {
                            // Queues myCallback on the app's context and returns without waiting;
                            // the queued call receives the managed request and response strings.
                            uiSynchronizationContext.Post(
                                delegate(object state)
                                {
                                    myCallback.Invoke(strRequest, strRsp);
                                },
                                null);
                        }

                        Log.Error(Tag, "free the native memory: pReqMsg");
                        // Freed only when nothing above throws; an exception from the older
                        // callback skips this and goes to the catch.
                        Marshal.FreeCoTaskMem(pReq);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(Tag, "err=" + ex.Message);
            }
            // The native side always gets true back, even when parsing or a callback failed.
            bool bRet = true;
            return bRet;
        }

        /// <summary>
        /// default callback method for daemon restarted case
        /// </summary>
        /// <param name='data'>string</param>
        private static void AdInitCallback(string data)
        {
            // Runs inside AdNativeCallback's try block, so malformed JSON thrown here is caught
            // and logged there.
            JObject dataJObj = JsonConvert.DeserializeObject(data) as JObject;
            if (dataJObj != null && dataJObj.Property(Common.AD_Daemon_Status_Res_Key) != null)
            {
                // Any status value other than the success constant marks the port unavailable, and
                // a response without the status key leaves the flag as it was.
                Msg_Port_Is_Avaiable = dataJObj[Common.AD_Daemon_Status_Res_Key].ToString() == Common.AD_Daemon_Status_Res_Sucess ? true : false;
                Log.Error(Tag, "Msg_Port_Is_Avaiable=" + Msg_Port_Is_Avaiable.ToString());
            }
        }

        /// <summary>
        /// default callback method
        /// </summary>
        /// <param name='category'>IntPtr</param>
        /// <param name='response'>IntPtr</param>
        /// <returns>bool</returns>
        /// <since_tizen> 4 </since_tizen>
        private static bool ADDefaultResponseCB(IntPtr category, IntPtr response)
        {
            // Ignores both pointers and returns true; it exists so that a null SetAdCallback
            // argument still leaves a non-null older callback.
            Log.Info(Tag, "ADDefaultResponseCB");
            return true;
        }
    }
}
