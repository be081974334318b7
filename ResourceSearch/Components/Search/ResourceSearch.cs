/*
 * Builds localized strings and JSON "ui_data" payloads for a search launcher entry, its layers and
 * its preview tiles. Text and the private builders look up resource keys through
 * ResourceHelper.Text. Each Data overload switches on an enum and hands off to a builder. Each
 * builder fills a UIData, sets its type string and serializes it with Json.NET. Icon paths are
 * appended to ResourceHelper.BASE_PATH, which is resolved once and then reused. Enum values that
 * no case handles are logged and give an empty string.
 */
using Tizen.TV.Service.CoBA.Common;
using Tizen.Tv.App.CoBA.Text.Search;
using Newtonsoft.Json;
using Tizen.TV.Application.Utility;
using System.Runtime.Loader;

namespace Tizen.Tv.App.CoBA.Components.Search
{
    public partial class ResourceSearch
    {
        /// <summary>
        /// Returns the raw resource key, not localized text; Text(TextType.Title) looks up the same
        /// key in the current language.
        /// </summary>
        public static string VoiceName()
        {
            return "COM_TV_SID_SEARCH";
        }

        public enum TextType
        {
            Title = 0,
            ClearAll = 1,
            Remove = 2,
            Cancel = 3,
            ClearAllMessage = 4,
            PopupRemove = 5,
            RemoveMessage = 6,
        };

        public static string Text(TextType type)
        {
            // Each case resolves one resource key. The result is null if the lookup throws or the
            // key is missing. A value outside the enum, such as (TextType)7, falls through to the
            // log and returns "".
            switch (type)
            {
                case TextType.Title:
                    return ResourceHelper.Text("COM_TV_SID_SEARCH");
                case TextType.ClearAll:
                    return ResourceHelper.Text("COM_IDS_3D_DELETE_ALL_FILE_V2");
                case TextType.Remove:
                    return ResourceHelper.Text("IDWS_MOIP_SKYPE_REMOVE_KR_LIST");
                case TextType.Cancel:
                    return ResourceHelper.Text("UID_CANCEL");
                case TextType.ClearAllMessage:
                    return ResourceHelper.Text("TV_SID_SURE_WANT_TO_DELETE_ENTIRE_SEARCH_HISTORY");
                case TextType.PopupRemove:
                    return ResourceHelper.Text("UID_REMOVE");
                case TextType.RemoveMessage:
                    return ResourceHelper.Text("TV_SID_MIX_REMOVE_FROM_THIS_LIST_KR_16");
            }
            FSLogger.Debug("Wrong type !!! : " + type);

            return "";
        }

        public enum UIType
        {
            Launcher = 0,
            EmptyLayer = 1,
            RecentPreviewLayer = 2,
            RecentPreview = 3,
        };

        /// <summary>
        /// Gets ui_data for launcher and layers
        /// </summary>
        /// <param name="highContrast">0: normal, 1~: high contrast</param>
        public static string Data(UIType type, int highContrast = 0)
        {
            // RecentPreview has no case here because it needs the PreviewData overload, so
            // Data(UIType.RecentPreview) logs and returns "".
            switch (type)
            {
                case UIType.Launcher:
                    return LauncherData(highContrast);

                case UIType.EmptyLayer:
                    return EmptyLayerData();

                case UIType.RecentPreviewLayer:
                    return RecentPreviewLayerData();

            }
            FSLogger.Debug("Wrong type !!! : " + type);

            return "";
        }

        public enum EmptyType
        {
            NetworkDisable = 0,
            EmptyCountrySupportChannelSearch = 1,
            EmptyCountryOther = 2,
        };

        /// <summary>
        /// Gets ui_data for empty preview
        /// </summary>
        public static string Data(EmptyType type)
        {
            // The type is set before the switch, so an unknown EmptyType still serializes a
            // payload, with title left null.
            UIData uiData = new UIData();
            uiData.type = "SearchEmptyPreview";
            switch (type)
            {
                case EmptyType.NetworkDisable:
                    uiData.title = ResourceHelper.Text("TV_SID_EDEN_NOT_CONNECTED_INTERNET_FEATURE_INTERNET");
                    break;
                case EmptyType.EmptyCountrySupportChannelSearch:
                    uiData.title = ResourceHelper.Text("TV_SID_SEARCH_FOR_TV_PROGRAM_TV_CHANNEL_APPLICATION");
                    break;
                case EmptyType.EmptyCountryOther:
                    uiData.title = ResourceHelper.Text("TV_SID_SEARCH_TITLE_APP_VIDEO_URL");
                    break;
                default:
                    FSLogger.Debug("Wrong type !!! : " + type);
                    break;

            }
            FSLogger.Debug("uiData.title: " + uiData.title);

            return JsonConvert.SerializeObject(uiData);
        }

        public sealed class PreviewData
        {
            public string type { get; set; }
            public string poster { get; set; }
            public string name { get; set; }
            public string title { get; set; }
            public bool adultFlag { get; set; }
        }

        /// <summary>
        /// Only RecentPreview is accepted; every other UIType is logged and returns "".
        /// </summary>
        public static string Data(UIType type, PreviewData previewData)
        {
            switch (type)
            {
                case UIType.RecentPreview:
                    return RecentPreviewData(previewData);
            }
            FSLogger.Debug("Wrong type !!! : " + type);

            return "";
        }

        /// <summary>
        /// No JSON attributes are applied, so these property names become the payload keys exactly
        /// as spelled; renaming one changes the JSON.
        /// </summary>
        private sealed class UIData
        {
            public string title { get; set; }
            public string focused_icon { get; set; }
            public string unfocused_icon { get; set; }
            public string type { get; set; }
        }

        private static string LauncherData(int highContrast)
        {
            UIData uiData = new UIData();
            uiData.type = "System";

            uiData.title = Text(TextType.Title);
            uiData.focused_icon = ResourceHelper.BASE_PATH + "Resource/apps/search/focused.png";
            // Any nonzero highContrast (1, 2, …), or IsTheWall, selects white.png; otherwise
            // normal.png is used. The focused icon is the same in both cases.
            if (highContrast != 0 || FSSystemProperty.IsTheWall)
            {
                uiData.unfocused_icon = ResourceHelper.BASE_PATH + "Resource/apps/search/white.png";
            }
            else
            {
                uiData.unfocused_icon = ResourceHelper.BASE_PATH + "Resource/apps/search/normal.png";
            }
            return JsonConvert.SerializeObject(uiData);
        }

        private static string EmptyLayerData()
        {
            UIData uiData = new UIData();
            uiData.type = "Layer";
            return JsonConvert.SerializeObject(uiData);
        }

        private static string RecentPreviewLayerData()
        {
            UIData uiData = new UIData();
            uiData.type = "Layer";
            uiData.title = ResourceHelper.Text("COM_TV_SID_RECENT_SEARCHES");
            return JsonConvert.SerializeObject(uiData);
        }

        private static string RecentPreviewData(PreviewData previewData)
        {
            // previewData must not be null, because it is dereferenced here before any check.
            FSLogger.Debug("previewData.type: " + previewData.type + " /previewData.poster: " + previewData.poster);
            FSLogger.Debug("previewData.name: " + previewData.name + " /previewData.title: " + previewData.title);
            FSLogger.Debug(string.Format("previewData.adultFlag: {0}", previewData.adultFlag));

            UIData uiData = new UIData();
            uiData.type = "ImageTextPreview";
            uiData.title = previewData.name;
            uiData.focused_icon = previewData.poster;

            // name is preferred, and title is used only when name is null or empty. The result can
            // still be null if both are missing.
            if (string.IsNullOrEmpty(uiData.title))
            {
                uiData.title = previewData.title;
            }
            // Order of precedence: a "web" type replaces any poster; otherwise adultFlag forces
            // the lock image; a default is used only when the poster is blank. For example, type
            // "epg" with poster "" gives search_default_tv.png, while type "movie" with poster "
            // " gives search_default_video_app.png.
            if (previewData.type == "web")
            {
                uiData.focused_icon = ResourceHelper.BASE_PATH + "Resource/search/org.tizen.browser_accelerator_apps.png";
            }
            else if (previewData.adultFlag)
            {
                uiData.focused_icon = ResourceHelper.BASE_PATH + "Resource/search/search_default_lock.png";
            }
            else if (string.IsNullOrWhiteSpace(uiData.focused_icon))
            {
                switch (previewData.type)
                {
                    case "channel":
                    case "umd_channel":
                    case "epg":
                        uiData.focused_icon = ResourceHelper.BASE_PATH + "Resource/search/search_default_tv.png";
                        break;
                    default:
                        uiData.focused_icon = ResourceHelper.BASE_PATH + "Resource/search/search_default_video_app.png";
                        break;
                }
            }

            return JsonConvert.SerializeObject(uiData);
        }
    }
}
