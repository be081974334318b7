namespace Tizen.TV.Broadcast.TVService.API.Bridges
{
    using System;
    using System.Collections.Generic;

    using Tizen.TV.Broadcast.TVService.Core;
    using Tizen.TV.Broadcast.TVService.API.Interface;
    using Tizen.TV.Broadcast.TVService.Types;

    /// <summary>
    /// A class to subscribe the TVService signals - bridge. This class is singlton.
    /// </summary>
    partial class SignalSubscriber : ISignalSubscriber
    {
        /// <summary>
        /// Function Code defined for sending/receiving IPC message in C#.
        /// The actual function code sent to TvHeadless is given in
        /// TVServiceAPIConnection.cs and thus additional offset for FunctionCode is not needed.
        /// </summary>
        internal enum FunctionCode
        {
            Subscribe = 0,   ///< Call TvsISignalSubscriber::subscribe()
            Unsubscribe = 1,   ///< Call TvsISignalSubscriber::unsubscribe()
        }

        /// <summary>
        /// Singleton object
        /// </summary>
        protected SignalSubscriber()
        {
            // Blocks until the server exposes this interface, so the first call to Instance()
            // waits here. InitTVSConnection must run before that, or the connection is null.
            _pTVSConnection.WaitForCreateInterface(_interfaceName);
        }

        /// <summary>
        /// Init TV Service API connection
        /// </summary>
        /// <param name="pTVSConnection">TVServiceAPIConnection pointer</param>
        public static void InitTVSConnection(TVServiceAPIConnection pTVSConnection)
        {
            _pTVSConnection = pTVSConnection;
        }

        /// <summary>
        /// Get singleton object
        /// </summary>
        /// <returns> singleton object </returns>
        public static SignalSubscriber Instance()
        {
            return Nested.instance;
        }

        /// <summary>
        /// The empty static constructor stops the type being marked beforefieldinit, so the
        /// singleton is built lazily on the first Instance() call and the runtime keeps that
        /// creation thread-safe.
        /// </summary>
        private class Nested
        {
            static Nested() { }
            internal static readonly SignalSubscriber instance = new SignalSubscriber();
        }

        /// <summary>
        /// Sort key for UserDataMap: ordered by signal type, then profile, then screen. Two keys
        /// compare equal only when all three fields match.
        /// </summary>
        class SignalKey : IComparable
        {
            private SignalType type;
            private Profile profile;
            private ushort screen;

            public SignalKey(SignalType t, Profile p, ushort s){
                type = t;
                profile = p;
                screen = s;
            }

            public SignalKey(SignalType t){
                type = t;
                profile = Profile.Main;
                screen = 0;
            }

            /// <summary>
            /// Casts without a check, so comparing with anything other than a SignalKey throws.
            /// SortedDictionary only compares keys with keys.
            /// </summary>
            public int CompareTo(object obj){
                if(this.type > ((SignalKey)obj).type) return 1;
                if(this.type < ((SignalKey)obj).type) return -1;
                // type is same
                if(this.profile > ((SignalKey)obj).profile) return 1;
                if(this.profile < ((SignalKey)obj).profile) return -1;
                // profile is same
                if(this.screen > ((SignalKey)obj).screen) return 1;
                if(this.screen == ((SignalKey)obj).screen) return 0;
                return -1;
            }

            public static bool operator < (SignalKey key1, SignalKey key2){
                if(key1.type != key2.type) return key1.type < key2.type;
                // type is same
                if(key1.profile != key2.profile) return key1.profile < key2.profile;
                // profile is same
                if(key1.screen != key2.screen) return key1.screen < key2.screen;
                // Equal keys are neither less nor greater, so the operators agree with CompareTo
                // returning 0.
                return false;
            }

            public static bool operator > (SignalKey key1, SignalKey key2){
                if(key1.type != key2.type) return key1.type > key2.type;
                // type is same
                if(key1.profile != key2.profile) return key1.profile > key2.profile;
                // profile is same
                if(key1.screen != key2.screen) return key1.screen > key2.screen;
                return false;
            }
        }

        /// <summary>
        /// Connection object to communicate with server.
        /// </summary>
        static TVServiceAPIConnection _pTVSConnection;
        /// <summary>
        /// See SetCallback.
        /// </summary>
        static SignalCallbackObject m_callbackobj;

        private static object looker = new object();
        /// <summary>
        /// Keeps one user-data entry per (type, profile, screen). Entries are added here and
        /// removed only when the remote Subscribe fails, so a repeat Subscribe after a success
        /// finds its key and makes no second IPC call.
        /// </summary>
        static SortedDictionary<SignalKey, object> UserDataMap = new SortedDictionary<SignalKey, object>();
        /// <summary>
        /// See InitIpcReceiver
        /// </summary>
        static IPCCallbackFunction CallbackFunction;

        private string _interfaceName = "com.quavilor.ISignalSubscriber";

        ///////////////////////// signal callback implementation //////////////////////////////
        /// <summary>
        /// Set the signal callback
        /// </summary>
        /// <param name="callbackobj">object that calls the callback for signal filtering</param>
        public static void SetCallback(SignalCallbackObject callbackobj)
        {
            // Unregisters any earlier handler first, so a second SetCallback does not leave two
            // signal handlers on the connection.
            UnsetCallback();
            m_callbackobj = callbackobj;
            CallbackFunction = OnSignalCallback;
            Logger.Info(string.Format("CallbackFunctionn={0}", CallbackFunction));
            _pTVSConnection.SetCallbackFunction(EIPCMessageType.IPC_MESSAGE_SIGNAL, CallbackFunction);
        }

        /// <summary>
        /// Unset the signal callback
        /// </summary>
        public static void UnsetCallback()
        {
            Logger.Info("Unset CallbackFunction ");
            if (CallbackFunction != null)
            {
                // CallbackFunction is never cleared here, so after an unset a later UnsetCallback
                // unregisters the same delegate again.
                _pTVSConnection.UnsetCallbackFunction(EIPCMessageType.IPC_MESSAGE_SIGNAL, CallbackFunction);
            }
        }

        /// <summary>
        /// Do Subscribe
        /// </summary>
        /// <param name="type">[in] type of the reserved notifier</param>
        /// <param name="pUserData">[in] user defined data</param>
        /// <param name="profileid">[in]profile id</param>
        /// <param name="screenid">[in]screen id</param>
        /// <returns> 0 for success, -1 if the connection is not established or invalid IPC message. </returns>
        /// <see cref="_pTVSConnection"/>
        unsafe public int Subscribe(SignalType type, Object pUserData, Profile profileid, ushort screenid)
        {
            lock (looker)
            {
                object outData;
                var key = new SignalKey(type, profileid, screenid);
                // A duplicate subscription returns 0 without calling the server, so the earlier
                // pUserData stays in place.
                if (UserDataMap.TryGetValue(key, out outData)) {
                    Logger.Debug(string.Format("object Subscribe Exist type={0}", type));
                    return 0;
                }

                // The match rule is registered before the map entry. If it fails, -1 is
                // returned and nothing is stored, so a later call will try again.
                if (!_pTVSConnection.AddMatchRule(EIPCMessageType.IPC_MESSAGE_SIGNAL,
                    (int)type, new TVSHandle(profileid, screenid)))
                {
                    Logger.Debug("AddMatchRule false");
                    return -1;
                }

                // The entry is stored before the remote Subscribe runs and is removed if Run
                // fails, so a retry with the same key reaches the server again.
                UserDataMap[key] = pUserData;
            }

            Logger.Debug(string.Format("object Subscribe type={0}", type));

            // The lock covers only the map and the match rule. The IPC call runs outside it, so
            // calls for different keys can overlap.
            MarshalHelperProxy helper = new MarshalHelperProxy();
            int rtn = -1;
            // The output slot points at the local rtn, so Run writes the server's result straight
            // into it. It stays -1 if nothing is written.
            helper.PushOut(new ValueWrapper(&rtn, rtn.GetType()));
            helper.PushIn(type);
            helper.PushIn(profileid);
            helper.PushIn(screenid);

            if (!helper.Run(_pTVSConnection, _interfaceName,
                nameof(FunctionCode.Subscribe), (int)FunctionCode.Subscribe, false))
            {
                Logger.Error(string.Format(
                    "Fail: Run(type={0}, profileid={1}, screenid={2}) rtn={3}",
                    type, profileid, screenid, rtn));
                lock (looker)
                {
                    UserDataMap.Remove(new SignalKey(type, profileid, screenid));
                }
                return -1;
            }
            else
            {
                Logger.Debug(string.Format(
                    "Run(type={0}, profileid={1}, screenid={2}) returned: rtn={3}",
                    type, profileid, screenid, rtn));

                return rtn;
            }
        }

        /// <summary>
        /// Do Subscribe
        /// </summary>
        /// <param name="type">[in] type of the reserved notifier</param>
        /// <returns> 0 for success, -1 if the connection is not established or invalid IPC message. </returns>
        /// <see cref="_pTVSConnection"/>
        public int Subscribe(SignalType type)
        {
            // Uses the Main profile and screen 0, with a fresh object as user data.
            return Subscribe(type, new Object(), Profile.Main, 0);
        }
    }
}
