using System;
using System.Text;

namespace Tizen.TV.Network.Curl
{
    /// <summary>
    /// IsInitialized is set by the CurlManagerImpl constructor and cleared by its finalizer.
    /// </summary>
    internal static class Globals
    {
        internal const string LogTag = "Tizen.TV.Network.Curl";
        internal static bool IsInitialized = false;
    }

    /// <summary>
    /// Single process-wide wrapper over the native library. Every CurlManager call goes through
    /// Instance, so the library is initialized before any getter runs.
    /// </summary>
    internal class CurlManagerImpl : IDisposable
    {
        /// <summary>
        /// object for CurlManagerImpl
        /// </summary>
        private static readonly CurlManagerImpl _instance = new CurlManagerImpl();

        internal static CurlManagerImpl Instance
        {
            get
            {
                return _instance;
            }
        }

        /// <summary>
        /// Boolean variable for dispose operation
        /// </summary>
        private bool disposed = false;

        /// <summary>
        /// The default constructor
        /// </summary>
        private CurlManagerImpl()
        {
            Log.Info(Globals.LogTag, "calling vdcurl initialize");
            // The flag is set only after the native initialize has returned.
            Interop.Curl.Initialize();
            Globals.IsInitialized = true;
        }

        /// <summary>
        /// Finalizes an instance of the <see cref="CurlManagerImpl"/> class.
        /// </summary>
        ~CurlManagerImpl()
        {
            // Runs only if Dispose was never called, because Dispose suppresses finalization.
            Dispose(false);
            Globals.IsInitialized = false;
        }

        /// <summary>
        /// Dispose method
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            // Deinitialize has already run. Suppressing the finalizer keeps it from running again
            // on collection.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Dispose method with dispose boolean variable.
        /// </summary>
        /// <param name="disposing">True to release both managed and unmanaged resources;
        /// false to release only unmanaged resources.</param>
        private void Dispose(bool disposing)
        {
            // Guarantees the native deinitialize runs at most once per instance, whether reached
            // from Dispose or from the finalizer.
            if (disposed)
                return;

            // disposing is not consulted. There are no managed resources, so both paths release
            // the native state the same way.
            Interop.Curl.Deinitialize();
            disposed= true;
        }

        /// <summary>
        /// Get http querystring
        /// </summary>
        /// <param name="key">specific key for querystring</param>
        /// <param name="value">specific value for querystring</param>
        /// <param name="querystring">http querystring</param>
        internal int GetQueryString(string key, string value, StringBuilder querystring)
        {
            // Returns the native code unchanged. CurlManager decides how to interpret it.
            return Interop.Curl.GetQueryString(key, value, querystring);
        }

        /// <summary>
        /// Get uri path with basic parameter
        /// </summary>
        /// <param name="resourcelist">base resource path</param>
        /// <param name="querystring">http querystring</param>
        /// <param name="uri">base url path joined with uri</param>
        internal int GetUri(string resourcelist, string querystring, StringBuilder uri)
        {
            return Interop.Curl.GetUri(resourcelist, querystring, uri);
        }


        /// <summary>
        /// Get seequence_id for smart_tv_client
        /// </summary>
        /// <param name="key">seq_no</param>
        /// <param name="value">seq_id</param>
        internal int GetSmartTVClient(StringBuilder key, StringBuilder value)
        {
            return Interop.Curl.GetSmartTVClient(key, value);
        }


        /// <summary>
        /// Get model_name
        /// </summary>
        /// <param name="key">model.name</param>
        /// <param name="value">model_name_value</param>
        internal int GetModelName(StringBuilder key, StringBuilder value)
        {
            return Interop.Curl.GetModelName(key, value);
        }


        /// <summary>
        /// Get local time zone
        /// <param name="key">localTimeze</param>
        /// <param name="value">local_time_zone_value</param>
        /// </summary>
        internal int GetLocalSettings(StringBuilder key, StringBuilder value)
        {
            return Interop.Curl.GetLocalSettings(key, value);
        }


        /// <summary>
        /// Get active firmwere version
        /// <param name="key">firmware.activeVersion</param>
        /// <param name="value">activeVersion_value</param>
        /// </summary>
        internal int GetFirmwareVersion(StringBuilder key, StringBuilder value)
        {
            return Interop.Curl.GetFirmwareVersion(key, value);
        }


        /// <summary>
        /// Get security version
        /// <param name="key">security.version</param>
        /// <param name="value">version_value</param>
        /// </summary>
        internal int GetVersion(StringBuilder key, StringBuilder value)
        {
            return Interop.Curl.GetVersion(key, value);
        }


        /// <summary>
        /// Get product type
        /// <param name="key">productType</param>
        /// <param name="value">productType_value</param>
        /// </summary>
        internal int GetProductType(StringBuilder key, StringBuilder value)
        {
            return Interop.Curl.GetProductType(key, value);
        }


        /// <summary>
        /// Get country code
        /// <param name="key">countryCode</param>
        /// <param name="value">countryCode_value</param>
        /// </summary>
        internal int GetCountyCode(StringBuilder key, StringBuilder value)
        {
            return Interop.Curl.GetCountyCode(key, value);
        }


        /// <summary>
        /// Get model id
        /// <param name="key">model.modelid</param>
        /// <param name="value">modelid_value</param>
        /// </summary>
        internal int GetModelId(StringBuilder key, StringBuilder value)
        {
            return Interop.Curl.GetModelId(key, value);
        }


        /// <summary>
        /// Get firmware code
        /// <param name="key">firmwareVersionCode</param>
        /// <param name="value">firmwareVersionCode_value</param>
        /// </summary>
        internal int GetFirmcode(StringBuilder key, StringBuilder value)
        {
            return Interop.Curl.GetFirmcode(key, value);
        }


        /// <summary>
        /// Get firmware code for InfoLink Specific ( currently applied to Tacos and lime ) else getFirmcode
        /// <param name="key">(InfoLinkFirmcode)</param>
        /// <param name="value">infoLink_firmwareVersionCode_value</param>
        /// </summary>
        internal int GetInfoLinkFirmcode(StringBuilder key, StringBuilder value)
        {
            return Interop.Curl.GetInfoLinkFirmcode(key, value);
        }


        /// <summary>
        /// Get atoken value
        /// <param name="key">atoken</param>
        /// <param name="value">atokenValue</param>
        /// </summary>
        internal int GetATokenValue(StringBuilder key, StringBuilder value)
        {
            return Interop.Curl.GetATokenValue(key, value);
        }


        /// <summary>
        /// Get user token value
        /// <param name="key">accessToken</param>
        /// <param name="value">userToken</param>
        /// </summary>
        internal int GetUserTokenValue(StringBuilder key, StringBuilder value)
        {
            return Interop.Curl.GetUserTokenValue(key, value);
        }


        /// <summary>
        /// Get DUID agreement
        /// <param name="value">dUIDAgreement</param>
        /// </summary>
        internal int GetDUIDAgreement(ref int value)
        {
            // value goes by reference straight to native code, which writes the agreement into it.
            return Interop.Curl.GetDUIDAgreement(ref value);
        }


        /// <summary>
        /// Get get_duid_value
        /// <param name="key">user.duid</param>
        /// <param name="value">duid_value</param>
        /// </summary>
        internal int GetDUIDValue(StringBuilder key, StringBuilder value)
        {
            return Interop.Curl.GetDUIDValue(key, value);
        }


        /// <summary>
        /// Get get_psid_value
        /// <param name="key">user.PSID</param>
        /// <param name="value">psid_value</param>
        /// </summary>
        internal int GetPSIDValue(StringBuilder key, StringBuilder value)
        {
            return Interop.Curl.GetPSIDValue(key, value);
        }


        /// <summary>
        /// Get lang code query for info
        /// <param name="value">langCodeForInfo</param>
        /// </summary>
        internal int GetLangCodeQuery(StringBuilder value)
        {
            return Interop.Curl.GetLangCodeQuery(value);
        }
    }
}
