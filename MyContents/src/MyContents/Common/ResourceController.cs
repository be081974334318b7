/*
 * Resolves the app's install root once, lazily, and builds the image folder paths for the browser
 * and the music player under it.
 */
using System;
using System.IO;
using System.Reflection;

namespace MyContents.Common
{
public static class ResourceController
{
    private const string TZ_SYS_RO_APP = "/usr/apps/org.tizen.mycontents/res/";
    private static string MYCONTENTS_INSTALL_PATH = "/opt/usr/home/owner/apps_rw/org.tizen.mycontents/";
    private static bool isGetInstallPath = true;
	/// <summary>
	/// Takes the entry assembly's folder and cuts it at the last "bin", so "/x/y/bin" becomes
	/// "/x/y/". If there is no "bin" or the folder is empty, the default root stays.
	/// </summary>
	private static void getInstallPath()
	{
		Assembly currentAssembly = Assembly.GetEntryAssembly();
        string dir = Path.GetDirectoryName (currentAssembly.Location);

        if (dir != null && dir != "") {
            Logger.E("getInstallPath dir = " + dir);
            int index = dir.LastIndexOf ("bin");
            if(index < 0)
                return;
            string installPath = dir.Substring (0, index);
            Logger.E("getInstallPath installPath = " + installPath);
            MYCONTENTS_INSTALL_PATH = installPath;
        } else {
            Logger.E("dir is null");
        }

	}

    public static string GetBrowserImagePath()
    {
        // Both getters share this flag, so whichever runs first does the lookup, and every later
        // call reuses the stored root.
        if(isGetInstallPath)
        {
                getInstallPath();
            isGetInstallPath = false;
        }

        return MYCONTENTS_INSTALL_PATH + "res/images/";
    }

    public static string GetMusicPlayerImagePath()
    {
        if(isGetInstallPath)
        {
                getInstallPath();
            isGetInstallPath = false;
        }

        return MYCONTENTS_INSTALL_PATH + "res/musicplayer/";
    }
}
}
