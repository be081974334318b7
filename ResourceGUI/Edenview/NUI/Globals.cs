/*
 * Supplies the package identifier and the paths where per-culture text resource assemblies are
 * stored, looking up the package root path once and caching it.
 */
using System.IO;
using Tizen.Applications;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.Edenview.NUI
{
    internal static class Globals
    {
        public static readonly string PACKAGE_ID = "com.quavilor.tv.coba.edenview";
        private static string basePath = null;

        public static string BASE_PATH {
            get
            {
                if (basePath == null)
                {
                    var package = PackageManager.GetPackage(PACKAGE_ID);
                    basePath = package.RootPath;
                    FSLogger.Debug("[" + PACKAGE_ID + "] Base Path : [" + basePath + "]");
                }
                return basePath;
            }
        }

        /// <summary>
        /// Static initialization reads BASE_PATH, so the package lookup runs when the class is
        /// first used.
        /// </summary>
        public static readonly string SHARED_LIB_PATH = BASE_PATH + "/shared/res/";
        public static readonly string TEXT_RESOURCE_LOCAL_DLL = "TextResourcePresentation.resources.dll";
    }
}
