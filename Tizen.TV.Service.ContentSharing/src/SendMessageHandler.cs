/*
 * Parameterless callback type; no message or result is passed to it.
 */
namespace Tizen.TV.Service.ContentSharing
{
    internal delegate void SendMessageHandler();
}
