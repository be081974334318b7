namespace Tizen.TV.Broadcast.TVService.API.Bridges
{
    using System;

    using Tizen.TV.Broadcast.TVService.Core;
    using Tizen.TV.Broadcast.TVService.API.Interface;
    using Tizen.TV.Broadcast.TVService.Types;

    /// <summary>
    /// A class to use sundry api - bridge. This class is singlton.
    /// </summary>
    class Util : IUtil
    {
        /// <summary>
        /// Function Code defined for sending/receiving IPC message in C#.
        /// The actual function code sent to TvHeadless is given in
        /// TVServiceAPIConnection.cs and thus additional offset for FunctionCode is not needed.
        /// </summary>
        internal enum FunctionCode
        {
            SetDualTVAVOff = 0,    ///< Call TvsIUtil::setDualTVAvOff()
            SelectMasterAudio = 1,    ///< Call TvsIUtil::selectMasterAudio()
            GetMasterAudio = 2,    ///< Call TvsIUtil::getMasterAudio()
            SetTVSystemTime = 3,    ///< Call TvsIUtil::setTVSystemTime()
            GetTimeZoneOffSet = 4,    ///< Call TvsIUtil::getTimeZoneOffSet()
            GetAutoClockType = 5,    ///< Call TvsIUtil::getAutoClockType()
            CheckRCNEditable = 6,    ///< Call TvsIUtil::checkRCNEditable()
            SetRCNEditable = 7,    ///< Call TvsIUtil::setRCNEditable()
            GetPreferredLanguage = 8,    ///< Call TvsIUtil::getPreferredLanguage()
            GetServiceDB = 9,    ///< Get the current ServiceDB from tvservice.
            ReplaceServiceDB = 10,   ///< Replaced the current ServiceDB from tvservice with sepcified param.
            Backup = 11,   ///< Back up various tvservice DB
            Restore = 12,   ///< Restore various tvservice DB
            SaveHistoryTrace = 13,   ///< save trace history of tvservice
            ClearHistoryTrace = 14,   ///< clear trace history of tvservice
            CheckServiceDeleteSupport = 15,   ///< Test channel delete enable/disable
        }

        /// <summary>
        /// Singleton object
        /// </summary>
        protected Util()
        {
            // Blocks until the server exposes IUtil. InitTVSConnection must run first or this
            // dereferences null.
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
        public static Util Instance()
        {
            return Nested.instance;
        }

        /// <summary>
        /// The empty static constructor keeps creation lazy until the first Instance() call.
        /// </summary>
        private class Nested
        {
            static Nested() { }
            internal static readonly Util instance = new Util();
        }
        ///////////////////////// APIs START //////////////////////////////
        /// <summary>
        /// Set DualTV AV mode
        /// </summary>
        /// <param name="onOff"> true(AV mode on) false(AV mode off) </param>
        /// <returns> 0 for success, -1 if the connection is not established or invalid IPC message </returns>
        /// <see cref="_pTVSConnection"/>
        unsafe public int SetDualTvAvOff(bool onOff)
        {
            int rtn = -1;
            MarshalHelperProxy helper = new MarshalHelperProxy();
            helper.PushOut(new ValueWrapper(&rtn, rtn.GetType()));

            // true asks for AV mode on and false for off, as the parameter docs say, whatever the
            // method name suggests.
            helper.PushIn(onOff);

            // Unlike the other calls, the name sent is the method name SetDualTvAvOff, not the
            // enum member name SetDualTVAVOff, which differs in case.
            if (!helper.Run(_pTVSConnection, _interfaceName, nameof(
                SetDualTvAvOff), (int)FunctionCode.SetDualTVAVOff, false))
            {
                Logger.Error(string.Format("Fail: Run(onOff={0}) rtn={1}", onOff, rtn));
                return -1;
            }
            else
            {
                Logger.Debug(string.Format("Run(onOff={0}) returned: rtn={1}", onOff, rtn));

                return rtn;
            }
        }

        /// <summary>
        /// Selects master audio
        /// </summary>
        /// <param name="profileId"> [in] profile id </param>
        /// <param name="screenId"> [in] screen id </param>
        /// <returns> 0 for success, -1 if the connection is not established or invalid IPC message </returns>
        /// <see cref="_pTVSConnection"/>
        unsafe public int SelectMasterAudio(Profile profileId, int screenId)
        {
            int rtn = -1;
            MarshalHelperProxy helper = new MarshalHelperProxy();
            helper.PushOut(new ValueWrapper(&rtn, rtn.GetType()));

            helper.PushIn(profileId);

            // The screen id goes out as an int here, while SignalSubscriber sends it as a ushort.
            helper.PushIn(screenId);

            if (!helper.Run(_pTVSConnection, _interfaceName,
                nameof(FunctionCode.SelectMasterAudio), (int)FunctionCode.SelectMasterAudio, false))
            {
                Logger.Error(string.Format("Fail: Run(profileId={0}, screenId={1}) rtn={2}",
                    profileId, screenId, rtn));
                return -1;
            }
            else
            {
                Logger.Debug(string.Format("Run(profileId={0}, screenId={1}) returned: rtn={2}",
                    profileId, screenId, rtn));

                return rtn;
            }
        }

        /// <summary>
        /// Gets master audio profile id and screenid
        /// </summary>
        /// <param name="profileId">[out] profile id </param>
        /// <param name="screenId">[out] screen id </param>
        /// <returns> 0 for success, -1 if the connection is not established or invalid IPC message </returns>
        /// <see cref="_pTVSConnection"/>
        unsafe public int GetMasterAudio(ref Profile profileId, ref int screenId)
        {
            int rtn = -1;

            MarshalHelperProxy helper = new MarshalHelperProxy();
            helper.PushOut(new ValueWrapper(&rtn, rtn.GetType()));

            // Locals start at Main and 0. The ref arguments are only assigned when Run succeeds,
            // so on failure the caller's values stay as they were.
            Profile profile = Profile.Main;

            helper.PushOut(new ValueWrapper(&profile, profile.GetType()));

            int screen = 0;

            helper.PushOut(new ValueWrapper(&screen, screen.GetType()));

            if (!helper.Run(_pTVSConnection, _interfaceName,
                nameof(FunctionCode.GetMasterAudio), (int)FunctionCode.GetMasterAudio, false))
            {
                Logger.Error(string.Format("Fail: Run() rtn={0}", rtn));
                return -1;
            }
            else
            {
                profileId = profile;
                screenId = screen;

                Logger.Debug(string.Format("Run() returned: profileId={0}, screenId={1}, ret={2}",
                    profileId, screenId, rtn));

                return rtn;
            }
        }

        ///////////////////////// local variable //////////////////////////////

        /// <summary>
        /// Connection object to communicate with server.
        /// </summary>
        static TVServiceAPIConnection _pTVSConnection;
        private String _interfaceName = "com.quavilor.IUtil";
    }
}
