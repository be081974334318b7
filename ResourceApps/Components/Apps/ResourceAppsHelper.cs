/*
 * Resolves localized text for the apps component from a satellite resource assembly chosen by the
 * system region setting. ResourceHelper caches the package's shared resource directory and loads
 * the per-culture TextResourceApps.resources.dll into the default load context, skipping culture
 * names already recorded. It then asks the Resources class's ResourceManager for the string in
 * that culture. Failures at any step are logged rather than thrown, so callers receive null
 * instead of an exception.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.Loader;
using Tizen.Tv.App.CoBA.Text.Apps;
using Tizen.TV.Application.Utility;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;
using static Tizen.TV.Service.CoBA.Common.FSConfigAdapter;

namespace Tizen.Tv.App.CoBA.Components.Apps
{
    public partial class ResourceApps : ResourceCommon
    {
        private static class ResourceHelper
        {
            public static readonly string PACKAGE_ID = "com.quavilor.tv.coba.apps";
            private static string basePath = null;

            public static string BASE_PATH
            {
                get
                {
                    // Resolved lazily on first access and cached afterwards. The value ends with a
                    // slash, for example the package path followed by /shared/res/.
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

                // A null ID returns null without reading configuration or loading assemblies.
                if (propertyName == null)
                {
                    FSLogger.Debug("No Property Name ==> return...");
                    return null;
                }

                // The lookup culture follows the system region setting, the same setting that
                // chooses the satellite assembly loaded next; CurrentCulture is used if it fails.
                CultureInfo cultureInfo = CultureInfo.CurrentCulture;
                try
                {
                    string sysLocale;
                    FSConfigAdapter.GetInstance().GetConfigStr(StrKey.SYS_REGION_FORMAT, out sysLocale);
                    cultureInfo = new CultureInfo(LanguageUtil.ConvertTizenLocaleToDotnetLocale(sysLocale));
                }
                catch (Exception e)
                {
                    FSLogger.Exception(e);
                }
                // The assembly is loaded first so that it is present when GetString looks up
                // cultureInfo. The loader repeats the region lookup itself rather than taking this
                // culture.
                LoadTextResourceByCultureInfo();

                string textAppsTextResourceValue = null;

                try
                {
                    // Obtains Tizen string by ID from "TextResourceApps.dll"
                    textAppsTextResourceValue = Resources.ResourceManager.GetString(propertyName, cultureInfo);

                    FSLogger.Debug(string.Format(" {0} - {1} : {2}", cultureInfo, propertyName, textAppsTextResourceValue));
                }
                catch (Exception e)
                {
                    FSLogger.Exception(e);
                }

                // This is null when the ID is missing from the resources or when the lookup threw.
                return textAppsTextResourceValue;
            }

            private static readonly string TEXT_RESOURCE_LOCAL_DLL = "TextResourceApps.resources.dll";
            /// <summary>
            /// Holds the dotnet locale names whose assembly loaded successfully. A name is added
            /// only after a load succeeds, so a culture whose load throws is retried on every Text
            /// call.
            /// </summary>
            private static List<string> dllCultures = new List<string>();

            private static void LoadTextResourceByCultureInfo()
            {
                try
                {
                    string sysLocale;
                    FSConfigAdapter.GetInstance().GetConfigStr(StrKey.SYS_REGION_FORMAT, out sysLocale);
                    string dotnetLocale = LanguageUtil.ConvertTizenLocaleToDotnetLocale(sysLocale);

                    if (dllCultures.Contains(dotnetLocale))
                    {
                        FSLogger.Debug($"[{dotnetLocale}] resource already loaded");
                        return;
                    }

                    // BASE_PATH already ends in a slash, so for ko-KR this yields
                    // .../shared/res//ko-KR/, and the DLL is loaded from that folder.
                    string localeDir = BASE_PATH + "/" + dotnetLocale + "/";
                    FSLogger.Debug("Load dll path : " + localeDir);

                    var asm = AssemblyLoadContext.Default.LoadFromAssemblyPath(localeDir + TEXT_RESOURCE_LOCAL_DLL);

                    if (asm == null)
                    {
                        FSLogger.Error("Failed LoadFromAssemblyPath");
                        return;
                    }

                    FSLogger.Error(asm.FullName ?? "");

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
