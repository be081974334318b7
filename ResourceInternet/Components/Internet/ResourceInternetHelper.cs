/*
 * Resolves localized text for the internet component by loading a per-language satellite resource
 * assembly from the package's shared resource folder and then querying the generated resource
 * manager. Each Text call first makes sure the assembly for the configured menu language is
 * loaded, then looks the key up with the current thread culture. The package path is computed once
 * and cached. The list of loaded languages keeps each satellite assembly from being loaded more
 * than once. Failures are logged instead of thrown, which leaves the caller with null.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.Loader;
using Tizen.TV.Application.Utility;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;

namespace Tizen.Tv.App.CoBA.Components.Internet
{
    public partial class ResourceInternet
    {
        private static class ResourceHelper
        {
            public static readonly string PACKAGE_ID = "com.quavilor.tv.coba.internet";
            private static readonly string TEXT_RESOURCE_LOCAL_DLL = "TextResourceInternet.resources.dll";
            private static string basePath = null;
            /// <summary>
            /// Holds the languages whose assembly loaded successfully. A language is appended only
            /// after its load returns, so a failed language is retried on the next lookup.
            /// </summary>
            private static List<string> dllCultures = new List<string>();

            public static string BASE_PATH
            {
                get
                {
                    // Built lazily on first read and reused afterwards; the cached value ends with
                    // a slash.
                    if (basePath == null)
                    {
                        basePath = FSPackageManagerAgent.GetInstance().Path (PACKAGE_ID) + "/shared/res/";
                        FSLogger.Debug ("[" + PACKAGE_ID + "] Base Path : [" + basePath + "]");
                    }
                    return basePath;
                }
            }

            
            public static string Text(string propertyName)
            {
                FSLogger.Debug("Ver.2");

                if (propertyName == null)
                {
                    FSLogger.Debug ("No Property Name ==> return...");
                    return null;
                }

                // The lookup uses the current culture, captured before the load. It does not
                // depend on the menu language read in LoadTextResourceByCultureInfo.
                var dcultureInfo = CultureInfo.CurrentCulture;
                LoadTextResourceByCultureInfo();
                string getText = null;
                try
                {  
                    getText = Tizen.Tv.App.CoBA.Text.Internet.Resources.ResourceManager.GetString
                        (propertyName, dcultureInfo);
                     

                    FSLogger.Debug(String.Format(" {0} - {1} : {2}", dcultureInfo, propertyName, getText));
                }
                catch (Exception e)
                {
                    FSLogger.Exception(e);
                }
                return getText;
            }

            private static void LoadTextResourceByCultureInfo()
            {
                try
                {
                    string language;
                    FSConfigAdapter.GetInstance().GetConfigStr(FSConfigAdapter.StrKey.MenuLanguage, out language);

                    string dbLang = LanguageUtil.
                        ConvertTizenLocaleToDotnetLocale(language);


                    if (dllCultures.Contains(dbLang))
                    {
                        FSLogger.Debug("[" + dbLang + "] resource already loaded");
                        return;
                    }
                    // BASE_PATH already ends in a slash, so the resulting path reads like
                    // .../shared/res//<lang>/TextResourceInternet.resources.dll.
                    var dllPath = BASE_PATH + "/" + dbLang + "/";
                    FSLogger.Debug("Load dll path : "+dllPath);
                    var dll = AssemblyLoadContext.Default.LoadFromAssemblyPath(dllPath + TEXT_RESOURCE_LOCAL_DLL);

                    if (dll == null)
                    {
                        FSLogger.Error("Failed LoadFromAssemblyPath");
                        return;
                    }

                    FSLogger.Error(dll.FullName ?? "");

                    dllCultures.Add(dbLang);

                }
                catch (Exception e)
                {
                    // Any failure reading the config or loading the assembly is only logged, so
                    // Text still goes on to attempt the lookup.
                    FSLogger.Error (e);
                }
            }
        }
    }
}
