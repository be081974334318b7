/*
 * Loads localized UI strings from a primary text assembly and its culture-specific satellite
 * assemblies. The assemblies are found under a base directory: a fixed framework path if the
 * primary dll exists there, otherwise a configured path. The constructor builds a ResourceManager
 * over the primary assembly. Each Text call first makes sure the satellite dll for the configured
 * locale is loaded, then asks the ResourceManager for the key in the current thread culture.
 */
using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Runtime.Loader;
using System.Text;
using System.Collections.Generic;
using Tizen.TV.Application.Utility;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.TV.Service.CoBA.Core
{
    internal class ResourceHelper : Singleton<ResourceHelper>
    {
        /// <summary>
        /// Configured Tizen locale strings whose satellite dll has already been loaded; a locale is
        /// added only after a load succeeds, so failed loads are retried on later calls.
        /// </summary>
        private List<String> dllCultures = new List<string>();
        /// <summary>
        /// Set once in the constructor and used by every Text lookup.
        /// </summary>
        private global::System.Resources.ResourceManager resourceManager = null;
        private static readonly string TEXT_RESOURCE_NAMESPACE = "Tizen.TV.Service.CoBA.Core.Text.Resources";
        private static readonly string BASE_PATH = "/usr/share/dotnet.tizen/framework";
        private static readonly string TEXT_RESOURCE_PRIMARY_DLL = "Tizen.TV.Service.CoBA.Core.Text.dll";
        private static readonly string TEXT_RESOURCE_LOCAL_DLL = "Tizen.TV.Service.CoBA.Core.Text.resources.dll";

        private static string basePath = null;
        /// <summary>
        /// Resolved lazily and cached; if both the file check and the config lookup fail, basePath
        /// stays null or empty, so resolution is retried on the next access.
        /// </summary>
        private static string BasePath
        {
            get {
                if (String.IsNullOrEmpty(basePath))
                {
                    if (File.Exists(BASE_PATH + "/" + TEXT_RESOURCE_PRIMARY_DLL))
                    {
                        basePath = BASE_PATH;
                    }
                    else
                    {
                        // Used only when the primary dll is absent from the fixed framework
                        // directory.
                        if (!FSConfigAdapter.GetInstance().GetConfigStr(FSConfigAdapter.StrKey.TizenApiPath, out basePath))
                        {
                            FSLogger.Exception(new Exception("Cannot get [db/dotnet-tv/tizen_api_path]"), "BasePath");
                        }
                    }
                    FSLogger.Debug("CoBA Resource Path: [" + basePath + "]", "BasePath");
                }
                return basePath;
            }
        }

        /// <summary>
        /// Text
        /// </summary>
        public static string Text(string propertyName)
        {
            String result = null;
            // A null key returns null without loading anything.
            if (propertyName == null)
            {
                FSLogger.Debug("No Property Name ==> return...", "Text");
                return result;
            }

            // The lookup culture is the thread's current culture, not the configured locale used
            // to choose which satellite dll to load.
            CultureInfo curCulture = CultureInfo.CurrentCulture;
            // Loads the satellite dll before the lookup so the localized text for the current
            // locale is available.
            GetInstance().LoadTextResource();

            try
            {
                // Any exception is logged and the result stays null; ResourceManager also returns
                // null for a key it cannot find.
                result = GetInstance().resourceManager.GetString(propertyName, curCulture);
                FSLogger.Debug($"  {curCulture} - {propertyName} : {result}", "Text");
            }
            catch (Exception e)
            {
                FSLogger.Exception(e, "Text");
            }

            return result;
        }


        #region Load Resource

        /// <summary>
        /// ResourceHelper
        /// </summary>

        private ResourceHelper()
        {
            using (new CheckTime("Create ResourceHelper"))
            {
                // If BasePath could not be resolved, this path is built from a null or empty
                // prefix and the load below throws out of the constructor.
                string primaryDllPath = BasePath + "/" + TEXT_RESOURCE_PRIMARY_DLL;
                Assembly primaryDll = AssemblyLoadContext.Default.LoadFromAssemblyPath(primaryDllPath);
                if (primaryDll == null)
                {
                    throw new Exception("primaryDll is not null!");
                }
                resourceManager = new global::System.Resources.ResourceManager(TEXT_RESOURCE_NAMESPACE, primaryDll);
            }
        }


        /// <summary>
        /// Load Text resource.
        /// </summary>
        private void LoadTextResource()
        {
            try
            {
                string locale;
                // The config call's result is not checked; locale is whatever the adapter writes
                // to the out parameter.
                FSConfigAdapter.GetInstance().GetConfigStr(FSConfigAdapter.StrKey.CONFIG_LOCALE_STR_KEY, out locale);

                // Keyed by the raw Tizen locale, so each locale triggers at most one successful
                // load.
                if (dllCultures.Contains(locale))
                {
                    FSLogger.Debug($"[{locale}] resource already loaded", "LoadTextResource");
                    return;
                }

                // Satellite folders are named by .NET culture, so the Tizen locale is converted
                // first; for example a locale could map to a folder such as "en-US".
                string cultureName = LanguageUtil.ConvertTizenLocaleToDotnetLocale(locale);

                string dllPath = BasePath + "/" + cultureName + "/" + TEXT_RESOURCE_LOCAL_DLL;
                Assembly dll = AssemblyLoadContext.Default.LoadFromAssemblyPath(dllPath);
                FSLogger.Debug($"Load dll: {dllPath}", "LoadTextResource");

                if (dll == null)
                {
                    FSLogger.Error("Failed LoadFromAssemblyPath", "LoadTextResource");
                    return;
                }

                FSLogger.Error(dll.FullName ?? "", "LoadTextResource");
                // Recorded only after a successful load; an exception from the load path skips
                // this and is logged by the catch below.
                dllCultures.Add(locale);
            }
            catch (Exception e)
            {
                FSLogger.Error($"Exception: {e}", "LoadTextResource");
            }
        }
        #endregion
    }
}
