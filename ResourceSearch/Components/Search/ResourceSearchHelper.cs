/*
 * Resolves the package's resource directory and returns localized strings. Before each lookup,
 * Text loads the satellite resource assembly for the configured menu language into the default
 * load context. A locale is loaded only once. The lookup itself uses CultureInfo.CurrentCulture.
 * Prepare logs BASE_PATH, which resolves and caches it ahead of the first lookup.
 */
using System;
using System.Collections.Generic;
using Tizen.TV.Service.CoBA.Common;
using Tizen.Tv.App.CoBA.Text.Search;
using Newtonsoft.Json;
using Tizen.TV.Application.Utility;
using System.Globalization;
using System.Reflection;
using System.Runtime.Loader;

namespace Tizen.Tv.App.CoBA.Components.Search
{
    public partial class ResourceSearch
    {
        /// <summary>
        /// Reading BASE_PATH here resolves and caches the path before any text or icon is
        /// requested.
        /// </summary>
        public static void Prepare()
        {
            FSLogger.Debug("ResourceSearch BasePath: " + ResourceHelper.BASE_PATH);
        }

        private static class ResourceHelper
        {
            private static readonly string TEXT_RESOURCE_LOCAL_DLL = "TextResourceSearch.resources.dll";

            /// <summary>
            /// Holds the locales whose assembly loaded successfully. A failed load is not added, so
            /// it is tried again on the next Text call.
            /// </summary>
            private static List<string> dllCultures = new List<string>();
            public static readonly string PACKAGE_ID = "com.quavilor.tv.coba.search";
            private static string basePath = null;

            public static string BASE_PATH
            {
                get
                {
                    // Computed on first access from the package's install path plus
                    // "/shared/res/", then reused; the value ends with a slash.
                    if (basePath == null)
                    {
                        basePath = FSPackageManagerAgent.GetInstance().Path(PACKAGE_ID) + "/shared/res/";
                        FSLogger.Debug("[" + PACKAGE_ID + "] Base Path : [" + basePath + "]");
                    }
                    return basePath;
                }
            }

            public static string Text(string propertyName)
            {
                FSLogger.Debug("Ver.2");
                // A null key returns null without loading any assembly.
                if (propertyName == null)
                {
                    FSLogger.Debug("No Property Name ==> return...");
                    return null;
                }

                // Captured before the load. The lookup uses CurrentCulture, while the assembly to
                // load is chosen from the MenuLanguage config value.
                CultureInfo CultureInfo = CultureInfo.CurrentCulture;

                // Runs on every Text call. After the first successful load for a locale, it
                // returns early at the dllCultures check.
                LoadTextResourceByCultureInfo();

                string value = null;

                // Any exception from GetString is logged and swallowed, and the caller receives
                // null.
                try
                {
                    value = Tizen.Tv.App.CoBA.Text.Search.Resources.ResourceManager.GetString(propertyName, CultureInfo);
                    FSLogger.Debug(string.Format(" {0} - {1} : {2}", CultureInfo, propertyName, value));
                }
                catch (Exception e)
                {
                    FSLogger.Exception(e);
                }

                return value;
            }

            private static void LoadTextResourceByCultureInfo()
            {
                try
                {
                    string locale;
                    FSConfigAdapter.GetInstance().GetConfigStr(FSConfigAdapter.StrKey.MenuLanguage, out locale);

                    string dotnetLocale = LanguageUtil.ConvertTizenLocaleToDotnetLocale(locale);

                    //  already loaded
                    if (dllCultures.Contains(dotnetLocale))
                    {
                        FSLogger.Debug("[" + dotnetLocale + "] resource already loaded");
                        return;
                    }

                    // BASE_PATH already ends with "/", so a locale "xx" yields BASE_PATH + "/xx/",
                    // which contains a double slash.
                    string path = BASE_PATH + "/" + dotnetLocale + "/";
                    FSLogger.Debug("Load dll path : " + path);

                    // A missing or invalid file throws here; the catch below logs it and the
                    // locale stays unrecorded.
                    Assembly loadedAssembly = AssemblyLoadContext.Default.LoadFromAssemblyPath(path + TEXT_RESOURCE_LOCAL_DLL);
                    if (loadedAssembly == null)
                    {
                        FSLogger.Error("Failed LoadFromAssemblyPath");
                        return;
                    }

                    FSLogger.Error(loadedAssembly.FullName ?? "");

                    // Recorded only after the assembly has loaded, which is what prevents a second
                    // load of the same locale.
                    dllCultures.Add(dotnetLocale);

                }
                catch (Exception e)
                {
                    FSLogger.Error(e);
                }
            }
        }
    }
}
