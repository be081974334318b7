/*
 * Sets up a native DRM session by registering a challenge callback and a session-ID callback
 * during Init, and by passing the Url and AppSession strings through DRMManagerAPI.SetData. Both
 * registrations follow the same steps: the delegate is stored in a field, its function pointer
 * goes into SetDataParam.param1, and the struct is copied into an unmanaged block that is freed as
 * soon as SetData returns. Both callbacks return 0 and do nothing else.
 */
using System;
using System.Runtime.InteropServices;
using static Interop;

namespace Tizen.TV.Multimedia
{
    internal sealed class WidevineModularManager : DRMManager
    {
        private delegate int ChallengeDataCallback(Int32 sessionId, string keyRequest, Int32 keyRequestLen, string serverUrl, Int32 serverUrlLen, IntPtr userData = default(IntPtr));
        private delegate int SessionIDCallback(Int32 sessionId, int mimeType, IntPtr userData = default(IntPtr));

        /// <summary>
        /// These fields keep the delegates reachable for as long as the manager lives, because
        /// native code holds only their function pointers and would otherwise call into collected
        /// delegates.
        /// </summary>
        private ChallengeDataCallback _challengeDataCallback;
        private SessionIDCallback _sessionIDCallback;

        public override string Url
        {
            get
            {
                PrivilegeChecker();

                return _url;
            }
            set
            {
                PrivilegeChecker();

                // A null value throws ArgumentNullException before anything is stored or sent; a
                // non-null value is cached and then passed as an ANSI string.
                _url = value ?? throw new ArgumentNullException(nameof(value));

                DRMManagerAPI.SetData(DRMSession, "set_playready_manifest", Marshal.StringToHGlobalAnsi(_url));
                Log.Info(LogTag, $"manifest url : {_url}");
            }
        }

        internal override string AppSession
        {
            get
            {
                PrivilegeChecker();

                return _appSession;
            }
            set
            {
                PrivilegeChecker();

                // As with Url, null is rejected first, and the getter returns the cached value
                // whatever the native call's result.
                _appSession = value ?? throw new ArgumentNullException(nameof(value));

                DRMManagerAPI.SetData(DRMSession, "widevine_app_session", Marshal.StringToHGlobalAnsi(_appSession));

                Log.Info(LogTag, $"widevine app session : {_appSession}");
            }
        }

        public override void Init(string appId = null)
        {
            base.Init(appId);

            // The callbacks are registered after base.Init, with the challenge callback first and
            // the session-ID callback second.
            SetChallengeDataCallback();
            SetSessionIDCallback();
        }

        public override void InstallLicense(string license)
        {

        }

        private void SetChallengeDataCallback()
        {
            _challengeDataCallback = (sessionId, keyRequest, keyRequestLen, serverUrl, serverUrlLen, userData) =>
            {
                return 0;
            };

            DRMManagerAPI.SetDataParam data = new DRMManagerAPI.SetDataParam
            {
                param1 = Marshal.GetFunctionPointerForDelegate(_challengeDataCallback)
            };

            // The block only has to live for the SetData call; the function pointer it carries
            // depends on the delegate field, not on this block.
            IntPtr dataPointer = Marshal.AllocHGlobal(Marshal.SizeOf(data));
            Marshal.StructureToPtr(data, dataPointer, false);

            DRMManagerAPI.SetData(DRMSession, "widevine_challenge_callback", dataPointer);

            Marshal.FreeHGlobal(dataPointer);
        }

        private void SetSessionIDCallback()
        {
            _sessionIDCallback = (sessionId, mimeType, userData) =>
            {
                return 0;
            };

            DRMManagerAPI.SetDataParam data = new DRMManagerAPI.SetDataParam
            {
                param1 = Marshal.GetFunctionPointerForDelegate(_sessionIDCallback)
            };

            IntPtr dataPointer = Marshal.AllocHGlobal(Marshal.SizeOf(data));
            Marshal.StructureToPtr(data, dataPointer, false);

            DRMManagerAPI.SetData(DRMSession, "widevine_get_session_id_callback", dataPointer);

            Marshal.FreeHGlobal(dataPointer);
        }

        private string _url = null;
        private string _appSession = null;
    }
}
