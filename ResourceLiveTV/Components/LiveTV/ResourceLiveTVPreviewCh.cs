/*
 * Turns preview channel data into one of two UI JSON layouts. GeneratePreviewCh sends a TV Plus
 * item that has neither title nor subtitle to GenerateImagePreview, which keeps only the channel
 * number as title and the focused icon. Any other item becomes a recommended channel preview whose
 * extension carries the playable, progress and display time strings.
 */
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;

using UIJsonExtProgressCh = Tizen.Tv.App.CoBA.Components.LiveTV.UIJson<Tizen.Tv.App.CoBA.Components.LiveTV.ExtPreviewCh>;

namespace Tizen.Tv.App.CoBA.Components.LiveTV
{
    /// <summary>
    /// Holds the extension payload serialized with the preview JSON. The flags are kept as strings,
    /// like the nested Extension they are copied from.
    /// </summary>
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
        public string title = null;                     /**< A title text */
        public string subtitle = null;                  /**< A secondary title text */
        public string focused_icon = null;              /**< File path to icon image data when focused. */
        public string action_type = null;
        public string action_play_url = null;

        public Extension extension = null;               /**< It needs extension structure for reference of specific context. */

        public bool is_tvplus = false;                  /**< Indicates current item is for TVPLUS or not */
        public string channel_number = null;
        public string extra_data = null;

        public class Extension
        {
            public string is_playable = null;
            public string is_progress = null;
            public string display_from = null;
            public string display_until = null;
            public string display_current = null;
        }

    }

    public static class ResourcePreviewCh
    {
        /// <summary>
        /// Example: is_tvplus true with title null and subtitle "" gives the image preview, while
        /// the same item with title "News" takes the normal path. A null extension leaves all five
        /// extension fields null.
        /// </summary>
        public static string GeneratePreviewCh(UIDataPreviewCh previewChData)
        {
            if (previewChData == null)
            {
                return null;
            }

            if (previewChData.is_tvplus && string.IsNullOrEmpty(previewChData.title) && string.IsNullOrEmpty(previewChData.subtitle))
            {
                return GenerateImagePreview(previewChData);
            }

            UIJsonExtProgressCh prevJsonData = new UIJsonExtProgressCh(UIJsonType.LiveTVRecommendedChPreview);
            prevJsonData.title = previewChData.title;
            prevJsonData.subtitle = previewChData.subtitle;
            prevJsonData.focused_icon = previewChData.focused_icon;
            prevJsonData.extension.is_progress = previewChData.extension?.is_progress;
            prevJsonData.extension.is_playable = previewChData.extension?.is_playable;
            prevJsonData.extension.display_from = previewChData.extension?.display_from;
            prevJsonData.extension.display_until = previewChData.extension?.display_until;
            prevJsonData.extension.display_current = previewChData.extension?.display_current;

            return prevJsonData.ToJson();
        }

        /// <summary>
        /// Does not check its argument; GeneratePreviewCh calls it only after its own null check.
        /// The subtitle is left unset.
        /// </summary>
        public static string GenerateImagePreview(UIDataPreviewCh previewChData)
        {
            UIJsonNoExtension prevJsonData = new UIJsonNoExtension(UIJsonType.ImagePreview);
            prevJsonData.title = previewChData.channel_number;
            prevJsonData.focused_icon = previewChData.focused_icon;

            return prevJsonData.ToJson();
        }
    }
}
