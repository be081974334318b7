/*
 * Holds the package id, the shared resource folder and the resource assembly file names, and looks
 * up the install path lazily.
 */
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.Components.Notification {
    public static class Globals {
        public static readonly string PACKAGE_ID = "com.quavilor.tv.coba.notification";
        private static string basePath = null;
        public static string BASE_PATH {
            get {
                // A resolved path is cached, but a null result from the lookup is repeated on the
                // next access.
                if (basePath == null) {
                    basePath = FSPackageManagerAgent.GetInstance().Path(PACKAGE_ID);
                    FSLogger.Debug("[" + PACKAGE_ID + "] Base Path : [" + basePath + "]");
                }
                return basePath;
            }
        }
        /// <summary>
        /// Static initializers run in text order, so basePath must stay declared above this line,
        /// or its null initializer would erase the cached value.
        /// </summary>
        public static readonly string SHARED_LIB_PATH = BASE_PATH + "/shared/res/";
        public static readonly string RESOURCE_LOGIC_DLL = "ResourceNotification.dll";
        public static readonly string TEXT_RESOURCE_DLL = "TextResourceNotification.dll";
        public static readonly string TEXT_RESOURCE_LOCAL_DLL = "TextResourceNotification.resources.dll";
    }
}
