/*
 * Builds resource folder paths from the app's install folder. That folder is worked out once from
 * the entry assembly's location and otherwise stays at the built-in default.
 */
using System;
namespace org.tizen.mycontents
{
    public static class ResourceController
    {
        private const string TZ_SYS_RO_APP = "/usr/apps/org.tizen.mycontents/res/";
        private static string MYCONTENTS_INSTALL_PATH = "/opt/usr/home/owner/apps_rw/org.tizen.mycontents/";
        private static bool isGetInstallPath = true;

        /// <summary>
        /// Keeps everything before the last "bin" in the entry assembly's folder. For a folder
        /// ending in /app/bin the result ends in /app/ with its slash, so "res/..." can be appended
        /// directly. A null or empty folder keeps the current value.
        /// </summary>
        private static void getInstallPath()
        {
            System.Reflection.Assembly clientAssembly = System.Reflection.Assembly.GetEntryAssembly();
            string dir = System.IO.Path.GetDirectoryName(clientAssembly.Location);
            if (dir != null && dir != "")
            {
                Logger.E("getInstallPath dir = " + dir);
                int index = dir.LastIndexOf("bin");
                string installPath = dir.Substring(0, index);
                Logger.E("getInstallPath installPath = " + installPath);
                MYCONTENTS_INSTALL_PATH = installPath;
            }
            else
            {
                Logger.E("dir is null");
            }
        }

        public static string GetBrowserImagePath()
        {
            // The first call to either getter resolves the install path and clears the flag; later
            // calls reuse the stored path.
            if (isGetInstallPath)
            {
                getInstallPath();
                isGetInstallPath = false;
            }
            string filePath = MYCONTENTS_INSTALL_PATH + "res/images/";
            return filePath;
        }

        public static string GetMusicPlayerImagePath()
        {
            if (isGetInstallPath)
            {
                getInstallPath();
                isGetInstallPath = false;
            }
            string filePath = MYCONTENTS_INSTALL_PATH + "res/musicplayer/";
            return filePath;
        }
    }
}
