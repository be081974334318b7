/*
 * Holds the advertise package's identifiers and file paths; the install path is looked up from the
 * package manager on first use and then cached.
 */
using System.Runtime.CompilerServices;

using Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.Components.Advertise
{
    public static class Globals
    {
        public static readonly string PACKAGE_ID = "com.quavilor.tv.coba.advertise";
        /// <summary>
        /// A null result from the lookup is not cached, so the next read queries again.
        /// </summary>
        public static string BASE_PATH
        {
            get
            {
                if (basePath == null)
                {
                    basePath = FSPackageManagerAgent.GetInstance().Path(PACKAGE_ID);
                    FSLogger.Debug("[" + PACKAGE_ID + "] Base Path : [" + basePath + "]");
                }

                return basePath;
            }
        }

        /// <summary>
        /// Computed once, at class initialization, by reading BASE_PATH. PACKAGE_ID must stay
        /// declared above this line, because static initializers run in textual order.
        /// </summary>
        public static readonly string SHARED_LIB_PATH = BASE_PATH + "/" + "shared/res/";
        public static readonly string RESOURCE_LOGIC_DLL = "ResourceAdvertise.dll";
        public static readonly string TEXT_RESOURCE_DLL = "TextResourceAdvertise.dll";
        public static readonly string TEXT_RESOURCE_LOCAL_DLL = "TextResourceAdvertise.resources.dll";
        private static string basePath = null;
    }
}
