/*
 * Looks up localized notification strings by property name. Each Text call first reads the menu
 * language setting and converts it to a .NET culture name. It then loads
 * TextResourceNotification.resources.dll from BASE_PATH/<culture>/, at most once per culture that
 * loads successfully. Finally it asks Resources.ResourceManager for the string using
 * CultureInfo.CurrentCulture. Load and lookup failures are logged rather than thrown, so a missing
 * string comes back as null.
 */
namespace Tizen.Tv.App.CoBA.Components.Notification
{
    using System;
    using System.Collections.Generic;
    using System.Reflection;
    using System.Runtime.Loader;
    using System.Globalization;
    using Tizen.TV.Application.Utility;
    using Tizen.TV.Service.CoBA.Common;
    using Tizen.Tv.App.CoBA.Text.Notification;
    

    public static partial class ResourceNotification
    {
        private static class ResourceHelper
        {
            private static readonly string TEXT_RESOURCE_LOCAL_DLL = "TextResourceNotification.resources.dll";
            /// <summary>
            /// Records culture names whose assembly load returned non-null. Failed loads are not
            /// recorded, so the next Text call retries them.
            /// </summary>
            private static List<string> dllCultures = new List<string>();

            public static string Text(string propertyName)
            {
                FSLogger.Debug("Ver.2");
                if (propertyName == null)
                {
                    FSLogger.Debug("No Property Name ==> return...");
                    return null;
                }

                // The lookup culture is captured here, before the load. The menu-language culture
                // only selects which assembly is loaded.
                CultureInfo cinfo = CultureInfo.CurrentCulture;
                // This call swallows its own exceptions, so the lookup below runs even if loading
                // failed.
                LoadTextResourceByCultureInfo();

                string str = null;
                try
                {
                    // An exception here is logged, and null is returned.
                    str = Resources.ResourceManager.GetString(propertyName, cinfo);
                    FSLogger.Debug($" {cinfo} - {propertyName} : {str}");
                }
                catch (Exception e)
                {
                    FSLogger.Exception(e);
                }
                return str;
            }

            private static void LoadTextResourceByCultureInfo()
            {
                try
                {
                    FSConfigAdapter.GetInstance().GetConfigStr(FSConfigAdapter.StrKey.MenuLanguage, out string locale);

                    string cInfo = LanguageUtil.ConvertTizenLocaleToDotnetLocale(locale);
                    if (dllCultures.Contains(cInfo))
                    {
                        FSLogger.Debug($"[{cInfo}] resource already loaded");
                        return;
                    }

                    // For example, BASE_PATH "res" with culture "ko-KR" gives "res/ko-KR/". A null
                    // BASE_PATH interpolates as empty, giving "/ko-KR/".
                    string assemblyPath = $"{ResourceNotification.BASE_PATH}/{cInfo}/";
                    FSLogger.Debug($"Load dll path : {assemblyPath}");
                    Assembly assembly = AssemblyLoadContext.Default.LoadFromAssemblyPath(assemblyPath + TEXT_RESOURCE_LOCAL_DLL);
                    if (assembly == null)
                    {
                        FSLogger.Error($"Failed LoadFromAssemblyPath");
                        return;
                    }
                    FSLogger.Error(assembly.FullName ?? "");
                    // The culture is recorded only after a non-null assembly, which stops repeated
                    // loads on later calls.
                    dllCultures.Add(cInfo);
                }
                catch (Exception e)
                {
                    // A thrown load leaves the culture unrecorded, so it is retried on the next
                    // call.
                    FSLogger.Error(e);
                }
            }
        }
    }
}
