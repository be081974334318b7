using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Tizen.TV.Service.CoBA.Common
{
    /// <summary>
    /// <para> Class for parsing HTTP response of CoBA request. </para>
    /// </summary>
    /// <since_tizen> 3 </since_tizen>
    public partial class FSHttpRequest
    {
        /// <summary> Http Status code </summary>
        /// <since_tizen> 3 </since_tizen>
        public enum CoBAHttpStatusCode
        {
            /// <summary> [400] </summary>
            /// <since_tizen> 3 </since_tizen>
            BadRequest = 0
        }
        /// <summary>
        /// <para> Struct for HttpRequest. </para>
        /// <para> Parameter, Header and Body could be set. </para>
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        public class RequestData
        {
            /// <summary> key-value based http parameter</summary>
            /// <since_tizen> 3 </since_tizen>
            public Dictionary<string, string> Parameter { get; set; } = null;

            /// <summary> key-value based http header </summary>
            /// <since_tizen> 3 </since_tizen>
            public Dictionary<string, string> Header { get; set; } = null;

            /// <summary> http body (json format) </summary>
            /// <since_tizen> 3 </since_tizen>
            public string Body { get; set; } = null;
        }

        /// <summary>
        /// Applied to every request as the HttpWebRequest timeout; a request that takes longer
        /// fails, and the failure is caught and logged, giving a null result.
        /// </summary>
        private const int REQUEST_TIMEOUT_MS = 10000;

        ///<summary>
        ///Sets the data path used for caching http responses.
        /// This API should be called once for each PID.
        ///</summary>
        ///<since_tizen> 3 </since_tizen>
        public static void Initialize(string dataPath)
        {
            // Only sets the folder used to build the cache file path; the cache file is read and
            // written later, when requests are made. Until this runs, the folder part of the path
            // is empty.
            Singleton<ETagManager>.GetInstance().Initialize(dataPath);
        }

        ///<summary>
        ///Getting Info API
        ///</summary>
        ///<since_tizen> 3 </since_tizen>
        public async Task<string> GetHttpWebRequestData(string api, RequestData data = null)
        {
            // A missing RequestData is treated as an empty one, so the request is a plain GET with
            // no extra parameters or headers.
            if (data == null)
            {
                data = new RequestData();
            }

            return await _GetHttpWebRequestData(api, data);
        }
    }
}
