/*
 * Callback that receives the key of a disk-cache entry being removed.
 */
namespace MyContents.DiskCache
{
	public delegate void CacheRemoveCallback(string key);
}
