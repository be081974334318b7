/*
 * Defines a source-type enumeration whose single member, the optical source, has the value 99.
 */
namespace Tizen.TV.System.Mbr
{
    public enum MbrSourceType
    {
        MbrSourceTypeOptical = 99
    }
}
