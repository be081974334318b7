/*
 * Builds the JSON for a titled layer that groups LiveTV preview items, and supplies the localized
 * titles for each layer kind.
 */
namespace Tizen.Tv.App.FirstScreen.Components.LiveTV
{
    public class UIDataPreviewLayer
    {
        public string titleText = null;
        public bool useSeperator = true;
    }

    public static class ResourcePreviewLayer
    {
        public enum ETextType
        {
          None = 0,
          Recommended,
          MostWatched,
          Recent,
          OnNow,
        }

        /// <summary>
        /// None and any undefined value fall through the switch and return null, unlike
        /// ResourceDefaultCh.Text, which returns an empty string.
        /// </summary>
        public static string Text(ETextType type)
        {
            switch (type)
            {
                case ETextType.Recommended: return Tizen.Tv.App.FirstScreen.Text.Resources.COM_TV_SID_RECOMMENDED;
                case ETextType.MostWatched: return Tizen.Tv.App.FirstScreen.Text.Resources.TV_SID_FIRSTSCREEN_MOST_WATCHED;
                case ETextType.Recent: return Tizen.Tv.App.FirstScreen.Text.Resources.TV_SID_EDEN_RECENT_CHANNELS;
                case ETextType.OnNow: return Tizen.Tv.App.FirstScreen.Text.Resources.COM_TV_SID_ON_NOW;
            }

            return null;
        }

        /// <summary>
        /// Null input gives null. Otherwise the result is a "Layer" item with no extension, whose
        /// separator flag follows useSeperator; that flag is true unless the caller clears it.
        /// </summary>
        public static string GeneratePreviewLayer(UIDataPreviewLayer layerData)
        {
            if (layerData == null)
            {
                return null;
            }

            UIJsonNoExtension uijsonLiveTVPreviewLayer = new UIJsonNoExtension("Layer");
            uijsonLiveTVPreviewLayer.title = layerData.titleText;
            uijsonLiveTVPreviewLayer.item_separator = layerData.useSeperator;

            return uijsonLiveTVPreviewLayer.ToJson();
        }
    }
}
