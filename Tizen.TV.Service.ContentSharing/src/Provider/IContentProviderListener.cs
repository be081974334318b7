namespace Tizen.TV.Service.ContentSharing.Provider
{
    /// <summary>
    /// IContentProviderListener is an Interface to receive the state of Content Provider.
    /// <remarks>An application must implements this interface, and call <see cref="IContentProvider.SetListener"/> function.
    /// Whenever the state changes, an application receives events from the Content Provider.</remarks>
    /// </summary>
    public interface IContentProviderListener
    {
        /// <summary>
        /// An event that occurs when there is a change in the Content Provider.
        /// </summary>
        /// <param name="e">ContentProviderEventArgs</param>
        /// <see cref="Resolver.ContentProviderEventArgs"/>
        void OnContentProviderChanged(Resolver.ContentProviderEventArgs e);
    }
}
