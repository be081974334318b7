/*
 * Looks up localized text by resource key for the live TV components. Each lookup first makes sure
 * the satellite resource assembly for the TV's menu language is loaded into the default load
 * context. It then asks the generated Resources manager for the key in the thread's current
 * culture. Loaded locales are remembered in a shared list, so each assembly is loaded once.
 */
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Application.Utility;
using System;
using System.Runtime.Loader;
using System.Collections.Generic;

using Tizen.Tv.App.CoBA.Text.LiveTV;

namespace Tizen.Tv.App.CoBA.Components.LiveTV
{
    public static class ResourceHelper
    {
        /// <summary>
        /// Returns null for a null key, for a key the resources lack, or when the lookup throws.
        /// Exceptions are logged, not rethrown.
        /// </summary>
        public static string Text(string propertyName)
        {
            if (propertyName == null) { FSLogger.Debug("No Property Name ==> return..."); return null; }

            System.Globalization.CultureInfo currentCultureInfo = System.Globalization.CultureInfo.CurrentCulture;
            // Runs before the lookup on every call. After the first successful load for a locale,
            // it returns early at the list check.
            LoadTextResourceByCultureInfo();

            string textData = null;
            try
            {
                textData = Resources.ResourceManager.GetString(propertyName, currentCultureInfo);
                FSLogger.Debug(String.Format(" {0} - {1} : {2}", currentCultureInfo, propertyName, textData));
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
            }
            return textData;
        }

        static readonly string TEXT_RESOURCE_LOCAL_DLL = "TextResourceLiveTV.resources.dll";
        /// <summary>
        /// Holds the converted locale names whose assembly loaded. A locale is added only after a
        /// successful load, so one that throws or returns null is tried again on the next Text
        /// call.
        /// </summary>
        static List<string> dllCultures = new List<string>();

        private static void LoadTextResourceByCultureInfo()
        {
            try
            {
                string currentSystemLocale;
                FSConfigAdapter.GetInstance().GetConfigStr(FSConfigAdapter.StrKey.MenuLanguage, out currentSystemLocale);
                string convertedSystemLocale = LanguageUtil.ConvertTizenLocaleToDotnetLocale(currentSystemLocale);

                if (dllCultures.Contains(convertedSystemLocale))
                {
                    FSLogger.Debug("[" + convertedSystemLocale + "] resource already loaded");
                    return;
                }

                // For a converted locale L, the file loaded is RESOURCE_BASE_PATH + "/" + L +
                // "/TextResourceLiveTV.resources.dll".
                string dllPath = ResourceLiveTV.RESOURCE_BASE_PATH + "/" + convertedSystemLocale + "/";
                FSLogger.Debug("Load dll path : " + dllPath);

                System.Reflection.Assembly assembly = AssemblyLoadContext.Default.LoadFromAssemblyPath(dllPath + TEXT_RESOURCE_LOCAL_DLL);
                if (assembly == null)
                {
                    FSLogger.Error("Failed LoadFromAssemblyPath");
                    return;
                }
                FSLogger.Error(assembly.FullName ?? "");
                dllCultures.Add(convertedSystemLocale);
            }
            catch (Exception e)
            {
                FSLogger.Error(e);
            }
        }
    }
}
