/*
 * Thin wrappers over System.IO for the disk cache: existence checks, deletions that do nothing
 * when the target is absent, and a size query in kilobytes.
 */
using System;
using System.IO;

namespace MyContents.DiskCache
{
    public static class FileHelper
    {
        public static bool FileExists(string path)
        {
            return File.Exists(path);
        }

        /// <summary>
        /// Returns the length divided by 1024 with integer truncation, so 1500 bytes gives 1 and
        /// 900 bytes gives 0; a file that cannot be read, a missing one included, gives 0 because
        /// the exception is caught and logged.
        /// </summary>
        public static long GetFileLenth(string path)
        {
            long size = 0;
            CacheLog.E("GetFileLenth start");
            FileInfo fi;
            try
            {
                fi = new FileInfo(path);
                size = fi.Length;
            }
            catch (Exception e)
            {
                 CacheLog.E(" GetFileLenth exception:" + e.Message);
             }
            fi = null;
            CacheLog.E("GetFileLenth end");
            return size / 1024;
        }

        public static bool DirExists(string path)
        {
            return Directory.Exists(path);
        }

        public static void CreateDirIfNotExists(string path)
        {
            if (!DirExists(path))
            {
                Directory.CreateDirectory(path);
            }
        }

        public static void DeleteFile(string path)
        {
            if (FileExists(path))
            {
                File.Delete(path);
            }
        }

        /// <summary>
        /// Deletes files first, then recurses into subdirectories, so each directory is empty by
        /// the time the non-recursive Directory.Delete runs.
        /// </summary>
        public static void DeletePath(string path)
        {
            if (DirExists(path))
            {
                foreach (String fileName in Directory.GetFiles(path))
                {
                    File.Delete(fileName);
                }
                foreach (String directory in Directory.GetDirectories(path))
                {
                    DeletePath(directory);
                }
                Directory.Delete(path);
            }
        }
    }
}
