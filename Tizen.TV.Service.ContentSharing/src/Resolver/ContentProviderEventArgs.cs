using System;
using System.Collections.Generic;

namespace Tizen.TV.Service.ContentSharing.Resolver
{
    /// <summary>
    /// This is the argument of Content Provider Events.
    /// </summary>
    [Serializable]
    public sealed class ContentProviderEventArgs
    {
        /// <summary>
        /// Content provider ID that is matched with content provider ID from which event sent.
        /// </summary>
        public string ID { get; set; }
        /// <summary>
        /// Content provider event tyoe
        /// </summary>
        public ContentProviderEventType EventType { get; set; }
        /// <summary>
        /// Parameters that are passed from the content provider.
        /// </summary>
        public Dictionary<string, string> Params { get; set; }
        /// <summary>
        /// Information about error.
        /// </summary>
        public ResponseInfo ErrorInfo { get; set; }
    }
}
