using MyContents.DiskCache;
using System.IO;

namespace MyContents.Musicplayer
{
    /// <summary>
    /// Disk cache of cover thumbnails keyed by media id, stored under the music player temp folder.
    /// </summary>
    public static class ThumbFolderUtil
    {
        /// <summary>
        /// Built from constants declared below; C# const fields are compile-time values, so the
        /// order of declaration does not matter here.
        /// </summary>
        private static DiskCache<string> diskCache = new DiskCache<string>(MUSIC_THUMB_BASE_PATH, percent);

        public const string MUSIC_THUMB_BASE_PATH = "/opt/usr/home/owner/share/mycontents_temp/app/musicplayer/";
        /// <summary>
        /// Handed to DiskCache as its size limit setting, as a percent.
        /// </summary>
        private const ulong percent = 50;

        /// <summary>
        /// Registers cb to run when the cache removes a file.
        /// </summary>
        public static void AddFileRemoveEventCallback(DiskCache.CacheRemoveCallback cb)
        {
            diskCache.FileRemoveEvent += new DiskCache.CacheRemoveCallback(cb);
        }


        public static string GetThumbnailBasePath()
        {
            // Creates the folder on first use so callers can write into it straight away.
            if (!Directory.Exists(MUSIC_THUMB_BASE_PATH))
                Directory.CreateDirectory(MUSIC_THUMB_BASE_PATH);
            return MUSIC_THUMB_BASE_PATH;
        }

        //从cache中获取文件路径
        public static string GetTumbnailFile(string mediaId)
        {
            Logger.E("GetTumbnailFile mediaId:" + mediaId);
            return diskCache.Get(mediaId);
        }

        //判断cache中是否存在文件
        public static bool ThumbnailFileExist(string mediaId)
        {
            Logger.E("ThumbnailFileExist mediaId:" + mediaId);
            bool ret = diskCache.IsExist(mediaId);
            Logger.E("ThumbnailFileExist ret:" + ret);
            return ret;
        }

        //将封面文件加入到cache
        public static bool Add(string mediaId, string thumbnailFile)
        {
            Logger.E("Add mediaId:" + mediaId + "  thumbnailFile:" + thumbnailFile);
            return diskCache.Add(mediaId, thumbnailFile);
        }

        //播放器内部估算可用空间
        public static ulong GetMyContentsAvailableSpace()
        {
            return diskCache.GetMyContentsAvailableSpace();
        }

    }
}
