/*
 * Parameterless callback type; it passes no state, so handlers must read connection state
 * elsewhere.
 */
namespace Tizen.TV.Service.ContentSharing
{
    internal delegate void ConnectionStateHandler();
}
