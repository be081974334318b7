/*
 * Builds JSON strings that describe advertisement UI elements: launcher banners, previews and
 * layers. The input-data overload stores the base path, fills a private UI model for the requested
 * type, chooses the focused icon and serializes the model with Json.NET. The title-only overload
 * handles only the layer type. Localized titles come from a nested helper. Before each lookup, the
 * helper loads a per-language resource assembly from the stored base path, once per culture. The
 * base path is shared static state, so text lookups depend on an earlier input-data call having
 * set it.
 */
using System;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Reflection;
using Tizen.TV.Service.CoBA.Common;
using System.Runtime.Loader;
using Tizen.TV.Application.Utility;

namespace Tizen.Tv.App.CoBA.Components.Advertise
{
    public static class ResourceAdvertise
    {
        public enum Type {Launcher, Layer, Preview}
        
        /// <summary>
        /// Handles Launcher and Preview. A Layer input matches no case, so only focused_icon is
        /// filled and type, title and extension stay null.
        /// </summary>
        public static string Data(InputData inputData, string path)
        {
            BASE_PATH = path;
            UIData result = new UIData();
            switch (inputData.type)
            {
                // 배너 UI
                case Type.Launcher :
                    result.type = "AdsLauncher";
                    result.title =  ResourceHelper.Text("COM_DID_LFD_ADVERTISEMENT");
                    result.extension = new UIData.Extension();
                    result.extension.displayText = inputData.title;

                    // Null or empty text is replaced with an empty string, so the JSON carries ""
                    // rather than null for displayText.
                    if ( string.IsNullOrEmpty(result.extension.displayText) == true )
                    {
                        result.extension.displayText = "";
                    }
                    break;

                // 미리보기 UI
                case Type.Preview :
                    result.type = "AdsPreview";
                    result.title = inputData.title;
                    result.extension = new UIData.Extension();
                    result.extension.videoUrl = inputData.playVideoUrl;
                    result.extension.on_hover = inputData.onHover;
                    break;
            }
            // This applies to every type. If playImageUrl is null or the literal text "null",
            // imageUrl is used instead, and that may itself be null.
            result.focused_icon = inputData.playImageUrl;
            if( result.focused_icon == null || result.focused_icon == "null" )
                result.focused_icon = inputData.imageUrl;

            return JsonConvert.SerializeObject(result);
        }

        /// <summary>
        /// Only Layer is accepted. Any other type is logged and yields an empty string rather than
        /// JSON.
        /// </summary>
        public static string Data(Type type, string title)
        {  
            if (type != Type.Layer)
            {
                FSLogger.Error("Wrong Type!!! : " + type.ToString());
                return "";
            }

            UIData result = new UIData();
            result.title = title;
            result.type = "Layer";

            // A null or empty title falls back to localized text, which can itself be null if the
            // lookup fails.
            if (result.title == null || result.title == "")
            {
                result.title = ResourceHelper.Text("COM_SID_AD");
            }

            return JsonConvert.SerializeObject(result);
        }

        /// <summary>
        /// Assigned on every input-data call and read when the helper builds the resource assembly
        /// directory.
        /// </summary>
        internal static string BASE_PATH { get; set; } = null;

        /// <summary>
        /// Json.NET takes the JSON keys from these member names, so renaming one changes the output
        /// format.
        /// </summary>
        private sealed class UIData
        {
            public string title { get; set;}
            public string focused_icon { get; set; }
            public string type { get; set; }
            public Extension extension = null;

            public class Extension
            {
                public string videoUrl = null;
                public string displayText = null;
                public string on_hover = null;
            }
        }

        public sealed class InputData
        {
            public Type type { get; set; }
            public string title { get; set; }
            public string imageUrl { get; set; }
            public string playImageUrl { get; set; }
            public string playVideoUrl { get; set; }
            public string onHover { get; set; }
        }

        private static class ResourceHelper
        {
            private static readonly string TEXT_RESOURCE_LOCAL_DLL = "TextResourceAdvertise.resources.dll";

            /// <summary>
            /// Holds the cultures whose assembly loaded without error. A culture is added only
            /// after a successful load, so a failed load is tried again on the next Text call.
            /// </summary>
            static List<string> dllCultures = new List<string>();
            public static string Text(string propertyName)
            {
                FSLogger.Debug("Ver.2");
                if (propertyName == null) 
                {
                    FSLogger.Debug("No Property Name ==> return...");
                    return null;
                }
                else
                {
                    // The lookup uses the current culture, while the assembly to load is chosen
                    // from the configured menu language.
                    var culture = System.Globalization.CultureInfo.CurrentCulture;
                    LoadTextResourceByCultureInfo();

                    string result = null;
                    try
                    {
                        // Any exception here is logged and the method returns null.
                        result =  Tv.App.CoBA.Text.Advertise.Resources.ResourceManager.GetString(propertyName, culture);
                        FSLogger.Debug(string.Format(" {0} - {1} : {2}", culture, propertyName, result));

                    }
                    catch (Exception e)
                    {
                        FSLogger.Exception(e);
                    }
                    return result;
                }
            }

            private static void LoadTextResourceByCultureInfo()
            {
                try
                {
                    string configCultureInfo;
                    FSConfigAdapter.GetInstance().GetConfigStr(FSConfigAdapter.StrKey.MenuLanguage, out configCultureInfo);
                    string convertedCulter = LanguageUtil.ConvertTizenLocaleToDotnetLocale(configCultureInfo);

                    if ( dllCultures.Contains(convertedCulter) )
                    {
                        FSLogger.Debug($"[{convertedCulter}] resource already loaded");
                        return;
                    }

                    // The path is formed as base path, then converted culture name, then the
                    // assembly file name.
                    string dllPath = $"{ResourceAdvertise.BASE_PATH}/{convertedCulter}/";
                    FSLogger.Debug("Load dll path : " + dllPath);

                    // A missing or invalid file throws here. The catch below logs it, and the
                    // culture is not recorded.
                    Assembly advertiseDll = AssemblyLoadContext.Default.LoadFromAssemblyPath(dllPath + TEXT_RESOURCE_LOCAL_DLL);
                    if (advertiseDll == null)
                    {
                        FSLogger.Error("Failed to load Assembly");
                        return;
                    }

                    FSLogger.Error(advertiseDll.FullName  ??  "");
                    dllCultures.Add(convertedCulter);
                }
                catch (Exception e)
                {
                    FSLogger.Error(e);
                }
            }
        }
    }
}
