/*
 * Resolves localized setting strings and the package folders that icon paths are built from. Text
 * first loads the resource DLL for the configured menu language through
 * LoadTextResourceByCultureInfo, then reads the string from Resources.ResourceManager under the
 * current culture. BASE_PATH and RESOURCE_PATH each compute their path on first read and cache it
 * in a static field, and Prepare reads both so they resolve early. Cultures whose DLL has loaded
 * are kept in a shared static list so later calls skip the load.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Runtime.Loader;

using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Application.Utility;
using Tizen.Tv.App.CoBA.Text.Setting;

/// @brief The namespace for Setting
namespace Tizen.Tv.App.CoBA.Components.Setting
{
    /// @brief The static class for resource setting helper
    public static class ResourceSettingHelper
    {
        /// file name of the DLL that holds the text string resources, loaded from the culture folder.
        private static readonly string TEXT_RESOURCE_LOCAL_DLL = "TextResourceSetting.resources.dll";
        /// <summary>
        /// Converted culture names whose resource DLL loaded; a name is added only after the load
        /// returns an assembly, so a failed load is tried again on the next Text call.
        /// </summary>
        private static List<string> dllCultures = new List<string>();

        /// @brief package id
        public static readonly string PACKAGE_ID = "com.quavilor.tv.coba.setting";

        private static string basePath = null;
        /// @brief Get BASE_PATH for setting resources
        public static string BASE_PATH
        {
            get
            {
                // The first read asks the package manager for the package's install path and
                // appends the shared resource folder; later reads return the cached string.
                if (basePath == null)
                {
                    basePath = FSPackageManagerAgent.GetInstance().Path(PACKAGE_ID) + "/shared/res/";
                    FSLogger.Debug($"[{PACKAGE_ID}] Base Path : [{basePath}]");
                }
                return basePath;
            }
        }

        /// @brief The function called when Setting is loaded
        public static void Prepare()
        {
            // Interpolating both properties makes their lazy getters run, so the paths are
            // resolved and logged when Setting loads.
            FSLogger.Debug($"ResourceSetting BasePath: {BASE_PATH}, {RESOURCE_PATH}");
        }

        /// @brief Get the Text by property name
        /// @param[in] propertyName property name
        /// @return The text
        public static string Text(string propertyName)
        {
            FSLogger.Debug("Ver.2");
            // A missing key name and a missing translation both raise an exception, so this method
            // never returns an empty string.
            if (string.IsNullOrEmpty(propertyName))
            {
                throw new Exception("propertyName should not null or empty");
            }

            CultureInfo cultureInfo = CultureInfo.CurrentCulture;

            // Loading comes before the lookup so the culture's DLL is in place; the load logs and
            // swallows its own errors.
            LoadTextResourceByCultureInfo();

            string result = "";
            try
            {
                result = Resources.ResourceManager.GetString(propertyName, cultureInfo);
                FSLogger.Debug($" {cultureInfo} - {propertyName} : {result}");
            }
            catch (Exception e)
            {
                // A lookup failure is only logged; result stays empty and the check below turns it
                // into an exception.
                FSLogger.Exception(e);
            }

            if (string.IsNullOrEmpty(result))
            {
                throw new Exception("result should not null or empty");
            }
            return result;
        }

        private static void LoadTextResourceByCultureInfo()
        {
            try
            {
                FSConfigAdapter.GetInstance().GetConfigStr(FSConfigAdapter.StrKey.MenuLanguage, out string cultureString);
                string convCultureString = LanguageUtil.ConvertTizenLocaleToDotnetLocale(cultureString);

                if (dllCultures.Contains(convCultureString))
                {
                    FSLogger.Debug($"[{convCultureString}] resource already loaded");
                    return;
                }

                // For a converted name C the DLL is read from BASE_PATH + "/" + C + "/" +
                // TEXT_RESOURCE_LOCAL_DLL.
                string sharedResDir = BASE_PATH + "/" + convCultureString + "/";
                FSLogger.Debug("Load dll path : " + sharedResDir);

                Assembly resDLL = AssemblyLoadContext.Default.LoadFromAssemblyPath(sharedResDir + TEXT_RESOURCE_LOCAL_DLL);
                if( resDLL == null ) {
                    FSLogger.Error("Failed LoadFromAssemblyPath");
                    return;
                }

                FSLogger.Error(resDLL.FullName ?? "");

                dllCultures.Add(convCultureString);
            }
            catch (Exception e)
            {
                FSLogger.Error(e);
            }
        }

        /// @brief Get RESOURCE_PATH
        public static string RESOURCE_PATH
        {
            get
            {
                if (resourceePath == null)
                {
                    // When FSSystemProperty.IsTheWall is true icons come from the package ending
                    // in .res.wall, otherwise from the one ending in .res.normal.
                    string packageName = PACKAGE_ID + (FSSystemProperty.IsTheWall ? ".res.wall" : ".res.normal");
                    resourceePath = FSPackageManagerAgent.GetInstance().Path(packageName) + "/shared/res/";
                    FSLogger.Debug($"[{packageName}] Resource Path : [{resourceePath}]");
                }
                return resourceePath;
            }
        }
        private static string resourceePath = null;
    }
}
