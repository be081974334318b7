/*
 * Builds the grid tiles and the content view for the photo category. PhotoContentThumbnailView
 * draws one ContentBaseModel as a folder, up-folder or photo tile. It picks placeholder images,
 * overlay frames and information icons from the media type, folder type and availability. When
 * data or thumbnails are not ready, it raises EventMediator events ("GetItem", "RequstThumbnail",
 * "RequstFolderThumbnail") keyed by the item's list index. The constructor draws a tile once
 * through LoadItem, and UpdateItem redraws a reused tile when the grid binds it to another item.
 * PhotoContentView chooses thumbnail cache paths, rebuilds its GridListView and sends the data
 * request to the loader that matches the launch device type.
 */
using System;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.NUI.Constants;
using Tizen.TV.NUI.Components;

using EventMediator = Tizen.TV.Service.SAF.EventMediator;
using PropertyChangedEventArgs = Tizen.TV.Service.SAF.PropertyChangedEventArgs;

namespace org.tizen.mycontents
{
    /// <summary>
    /// Class definition for the photo content thumbnail view.
    /// </summary>
    /// <since_tizen> 4 </since_tizen>
    internal class PhotoContentThumbnailView : ThumbnailView
    {
        /// <summary>
        /// Draws the tile from o when it is a ContentBaseModel; any other object, or null, only
        /// logs and returns, leaving the bare template with no checkbox.
        /// </summary>
        public PhotoContentThumbnailView(object o, int editModeType, bool editMode) : base("C_ImageItem_WhiteSingleline01")
        {
            Logger.I("PhotoContentThumbnailView construction");
            // The tile starts fully transparent; nothing in this class sets Opacity again.
            Opacity = 0;
            // Must be stored before LoadItem, because createFolder and createUpFolder read
            // editMode to decide StateEnabled.
            this.editMode = editMode;
            ContentBaseModel item = o as ContentBaseModel;
            if (item == null)
            {
                Logger.E("[ListView]ItemView, item is null");
                return;
            }

            LoadItem(item);
            // Runs after the content is drawn, using the item's own selection state.
            showCheckBox(editMode, item.IsSelected);
        }

        /// <summary>
        /// Draws a folder tile through the TopLayerImage overlay, with the main image cleared.
        /// FolderType 0 and -1 use the preview frame over an inner thumbnail, 1 uses the
        /// nested-folder icon and 2 the no-content icon. Any other value keeps the plain folder
        /// icon and requests a folder thumbnail. For example, FolderType 5 shows mc_folder.png and
        /// triggers "RequstFolderThumbnail" with IndexInList.
        /// </summary>
        private void createFolder(ContentBaseModel itemBase)
        {
            Logger.I("PhotoContentThumbnail thumbnail createFolder ");
            if (itemBase == null)
            {
                Logger.E("[PhotoContentThumbnailView] createFolder itemBase is null, return");
                return;
            }
            ContentModel item = itemBase.ItemData;
            if (item == null)
            {
                Logger.E("[PhotoContentThumbnailView] createFolder item is null, return");
                return;
            }

            // Plain folder icon; only the final else branch keeps this value.
            string strPath = ResourceController.GetBrowserImagePath() + "Folder/mc_folder.png";

            // An empty URL clears the main image, so only the overlay images are visible.
            MainImageURL = "";
            MainText = item.DisplayName;
            Tizen.TV.NUI.Tools.ControlVoiceText.SetVoiceText(this, MainText);
            // Folders are disabled while in edit mode, while createPhoto always enables photo
            // tiles.
            StateEnabled = !editMode;
            Logger.E("photocontent thumbnail createFolder FolderType= " + item.FolderType);
            Logger.I("photocontent thumbnail createFolder Addimage 0 defaultIcon =  " + strPath);
            if (item.FolderType == 0)
            {
                strPath = ResourceController.GetBrowserImagePath() + "Folder/mc_folder_preview.png";
                Logger.I("photocontent thumbnail createFolder Addimage 0 defaultIcon =  " + strPath);
                TopLayerImage.SetImage(strPath);
                Logger.I("photocontent thumbnail createFolder Addimage 0 defaultIcon end");

                FolderThumbnailImage.SetImage(item.ThumbnailPath);
                // The inner thumbnail sits at (55, 85) with size 109x79 inside the preview frame;
                // UpdateItem repeats these numbers, so change both places together.
                FolderThumbnailImage.Size2D = new Size2D(109, 79);
                FolderThumbnailImage.Position = new Position(55, 85);
                Add(FolderThumbnailImage);
                Logger.I("photocontent thumbnail createFolder Addimage 0 FolderThumbnailImage end");
            }
            else if (item.FolderType == 1)
            {
                strPath = ResourceController.GetBrowserImagePath() + "Folder/mc_folder_folder.png";
                Logger.I("photocontent thumbnail createFolder Addimage 1 defaultIcon =  " + strPath);
                TopLayerImage.SetImage(strPath);

            }
            else if (item.FolderType == 2)
            {
                strPath = ResourceController.GetBrowserImagePath() + "Folder/mc_folder_nocont.png";
                TopLayerImage.SetImage(strPath);
                Logger.I("photocontent thumbnail createFolder Addimage  defaultIcon =  " + strPath);
            }
            else if (item.FolderType == -1)
            {
                Logger.I("photocontent thumbnail createFolder Addimage -1 defaultIcon =  begin");
                strPath = ResourceController.GetBrowserImagePath() + "Folder/mc_folder_preview.png";
                // Same inner-thumbnail layout as FolderType 0; only the order of SetImage and Add
                // differs.
                FolderThumbnailImage.SetImage(item.ThumbnailPath);
                FolderThumbnailImage.Size2D = new Size2D(109, 79);
                FolderThumbnailImage.Position = new Position(55, 85);
                Add(FolderThumbnailImage);

                TopLayerImage.SetImage(strPath);
                Logger.I("photocontent thumbnail createFolder Addimage -1 defaultIcon =  end");
            }
            else
            {
                TopLayerImage.SetImage(strPath);
                // The plain icon stays on screen until the view is drawn again with a known
                // FolderType.
                EventMediator.Trigger("RequstFolderThumbnail", itemBase.IndexInList);
            }
            // Added after FolderThumbnailImage and then raised, so the frame always covers the
            // inner thumbnail.
            Add(TopLayerImage);
            Logger.E("allcontent thumbnail createFolder Addimage -1 TopLayerImage =  end");
            TopLayerImage.RaiseToTop();

            // Folder tiles show no information icons.
            InformationIconURLArray = null;
        }

        /// <summary>
        /// Draws the up-folder tile: the main image is cleared and the up icon goes on the overlay.
        /// Unlike UpdateItem, this path leaves InformationIconURLArray as it is.
        /// </summary>
        private void createUpFolder(ContentBaseModel itemBase)
        {
            if (itemBase == null)
            {
                Logger.E("[PhotoContentThumbnailView] createUpFolder itemBase is null, return");
                return;
            }
            ContentModel item = itemBase.ItemData;
            if (item == null)
            {
                Logger.E("[PhotoContentThumbnailView] createUpFolder item is null, return");
                return;
            }

            string strPath = ResourceController.GetBrowserImagePath() + "Folder/mc_upper_folder_n.png";

            MainImageURL = "";
            TopLayerImage.SetImage(strPath);
            Add(TopLayerImage);
            MainText = item.DisplayName;
            Tizen.TV.NUI.Tools.ControlVoiceText.SetVoiceText(this, MainText);
            StateEnabled = !editMode;

        }

        /// <summary>
        /// Draws a photo tile. The placeholder and the 360 icon depend on MediaItemType, and
        /// Available == false replaces the icon with the unsupported one. The real thumbnail is
        /// used only once ThumbDone is true; otherwise a thumbnail is requested. For example, a 360
        /// photo that is unavailable and not yet thumbnailed shows mc_default_i_photo_360_n.png
        /// with the unsupported icon.
        /// </summary>
        private void createPhoto(ContentBaseModel itemBase)
        {
            string imagePath = "";

            if (itemBase == null)
            {
                Logger.E("[PhotoContentThumbnailView] createPhoto itemBase is null, return");
                return;
            }
            ContentModel item = itemBase.ItemData;
            if (item == null)
            {
                Logger.E("[PhotoContentThumbnailView] createPhoto item is null, return");
                return;
            }

            // inforIconURLArray is reused from item to item, so slot 0 is cleared before this
            // item's icon is chosen.
            inforIconURLArray[0] = "";
            if (item.MediaItemType == (int)MediaTypeEnum.Photo)
            {
                imagePath = ResourceController.GetBrowserImagePath() + "DefaultThumb/mc_default_i_photo_360_n.png";
                inforIconURLArray[0] = ResourceController.GetBrowserImagePath() + "Contents_icon/mc_icon_360photo.png";
            }
            else
            {
                imagePath = ResourceController.GetBrowserImagePath() + "DefaultThumb/mc_f_default_photo.png";
            }
            // Checked after the type test, so the unsupported icon wins over the 360 icon.
            if (item.Available == false)
            {
                inforIconURLArray[0] = ResourceController.GetBrowserImagePath() + "Contents_icon/mc_icon_unsupported_photo.png";
            }
            
           
            // When the thumbnail is ready, its path replaces the placeholder chosen above.
            if (item.ThumbDone == true)
            {
                imagePath = item.ThumbnailPath;
            }
            else
            {
                EventMediator.Trigger("RequstThumbnail", itemBase.IndexInList);
            }

            // Photos stay enabled even in edit mode, so they can be selected.
            StateEnabled = true;

            InformationIconURLArray = inforIconURLArray;

            MainImageURL = imagePath;

            MainText = item.DisplayName;
            Tizen.TV.NUI.Tools.ControlVoiceText.SetVoiceText(this, MainText);
        }

        /// <summary>
        /// Sends the item to the matching draw method: Folder2, Up, or either photo type. Any other
        /// type leaves the view unchanged.
        /// </summary>
        public void LoadItem(object data)
        {
            ContentBaseModel itemBase = data as ContentBaseModel;
            if (itemBase == null)
            {
                Logger.E("[PhotoContentThumbnailView] LoadItem itemBase is null, return");
                return;
            }
            ContentModel item = itemBase.ItemData;
            if (item == null)
            {
                Logger.E("[PhotoContentThumbnailView] LoadItem item is null, return");
                return;
            }

            int mtype = item.MediaItemType;
            // Only the Photo value gets the 360 placeholder and icon in createPhoto; PHOTO gets
            // the normal ones.
            if ((int)MediaTypeEnum.Folder2 == mtype)
            {
                // Folder
                createFolder(itemBase);
            }
            else if ((int)MediaTypeEnum.Up == mtype)
            {
                // UP folder
                createUpFolder(itemBase);
            }
            else if ((int)MediaTypeEnum.PHOTO == mtype || (int)MediaTypeEnum.Photo == mtype)
            {
                // Photo
                createPhoto(itemBase);
            }
        }

        /// <summary>
        /// Redraws a reused tile for the item at (itemIndex, groupIndex); note that GetData takes
        /// the item index first. If DataFlag is false, "GetItem" is raised, but the current
        /// ItemData is still drawn. Exceptions inside the switch are logged only, which can leave
        /// the tile partly updated.
        /// </summary>
        public override void UpdateItem(Tizen.TV.NUI.GridBridge bridge, int groupIndex, int itemIndex, int editModeType, bool editMode = false)
        {
            Logger.E($"[PhotoContentThumbnailView] UpdateItem  groupIndex:{groupIndex} itemIndex:{itemIndex}");
            if (null == bridge)
            {
                Logger.E($"[PhotoContentThumbnailView] UpdateItem  bridge == null:");
                return;
            }
            // Returns early, without touching the tile, when the bridge or the item is missing.
            ContentBaseModel itemBase = bridge.GetData(itemIndex, groupIndex) as ContentBaseModel;
            if (null == itemBase)
            {
                Logger.E($"[PhotoContentThumbnailView] UpdateItem  itemData == null:");
                return;
            }
            if (itemBase.DataFlag == false)
            {
                Logger.E("[PhotoContentThumbnailView] construction item.DataFlag == false");
                EventMediator.Trigger("GetItem", itemBase.IndexInList);
            }

                ContentModel item = itemBase.ItemData;
            int mtype = item.MediaItemType;
            try
            {
                string strPath = "";
                switch (mtype)
                {
                // Both overlays are removed first so that a reused tile neither adds TopLayerImage
                // twice nor keeps the previous item's inner thumbnail; each branch adds back what
                // it needs.
                case (int)MediaTypeEnum.Folder2:
                    //Folder
                    Remove(TopLayerImage);
                    Remove(FolderThumbnailImage);
                    Logger.E("PhotoContentThumbnail UpdateItem  eItemFolder ");
                    MainImageURL = "";
                    MainText = item.DisplayName;
                    Tizen.TV.NUI.Tools.ControlVoiceText.SetVoiceText(this, MainText);
                    Logger.E("PhotoContentThumbnail UpdateItem  itemData.FolderType = " + item.FolderType);
                    string folderPath = ResourceController.GetBrowserImagePath() + "Folder/mc_folder.png";
                    // Same FolderType mapping and layout as createFolder, kept in step by hand.
                    if (item.FolderType == 0)
                    {
                        folderPath = ResourceController.GetBrowserImagePath() + "Folder/mc_folder_preview.png";
                        Logger.E("PhotoContentThumbnail updateItem eItemFolder Addimage  0  defaultIcon =  " + folderPath);
                        Logger.E("PhotoContentThumbnail updateItem eItemFolder Addimage  0  itemData.ThumbnailPath =  " + item.ThumbnailPath);
                        FolderThumbnailImage.SetImage(item.ThumbnailPath);
                        FolderThumbnailImage.Size2D = new Size2D(109, 79);
                        FolderThumbnailImage.Position = new Position(55, 85);
                        Add(FolderThumbnailImage);

                        TopLayerImage.SetImage(folderPath);
                    }
                    else if (item.FolderType == 1)
                    {
                        folderPath = ResourceController.GetBrowserImagePath() + "Folder/mc_folder_folder.png";

                        Logger.E("PhotoContentThumbnail createFolder Addimage 1 defaultIcon =  " + folderPath);
                        TopLayerImage.SetImage(folderPath);
                        Remove(FolderThumbnailImage);
                    }
                    else if (item.FolderType == 2)
                    {
                        folderPath = ResourceController.GetBrowserImagePath() + "Folder/mc_folder_nocont.png";
                        TopLayerImage.SetImage(folderPath);
                        Logger.E("PhotoContentThumbnail createFolder Addimage 2 defaultIcon =  " + folderPath);
                        Remove(FolderThumbnailImage);
                    }
                    else if (item.FolderType == -1)
                    {
                        Remove(FolderThumbnailImage);
                        folderPath = ResourceController.GetBrowserImagePath() + "Folder/mc_folder_preview.png";

                        Logger.E("PhotoContentThumbnail createFolder Addimage failed   itemData.ThumbnailPath =  " + item.ThumbnailPath);
                        FolderThumbnailImage.SetImage(item.ThumbnailPath);
                        FolderThumbnailImage.Size2D = new Size2D(109, 79);
                        FolderThumbnailImage.Position = new Position(55, 85);
                        Add(FolderThumbnailImage);

                        TopLayerImage.SetImage(folderPath);
                    }
                    else
                    {
                        TopLayerImage.SetImage(folderPath);
                        // Asks for the folder thumbnail by list index for folder types not handled
                        // above.
                        EventMediator.Trigger("RequstFolderThumbnail", itemBase.IndexInList);
                    }
                    // Added last and raised, so the frame covers FolderThumbnailImage.
                    Add(TopLayerImage);
                    TopLayerImage.RaiseToTop();
                    // Folders are disabled in edit mode, the same as in createFolder.
                    StateEnabled = !editMode;

                    InformationIconURLArray = null;
                    break;

                // Same as createUpFolder, but the information icon is also blanked so a previous
                // photo's icon does not remain.
                case (int)MediaTypeEnum.Up:
                    //Up
                    Remove(TopLayerImage);
                    Remove(FolderThumbnailImage);
                    MainImageURL = "";
                    TopLayerImage.SetImage(ResourceController.GetBrowserImagePath() + "Folder/mc_upper_folder_n.png");
                    Add(TopLayerImage);
                    MainText = item.DisplayName;
                    Tizen.TV.NUI.Tools.ControlVoiceText.SetVoiceText(this, MainText);
                    StateEnabled = !editMode;

                    inforIconURLArray[0] = "";
                    InformationIconURLArray = inforIconURLArray;
                    break;

                // Both photo types share this path; only Photo gets the 360 icon and placeholder.
                case (int)MediaTypeEnum.PHOTO:
                case (int)MediaTypeEnum.Photo:
                    //Photo
                    Remove(TopLayerImage);
                    Remove(FolderThumbnailImage);
                    StateEnabled = true;

                    inforIconURLArray[0] = "";
                    // A thumbnail that is not ready is requested by list index, and the default
                    // image is shown until ThumbDone is true.
                    if (item.ThumbDone == true)
                    {
                        MainImageURL = item.ThumbnailPath;
                    }
                    else
                    {
                        EventMediator.Trigger("RequstThumbnail", itemBase.IndexInList);
                    }
                    
                    // The placeholder is picked here but applied below only when ThumbDone is
                    // false. For example, PHOTO with ThumbDone false gets mc_f_default_photo.png.
                    if ((int)MediaTypeEnum.Photo == mtype)
                    {
                        inforIconURLArray[0] = ResourceController.GetBrowserImagePath() + "Contents_icon/mc_icon_360photo.png";
                        strPath = ResourceController.GetBrowserImagePath() + "DefaultThumb/mc_default_i_photo_360_n.png";
                    }
                    else
                    {
                        strPath = ResourceController.GetBrowserImagePath() + "DefaultThumb/mc_f_default_photo.png";
                    }
                    // Tested after the 360 check, so an unavailable 360 photo shows the
                    // unsupported icon.
                    if (item.Available == false)
                    {
                        inforIconURLArray[0] = ResourceController.GetBrowserImagePath() + "Contents_icon/mc_icon_unsupported_photo.png";
                    }

                    // Only applied when no thumbnail is ready, so a ready thumbnail set above is
                    // not overwritten.
                    if (item.ThumbDone != true)
                    {
                        MainImageURL = strPath;
                    }

                    InformationIconURLArray = inforIconURLArray;
                    MainText = item.DisplayName;
                    Tizen.TV.NUI.Tools.ControlVoiceText.SetVoiceText(this, MainText);
                    break;

                // These types, and any unlisted value, change nothing in the switch; the checkbox
                // below is still updated.
                case (int)MediaTypeEnum.PLIST:
                case (int)MediaTypeEnum.Videoplayerlist:
                default:
                        break;
                }

                Logger.E("[PhotoContentThumbnailView] Thumbnail UpdateItem  itemData ThumbnailPath:" + item.ThumbnailPath);
                // Inside the try, so an exception thrown earlier also skips the checkbox update.
                showCheckBox(editMode, itemBase.IsSelected);
            }
            catch (Exception ex)
            {
                Logger.E($"[PhotoContentThumbnailView] Thumbnail UpdateItem  error: " + ex.Message);
            }
        }
    }

    /// <summary>
    /// Class definition for the photo content view.
    /// </summary>
    /// <since_tizen> 4 </since_tizen>
    internal class PhotoContentView : ContentViewBase
    {
        // Constructor
        public PhotoContentView()
        {
            // Tags requests with "CONTENT-IMAGE", points the footer filter at the PHOTOS index and
            // refreshes its button text.
            Logger.E("Create photo content view");
            contentType = "CONTENT-IMAGE";

            Global.GetInstance().MainViewInstance.GetFootView().FilterByLastIndex = (int)FocusIndex.PHOTOS;
            Global.GetInstance().MainViewInstance.GetFootView().BixbyUpdateBtnText();
        }

        private void Update(System.Object sender, PropertyChangedEventArgs e)
        {

        }

        /// <summary>
        /// Builds the JPEG path for a thumbnail and creates its folder first. Storage items use
        /// base + mediaId + ".jpg" for AllSingleThumbnail and base + storageId + "/" + mediaId +
        /// ".jpg" otherwise. Every other source uses base + "nonecache/Photo/" + mediaId + ".jpg".
        /// For example, mediaId "42" from a non-storage source maps to base +
        /// "nonecache/Photo/42.jpg".
        /// </summary>
        protected override string getThumbnailSavePath(int source, string mediaId)
        {
            string path = "";
            if (source == (int)MediaSource.STORAGE)
            {
                if (LaunchParamters.GetInstance().DeviceType == (int)DeviceTypeValue.AllSingleThumbnail)
                {
                    ThumbFolderUtil.CreateThumbCacheFolder(storageId);
                    path = ThumbFolderUtil.GetThumbnailBasePath() + mediaId + ".jpg";
                }
                else
                {
                    ThumbFolderUtil.CreateThumbCacheFolder(storageId);
                    path = ThumbFolderUtil.GetThumbnailBasePath() + storageId + "/" + mediaId + ".jpg";
                }
            }
            else
            {
                ThumbFolderUtil.CreateThumbNoneCacheFolder("nonecache/Photo/");
                path = ThumbFolderUtil.GetThumbnailBasePath() + "nonecache/Photo/" + mediaId + ".jpg";
            }
            return path;
        }

        /// <summary>
        /// Rebuilds the grid from the model's data and group lists, then sets focus and focus
        /// rules. In edit mode it enables or disables the edit buttons. The old list is kept in
        /// tmpGridListView and destroyed only after the new one is created and focused.
        /// </summary>
        protected override void createGridlist()
        {
            Logger.E("PhotoContentView createGridlist: ");
            GridListView tmpGridListView = gridListView;

            // Replaces the field at once, so the focus and edit-mode calls below act on the new
            // list.
            gridListView = new GridListView(parentView, 2, editType, isInEdit, "CATEGORY-FOLDER-DATE");
            gridListView.SetFocusChangeEvent(gridViewFocusChange);
            gridListView.CreateList(contentViewModel.GetDataList(), contentViewModel.GetGropList());

            setGridListFocus(isInEdit);

            setFocusRule((int)LaunchParamters.GetInstance().DeviceType);

            if (isInEdit)
            {
                Logger.E($"[PhotoContentView.js] isInEdit = {isInEdit.ToString()}");
                // When no item can be selected, both Select All and the operation button are
                // disabled; otherwise only Select All is re-enabled.
                if (checkAllItemIsUnableToselect())
                {
                    Logger.E($"[PhotoContentView.js] enterEditMode item type is folder or no item!");
                    EventMediator.Trigger("EditSetButtonDisable", "EditModeView_SelectAll");
                    EventMediator.Trigger("EditSetButtonDisable", "EditModeView_Operation");
                    Logger.E($"[PhotoContentView.js] disable selectAll and operation!");
                }
                else
                {
                    Logger.E($"[PhotoContentView.js] item exist!");
                    EventMediator.Trigger("EditSetButtonEnable", "EditModeView_SelectAll");
                }
            }
            // Destroyed last, so the old list is released only after its replacement exists.
            if (tmpGridListView != null)
            {
                tmpGridListView.Destroy();
                tmpGridListView = null;
            }
        }

        /// <summary>
        /// Hides the no-content view, blocks keys and requests data by device type. An empty
        /// scanPath is only logged, and the request still goes ahead. KeyBlock is not cleared in
        /// this method. Device types not listed below make no request.
        /// </summary>
        public override void MakeDataSource(string scanPath, bool partialUpdate = false)
        {
            string savePath = "";
            Logger.E("PhotoContentView MakeDataSource scanPath:"+ scanPath);
            hideNoContent();

            Global.GetInstance().KeyBlock = true;

            if (string.IsNullOrEmpty(scanPath))
            {
                Logger.I("PhotoContentView MakeDataSource scanPath is null");
            }

            // Double-thumbnail devices use a per-storage folder and pass partialUpdate through.
            if ((int)LaunchParamters.GetInstance().DeviceType == (int)DeviceTypeValue.AllDoubleThumbnail
                || LaunchParamters.GetInstance().DeviceType == (int)DeviceTypeValue.OneDoubleThumbnail)
            {
                savePath = ThumbFolderUtil.GetThumbnailBasePath() + storageId + "/";
                requestUSBData(scanPath, "CONTENT-IMAGE", savePath, partialUpdate);
            }
            else if ((int)LaunchParamters.GetInstance().DeviceType == (int)DeviceTypeValue.DLNA)
            {
                // DLNA and PTP write thumbnails to the none-cache Photo folder.
                savePath = ThumbFolderUtil.GetThumbnailNoneCachePath() + "Photo/";
                requestDLNAData(scanPath, "CONTENT-IMAGE", savePath);
            }
            else if ((int)LaunchParamters.GetInstance().DeviceType == (int)DeviceTypeValue.PTP)
            {
                Logger.E($"PhotoContentView MakeDataSource request PTP data");
                savePath = ThumbFolderUtil.GetThumbnailNoneCachePath() + "Photo/";
                requestPTPData("CONTENT-IMAGE", savePath);
            }
            else if ((int)LaunchParamters.GetInstance().DeviceType == (int)DeviceTypeValue.MEDIALINKIQUAVILORMODEL ||
                (int)LaunchParamters.GetInstance().DeviceType == (int)DeviceTypeValue.MEDIALINKNOTIQUAVILORMODEL)
            {
                // savePath is still the empty string here.
                requestSmartViewData(scanPath, "CONTENT-IMAGE", savePath);
            }
            else if ((int)LaunchParamters.GetInstance().DeviceType == (int)DeviceTypeValue.AllSingleThumbnail)
            {
                // Single-thumbnail devices use the base folder and always ask for a full update,
                // whatever partialUpdate was.
                savePath = ThumbFolderUtil.GetThumbnailBasePath();
                requestUSBData(scanPath, "CONTENT-IMAGE", savePath, false);
            }
        }
    }
}
