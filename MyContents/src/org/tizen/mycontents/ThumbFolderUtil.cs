/*
 * Creates and removes thumbnail cache folders under one fixed base folder, using the integer vconf
 * key SMART_HUB_RESET as a reset flag. When a create method finds its folder already present and
 * the flag nonzero, it deletes the whole base tree, writes 0 back and re-creates the requested
 * folder. Creating a missing folder also writes 0. Ids are appended directly to the base path,
 * which already ends in a slash.
 */
using System;
using Tizen.Applications;
using System.IO;
using Tizen.TV.System;

namespace org.tizen.mycontents
{
    public static class ThumbFolderUtil {
        public const string THUMB_BASE_PATH = "/opt/usr/home/owner/share/mycontents_temp/app/";
        public const string SMART_HUB_RESET = "db/mycontents/reset";

        /// <summary>
        /// The delete is recursive, so every storage and none-cache folder under the base goes with
        /// it. Nothing happens when the base folder is missing.
        /// </summary>
        public static void RemoveThumbnailDir()
        {
            if (Directory.Exists(THUMB_BASE_PATH))
            {
                Logger.E("RemoveThumbnailDir");
                Directory.Delete(THUMB_BASE_PATH, true);
            }
        }

        public static void RemoveStorageIdDir(string storageId)
        {
            if (Directory.Exists(THUMB_BASE_PATH + storageId))
            {
                Directory.Delete(THUMB_BASE_PATH + storageId, true);
            }
        }

        /// <summary>
        /// Unlike the per-folder methods, this method has no try block, so an exception from the
        /// Directory or Vconf calls reaches the caller.
        /// </summary>
        public static void CreateThumbnailDir()
        {
            if (!Directory.Exists(THUMB_BASE_PATH))
            {
                Directory.CreateDirectory(THUMB_BASE_PATH);
                Vconf.SetInt(SMART_HUB_RESET, 0);
            }
            else
            {
                int value = 0;
                Vconf.GetInt(SMART_HUB_RESET, out value);
                Logger.E("db/mycontents/reset value: " + value);
                // Any nonzero value counts as a pending reset. Zero leaves the existing cache
                // untouched.
                if (value != 0)
                {
                    Logger.E("factory / smarthub reset remove all thumbnail cache files" );
                    RemoveThumbnailDir();
                    Vconf.SetInt(SMART_HUB_RESET, 0);
                    Logger.E("Create thumbnail cache folder again");
                    Directory.CreateDirectory(THUMB_BASE_PATH);
                }
            }
        }
        
        public static string GetThumbnailBasePath()
        {
            return THUMB_BASE_PATH;
        }

        public static string GetThumbnailNoneCachePath()
        {
            return THUMB_BASE_PATH + "nonecache/";
        }

        public static void RemoveThumbnailNoneCachePath()
        {
            if (Directory.Exists(THUMB_BASE_PATH + "nonecache/"))
            {
                Directory.Delete(THUMB_BASE_PATH + "nonecache/", true);
            }
        }

        /// <summary>
        /// The reset check runs only if this storage folder already exists. After a reset, the
        /// base folder and this storage folder are re-created. Exceptions are logged and swallowed,
        /// so the caller cannot tell whether the folder exists.
        /// </summary>
        public static void CreateThumbCacheFolder(string storageId)//creat thumbnails cache folder for each storage
        {
            /* reset vconf /db/mycontents/reset befor factory or smarthunb reset*/
            Logger.E(" CreateThumbCacheFolder  storageId: " + storageId);
            // When this storage folder is missing, creating it also clears the flag. A pending
            // reset is then dropped without wiping other storages' folders.
            try {
                if (!Directory.Exists(THUMB_BASE_PATH + storageId))
                {
                    Directory.CreateDirectory(THUMB_BASE_PATH + storageId);
                    Vconf.SetInt(SMART_HUB_RESET, 0);
                }
                else
                {
                    int value = 0;
                    Vconf.GetInt(SMART_HUB_RESET, out value);
                    Logger.E("db/mycontents/reset value: " + value);
                    if (value != 0)
                    {
                        Logger.E("factory / smarthub reset remove all thumbnail cache files");
                        RemoveThumbnailDir();
                        Vconf.SetInt(SMART_HUB_RESET, 0);
                        Logger.E("Create thumbnail cache folder again");
                        Directory.CreateDirectory(THUMB_BASE_PATH + storageId);
                    }
                }
            }
            catch (Exception e)
            {
                Logger.E("CreateThumbCacheFolder exception error:" + e.Message);
            }
        }

        public static void CreateThumbNoneCacheFolder(string foldId)//create thumbnails cache folder for content tranverse with none cache
        {
            /* reset vconf /db/mycontents/reset befor factory or smarthunb reset */
            Logger.E(" CreateThumbNoneCacheFolder  foldId: " + foldId);
            try {
                // foldId is appended to the base folder itself, not to the nonecache path. It goes
                // through the same reset check as a storage folder.
                if (!Directory.Exists(THUMB_BASE_PATH + foldId))
                {
                    Logger.E(" CreateThumbNoneCacheFolder  foldId is not existe ");
                    Directory.CreateDirectory(THUMB_BASE_PATH + foldId);
                    Vconf.SetInt(SMART_HUB_RESET, 0);
                }
                else
                {
                    int value = 0;
                    Vconf.GetInt(SMART_HUB_RESET, out value);
                    Logger.E("db/mycontents/reset value: " + value);
                    if (value != 0)
                    {
                        Logger.E("factory / smarthub reset remove all thumbnail cache files");
                        RemoveThumbnailDir();
                        Vconf.SetInt(SMART_HUB_RESET, 0);
                        Logger.E("Create thumbnail cache folder again");
                        Directory.CreateDirectory(THUMB_BASE_PATH + foldId);
                    }
                }
            }
            catch (Exception e)
            {
                Logger.E("CreateThumbNoneCacheFolder exception:" + e.Message);
            }
        }
    }
}
