/*
 * Turns an element's UI JSON into TileElement properties and resolves every image reference to a
 * local file path. Parse lazily runs CreateMap once; when the theme mapping file exists, CreateMap
 * loads per-element image overrides and a theme text color. Each image path goes through
 * GetFullLocalPath, which reports any path it could not resolve to a recorder, and those raw paths
 * end up in tile.UnloadedUrls. Focused and unfocused images then fill in for each other when one
 * is missing or bad.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Tizen.NUI;
using Tizen.NUI.Components;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.NUI;


namespace Tizen.Tv.App.CoBA.Edenview.NUI
{
    internal static class JsonParser
    {
        /// <summary>
        /// Property names mirror the JSON keys so ToObject can bind them; absent keys keep C#
        /// defaults, except focusable, which stays true.
        /// </summary>
        private class UIData
        {
            public string title { get; set; }
            public string subtitle { get; set; }
            public string focused_icon { get; set; }
            public string unfocused_icon { get; set; }
            public string focused_bg_icon { get; set; }
            public string unfocused_bg_icon { get; set; }
            public string type { get; set; }
            public bool item_separator { get; set; }
            public bool fixed_position { get; set; }
            public bool default_focus { get; set; }
            public bool focusable { get; set; } = true;
            public JObject extra_data { get; set; }
            public JObject extension { get; set; }
            public JObject public_extra { get; set; }
        }

        // Thm Mapping CoBA
        private sealed class ImageUrls
        {
            public string focusedIcon;
            public string unfocusedIcon;
            public string focusedBg;
            public string unfocusedBg;
        }

        /// <summary>
        /// Maps element ID to image overrides; stays null when no mapping file exists or the file
        /// fails to load before its images section is read.
        /// </summary>
        private static Dictionary<string, ImageUrls> dicImagePath = null;
        /// <summary>
        /// Set after the first CreateMap attempt whether or not it succeeded, so Parse tries the
        /// mapping file at most once.
        /// </summary>
        private static bool isCheckMap = false;

        // image source mapping JSON file check in Tv Theme
        public static void CreateMap()
        {
            if (File.Exists(GUIDef.THEME_MAPPING_JSON))
            {
                FileInfo fileInfo = new FileInfo(GUIDef.THEME_MAPPING_JSON);
                string Thmstring = null;

                using (StreamReader r = fileInfo.OpenText())
                {
                    Thmstring = r.ReadToEnd();
                }

                FSLogger.Debug(Thmstring);
                // read Json String
                JObject Jobject = JObject.Parse(Thmstring);

                // Image mapping Insert
                dicImagePath = JsonConvert.DeserializeObject<Dictionary<string, ImageUrls>>(Jobject["images"].ToString());
                // Theme mode is switched on before the color is read, so a missing or malformed
                // environments section leaves it on without THEME_COLOR being set.
                GUIDef.IS_THEME_MODE = true;

                // Theme Special text color insert Test too~
                var strTextColor = Jobject["environments"]["text_color"].ToString();
                var strTextAlpha = (float)Jobject["environments"]["text_alpha"];
                // The color is a hexadecimal string; for example "FF8800" converts to 16746496
                // before Hex2Color combines it with the alpha.
                GUIDef.THEME_COLOR = Utility.Hex2Color(Convert.ToUInt32(strTextColor, 16), strTextAlpha);
            }
        }

        public static bool Parse(Element element, TileElement tile, GetPathHandler pathHandler)
        {
            if (element == null || element.UIJson == null)
            {
                FSLogger.Error($"Null uijson for {element}");
                return false;
            }

            FSLogger.Debug("element.ID = " + element.ElementID);

            if (isCheckMap == false)
            {
                // Map Check
                try
                {
                    // Any exception from reading or parsing the mapping file is logged here so
                    // that tile parsing still continues.
                    CreateMap();
                }
                catch (Exception e)
                {
                    FSLogger.Exception(e);
                }
                isCheckMap = true;
            }

            UIData uiData = null;
            JToken extension = null;
            JToken extraData = null;
            JToken publicExtra = null;
            try
            {
                JObject uiJsonObj = JObject.Parse(element.UIJson);
                // Non-object JSON makes JObject.Parse throw, which is caught below and turned into
                // false.
                uiData = uiJsonObj.ToObject<UIData>();
                extension = uiData?.extension;
                extraData = uiData?.extra_data;
                publicExtra = uiData?.public_extra;
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
                return false;
            }
            if (uiData == null)
            {
                FSLogger.Debug("NULL Json Object");
                return false;
            }

            // Missing title and subtitle become empty strings, while Type stays null when absent.
            tile.Title = uiData.title ?? string.Empty;
            tile.Subtitle = uiData.subtitle ?? string.Empty;
            tile.Type = uiData.type;
            tile.ItemSeparator = uiData.item_separator;
            tile.FixedPosition = uiData.fixed_position;
            tile.TileFocusable = uiData.focusable;
            tile.DefaultFocus = uiData.default_focus;

            FSLogger.Debug("UIJson type for " + tile.Title + ": " + tile.Type);

            // Collects raw paths that could not be resolved, across the four images and the
            // extension paths.
            var unloadedPathRecorder = new List<string>();

            string tileUnfocused, tileFocused, tileBgUnfocused, tileBgFocused;
            // A theme mapping entry for this element replaces all four JSON image fields at once,
            // not field by field.
            if (dicImagePath != null && dicImagePath.ContainsKey(element.ElementID))
            {
                ImageUrls prs = dicImagePath[element.ElementID];
                FSLogger.Debug(prs.focusedIcon + ", " + prs.unfocusedIcon + ", " + prs.focusedBg + ", " + prs.unfocusedBg);
                tileUnfocused = GetFullLocalPath(prs.unfocusedIcon, pathHandler, unloadedPathRecorder.Add);
                tileFocused = GetFullLocalPath(prs.focusedIcon, pathHandler, unloadedPathRecorder.Add);
                tileBgUnfocused = GetFullLocalPath(prs.unfocusedBg, pathHandler, unloadedPathRecorder.Add);
                tileBgFocused = GetFullLocalPath(prs.focusedBg, pathHandler, unloadedPathRecorder.Add);
            }
            else
            {
                tileUnfocused = GetFullLocalPath(uiData.unfocused_icon, pathHandler, unloadedPathRecorder.Add);
                tileFocused = GetFullLocalPath(uiData.focused_icon, pathHandler, unloadedPathRecorder.Add);
                tileBgUnfocused = GetFullLocalPath(uiData.unfocused_bg_icon, pathHandler, unloadedPathRecorder.Add);
                tileBgFocused = GetFullLocalPath(uiData.focused_bg_icon, pathHandler, unloadedPathRecorder.Add);
            }

            // Each state falls back to its counterpart: with unfocused empty and focused "/a.png",
            // both become "/a.png".
            tile.UnfocusedIcon = GetReplacementIfBetter(tileUnfocused, tileFocused);
            tile.FocusedIcon = GetReplacementIfBetter(tileFocused, tileUnfocused);
            tile.UnfocusedBackground = GetReplacementIfBetter(tileBgUnfocused, tileBgFocused);
            tile.FocusedBackground = GetReplacementIfBetter(tileBgFocused, tileBgUnfocused);
            tile.UiExtension = extension as JObject;
            tile.ExtraData = extraData as JObject;
            tile.PublicExtra = publicExtra as JObject;

            // Runs after UiExtension is assigned and rewrites that same object in place, so the
            // tile sees the resolved paths.
            ProcessExtensionPaths(tile.UiExtension, pathHandler, unloadedPathRecorder.Add);

            tile.UnloadedUrls = unloadedPathRecorder;

            return true;
        }

        /// <summary>
        /// Only these five keys are rewritten; a key that is missing from the extension is left
        /// untouched.
        /// </summary>
        private static void ProcessExtensionPaths(JObject extension, GetPathHandler pathHandler, Action<string> pathErrorHandler)
        {
            if (extension == null)
            {
                return;
            }
            string[] pathKeys = {
                "source_icon_url",
                "btn_unfocused_icon",
                "btn_focused_icon",
                "action_icon",
                "place_icon",
            };
            foreach (var pathKey in pathKeys)
            {
                var rawPath = extension.Value<string>(pathKey);
                if (rawPath != null)
                {
                    extension[pathKey] = GetFullLocalPath(rawPath, pathHandler, pathErrorHandler);
                }
            }
        }

        /// <summary>
        /// A blank path always takes the replacement, even if that is blank too; IMG_BAD takes it
        /// only when the replacement is non-blank, so a bad image is never swapped for nothing.
        /// </summary>
        private static string GetReplacementIfBetter(string path, string replacement)
        {
            if (string.IsNullOrWhiteSpace(path))
            {
                return replacement;
            }
            else if (path == GUIDef.IMG_BAD && !string.IsNullOrWhiteSpace(replacement))
            {
                return replacement;
            }
            else
            {
                return path;
            }
        }

        /// <summary>
        /// Returns an empty string for null and does not record it; otherwise returns either a path
        /// found on disk or IMG_BAD, and records rawPath whenever IMG_BAD is chosen.
        /// </summary>
        private static string GetFullLocalPath(string rawPath, GetPathHandler pathHandler, Action<string> pathErrorHandler)
        {
            if (rawPath == null)
            {
                FSLogger.Debug("Path is empty");
                return string.Empty;
            }
            var path = rawPath;
            if (rawPath.StartsWith("http:", StringComparison.InvariantCulture) ||
                rawPath.StartsWith("https:", StringComparison.InvariantCulture))
            {
                FSLogger.Debug("Resolve Remote URL to Local Path");

                // A blank result is treated as not yet loaded, so the raw URL is recorded for a
                // later update.
                var localPath = pathHandler?.Invoke(rawPath, true);
                if (string.IsNullOrWhiteSpace(localPath))
                {
                    pathErrorHandler?.Invoke(rawPath);  // Mark the raw path as unloaded
                    FSLogger.Debug($"Image from {rawPath} not yet loaded");
                    path = GUIDef.IMG_BAD;
                }
                else
                {
                    path = localPath;
                }

            }
            // Tested on rawPath, so only packaged relative paths get RES_PREFIX and a remote URL
            // never does; other paths are checked on disk as given.
            if (rawPath.StartsWith("Resource/", StringComparison.InvariantCulture) ||
                    rawPath.StartsWith("../shared/", StringComparison.InvariantCulture))
            {
                path = GUIDef.RES_PREFIX + rawPath;
            }

            // Final check on whatever path was chosen, including a resolved download.
            if (!File.Exists(path))
            {
                pathErrorHandler?.Invoke(rawPath);
                FSLogger.Error($"Path {path} does not exist (originally provided {rawPath})");
                path = GUIDef.IMG_BAD;
            }

            return path;
        }
    }
}
