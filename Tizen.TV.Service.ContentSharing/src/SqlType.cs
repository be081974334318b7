/*
 * SQL operation kinds, in the same order and with the same values as the first five RequestType
 * members.
 */
namespace Tizen.TV.Service.ContentSharing
{
    public enum SqlType
    {
        Insert,
        Query,
        Update,
        Delete,
        Refresh
    }
}
