namespace Tizen.TV.Service.ContentSharing.Provider
{
    /// <summary>
    /// ContentProviderVersionManager.
    /// </summary>
    public interface IContentProviderVersionManager
    {
        /// <summary>
        /// Adds a new agent created with Id and version.
        /// </summary>
        /// <param name="id">The internal created id.</param>
        /// <param name="agent">The input object of ContentProviderAgent.</param>
        /// <return>true on success or false on failure.</return>
        bool Add(string id, ContentProviderAgent agent);
    }
}
