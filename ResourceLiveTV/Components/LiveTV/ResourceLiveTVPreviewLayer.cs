using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;

namespace Tizen.Tv.App.CoBA.Components.LiveTV
{
    /// <summary>
    /// Input for a preview row header; the separator is on unless the caller turns it off.
    /// </summary>
    public class UIDataPreviewLayer
    {
        public string titleText = null;          /**< Title text */
        public bool useSeperator = true;       /**< Indicates the use of seperator when adding item to this component. Default value is true */
    }

    public static class ResourcePreviewLayer
    {
        /**
         * @brief Key for the Text resource file
         *
         * If it's needed to add new string(key) to Text Resource, need to add new item to this enum as well.
         */
        public enum TextType
        {
            None,
            Recommended,
            MostWatched,
            Recent,
            OnNow,
        }


        /// <summary>
        /// None and any unmapped value return null, unlike ResourceLiveTV.Text, which returns an
        /// empty string.
        /// </summary>
        public static string Text(TextType type)
        {
            switch (type)
            {
                case TextType.Recommended:
                    return ResourceHelper.Text("COM_TV_SID_RECOMMENDED");

                case TextType.MostWatched:
                    return ResourceHelper.Text("TV_SID_FIRSTSCREEN_MOST_WATCHED");

                case TextType.Recent:
                    return ResourceHelper.Text("TV_SID_EDEN_RECENT_CHANNELS");

                case TextType.OnNow:
                    return ResourceHelper.Text("COM_TV_SID_ON_NOW");

                default:
                    return null;
            }
        }

        /// <summary>
        /// Builds the row JSON; returns null for null input, and a null title is passed through as
        /// is.
        /// </summary>
        public static string GeneratePreviewLayer(UIDataPreviewLayer layerData)
        {
            if (layerData == null)
            {
                return null;
            }

            UIJsonNoExtension prevJsonData = new UIJsonNoExtension(UIJsonType.Layer);
            prevJsonData.title = layerData.titleText;
            prevJsonData.item_separator = layerData.useSeperator;

            return prevJsonData.ToJson();
        }
    }
}
