/*
 * Connection lifecycle states, with separate not-ready states for user errors and device errors.
 */
namespace Tizen.TV.Service.ContentSharing
{
    internal enum ConnectionStateType
    {
        Start,
        Connected,
        NotConnected,
        NotReadyByUserError,
        NotReadyByDeviceError,
        Ready,
        Disposing
    }
}
