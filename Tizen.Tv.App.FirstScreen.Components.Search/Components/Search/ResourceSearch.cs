/*
 * Produces localized strings and JSON descriptors for the search feature's launcher tile, its
 * empty-state preview, and its recent-search entries. Text maps an ETextType to a localized
 * resource string. Each Data overload switches on an enum and hands off to a private builder (or,
 * for EEmptyType, fills the object itself); the builder fills a UIData and serializes it with
 * Json.NET. Unhandled enum values are logged and return an empty string, except in the EEmptyType
 * overload, which still returns JSON with only the type set. Every member is static and no state
 * is shared between calls.
 */
using Tizen.Tv.App.FirstScreen.Common;
using Tizen.Tv.App.FirstScreen.Components.Search;
using Newtonsoft.Json;
using TEXT = Tizen.Tv.App.FirstScreen.Text;

namespace Tizen.Tv.App.FirstScreen.Components.Search
{
    public sealed class ResourceSearch
    {
        /// <summary>
        /// ClearAll and PopupClearAll resolve to the same resource string in Text, so changing one
        /// entry there does not change the other.
        /// </summary>
        public enum ETextType { Title = 0, ClearAll, Remove, PopupClearAll, Cancel, ClearAllMessage, PopupRemove, RemoveMessage};
        public enum EUIType { Launcher = 0, EmptyLayer, RecentPreviewLayer, RecentPreview};
        public enum EEmptyType { NetworkDisable = 0, EmptyCountryUS, EmptyCountryOther};

        /// <summary>
        /// Json.NET takes JSON keys from these property names, so renaming a property changes the
        /// emitted JSON. Properties a builder leaves unset are written as null under Json.NET's
        /// default settings.
        /// </summary>
        private sealed class UIData
        {
            public string title { get; set; }
            public string focused_icon { get; set; }
            public string unfocused_icon { get; set; }
            public string type { get; set; }
        }

        /// <summary>
        /// RecentPreviewData reads this as input. It prefers name over title, uses poster as the
        /// icon, and uses type to choose a fallback icon.
        /// </summary>
        public sealed class PreviewData
        {
            public string type { get; set; }
            public string poster { get; set; }
            public string name { get; set; }
            public string title { get; set; }
        }

        /**
         * @brief VoiceTalk Domain Name
         */
        public static string VoiceName()
        {
            return "COM_TV_SID_SEARCH";
        }
        /**
         * @brief Text
         * @param[in] type ETextType
         */
        public static string Text(ETextType type)
        {
            // Localized strings come from the generated resource class, so the result follows the
            // current UI culture.
            switch (type)
            {
                case ETextType.Title:
                    return TEXT.Resources.COM_TV_SID_SEARCH;
                case ETextType.ClearAll:
                    return TEXT.Resources.COM_IDWS_MOIP_CLEAR_ALL;
                case ETextType.Remove:
                    return TEXT.Resources.IDWS_MOIP_SKYPE_REMOVE_KR_LIST;
                case ETextType.PopupClearAll:
                    return TEXT.Resources.COM_IDWS_MOIP_CLEAR_ALL;
                case ETextType.Cancel:
                    return TEXT.Resources.UID_CANCEL;
                case ETextType.ClearAllMessage:
                    return TEXT.Resources.TV_SID_SURE_WANT_TO_DELETE_ENTIRE_SEARCH_HISTORY;
                case ETextType.PopupRemove:
                    return TEXT.Resources.UID_REMOVE;
                case ETextType.RemoveMessage:
                    return TEXT.Resources.TV_SID_MIX_REMOVE_FROM_THIS_LIST_KR_16;
                default:
                    Logger.Debug("Wrong type !!! : " + type.ToString());
                    // An out-of-range value is logged and returns an empty string rather than
                    // throwing, so callers get no exception to react to.
                    return "";
            }
        }
        /**
        * @brief Data
        * @param[in] type Select type
            * @param[in] highContrast 0 for the normal icon, otherwise the high contrast icon
        */
        public static string Data(EUIType type, int highContrast = 0)
        {
            // RecentPreview has no case here and needs the PreviewData overload; passing it to
            // this overload logs and returns "".
            switch (type)
            {
                case EUIType.Launcher:
                    return LauncherData(highContrast);
                case EUIType.EmptyLayer:
                    return EmptyLayerData();
                case EUIType.RecentPreviewLayer:
                    return RecentPreviewLayerData();
                default:
                    Logger.Debug("Wrong type !!! : " + type.ToString());
                    return "";
            }
        }
        /**
         * @brief Data
         * @param[in] type select type
         */
        public static string Data(EEmptyType type)
        {
            // The type is set before the switch, so even an unmatched value serializes to valid
            // JSON with a null title.
            UIData uiData = new UIData();
            uiData.type = "SearchEmptyPreview";

            switch (type)
            {
                case EEmptyType.NetworkDisable:
                    uiData.title = TEXT.Resources.TV_SID_EDEN_NOT_CONNECTED_INTERNET_FEATURE_INTERNET;
                    break;
                case EEmptyType.EmptyCountryUS:
                    uiData.title = TEXT.Resources.TV_SID_SEARCH_FOR_TV_PROGRAM_TV_CHANNEL_APPLICATION;
                    break;
                case EEmptyType.EmptyCountryOther:
                    uiData.title = TEXT.Resources.TV_SID_SEARCH_FOR_CONTENT_BY_KEYWORD;
                    break;
                default:
                    Logger.Debug("Wrong type !!! : " + type.ToString());
                    break;
            }
            Logger.Debug("uiData.title: " + uiData.title);
            return  JsonConvert.SerializeObject(uiData);
        }
        /**
         * @brief Data
         * @param[in] type Select type
         * @param[in] previewData previewData for Preview. ex. { "type":"ImageTextPreview", "title":"titleValue", "focused_icon":"iconValue" }
         */
        public static string Data(EUIType type, PreviewData previewData)
        {
            // RecentPreview is the only case handled; any other value, including Launcher, returns
            // "".
            switch (type)
            {
                case EUIType.RecentPreview:
                    return RecentPreviewData(previewData);
                default:
                    Logger.Debug("Wrong type !!! : " + type.ToString());
                    return "";
            }
        }

        private static string LauncherData(int highContrast)
        {
            UIData uiData = new UIData();
            uiData.type = "System";
            uiData.title = Text(ETextType.Title);
            uiData.focused_icon = "Resource/apps/search/focused.png";
            // Only exactly 0 selects the normal icon; any other value, including negative ones,
            // selects white.png. The focused icon is the same in both modes.
            if(highContrast==0)
                uiData.unfocused_icon = "Resource/apps/search/normal.png";
            else // High Contrast
                uiData.unfocused_icon = "Resource/apps/search/white.png";
            return  JsonConvert.SerializeObject(uiData);
        }
        /**
         * @brief Get Layer Data.
         */
        private static string EmptyLayerData()
        {
            // Only type is set, so title and both icon keys serialize as null.
            UIData uiData = new UIData();
            uiData.type = "Layer";
            return  JsonConvert.SerializeObject(uiData);
        }

        /**
         * @brief Get RecentPreview Layer Data.
         */
        private static string RecentPreviewLayerData()
        {
            UIData uiData = new UIData();
            uiData.type = "Layer";
            uiData.title = TEXT.Resources.COM_TV_SID_RECENT_SEARCHES;
            return  JsonConvert.SerializeObject(uiData);
        }

        private static string RecentPreviewData(PreviewData previewData)
        {
            // previewData is dereferenced without a check, so a null argument throws a
            // NullReferenceException here, before any JSON is built.
            Logger.Debug("previewData.type: " + previewData.type + " /previewData.poster: '" + previewData.poster + "'");
            Logger.Debug("previewData.name: " + previewData.name + " /previewData.title: " + previewData.title);

            UIData uiData = new UIData();
            uiData.type = "ImageTextPreview";
            uiData.title = previewData.name;
            uiData.focused_icon = previewData.poster;

            // IsNullOrEmpty keeps a whitespace-only name. For example, name "" with title "News"
            // gives title "News", but name " " stays " ".
            if (string.IsNullOrEmpty(uiData.title))
            {
                uiData.title = previewData.title;
            }

            // The "web" type always replaces the poster with the browser icon, even when a poster
            // was supplied.
            if (previewData.type == "web")
            {
                uiData.focused_icon = "Resource/search/org.tizen.browser_accelerator_apps.png";
            }
            else if (string.IsNullOrWhiteSpace(uiData.focused_icon))
            {
                // This branch runs only when the poster is null, empty or whitespace. For example,
                // type "epg" with poster " " yields search_default_tv.png. Any other type,
                // including null, falls to the default case and gets the video-app icon.
                switch (previewData.type)
                {
                    case "channel":
                    case "umd_channel":
                    case "epg":
                        uiData.focused_icon = "Resource/search/search_default_tv.png";
                        break;
                    default:
                        uiData.focused_icon = "Resource/search/search_default_video_app.png";
                        break;
                }
            }
            return  JsonConvert.SerializeObject(uiData);
        }
    }
}
