using System;
using System.IO;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;
using Tizen.TV.Security.Privilege;

namespace Tizen.TV.Multimedia
{
    /// <summary>
    /// Represent DRM manager to handle DRM session for creating DRM files
    /// </summary>
    /// <since_tizen> 5 </since_tizen>
    public partial class DRMManager : IDisposable
    {
        internal static readonly string LogTag = "DMGR_CS";
        /// <summary>
        /// When set, every privilege check returns at once. It is static, so it affects all
        /// DRMManager instances together.
        /// </summary>
        private static bool isTestCaseOnly = false;
        private delegate void DRMOpenErrorCallback(DMGRRet error, string message, IntPtr userData = default(IntPtr));
        private DRMOpenErrorCallback _drmOpenErrorCallback;
        /// <summary>
        /// DRMOpenErrorOccurred event is raised when DRMManager open is failed.
        /// </summary>
        /// <since_tizen> 5 </since_tizen>
        /// <example>
        /// <code>
        /// _playreadyDRM.DRMOpenErrorOccurred += OnDRMOpenErrorOccurred;
        /// </code>
        /// </example>
        public event EventHandler<DRMOpenErrorEventArgs> DRMOpenErrorOccurred;
        /// <summary>
        /// LicenseRequested event is raised when DRM license is requested
        /// </summary>
        /// <since_tizen> 5 </since_tizen>
        /// <example>
        /// <code>
        /// _playreadyDRM.LicenseRequested += OnLicenseRequested;
        /// </code>
        /// </example>
        public event EventHandler<DRMLicenseRequestEventArgs> LicenseRequested
        {
            // Subscribing and unsubscribing both need the DRM privilege; the handlers are stored
            // in the private LicenseRequestedPriv event.
            add
            {
                PrivilegeChecker();
                LicenseRequestedPriv += value;
            }
            remove
            {
                PrivilegeChecker();
                LicenseRequestedPriv -= value;
            }
        }
        private event EventHandler<DRMLicenseRequestEventArgs> LicenseRequestedPriv;


        private IntPtr _drmSession = IntPtr.Zero;
        private string _appId = null;

        internal DRMManager()
        {
            // The delegate is kept in a field so it stays alive while native code holds the
            // function pointer registered in Open.
            _drmOpenErrorCallback = new DRMOpenErrorCallback((error, message, userData) =>
            {
                Log.Error(LogTag, string.Format("drm open error callback is raised. error type : {0}, error message : {1}", error.ToString(), message));
                EventHandler<DRMOpenErrorEventArgs> handler = DRMOpenErrorOccurred;
                if (handler != null)
                {
                    // If an app subscribes to DRMOpenErrorOccurred, open errors are reported
                    // through the event. Otherwise they dispose this manager and are logged on the
                    // native callback thread.
                    handler(this, new DRMOpenErrorEventArgs(Type, message));
                } else
                {
                    try
                    {
                        error.ThrowIfFailed(this, message);
                    }
                    catch (Exception e)
                    {
                        Log.Error(LogTag, $"drm open error is not handled. ex : {e.Message}");
                    }
                }
            });
        }

        /// <summary>
        /// Creates the correct object instance of DRMManager-derived class based on DRMType.
        /// </summary>
        /// <since_tizen> 5 </since_tizen>
        /// <example>
        /// <code>
        /// _playreadyDRM = DRMManager.CreateDRMManager(DRMType.Playready);
        /// </code>
        /// </example>
        public static DRMManager CreateDRMManager(DRMType type)
        {
            // On this build every type throws, so no DRMManager instance can be created through
            // this factory.
            throw new PlatformNotSupportedException("DRM is not supported on emulator, please refer to the API reference");
        }

        /// <summary>
        /// DRM type of DRMManager.
        /// </summary>
        /// <since_tizen> 5 </since_tizen>
        /// <example>
        /// <code>
        /// Tizen.Log.Info("SampleProgram", "DRMType : " + _playreadyDRM.Type);
        /// </code>
        /// </example>
        public virtual DRMType Type { get; }

        /// <summary>
        /// Media URL 
        /// </summary>
        /// <since_tizen> 5 </since_tizen>
        /// <example>
        /// <code>
        /// _playreadyDRM.Url = "sampleInfo.Url";
        /// </code>
        /// </example>
        public virtual string Url { get; set; }

        /// <summary>
        /// DRM content application 
        /// </summary>
        /// <since_tizen> 5 </since_tizen>
        public string AppId
        {
            get
            {
                PrivilegeChecker();
                return _appId;
            }
            private set
            {
                PrivilegeChecker();
                _appId = value ?? throw new ArgumentNullException(nameof(value));
                Log.Info(LogTag, string.Format("Application Id : {0}", _appId));
            }
        }

        internal virtual string AppSession { get; set; }

        /// <summary>
        /// DRM Session 
        /// </summary>
        /// <since_tizen> 5 </since_tizen>
        protected IntPtr DRMSession
        {
            get
            {
                return _drmSession;
            }
            private set
            {
                // A zero handle means session creation failed. The manager is disposed and
                // InvalidOperationException is thrown, and _drmSession keeps its earlier value.
                if (value.Equals(IntPtr.Zero))
                {
                    DMGRRet.DM_ERROR_INVALID_PARAM.ThrowIfFailed(this, $"To create drm session for {Type} is failed.");
                }

                _drmSession = value;
            }
        }

        /// <summary>
        /// Init for DRM session
        /// </summary>
        /// <since_tizen> 5 </since_tizen>
        /// <param name="appId">Content Application id</param>
        public virtual void Init(string appId = null)
        {
            PrivilegeChecker();
            // A null appId is replaced with a fixed default name, so the AppId setter's null check
            // never fires from this path.
            if (appId == null) appId = "csdrmmanager-application";
            AppId = appId;
            // Type is virtual and is read here, so a derived class must report its DRM type before
            // Init runs.
            DRMSession = Interop.DRMManagerAPI.CreateDRMSession(Type, AppId);
        }

        /// <summary>
        /// Open the DRM Session.
        /// </summary>
        /// <since_tizen> 5 </since_tizen>
        public virtual void Open()
        {
            // The error callback is registered before "Initialize" so that failures during opening
            // can be delivered to it.
            PrivilegeChecker();
            Interop.DRMManagerAPI.SetDataParam param = new Interop.DRMManagerAPI.SetDataParam
            {
                param1 = Marshal.GetFunctionPointerForDelegate(_drmOpenErrorCallback)
            };
            IntPtr ptr = Marshal.AllocHGlobal(Marshal.SizeOf(param));
            Marshal.StructureToPtr(param, ptr, false);
            Interop.DRMManagerAPI.SetData(_drmSession, "error_event_callback", ptr);
            // The parameter block is freed right after SetData returns, so the native side must
            // copy it during the call. The result of this SetData call is not checked.
            Marshal.FreeHGlobal(ptr);

            ((DMGRRet)Interop.DRMManagerAPI.SetData(_drmSession, "Initialize", IntPtr.Zero))
                .ThrowIfFailed(this, $"{Type} open is failed.");
        }

        /// <summary>
        /// Add a property and its value, which can have different datatype. (should) Overwrite the property if it alreay exists.
        /// </summary>
        /// <param name="propertyName"> Property name to add</param>
        /// <param name="propertyValue">Property value to add
        ///                    <list type="bullet">
        ///                        <item>
        ///                            <description><b>"drm_memory_tee"</b>: This property says whether the drm content is decrypted inside secure memory (TEE)</description>
        ///                        </item>
        ///                        <item>
        ///                            <description><b>"keep_initiator_alive"</b>: This property is only supported by playready. If this attribute is set to 1, then even when Closed() function has come, it will not termiate the drm session (playready drm). The drm session will be terminated only wnen its number of reference is equal to 0 (zero). Apps should take care of it by themself to terminate the drm session </description>
        ///                        </item>
        ///                        <item>
        ///                            <description><b>"allow_export_stream"</b>: This property is only supported by vermatrix. This attribute is set to SecurityLevel for vermatrix</description>
        ///                        </item>
        ///                        <item>
        ///                            <description><b>"allvow_export_frame"</b>: This property is only supported by vermatrix. This attribute is set to Multi_Session_Enabled, it's used for Multi session of Vermatrix for OTT DRM</description>
        ///                        </item>
        ///                    </list>
        /// </param>
        /// <example>
        /// <code>
        /// AddProperty("drm_memory_tee", false);
        /// </code>
        /// </example>
        public virtual void AddProperty(string propertyName, object propertyValue)
        {
            Log.Info(LogTag, "AddProperty is used only for Playready/Vermatrix case.");
        }

        /// <summary>
        /// Remove the property (for playready and vermatrix only)
        /// </summary>
        /// <param name="propertyName">Property name</param>
        /// <example>
        /// <code>
        /// RemoveProperty("drm_memory_tee");
        /// </code>
        /// </example>
        public virtual bool RemoveProperty(string propertyName)
        {
            Log.Info(LogTag, "RemoveProperty is used only for Playready/Vermatrix case.");
            return false;
        }

        /// <summary>
        /// Install license (playready and widevine modular only).
        /// </summary>
        /// <param name="license">It must be formatted according to the guide of the DRM license case.</param>
        /// <example>
        /// <code>
        /// InstallLicense("sampleInfo.License");
        /// </code>
        /// </example>
        public virtual void InstallLicense(string license)
        {
            Log.Info(LogTag, "InstallLicense is used only for Playready/WidevineModular case.");
        }

        /// <summary>
        /// Install a clear key (ClearKey only).
        /// </summary>
        /// <param name="clearKey">Clear key string which is service login to install</param>
        public virtual void InstallClearKey(string clearKey)
        {
            Log.Info(LogTag, "InstallClearKey is used only for ClearKey case.");
        }

        internal virtual void ProcessInitiator(string preLicense)
        {
            Log.Info(LogTag, "ProcessInitiator is used only for Playready case.");
        }

        internal virtual string GetUID()
        {
            Log.Info(LogTag, "GetUID is used only for Verimatrix case.");
            return string.Empty;
        }

        internal virtual void SetWidevineAppSession()
        {
        }

        internal virtual void SetWidevineDataType()
        {
        }

        /// <summary>
        /// Close the DRM Session.
        /// </summary>
        /// <since_tizen> 5 </since_tizen>
        public void Close()
        {
            // "Finalize" runs before the session is released. If it fails, the manager is disposed
            // and the release step never runs.
            PrivilegeChecker();
            ((DMGRRet)Interop.DRMManagerAPI.SetData(_drmSession, "Finalize", IntPtr.Zero))
                .ThrowIfFailed(this, $"{Type} close is failed.");

            ((DMGRRet)Interop.DRMManagerAPI.ReleaseDRMSession(_drmSession))
                .ThrowIfFailed(this, $"{Type} close is failed.");
        }

        internal void OnLicenseRequsted(DRMLicenseRequestEventArgs e)
        {
            LicenseRequestedPriv?.Invoke(this, e);
        }

        internal int GetDRMHandle()
        {
            IntPtr val = IntPtr.Zero;
            Interop.DRMManagerAPI.GetData(_drmSession, "drm_handle", out val);
            return val.ToInt32();
        }

        /// <summary>
        /// Returns the result of the native wait. The block holding the session is freed in every
        /// case, including when the wait throws.
        /// </summary>
        internal bool WaitForGetrightsCompleteCallback(out int drmHandle, uint len, IntPtr psshdata)
        {
            Interop.DRMManagerAPI.SetDataParam param = new Interop.DRMManagerAPI.SetDataParam
            {
                param2 = _drmSession,
            };
            IntPtr ptr = Marshal.AllocHGlobal(Marshal.SizeOf(param));
            try
            {
                Marshal.StructureToPtr(param, ptr, false);
                return Interop.DRMManagerAPI.WaitForGetrightsCompleteCallback(out drmHandle, len, psshdata, ptr);
            }
            finally
            {
                Marshal.FreeHGlobal(ptr);
            }
        }

        internal virtual void UpdatePSSHDataCallback(int initType, IntPtr psshData, int length)
        {
            Log.Info(LogTag, "UpdatePSSHDataCallback is used only for Playready case.");
        }

        internal string GetJsonFromProperties (Dictionary<string, object> properties)
        {
            // An empty dictionary yields an empty string, not "{}".
            if (properties.Count == 0)
            {
                return string.Empty;
            }

            StringBuilder sb = new StringBuilder();
            sb.Append('{');
            foreach (var property in properties)
            {
                sb.Append('"');
                sb.Append(property.Key);
                if (property.Value is string)
                {
                    sb.Append("\":\"");
                }
                else
                {
                    sb.Append("\":");
                }

                // Every value is lowercased, so true becomes true and the string "ABC" becomes
                // "abc". Keys and string values are not escaped, and a null value throws.
                sb.Append(property.Value.ToString().ToLower());

                if (property.Value is string)
                {
                    sb.Append('"');
                }

                sb.Append(",");
            }

            // This removes the trailing comma. For example, {a:1, b:"X"} produces {"a":1,"b":"x"}.
            sb.Remove(sb.Length - 1, 1);
            sb.Append('}');

            string json = sb.ToString();
            Log.Info(LogTag, $"properties json string : {json}");
            return json;
        }

        internal static void EnablePreviledgeChecker()
        {
            isTestCaseOnly = false;
        }

        internal static void DisablePreviledgeChecker()
        {
            isTestCaseOnly = true;
        }

        internal static void PrivilegeChecker()
        {
            if (isTestCaseOnly)
            {
                return;
            }

            string smack_label;
            string client = "";
            string uid;
            string privilege = "http://developer.quavilor.com/privilege/drmplay";

            // Every call initializes Cynara and finishes it in the finally block, so no Cynara
            // state lasts between checks.
            if (Cynara.CynaraInitialize(false) != 0)
            {
                throw new InvalidOperationException("Can't initialize Cynara");
            }

            smack_label = File.ReadAllText("/proc/self/attr/current");
            uid = Cynara.GetUid();
            Log.Info(LogTag, $"uid : {uid}");

            try
            {
                // Only a result of 2 counts as granted. Any other result, or any exception,
                // including a failed check, is rethrown as InvalidOperationException.
                if (Cynara.CynaraCheck(smack_label, client, uid, privilege) != 2)
                    throw new MethodAccessException("http://tizen.org/privilege/account.write");
            }
            catch (Exception e)
            {
                Log.Error(LogTag, $"CynaraCheck has failed. ex : {e.Message}");
                throw new InvalidOperationException(e.Message);
            }
            finally
            {
                Cynara.CynaraFinish();
            }
        }
    }
}
