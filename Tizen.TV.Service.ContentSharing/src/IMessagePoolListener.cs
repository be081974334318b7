/*
 * Callback for a completed message, identified by its type and its request ID.
 */
namespace Tizen.TV.Service.ContentSharing
{
    internal interface IMessagePoolListener
    {
        void MessageReceivedDoneHandler(string messageType, string requestID, string message);
    }
}
