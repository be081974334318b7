/*
 * Wraps a newly generated GUID string as a request identifier, which ToString hands back as plain
 * text.
 */
using System;

namespace Tizen.TV.Service.ContentSharing
{
    /// <summary>
    /// This represents the requestID of session
    /// </summary>
    internal sealed class RequestID
    {
        /// <summary>
        /// Starts as null, so ToString on an instance created with new rather than NewRequestID
        /// returns null.
        /// </summary>
        private string ID { get; set; } = null;

        /// <summary>
        /// Create request ID
        /// </summary>
        /// <returns>The request ID</returns>
        public static RequestID NewRequestID(string sessionID)
        {
            RequestID requestID = new RequestID();
            // Every call yields a fresh GUID in hyphenated form.
            requestID.ID = Guid.NewGuid().ToString();
            return requestID;
        }

        /// <summary>
        /// To string
        /// </summary>
        public override string ToString()
        {
            return ID;
        }
    }
}
