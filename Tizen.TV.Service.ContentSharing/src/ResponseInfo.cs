using System;

namespace Tizen.TV.Service.ContentSharing
{
    /// <summary>
    /// Why a request failed, and which: the framework's answer, or a time-out the resolver sets itself.
    /// </summary>
    [Serializable]
    public sealed class ResponseInfo
    {
        public string RequestID { get; set; }

        public string ErrorMessage { get; set; }

        public ErrorType ErrorType { get; set; } = ErrorType.Unknown;
    }
}
