// Stands in for the TV platform: the connection error codes (negated errno values and the platform's own codes).
namespace Tizen.Network.Connection
{
    public enum ConnectionError
    {
        None = 0,
        InvalidParameter = -22,         // EINVAL
        PermissionDenied = -13,         // EACCES
        NotSupported = -1073741822,
    }
}
