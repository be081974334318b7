using System;
using System.Collections.Generic;

namespace Tizen.TV.Service.ContentSharing
{
    /// <summary>
    /// Who uses the framework: the app's package, the content provider it works with, the user's credentials for that
    /// provider, and how long a request may wait for its answer (milliseconds; -1 takes the resolver's default).
    /// </summary>
    [Serializable]
    public sealed class UserConfigurationInfo
    {
        public string PackageName { get; set; }

        public string ContentProviderID { get; set; }

        public Dictionary<string, string> UserCredentials { get; set; }

        public int RequestTimeout { get; set; } = -1;
    }
}
