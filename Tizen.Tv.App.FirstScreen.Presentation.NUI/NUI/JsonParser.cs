/*
 * Fills a TileElement from the JSON held in element.UIJson. The JSON is deserialized into the
 * private UIData shape and copied onto the tile. Each image path goes through GetFullLocalPath:
 * the four icons and chosen keys inside the extension and extra_data objects. It maps http(s) URLs
 * through the path handler and resource paths through a prefix, and substitutes GUIDef.IMG_BAD
 * when no file exists. Raw paths that could not be resolved are gathered into tile.UnloadedUrls.
 * Parse returns false before touching the tile when the element or its JSON is null or parsing
 * throws.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.IO;

namespace Tizen.Tv.App.FirstScreen.Presentation.NUI
{
    static class JsonParser
    {
        public static bool Parse(Element element, TileElement tile, GetPathHandler pathHandler, GetImageSizeHandler sizeHandler)
        {
            if (element == null || element.UIJson == null)
            {
                Common.Logger.Error($"Null uijson for {element}");
                return false;
            }

            UIData data = null;
            JToken ext = null;
            JToken extra_data = null;

            try
            {
                Common.Logger.Debug($"Parse {element.UIJson}");
                JObject jObject = Newtonsoft.Json.Linq.JObject.Parse(element.UIJson);
                // Properties bind to JSON keys by name; a missing string stays null and a missing
                // bool stays false.
                data = jObject.ToObject<UIData>();
                ext = data?.extension;
                extra_data = data?.extra_data;
            }
            catch (Exception e)
            {
                Common.Logger.Exception(e);
                return false;
            }

            if (data == null)
            {
                // Deserialization has failed.
                Common.Logger.Debug("NULL Json Object");
                return false;
            }

            tile.Title = data.title ?? string.Empty;
            tile.Subtitle = data.subtitle ?? string.Empty;
            tile.Type = data.type;
            tile.ItemSeparator = data.item_separator;
            tile.FixedPosition = data.fixed_position;

            Common.Logger.Debug($"UIJson type for {tile.Title}: {tile.Type}");

            var unloadedUrls = new List<string>();
            // The local function captures unloadedUrls, so every lookup below, including those
            // inside the extension objects, appends failed raw paths to one list.
            void AddUnloadedPath(string url) => unloadedUrls.Add(url);

            string unfocused = GetFullLocalPath(
                data.unfocused_icon, pathHandler, AddUnloadedPath);
            string focused = GetFullLocalPath(
                data.focused_icon, pathHandler, AddUnloadedPath);
            string unfocusedBg = GetFullLocalPath(
                data.unfocused_bg_icon, pathHandler, AddUnloadedPath);
            string focusedBg = GetFullLocalPath(
                data.focused_bg_icon, pathHandler, AddUnloadedPath);

            // Each state falls back to the other: with unfocused empty and focused resolved to a
            // real file, both icons use that file; if one is IMG_BAD and the other real, the real
            // one is used for both; if both are IMG_BAD both stay so.
            tile.UnfocusedIcon = GetReplacementIfBetter(unfocused, focused);
            tile.FocusedIcon = GetReplacementIfBetter(focused, unfocused);

            tile.UnfocusedBackground = GetReplacementIfBetter(unfocusedBg, focusedBg);
            tile.FocusedBackground = GetReplacementIfBetter(focusedBg, unfocusedBg);

            // The casts give null when the key is absent, and ProcessExtensionPaths then does
            // nothing for that object.
            tile.UiExtension = (ext as JObject);
            tile.ExtraData = (extra_data as JObject);

            ProcessExtensionPaths(tile.UiExtension, pathHandler, AddUnloadedPath);
            ProcessExtensionPaths(tile.ExtraData, pathHandler, AddUnloadedPath);

            tile.UnloadedUrls = unloadedUrls;
            return true;
        }

        /// <summary>
        /// Rewrites the listed keys in place in the tile's JObject, so the stored extension ends up
        /// holding resolved local paths or IMG_BAD; keys that are absent are not added.
        /// </summary>
        private static void ProcessExtensionPaths(JObject extension, GetPathHandler pathHandler, Action<string> pathErrorHandler)
        {
            if (extension == null)
            {
                return;
            }

            var inspectKeys = new[]
            {
                "source_icon_url",
                "btn_unfocused_icon",
                "btn_focused_icon",
                "action_icon",
                "place_icon",
            };

            foreach (var key in inspectKeys)
            {
                var value = extension.Value<string>(key);

                if (value != null)
                {
                    extension[key] = GetFullLocalPath(value, pathHandler, pathErrorHandler);
                }
            }
        }

        /// <summary>
        /// Keeps path unless it is blank, or it is IMG_BAD and the replacement is not blank; a
        /// blank path with a blank replacement returns the replacement as is.
        /// </summary>
        private static string GetReplacementIfBetter(string path, string replacement)
        {
            if (string.IsNullOrWhiteSpace(path))
            {
                return replacement;
            }

            if (path == GUIDef.IMG_BAD && !string.IsNullOrWhiteSpace(replacement))
            {
                return replacement;
            }

            return path;
        }

        /// <summary>
        /// Null yields an empty string without being reported, but an empty string is not null: it
        /// fails the file check below, is reported as unloaded, and becomes IMG_BAD.
        /// </summary>
        private static string GetFullLocalPath(string rawPath, GetPathHandler pathHandler, Action<string> pathErrorHandler)
        {
            if (rawPath == null)
            {
                Common.Logger.Debug("Path is empty");
                return string.Empty;
            }

            var final = rawPath;

            if (rawPath.StartsWith("http:", StringComparison.InvariantCulture) ||
                rawPath.StartsWith("https:", StringComparison.InvariantCulture))
            {
                // Url
                Common.Logger.Debug("Resolve Remote URL to Local Path");

                // A blank answer means no local copy yet, so the raw URL is recorded for a later
                // update and IMG_BAD is used meanwhile.
                var url = pathHandler?.Invoke(rawPath, true);

                if (string.IsNullOrWhiteSpace(url))
                {
                    pathErrorHandler?.Invoke(rawPath);
                    Common.Logger.Debug($"Image from {rawPath} not yet loaded");
                    final = GUIDef.IMG_BAD;
                }
                else
                {
                    final = url;
                }
            }

            // The URL branch and this branch test rawPath, so at most one of them rewrites final;
            // the prefixed form is what the file check below tests and what is returned.
            if (rawPath.StartsWith("Resource/", StringComparison.InvariantCulture) ||
                rawPath.StartsWith("../shared/", StringComparison.InvariantCulture))
            {
                // 앱 내의 Resource 경로 기호는 ../ 이지만, nui 에서 ./를 지정해야 내장된 리소스를 불러올 수 있다.
                final = $"{GUIDef.RES_PREFIX}{rawPath}";
            }

            // Also the only check applied to plain paths; for a URL whose handler gave nothing,
            // final is already IMG_BAD, so this tests IMG_BAD itself.
            if (File.Exists(final) == false)
            {
                pathErrorHandler?.Invoke(rawPath);
                Common.Logger.Error($"Path {final} does not exist (originally provided {rawPath})");
                final = GUIDef.IMG_BAD;
            }

            return final;
        }

        /// <summary>
        /// Property names mirror the snake_case JSON keys because binding is by name; renaming one
        /// stops that key from being read.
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
            public JObject extra_data { get; set; }
            public JObject extension { get; set; }
        }
    }
}
