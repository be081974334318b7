/*
 * Message categories; None is 0, so unset values default to None.
 */
namespace Tizen.TV.Service.ContentSharing
{
    public enum MessageType
    {
        None = 0,
        Request,
        ContentProviderEvent,
        ResponseInfo,
        ContentSharingFrameworkEvent
    }
}
