/*
 * Carries caption, teletext and hybrid subtitle requests, built the same way as the other bridges.
 * A static connection is set once through InitTVSConnection, and Instance gives one cached object
 * per handle. Each call method marshals a return slot, the handle's profile id and sub id, and
 * then its own arguments before Run. Out values wait in locals and are copied to ref parameters
 * only after Run succeeds; a failed Run returns -1.
 */
using Tizen.TV.Security;
using Tizen.TV.Broadcast.TVService.Core;
using Tizen.TV.Broadcast.TVService.Exceptions;
using Tizen.TV.Broadcast.TVService.Types;
using Tizen.TV.Broadcast.TVService.MarshalHelpers;

using Tizen.TV.Broadcast.TVService.API.Interface;

namespace Tizen.TV.Broadcast.TVService.API.Bridges
{
    internal class DataControl : IDataControl
    {
        /// <summary>
        /// Codes count up from 0 in declaration order, so GetCaptionDataMode is 0,
        /// SetCurrentHybridSBT 5 and GetCurrentHybridSBT 6. Reordering members changes what the
        /// other side receives.
        /// </summary>
        internal enum FunctionCode
        {
            GetCaptionDataMode = 0,
            GetDefaultCaptionService,
            GetCaptionLanguage,
            SetCurrentTTX,
            GetCurrentTTX,
            SetCurrentHybridSBT,
            GetCurrentHybridSBT,
            GetPreferredTTXSubtitle,
            GetPreferredHybridSBT,
            SetCurrentISDBText,
            SetCurrentISDBTextService,
            GetSTCCount,
            GetCurrentISDBText,
            SetCurrentCaption,
            GetCurrentCaption,
            GetPreferredCaption,
        };

        private static DataControl _instance = null;
        /// <summary>
        /// Shared by every DataControl and null until InitTVSConnection stores it.
        /// </summary>
        private static TVServiceAPIConnection _pTVSConnection = null;
        private string _interfaceName = "com.quavilor.IDataControl";
        private TVSHandle _tvsHandle = new TVSHandle();
        /// <summary>
        /// Looked up by comparison, so handles that compare equal map to the same DataControl.
        /// </summary>
        private static System.Collections.Generic.SortedDictionary<TVSHandle, DataControl> _instances = new System.Collections.Generic.SortedDictionary<TVSHandle, DataControl>();
        private static object looker = new object();

        /// <summary>
        /// Only called from Instance under the lock. InitTVSConnection must have run first, or the
        /// wait on _pTVSConnection throws NullReferenceException.
        /// </summary>
        private DataControl(TVSHandle tvsHandle)
        {
            _tvsHandle = new TVSHandle(tvsHandle);
            _pTVSConnection.WaitForCreateInterface(_interfaceName);
        }

        /// <summary>
        /// Only stores the reference. Because the field is static, calling it again also changes
        /// the connection of objects already handed out.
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
        /// A single object per equal handle. The returned value is captured inside the lock, so
        /// concurrent callers each get the object for their own handle.
        /// </summary>
        public static DataControl Instance(TVSHandle tvsHandle)
        {
            DataControl instance;
            lock (looker)
            {
                // On a miss, TryGetValue sets the static slot to null before the else branch fills
                // it.
                if (_instances.TryGetValue(tvsHandle, out _instance))
                    Logger.Debug("Old Instance");
                else
                {
                    Logger.Debug("New Instance");
                    _instance = new DataControl(tvsHandle);
                    _instances.Add(tvsHandle, _instance);
                }
                instance = _instance;
            }

            return instance;
        }

        /// <summary>
        /// Profile id, then sub id as int. Every method pushes these right after the return slot.
        /// </summary>
        private void _AddInterfaceProfiling(MarshalHelperProxy helper)
        {
            helper.PushIn(_tvsHandle.profileId);
            helper.PushIn((int)_tvsHandle.subId);
        }

        /// <summary>
        /// Reads the caption data mode. mode changes only when Run succeeds; on failure it keeps
        /// the caller's value and -1 is returned.
        /// </summary>
        public unsafe int GetCaptionDataMode(ref CaptionDataMode mode)
        {
            int returnValue = -1;

            MarshalHelperProxy helper = new MarshalHelperProxy();
            helper.PushOut(new ValueWrapper(&returnValue, returnValue.GetType()));
            _AddInterfaceProfiling(helper);

            // Invalid is the start value of the local out slot before the call.
            CaptionDataMode _var_mode = CaptionDataMode.Invalid;

            helper.PushOut(new ValueWrapper(&_var_mode, _var_mode.GetType()));

            if (!helper.Run(_pTVSConnection, _interfaceName, "GetCaptionDataMode", (uint)FunctionCode.GetCaptionDataMode, false))
            {
                Logger.Error("Fail: Run() rtn=" + returnValue);
                return -1;
            }

            mode = _var_mode;

            Logger.Debug("Run() returned: mode=" + mode + ", rtn=" + returnValue);

            return returnValue;
        }

        /// <summary>
        /// Sends the index as an unsigned in-argument under code 5. Only the int result comes back.
        /// </summary>
        public unsafe int SetCurrentHybridSBT(uint index)
        {
            int returnValue = -1;

            MarshalHelperProxy helper = new MarshalHelperProxy();
            helper.PushOut(new ValueWrapper(&returnValue, returnValue.GetType()));
            _AddInterfaceProfiling(helper);
            helper.PushIn(index);

            if (!helper.Run(_pTVSConnection, _interfaceName, "SetCurrentHybridSBT", (uint)FunctionCode.SetCurrentHybridSBT, false))
            {
                Logger.Error(string.Format("Fail: Run(index={0}) rtn={1}", index, returnValue));
                return -1;
            }

            Logger.Debug(string.Format("Run(index={0}) returned: rtn={1}", index, returnValue));

            return returnValue;
        }

        /// <summary>
        /// Fetches the language and index of the current hybrid subtitle. Both are staged in locals
        /// and written to the ref parameters together after a successful Run.
        /// </summary>
        public unsafe int GetCurrentHybridSBT(ref LanguageCode language, ref uint index)
        {
            int returnValue = -1;

            MarshalHelperProxy helper = new MarshalHelperProxy();
            helper.PushOut(new ValueWrapper(&returnValue, returnValue.GetType()));
            _AddInterfaceProfiling(helper);

            LanguageCode _var_language = LanguageCode.Unknown;
            uint _var_index = 0;

            // The out slots follow the return slot and the profiling values, in this order:
            // language, then index.
            helper.PushOut(new ValueWrapper(&_var_language, _var_language.GetType()));
            helper.PushOut(new ValueWrapper(&_var_index, _var_index.GetType()));

            if (!helper.Run(_pTVSConnection, _interfaceName, "GetCurrentHybridSBT", (uint)FunctionCode.GetCurrentHybridSBT, false))
            {
                Logger.Error("Fail: Run() rtn=" + returnValue);
                return -1;
            }

            language = _var_language;
            index = _var_index;

            Logger.Debug("Run() returned: language=" + language + ", index=" + index + ", rtn=" + returnValue);

            return returnValue;
        }
    }
}
