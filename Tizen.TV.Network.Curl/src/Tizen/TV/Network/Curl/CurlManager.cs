/*
 * Exposes the native device getters as static methods that all run the same sequence. Each one
 * runs a privilege check, creates output StringBuilder buffers with a fixed capacity, calls into
 * the native library through the CurlManagerImpl singleton, and translates the returned status.
 * Constructing CurlPrivilegeCheck performs the check and throws MethodAccessException on denial,
 * so no native getter runs without the privilege. The first use of CurlManagerImpl.Instance
 * creates the singleton, whose constructor initializes the native library. A positive status means
 * success; zero and any negative value are turned into InvalidOperationException by
 * CurlErrorFactory.
 */
using System;
using System.IO;

using System.Text;

using Tizen.TV.Security.Privilege;

namespace Tizen.TV.Network.Curl
{
    /// <summary>
    /// Has no members besides its constructor: creating an instance is the check, and every caller
    /// discards the object right away.
    /// </summary>
    internal class CurlPrivilegeCheck
    {
        /// <summary>
        /// All work happens here. If the constructor returns, the process holds the privilege;
        /// otherwise MethodAccessException, or an exception from reading the label, has propagated
        /// to the caller.
        /// </summary>
        public CurlPrivilegeCheck()
        {
            string clientSmack = "";
            string uid = "";
            string sessionId = "";
            try
            {
                // A nonzero result from CynaraInitialize is only logged; the method still goes on
                // to read the label and run the check.
                int initRet = Cynara.CynaraInitialize(false);
                if (initRet != 0)
                {
                    Log.Info(Globals.LogTag, "Failed to initialize Cynara API");
                }

                // The process's own Smack security label is read from procfs and used as the
                // client identity. An I/O exception here is not one the catch below handles, so it
                // reaches the caller unchanged.
                clientSmack = File.ReadAllText("/proc/self/attr/current");
                uid = Cynara.GetUid();

                // Asks whether this label and user hold the platform privilege; the returned int
                // is compared against the allowed response below.
                int ret = Cynara.CynaraCheck(clientSmack, sessionId, uid, "http://tizen.org/privilege/internal/default/platform");
                // Anything other than the allowed response counts as denial, including an error
                // code from the check itself.
                if (ret == (int)eCynaraCheckResponseType.CYNARA_API_ACCESS_ALLOWED)
                {
                    Log.Info(Globals.LogTag, "Cynara Privilege Check success : App has privilege");
                }
                else
                {
                    Log.Info(Globals.LogTag, "Cynara Privilege Check success : App doesn't have privilege");
                    // A denial ends the public call here, before any buffer is created or any
                    // native getter runs.
                    throw new MethodAccessException("http://tizen.org/privilege/internal/default/platform");
                }
                Cynara.CynaraFinish();

            }
            catch (ObjectDisposedException)
            {
                // Only ObjectDisposedException is mapped to a denial; any other exception type
                // thrown by the Cynara calls passes through unchanged.
                Log.Info(Globals.LogTag, "Failed to initialize Cynara API : Failed to perform privilege check");
                // Privilege could not be verified, so access is denied.
                throw new MethodAccessException("http://tizen.org/privilege/internal/default/platform");
            }
        }
    }
    /// <summary>
    /// Provides basic http communication function supported in smarthub
    /// </summary>
    public static class CurlManager
    {
        /// <summary>
        /// Capacity given to every key and value buffer; the marshaler hands the native side a
        /// buffer of this many characters.
        /// </summary>
        private const int MaxKeyValueSize = 255;
        /// <summary>
        /// Larger capacity used for the query string and URI outputs of GetQueryString and GetUri.
        /// </summary>
        private const int MaxUriSize = 1024;

        /// <summary>
        /// Get http querystring
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        /// <param name="key">specific key for querystring</param>
        /// <param name="value">specific value for querystring</param>
        /// <param name="querystring">http querystring</param>
        public static void GetQueryString(string key, string value, out StringBuilder querystring)
        {
            // Runs first, so a caller without the privilege gets MethodAccessException before any
            // buffer is created or the native call is made.
            new CurlPrivilegeCheck();
            querystring = new StringBuilder();
            // Capacity must be set before the call, because the marshaler sizes the native output
            // buffer from it; here the native side gets room for 1024 characters.
            querystring.Capacity = MaxUriSize;
            // The singleton is created once, and its constructor calls the native initialize;
            // every later call from any getter reuses that same instance.
            int ret = CurlManagerImpl.Instance.GetQueryString(key, value, querystring);
            // Worked cases: a status of 5 returns normally, and 0 is forwarded as CurlError.None
            // and throws "None error occurred". A status of -22 is reported as NotInitialized, not
            // InvalidParameter, because this branch ignores which negative value came back.
            if (ret < 0)
            {
                Log.Error(Globals.LogTag, "vdcurl not initialized");
                CurlErrorFactory.ThrowCurlException((int)CurlError.NotInitialized);
            }
            else if (ret == 0)
            {
                // ret is 0 at this point, so the factory always reaches its None case.
                CurlErrorFactory.ThrowCurlException(ret);
            }
        }

        /// <summary>
        /// Get uri path with basic parameter
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        /// <param name="resourcelist">base resource path</param>
        /// <param name="querystring">http querystring</param>
        /// <param name="uri">base url path joined with uri</param>
        public static void GetUri(string resourcelist, string querystring, out StringBuilder uri)
        {
            // Same privilege-first order as GetQueryString; when the check fails, the exception
            // leaves before uri is assigned.
            new CurlPrivilegeCheck();
            uri = new StringBuilder();
            // The URI output gets the same 1024-character room as the query string.
            uri.Capacity = MaxUriSize;
            int ret = CurlManagerImpl.Instance.GetUri(resourcelist, querystring, uri);
            if (ret < 0)
            {
                Log.Error(Globals.LogTag, "vdcurl not initialized");
                // Every negative result is logged and reported as NotInitialized, whatever code
                // the native call actually returned.
                CurlErrorFactory.ThrowCurlException((int)CurlError.NotInitialized);
            }
            else if (ret == 0)
            {
                CurlErrorFactory.ThrowCurlException(ret);
            }
        }

        /// <summary>
        /// Get seequence_id for smart_tv_client
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        /// <param name="key">seq_no</param>
        /// <param name="value">seq_id</param>
        public static void GetSmartTVClient(out StringBuilder key, out StringBuilder value)
        {
           // The key/value getters from here on share this shape: both buffers get 255 characters,
           // and the native getter fills both of them.
           new CurlPrivilegeCheck();
           key = new StringBuilder();
           value = new StringBuilder();
           key.Capacity = MaxKeyValueSize;
           value.Capacity = MaxKeyValueSize;
           // A positive return is the only outcome that leaves the method without an exception.
           int ret = CurlManagerImpl.Instance.GetSmartTVClient(key, value);
           if (ret < 0)
           {
               Log.Error(Globals.LogTag, "vdcurl not initialized");
               CurlErrorFactory.ThrowCurlException((int)CurlError.NotInitialized);
           }
           else if (ret == 0)
           {
               CurlErrorFactory.ThrowCurlException(ret);
           }
        }

        /// <summary>
        /// Get model_name
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        /// <param name="key">model.name</param>
        /// <param name="value">model_name_value</param>
        public static void GetModelName(out StringBuilder key, out StringBuilder value)
        {
          // Each call creates fresh buffers, so a later call never overwrites the StringBuilder
          // objects a caller got from an earlier one.
          new CurlPrivilegeCheck();
          key = new StringBuilder();
          value = new StringBuilder();
          key.Capacity = MaxKeyValueSize;
          value.Capacity = MaxKeyValueSize;
          int ret = CurlManagerImpl.Instance.GetModelName(key, value);
          if (ret < 0)
          {
               Log.Error(Globals.LogTag, "vdcurl not initialized");
               CurlErrorFactory.ThrowCurlException((int)CurlError.NotInitialized);
          }
          else if (ret == 0)
          {
               CurlErrorFactory.ThrowCurlException(ret);
          }
        }

        /// <summary>
        /// Get local time zone
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        /// <param name="key">localTimeze</param>
        /// <param name="value">local_time_zone_value</param>
        public static void GetLocalSettings(out StringBuilder key, out StringBuilder value)
        {
            new CurlPrivilegeCheck();
            key = new StringBuilder();
            value = new StringBuilder();
            key.Capacity = MaxKeyValueSize;
            value.Capacity = MaxKeyValueSize;
            // The native call receives both 255-character buffers, so the key and value it can
            // return are bounded by that capacity.
            int ret = CurlManagerImpl.Instance.GetLocalSettings(key, value);
            if (ret < 0)
            {
                Log.Error(Globals.LogTag, "vdcurl not initialized");
                CurlErrorFactory.ThrowCurlException((int)CurlError.NotInitialized);
            }
            else if (ret == 0)
            {
                CurlErrorFactory.ThrowCurlException(ret);
            }
        }

        /// <summary>
        /// Get active firmwere version
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        /// <param name="key">firmware.activeVersion</param>
        /// <param name="value">activeVersion_value</param>
        public static void GetFirmwareVersion(out StringBuilder key, out StringBuilder value)
        {
            new CurlPrivilegeCheck();
            key = new StringBuilder();
            value = new StringBuilder();
            key.Capacity = MaxKeyValueSize;
            value.Capacity = MaxKeyValueSize;
            int ret = CurlManagerImpl.Instance.GetFirmwareVersion(key, value);
            // Only negative results are logged; a zero result throws without a log entry.
            if (ret < 0)
            {
                Log.Error(Globals.LogTag, "vdcurl not initialized");
                CurlErrorFactory.ThrowCurlException((int)CurlError.NotInitialized);
            }
            else if (ret == 0)
            {
                CurlErrorFactory.ThrowCurlException(ret);
            }
        }

        /// <summary>
        /// Get security version
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        /// <param name="key">security.version</param>
        /// <param name="value">version_value</param>
        public static void GetVersion(out StringBuilder key, out StringBuilder value)
        {
            new CurlPrivilegeCheck();
            key = new StringBuilder();
            value = new StringBuilder();
            key.Capacity = MaxKeyValueSize;
            value.Capacity = MaxKeyValueSize;
            // The method adds no parsing, so value holds exactly the characters the native side
            // wrote.
            int ret = CurlManagerImpl.Instance.GetVersion(key, value);
            if (ret < 0)
            {
                Log.Error(Globals.LogTag, "vdcurl not initialized");
                CurlErrorFactory.ThrowCurlException((int)CurlError.NotInitialized);
            }
            else if (ret == 0)
            {
                CurlErrorFactory.ThrowCurlException(ret);
            }
        }

        /// <summary>
        /// Get product type
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        /// <param name="key">productType</param>
        /// <param name="value">productType_value</param>
        public static void GetProductType(out StringBuilder key, out StringBuilder value)
        {
            new CurlPrivilegeCheck();
            key = new StringBuilder();
            value = new StringBuilder();
            key.Capacity = MaxKeyValueSize;
            value.Capacity = MaxKeyValueSize;
            // All getters share one singleton and so one native initialization; calling different
            // getters does not initialize the library again.
            int ret = CurlManagerImpl.Instance.GetProductType(key, value);
            if (ret < 0)
            {
                Log.Error(Globals.LogTag, "vdcurl not initialized");
                CurlErrorFactory.ThrowCurlException((int)CurlError.NotInitialized);
            }
            else if (ret == 0)
            {
                CurlErrorFactory.ThrowCurlException(ret);
            }
        }

        /// <summary>
        /// Get country code
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        /// <param name="key">countryCode</param>
        /// <param name="value">countryCode_value</param>
        public static void GetCountyCode(out StringBuilder key, out StringBuilder value)
        {
            new CurlPrivilegeCheck();
            key = new StringBuilder();
            value = new StringBuilder();
            key.Capacity = MaxKeyValueSize;
            value.Capacity = MaxKeyValueSize;
            // Forwarded unchanged to CurlManagerImpl.GetCountyCode, which calls the native
            // get_country_code entry.
            int ret = CurlManagerImpl.Instance.GetCountyCode(key, value);
            if (ret < 0)
            {
                Log.Error(Globals.LogTag, "vdcurl not initialized");
                CurlErrorFactory.ThrowCurlException((int)CurlError.NotInitialized);
            }
            else if (ret == 0)
            {
                CurlErrorFactory.ThrowCurlException(ret);
            }
        }

        /// <summary>
        /// Get model id
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        /// <param name="key">model.modelid</param>
        /// <param name="value">modelid_value</param>
        public static void GetModelId(out StringBuilder key, out StringBuilder value)
        {
            new CurlPrivilegeCheck();
            key = new StringBuilder();
            value = new StringBuilder();
            key.Capacity = MaxKeyValueSize;
            value.Capacity = MaxKeyValueSize;
            int ret = CurlManagerImpl.Instance.GetModelId(key, value);
            if (ret < 0)
            {
                // NotInitialized is -29359871, which CurlErrorFactory maps to the "TVCurl not
                // initialized" message.
                Log.Error(Globals.LogTag, "vdcurl not initialized");
                CurlErrorFactory.ThrowCurlException((int)CurlError.NotInitialized);
            }
            else if (ret == 0)
            {
                CurlErrorFactory.ThrowCurlException(ret);
            }
        }

        /// <summary>
        /// Get firmware code
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        /// <param name="key">firmwareVersionCode</param>
        /// <param name="value">firmwareVersionCode_value</param>
        public static void GetFirmcode(out StringBuilder key, out StringBuilder value)
        {
            new CurlPrivilegeCheck();
            key = new StringBuilder();
            value = new StringBuilder();
            key.Capacity = MaxKeyValueSize;
            value.Capacity = MaxKeyValueSize;
            // Firmware code and the InfoLink variant below are separate native entries, each with
            // its own buffers.
            int ret = CurlManagerImpl.Instance.GetFirmcode(key, value);
            if (ret < 0)
            {
                Log.Error(Globals.LogTag, "vdcurl not initialized");
                CurlErrorFactory.ThrowCurlException((int)CurlError.NotInitialized);
            }
            else if (ret == 0)
            {
                CurlErrorFactory.ThrowCurlException(ret);
            }
        }

        /// <summary>
        /// Get firmware code for InfoLink Specific ( currently applied to Tacos and lime ) else getFirmcode
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        /// <param name="key">(InfoLinkFirmcode)</param>
        /// <param name="value">infoLink_firmwareVersionCode_value</param>
        public static void GetInfoLinkFirmcodeout(out StringBuilder key, out StringBuilder value)
        {
            new CurlPrivilegeCheck();
            key = new StringBuilder();
            value = new StringBuilder();
            key.Capacity = MaxKeyValueSize;
            value.Capacity = MaxKeyValueSize;
            // The public name GetInfoLinkFirmcodeout maps to CurlManagerImpl.GetInfoLinkFirmcode
            // and the native get_info_link_firm_code entry.
            int ret = CurlManagerImpl.Instance.GetInfoLinkFirmcode(key, value);
            if (ret < 0)
            {
                Log.Error(Globals.LogTag, "vdcurl not initialized");
                CurlErrorFactory.ThrowCurlException((int)CurlError.NotInitialized);
            }
            else if (ret == 0)
            {
                CurlErrorFactory.ThrowCurlException(ret);
            }
        }

        /// <summary>
        /// Get atoken value
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        /// <param name="key">atoken</param>
        /// <param name="value">atokenValue</param>
        public static void GetATokenValue(out StringBuilder key, out StringBuilder value)
        {
            // As in every getter, the privilege check repeats on each call; no earlier result is
            // cached, because a new CurlPrivilegeCheck is built each time.
            new CurlPrivilegeCheck();
            key = new StringBuilder();
            value = new StringBuilder();
            key.Capacity = MaxKeyValueSize;
            value.Capacity = MaxKeyValueSize;
            int ret = CurlManagerImpl.Instance.GetATokenValue(key, value);
            if (ret < 0)
            {
                Log.Error(Globals.LogTag, "vdcurl not initialized");
                CurlErrorFactory.ThrowCurlException((int)CurlError.NotInitialized);
            }
            else if (ret == 0)
            {
                CurlErrorFactory.ThrowCurlException(ret);
            }
        }

        /// <summary>
        /// Get user token value
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        /// <param name="key">accessToken</param>
        /// <param name="value">userToken</param>
        public static void GetUserTokenValue(out StringBuilder key, out StringBuilder value)
        {
            new CurlPrivilegeCheck();
            key = new StringBuilder();
            value = new StringBuilder();
            key.Capacity = MaxKeyValueSize;
            value.Capacity = MaxKeyValueSize;
            int ret = CurlManagerImpl.Instance.GetUserTokenValue(key, value);
            if (ret < 0)
            {
                Log.Error(Globals.LogTag, "vdcurl not initialized");
                CurlErrorFactory.ThrowCurlException((int)CurlError.NotInitialized);
            }
            else if (ret == 0)
            {
                CurlErrorFactory.ThrowCurlException(ret);
            }
        }

        /// <summary>
        /// Get DUID agreement
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        /// <param name="value">dUIDAgreement</param>
        public static void GetDUIDAgreement(ref int value)
        {
            new CurlPrivilegeCheck();
            // No buffer here: value is passed by reference, so its incoming content reaches the
            // native side and the native result overwrites it on return. The same status rules
            // apply to the returned int.
            int ret = CurlManagerImpl.Instance.GetDUIDAgreement(ref value);
            if (ret < 0)
            {
                Log.Error(Globals.LogTag, "vdcurl not initialized");
                CurlErrorFactory.ThrowCurlException((int)CurlError.NotInitialized);
            }
            else if (ret == 0)
            {
                CurlErrorFactory.ThrowCurlException(ret);
            }
        }

        /// <summary>
        /// Get get_duid_value
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        /// <param name="key">user.duid</param>
        /// <param name="value">duid_value</param>
        public static void GetDUIDValue(out StringBuilder key, out StringBuilder value)
        {
            new CurlPrivilegeCheck();
            key = new StringBuilder();
            value = new StringBuilder();
            key.Capacity = MaxKeyValueSize;
            value.Capacity = MaxKeyValueSize;
            // Separate from GetDUIDAgreement: this getter returns through key and value buffers,
            // while the agreement comes back as an int.
            int ret = CurlManagerImpl.Instance.GetDUIDValue(key, value);
            if (ret < 0)
            {
                Log.Error(Globals.LogTag, "vdcurl not initialized");
                CurlErrorFactory.ThrowCurlException((int)CurlError.NotInitialized);
            }
            else if (ret == 0)
            {
                CurlErrorFactory.ThrowCurlException(ret);
            }
        }

        /// <summary>
        /// Get get_psid_value
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        /// <param name="key">user.PSID</param>
        /// <param name="value">psid_value</param>
        public static void GetPSIDValue(out StringBuilder key, out StringBuilder value)
        {
            new CurlPrivilegeCheck();
            key = new StringBuilder();
            value = new StringBuilder();
            key.Capacity = MaxKeyValueSize;
            value.Capacity = MaxKeyValueSize;
            // The status mapping is identical to GetDUIDValue above: positive returns, zero and
            // negative throw.
            int ret = CurlManagerImpl.Instance.GetPSIDValue(key, value);
            if (ret < 0)
            {
                Log.Error(Globals.LogTag, "vdcurl not initialized");
                CurlErrorFactory.ThrowCurlException((int)CurlError.NotInitialized);
            }
            else if (ret == 0)
            {
                CurlErrorFactory.ThrowCurlException(ret);
            }
        }

        /// <summary>
        /// Get lang code query for info
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        /// <param name="value">langCodeForInfo</param>
        public static void GetLangCodeQuery(out StringBuilder value)
        {
            new CurlPrivilegeCheck();
            value = new StringBuilder();
            // The only buffer here is sized like a key/value buffer, 255 characters, rather than
            // the 1024 used for URIs.
            value.Capacity = MaxKeyValueSize;
            int ret = CurlManagerImpl.Instance.GetLangCodeQuery(value);
            if (ret < 0)
            {
                Log.Error(Globals.LogTag, "vdcurl not initialized");
                CurlErrorFactory.ThrowCurlException((int)CurlError.NotInitialized);
            }
            else if (ret == 0)
            {
                // As in every getter, a zero status ends in the factory's None case and throws.
                CurlErrorFactory.ThrowCurlException(ret);
            }
        }
    }
}
