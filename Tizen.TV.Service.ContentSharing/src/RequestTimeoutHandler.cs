/*
 * Callback that receives the ID and type of a request that timed out.
 */
namespace Tizen.TV.Service.ContentSharing
{
    internal delegate void RequestTimeoutHandler(string requestID, RequestType requestType);
}
