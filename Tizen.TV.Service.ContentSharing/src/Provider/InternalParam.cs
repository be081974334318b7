/*
 * Internal parameter enum with a single member, UpdateCache, whose value is 0.
 */
namespace Tizen.TV.Service.ContentSharing.Provider
{
    public enum InternalParam
    {
        UpdateCache
    }
}
