namespace Tizen.TV.Service.ContentSharing.Provider
{
    /// <summary>
    /// This has the helper functions that should be registered on Provider lifecycle function.
    /// </summary>
    public class ProviderHelper
    {
        /// <summary>
        /// BasicHelper
        /// </summary>
        public BasicHelper Basic;

        /// <summary>
        /// EventHelper
        /// </summary>
        public EventHelper Event;

        /// <summary>
        /// This is the basic helper functions that supports basic functionalities like retrieve application information and get a location of user's data directory.
        /// </summary>
        public class BasicHelper
        {
            /// <summary>
            /// Data path
            /// </summary>
            public string DataPath;
            /// <summary>
            /// Get path information
            /// </summary>
            public DelegateGetPathInfo GetPathInfo;
        }

        /// <summary>
        /// This is the event helper functions that supports event communication.
        /// </summary>
        public class EventHelper
        {
            /// <summary>
            /// Register event callback function
            /// </summary>
            public DelegateRegisterEvent Register;
            /// <summary>
            /// Unregister event callback function
            /// </summary>
            public DelegateUnregisterEvent Unregister;
        }
    }
}
