/*
 * Gives a fixed base folder for player thumbnails and creates it when it is first asked for.
 * RemoveThumbnailDir deletes the file at path only if it exists, and does nothing otherwise.
 */
using Tizen.TV.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.NUI;
using System.IO;
namespace org.tizen.musicplayer
{
    static public class ThumbFolderUtil
    {        
        public const string THUMB_BASE_PATH = "/opt/usr/home/owner/share/mycontents_temp/app/musicplayer/";
        public static void RemoveThumbnailDir(string path)
        {
            if (File.Exists(path))
            {
                File.Delete(path);
            }
        }
        public static string GetThumbnailBasePath()
        {
            if (!Directory.Exists(THUMB_BASE_PATH))
            {
                Directory.CreateDirectory(THUMB_BASE_PATH);
            }
            return THUMB_BASE_PATH;
        }
    }
}
