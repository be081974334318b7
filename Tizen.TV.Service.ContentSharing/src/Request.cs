using System;

namespace Tizen.TV.Service.ContentSharing
{
    /// <summary>
    /// A request sent to the content-sharing framework: its ID keys the request's done event and its response info.
    /// </summary>
    public sealed class Request
    {
        public string ID { get; private set; }

        public static Request NewRequest()
        {
            return new Request { ID = Guid.NewGuid().ToString() };
        }
    }
}
