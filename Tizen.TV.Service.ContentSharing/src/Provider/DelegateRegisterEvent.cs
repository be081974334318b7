namespace Tizen.TV.Service.ContentSharing.Provider
{
    using System;

    /// <summary>
    /// Delegate function for registering event.
    /// </summary>
    public delegate void DelegateRegisterEvent(string eventType, IContentProvider provider);
}
