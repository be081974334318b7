/*
 * Resolves one process-wide resource directory from an installed package and hands it back to
 * callers building file paths. SetPath stores the directory in a static field, and Path reads it,
 * so SetPath must succeed first. Installed-package lookup goes through the Tizen application and
 * package managers.
 */
using Tizen.Applications;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.TV.Service.CoBA.Core
{
    internal class ResourceManager : Singleton<ResourceManager>
    {
        private const string RES_PKG_FILENAME = ".resourcePackageName";
        /// <summary>
        /// Static and initially empty, so Path throws until a SetPath call succeeds.
        /// </summary>
        private static string BASE_PATH = "";
        private ResourceManager() { }
        
        /// <summary>
        /// Sets the base to "&lt;package root&gt;/shared/res/", or to null when the package is
        /// missing or lookup fails, overwriting any earlier path.
        /// </summary>
        public void SetPath(string packageName)
        {
            using (CheckTime c = new CheckTime("SetResourePkgPath " + packageName))
            {
                // Starting at null means an uninstalled package or a thrown lookup both end up
                // storing null.
                string path = null;
                try
                {
                    ApplicationInfo pkgInfo = ApplicationManager.GetInstalledApplication(packageName);
                    if (pkgInfo != null)
                    {
                        FSLogger.Debug("[Resource] " + packageName + " is installed. (SharedResourcePath: " + pkgInfo.SharedResourcePath + ")");
                        Package pkg = PackageManager.GetPackage(packageName);
                        // For a package rooted at "R", this yields "R/shared/res/".
                        path = pkg.RootPath + "/shared/res/";
                    }
                    else
                    {
                        FSLogger.Error("[Resource] " + packageName + " is NOT installed.");
                    }
                }
                catch (global::System.Exception ex)
                {
                    FSLogger.Error("[Resource] " + packageName + " isn NOT installed. : " + ex.Message);
                }

                // Runs after the try/catch, so success and failure alike replace the stored value.
                BASE_PATH = path;
            }
        }

        /// <summary>
        /// Throws until SetPath has succeeded; callers append relative paths directly after the
        /// trailing slash.
        /// </summary>
        public string Path()
        {
            using (CheckTime c = new CheckTime("GetResourcePkgPath " + BASE_PATH))
            {
                // Catches both the initial empty string and the null left by a failed SetPath.
                if (string.IsNullOrEmpty(BASE_PATH))
                {
                    throw new global::System.Exception("Resource path is not set");
                }
                return BASE_PATH;
            }
        }
    }
}
