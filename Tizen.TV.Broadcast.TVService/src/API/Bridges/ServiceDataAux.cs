/*
 * Reads per-service component details, such as audio and hybrid subtitle data, from a remote
 * interface, keeping one instance per TVSHandle. Instance looks the handle up in a static
 * dictionary under a lock, and only when it is absent builds a new instance, whose constructor
 * waits for the remote interface, so InitTVSConnection must run before the first Instance call.
 * Each call pushes the return slot, then the handle's profile identifiers, then its own arguments,
 * and runs with a FunctionCode value; sizes come back through ref parameters and richer results
 * are written into the caller's objects.
 */
using System;
using Tizen.TV.Broadcast.TVService.API.Interface;
using Tizen.TV.Broadcast.TVService.Types;
using Tizen.TV.Broadcast.TVService.Core;
using System.Collections.Generic;

namespace Tizen.TV.Broadcast.TVService.API.Bridges
{
    internal class ServiceDataAux : IServiceDataAux
    {
        /// <summary>
        /// Codes are implicit positions: SizeOfAudio is 0, GetAudio 1, SizeOfHybridSBT 6 and
        /// GetHybridSBT 7, so moving a member changes the code sent for it and for all later
        /// members.
        /// </summary>
        internal enum FunctionCode : int
        {
            SizeOfAudio,
            GetAudio,
            SizeOfAudioDescription,
            GetAudioDescription,
            SizeOfTTX,
            GetTTX,
            SizeOfHybridSBT,
            GetHybridSBT,
            GetComponentByPID,
            GetComponentByTag,
            GetAllComponents,
            CheckHardOfHearingSBT,
            GetPreferredAudio,
            SizeOfISDBText,
            GetISDBText,
            GetPreferredHybridSBT,
            ReturnChannelAccessAllowed,
            InteractiveServiceAllowed,
            CheckAudioDescription,
            SizeOfCaption,
            GetPreferredCaption,
            GetCaption,
        }

        private string _interfaceName = "com.quavilor.IServiceDataAux";

        /// <summary>
        /// Shared by all callers, written and read inside the lock, so a concurrent call for
        /// another handle cannot change it before return.
        /// </summary>
        private static ServiceDataAux _instance;
        /// <summary>
        /// Guards both _instances and _instance for threads calling Instance at the same time.
        /// </summary>
        private static object looker = new object();
        /// <summary>
        /// Replaced in the constructor; its profile identifiers are sent with every remote call
        /// made through this instance.
        /// </summary>
        private TVSHandle _tvsHandle = new TVSHandle();
        /// <summary>
        /// Keyed by the handle object the caller passes to Instance, not by the TVSHandle stored
        /// inside the instance.
        /// </summary>
        private static Dictionary<TVSHandle, ServiceDataAux> _instances = new Dictionary<TVSHandle, ServiceDataAux>();

        private static TVServiceAPIConnection _pTVSConnection;

        public static void InitTVSConnection(TVServiceAPIConnection pTVSConnection)
        {
            _pTVSConnection = pTVSConnection;
        }

        protected ServiceDataAux(TVSHandle tvsHandle)
        {
            // The instance keeps its own TVSHandle built from the argument, which
            // _AddInterfaceProfiling reads on each call.
            _tvsHandle = new TVSHandle(tvsHandle);
            _pTVSConnection.WaitForCreateInterface(_interfaceName);
        }

        public static ServiceDataAux Instance(TVSHandle tvsHandle)
        {
            lock (looker)
            {
                // A hit reuses the existing instance and skips the constructor, so the remote
                // interface is waited for only once per handle key.
                if (_instances.TryGetValue(tvsHandle, out _instance))
                {
                    Logger.Debug($"Old Instance");
                }
                else
                {
                    Logger.Debug($"New Instance");
                    _instance = new ServiceDataAux(tvsHandle);
                    _instances.Add(tvsHandle, _instance);
                }
                return _instance;
            }
        }

        /// <summary>
        /// Pushes profileId and subId, cast to int, as the first inputs after the return slot; each
        /// method below calls it before pushing its own arguments, so these two always lead the
        /// input list.
        /// </summary>
        private void _AddInterfaceProfiling(MarshalHelperProxy helper)
        {
            helper.PushIn(_tvsHandle.profileId);
            helper.PushIn((int)_tvsHandle.subId);
        }

        public int SizeOfAudio(ulong serviceId, ref uint size)
        {
            int rtn = -1;
            MarshalHelperProxy helper = new MarshalHelperProxy();

            unsafe
            {
                helper.PushOut(new ValueWrapper((void*)&rtn, rtn.GetType()));
#pragma warning disable CS0618 // Type or member is obsolete
                _AddInterfaceProfiling(helper);
#pragma warning restore CS0618 // Type or member is obsolete
                helper.PushIn(serviceId);
                // The size is written into a local by Run; size is assigned only after success, so
                // on failure it keeps the caller's value and -1 is returned.
                uint val = 0; helper.PushOut(new ValueWrapper((void*)&val, val.GetType()));

                if (!helper.Run(_pTVSConnection, _interfaceName, "SizeOfAudio", (int)FunctionCode.SizeOfAudio))
                {
                    Logger.Error($"Fail: Run(serviceId={serviceId}) rtn={rtn}");
                    return -1;
                }
                size = val;
                Logger.Debug($"Run(serviceId={serviceId}) returned: size={size}, rtn={rtn}");
                return rtn;
            }
        }

        public int GetAudio(ulong serviceId, uint index, AudioInformation audio)
        {
            int rtn = -1;
            MarshalHelperProxy helper = new MarshalHelperProxy();

            unsafe
            {
                helper.PushOut(new ValueWrapper((void*)&rtn, rtn.GetType()));
#pragma warning disable CS0618 // Type or member is obsolete
                _AddInterfaceProfiling(helper);
#pragma warning restore CS0618 // Type or member is obsolete
                helper.PushIn(serviceId);
                helper.PushIn(index);
                // audio is an output entry filled in place; the method's return value is only rtn.
                helper.PushOut(audio);

                if (!helper.Run(_pTVSConnection, _interfaceName, "GetAudio", (int)FunctionCode.GetAudio))
                {
                    Logger.Error($"Fail: Run(serviceId={serviceId}, index={index}) rtn={rtn}");
                    return -1;
                }
                Logger.Debug($"Run(serviceId={serviceId} index={index}) returned: audio={audio}, rtn={rtn}");
                return rtn;
            }
        }

        public int SizeOfHybridSBT(ulong serviceId, ref uint size)
        {
            int rtn = -1;
            MarshalHelperProxy helper = new MarshalHelperProxy();

            unsafe
            {
                helper.PushOut(new ValueWrapper((void*)&rtn, rtn.GetType()));
#pragma warning disable CS0618 // Type or member is obsolete
                _AddInterfaceProfiling(helper);
#pragma warning restore CS0618 // Type or member is obsolete
                helper.PushIn(serviceId);
                uint val = 0; helper.PushOut(new ValueWrapper((void*)&val, val.GetType()));

                if (!helper.Run(_pTVSConnection, _interfaceName, "SizeOfHybridSBT", (int)FunctionCode.SizeOfHybridSBT))
                {
                    Logger.Error($"Fail: Run(serviceId={serviceId}) rtn={rtn}");
                    return -1;
                }
                size = val;
                Logger.Debug($"Run(serviceId={serviceId}) returned: size={size}, rtn={rtn}");
                return rtn;
            }
        }

        public int GetHybridSBT(ulong serviceId, uint index, ref LanguageCode language, HybridSBT hybridSbt)
        {
            int rtn = -1;
            MarshalHelperProxy helper = new MarshalHelperProxy();

            unsafe
            {
                helper.PushOut(new ValueWrapper((void*)&rtn, rtn.GetType()));
#pragma warning disable CS0618 // Type or member is obsolete
                _AddInterfaceProfiling(helper);
#pragma warning restore CS0618 // Type or member is obsolete
                helper.PushIn(serviceId);
                helper.PushIn(index);
                // language is gathered in a local that starts as LanguageCode.Undefined and is
                // copied to the caller only when Run succeeds; hybridSbt, pushed after it, is an
                // output filled in place.
                LanguageCode val = LanguageCode.Undefined; helper.PushOut(new ValueWrapper((void*)&val, val.GetType()));
                helper.PushOut(hybridSbt);

                if (!helper.Run(_pTVSConnection, _interfaceName, "GetHybridSBT", (int)FunctionCode.GetHybridSBT))
                {
                    Logger.Error($"Fail: Run(serviceId={serviceId}, index={index}) rtn={rtn}");
                    return -1;
                }
                language = val;
                Logger.Debug($"Run(serviceId={serviceId}, index={index}) returned: language={language}, rtn={rtn}");
                return rtn;
            }
        }
    }
}
