/*
 * Shows one app search result as a single ImageItem with an image, a title, a subtitle and an
 * install icon when the app is installed. The constructor builds the item from its data,
 * UpdateItem refills it (creating it if needed) from a bridge entry, FocusChange toggles its
 * focused state, and UnloadItem removes and disposes it. When the main image fails to load, the
 * loading-status handler swaps in a default image.
 */
using Tizen.NUI;
using Tizen.NUI.Binding;
using Tizen.NUI.BaseComponents;
using Tizen.TV.NUI;
using ImageView = Tizen.NUI.BaseComponents.ImageView;

namespace Tizen.TV.Service.CommonSearch
{
    class ThumbAppsView: Control
    {
        private ImageItem imageItem;

        /// <summary>
        /// Data that is not an AppsModel leaves imageItem null until UpdateItem creates one.
        /// </summary>
        public ThumbAppsView(object data) : base()
        {
            LoadItem(data);
        }
        
        /// <summary>
        /// The handler is detached before Dispose so no loading event runs against the disposed
        /// item; a second call does nothing because imageItem is then null.
        /// </summary>
        public void UnloadItem()
        {
            if(null != imageItem){
                imageItem.MainImageLoadingStatusChangedEvent -= MainImageLoadingStatusChangedEvent;

                Remove(imageItem);
                imageItem.Dispose();
                imageItem = null;
            }
        }
        
        public void UpdateItem(LinearBridge bridge, int groupIndex, int itemIndex) {
            if(bridge == null) {
                SearchLogger.Log("-----bridge == null");
                return;
            }

            // GetData takes the item index first and the group index second.
            AppsModel itemData = bridge.GetData(itemIndex, groupIndex) as AppsModel;

            if(itemData == null) {
                SearchLogger.Log("-----itemData == null");
                return;
            }

            if(imageItem == null) {
                imageItem = new ImageItem("C_ImageItem_WhiteMultiline01") 
                {
                    Size2D = new Size2D(CommonDefine.RESULT_LIST_ITEM_APP_W - 4, CommonDefine.RESULT_LIST_ITEM_H - 4),
                    Position = new Position(0, 0, 0)
                };
                Add(imageItem);
            }
            {
                // Cleared first so a reused item does not keep the previous image when the new
                // data has no image path.
                imageItem.MainImageURL = "";
                if( itemData.imagePath != null && itemData.imagePath.Length > 0 ){
                    imageItem.MainImageURL = itemData.imagePath;
                }
                imageItem.MainText = itemData.title;
                imageItem.SubText1 = itemData.subTitle;

                SearchLogger.Log("-----MainText[" + itemData.title + "], SubText1[" + itemData.subTitle + "]");

                // A one-element array; the empty-string entry in the else branch clears an install
                // icon left from earlier data.
                string[] tempArray = new string[1];
                if( itemData.appID != null 
                     && itemData.appID.Length > 0 
                     && FunctionProvider.Instance.AppIsInstalled(itemData.appID)){
                    tempArray[0] = ResourceManager.ICON_INSTALL;
                    imageItem.InformationIconURLArray = tempArray;
                }else{
                    tempArray[0] = "";
                    imageItem.InformationIconURLArray = tempArray;
                }
            }
        }
        
        /// <summary>
        /// This checks the bridge and the item. If LoadItem got non-AppsModel data and UpdateItem never
        /// ran, imageItem is still null here.
        /// </summary>
        public void FocusChange(LinearBridge bridge, int groupIndex, int itemIndex, bool FlagFocused) {
            if(bridge == null) {
                SearchLogger.Log("-----bridge == null");
                return;
            }
            
            if(imageItem == null) {
                SearchLogger.Log("-----imageItem == null");
                return;
            }

            if (FlagFocused) {
                imageItem.StateFocused = true;
            } else {
                imageItem.StateFocused = false;
            }
        }

        private void LoadItem (object data)
        {
            AppsModel itemData = data as AppsModel;

            if(itemData == null) {
                SearchLogger.Log("-----itemData == null, return !!! ");
                return;
            }

            // The item is 4 px smaller than the cell in each direction, e.g. a cell width of 200
            // gives an item width of 196.
            imageItem = new ImageItem("C_ImageItem_WhiteMultiline01")
            {
                Size2D = new Size2D(CommonDefine.RESULT_LIST_ITEM_APP_W - 4, CommonDefine.RESULT_LIST_ITEM_H - 4),
                Position = new Position(0, 0, 0),
                MainImageURL = itemData.imagePath,
                MainText = itemData.title,
                SubText1 = itemData.subTitle
            };

            imageItem.MainImageLoadingStatusChangedEvent += MainImageLoadingStatusChangedEvent;

            string[] tempArray = new string[1];
            // No else branch is needed here because a freshly created item has no information icon
            // yet.
            if(itemData.appID != null 
                    && itemData.appID.Length > 0 
                    && FunctionProvider.Instance.AppIsInstalled(itemData.appID)) {
                tempArray[0] = ResourceManager.ICON_INSTALL;
                imageItem.InformationIconURLArray = tempArray;
            }

            Add(imageItem);
        }

        /// <summary>
        /// Only the Failed status changes anything, replacing the URL with ICON_DEFAULT_VIDEO2;
        /// other statuses are only logged.
        /// </summary>
        private void MainImageLoadingStatusChangedEvent(object sender, ImageItem.MainImageLoadingStatusChangedEventArgs e)
        {
            ImageView.LoadingStatusType loadingItemType = e.LoadingStatusType;
            SearchLogger.I("loading status type ===== " + loadingItemType + ", item's title ===== " + imageItem.MainText);

            if (ImageView.LoadingStatusType.Failed == loadingItemType)
            {
                imageItem.MainImageURL = ResourceManager.ICON_DEFAULT_VIDEO2;
            }
        }
    }
}
