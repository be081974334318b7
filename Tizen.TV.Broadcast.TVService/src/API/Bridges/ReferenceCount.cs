/*
 * Carries reference count requests over the shared TVServiceAPIConnection, with the same
 * init-then-Instance order and per-handle cache as the other bridges. GetReferenceCount sends the
 * handle's profiling values and reads back one int count along with the int result.
 */
using Tizen.TV.Security;
using Tizen.TV.Broadcast.TVService.Core;
using Tizen.TV.Broadcast.TVService.Exceptions;
using Tizen.TV.Broadcast.TVService.Types;
using Tizen.TV.Broadcast.TVService.MarshalHelpers;

using Tizen.TV.Broadcast.TVService.API.Interface;

namespace Tizen.TV.Broadcast.TVService.API.Bridges
{
    internal class ReferenceCount : IReferenceCount
    {
        /// <summary>
        /// Codes 0 to 9 follow declaration order. AddReferenceCountReady2 jumps to 16, so
        /// ReleaseReferenceCountReady2 is 17 and this enum leaves 10 to 15 unassigned.
        /// </summary>
        internal enum FunctionCode
        {
            IncreaseCount = 0,
            DecreaseCount,
            ClearReferenceCount,
            AddReferenceCount,
            ReleaseReferenceCount,
            AddReferenceCountReady,
            ReleaseReferenceCountReady,
            GetReferenceCount,
            GetReferenceCountReady,
            GetReferenceCountHelp,
            AddReferenceCountReady2 = 16,
            ReleaseReferenceCountReady2,
        };

        private static ReferenceCount _instance = null;
        /// <summary>
        /// Read once at construction from the current process.
        /// </summary>
        private int _pid;
        private static TVServiceAPIConnection _pTVSConnection = null;
        private string _interfaceName = "com.quavilor.IReferenceCount";
        private TVSHandle _tvsHandle = new TVSHandle();
        private static System.Collections.Generic.SortedDictionary<TVSHandle, ReferenceCount> _instances = new System.Collections.Generic.SortedDictionary<TVSHandle, ReferenceCount>();
        private static object looker = new object();

        /// <summary>
        /// Protected rather than private, so a derived class can build one as well. It needs the
        /// connection from InitTVSConnection first.
        /// </summary>
        protected ReferenceCount(TVSHandle tvsHandle)
        {
            _tvsHandle = new TVSHandle(tvsHandle);
            _pTVSConnection.WaitForCreateInterface(_interfaceName);
            _pid = System.Diagnostics.Process.GetCurrentProcess().Id;
        }

        public static void InitTVSConnection(TVServiceAPIConnection pTVSConnection)
        {
            /*
             * @remarks Use init function to set the Instance default only once.
             * The initialize Function has to be executed before Instance call .
             */
            _pTVSConnection = pTVSConnection;
        }

        public static ReferenceCount Instance(TVSHandle tvsHandle)
        {
            lock (looker)
            {
                if (_instances.TryGetValue(tvsHandle, out _instance))
                    Logger.Debug("Old Instance");
                else
                {
                    Logger.Debug("New Instance");
                    _instance = new ReferenceCount(tvsHandle);
                    // Uses the indexer instead of Add. The key has just been found missing, so
                    // both insert the same entry.
                    _instances[tvsHandle] = _instance;
                }
                return _instance;
            }
        }

        private void _AddInterfaceProfiling(MarshalHelperProxy helper)
        {
            helper.PushIn(_tvsHandle.profileId);
            helper.PushIn((int)_tvsHandle.subId);
        }

        /// <summary>
        /// Reads the count into a local and copies it to value only when Run succeeds. On failure
        /// value stays as it was and -1 is returned.
        /// </summary>
        public unsafe int GetReferenceCount(ref int value)
        {
            int returnValue = -1;

            MarshalHelperProxy h = new MarshalHelperProxy();
            h.PushOut(new ValueWrapper(&returnValue, returnValue.GetType()));
            _AddInterfaceProfiling(h);

            int _var_value = 0;

            h.PushOut(new ValueWrapper(&_var_value, _var_value.GetType()));

            if (!h.Run(_pTVSConnection, _interfaceName, "GetReferenceCount", (uint)FunctionCode.GetReferenceCount, false))
            {
                Logger.Error("Fail: Run() rtn=" + returnValue);
                return -1;
            }

            value = _var_value;

            Logger.Debug("Run() returned: value=" + value + ", rtn=" + returnValue);

            return returnValue;
        }
    }
}
