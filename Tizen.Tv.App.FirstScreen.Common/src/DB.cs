using System;
using Tizen.Applications;

namespace Tizen.Tv.App.FirstScreen.Common
{
    /// <summary>
    /// The package name and the folders of the running package. Initialize fills them once from
    /// the package manager; every path ends with "/".
    /// </summary>
    public sealed class DB
    {
        /// <summary>
        /// Package Name
        /// </summary>
        public static string PACKAGE_NAME = "Please invoke the Initialize function";

        /// <summary>
        /// Root folder of the package, for example "&lt;root&gt;/", where "bin/" holds the plug-ins.
        /// </summary>
        public static string PATH_ROOT = null;

        /// <summary>
        /// Data folder of the package ("&lt;root&gt;/data/"). Throws until Initialize has run.
        /// </summary>
        public static string PATH_DATA
        {
            get
            {
                if (_PATH_DATA == null)
                {
                    throw new Exception("Please call DB.Initialize function");
                }
                return _PATH_DATA;
            }
        }

        private static string _PATH_DATA = null;
        private static bool flag = false;

        /// <summary>
        /// Only the first call counts. The data folder is created when it does not exist yet.
        /// </summary>
        public static void Initialize(string packageName)
        {
            if (flag)
            {
                return;
            }
            flag = true;
            PACKAGE_NAME = packageName;

            Package package = PackageManager.GetPackage(packageName);
            PATH_ROOT = package.RootPath + "/";
            _PATH_DATA = PATH_ROOT + "data/";

            Logger.Debug("Initialize ROOT: " + PATH_ROOT);
            Logger.Debug("Initialize DATA: " + _PATH_DATA);
            try
            {
                var info = new System.IO.DirectoryInfo(_PATH_DATA);
                if (!info.Exists)
                {
                    info.Create();
                }
            }
            catch (Exception e)
            {
                Logger.Exception(e);
            }
        }
    }
}
