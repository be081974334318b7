/*
 * Localizes text resource ids for the source builders. Before each lookup it loads the satellite
 * resource assembly for the configured menu language from under BASE_PATH. It remembers cultures
 * that loaded successfully, so those are not loaded again. The string itself is then read through
 * the generated resource class for the current culture.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Runtime.Loader;
using Tizen.TV.Application.Utility;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.Components.Source
{
    public static partial class ResourceSource
    {
        //--------------------------------------------------
        // Helper functions
        //--------------------------------------------------
        private static class ResourceHelper
        {
            //--------------------------------------------------
            // Definitions
            //--------------------------------------------------
            private static readonly string TEXT_RESOURCE_LOCAL_DLL = "TextResourceSource.resources.dll";
            /// <summary>
            /// Culture strings whose assembly loaded successfully. Failed loads are not recorded,
            /// so they are retried on the next Text call.
            /// </summary>
            private static List<string> dllCultures = new List<string>();

            //--------------------------------------------------
            // Local Private API
            //--------------------------------------------------
            public static string Text(string propertyName)
            {
                // A null id returns null at once, which table rows without a title rely on.
                if (propertyName == null)
                {
                    FSLogger.Debug("No Property Name ==> return...");
                    return null;
                }

                var currCulture = CultureInfo.CurrentCulture;   //  Culture by System Language Setting
                LoadTextResourceByCultureInfo();

                string value = null;

                try
                {
                    // The lookup uses CultureInfo.CurrentCulture, while the assembly chosen above
                    // follows the menu language setting. Any exception is logged and null is
                    // returned.
                    value = global::Tizen.Tv.App.CoBA.Text.Source.Resources.ResourceManager.GetString(propertyName, currCulture);
                    FSLogger.Debug(string.Format(" {0} - {1} : {2}", currCulture, propertyName, value));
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
                    string myLanguage;
                    FSConfigAdapter.GetInstance().GetConfigStr(FSConfigAdapter.StrKey.MenuLanguage, out myLanguage);
                    string currCultureStr =LanguageUtil.ConvertTizenLocaleToDotnetLocale(myLanguage);
                    if (dllCultures.Contains(currCultureStr))
                    {
                        FSLogger.Debug("[" + currCultureStr + "] resource already loaded");
                        return;
                    }

                    // For a converted culture string X, the file loaded is BASE_PATH +
                    // "/X/TextResourceSource.resources.dll".
                    string resDllPath = BASE_PATH + "/" + currCultureStr + "/";
                    FSLogger.Debug("Load dll path : " + resDllPath);

                    Assembly Text = AssemblyLoadContext.Default.LoadFromAssemblyPath(resDllPath + TEXT_RESOURCE_LOCAL_DLL);
                    if (Text == null)
                    {
                        FSLogger.Error("Failed LoadFromAssemblyPath");
                        return;
                    }

                    FSLogger.Error(Text.FullName ?? "");
                    dllCultures.Add(currCultureStr);
                }
                catch (Exception e)
                {
                    FSLogger.Error(e);
                }
            }
        }
    }
}
