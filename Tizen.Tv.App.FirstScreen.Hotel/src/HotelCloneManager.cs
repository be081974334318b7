/*
 * Copies hotel launcher data to and from a fixed clone directory and records clone state in
 * configuration. Backup copies the whole launcher data folder into the clone directory and the
 * home app data folder into its "hotel/" subfolder. Restore copies back only the hotel setting
 * layer cache, empties the launcher app cache file, restores the "hotel/" tree and pushes its
 * preview data into the content database. A successful Restore stores "OTVRestore" under
 * CloneResult, which CheckCloneRestoring reads later. AutoInitialize copies the saved app layer
 * cache files once, guarded by the AutoInitializeDone flag.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Tizen.TV.Service.ContentService;

namespace Tizen.Tv.App.FirstScreen.Hotel
{
    public class HotelCloneManager
    {
        /// <summary>
        /// Writes a clone backup into path, which must equal CLONE_DIRECTORY exactly. Any other
        /// string, including one that differs only by a trailing slash, is logged and gives false
        /// before anything is copied.
        /// </summary>
        public static bool Backup(string path)
        {
            try
            {
                if (path != Common.DEF.CLONE_DIRECTORY)
                {
                    throw new Exception($"path missmatching {path}");
                }
            }
            catch (Exception e)
            {
                FirstScreen.Common.Logger.Exception(e);
                return false;
            }

            // Both steps run before their results are combined, so a failed launcher-data copy
            // does not skip the home app copy. The result is true only when both succeed.
            bool core = BackupCSFSData(path);
            bool hotel = BackupHomeViewData(path);
            if(core && hotel)
            {
                FirstScreen.Common.Logger.Info("Backup Done");
                return true;
            }
            
            return false;
        }

        /// <summary>
        /// Restores from path under the same exact-match rule on CLONE_DIRECTORY as Backup.
        /// </summary>
        public static bool Restore(string path)
        {
            try
            {
                if(path != Common.DEF.CLONE_DIRECTORY)
                {
                    throw new Exception($"path missmatching {path}");
                }
            }
            catch(Exception e)
            {
                FirstScreen.Common.Logger.Exception(e);
                return false;
            }

            // Both restore steps run whatever the first one returns.
            bool core = RestoreCSFSData(path);
            bool hotel = RestoreHomeViewData(path);
            if (!(core && hotel))
            {
                FirstScreen.Common.Logger.Info("Restore false " + hotel);
                return false;
            }

            // This marker is what CheckCloneRestoring tests for, and it is written only after both
            // restore steps succeed.
            FirstScreen.Common.Wrapper.Config.ConfigAdapter.GetInstance().SetConfigStr(
                FirstScreen.Common.Wrapper.Config.ConfigAdapter.EStrKey.CloneResult,
                "OTVRestore");
            FirstScreen.Common.Logger.Error("Restore Done");           
            return true;
        }

        /// <summary>
        /// The AutoInitializeDone flag is set only after the copy succeeds. A failed copy leaves
        /// the flag false, so the next call tries again, and once it is true every later call
        /// returns at once.
        /// </summary>
        public static void AutoInitialize()
        {
            bool autoInitializeDone = false;
            FirstScreen.Common.Wrapper.Config.ConfigAdapter.GetInstance().GetConfigBool(
                FirstScreen.Common.Wrapper.Config.ConfigAdapter.EBoolKey.AutoInitializeDone, out autoInitializeDone);
            if (autoInitializeDone)
            {
                FirstScreen.Common.Logger.Info("Already AutoInitializeDone");
                return;
            }

            if(RestoreCopyAppLayerCache(Common.DEF.CLONE_DIRECTORY) == false)
            {
                FirstScreen.Common.Logger.Error("AutoInitialize failed");
                return;
            }

            FirstScreen.Common.Wrapper.Config.ConfigAdapter.GetInstance().SetConfigBool(
                FirstScreen.Common.Wrapper.Config.ConfigAdapter.EBoolKey.AutoInitializeDone, true);
        }

        /// <summary>
        /// Copies the app layer cache (its ".1" and ".2" files) from path into the launcher's data folder; false when
        /// either copy fails.
        /// </summary>
        public static bool RestoreCopyAppLayerCache(string path)
        {
            bool copy = Common.Util.CopyFile(path + Common.DEF.APP_LAYER_CACHE + ".1", FirstScreen.Common.DB.PATH_DATA + Common.DEF.APP_LAYER_CACHE + ".1");
            // The &= form still performs the second copy when the first one fails; the result is
            // true only when both copies return true.
            copy &= Common.Util.CopyFile(path + Common.DEF.APP_LAYER_CACHE + ".2", FirstScreen.Common.DB.PATH_DATA + Common.DEF.APP_LAYER_CACHE + ".2");
            return copy;
        }

        /// <summary>
        /// Fills list with the lines of filename, in order. When the file is missing it returns
        /// false and leaves list untouched. Otherwise list is cleared first, so earlier contents
        /// are replaced, and an empty file yields an empty list and true.
        /// </summary>
        public static bool LoadAppLayerCache(string filename, ref List<string> list)
        {
            if (!FirstScreen.Common.Util.CSFile.Exists(filename))
            {
                FirstScreen.Common.Logger.Info("No clone backup file");
                return false;
            }
            
            list.Clear();
            using (FirstScreen.Common.Util.CSStreamReader streamReader =
                    new FirstScreen.Common.Util.CSStreamReader(filename))
            {
                while (!streamReader.EndOfStream())
                {
                    string app = streamReader.ReadLine();
                    list.Add(app);
                    FirstScreen.Common.Logger.Error(
                        $"LoadApps: {app}");
                }
            }
            return true;
        }

        /// <summary>
        /// Recursively copies every file and subfolder of orgPath into path. Destination names are
        /// built by plain concatenation, so path must end with "/"; subfolder paths get one
        /// appended here. A missing source folder counts as success. Copying stops at the first
        /// failed file or subfolder and returns false, leaving already copied files in place;
        /// exceptions are logged and also give false.
        /// </summary>
        static bool CopyDirectories(string orgPath, string path)
        {
            try
            {
                DirectoryInfo orgDir = new DirectoryInfo(orgPath);

                if (orgDir.Exists)
                {
                    // Files at this level are copied before recursing. For example, with orgPath
                    // "a/" holding file x and subfolder s, a/x goes to path + "x", then the
                    // recursion runs with "a/s/" and path + "s/".
                    foreach (FileInfo file in orgDir.GetFiles())
                    {
                        if(Common.Util.CopyFile(file.FullName, path + file.Name))
                        {
                            FirstScreen.Common.Logger.Debug($"Copy completed : {file.FullName}");
                        }
                        else
                        {
                            FirstScreen.Common.Logger.Info($"Copy failed : {file.FullName}");
                            return false;
                        }
                    }

                    foreach (DirectoryInfo subDir in orgDir.GetDirectories())
                    {
                        string orgDirPath = subDir.FullName + "/";
                        string copiedPath = path + subDir.Name + "/";
                        
                        if(CopyDirectories(orgDirPath, copiedPath))
                        {
                            FirstScreen.Common.Logger.Debug($"Copy completed : {orgDirPath} to {copiedPath}");
                        }
                        else
                        {
                            FirstScreen.Common.Logger.Info($"Copy failed : {orgDirPath} to {copiedPath}");
                            return false;
                        }
                    }
                }
            }
            catch(Exception e)
            {
                FirstScreen.Common.Logger.Exception(e);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Copies the home app data tree into path + "hotel/". A missing home app folder is only
        /// logged and still returns true, so Backup can succeed with no home data saved.
        /// </summary>
        static bool BackupHomeViewData(string path)
        {
            try
            {
                DirectoryInfo homeData = new DirectoryInfo(Common.DEF.HOME_APP_DATA_DIRECTORY);
                if (homeData.Exists)
                {
                    // copy home app data to backup directory
                    if (CopyDirectories(Common.DEF.HOME_APP_DATA_DIRECTORY, path + "hotel/"))
                    {
                        FirstScreen.Common.Logger.Debug("Home App data backup is done");
                    }
                    else
                    {
                        FirstScreen.Common.Logger.Info("Home App data backup is fail");
                        return false;
                    }
                }
                else
                {
                    FirstScreen.Common.Logger.Info("There is no backup directory");
                }
            }
            catch (Exception e)
            {
                FirstScreen.Common.Logger.Exception(e);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Restores the home app folder from path + "hotel/", creating the home folder first if
        /// needed. A missing backup folder is logged and is not an error.
        /// </summary>
        static bool RestoreHomeViewData(string path)
        {
            try
            {
                DirectoryInfo homeData = new DirectoryInfo(Common.DEF.HOME_APP_DATA_DIRECTORY);
                if (!homeData.Exists)
                {
                    homeData.Create();
                    FirstScreen.Common.Logger.Debug("Home App restoring directory is created");
                }

                DirectoryInfo restoreHome = new DirectoryInfo(path + "hotel/");
                if (restoreHome.Exists)
                {
                    // copy backup home app data to home app data directory
                    if (CopyDirectories(path + "hotel/", Common.DEF.HOME_APP_DATA_DIRECTORY))
                    {
                        FirstScreen.Common.Logger.Debug("Home App data restore is done");
                    }
                    else
                    {
                        FirstScreen.Common.Logger.Info("Home App data restore is failed");
                        return false;
                    }
                }
                else
                {
                    FirstScreen.Common.Logger.Info("There is no restoring directory");
                }
            }
            catch (Exception e)
            {
                FirstScreen.Common.Logger.Exception(e);
                return false;
            }

            // A false result from UpdatePreviewData leaves an empty cloning flag file in the home
            // app folder instead of failing the restore; only an error while creating that file
            // returns false. UpdatePreviewData returns true when its data file is missing, so the
            // flag appears only when the database call fails or reading throws.
            if (!UpdatePreviewData(path + "hotel/"))
            {
                try
                {
                    FileInfo file = new FileInfo(Common.DEF.HOME_APP_DATA_DIRECTORY + Common.DEF.HOME_APP_CLONING_FLAG_FILE);
                    file.Create().Dispose();
                    FirstScreen.Common.Logger.Info("HotelHome cloning flag is created");
                }
                catch (Exception e)
                {
                    FirstScreen.Common.Logger.Exception(e);
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Reads only the first line of HOME_APP_DATA_FILE under path and passes it, with a fixed
        /// second argument, to ContentDBAPI.SetPreviewMetadata. It returns false when that call
        /// returns false or an exception occurs; a missing file is only logged and returns true.
        /// </summary>
        public static bool UpdatePreviewData(string path)
        {
            string dataPath = path + Common.DEF.HOME_APP_DATA_FILE;
            FirstScreen.Common.Logger.Debug($"UpdatePreviewData : {dataPath}");
            try
            {
                //check file exits
                FileInfo previewData = new FileInfo(dataPath);
                if (previewData.Exists == true)
                {
                    using (FileStream stream = previewData.Open(FileMode.Open))
                    {
                        using (StreamReader reader = new StreamReader(stream))
                        {
                            string info = reader.ReadLine();
                            FirstScreen.Common.Logger.Debug("Restored PreviewData of Home App : " + info);
                            // get appid of hotelhome
                            if (ContentDBAPI.SetPreviewMetadata(info, "i0xI7jUvCY"))
                            {
                                FirstScreen.Common.Logger.Info("Set Preview DB result : true");
                            }
                            else
                            {
                                FirstScreen.Common.Logger.Error("Set Preview DB result : false");
                                return false;
                            }
                        }
                    }
                }
                else
                {
                    FirstScreen.Common.Logger.Info("Set Preview DB result : file not exist");
                }
            }
            catch (Exception e)
            {
                FirstScreen.Common.Logger.Exception(e);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Copies the entire launcher data folder into the root of path, so the clone directory
        /// mirrors PATH_DATA, including its layer cache files. A missing source folder is logged
        /// and returns true.
        /// </summary>
        static bool BackupCSFSData(string path)
        {
            try
            {
                DirectoryInfo csfsData = new DirectoryInfo(FirstScreen.Common.DB.PATH_DATA);
                if (csfsData.Exists)
                {
                    // copy csfs data to backup directory
                    if (CopyDirectories(FirstScreen.Common.DB.PATH_DATA, path))
                    {
                        FirstScreen.Common.Logger.Debug("CSFS App data backup is done");
                    }
                    else
                    {
                        FirstScreen.Common.Logger.Info("CSFS App data backup is fail");
                        return false;
                    }
                }
                else
                {
                    FirstScreen.Common.Logger.Info("There is no backup directory");
                }
            }
            catch (Exception e)
            {
                FirstScreen.Common.Logger.Exception(e);
                return false;
            }
            return true;
        }

        /// <summary>
        /// This is not the mirror of BackupCSFSData: of the saved launcher data, only
        /// HOTEL_SETTING_LAYER_CACHE is copied back. It returns false when path does not exist or
        /// that copy fails.
        /// </summary>
        static bool RestoreCSFSData(string path)
        {
            DirectoryInfo cacheDir = new DirectoryInfo(path);
            if (!cacheDir.Exists)
            {
                FirstScreen.Common.Logger.Error("There is no restoring directory");
                return false;
            }

            bool ret = Common.Util.CopyFile(
                path + Common.DEF.HOTEL_SETTING_LAYER_CACHE,
                FirstScreen.Common.DB.PATH_DATA + Common.DEF.HOTEL_SETTING_LAYER_CACHE);
            if (!ret)
            {
                FirstScreen.Common.Logger.Error($"HotelSettingCache copy Fail");
                return false;
            }

            // Opens a writer on the launcher's APP_LAYER_CACHE file and disposes it without
            // writing; the log calls this clearing the launcher app list. This method has no
            // try/catch, so an exception here passes through Restore to its caller.
            using (FirstScreen.Common.Util.CSStreamWriter streamWriter =
                    new FirstScreen.Common.Util.CSStreamWriter(
                        FirstScreen.Common.DB.PATH_DATA + Common.DEF.APP_LAYER_CACHE))
            {
                FirstScreen.Common.Logger.Info("Launcher AppList Clear");
            }
            
            return ret;
        }

        /// <summary>
        /// True only when CloneResult holds exactly "OTVRestore" (ordinal, case-sensitive), as set
        /// by a successful Restore. Null, blank or any other value gives false.
        /// </summary>
        public static bool CheckCloneRestoring()
        {
            string method = null;

            FirstScreen.Common.Wrapper.Config.ConfigAdapter.GetInstance().GetConfigStr(
                FirstScreen.Common.Wrapper.Config.ConfigAdapter.EStrKey.CloneResult, out method);
            if (!string.IsNullOrWhiteSpace(method) && method.Equals("OTVRestore"))
            {
                FirstScreen.Common.Logger.Info("Clone Restoring");
                return true;
            }

            return false;
        }

        /// <summary>
        /// True only when the HotelDataReset setting is on and the clone directory holds a file
        /// named exactly APP_LAYER_CACHE. RestoreCopyAppLayerCache reads the ".1" and ".2"
        /// variants, and this check does not test for those.
        /// </summary>
        public static bool CheckAutoIntializeEnabled()
        {
            bool enabled = false;
            FirstScreen.Common.Wrapper.Config.ConfigAdapter.GetInstance().GetConfigBool(
                FirstScreen.Common.Wrapper.Config.ConfigAdapter.EBoolKey.HotelDataReset, out enabled);
            if (!enabled)
            {
                FirstScreen.Common.Logger.Info("AutoInitialize Disabled");
                return false;
            }

            if (!FirstScreen.Common.Util.CSFile.Exists(Common.DEF.CLONE_DIRECTORY + Common.DEF.APP_LAYER_CACHE)) 
            {
                FirstScreen.Common.Logger.Info("No Clone Backup file");
                return false;
            }

            return true;
        }
    }
}
