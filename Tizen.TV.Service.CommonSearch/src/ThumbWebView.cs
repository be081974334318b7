/*
 * Shows one web search result as a single ImageItem filled from a WebModel with an image, a title
 * and a subtitle. Unlike the video view, it has no logo, no overlay and no fallback image on load
 * failure. The constructor fills the item, UpdateItem rebinds it from a LinearBridge entry when
 * the view is reused, FocusChange sets its focused state, and UnloadItem removes and disposes it.
 */
using System;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.NUI;

namespace Tizen.TV.Service.CommonSearch
{
    /// <summary>
    /// Thumb view item for web
    /// </summary>
    internal class ThumbWebView : Control
    {
        /// <summary>
        /// Null when the constructor got no WebModel or after UnloadItem. UpdateItem then recreates
        /// it, and FocusChange returns early while it is null.
        /// </summary>
        private ImageItem imageItem = null;

        /// <summary>
        /// create thumb view item
        /// </summary>
        /// <param name="data">item data</param>
        public ThumbWebView(object data) : base()
        {
            // A non-WebModel argument leaves the control empty, with no child added.
            LoadItem(data);
        }

        /// <summary>
        /// unload thumb view item
        /// </summary>
        public void UnloadItem()
        {
            if (imageItem != null)
            {
                Remove(imageItem);
                imageItem.Dispose();
                imageItem = null;
            }
        }

        /// <summary>
        /// update thumb view item
        /// </summary>
        /// <param name="bridge">linear bridge</param>
        /// <param name="groupIndex">group Index</param>
        /// <param name="itemIndex">item Index</param>
        public void UpdateItem(LinearBridge bridge, int groupIndex, int itemIndex)
        {
            if (bridge == null)
            {
                SearchLogger.Log($"-----bridge == null");
                return;
            }

            // The item index is passed before the group index. A missing or non-web entry returns
            // early and leaves the previous text and image in place.
            WebModel itemData = bridge.GetData(itemIndex, groupIndex) as WebModel;
            if (itemData == null)
            {
                SearchLogger.Log($"-----itemData == null");
                return;
            }

            // Uses the wider RESULT_LIST_ITEM_APP_W width, minus 4 like the height, so it matches
            // the item built in LoadItem.
            if (imageItem == null)
            {
                imageItem = new ImageItem("C_ImageItem_WhiteMultiline01")
                {
                    Size2D = new Size2D(CommonDefine.RESULT_LIST_ITEM_APP_W - 4, CommonDefine.RESULT_LIST_ITEM_H - 4),
                    Position = new Position(0, 0, 0),
                };

                Add(imageItem);
            }

            // Reset first so that a null or empty imagePath shows no picture left over from the
            // item this view displayed before.
            imageItem.MainImageURL = "";
            if (itemData.imagePath != null && itemData.imagePath.Length > 0)
            {
                imageItem.MainImageURL = itemData.imagePath;
            }
            imageItem.MainText = itemData.title;
            imageItem.SubText1 = itemData.subTitle;
            SearchLogger.Log($"-----MainText[{itemData.title}], SubText1[{itemData.subTitle}]");
        }

        /// <summary>
        /// change item focus
        /// </summary>
        /// <param name="bridge">linear bridge</param>
        /// <param name="groupIndex">group Index</param>
        /// <param name="itemIndex">item Index</param>
        /// <param name="FlagFocused">whether the item is focused</param>
        public void FocusChange(LinearBridge bridge, int groupIndex, int itemIndex, bool FlagFocused)
        {
            if (bridge == null)
            {
                SearchLogger.Log($"-----bridge == null");
                return;
            }

            if (imageItem == null)
            {
                SearchLogger.Log($"-----imageItem == null");
                return;
            }

            // Only StateFocused changes, because this item has no logo whose opacity would follow
            // focus.
            if (FlagFocused)
            {
                imageItem.StateFocused = true;
            }
            else
            {
                imageItem.StateFocused = false;
            }
        }

        private void LoadItem(object data)
        {
            // On a type mismatch, nothing is created and imageItem stays null until UpdateItem
            // supplies a WebModel.
            WebModel itemData = data as WebModel;
            if (itemData == null)
            {
                SearchLogger.Log($"-----itemData == null, return !!! ");
                return;
            }

            imageItem = new ImageItem("C_ImageItem_WhiteMultiline01")
            {
                Size2D = new Size2D(CommonDefine.RESULT_LIST_ITEM_APP_W - 4, CommonDefine.RESULT_LIST_ITEM_H - 4),
                Position = new Position(0, 0, 0),

                MainImageURL = itemData.imagePath,
                MainText = itemData.title,
                SubText1 = itemData.subTitle,
            };

            // The item is added only after all its properties are set in the initializer.
            this.Add(imageItem);
        }
    }
}
