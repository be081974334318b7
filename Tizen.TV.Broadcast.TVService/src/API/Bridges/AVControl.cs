/*
 * Turns audio and video control calls (audio track choice, muting, resolution queries) into
 * requests on a shared TVServiceAPIConnection under one interface name. InitTVSConnection must
 * store the connection before Instance runs, because the constructor uses it at once. Instance
 * hands out one object per handle that compares equal. Every call method follows the same steps:
 * build a MarshalHelperProxy, push an out slot for the int result, push the handle's profile id
 * and sub id, push its own arguments, then Run with a method name and FunctionCode. A failed Run
 * returns -1 and leaves ref parameters as they were.
 */
using Tizen.TV.Security;
using Tizen.TV.Broadcast.TVService.Types;
using Tizen.TV.Broadcast.TVService.MarshalHelpers;
using Tizen.TV.Broadcast.TVService.Core;
using Tizen.TV.Broadcast.TVService.Exceptions;

using Tizen.TV.Broadcast.TVService.API.Interface;

namespace Tizen.TV.Broadcast.TVService.API.Bridges
{
    internal class AVControl : IAVControl
    {
        /// <summary>
        /// Numbers passed to Run as the function code. Only the first two are set explicitly and
        /// the rest count up in declaration order, so GetResolution is 7, MuteVideo 10, MuteAudio
        /// 11, MuteVideo2 12 and MuteAudio2 13. Inserting or reordering a member shifts every value
        /// after it.
        /// </summary>
        internal enum FunctionCode
        {
            GetCurrentAudioInfo = 0,
            SetCurrentAudioByIndex = 1,
            SetAudioFormat,
            GetAudioFormat,
            GetPreferredAudio,
            GetAVStatus,
            FlagAudioLock,
            GetResolution,
            SetResolution,
            SetServiceLock,
            MuteVideo,
            MuteAudio,
            /// <summary>
            /// The two-argument MuteVideo sends the same method name as the one-argument form but
            /// this code, 12, instead of 10.
            /// </summary>
            MuteVideo2,
            MuteAudio2,
            SetColorSystem,
            GetColorSystem,
            SetSoundSystem,
            GetSoundSystem,
            CheckAnalogmts,
            ChangeAudio,
            ChangeVideo,
            ReleaseComponent,
            ReserveComponent,
            SetAudioDescriptionOnOff,
            SetAnalogMTS,
            GetAnalogMTS,
            UnmuteByRatingPIN,
            SetAudiodescriptionVolume,
            GetRatingLockState,
            GetDigitalDualSound,
            GetDigitalDualSound2,
            GetDigitalDualSound3,
            SetDigitalDualSound,
            SetDigitalDualSound2,
            GetAnalogDualSound,
            SetAnalogDualSound,
            ControlDualview,
            GetDualTVProperty,
            SetDualTVProperty,
            SetDualViewType,
            GetAnalogMTSBySignal,
            ReapplyResolution,
            SetAnalogCleanView,
            GetDirect2TVProperty,
            SetStandByVideoMute,
            GetTVStreamProperty,
            IsPipelineTypedTV,
            IsPipelineInPlayingState,
            GetRecommendedResolution,
            MuteVideoForCI,
            MuteAudioForCI,
            CheckAudioLanguageChangeAvailable,
            GetAudioDecoderMetadataFormPEGH,
            SetAudioDecoderMetadataFormPEGH,
        };

        /// <summary>
        /// Shared scratch slot written and read under the lock, so each Instance call gets the
        /// object for its own handle.
        /// </summary>
        private static AVControl _instance = null;
        /// <summary>
        /// Process id and name are read once at construction and then sent with each one-argument
        /// MuteVideo and MuteAudio call.
        /// </summary>
        private int _pid;
        private string _pName;
        /// <summary>
        /// Static, so every AVControl shares the connection stored by InitTVSConnection; it stays
        /// null until then.
        /// </summary>
        private static TVServiceAPIConnection _pTVSConnection = null;
        private string _interfaceName = "com.quavilor.IAVControl";
        /// <summary>
        /// The object from this initializer is replaced in the constructor.
        /// </summary>
        private TVSHandle _tvsHandle = new TVSHandle();
        /// <summary>
        /// SortedDictionary finds keys by comparison, so TVSHandle must be comparable, and handles
        /// that compare equal share one AVControl.
        /// </summary>
        private static System.Collections.Generic.SortedDictionary<TVSHandle, AVControl> _instances = new System.Collections.Generic.SortedDictionary<TVSHandle, AVControl>();
        /// <summary>
        /// Guards _instances and the shared _instance slot across threads.
        /// </summary>
        private static object looker = new object();

        /// <summary>
        /// Runs only from Instance, while the lock is held. It uses _pTVSConnection immediately, so
        /// it throws NullReferenceException if InitTVSConnection has not run. It keeps a TVSHandle
        /// built from the argument, not the argument itself.
        /// </summary>
        private AVControl(TVSHandle tvsHandle)
        {
            _tvsHandle = new TVSHandle(tvsHandle);
            // Called with the interface name before any request is made on it.
            _pTVSConnection.WaitForCreateInterface(_interfaceName);
            _pid = System.Diagnostics.Process.GetCurrentProcess().Id;
            _pName = System.Diagnostics.Process.GetCurrentProcess().ProcessName;
        }

        /// <summary>
        /// Only stores the reference. Because the field is static, calling it again also changes
        /// the connection used by objects already created.
        /// </summary>
        public static void InitTVSConnection(TVServiceAPIConnection pTVSConnection)
        {
            /*
             * @remarks Use init function to set the Instance default only once.
             * The initialize Function has to be executed before Instance call .
             */
            _pTVSConnection = pTVSConnection;
        }

        /// <summary>
        /// Returns the cached object for a handle, and creates and registers it on first use.
        /// Creation happens inside the lock, so while the constructor waits on the connection,
        /// other threads calling Instance wait too.
        /// </summary>
        public static AVControl Instance(TVSHandle tvsHandle)
        {
            lock (looker)
            {
                // On a miss, TryGetValue writes null to _instance before the else branch replaces
                // it.
                if (_instances.TryGetValue(tvsHandle, out _instance))
                    Logger.Debug("Old Instance");
                else
                {
                    Logger.Debug("New Instance");
                    _instance = new AVControl(tvsHandle);
                    _instances.Add(tvsHandle, _instance);
                }
                // Returned before the lock is released, so no other thread can overwrite _instance
                // between the lookup and the return.
                return _instance;
            }
        }

        /// <summary>
        /// Every request carries these two in-arguments right after the return slot: profileId,
        /// then subId cast to int.
        /// </summary>
        private void _AddInterfaceProfiling(MarshalHelperProxy helper)
        {
            helper.PushIn(_tvsHandle.profileId);
            helper.PushIn((int)_tvsHandle.subId);
        }

        /// <summary>
        /// Reads the current audio language and track index. Out values go into locals first and
        /// reach the ref parameters only after Run succeeds, so a failure leaves the caller's
        /// values unchanged.
        /// </summary>
        public unsafe int GetCurrentAudioInfo(ref LanguageCode langCode, ref int index)
        {
            int returnValue = -1;

            MarshalHelperProxy h = new MarshalHelperProxy();
            // Passes the address of a stack local. That address is only valid while this method
            // runs, so the helper must not be kept past the return.
            h.PushOut(new ValueWrapper(&returnValue, returnValue.GetType()));
            _AddInterfaceProfiling(h);

            LanguageCode _var_langCode = LanguageCode.Unknown;
            int _var_index = 0;

            h.PushOut(new ValueWrapper(&_var_langCode, _var_langCode.GetType()));
            h.PushOut(new ValueWrapper(&_var_index, _var_index.GetType()));

            if (!h.Run(_pTVSConnection, _interfaceName, "GetCurrentAudioInfo", (uint)FunctionCode.GetCurrentAudioInfo, false))
            {
                Logger.Error("Fail: Run() rtn=" + returnValue);
                return -1;
            }

            langCode = _var_langCode;
            index = _var_index;

            Logger.Debug("Run() returned: langCode=" + langCode + ", index=" + index + ", rtn=" + returnValue);

            return returnValue;
        }

        public unsafe int GetPreferredAudio(ref uint index, AudioInformation audio)
        {
            int returnValue = -1;

            MarshalHelperProxy h = new MarshalHelperProxy();
            h.PushOut(new ValueWrapper(&returnValue, returnValue.GetType()));
            _AddInterfaceProfiling(h);

            uint _var_index = 0;

            h.PushOut(new ValueWrapper(&_var_index, _var_index.GetType()));
            // audio goes to PushOut directly, with no local copy. Unlike index, nothing is copied
            // back for it after Run.
            h.PushOut(audio);

            if (!h.Run(_pTVSConnection, _interfaceName, "GetPreferredAudio", (uint)FunctionCode.GetPreferredAudio, false))
            {
                Logger.Error("Fail: Run() rtn=" + returnValue);
                return -1;
            }

            index = _var_index;

            Logger.Debug("Run() returned: index=" + index + ", rtn=" + returnValue);

            return returnValue;
        }

        public unsafe int GetResolution(ref Resolution resolution, ResolutionInformation resolutionInformation)
        {
            // Starts at 0, where the other methods start at -1. A successful Run that does not
            // write the slot therefore returns 0 here.
            int returnValue = 0;

            MarshalHelperProxy h = new MarshalHelperProxy();
            h.PushOut(new ValueWrapper(&returnValue, returnValue.GetType()));
            _AddInterfaceProfiling(h);

            Resolution _var_resolution = Resolution.NoSignal;

            h.PushOut(new ValueWrapper(&_var_resolution, _var_resolution.GetType()));
            // Order of the out slots: return value, profiling in-arguments, then the resolution
            // enum, then resolutionInformation.
            h.PushOut(resolutionInformation);

            if (!h.Run(_pTVSConnection, _interfaceName, "GetResolution", (uint)FunctionCode.GetResolution, false))
            {
                Logger.Error("Fail: Run() rtn=" + returnValue);
                return -1;
            }

            resolution = _var_resolution;

            Logger.Debug("Run() returned: resolution=" + resolution + ", rtn=" + returnValue);

            return returnValue;
        }

        public unsafe int MuteVideo(int onoff)
        {
            int returnValue = -1;

            MarshalHelperProxy h = new MarshalHelperProxy();
            h.PushOut(new ValueWrapper(&returnValue, returnValue.GetType()));
            _AddInterfaceProfiling(h);

            // In-arguments after profiling: the mute flag, then the cached process id, then the
            // process name wrapped as UTF-8.
            h.PushIn(onoff);
            h.PushIn(_pid);
            // The wrapper holds the name cached at construction, so a process rename afterwards is
            // not seen.
            MarshalableStringUTF8 _var_pName = new MarshalableStringUTF8(_pName);
            h.PushIn(_var_pName);

            if (!h.Run(_pTVSConnection, _interfaceName, "MuteVideo", (uint)FunctionCode.MuteVideo, false))
            {
                Logger.Error(string.Format("Fail: Run(onoff={0}, pid={1}, pname={2}) rtn={3}", onoff, _pid, _pName, returnValue));
                return -1;
            }

            Logger.Debug(string.Format("Run(onoff={0}, pid={1}, pname={2}) returned: rtn={3}", onoff, _pid, _pName, returnValue));

            return returnValue;
        }

        public unsafe int MuteAudio(int onoff)
        {
            int returnValue = -1;

            MarshalHelperProxy h = new MarshalHelperProxy();
            h.PushOut(new ValueWrapper(&returnValue, returnValue.GetType()));
            _AddInterfaceProfiling(h);

            // Sends the same three in-arguments as MuteVideo(int), under code 11.
            h.PushIn(onoff);
            h.PushIn(_pid);
            MarshalableStringUTF8 _var_pName = new MarshalableStringUTF8(_pName);
            h.PushIn(_var_pName);

            if (!h.Run(_pTVSConnection, _interfaceName, "MuteAudio", (uint)FunctionCode.MuteAudio, false))
            {
                Logger.Error(string.Format("Fail: Run(onoff={0}, pid={1}) rtn={2}", onoff, _pid, returnValue));
                return -1;
            }

            Logger.Debug(string.Format("Run(onoff={0}, pid={1}) returned: rtn={2}", onoff, _pid, returnValue));

            return returnValue;
        }

        /// <summary>
        /// Sends a MuteMode in place of the process id and name, under code MuteVideo2 (12).
        /// </summary>
        public unsafe int MuteVideo(int onoff, MuteMode muteMode)
        {
            int returnValue = -1;

            MarshalHelperProxy h = new MarshalHelperProxy();
            h.PushOut(new ValueWrapper(&returnValue, returnValue.GetType()));
            _AddInterfaceProfiling(h);

            h.PushIn(onoff);
            h.PushIn(muteMode);

            if (!h.Run(_pTVSConnection, _interfaceName, "MuteVideo", (uint)FunctionCode.MuteVideo2, false))
            {
                Logger.Error(string.Format("Fail: Run(onoff={0}, muteMode={1}) rtn={2}", onoff, muteMode, returnValue));
                return -1;
            }

            Logger.Debug(string.Format("Run(onoff={0}, muteMode={1}) returned: rtn={2}", onoff, muteMode, returnValue));

            return returnValue;
        }

        /// <summary>
        /// Audio counterpart of the MuteMode overload, using code MuteAudio2 (13) with the method
        /// name "MuteAudio".
        /// </summary>
        public unsafe int MuteAudio(int onoff, MuteMode muteMode)
        {
            int returnValue = -1;

            MarshalHelperProxy h = new MarshalHelperProxy();
            h.PushOut(new ValueWrapper(&returnValue, returnValue.GetType()));
            _AddInterfaceProfiling(h);

            h.PushIn(onoff);
            h.PushIn(muteMode);

            if (!h.Run(_pTVSConnection, _interfaceName, "MuteAudio", (uint)FunctionCode.MuteAudio2, false))
            {
                Logger.Error(string.Format("Fail: Run(onoff={0}, muteMode={1}) rtn={2}", onoff, muteMode, returnValue));
                return -1;
            }

            Logger.Debug(string.Format("Run(onoff={0}, muteMode={1}) returned: rtn={2}", onoff, muteMode, returnValue));

            return returnValue;
        }

        /// <summary>
        /// Selects an audio track by index. Only the int result comes back, so the caller judges
        /// success from that value; -1 also stands for a failed Run.
        /// </summary>
        public unsafe int SetCurrentAudioByIndex(int index)
        {
            int returnValue = -1;

            MarshalHelperProxy helper = new MarshalHelperProxy();
            helper.PushOut(new ValueWrapper(&returnValue, returnValue.GetType()));
            _AddInterfaceProfiling(helper);
            helper.PushIn(index);

            if (!helper.Run(_pTVSConnection, _interfaceName, "SetCurrentAudioByIndex", (uint)FunctionCode.SetCurrentAudioByIndex, false))
            {
                Logger.Error(string.Format("Fail: Run(index={0}) rtn={1}", index, returnValue));
                return -1;
            }

            Logger.Debug(string.Format("Run(index={0}) returned: rtn={1}", index, returnValue));

            return returnValue;
        }
    }
}
