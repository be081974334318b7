/*
 * Holds the package ID and the resource paths and DLL names used to load Internet resources.
 * BASE_PATH is looked up from the package manager on first use and then cached.
 */
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;

namespace Tizen.Tv.App.CoBA.Components.Internet
{
    public static class Globals
    {
        private static string basePath = null;
        public static string BASE_PATH
        {
            get
            {
                // Only a non-null result is cached, so a null lookup is retried on the next
                // access.
                if (basePath == null)
                {
                    basePath = FSPackageManagerAgent.GetInstance().Path(PACKAGE_ID);
                    FSLogger.Debug("[" + PACKAGE_ID + "] Base Path : [" + basePath + "]");
                }
                return basePath;
            }
        }

        /** Package**/
        public static readonly string PACKAGE_ID = "com.quavilor.tv.coba.internet";


        /// <summary>
        /// Built during static initialization by reading BASE_PATH. This works because PACKAGE_ID
        /// is declared above and is already set when this line runs.
        /// </summary>
        public static readonly string SHARED_LIB_PATH = BASE_PATH + "/shared/res/";
        public static readonly string RESOURCE_LOGIC_DLL = "ResourceInternet.dll";
        public static readonly string TEXT_RESOURCE_DLL = "TextResourceInternet.dll";
        public static readonly string TEXT_RESOURCE_LOCAL_DLL = "TextResourceInternet.resources.dll";

    }
}
