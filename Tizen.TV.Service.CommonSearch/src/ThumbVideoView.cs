/*
 * Shows one video search result as an ImageItem filled from a VideoModel. The constructor builds
 * it from the given data, and UpdateItem rebinds it to a LinearBridge entry when the view is
 * reused. Items of type "youtube" also get a shadow image holding a duration label, placed left or
 * right by the OSD reversal setting. FocusChange switches the focused state and the logo opacity.
 * A failed main image load swaps in a default video icon. UnloadItem detaches the load handler and
 * disposes the nested children, innermost first.
 */
using System;
using Tizen.TV.NUI;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.Service.CommonSearch
{
    /// <summary>
    /// Thumb view item for video
    /// </summary>
    internal class ThumbVideoView : Control
    {
        /// <summary>
        /// Stays null when the constructor got no VideoModel, and again after UnloadItem.
        /// UpdateItem recreates it lazily, and FocusChange does nothing while it is null.
        /// </summary>
        private ImageItem imageItem = null;

        /// <summary>
        /// The shadow is a child of imageItem and the label is a child of the shadow. Both exist
        /// only once a "youtube" item has been bound.
        /// </summary>
        private ImageView shadowItem = null;
        private TextLabel textLable = null;

        /// <summary>
        /// create thumb view item
        /// </summary>
        /// <param name="data">item data</param>
        public ThumbVideoView(object data) : base()
        {
            // If data is not a VideoModel, LoadItem returns early and the control has no children
            // until UpdateItem runs.
            LoadItem(data);
        }

        /// <summary>
        /// unload thumb view item
        /// </summary>
        public void UnloadItem()
        {
            if (imageItem != null)
            {
                // Detaches the handler that LoadItem attached before the item is removed and
                // disposed.
                imageItem.MainImageLoadingStatusChangedEvent -= MainImageLoadingStatusChangedEvent;

                if (shadowItem != null)
                {
                    // Tears down from the innermost child outward: label from shadow, shadow from
                    // image, image from this control. Each field is then set to null so that
                    // UpdateItem builds it fresh.
                    if (textLable != null)
                    {
                        shadowItem.Remove(textLable);
                        textLable.Dispose();
                        textLable = null;
                    }
                    imageItem.Remove(shadowItem);
                    shadowItem.Dispose();
                    shadowItem = null;
                }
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

            // GetData takes the item index first and the group index second, the reverse of this
            // method's parameter order. A missing or non-video entry returns early and leaves the
            // previous content on screen.
            VideoModel itemData = bridge.GetData(itemIndex, groupIndex) as VideoModel;
            if (itemData == null)
            {
                SearchLogger.Log($"-----itemData == null");
                return;
            }

            // Lazy creation covers a view built without valid data or emptied by UnloadItem. The
            // size is the list item size minus 4 on each axis.
            if (imageItem == null)
            {
                imageItem = new ImageItem("C_ImageItem_WhiteMultiline03")
                {
                    Size2D = new Size2D(CommonDefine.RESULT_LIST_ITEM_W - 4, CommonDefine.RESULT_LIST_ITEM_H - 4),
                    Position = new Position(0, 0, 0),

                    SubIconURL = itemData.logoIcon,
                    SubIconWidth = CommonDefine.RESULT_LIST_LOGO_W,
                    SubIconOpacity = 0.6f,
                };

                Add(imageItem);
            }

            if (imageItem.SubIconURL != itemData.logoIcon)
            {
                imageItem.SubIconURL = itemData.logoIcon;
            }
            // Clearing first means a null or empty imagePath leaves no picture from the previously
            // bound item.
            imageItem.MainImageURL = "";
            if (itemData.imagePath != null && itemData.imagePath.Length > 0)
            {
                imageItem.MainImageURL = itemData.imagePath;
            }
            imageItem.MainText = itemData.title;
            imageItem.SubText1 = itemData.subTitle;
            SearchLogger.Log($"-----MainText[{itemData.title}], SubText1[{itemData.subTitle}]");

            // Non-youtube items only hide an existing shadow, which keeps its label attached for a
            // later youtube binding.
            if (itemData.type == "youtube")
            {
                if (shadowItem == null)
                {
                    shadowItem = new ImageView(ResourceManager.SE_CONTENTS_SHADOW);
                    shadowItem.Size2D = new Size2D(348, 132);
                    shadowItem.Position2D = new Position2D(2, 72);
                    imageItem.Add(shadowItem);
                }   

                if (textLable == null)
                {
                    textLable = new TextLabel();
                    textLable.Size2D = new Size2D(95, 30);
                    textLable.ParentOrigin = ParentOrigin.TopLeft;
                    textLable.TextColor = new Color(1.0f, 1.0f, 1.0f, 0.8f);
                    textLable.PointSize = 20;
                    textLable.FontFamily = "QuavilorOneUI_400";
                    textLable.HorizontalAlignment = HorizontalAlignment.Center;
                    textLable.VerticalAlignment = VerticalAlignment.Center;
                }

                // The label is 95 wide, so x = RESULT_LIST_ITEM_W - 103 puts its right edge at
                // RESULT_LIST_ITEM_W - 8 inside the shadow. This mirrors the 8 px left offset used
                // in the reversed layout.
                if (FunctionProvider.Instance.IsOSDReversed())
                {
                    textLable.Position2D = new Position2D(8, 102);
                }
                else
                {
                    textLable.Position2D = new Position2D(CommonDefine.RESULT_LIST_ITEM_W - 103, 102);
                }
                textLable.Text = itemData.duration;

                // Show is needed because an earlier non-youtube binding of this reused view may
                // have hidden the shadow.
                shadowItem.Add(textLable);
                shadowItem.Show();
            }
            else
            {
                if (shadowItem != null)
                {
                    shadowItem.Hide();
                }
            }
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
            // The indices are not used here. Only the bridge null check and the existing image
            // item decide whether the state changes.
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

            // The focused logo opacity is 0.9, and unfocused goes back to the 0.6 set when the
            // item is created.
            if (FlagFocused)
            {
                imageItem.StateFocused = true;
                imageItem.SubIconOpacity = 0.9f;
            }
            else
            {
                imageItem.StateFocused = false;
                imageItem.SubIconOpacity = 0.6f;
            }
        }
        private void LoadItem(object data)
        {
            // Runs only from the constructor, so imageItem is still null here and is assigned
            // without a check.
            VideoModel itemData = data as VideoModel;
            if (itemData == null)

            {
                SearchLogger.Log($"-----itemData == null, return !!! ");
                return;
            }

            imageItem = new ImageItem("C_ImageItem_WhiteMultiline03")
            {
                Size2D = new Size2D(CommonDefine.RESULT_LIST_ITEM_W - 4, CommonDefine.RESULT_LIST_ITEM_H - 4),
                Position = new Position(0, 0, 0),

                MainImageURL = itemData.imagePath,
                MainText = itemData.title,
                SubText1 = itemData.subTitle,

                SubIconURL = itemData.logoIcon,
                SubIconWidth = CommonDefine.RESULT_LIST_LOGO_W,
                SubIconOpacity = 0.6f,
            };

            // This is the only place the load-status handler is attached. An image item created
            // later in UpdateItem has none.
            imageItem.MainImageLoadingStatusChangedEvent += MainImageLoadingStatusChangedEvent;

            // Builds the same 348x132 shadow at (2,72) and the 95x30 duration label as UpdateItem,
            // choosing the label side the same way.
            if (itemData.type == "youtube")
            {
                shadowItem = new ImageView(ResourceManager.SE_CONTENTS_SHADOW);
                shadowItem.Size2D = new Size2D(348, 132);
                shadowItem.Position2D = new Position2D(2, 72);
                imageItem.Add(shadowItem);
                
                textLable = new TextLabel();
                textLable.Size2D = new Size2D(95, 30);
                if (FunctionProvider.Instance.IsOSDReversed())
                {
                    textLable.Position2D = new Position2D(8, 102);
                }
                else
                {
                    textLable.Position2D = new Position2D(CommonDefine.RESULT_LIST_ITEM_W - 103, 102);
                }
                textLable.ParentOrigin = ParentOrigin.TopLeft;
                textLable.TextColor = new Color(1.0f, 1.0f, 1.0f, 1.0f);
                textLable.PointSize = 20;
                textLable.FontFamily = "QuavilorOneUI_400";
                textLable.HorizontalAlignment = HorizontalAlignment.Center;
                textLable.VerticalAlignment = VerticalAlignment.Center;
                textLable.Text = itemData.duration;

                shadowItem.Add(textLable); 
            }

            this.Add(imageItem);
        }

        /// <summary>
        /// Only the Failed status changes anything, by pointing the main image at the default video
        /// icon. Other statuses are only logged.
        /// </summary>
        private void MainImageLoadingStatusChangedEvent(object sender, ImageItem.MainImageLoadingStatusChangedEventArgs e)
        {
            var loadingStatus = e.LoadingStatusType;
            SearchLogger.I("loading status type ===== " + loadingStatus + ", item's title ===== " + imageItem.MainText);

            if (loadingStatus == ImageView.LoadingStatusType.Failed)
            {
                imageItem.MainImageURL = ResourceManager.ICON_DEFAULT_VIDEO;
            }
        }
    }
}
