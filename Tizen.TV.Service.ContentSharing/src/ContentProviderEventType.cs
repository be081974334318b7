/*
 * Event kinds about content providers: connection, readiness, item changes, a full info listing,
 * and errors.
 */
namespace Tizen.TV.Service.ContentSharing
{
    public enum ContentProviderEventType
    {
        Connected,
        NotConnected,
        ReadyToUse,
        NotReadyToUse,
        Added,
        Removed,
        Updated,
        AllContentProviderInfo,
        Error
    }
}
