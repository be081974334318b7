/*
 * Holds app-wide constants: the package ID, the package root path looked up from the package
 * manager on first read, a shared resource directory built from that root, and two resource
 * assembly file names.
 */
using Tizen.TV.NUI;
using Tizen.Applications;

using Tizen.Multimedia;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.Service.CoBA;
using Tizen.TV.Service.CoBA.Common;
using Tizen.Uix.Tts;

namespace Tizen.Tv.App.CoBA.Edenview.NUI
{
  internal static class Globals
  {
        public static readonly string PACKAGE_ID                = "com.quavilor.tv.coba.edenview";
        public static string BASE_PATH
        {
            get
            {
                if (basePath == null)
                {
                    Package pkg = PackageManager.GetPackage(PACKAGE_ID);
                    basePath = pkg.RootPath;
                    FSLogger.Debug("[" + PACKAGE_ID + "] Base Path : [" + basePath + "]");
                }
                return basePath;
            }
        }
        /// <summary>
        /// Static initializers run in textual order, so PACKAGE_ID must stay above this line;
        /// reading BASE_PATH here performs the package lookup during type initialization.
        /// </summary>
        public static readonly string SHARED_LIB_PATH = BASE_PATH  + "/shared/res/";

        private static string basePath = null;

        public static readonly string RESOURCE_LOGIC_DLL      	      = "ResourceGUI.dll";
        public static readonly string TEXT_RESOURCE_DLL               = "TextResourcePresentation.dll";
  }
}
