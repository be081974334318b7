/*
 * Bridges service-navigation calls to a remote TV service interface over one shared connection.
 * Instance hands out one object per profile and sub id pair, cached in a static dictionary under a
 * lock. The constructor waits on that connection for the interface, so InitTVSConnection has to
 * run first. Each marshalling method builds a MarshalHelperProxy and pushes a return slot, then
 * the instance's profile and sub id, then its own arguments. It then runs the helper with a
 * function code, copies value outputs back only when Run succeeds, and destroys the helper.
 */
using System;
using System.Collections.Generic;
using Tizen.TV.Broadcast.TVService.Types;
using Tizen.TV.Broadcast.TVService.Core;
using Tizen.TV.Broadcast.TVService.API.Interface;

namespace Tizen.TV.Broadcast.TVService.API.Bridges
{
    internal class ServiceNavigation : IServiceNavigation
    {
        /// <summary>
        /// Members take implicit values from 0 in declaration order, and the int cast of a member
        /// is the code sent to Run, so inserting or reordering members changes which remote
        /// function each method reaches.
        /// </summary>
        internal enum FunctionCode
        {
            SetService, SetQuietService, TuneAlone, TuneForFeedingSI, GetTVMode2, SetTVMode, SetTVModeInfo,
            ResetCurrentTVModeInfo, ResetCurrentServiceInfo, ResetPreviousServiceInfo, ResetServiceInfo,
            GetCurrentServiceInfo, SetPreviousServiceInfo, GetPreviousServiceInfo, CheckService,
            SetServiceWithoutChangingServiceInfo, SetServiceWithoutChangingPreviousServiceInfo,
            GetNextService2, GetPreviousService3, GetOptimumService, GetDefaultServiceInfo, SetServiceNonDestructive,
            SetDTVMode, SetVideoPID, SetAudioPID, StartSatelliteSetting, StopSatelliteSetting, GetDynamicSIState,
            SetDynamicSIState, SetQuietServiceNonDestructive, GetStartService, GetServiceList, GetQuietServiceInfo,
            GetServiceCount, SetCurrentServiceInfo, NonDestructiveTuneAllowed, GetCurrentServiceInfo2,
            TuneBarkerChannel, SetNextService, SetPreviousService, SetOptimumService, SetNextService2,
            SetPreviousService3, SetOptimumService2, GetAvailableTVModes, GetLatestTVPlusService,
            SetDynamicLinkageService, GetLatestTVPlusService2, SetLatestTVPlusService, GetLatestRFService,
            SetServiceBG, GetDRMErrorCode, NotifyTVPlusTuneCompleted, ResetLatestTVPlusService
        }

        /// <summary>
        /// Lock object guarding m_instances and the static _instance slot used in Instance.
        /// </summary>
        private static object looker = new object();
        private string _interfaceName = "com.quavilor.IServiceNavigation";
        /// <summary>
        /// Per-instance handle holding the profile and sub id that _AddInterfaceProfiling pushes
        /// ahead of every call's own arguments.
        /// </summary>
        private TVSHandle m_tvsHandle = new TVSHandle();
        /// <summary>
        /// Cache of one ServiceNavigation per handle; it is only read and written inside the lock
        /// in Instance, and no entry is ever removed.
        /// </summary>
        private static Dictionary<TVSHandle, ServiceNavigation> m_instances = new Dictionary<TVSHandle, ServiceNavigation>();

        /// <summary>
        /// Reads the static connection, so InitTVSConnection must have been called before the first
        /// Instance call creates an object; until then _pTVSConnection has no value set.
        /// </summary>
        protected ServiceNavigation(Profile profileId, UInt16 subId)
        {
            m_tvsHandle.profileId = profileId;
            m_tvsHandle.subId = subId;
            _pTVSConnection.WaitForCreateInterface(_interfaceName);
        }

        private static ServiceNavigation _instance;
        private static TVServiceAPIConnection _pTVSConnection;

        /// <summary>
        /// Sets the connection shared by every instance and used by each Run call; instances
        /// created afterwards wait on it in their constructor.
        /// </summary>
        public static void InitTVSConnection(TVServiceAPIConnection pTVSConnection)
        {
            _pTVSConnection = pTVSConnection;
        }

        /// <summary>
        /// Builds a lookup key from the pair and returns the cached object, or creates and caches
        /// one; a second call with the same profile and sub id reuses the existing object as long
        /// as TVSHandle keys with equal fields compare equal.
        /// </summary>
        public static ServiceNavigation Instance(Profile profileId, UInt16 subId)
        {
            TVSHandle tvsHandle = new TVSHandle();
            tvsHandle.profileId = profileId;
            tvsHandle.subId = subId;

            ServiceNavigation result;
            lock (looker)
            {
                // _instance is a static field written under the lock; its value is copied to a
                // local before the lock is released, so this call returns the instance for its
                // own key.
                if (m_instances.TryGetValue(tvsHandle, out _instance))
                {
                    Logger.Debug("Old Instance");
                }
                else
                {
                    Logger.Debug("New Instance");
                    _instance = new ServiceNavigation(profileId, subId);
                    m_instances.Add(tvsHandle, _instance);
                }
                result = _instance;
            }

            return result;
        }

        /// <summary>
        /// Pushes the profile id and the sub id widened to int; every marshalling method calls this
        /// right after pushing the return slot, so these two always precede the method's own
        /// arguments.
        /// </summary>
        private void _AddInterfaceProfiling(MarshalHelperProxy helper)
        {
            helper.PushIn(m_tvsHandle.profileId);
            helper.PushIn((int)m_tvsHandle.subId);
        }

        /// <summary>
        /// Fills tvMode's antenna and service mode from the remote side; the values tvMode holds on
        /// entry are not sent.
        /// </summary>
        public unsafe int GetTvMode(TvMode tvMode)
        {
            MarshalHelperProxy helper = new MarshalHelperProxy();
            AntennaMode antennaMode;
            ServiceMode serviceMode;
            int rtn = -1;

            // rtn is a local, so its address stays valid for the whole call; Run writes the remote
            // result through it.
            helper.PushOut(new ValueWrapper(&rtn, rtn.GetType()));
            _AddInterfaceProfiling(helper);

            // Air and ATSC sit in the output locals before Run; they are copied into tvMode only
            // on success, so on failure tvMode keeps its previous values.
            antennaMode = AntennaMode.Air;
            serviceMode = ServiceMode.ATSC;
            helper.PushOut(new ValueWrapper(&antennaMode, antennaMode.GetType()));
            helper.PushOut(new ValueWrapper(&serviceMode, serviceMode.GetType()));
            // The name string and the code differ: the code sent is GetTVMode2, not a member named
            // GetTvMode.
            if (helper.Run(_pTVSConnection, _interfaceName, "GetTvMode", (int)FunctionCode.GetTVMode2, false) == false)
            {
                Logger.Error("Fail: Run() rtn=" + rtn);
                // Forces -1 on failure, overriding whatever rtn holds.
                rtn = -1;
            }
            else
            {
                tvMode.antennaMode = antennaMode;
                tvMode.serviceMode = serviceMode;
                Logger.Debug("Run() returned: tvMode=(" + tvMode.antennaMode + ","
                    + tvMode.serviceMode + "), rtn=" + rtn);
            }

            helper.Destroy();

            return rtn;
        }

        /// <summary>
        /// Sends the two mode fields and then the app id as a UTF-8 string; returns -1 if Run
        /// fails, otherwise the remote result.
        /// </summary>
        public unsafe int SetTvMode(TvMode tvMode, string appID="NoAppId")
        {
            int rtn = -1;
            MarshalHelperProxy helper = new MarshalHelperProxy();

            helper.PushOut(new ValueWrapper(&rtn, rtn.GetType()));
            _AddInterfaceProfiling(helper);

            helper.PushIn(tvMode.antennaMode);
            helper.PushIn(tvMode.serviceMode);
            // Both branches wrap the string the same way, so the default "NoAppId" goes across as
            // that literal text rather than as an empty or missing value.
            if(appID  == "NoAppId")
            {
                MarshalableStringUTF8 appIDStr = new MarshalableStringUTF8("NoAppId");
                helper.PushIn(appIDStr);
            }
            else
            {
                MarshalableStringUTF8 appIDStr =new MarshalableStringUTF8(appID);
                helper.PushIn(appIDStr);
            }
            // The early return on failure and the normal path both call helper.Destroy, as
            // GetTvMode does.
            if (helper.Run(_pTVSConnection, _interfaceName, "SetTvMode", (int)FunctionCode.SetTVMode, false) == false)
            {
                Logger.Error("Fail: Run(tvMode=(" + tvMode.antennaMode + "," + tvMode.serviceMode + ")) rtn=" + rtn);
                helper.Destroy();
                return -1;
            }
            else
            {
                Logger.Debug("Run() returned: rtn=" + rtn);
            }

            helper.Destroy();
            return rtn;
        }

        /// <summary>
        /// Same shape as SetTvMode, but sends a cacheOnly flag after the two mode fields in place
        /// of an app id; returns -1 when Run fails, otherwise the remote result.
        /// </summary>
        public unsafe int SetTvModeInfo(TvMode tvMode, bool cacheOnly)
        {
            int rtn = -1;
            MarshalHelperProxy helper = new MarshalHelperProxy();

            helper.PushOut(new ValueWrapper(&rtn, rtn.GetType()));
            _AddInterfaceProfiling(helper);

            helper.PushIn(tvMode.antennaMode);
            helper.PushIn(tvMode.serviceMode);
            helper.PushIn(cacheOnly);
            if (helper.Run(_pTVSConnection, _interfaceName, "SetTvModeInfo", (int)FunctionCode.SetTVModeInfo, false) == false)
            {
                Logger.Error("Fail: Run(tvMode=(" + tvMode.antennaMode + "," + tvMode.serviceMode + "), cacheOnly="
                    + cacheOnly + ") rtn=" + rtn);
                helper.Destroy();
                return -1;
            }
            else
            {
                Logger.Debug("Run(tvMode=(" + tvMode.antennaMode + "," + tvMode.serviceMode + "), cacheOnly="
                    + cacheOnly + ") returned: rtn=" + rtn);
            }

            helper.Destroy();
            return rtn;
        }

        /// <summary>
        /// Sends the two mode fields, then the criteria, and registers service as an output object
        /// for Run to fill. Unlike the other methods, the failure path falls through to the shared
        /// debug log and cleanup, still returning -1.
        /// </summary>
        public unsafe int GetCurrentServiceInfo(TvMode tvMode, CriteriaHelper fetchCriteria, ServiceData service)
        {
            int rtn = -1;
            MarshalHelperProxy helper = new MarshalHelperProxy();

            helper.PushOut(new ValueWrapper(&rtn, rtn.GetType()));
            _AddInterfaceProfiling(helper);

            helper.PushIn(tvMode.antennaMode);
            helper.PushIn(tvMode.serviceMode);
            helper.PushIn(fetchCriteria);
            helper.PushOut(service);
            if (helper.Run(_pTVSConnection, _interfaceName, "GetCurrentServiceInfo", (int)FunctionCode.GetCurrentServiceInfo, false) == false)
            {
                Logger.Error("Fail: Run(tvMode=(" + tvMode.antennaMode + "," + tvMode.serviceMode + ")) rtn=" + rtn);
                rtn = -1;
            }

            Logger.Debug("Run(tvMode=(" + tvMode.antennaMode + "," + tvMode.serviceMode + ")) returned: rtn=" + rtn);
            helper.Destroy();

            return rtn;
        }

        /// <summary>
        /// Same query without a mode, sent with the separate GetCurrentServiceInfo2 code; the name
        /// string passed to Run is the same as in the overload above.
        /// </summary>
        public unsafe int GetCurrentServiceInfo(CriteriaHelper fetchCriteria, ServiceData service)
        {
            int rtn = -1;
            MarshalHelperProxy helper = new MarshalHelperProxy();

            helper.PushOut(new ValueWrapper(&rtn, rtn.GetType()));
            _AddInterfaceProfiling(helper);

            helper.PushIn(fetchCriteria);
            helper.PushOut(service);
            if (helper.Run(_pTVSConnection, _interfaceName, "GetCurrentServiceInfo", (int)FunctionCode.GetCurrentServiceInfo2, false) == false)
            {
                Logger.Error("Fail: Run() rtn=" + rtn);
                helper.Destroy();
                return -1;
            }
            Logger.Debug("Run() returned: rtn=" + rtn);
            helper.Destroy();
            return rtn;
        }

        /// <summary>
        /// services is registered as an output between the criteria and the mode fields; here the
        /// mode goes as two separate fields, whereas GetServiceCount pushes the whole TvMode.
        /// </summary>
        public unsafe int GetServiceList(CriteriaHelper criteria, List<ServiceData> services, TvMode tvMode, ServiceListType serviceListType, bool includeDefaultCurrent)
        {
            int rtn = -1;
            MarshalHelperProxy helper = new MarshalHelperProxy();

            helper.PushOut(new ValueWrapper(&rtn, rtn.GetType()));
            _AddInterfaceProfiling(helper);

            helper.PushIn(criteria);
            helper.PushOut(services);
            helper.PushIn(tvMode.antennaMode);
            helper.PushIn(tvMode.serviceMode);
            helper.PushIn(serviceListType);
            helper.PushIn(includeDefaultCurrent);
            if (helper.Run(_pTVSConnection, _interfaceName, "GetServiceList", (int)FunctionCode.GetServiceList, false) == false)
            {
                Logger.Error("Fail: Run(tvMode=(" + tvMode.antennaMode + "," + tvMode.serviceMode + "), serviceListType=" + serviceListType
                    + ", includeDefaultCurrent=" + includeDefaultCurrent + ") rtn=" + rtn);
                helper.Destroy();
                return -1;
            }
            else
            {
                Logger.Debug("Run(tvMode=(" + tvMode.antennaMode + "," + tvMode.serviceMode + ") serviceListType=" + serviceListType
                     + ", includeDefaultCurrent=" + includeDefaultCurrent + ") returned: rtn=" + rtn);
            }

            helper.Destroy();
            return rtn;
        }

        /// <summary>
        /// Uses a default-constructed TvMode, the Displayable list type and no default current
        /// service.
        /// </summary>
        public int GetServiceList(CriteriaHelper criteria, List<ServiceData> services)
        {
            TvMode tvMode = new TvMode();
            return GetServiceList(criteria, services, tvMode, ServiceListType.Displayable, false);

        }
        /// <summary>
        /// The count comes back in tmpCount and is copied into count only on success, so on failure
        /// the caller's count is left unchanged and -1 is returned.
        /// </summary>
        public unsafe int GetServiceCount(CriteriaHelper criteria, ref int count, TvMode tvMode, ServiceListType serviceListType)
        {
            int rtn = -1;
            int tmpCount = 0;
            MarshalHelperProxy helper = new MarshalHelperProxy();

            helper.PushOut(new ValueWrapper(&rtn, rtn.GetType()));
            _AddInterfaceProfiling(helper);

            helper.PushIn(criteria);
            helper.PushOut(new ValueWrapper(&tmpCount, rtn.GetType()));
            helper.PushIn(tvMode);
            helper.PushIn(serviceListType);
            if (helper.Run(_pTVSConnection, _interfaceName, "GetServiceCount", (int)FunctionCode.GetServiceCount, false) == false)
            {
                Logger.Error("Fail: Run(tvMode=(" + tvMode.antennaMode + "," + tvMode.serviceMode + ")) rtn=" + rtn);
                helper.Destroy();
                return -1;
            }
            else
            {
                count = tmpCount;
                Logger.Debug("Run(tvMode=(" + tvMode.antennaMode + "," + tvMode.serviceMode + ") returned: count="
                    + count + ", rtn=" + rtn);
            }

            helper.Destroy();
            return rtn;
        }

        /// <summary>
        /// Same defaults as the short GetServiceList: a new TvMode and the Displayable list type.
        /// </summary>
        public int GetServiceCount(CriteriaHelper criteria, ref int count)
        {
            TvMode tvMode = new TvMode();
            return GetServiceCount(criteria, ref count, tvMode, ServiceListType.Displayable);
        }

        /// <summary>
        /// The id is written into a local first and copied to serviceId only when Run succeeds;
        /// otherwise serviceId keeps its old value and -1 is returned.
        /// </summary>
        public unsafe int GetLatestRFService( ref UInt64 serviceId, TvMode tvMode)
        {
            int rtn = -1;
            UInt64 tmpServiceId = 0;
            MarshalHelperProxy helper = new MarshalHelperProxy();

            helper.PushOut(new ValueWrapper(&rtn, rtn.GetType()));
            _AddInterfaceProfiling(helper);

            helper.PushOut(new ValueWrapper(&tmpServiceId, tmpServiceId.GetType()));
            helper.PushIn(tvMode);
            if (helper.Run(_pTVSConnection, _interfaceName, "GetLatestRFService", (int)FunctionCode.GetLatestRFService, false) == false)
            {
                Logger.Error("Fail: Run(tvMode=(" + tvMode.antennaMode + "," + tvMode.serviceMode + ")) rtn=" + rtn);
                helper.Destroy();
                return -1;
            }
            else
            {
                serviceId = tmpServiceId;
                Logger.Debug("Run(tvMode=(" + tvMode.antennaMode + "," + tvMode.serviceMode + ")) returned: serviceId="
                    + serviceId + ", rtn=" + rtn);
            }

            helper.Destroy();
            return rtn;
        }

        /// <summary>
        /// Same flow as GetLatestRFService, sent with the GetLatestTVPlusService2 code rather than
        /// the earlier GetLatestTVPlusService member.
        /// </summary>
        public unsafe int GetLatestTvPlusService(ref UInt64 serviceId, TvMode tvMode)
        {
            int rtn = -1;
            UInt64 tmpServiceId = 0;
            MarshalHelperProxy helper = new MarshalHelperProxy();

            helper.PushOut(new ValueWrapper(&rtn, rtn.GetType()));
            _AddInterfaceProfiling(helper);

            helper.PushOut(new ValueWrapper(&tmpServiceId, tmpServiceId.GetType()));
            helper.PushIn(tvMode);
            if (helper.Run(_pTVSConnection, _interfaceName, "GetLatestTvPlusService", (int)FunctionCode.GetLatestTVPlusService2, false) == false)
            {
                Logger.Error("Fail: Run(tvMode=(" + tvMode.antennaMode + "," + tvMode.serviceMode + ")) rtn=" + rtn);
                helper.Destroy();
                return -1;
            }
            else
            {
                serviceId = tmpServiceId;
                Logger.Debug("Run(tvMode=(" + tvMode.antennaMode + "," + tvMode.serviceMode + ")) returned: serviceId="
                    + serviceId + ", rtn=" + rtn);
            }

            helper.Destroy();
            return rtn;
        }
    }
}
