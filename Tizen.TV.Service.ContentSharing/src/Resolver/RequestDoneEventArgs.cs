using System;
using System.Collections.Generic;

namespace Tizen.TV.Service.ContentSharing.Resolver
{
    /// <summary>
    /// This event is invoked when all operations processed.
    /// </summary>
    [Serializable]
    public sealed class RequestDoneEventArgs
    {
        /// <summary>
        /// Request ID that is matched with requestID you passed at the function.
        /// </summary>
        public string RequestID { get; set; }
        /// <summary>
        /// The result of request
        /// </summary>
        public bool Result { get; set; }
        /// <summary>
        /// Type of request.
        /// </summary>
        public RequestType EventType { get; set; }
        /// <summary>
        /// These are the list of keys to retrieve the data from content list.
        /// </summary>
        public List<string> ContentInfoKeyList { get; set; }
        /// <summary>
        /// The data that processed by the request
        /// </summary>
        public Dictionary<string, List<string>> ContentInfoList { get; set; }
        /// <summary>
        /// The information of error
        /// </summary>
        public ResponseInfo ResponseInfo { get; set; }
        /// <summary>
        /// For internal use only.
        /// </summary>
        [NonSerialized]
        public object InternalParam = null;
    }
}
