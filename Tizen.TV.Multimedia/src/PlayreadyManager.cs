/*
 * Drives a native DRM session of type DRMType.Playready through DRMManagerAPI.SetData calls keyed
 * by strings. Init runs the base initialization and then registers a challenge callback, which
 * base64-encodes native challenge data and raises the license request through OnLicenseRequsted.
 * Properties added before Open are turned into JSON and sent to the session when Open runs, before
 * base.Open. License installs and PSSH updates pack a pointer and a length into a SetDataParam,
 * copy it into an unmanaged block for the call and free that block afterwards.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;
using Tizen.Multimedia;
using static Interop;

namespace Tizen.TV.Multimedia
{
    internal sealed class PlayreadyManager : DRMManager
    {
        internal PlayreadyManager()
        {
            _properties = new Dictionary<string, object>();

        }

        public override DRMType Type => DRMType.Playready;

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

                // A null value throws before anything is stored. Otherwise _url is updated before
                // the native call, so if SetData fails the getter still returns the new value.
                _url = value ?? throw new ArgumentNullException(nameof(value));

                DRMManagerAPI.SetData(DRMSession, "set_playready_manifest", Marshal.StringToHGlobalAnsi(_url)).ThrowIfFailed(this, $"Url setting for {Type} is failed.");
                Log.Info(LogTag, $"manifest url : {_url}");
            }
        }

        public override void Init(string appId = null)
        {
            base.Init(appId);

            SetChallengeDataCallback();
        }

        public override void Open()
        {
            var properties = GetJsonFromProperties(_properties);

            // Only a non-empty JSON string is sent to the session; base.Open runs either way.
            if (properties.Length != 0)
            {
                DRMManagerAPI.SetData(DRMSession, "json_string", Marshal.StringToHGlobalAnsi(properties)).ThrowIfFailed(this, $"{Type} open is failed.");
            }

            base.Open();
        }

        public override void AddProperty(string propertyName, object propertyValue)
        {
            PrivilegeChecker();

            // Dictionary.Add throws ArgumentException for a name that is already present, so
            // changing a value needs RemoveProperty first.
            _properties.Add(propertyName, propertyValue);
        }

        public override bool RemoveProperty(string propertyName)
        {
            PrivilegeChecker();

            return _properties.Remove(propertyName);
        }

        public override void InstallLicense(string license)
        {
            PrivilegeChecker();

            if (license == null)
            {
                throw new ArgumentNullException("need to pass valid license string");
            }

            // param1 points to an ANSI copy of the license, and param2 carries license.Length as a
            // pointer-sized integer.
            DRMManagerAPI.SetDataParam data = new DRMManagerAPI.SetDataParam
            {
                param1 = Marshal.StringToHGlobalAnsi(license),
                param2 = new IntPtr(license.Length)
            };

            // SetData receives a pointer to the struct, so the struct is copied into an unmanaged
            // block that the finally clause frees whether or not SetData throws.
            IntPtr dataPointer = Marshal.AllocHGlobal(Marshal.SizeOf(data));
            Marshal.StructureToPtr(data, dataPointer, false);

            try
            {
                 DRMManagerAPI.SetData(DRMSession, "install_license", dataPointer).ThrowIfFailed(this, $"InstallLicense for {Type} is failed.");
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                Marshal.FreeHGlobal(dataPointer);
            }
        }

        internal override void ProcessInitiator(string preLicense)
        {
            DRMManagerAPI.SetData(DRMSession, "ProcessInitiator", Marshal.StringToHGlobalAnsi(preLicense)).ThrowIfFailed(this, $"ProcessInitiator for {Type} is failed.");
        }

        internal override void UpdatePSSHDataCallback(int initType, IntPtr psshData, int length)
        {
            DRMManagerAPI.SetDataParam data = new DRMManagerAPI.SetDataParam
            {
                param1 = psshData,
                param2 = new IntPtr(length)
            };

            // The PSSH bytes are copied into a managed array so they can be written as base64 to
            // the error log if the update fails.
            byte[] pssh = new byte[length];
            Marshal.Copy(psshData, pssh, 0, length);

            string encodedPssh = Convert.ToBase64String(pssh);

            IntPtr dataPointer = Marshal.AllocHGlobal(Marshal.SizeOf(data));
            Marshal.StructureToPtr(data, dataPointer, false);

            try
            {
                DRMManagerAPI.SetData(DRMSession, "update_pssh_data", dataPointer).ThrowIfFailed(this, $"UpdatePSSHDataCallback for {Type} is failed.");
            }
            catch (Exception e)
            {
                Log.Error(LogTag, $"PSSH Data : {Convert.ToBase64String(pssh)}");
                throw e;
            }
            finally
            {
                Marshal.FreeHGlobal(dataPointer);
            }
        }

        private void SetChallengeDataCallback()
        {
            // The delegate is kept in a field because native code holds only its function pointer;
            // without that reference the garbage collector could reclaim it while the session can
            // still call it.
            _challengeDataCallback = (challengeData, length, userData) =>
            {
                Log.Info(LogTag, $"challengeData length : {length}, challengeData : {challengeData}");

                // Encodes the first length bytes of the challenge's ASCII form; for example,
                // challenge "abc" with length 3 gives "YWJj".
                string challenceDataEncoded = Convert.ToBase64String(Encoding.ASCII.GetBytes(challengeData), 0, length);

                OnLicenseRequsted(new DRMLicenseRequestEventArgs(Type, challenceDataEncoded));

                return 0;
            };

            DRMManagerAPI.SetDataParam data = new DRMManagerAPI.SetDataParam
            {
                param1 = Marshal.GetFunctionPointerForDelegate(_challengeDataCallback)
            };

            IntPtr dataPointer = Marshal.AllocHGlobal(Marshal.SizeOf(data));
            Marshal.StructureToPtr(data, dataPointer, false);

            DRMManagerAPI.SetData(DRMSession, "challenge_data_callback", dataPointer);

            // The block is freed as soon as SetData returns; the function pointer it carried stays
            // valid only while _challengeDataCallback is alive.
            Marshal.FreeHGlobal(dataPointer);
        }

        private delegate int ChallengeDataCallback(string challengeData, int length, IntPtr userData = default(IntPtr));

        private string _url = null;
        private Dictionary<string, object> _properties;
        private ChallengeDataCallback _challengeDataCallback;
    }
}
