/*
 * Forwards service-list operations to a remote interface: each method packs an int return slot and
 * its arguments into a MarshalHelperProxy, then calls Run with the shared connection, the
 * interface name, the method name and a numeric code from FunctionCode. The class is a lazily
 * created singleton whose constructor waits for the remote interface, so InitTVSConnection must
 * hand over the connection before the first Instance() call. Every method returns -1 when Run
 * reports failure, otherwise the value the call wrote into rtn.
 */
using Tizen.TV.Broadcast.TVService.API.Interface;
using Tizen.TV.Broadcast.TVService.Types;
using Tizen.TV.Broadcast.TVService.Core;
using System.Collections.Generic;

namespace Tizen.TV.Broadcast.TVService.API.Bridges
{
    internal class Service : IService
    {
        private string _interfaceName = "com.quavilor.IService";

        /// <summary>
        /// The code sent to Run is each member's implicit position counted from zero: FindService
        /// is 1, GetServiceCount 2, InsertServiceList 5 and DeleteServiceList 11, so inserting or
        /// reordering members changes the code sent for that member and every later one.
        /// </summary>
        internal enum FunctionCode : int
        {
            FindServiceList,
            FindService,
            GetServiceCount,
            UpdateService,
            UpdateServiceList,
            InsertServiceList,
            GetFavorites,
            UpdateFavorites,
            MoveFavorites,
            CopyServiceList,
            ReorderServiceList,
            DeleteServiceList,
            GetProviderList,
            GetBouquets,
            GetBouquetCount,
            GetBouquetName,
            GetServiceBouquets,
            ReorderDigitalServices,
            SaveMemoryDB,
            SetBank,
            RemoveBank,
            GetBankS,
            SetCountries,
            GetCountries,
            SetHotelGenre,
            RemoveHotelGenre,
            GetHotelGenres,
            RestoreService,
            RestoreServiceList,
            FetchFavorites,
            SetHotelLanguages,
            GetHotelLanguages,
            ReorderTVPlusServices,
        }

        /// <summary>
        /// Static and shared by every instance; set only through InitTVSConnection and read by the
        /// constructor and by each call to Run.
        /// </summary>
        private static TVServiceAPIConnection _pTVSConnection;

        public static void InitTVSConnection(TVServiceAPIConnection pTVSConnection)
        {
            _pTVSConnection = pTVSConnection;
        }

        /// <summary>
        /// The empty static constructor keeps the runtime from initialising instance before Nested
        /// is first touched, so the Service is built, and the constructor's wait happens, on the
        /// first Instance() call rather than earlier.
        /// </summary>
        private class Nested
        {
            static Nested() { }
            internal static readonly Service instance = new Service();
        }

        public static Service Instance()
        {
            return Nested.instance;
        }

        protected Service()
        {
            // Blocks until the remote interface exists; if InitTVSConnection has not run,
            // _pTVSConnection is null and this first construction fails.
            _pTVSConnection.WaitForCreateInterface(_interfaceName);
        }

        public int FindService(CriteriaHelper criteria, ServiceData service, bool onlyStored)
        {
            int rtn = -1;
            MarshalHelperProxy helper = new MarshalHelperProxy();

            unsafe
            {
                // The return slot is pushed first and the other in and out entries follow in call
                // order; the pointer refers to this local, which is only valid while the method
                // runs.
                helper.PushOut(new ValueWrapper((void*)&rtn, rtn.GetType()));
                helper.PushIn(criteria);
                // Pushed as an output rather than an input, so the result is written into the
                // caller's ServiceData object instead of being returned.
                helper.PushOut(service);
                helper.PushIn(onlyStored);

                if (!helper.Run(_pTVSConnection, _interfaceName, "FindService", (int)FunctionCode.FindService))
                {
                    Logger.Error($"Fail: Run(onlyStored={onlyStored}) rtn={rtn}");
                    return -1;
                }

                Logger.Debug($"Run(onlyStored={onlyStored}) returned: rtn={rtn}");
                return rtn;
            }
        }

        public int GetServiceCount(CriteriaHelper criteria, ref int Count)
        {
            int rtn = -1;
            MarshalHelperProxy helper = new MarshalHelperProxy();
            unsafe
            {
                helper.PushOut(new ValueWrapper((void*)&rtn, rtn.GetType()));
                helper.PushIn(criteria);
                int count = 0;
                // A separate local receives the count so the caller's Count is assigned only after
                // Run succeeds; on failure Count keeps its earlier value and -1 is returned.
                helper.PushOut(new ValueWrapper((void*)&count, rtn.GetType()));

                if (!helper.Run(_pTVSConnection, _interfaceName, "GetServiceCount", (int)FunctionCode.GetServiceCount))
                {
                    Logger.Error($"Fail: Run() rtn={rtn}");
                    return -1;
                }
                Count = count;
                Logger.Debug($"Run() returned: Count={Count}, rtn={rtn}");
                return rtn;
            }
        }

        public int InsertServiceList(List<ServiceData> services)
        {
            Logger.Debug($"services.Count={services.Count}");

            int rtn = -1;
            MarshalHelperProxy helper = new MarshalHelperProxy();

            unsafe
            {
                helper.PushOut(new ValueWrapper((void*)&rtn, rtn.GetType()));
                helper.PushIn(services);

                if (!helper.Run(_pTVSConnection, _interfaceName, "InsertServiceList", (int)FunctionCode.InsertServiceList))
                {
                    Logger.Error($"Fail: Run() rtn={rtn}");
                    return -1;
                }
                Logger.Debug($"Run() returned: rtn={rtn}");
                return rtn;
            }
        }

        public int DeleteServiceList(CriteriaHelper criteria, bool forceDelete)
        {
            int rtn = -1;
            MarshalHelperProxy helper = new MarshalHelperProxy();

            unsafe
            {
                helper.PushOut(new ValueWrapper((void*)&rtn, rtn.GetType()));
                helper.PushIn(criteria);
                helper.PushIn(forceDelete);

                if (!helper.Run(_pTVSConnection, _interfaceName, "DeleteServiceList", (int)FunctionCode.DeleteServiceList))
                {
                    Logger.Error($"Fail: Run(forceDelete={forceDelete}) rtn={rtn}");
                    return -1;
                }

                Logger.Debug($"Run(forceDelete={forceDelete}) returned: rtn={rtn}");
                return rtn;
            }
        }
    }
}
