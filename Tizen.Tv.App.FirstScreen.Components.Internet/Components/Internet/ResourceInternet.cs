/*
 * Maps enum values to localized resource strings and builds JSON strings that describe internet UI
 * elements. Text returns one resource string per text type. The two Data overloads dispatch by UI
 * type to private builders, which fill an InternetElementData and serialize it with Json.NET.
 * Layer types need no input, while the preview type takes its title and focused icon from an
 * InputData. Any type an overload does not handle is logged and yields an empty string.
 */
using Tizen.Tv.App.FirstScreen.Common;

using Tizen.Tv.App.FirstScreen.Text;

using Newtonsoft.Json;

namespace Tizen.Tv.App.FirstScreen.Components.Internet
{
    public sealed class ResourceInternet
    {
        public enum ETextType
        {
            ClearAllMenu = 0,
            RemoveMenu,
            PopupClearAll,
            Cancel,
            ClearAllMessage,
            PopupRemove,
            RemoveMessage,
        }

        public enum EUIType
        {
            RECENT_LAYER = 0,
            RECOMMEND_LAYER,
            PREVIEW
        }

        /// <summary>
        /// Each defined ETextType has its own resource string. A value outside the enum, such as
        /// one cast from an integer, reaches the default branch, is logged, and returns an empty
        /// string.
        /// </summary>
        public static string Text(ETextType type)
        {
            switch(type)
            {
                case ETextType.ClearAllMenu:
                    return Resources.UID_CLEAR_ALL;
                case ETextType.RemoveMenu:
                    return Resources.IDWS_MOIP_SKYPE_REMOVE_KR_LIST;
                case ETextType.PopupClearAll:
                    return Resources.COM_IDWS_MOIP_CLEAR_ALL;
                case ETextType.Cancel:
                    return Resources.UID_CANCEL;
                case ETextType.ClearAllMessage:
                    return Resources.TV_SID_DO_YOU_WANT_TO_DELETE_ALL_ITEMS;
                case ETextType.PopupRemove:
                    return Resources.UID_REMOVE;
                case ETextType.RemoveMessage:
                    return Resources.TV_SID_MIX_REMOVE_FROM_THIS_LIST_KR_16;
                default:
                    Logger.Debug("Wrong type !!! : " + type.ToString());
                    return "";
            }
        }

        /// <summary>
        /// Only the two layer types are handled here. Passing PREVIEW to this overload logs and
        /// returns an empty string, because building a preview needs the overload that takes
        /// InputData.
        /// </summary>
        public static string Data(EUIType type)
        {
            switch(type)
            {
                case EUIType.RECENT_LAYER:
                    return RecentLayerData();
                case EUIType.RECOMMEND_LAYER:
                    return RecommendLayerData();
            }

            Logger.Debug("Wrong type !!! : " + type.ToString());
            return "";
        }

        /// <summary>
        /// Only PREVIEW is handled here, and inputData must be non-null because PreviewData reads
        /// its fields. Layer types passed to this overload log and return an empty string.
        /// </summary>
        public static string Data(EUIType type, InputData inputData)
        {
            switch(type)
            {
                case EUIType.PREVIEW :
                    return PreviewData(inputData);
            }

            Logger.Debug("Wrong type !!! : " + type.ToString());
            return "";
        }

        private static string LauncherUIData()
        {
            return "";
        }

        /// <summary>
        /// The two layer builders differ only in their title. The icon and stored id properties
        /// stay unset and serialize as null, while extension keeps its default values.
        /// </summary>
        private static string RecentLayerData()
        {
            InternetElementData ied = new InternetElementData();
            ied.type = "Layer";
            ied.title = Resources.COM_SID_RECENT;
            return JsonConvert.SerializeObject(ied);
        }

        private static string RecommendLayerData()
        {
            InternetElementData ied = new InternetElementData();
            ied.type = "Layer";
            ied.title = Resources.TV_SID_EDEN_RECOMMENDED_FOR_YOU;
            return JsonConvert.SerializeObject(ied);
        }

        private static string PreviewData(InputData inputData)
        {
            InternetElementData ied = new InternetElementData();
            ied.type = "InternetPreview";
            ied.title = inputData.title;
            ied.focused_icon = inputData.focused_icon;
            return JsonConvert.SerializeObject(ied);
        }

        /// <summary>
        /// With opt-in serialization, only members marked JsonProperty appear in the JSON. Because
        /// extension is initialized inline, every serialized element includes an extension object.
        /// </summary>
        [JsonObject(MemberSerialization.OptIn)]
        public sealed class InternetElementData
        {
            [JsonProperty]
            public string title { get; set; }
            [JsonProperty]
            public string focused_icon { get; set; }
            [JsonProperty]
            public string unfocused_icon { get; set; }
            [JsonProperty]
            public string stored_id { get; set; }
            [JsonProperty]
            public string type { get; set; }
            [JsonProperty]
            public InternetAppElementExtensionData extension = new InternetAppElementExtensionData();
        }

        /// <summary>
        /// The defaults serialize as is_lock false, dim false, percent 0 and an empty
        /// progress_image.
        /// </summary>
        [JsonObject(MemberSerialization.OptIn)]
        public class InternetAppElementExtensionData
        {
            [JsonProperty]
            public bool is_lock = false;
            [JsonProperty]
            public bool dim = false;
            [JsonProperty]
            public int percent = 0;
            [JsonProperty]
            public string progress_image = "";
        }

        /// <summary>
        /// This type is never serialized itself. PreviewData copies its title and focused_icon into
        /// an InternetElementData.
        /// </summary>
        public sealed class InputData
        {
            public string title { get; set; }
            public string focused_icon { get; set; }
        }
    }
}
