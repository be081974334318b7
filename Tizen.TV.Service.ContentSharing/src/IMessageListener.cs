/*
 * Receives incoming messages either as a Bundle or as separate type and body strings, and passes
 * provider state events on to the app.
 */
namespace Tizen.TV.Service.ContentSharing
{
    using Tizen.Applications;
    using Tizen.TV.Service.ContentSharing.Resolver;

    internal interface IMessageListener
    {
        void OnMessageReceived(Bundle message);
        void OnMessageReceived(string messageType, string message);
        void NotifyStateToApp(ContentProviderEventArgs args);
    }
}
