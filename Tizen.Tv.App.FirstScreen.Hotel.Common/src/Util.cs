/*
 * Reads and writes line-based cache files and copies files, reporting success as a bool instead of
 * throwing; every failure is logged. A read that fails for lack of permission, or a failed write,
 * deletes the file through TryToDelete, which swallows its own errors so cleanup cannot throw to
 * the caller.
 */
using System;
using System.IO;
using System.Collections.Generic;
using Tizen.Tv.App.FirstScreen.Common;

namespace Tizen.Tv.App.FirstScreen.Hotel.Common
{
    public class Util
    {
        public static bool ReadCacheFile(string filePath, out string[] compList)
        {
            bool isSuccess = false;
            // compList stays null unless the whole file was read; an empty file gives an empty
            // array and success.
            compList = null;
            var listRead = new List<string>();
            try
            {
                FileInfo file = new FileInfo(filePath);
                using (FileStream stream = file.Open(FileMode.Open))
                {
                    using (StreamReader reader = new StreamReader(stream))
                    {
                        while (reader.EndOfStream != true)
                        {
                            var line = reader.ReadLine();
                            listRead.Add(line);
                        }
                    }
                }
                compList = listRead.ToArray();

                isSuccess = true;
            }
            catch (global::System.Security.SecurityException e)
            {
                Logger.Exception(e);
                TryToDelete(filePath);
            }
            catch (UnauthorizedAccessException e)
            {
                Logger.Exception(e);
                TryToDelete(filePath);
            }
            catch (FileNotFoundException e)
            {
                // A missing file is logged at debug level only and is not deleted.
                Logger.Debug("MESSAGE:" + e.Message);
            }
            catch (Exception e)
            {
                Logger.Exception(e);
            }
            return isSuccess;
        }

        public static bool WriteCacheFile(string filePath, string[] compList)
        {
            try
            {
                FileInfo file = new FileInfo(filePath);

                // FileMode.Create truncates an existing file; a null compList throws inside the
                // try, so the file is deleted and false is returned.
                using (FileStream stream = file.Open(FileMode.Create))
                {
                    using (StreamWriter writer = new StreamWriter(stream))
                    {
                        foreach (var line in compList)
                        {
                            writer.WriteLine(line);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Logger.Exception(e);
                TryToDelete(filePath);
                return false;
            }
            return true;
        }

        public static bool CopyFile(string from, string to)
        {
            Logger.Info(string.Format("copy from : {0}", from));
            if (!File.Exists(from))
            {
                Logger.Error("File Not Exist");
                return false;
            }

            try
            {
                FileInfo inputInfo = new FileInfo(from);
                FileInfo info = new FileInfo(to);
                // Creates the destination directory chain if it is missing; CopyTo then overwrites
                // any existing target.
                info.Directory.Create();

                inputInfo.CopyTo(to, true);
            }
            catch (Exception e)
            {
                Logger.Exception(e);
                return false;
            }
            return true;
        }

        private static void TryToDelete(string filepath)
        {
            try
            {
                Logger.Debug(string.Format("Try to Delete : [{0}]", filepath));
                FileInfo info = new FileInfo(filepath);
                info.Delete();
            }
            catch (Exception e)
            {
                Logger.Exception(e);
            }
        }
    }
}
