/*
 * Fetches program data for a service from a remote interface through a lazily created singleton
 * whose constructor waits for that interface, so InitTVSConnection must be called before the first
 * Instance call. GetPresentProgram pushes a return slot, the service id and the output
 * ProgramData, runs the call with its FunctionCode value, and releases the helper afterwards.
 */
using Tizen.TV.Broadcast.TVService.API.Interface;
using Tizen.TV.Broadcast.TVService.Types;
using Tizen.TV.Broadcast.TVService.Core;

namespace Tizen.TV.Broadcast.TVService.API.Bridges
{
    internal class ServiceGuide : IServiceGuide
    {
        private string _interfaceName = "com.quavilor.IServiceGuide";

        /// <summary>
        /// GetPresentProgram is the seventh member, so its code is 6; the numbering depends on
        /// member order.
        /// </summary>
        internal enum FunctionCode : int
        {
            GetSplitProgramList,
            GetProgramList,
            GetProgramList2,
            GetProgram,
            GetProgram4,
            GetProgram5,
            GetPresentProgram,
            GetGenreList,
            SwapPrograms,
            CheckProgramExists,
            GetBarkerChannel,
            GetSimulcastInfo,
            GetProgramListByGenre,
            CheckServiceInGroup,
            SetEPGDynamicUpdateEventFocusRange,
            GetProgramList4,
            SaveProgramData,
            AddProgramData,
        }

        private static TVServiceAPIConnection _pTVSConnection;

        public static void InitTVSConnection(TVServiceAPIConnection pTVSConnection)
        {
            _pTVSConnection = pTVSConnection;
        }

        /// <summary>
        /// The empty static constructor delays creating instance until Nested is first used, which
        /// is the first Instance() call.
        /// </summary>
        private class Nested
        {
            static Nested() { }
            internal static readonly ServiceGuide instance = new ServiceGuide();
        }

        public static ServiceGuide Instance()
        {
            return Nested.instance;
        }

        protected ServiceGuide()
        {
            _pTVSConnection.WaitForCreateInterface(_interfaceName);
        }

        public int GetPresentProgram(ulong serviceId, ProgramData program)
        {
            int rtn = -1;
            MarshalHelperProxy helper = new MarshalHelperProxy();

            unsafe
            {
                helper.PushOut(new ValueWrapper((void*)&rtn, rtn.GetType()));
                helper.PushIn(serviceId);
                helper.PushOut(program);

                if (!helper.Run(_pTVSConnection, _interfaceName, "GetPresentProgram", (int)FunctionCode.GetPresentProgram))
                {
                    Logger.Error($"Fail: Run(serviceId={serviceId}) rtn={rtn}");
                    // Failure sets rtn rather than returning early, so Destroy below still runs on
                    // both paths and the method returns -1.
                    rtn = -1;
                }
                helper.Destroy();
                Logger.Debug($"Run(serviceId={serviceId}) returned: rtn={rtn}");
                return rtn;
            }
        }
    }
}
