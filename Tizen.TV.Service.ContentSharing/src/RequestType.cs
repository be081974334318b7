namespace Tizen.TV.Service.ContentSharing
{
    /// <summary>
    /// RequestType represents request how to work
    /// </summary>
    public enum RequestType
    {
        /// <summary>
        /// Insert of ContentSharing specifies the request to insert data into a content provider.
        /// </summary>
        Insert,

        /// <summary>
        /// Query of ContentSharing specifies the request to query data from a content provider.
        /// </summary>
        Query,

        /// <summary>
        /// Update of ContentSharing specifies the request to update data into a content provider.
        /// </summary>
        Update,

        /// <summary>
        /// Delete of ContentSharing specifies the request to delete data from a content provider.
        /// </summary>
        Delete,

        /// <summary>
        /// Refresh of ContentSharing specifies the request to refresh data of a content provider.
        /// </summary>
        Refresh,

        /// <summary>
        /// Connect of ContentSharing specifies the request to connect a content provider to ContentResolver.
        /// </summary>
        Connect,

        /// <summary>
        /// Disconnect of ContentSharing specifies the request to disconnect a content provider from ContentResolver.
        /// </summary>
        Disconnect,

        /// <summary>
        /// UserConfiguration of ContentSharing specifies the request to send user configurations to a content provider.
        /// </summary>
        UserConfiguration,

        /// <summary>
        /// RemoveRequest of ContentSharing specifies the request to remove a request by RequestID.
        /// </summary>
        RemoveRequest
    }
}
