/*
 * Converts a UIDataPreviewCh into a JSON string for a recommended channel preview. When a TV Plus
 * channel has neither a title nor a subtitle, it produces a plain image preview instead. Both
 * paths serialize through UIJson; the recommended path uses ExtPreviewCh as its extension type.
 */
namespace Tizen.Tv.App.FirstScreen.Components.LiveTV
{
    public class ExtPreviewCh
    {
        public string display_from = null;
        public string display_until = null;
        public string display_current = null;
        public string is_progress = null;
        public string is_playable = null;
    }

    public class UIDataPreviewCh
    {
        public class Extension
        {
            public string is_playable = null;
            public string is_progress = null;
            public string display_from = null;
            public string display_until = null;
            public string display_current = null;
        }

        public string title = null;
        public string subtitle = null;
        public string focused_icon = null;
        public string action_type = null;
        public string action_play_url = null;
        public Extension extension = null;

        public bool is_tvplus = false;
        public string channel_number = null;
        public string extra_data = null;
    }

    public static class ResourcePreviewCh
    {
        public static string GeneratePreviewCh(UIDataPreviewCh previewChData)
        {
            if (previewChData == null)
            {
                return null;
            }
            else if(previewChData.is_tvplus && string.IsNullOrEmpty(previewChData.title) && string.IsNullOrEmpty(previewChData.subtitle))
            {
                return GenerateImagePreview(previewChData);
            }

            UIJson<ExtPreviewCh> uiJsonPreviewCh = new UIJson<ExtPreviewCh>("LiveTVRecommendedChPreview");

            uiJsonPreviewCh.title = previewChData.title;
            uiJsonPreviewCh.subtitle = previewChData.subtitle;
            uiJsonPreviewCh.focused_icon = previewChData.focused_icon;

            // The null-conditional reads leave every extension field null when the input has no
            // extension object, instead of throwing.
            uiJsonPreviewCh.extension.is_progress = previewChData.extension?.is_progress;
            uiJsonPreviewCh.extension.is_playable = previewChData.extension?.is_playable;
            uiJsonPreviewCh.extension.display_from = previewChData.extension?.display_from;
            uiJsonPreviewCh.extension.display_until = previewChData.extension?.display_until;
            uiJsonPreviewCh.extension.display_current = previewChData.extension?.display_current;

            return uiJsonPreviewCh.ToJson();
        }

        public static string GenerateImagePreview(UIDataPreviewCh previewChData)
        {
            // Expects a non-null previewChData. Only channel_number, used as the title, and
            // focused_icon are copied, and the serialized extension is null.
            UIJsonNoExtension uiJsonImagePreview = new UIJsonNoExtension("ImagePreview");
            uiJsonImagePreview.title = previewChData.channel_number;
            uiJsonImagePreview.focused_icon = previewChData.focused_icon;
            return uiJsonImagePreview.ToJson();
        }
    }
}
