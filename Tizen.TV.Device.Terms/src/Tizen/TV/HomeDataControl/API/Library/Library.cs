/*
 * Names the native service library that the P/Invoke declarations load.
 */
namespace Tizen.TV.HomeDataControl.API.Library
{
    internal class Library
    {
        public const string TermssAPI = "libcapi-homedatacontrol-service.so";
    }
}
