/*
 * Builds absolute filesystem paths for the app's config files, writable cache data and images, by
 * joining fixed directory roots with caller-supplied file names and logging each image path it
 * returns. Most roots are computed once when the class is first used, from the directory of the
 * running entry assembly or a fixed writable base. The three sibling-package image roots are
 * different: each is looked up through ApplicationInfo on its getter's first call, then cached in
 * a static field and reused.
 */
using System.Reflection;
using System.IO;
using Tizen.Applications;

namespace Tizen.TV.UB.Extension
{
    /// <summary>
    /// class to get executable/shared/resource path from Universal Browse UG
    /// </summary>
    public class UBResourceManager
    {
        /// <summary>
        /// Every relative root below depends on this assembly's location, so the paths follow
        /// wherever the host executable is installed.
        /// </summary>
        private static Assembly entry = Assembly.GetEntryAssembly();
        private static string exeDir = Path.GetDirectoryName(entry.Location);

        /// <summary>
        /// The ".." segments are left in the string, so an exeDir of "/opt/app/bin" yields
        /// "/opt/app/bin/../shared/res/config/".
        /// </summary>
        private static string configPath = exeDir + "/../shared/res/config/";
        private static string sharedPath = exeDir + "/../shared/res/images/1080/";
        /// <summary>
        /// Null means the root has not been resolved yet; each of these three is filled by its
        /// getter on first call.
        /// </summary>
        private static string tvShowSharedPath = null;
        private static string movieSharedPath = null;
        private static string sportsSharedPath = null;

        /// <summary>
        /// This is a fixed absolute path, not derived from exeDir, so the cache location does not
        /// move with the executable.
        /// </summary>
        private static string RWBaseDir = "/home/owner/apps_rw/com.quavilor.tv.UniversalBrowse";
        private static string cacheDataPath = RWBaseDir + "/data/";

        /// <summary>
        /// get the exe path of Universal Browse UG
        /// </summary>
        /// <returns> exe path </returns>
        public static string GetAppExePath()
        {
            return exeDir;
        }

        /// <summary>
        /// get commom resource image path
        /// </summary>
        /// <param name="partialPath">the image name</param>
        /// <returns>common image absolute path</returns>
        public static string GetCommonImagePath(string partialPath)
        {
            string path = "/usr/share/resources/image/";
            // The name is appended with no separator check, so "icon.png" gives
            // "/usr/share/resources/image/icon.png".
            path = path + (partialPath);
            UBFLogger.Log("###############" + path);

            return path;
        }

        public static string GetConfigPath()
        {
            return configPath;
        }

        public static string GetCacheDataPath()
        {
            return cacheDataPath;
        }


        /// <summary>
        /// get shared resource image path
        /// </summary>
        /// <param name="partialPath">the image name</param>
        /// <returns>shared image absolute path</returns>
        public static string GetSharedImagePath(string partialPath = "")
        {
            // With the default empty argument the caller gets the shared image directory itself,
            // ending in a slash.
            string path = sharedPath + partialPath;
            UBFLogger.Log("###############" + path);
            return path;
        }

        public static string GetTVShowSharedImagePath(string partialPath = "")
        {
            // The package is only looked up on the first call; later calls reuse the cached root
            // even if the package changes.
            if(tvShowSharedPath == null)
            {
               ApplicationInfo info = new ApplicationInfo("com.quavilor.tv.UBTVShow");
                // The suffix is appended directly to SharedResourcePath, so the result is a proper
                // subdirectory only when that path ends with a separator.
                tvShowSharedPath = (info.SharedResourcePath + "images/1080/");
            }
            string path = tvShowSharedPath + partialPath;
            UBFLogger.Log("###############" + path);
            return path;
        }

        public static string GetMovieSharedImagePath(string partialPath = "")
        {
            if (movieSharedPath == null)
            {
                ApplicationInfo info = new ApplicationInfo("com.quavilor.tv.UBMovies");
                movieSharedPath = (info.SharedResourcePath + "images/1080/");
            }
            string path = movieSharedPath + partialPath;
            UBFLogger.Log("###############" + path);
            return path;
        }

        public static string GetSportsSharedImagePath(string partialPath = "")
        {
            if(sportsSharedPath == null)
            {
                ApplicationInfo info = new ApplicationInfo("com.quavilor.tv.UBSports");
                sportsSharedPath = (info.SharedResourcePath + "images/1080/");
            }
            string path = sportsSharedPath + partialPath;
            UBFLogger.Log("###############" + path);
            return path;
        }
    }//end of UBResourceManager
}
