namespace Tizen.TV.Service.ContentSharing.Provider
{
    /// <summary>
    /// A caller passes an existing manager by reference and gets false on failure.
    /// </summary>
    public interface IContentProviderFactory
    {
        /// <summary>
        /// Gets content provider.
        /// </summary>
        /// <param name="cpvm">The output argument in reference of ContentProviderVersionManager.</param>
        /// <return>true on success or false on failure.</return>
        bool GetContentProvider(ref IContentProviderVersionManager cpvm);
    }
}
