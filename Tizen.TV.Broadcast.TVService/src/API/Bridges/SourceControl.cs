namespace Tizen.TV.Broadcast.TVService.API.Bridges
{
    using System;
    using System.Collections.Generic;

    using Tizen.TV.Broadcast.TVService.Core;
    using Tizen.TV.Broadcast.TVService.API.Interface;
    using Tizen.TV.Broadcast.TVService.Types;

    /// <summary>
    /// Class to control the source - bridge.
    /// </summary>
    class SourceControl : ISourceControl
    {
        /// <summary>
        /// Function Code defined for sending/receiving IPC message in C#.
        /// The actual function code sent to TvHeadless is given in
        /// TVServiceAPIConnection.cs and thus additional offset for FunctionCode is not needed.
        /// </summary>
        internal enum FunctionCode
        {
            SetSource = 0,    ///< Call TvsISourceControl::setSource(Source, string)
            SetSource2 = 1,    ///< Call TvsISourceControl::setSource(Source, ulong, string)
            SetSHMSingAttribute = 2, //deprecated
            DeactivatSource = 3,     ///< Call TvsISourceControl::deactivateSource()
            GetCurrentSourceInfo = 4,    ///< Call TvsISourceControl::getCurrentSourceInfo()
            GetPreviousSourceInfo = 5,    ///< Call TvsISourceControl::getPreviousSourceInfo()
            TVServiceStop = 6,    ///< Call TvsISourceControl::shutdown()
            GetSourceState = 7,    ///< Call TvsISourceControl::getSourceState()
            CheckEXTSourcePlugged = 8,
            SourceLockStatus = 9,    ///< Call TvsISourceControl::sourceLockStatus()
            ResetCurrentSourceInfo = 10,    ///< Call TvsISourceControl::resetCurrentSourceInfo()
            LiveTVShowReady = 11,    ///< Call TvsISourceControl::LiveTVShowReady()
            LiveTVShowClose = 12,    ///< Call TvsISourceControl::LiveTVShowClose()
            IsActive = 13,    ///< Call TvsISourceControl::isActive()
            GetAvailablSources = 14,    ///< Call TvsISourceControl::getAvailablSources()
            CheckSourceStatus = 15,    ///< Call TvsISourceControl::CheckSourceStatus(list<Source>, map<Source, SourceStatus>)
            StartSourceMonitoring = 16,    ///< Call TvsISourceControl::StartSourceMonitoring()
            StopSourceMonitoring = 17,    ///< Call TvsISourceControl::StopSourceMonitoring()
            StartHDMIAnalysis = 18,    ///< Call TvsISourceControl::StartHDMIAnalysis()
            StopHDMIAnalysis = 19,    ///< Call TvsISourceControl::StopHDMIAnalysis()
            PrepareLFDSoundOnVideoCall = 20,    ///< Call TvsISourceControl::PrepareLFDSoundOnVideoCall()
            SetAVMode = 21,    ///< Call TvsISourceControl::SetAVMode()
        }

        /// <summary>
        /// Singleton object
        /// </summary>
        /// <param name="profileId">profile id</param>
        /// <param name="subId">sub id</param>
        protected SourceControl(Profile profileId, ushort subId)
        { 
            // Each instance is bound to one (profile, subId) pair, and every call sends that pair
            // through AddInterfaceProfiling.
            m_tvsHandle.profileId = profileId;
            m_tvsHandle.subId = subId;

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
        public static ISourceControl Instance(Profile profileId, ushort subId)
        {
            // The dictionary lookup relies on TVSHandle's equality, so equal profile and subId
            // values return the same instance.
            TVSHandle tvsHanfle = new TVSHandle();
            tvsHanfle.profileId = profileId;
            tvsHanfle.subId = subId;

            lock (looker)
            {
                // The result goes into the shared static _instance and is returned before the
                // lock is released, so a concurrent call for another handle cannot change it.
                if (m_instances.TryGetValue(tvsHanfle, out _instance))
                {
                    Logger.Debug("Old Instance");
                }
                else
                {
                    // The constructor blocks in WaitForCreateInterface while looker is held, so
                    // other Instance callers wait as well.
                    _instance = new SourceControl(profileId, subId);
                    m_instances.Add(tvsHanfle, _instance);
                }
                return _instance;
            }
        }

        /// <summary>
        /// Push the profile id and sub id of this instance
        /// </summary>
        /// <param name="helper">marshal helper</param>
        private void AddInterfaceProfiling(MarshalHelperProxy helper)
        {
            helper.PushIn(m_tvsHandle.profileId);
            // subId is widened to int before marshalling, so the server reads a 4-byte value
            // rather than a ushort.
            helper.PushIn((int)m_tvsHandle.subId);
        }

        /////////////////////////////////////////APIs START ///////////////////////////////////////
        /// <summary>
        /// set the tv source
        /// </summary>
        /// <param name="sourcetype"> [in] source type</param>
        /// <param name="appID"> [in] the application ID that triggers a source change.
        /// homescreen that triggers setSource(TVIN_TUNER) will have APPLICATION_ID as homescreen</param>
        /// <returns>0 for success
        /// -1 if the connection is not established or invalid IPC message
        /// -2 desktop mode
        /// -3 multiview mode
        /// -4 holding state </returns>
        /// <see cref= "_pTVSConnection"/>
        unsafe public int SetSource(Source sourcetype, string appID)
        {
            Logger.Info("SetSource(Source sourcetype, string appID)");

            int rtn = -1;
            MarshalHelperProxy helper = new MarshalHelperProxy();
            helper.PushOut(new ValueWrapper(&rtn, rtn.GetType()));

            // The order of pushes must match the server signature: result slot, then profile and
            // sub id, then the method's own arguments.
            AddInterfaceProfiling(helper);

            helper.PushIn(sourcetype);

            // Both branches send the same text, since the first branch only runs when appID
            // already equals "NoAppId".
            if (appID == "NoAppId")
            {
                MarshalableStringUTF8 mAppID = new MarshalableStringUTF8("NoAppId");
                helper.PushIn(mAppID);
            }
            else
            {
                MarshalableStringUTF8 mAppID = new MarshalableStringUTF8(appID);
                helper.PushIn(mAppID);
            }

            // Failure of Run itself maps to -1. Otherwise the server's code is returned as is,
            // including -2 to -4.
            if (!helper.Run(_pTVSConnection, _interfaceName,
                nameof(FunctionCode.SetSource), (int)FunctionCode.SetSource, false))
            {
                return -1;
            }
            else
                return rtn;
        }

        /// <summary>
        /// set the tv source
        /// </summary>
        /// <param name="sourcetype"> [in] source type</param>
        /// <param name="serviceid"> [in] service id</param>
        /// <param name="appID"> [in] the application ID that triggers a source change.
        /// homescreen that triggers setSource(TVIN_TUNER) will have APPLICATION_ID as homescreen</param>
        /// <returns>0 for success
        /// -1 if the connection is not established or invalid IPC message
        /// -2 desktop mode
        /// -3 multiview mode
        /// -4 holding state </returns>
        /// <see cref="_pTVSConnection"/>
        unsafe public int SetSource(Source sourcetype, ulong serviceid, string appID)
        {
            Logger.Info("SetSource(Source sourcetype, ulong serviceid, string appID)");

            int rtn = -1;
            MarshalHelperProxy helper = new MarshalHelperProxy();
            helper.PushOut(new ValueWrapper(&rtn, rtn.GetType()));

            AddInterfaceProfiling(helper);

            helper.PushIn(sourcetype);

            helper.PushIn(serviceid);

            if (appID == "NoAppId")
            {
                MarshalableStringUTF8 mAppID = new MarshalableStringUTF8("NoAppId");
                helper.PushIn(mAppID);
            }
            else
            {
                MarshalableStringUTF8 mAppID = new MarshalableStringUTF8(appID);
                helper.PushIn(mAppID);
            }

            // Sends the name of SetSource but the code of SetSource2, so the numeric code is what
            // tells the two overloads apart.
            if (!helper.Run(_pTVSConnection, _interfaceName,
                nameof(FunctionCode.SetSource), (int)FunctionCode.SetSource2, false))
            {
                Logger.Error(string.Format("Fail: Run(sourcetype={0}, serviceid={1}, appID={2}) rtn={3}",
                    sourcetype, serviceid, appID, rtn));
                return -1;
            }
            else
            {
                Logger.Debug(string.Format("Run(sourcetype={0}, serviceid={1}, appID={2}) returned: rtn={3}",
                    sourcetype, serviceid, appID, rtn));

                return rtn;
            }
        }

        /// <summary>
        /// get details of the current source
        /// </summary>
        /// <param name="source"> [out] current source </param>
        /// <returns> 0 for success
        /// -1 if the connection is not established or invalid IPC message </returns>
        /// <see cref="_pTVSConnection"/>
        unsafe public int GetCurrentSourceInfo(ref Source source)
        {
            int rtn = -1;
            MarshalHelperProxy helper = new MarshalHelperProxy();
            helper.PushOut(new ValueWrapper(&rtn, rtn.GetType()));

            AddInterfaceProfiling(helper);

            // Starts as Undefined. The caller's ref argument is only overwritten when Run
            // succeeds.
            Source src = Source.Undefined;

            helper.PushOut(new ValueWrapper(&src, src.GetType()));

            if (!helper.Run(_pTVSConnection, _interfaceName,
                nameof(FunctionCode.GetCurrentSourceInfo),
                (int)FunctionCode.GetCurrentSourceInfo, false))
            {
                Logger.Error(string.Format("Fail: Run() rtn={0}", rtn));
                return -1;
            }
            else
            {
                source = src;
                Logger.Debug(string.Format("Run() returned: source={0}, rtn={1}", source, rtn));

                return rtn;
            }
        }

        /// <summary>
        /// get state of the current source
        /// </summary>
        /// <param name="sourceState"> [out] current source state </param>
        /// <returns> 0 for success
        /// -1 if the connection is not established or invalid IPC message </returns>
        /// <see cref="_pTVSConnection"/>
        unsafe public int GetSourceState(ref SourceState sourceState)
        {
            int rtn = -1;
            MarshalHelperProxy helper = new MarshalHelperProxy();
            helper.PushOut(new ValueWrapper(&rtn, rtn.GetType()));

            AddInterfaceProfiling(helper);

            // Starts as None. sourceState is only updated when Run succeeds, even when rtn reports
            // an error.
            SourceState src = SourceState.None;

            helper.PushOut(new ValueWrapper(&src, src.GetType()));

            if (!helper.Run(_pTVSConnection, _interfaceName,
                nameof(FunctionCode.GetSourceState),
                (int)FunctionCode.GetSourceState, false))
            {
                Logger.Error(string.Format("Fail: Run() rtn={0}", rtn));
                return -1;
            }
            else
            {
                sourceState = src;
                Logger.Debug(string.Format("Run() returned: sourceState={0}, rtn={1}", sourceState, rtn));

                return rtn;
            }
        }


        /// <summary>
        /// Check status of a valid sources
        /// </summary>
        /// <param name="sources">[in]valid sources that want to check the status</param>
        /// <param name="status">[out]status of all valid sources that user selected</param>
        /// <returns> 0 for success
        /// -1 if the connection is not established or invalid IPC message </returns>
        /// <see cref="_pTVSConnection"/>
        unsafe public int CheckSourceStatus(List<Source> sources, ref SortedDictionary<Source, SourceStatus> status)
        {
            // A null sources list throws here, before anything is sent.
            Logger.Info(string.Format("sources.Count={0}", sources.Count));
            int rtn = -1;
            MarshalHelperProxy helper = new MarshalHelperProxy();
            helper.PushOut(new ValueWrapper(&rtn, rtn.GetType()));

            AddInterfaceProfiling(helper);

            helper.PushIn(sources);

            // The caller's dictionary is passed as the output target, so the results land in that
            // instance and the ref is never reassigned.
            helper.PushOut(status);

            if (!helper.Run(_pTVSConnection, _interfaceName, nameof(FunctionCode.CheckSourceStatus),
                (int)FunctionCode.CheckSourceStatus, false))
            {
                Logger.Error(string.Format("Fail: Run() rtn={0}", rtn));
                return -1;
            }
            else
            {
                Logger.Debug(string.Format("Run() returned: rtn={0}", rtn));

                return rtn;
            }
        }


        /////////////////////  API [End]    ///////////////////////////////
        private static object looker = new object();

        static Dictionary<TVSHandle, SourceControl> m_instances = new Dictionary<TVSHandle, SourceControl>();
        ///////////////////////// local variable //////////////////////////////
        static SourceControl _instance;
        static TVServiceAPIConnection _pTVSConnection;
        private string _interfaceName = "com.quavilor.ISourceControl";
        TVSHandle m_tvsHandle = new TVSHandle();
    }
}
