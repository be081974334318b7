namespace Tizen.TV.Service.ContentSharing.Provider
{
    /// <summary>
    /// Delegate function for unregistering event.
    /// </summary>
    public delegate void DelegateUnregisterEvent(string eventType, IContentProvider provider);
}
