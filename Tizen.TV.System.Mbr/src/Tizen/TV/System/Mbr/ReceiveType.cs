/*
 * Gives the two registration kinds, app and service, the fixed values 1 and 2.
 */
namespace Tizen.TV.System.Mbr
{
    public enum ReceiveType
    {
        AppRegisterMBREvent = 1,
        ServiceRegisterMBREvent = 2
    }
}
