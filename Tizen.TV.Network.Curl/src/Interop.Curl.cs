/*
 * Declares the P/Invoke entry points into the native libVDCurl.so.0 library that the Curl wrappers
 * call. Initialize and Deinitialize bracket use of the library: CurlManagerImpl calls the first
 * from its constructor and the second from Dispose. Each getter takes StringBuilder buffers that
 * the caller allocates. The marshaler passes them as writable native buffers sized by their
 * Capacity, and the native side fills them. Every getter returns an int status that CurlManager
 * reads: a positive value is success, while zero and negative values become exceptions.
 */
using System.Runtime.InteropServices;
using System.Text;

internal static partial class Interop
{
    internal static class Libraries
    {
        /// <summary>
        /// Name of the shared object, resolved at the first call to any import below; if it cannot
        /// be loaded, that call throws DllNotFoundException.
        /// </summary>
        public const string vdcurlFilePath = "libVDCurl.so.0";
    }

    internal static partial class Curl
    {
        [DllImport(Libraries.vdcurlFilePath, EntryPoint = "initialize_vdcurl")]
        internal static extern void Initialize();

        [DllImport(Libraries.vdcurlFilePath, EntryPoint = "deinitialize_vdcurl")]
        internal static extern void Deinitialize();

        /// <summary>
        /// The key and value strings are marshaled in, and the result is written into querystring,
        /// which CurlManager sizes to 1024 characters.
        /// </summary>
        [DllImport(Libraries.vdcurlFilePath, EntryPoint = "get_querystring")]
        internal static extern int GetQueryString(string key, string value, StringBuilder querystring);

        /// <summary>
        /// Only uri is written by the native side; resourcelist and querystring are input strings.
        /// </summary>
        [DllImport(Libraries.vdcurlFilePath, EntryPoint = "get_uri")]
        internal static extern int GetUri(string resourcelist, string querystring, StringBuilder uri);

        [DllImport(Libraries.vdcurlFilePath, EntryPoint = "get_smart_tv_client")]
        internal static extern int GetSmartTVClient(StringBuilder key, StringBuilder value);

        [DllImport(Libraries.vdcurlFilePath, EntryPoint = "get_model_name")]
        internal static extern int GetModelName(StringBuilder key, StringBuilder value);

        [DllImport(Libraries.vdcurlFilePath, EntryPoint = "get_local_settings")]
        internal static extern int GetLocalSettings(StringBuilder key, StringBuilder value);

        [DllImport(Libraries.vdcurlFilePath, EntryPoint = "get_firmware_version")]
        internal static extern int GetFirmwareVersion(StringBuilder key, StringBuilder value);

        [DllImport(Libraries.vdcurlFilePath, EntryPoint = "get_version")]
        internal static extern int GetVersion(StringBuilder key, StringBuilder value);

        [DllImport(Libraries.vdcurlFilePath, EntryPoint = "get_product_type")]
        internal static extern int GetProductType(StringBuilder key, StringBuilder value);

        [DllImport(Libraries.vdcurlFilePath, EntryPoint = "get_country_code")]
        internal static extern int GetCountyCode(StringBuilder key, StringBuilder value);

        [DllImport(Libraries.vdcurlFilePath, EntryPoint = "get_model_id")]
        internal static extern int GetModelId(StringBuilder key, StringBuilder value);

        [DllImport(Libraries.vdcurlFilePath, EntryPoint = "get_firm_code")]
        internal static extern int GetFirmcode(StringBuilder key, StringBuilder value);

        [DllImport(Libraries.vdcurlFilePath, EntryPoint = "get_info_link_firm_code")]
        internal static extern int GetInfoLinkFirmcode(StringBuilder key, StringBuilder value);

        [DllImport(Libraries.vdcurlFilePath, EntryPoint = "get_atoken_value")]
        internal static extern int GetATokenValue(StringBuilder key, StringBuilder value);

        [DllImport(Libraries.vdcurlFilePath, EntryPoint = "get_user_token_value")]
        internal static extern int GetUserTokenValue(StringBuilder key, StringBuilder value);

        /// <summary>
        /// Unlike the other getters, this one has no buffer: the native side writes an int straight
        /// into the caller's variable.
        /// </summary>
        [DllImport(Libraries.vdcurlFilePath, EntryPoint = "get_duid_agreement")]
        internal static extern int GetDUIDAgreement(ref int value);

        [DllImport(Libraries.vdcurlFilePath, EntryPoint = "get_duid_value")]
        internal static extern int GetDUIDValue(StringBuilder key, StringBuilder value);

        [DllImport(Libraries.vdcurlFilePath, EntryPoint = "get_psid_value")]
        internal static extern int GetPSIDValue(StringBuilder key, StringBuilder value);

        /// <summary>
        /// Takes a single output buffer and no key buffer; CurlManager gives it 255 characters.
        /// </summary>
        [DllImport(Libraries.vdcurlFilePath, EntryPoint = "get_lang_code_query")]
        internal static extern int GetLangCodeQuery(StringBuilder value);
    }
}
