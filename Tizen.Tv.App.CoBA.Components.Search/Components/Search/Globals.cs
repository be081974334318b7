/*
 * Holds the package id and the paths and file names used to load the search resource assemblies.
 * The shared library path is BASE_PATH, the package install path from the package manager,
 * followed by "/shared/res/".
 */
using Tizen.TV.Service.CoBA.Common;


namespace Tizen.Tv.App.CoBA.Components.Search
{
    public static class Globals
    {
        public static readonly string PACKAGE_ID = "com.quavilor.tv.coba.search";

        public static string BASE_PATH
        {
            get
            {
                // Asks the package manager only while basePath is null, then logs the result.
                if (basePath == null)
                {
                    basePath = FSPackageManagerAgent.GetInstance().Path(PACKAGE_ID);
                    FSLogger.Debug($"[{PACKAGE_ID}] Base Path : [{basePath}]");
                }
                return basePath;
            }
        }

        public static readonly string SHARED_LIB_PATH = BASE_PATH + "/shared/res/";
        public static readonly string RESOURCE_LOGIC_DLL = "ResourceSearch.dll";
        public static readonly string TEXT_RESOURCE_DLL = "TextResourceSearch.dll";
        public static readonly string TEXT_RESOURCE_LOCAL_DLL = "TextResourceSearch.resources.dll";

        private static string basePath = null;
    }
}
