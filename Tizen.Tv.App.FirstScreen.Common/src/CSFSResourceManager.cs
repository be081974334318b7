using System;
using System.Collections.Generic;
using System.IO;
using Tizen.Applications;
using Tizen.Tv.App.FirstScreen.Common.Util;

namespace Tizen.Tv.App.FirstScreen.Common
{
    /// <summary>
    /// Chooses the resource package ("&lt;PACKAGE_NAME&gt;.res.&lt;name&gt;") the home screen draws its
    /// images from. The choice saved by SaveResourcePkgName wins while that package is installed;
    /// otherwise the package of the platform type is used.
    /// </summary>
    public class CSFSResourceManager : Singleton<CSFSResourceManager>
    {
        private const string RES_PKG_FILENAME = ".resourcePackageName";

        public CSFSResourceManager()
        {
        }

        /// <summary>
        /// The installed resource packages: package id to its root folder.
        /// </summary>
        public Dictionary<string, string> Installed
        {
            get
            {
                Dictionary<string, string> installed = new Dictionary<string, string>();
                string prefix = DB.PACKAGE_NAME + ".res.";
                foreach (Package package in PackageManager.GetPackages())
                {
                    if (package.Id != null && package.Id.StartsWith(prefix))
                    {
                        installed[package.Id] = package.RootPath;
                    }
                }
                return installed;
            }
        }

        /// <summary>
        /// Saves the resource package to use from the next start on.
        /// </summary>
        public void SaveResourcePkgName(string packageName)
        {
            Logger.Info($"SaveResourcePkgName {packageName}");
            File.WriteAllText(DB.PATH_DATA + RES_PKG_FILENAME, packageName);
        }

        /// <summary>
        /// The chosen resource package's folder, ending with "/", or null when it is not installed.
        /// </summary>
        public string GetResourcePkgPath()
        {
            string packageName = SavedResourcePkgName();
            Dictionary<string, string> installed = Installed;
            if (packageName == null || !installed.ContainsKey(packageName))
            {
                packageName = SystemProperty.IsTizenLite ? PackageName.FIRST_SCREEN_RES_LITE : PackageName.FIRST_SCREEN_RES;
            }

            if (!installed.TryGetValue(packageName, out string rootPath))
            {
                Logger.Error($"Resource package {packageName} is not installed");
                return null;
            }
            return rootPath + "/";
        }

        private string SavedResourcePkgName()
        {
            try
            {
                string file = DB.PATH_DATA + RES_PKG_FILENAME;
                if (File.Exists(file))
                {
                    return File.ReadAllText(file).Trim();
                }
            }
            catch (Exception e)
            {
                Logger.Error($"MESSAGE:{e.Message}");
            }
            return null;
        }
    }
}
