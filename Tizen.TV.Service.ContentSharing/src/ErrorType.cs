/*
 * Error categories; Unknown is 0, so it is the default value.
 */
namespace Tizen.TV.Service.ContentSharing
{
    public enum ErrorType
    {
        Unknown = 0,
        ContentProvider,
        TimeOut,
        Exception,
        Network
    }
}
