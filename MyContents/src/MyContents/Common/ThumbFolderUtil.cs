/*
 * Manages the on-disk thumbnail cache: one DiskCache keyed by media id, rooted at THUMB_BASE_PATH,
 * plus the folders under it. The folder-creation methods share one pattern. A missing folder is
 * created and the reset flag in vconf is cleared. If the folder exists and the flag is nonzero,
 * the whole base tree is wiped, the flag cleared and the folder recreated. Lookups, existence
 * checks and additions all go through the shared diskCache.
 */
using System;
using System.IO;
using Tizen.TV.System;
using Tizen.TV.Service.SAF;
using TextResources;
namespace MyContents.Common
{
public static class ThumbFolderUtil
{
	public const string SMART_HUB_RESET = "db/mycontents/reset";
	public const string THUMB_BASE_PATH = "/opt/usr/home/owner/share/mycontents_temp/app/";
	public const string MUSIC_THUMB_BASE_PATH = "/opt/usr/home/owner/share/mycontents_temp/app/musicplayer/";
	private const UInt64 percent = 50;
	/// <summary>
	/// Built at type initialization with the base path and the value 50, so it exists before any
	/// method of this class runs.
	/// </summary>
	private static DiskCache.DiskCache<string> diskCache = new DiskCache.DiskCache<string>(THUMB_BASE_PATH, percent);
    public static void RemoveThumbnailDir()
    {
            // The cache is cleared before the directory is deleted. The recursive delete removes
            // the whole tree, every storage subfolder and the nonecache folder included.
            if (Directory.Exists(THUMB_BASE_PATH) == true) {
				if(diskCache != null)
				diskCache.Clear();
                Logger.E("RemoveThumbnailDir");
                Directory.Delete(THUMB_BASE_PATH, true);
            }
    }

	public static void AddFileRemoveEventCallback(DiskCache.CacheRemoveCallback cb)
	{
		// Subscribes a delegate wrapping cb, so removal events raised by the cache reach the
		// caller.
		diskCache.FileRemoveEvent += cb.Invoke;
	}
	public static void CreateThumbnailBaseDir()
	{
		// A freshly created folder holds no old thumbnails, so a pending reset flag is simply
		// cleared. Unlike the two folder variants below, this method has no try block, so I/O
		// errors reach the caller.
		if (Directory.Exists(THUMB_BASE_PATH) == false) {
			Directory.CreateDirectory (THUMB_BASE_PATH);
            Vconf.SetInt(SMART_HUB_RESET,0);
			  if(diskCache == null)
			{
			    diskCache = new DiskCache.DiskCache<string>(THUMB_BASE_PATH,percent);
			}
		} 
		else 
		{
			int iResetValue = 0;
			Vconf.GetInt (SMART_HUB_RESET, out iResetValue);

			Logger.E ("db/mycontents/reset value: " + iResetValue);

			if (iResetValue != 0)
			{
				Logger.E ("factory / smarthub reset remove all thumbnail cache files");
				RemoveThumbnailDir ();
				Vconf.SetInt (SMART_HUB_RESET, 0);
				Logger.E ("Create thumbnail cache folder again");
				DirectoryInfo di = Directory.CreateDirectory (THUMB_BASE_PATH);
            }
		}
	}

        public static string GetThumbnailBasePath()
        {
            return THUMB_BASE_PATH;
        }

        public static string GetThumbnailNoneCachePath()
        {
            return "/opt/usr/home/owner/share/mycontents_temp/app/nonecache/";
        }
	/// <summary>
	/// Same reset handling as CreateThumbnailBaseDir, but existence is checked on the per-storage
	/// subfolder, and after a reset the subfolder is recreated with the base.
	/// </summary>
	public static void CreateThumbCacheFolder(string storageId)
	{	
		Logger.E(" CreateThumbCacheFolder  storageId: " + storageId);

		try{

			// Only the subfolder's existence is tested. If the base exists but this storage's
			// folder does not, the reset flag is cleared without wiping the other storages'
			// thumbnails. Errors are logged and swallowed.
			if (Directory.Exists(THUMB_BASE_PATH + storageId) == false)
			{
				 Directory.CreateDirectory (THUMB_BASE_PATH+storageId);
                 Vconf.SetInt(SMART_HUB_RESET,0);
				 if(diskCache == null)
				{
				    diskCache = new DiskCache.DiskCache<string>(THUMB_BASE_PATH,percent);
				}
			} else {
				int iResetValue = 0;
			    Vconf.GetInt (SMART_HUB_RESET, out iResetValue);

			    Logger.E ("db/mycontents/reset value: " + iResetValue);

			    if (iResetValue != 0)
			    {
				   Logger.E ("factory / smarthub reset remove all thumbnail cache files");
				   // Directory.CreateDirectory builds any missing parents, so the base folder
				   // deleted just above comes back together with the subfolder.
				   RemoveThumbnailDir ();
				   Vconf.SetInt (SMART_HUB_RESET, 0);
				   Logger.E ("Create thumbnail cache folder again");
				   DirectoryInfo di = Directory.CreateDirectory (THUMB_BASE_PATH+storageId);
            }
			}
		}
		catch(Exception e)
		{
			Logger.E("CreateThumbCacheFolder exception error:" + e.Message);
		}
	}

	public static void CreateThumbNoneCacheFolder(string foldId)
	{
		Logger.E(" CreateThumbNoneCacheFolder  foldId: " + foldId);
 		try{
	  
			// Follows the same flow as CreateThumbCacheFolder, with foldId as the subfolder under
			// the base path.
			if (Directory.Exists(THUMB_BASE_PATH+foldId) == false)
			{   
			    Logger.E(" CreateThumbNoneCacheFolder  foldId is not existe ");
				 Directory.CreateDirectory (THUMB_BASE_PATH+foldId);
                 Vconf.SetInt(SMART_HUB_RESET,0);
				 if(diskCache == null)
				{
				    diskCache = new DiskCache.DiskCache<string>(THUMB_BASE_PATH,percent);
				}
			} else {
				int iResetValue = 0;
			    Vconf.GetInt (SMART_HUB_RESET, out iResetValue);

			    Logger.E ("db/mycontents/reset value: " + iResetValue);

			    if (iResetValue != 0)
			    {
				   Logger.E ("factory / smarthub reset remove all thumbnail cache files");
				   RemoveThumbnailDir ();
				   Vconf.SetInt (SMART_HUB_RESET, 0);
				   Logger.E ("Create thumbnail cache folder again");
				   DirectoryInfo di = Directory.CreateDirectory (THUMB_BASE_PATH+foldId);
            }
			}
		}
		catch(Exception e)
		{
			Logger.E("CreateThumbNoneCacheFolder exception:" + e.Message);
		}
	}

       public static string GetTumbnailFile(string mediaId)
	   {
           Logger.E("GetTumbnailFile mediaId:" + mediaId );
           return diskCache.Get(mediaId);            
	   }

	   public static bool ThumbnailFileExist(string mediaId)
	   {
	     Logger.E("ThumbnailFileExist mediaId:" + mediaId );
	     bool ret = diskCache.IsExist(mediaId);
          Logger.E("ThumbnailFileExist ret:" + ret.ToString());
	     return ret;
	   }

       public static bool Add(string mediaId, string thumbnailFile)
	   {
           Logger.E("Add mediaId:" + mediaId + "  thumbnailFile:" + thumbnailFile);
           return diskCache.Add(mediaId, thumbnailFile);
	   }

       public static ulong GetMyContentsAvailableSpace()
	   {
           return diskCache.GetMyContentsAvailableSpace();
	   }
}
}
