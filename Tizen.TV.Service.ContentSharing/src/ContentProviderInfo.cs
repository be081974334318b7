using System;

namespace Tizen.TV.Service.ContentSharing
{
    /// <summary>
    /// A content provider the framework knows, as the framework lists it.
    /// </summary>
    [Serializable]
    public sealed class ContentProviderInfo
    {
        public string ID { get; set; }

        public string Name { get; set; }

        public string BasePath { get; set; }

        public string Description { get; set; }
    }
}
