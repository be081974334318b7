/*
 * Builds the video tab of the content browser. It has a grid cell that renders a video, folder or
 * up-folder item, and a view that fetches the video list from the connected device. The view's
 * MakeDataSource picks a request path and thumbnail base by device type, createGridlist rebuilds
 * the grid from the view model, and getThumbnailSavePath decides where generated thumbnails are
 * written. A cell is filled first by its constructor through LoadItem and later refilled in place
 * by UpdateItem when the grid reuses it, which is why UpdateItem removes overlay images left from
 * the item shown before. Missing thumbnails and unloaded item data are only requested here, by
 * triggering RequstThumbnail, RequstFolderThumbnail or GetItem with the item's list index, while a
 * default image is shown meanwhile.
 */
using MyContents.Common;
using System;

using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.NUI.Components;
using Tizen.TV.NUI;
using Tizen.TV.Service.SAF;

namespace MyContents.Browser
{
    /// <summary>
    /// Grid cell for one entry of the video list. TopLayerImage is the folder icon layer,
    /// FolderThumbnailImage is a small preview placed inside the preview frame, and slot 0 of
    /// inforIconURLArray holds the single badge shown on videos.
    /// </summary>
    internal class VideoContentThumbnailView : ThumbnailView
    {
        /// <summary>
        /// Starts invisible and draws the item at once when o is a ContentBaseModel; any other
        /// object, or null, leaves an empty cell with no check box. editMode is stored before
        /// LoadItem because createFolder and createUpFolder read it to decide whether the cell is
        /// enabled.
        /// </summary>
        public VideoContentThumbnailView(object o, int editModeType, string type, bool editMode) : base(type)
        {
            MyContents.Common.Logger.I("VideoContentThumbnailView construction");
            Opacity = 0.0f;

            this.editMode = editMode;
            ContentBaseModel itemData = o as ContentBaseModel;
            if (itemData == null)
            {
                MyContents.Common.Logger.E("[ListView]ItemView, item is null");
                return;
            }
            LoadItem(itemData);
            showCheckBox(editMode, itemData.IsSelected);
        }

        /// <summary>
        /// FolderType decides the look. 0 and -1 show the folder thumbnail inside a preview frame,
        /// and 1 and 2 show fixed icons. Any other value falls back to the BRAVATRA folder lookup by
        /// name.
        /// </summary>
        private void createFolder(ContentBaseModel itemBase)
        {
            MyContents.Common.Logger.E("VideoContentThumbnailView createFolder");
            if (itemBase == null)
            {
                MyContents.Common.Logger.E("[VideoContentThumbnailView] createFolder itemBase is null, return");
                return;
            }
            ContentModel itemData = itemBase.ItemData;
            if (itemData == null)
            {
                MyContents.Common.Logger.E("[VideoContentThumbnailView] createFolder item is null, return");
                return;
            }
            MyContents.Common.Logger.E("Videocontentthumbnail createFolder ");
            // mc_folder.png is what the last branch keeps when the folder has none of the numbered
            // types and is not a BRAVATRA folder.
            string defaultIcon = MyContents.Common.ResourceController.GetBrowserImagePath() + "Folder/mc_folder.png";
            MainImageURL = "";
            MainText = itemData.DisplayName;
            MyContents.Common.ControlVoiceText.SetVoiceText(this, MainText);
            // Folders are disabled while editing, whereas createVideo always enables the cell.
            StateEnabled = !editMode;

            MyContents.Common.Logger.E("Videocontentthumbnail createFolder FolderType= " + itemData.FolderType);
            MyContents.Common.Logger.E("Videocontentthumbnail createFolder defaultIcon =  " + defaultIcon);

            // Types 0 and -1 both lay the preview frame over the folder thumbnail, sized 109x79 at
            // offset 55,85 inside the cell; they differ only in the order the two images are set.
            if (itemData.FolderType == 0)
            {
                defaultIcon = MyContents.Common.ResourceController.GetBrowserImagePath() + "Folder/mc_folder_preview.png";
                MyContents.Common.Logger.E("Videocontentthumbnail createFolder Addimage 0 defaultIcon =  " + defaultIcon);
                TopLayerImage.SetImage(defaultIcon);

                FolderThumbnailImage.SetImage(itemData.ThumbnailPath);
                FolderThumbnailImage.Size2D = new Size2D(109, 79);
                FolderThumbnailImage.Position = new Position(55.0f, 85.0f, 0.0f);
                // The preview is added here and TopLayerImage only after the branch, so the frame
                // is drawn above the thumbnail.
                Add(FolderThumbnailImage);
            }
            else if (itemData.FolderType == 1)
            {
                defaultIcon = MyContents.Common.ResourceController.GetBrowserImagePath() + "Folder/mc_folder_folder.png";
                MyContents.Common.Logger.E("Videocontentthumbnail createFolder Addimage 1 defaultIcon =  " + defaultIcon);
                TopLayerImage.SetImage(defaultIcon);
            }
            else if (itemData.FolderType == 2)
            {
                defaultIcon = MyContents.Common.ResourceController.GetBrowserImagePath() + "Folder/mc_folder_nocont.png";
                TopLayerImage.SetImage(defaultIcon);
                MyContents.Common.Logger.E("Videocontentthumbnail createFolder Addimage 2 defaultIcon =  " + defaultIcon);
            }
            else if (itemData.FolderType == -1)
            {
                MyContents.Common.Logger.E("Videocontentthumbnail createFolder Addimage failed defaultIcon =  begin");
                MyContents.Common.Logger.E("Videocontentthumbnail createFolder FolderType= " + itemData.FolderType);
                defaultIcon = MyContents.Common.ResourceController.GetBrowserImagePath() + "Folder/mc_folder_preview.png";
                FolderThumbnailImage.SetImage(itemData.ThumbnailPath);
                FolderThumbnailImage.Size2D = new Size2D(109, 79);
                FolderThumbnailImage.Position = new Position(55.0f, 85.0f, 0.0f);
                Add(FolderThumbnailImage);
                TopLayerImage.SetImage(defaultIcon);
                MyContents.Common.Logger.E("Videocontentthumbnail createFolder Addimage failed defaultIcon =  end");
            }
            else
            {
                // IsBRAVATRAFolder matches on display name and device type. A result other than the
                // three BRAVATRAFolderType constants means a plain folder.
                int folderType = MyContents.Common.MyContentsUtility.GetInstance().IsBRAVATRAFolder(itemData.DisplayName, LaunchParamters.GetInstance().DeviceType);
                if (folderType == MyContents.Common.BRAVATRAFolderType.NoPassword)
                {
                    defaultIcon = MyContents.Common.ResourceController.GetBrowserImagePath() + "BRAVATRAFolder/bravatra_mc_folder.png";
                    TopLayerImage.SetImage(defaultIcon);
                }
                else if (folderType == MyContents.Common.BRAVATRAFolderType.Password)
                {
                    defaultIcon = MyContents.Common.ResourceController.GetBrowserImagePath() + "BRAVATRAFolder/bravatra_locked_mc_folder.png";
                    TopLayerImage.SetImage(defaultIcon);
                }
                else if (folderType == MyContents.Common.BRAVATRAFolderType.Default)
                {
                    defaultIcon = MyContents.Common.ResourceController.GetBrowserImagePath() + "BRAVATRAFolder/bravatra_mc_folder_showcase.png";
                    TopLayerImage.SetImage(defaultIcon);
                }
                else {
                    // A plain folder shows mc_folder.png and triggers RequstFolderThumbnail with
                    // its list index, so the thumbnail is produced outside this cell.
                    TopLayerImage.SetImage(defaultIcon);
                    EventMediator.Trigger("RequstFolderThumbnail", itemBase.IndexInList);
                }

            }
            Add(TopLayerImage);

            MyContents.Common.Logger.E("Videocontentthumbnail createFolder Addimage  TopLayerImage =  end");
            // Folders carry no badge, so the information icons are cleared.
            InformationIconURLArray = null;
        }

        /// <summary>
        /// Up-folder entry: a fixed icon, no main image, and disabled in edit mode. Unlike the
        /// up-folder case in UpdateItem, it leaves the information icons as they are.
        /// </summary>
        private void createUpFolder(ContentBaseModel itemBase)
        {
            MyContents.Common.Logger.E("VideoContentThumbnailView createUpFolder");
            if (itemBase == null)
            {
                MyContents.Common.Logger.E("[VideoContentThumbnailView] createUpFolder itemBase is null, return");
                return;
            }
            ContentModel itemData = itemBase.ItemData;
            if (itemData == null)
            {
                MyContents.Common.Logger.E("[VideoContentThumbnailView] createUpFolder item is null, return");
                return;
            }
            string defaultIcon = MyContents.Common.ResourceController.GetBrowserImagePath() + "Folder/mc_upper_folder_n.png";
            MainImageURL = "";
            TopLayerImage.SetImage(defaultIcon);
            Add(TopLayerImage);
            MainText = itemData.DisplayName;
            MyContents.Common.ControlVoiceText.SetVoiceText(this, MainText);
            StateEnabled = !editMode;
        }

        /// <summary>
        /// Chooses the main image in steps, and each step can override the one before it. Example:
        /// an unavailable 360 video whose thumbnail is not done shows mc_default_i_video_360_n.png
        /// and fires RequstThumbnail. Its badge ends as the unsupported icon, because that check
        /// runs last and replaces the 360 badge.
        /// </summary>
        private void createVideo(ContentBaseModel itemBase)
        {
            MyContents.Common.Logger.E("VideoContentThumbnailView createVideo");
            if (itemBase == null)
            {
                MyContents.Common.Logger.E("[VideoContentThumbnailView] createVideo itemBase is null, return");
                return;
            }
            ContentModel itemData = itemBase.ItemData;
            if (itemData == null)
            {
                MyContents.Common.Logger.E("[VideoContentThumbnailView] createVideo item is null, return");
                return;
            }
            string defaultIcon = MyContents.Common.ResourceController.GetBrowserImagePath() + "DefaultThumb/mc_f_default_video.png";
            // Videos stay enabled even in edit mode, unlike folders.
            StateEnabled = true;
            // Slot 0 is cleared first because the array field persists from one item to the next.
            inforIconURLArray[0] = "";
            if (itemData.MediaItemType == ContentItemType.eItem360Video)
            {
                MyContents.Common.Logger.E("VideoContentThumbnailView createVideo---> eItem360Video");
                inforIconURLArray[0] = MyContents.Common.ResourceController.GetBrowserImagePath() + "Contents_icon/mc_icon_360video.png";
                defaultIcon = MyContents.Common.ResourceController.GetBrowserImagePath() + "DefaultThumb/mc_default_i_video_360_n.png";
            }
            // With a finished thumbnail, a non-UHD video shows its cached file found by ContentId,
            // while a UHD video is given the generic default picture instead.
            if (itemData.ThumbDone)
            {
                if (itemData.MediaItemType == ContentItemType.eItemUHDVideo)
                {
                    MyContents.Common.Logger.E("[VideoContentThumbnalView] set MainImageURL for UHDVideo with default picture");
                    defaultIcon = MyContents.Common.ResourceController.GetBrowserImagePath() + "DefaultThumb/mc_f_default_video.png";
                }
                else
                {
                    defaultIcon = MyContents.Common.ThumbFolderUtil.GetTumbnailFile(itemData.ContentId);
                }                               
            }
            else
            {                
                // The default image stays until the thumbnail is produced; the request carries
                // only the list index.
                EventMediator.Trigger("RequstThumbnail", itemBase.IndexInList);
            }
            if (!itemData.Available)
            {
                inforIconURLArray[0] = MyContents.Common.ResourceController.GetBrowserImagePath() + "Contents_icon/mc_icon_unsupported_video.png";
            }
            InformationIconURLArray = inforIconURLArray;
            MainImageURL = defaultIcon;
            MainText = itemData.DisplayName;
            MyContents.Common.ControlVoiceText.SetVoiceText(this, MainText);
        }


        /// <summary>
        /// Dispatches on MediaItemType; any other type leaves the cell untouched.
        /// </summary>
        public void LoadItem(object data)
        {
            ContentBaseModel itemData = data as ContentBaseModel;
            if (itemData == null)
            {
                MyContents.Common.Logger.E("[VideoContentThumbnailView] LoadItem itemBase is null, return");
                return;
            }
            ContentModel item = itemData.ItemData;
            if (item == null)
            {
                MyContents.Common.Logger.E("[VideoContentThumbnailView] LoadItem item is null, return");
                return;
            }
            int iType = item.MediaItemType;
            if (iType == ContentItemType.eItemFolder)
            {
                createFolder(itemData);
            }
            else if (iType == ContentItemType.eItemUpFolder)
            {
                createUpFolder(itemData);
            }
            else if (iType == ContentItemType.eItem360Video || iType == ContentItemType.eItemUHDVideo || iType == ContentItemType.eItemVideo)
            {
                createVideo(itemData);
            }            
        }


        /// <summary>
        /// Refills a reused cell with the item at itemIndex of group groupIndex; GetData takes the
        /// item index first. Any exception inside the switch is logged and swallowed, which leaves
        /// the cell partly updated and its check box not refreshed.
        /// </summary>
        public override void UpdateItem(GridBridge bridge, int groupIndex, int itemIndex, int editModeType, bool editMode = false)
        {
            MyContents.Common.Logger.E($"[VideoContentThumbnailView] UpdateItem  groupIndex:{groupIndex} itemIndex:{itemIndex}");
            if (bridge == null)
            {
                MyContents.Common.Logger.E("Thumbnail UpdateItem  bridge == null:");
                return;
            }
            ContentBaseModel itemData = bridge.GetData(itemIndex, groupIndex) as ContentBaseModel;
            if (itemData == null)
            {
                MyContents.Common.Logger.E("Thumbnail UpdateItem  itemData == null:");
                return;
            }
            // Unloaded data triggers GetItem, but rendering continues with whatever ItemData
            // already holds, so a null ItemData ends the call just below.
            if (!itemData.DataFlag)
            {
                MyContents.Common.Logger.E("AllContentThumbnailView construction item.DataFlag == false");
                EventMediator.Trigger("GetItem", itemData.IndexInList);
            }
            ContentModel item = itemData.ItemData;
            if (item == null)
            {
                MyContents.Common.Logger.E("Thumbnail UpdateItem  itemData.ItemData == null:");
                return;
            }
            int iType = item.MediaItemType;
            try
            {
                switch (iType)
                {
                    case ContentItemType.eItemFolder:
                        {
                            // Clears the preview left by the previous item before the branches
                            // decide whether to add it again.
                            Remove(FolderThumbnailImage);
                            MyContents.Common.Logger.E("VideoContentThumbnail UpdateItem  eItemFolder ");
                            MainImageURL = "";
                            MainText = item.DisplayName;
                            MyContents.Common.ControlVoiceText.SetVoiceText(this, MainText);
                            MyContents.Common.Logger.E("PhotoContentThumbnail UpdateItem  itemData.FolderType = " + item.FolderType);
                            string defaultIcon = MyContents.Common.ResourceController.GetBrowserImagePath() + "Folder/mc_folder.png";
                            if (item.FolderType == 0)
                            {
                                defaultIcon = MyContents.Common.ResourceController.GetBrowserImagePath() + "Folder/mc_folder_preview.png";
                                MyContents.Common.Logger.E("VideoContentThumbnail updateItem eItemFolder Addimage  0  defaultIcon =  " + defaultIcon);
                                MyContents.Common.Logger.E("VideoContentThumbnail updateItem eItemFolder Addimage  0  itemData.ThumbnailPath =  " + item.ThumbnailPath);
                                FolderThumbnailImage.SetImage(item.ThumbnailPath);
                                FolderThumbnailImage.Size2D = new Size2D(109, 79);
                                FolderThumbnailImage.Position = new Position(55.0f, 85.0f, 0.0f);
                                Add(FolderThumbnailImage);
                                TopLayerImage.SetImage(defaultIcon);
                            }
                            else if (item.FolderType == 1)
                            {
                                defaultIcon = MyContents.Common.ResourceController.GetBrowserImagePath() + "Folder/mc_folder_folder.png";
                                MyContents.Common.Logger.E("VideoContentThumbnail createFolder Addimage 1 defaultIcon =  " + defaultIcon);
                                TopLayerImage.SetImage(defaultIcon);
                                Remove(FolderThumbnailImage);
                            }
                            else if (item.FolderType == 2)
                            {
                                defaultIcon = MyContents.Common.ResourceController.GetBrowserImagePath() + "Folder/mc_folder_nocont.png";
                                TopLayerImage.SetImage(defaultIcon);
                                MyContents.Common.Logger.E("VideoContentThumbnail createFolder Addimage 2 defaultIcon =  " + defaultIcon);
                                Remove(FolderThumbnailImage);
                            }
                            else if (item.FolderType == -1)
                            {
                                Remove(FolderThumbnailImage);
                                defaultIcon = MyContents.Common.ResourceController.GetBrowserImagePath() + "Folder/mc_folder_preview.png";
                                MyContents.Common.Logger.E("VideoContentThumbnail createFolder Addimage failed   itemData.ThumbnailPath =  " + item.ThumbnailPath);
                                FolderThumbnailImage.SetImage(item.ThumbnailPath);
                                FolderThumbnailImage.Size2D = new Size2D(109, 79);
                                FolderThumbnailImage.Position = new Position(55.0f, 85.0f, 0.0f);
                                Add(FolderThumbnailImage);
                                TopLayerImage.SetImage(defaultIcon);
                            }
                            else
                            {

                                int folderType = MyContents.Common.MyContentsUtility.GetInstance().IsBRAVATRAFolder(item.DisplayName, LaunchParamters.GetInstance().DeviceType);

                                if (folderType == MyContents.Common.BRAVATRAFolderType.NoPassword)
                                {
                                    defaultIcon = MyContents.Common.ResourceController.GetBrowserImagePath() + "BRAVATRAFolder/bravatra_mc_folder.png";
                                    TopLayerImage.SetImage(defaultIcon);
                                }
                                else if (folderType == MyContents.Common.BRAVATRAFolderType.Password)
                                {
                                    defaultIcon = MyContents.Common.ResourceController.GetBrowserImagePath() + "BRAVATRAFolder/bravatra_locked_mc_folder.png";
                                    TopLayerImage.SetImage(defaultIcon);
                                }
                                else if (folderType == MyContents.Common.BRAVATRAFolderType.Default)
                                {
                                    defaultIcon = MyContents.Common.ResourceController.GetBrowserImagePath() + "BRAVATRAFolder/bravatra_mc_folder_showcase.png";
                                    TopLayerImage.SetImage(defaultIcon);
                                }
                                else
                                {
                                    TopLayerImage.SetImage(defaultIcon);
                                    EventMediator.Trigger("RequstFolderThumbnail", itemData.IndexInList);
                                }
                            }
                            // Re-adding the layer and raising it to the top keeps the frame above
                            // any FolderThumbnailImage added in this call, whatever child order
                            // the reused cell had before.
                            Add(TopLayerImage);
                            TopLayerImage.RaiseToTop();
                            StateEnabled = !editMode;
                            InformationIconURLArray = null;
                        }
                        break;
                    case ContentItemType.eItemUpFolder:
                        {
                            // Both overlays are removed first so a reused folder cell does not
                            // keep its preview; the up-folder icon is then added back on
                            // TopLayerImage.
                            Remove(TopLayerImage);
                            Remove(FolderThumbnailImage);
                            MainImageURL = "";
                            string defaultIcon = MyContents.Common.ResourceController.GetBrowserImagePath() + "Folder/mc_upper_folder_n.png";
                            TopLayerImage.SetImage(defaultIcon);
                            Add(TopLayerImage);
                            MainText = item.DisplayName;
                            MyContents.Common.ControlVoiceText.SetVoiceText(this, MainText);
                            // Unlike createUpFolder, this clears the badge, because the reused
                            // cell may have shown a video badge before.
                            inforIconURLArray[0] = "";
                            InformationIconURLArray = inforIconURLArray;
                            StateEnabled = !editMode;
                        }
                        break;
                    case ContentItemType.eItem360Video:
                    case ContentItemType.eItemUHDVideo:
                    case ContentItemType.eItemVideo:
                        {
                            string defaultIcon = "";
                            // Video cells show only MainImageURL, so the folder overlays from a
                            // previous item are removed.
                            Remove(TopLayerImage);
                            Remove(FolderThumbnailImage);
                            StateEnabled = true;
                            inforIconURLArray[0] = "";
                            defaultIcon = MyContents.Common.ResourceController.GetBrowserImagePath() + "DefaultThumb/mc_f_default_video.png";
                            // The 360 badge and default are set before the ThumbDone check, so a
                            // finished thumbnail still replaces the 360 default image but keeps
                            // the badge.
                            if (iType == ContentItemType.eItem360Video)
                            {
                                inforIconURLArray[0] = MyContents.Common.ResourceController.GetBrowserImagePath() + "Contents_icon/mc_icon_360video.png";
                                defaultIcon = MyContents.Common.ResourceController.GetBrowserImagePath() + "DefaultThumb/mc_default_i_video_360_n.png";
                            }
                            if (item.ThumbDone)
                            {

                                if (iType == ContentItemType.eItemUHDVideo)
                                {
                                    MyContents.Common.Logger.E("[VideoContentThumbnailView] Update eItemUHDVideo thumbnail picture with default picture");
                                    defaultIcon = MyContents.Common.ResourceController.GetBrowserImagePath() + "DefaultThumb/mc_f_default_video.png";
                                }
                                else
                                {

                                    defaultIcon = MyContents.Common.ThumbFolderUtil.GetTumbnailFile(item.ContentId);
                                }
                            }
                            else
                            {
                                EventMediator.Trigger("RequstThumbnail", itemData.IndexInList);
                            }
                            if (!item.Available)
                            {
                                inforIconURLArray[0] = MyContents.Common.ResourceController.GetBrowserImagePath() + "Contents_icon/mc_icon_unsupported_video.png";
                            }
                            MainImageURL = defaultIcon;
                            InformationIconURLArray = inforIconURLArray;
                            MainText = item.DisplayName;
                            MyContents.Common.ControlVoiceText.SetVoiceText(this, MainText);
                        }
                        break;

                    // Unknown types change nothing here but still have the check box refreshed
                    // below.
                    default:
                        break;
                }
                MyContents.Common.Logger.E(" Thumbnail UpdateItem  itemData ThumbnailPath:" + item.ThumbnailPath);
                showCheckBox(editMode, itemData.IsSelected);
            }
            catch (Exception e)
            {
                MyContents.Common.Logger.E(" Thumbnail UpdateItem error: " + e.Message);
            }
        }

    }

    /// <summary>
    /// Video tab view: it sets its content type to CONTENT-VIDEO and supplies the video-specific
    /// grid, thumbnail path and data request steps that ContentViewBase calls.
    /// </summary>
    class VideoContentView : ContentViewBase
    {
        public VideoContentView()
        {
            MyContents.Common.Logger.E("Create video content view");
            contentType = "CONTENT-VIDEO";
            // Sets the footer's filter index to 1 each time this view is constructed.
            MyContents.Common.Global.GetInstance().MainViewInstance.GetFootView().FilterByLastIndex = 1;
        }

        void Update(object sender, PropertyChangedEventArgs e)
        {

        }

        /// <summary>
        /// Returns the file path for a thumbnail and creates its folder first, so the caller can
        /// write there at once. Source 102 uses the cached tree keyed by storageId: with DeviceType
        /// 3 the file sits directly under the base path, and otherwise it goes in a storageId
        /// subfolder. Example: storageId s1, mediaId m9 and another device type give base +
        /// s1/m9.jpg. Any other source writes m9.jpg under nonecache/Video/ in the base path.
        /// </summary>
        protected override string getThumbnailSavePath(int source, string mediaId)
        {
            string thumbnailSavePath = "";
            if (source == 102)
            {
                if (3 == LaunchParamters.GetInstance().DeviceType)
                {
                    MyContents.Common.ThumbFolderUtil.CreateThumbCacheFolder(storageId);
                    thumbnailSavePath = MyContents.Common.ThumbFolderUtil.GetThumbnailBasePath() + mediaId + ".jpg";
                }
                else
                {
                    MyContents.Common.ThumbFolderUtil.CreateThumbCacheFolder(storageId);
                    thumbnailSavePath = MyContents.Common.ThumbFolderUtil.GetThumbnailBasePath() + storageId + "/" + mediaId + ".jpg";
                }
            }
            else
            {
                MyContents.Common.ThumbFolderUtil.CreateThumbNoneCacheFolder("nonecache/Video/");
                thumbnailSavePath = MyContents.Common.ThumbFolderUtil.GetThumbnailBasePath() + "nonecache/Video/" + mediaId + ".jpg";
            }
            return thumbnailSavePath;
        }



        /// <summary>
        /// Builds the replacement grid from the view model's data and group lists and sets its
        /// focus and focus rules for the device type. Only then does it destroy the previous grid,
        /// so gridListView never refers to a destroyed list.
        /// </summary>
        protected override void createGridlist()
        {
            MyContents.Common.Logger.E("VideoContentView createGridlist: " );
            GridListView oldGridList = gridListView;

            gridListView = new GridListView(parentView, 1, editType, isInEdit, "CATEGORY-FOLDER-DATE");

            gridListView.SetFocusChangeEvent(gridViewFocusChange);
            gridListView.CreateList(contentViewModel.GetDataList(), contentViewModel.GetGropList());
            setGridListFocus(isInEdit);
            setFocusRule(LaunchParamters.GetInstance().DeviceType);

            // In edit mode, when checkAllItemIsUnableToselect reports that nothing can be
            // selected, Select All and the operation button are disabled. Otherwise only Select
            // All is enabled, and the operation button keeps its current state.
            if (isInEdit)
            {
                MyContents.Common.Logger.E("[VideoContentView.cs] isInEdit = " + isInEdit);
                if (checkAllItemIsUnableToselect())
                {
                    MyContents.Common.Logger.E("[VideoContentView.cs] enterEditMode item type is folder or no item!");
                    EventMediator.Trigger("EditSetButtonDisable", "EditModeView_SelectAll");
                    EventMediator.Trigger("EditSetButtonDisable", "EditModeView_Operation");
                    MyContents.Common.Logger.E("[VideoContentView.cs] disable selectAll and operation!");
                }
                else
                {
                    MyContents.Common.Logger.E("[VideoContentView.cs] item exist!");
                    EventMediator.Trigger("EditSetButtonEnable", "EditModeView_SelectAll");
                }
            }
            if (oldGridList != null)
            {
                oldGridList.Destroy();
                oldGridList = null;
            }
        }

        /// <summary>
        /// Clears the no-content view, sets the global KeyBlock flag and hides partial loading
        /// before requesting data. The request made depends on the launch device type, and a type
        /// that matches no branch requests nothing. A null or empty scanPath is only logged and is
        /// passed on as it is.
        /// </summary>
        public override void MakeDataSource(string scanPath, bool partialUpdate = false)
        {
            string thumbnailDefaultBase = "";
            MyContents.Common.Logger.E("VideoContentView MakeDataSource scanPath:" + scanPath);
            hideNoContent();
            MyContents.Common.Global.GetInstance().KeyBlock = true;
            EventMediator.Trigger("HidePartialLoading", null);
            if (string.IsNullOrEmpty(scanPath))
            {
                MyContents.Common.Logger.I("MusicContentView MakeDataSource scanPath is null");
            }
            currentFolderName = "";
            // USB sources keep thumbnails under a per-storage folder and record the last path
            // segment as currentFolderName. Example: /media/USB1/Movies gives Movies. A path
            // ending in a slash gives an empty name, and a null path leaves the name empty.
            if (LaunchParamters.GetInstance().DeviceType == Device.DEVICE_TYPE_USB || LaunchParamters.GetInstance().DeviceType == Device.DEVICE_TYPE_USB_PVR)
            {
                thumbnailDefaultBase = MyContents.Common.ThumbFolderUtil.GetThumbnailBasePath() + storageId + "/";
                int index = scanPath == null ? -1 : scanPath.LastIndexOf("/");
                if (index >= 0)
                {
                    currentFolderName = scanPath.Substring(index + 1);
                }
                // Only the USB request receives partialUpdate; the disc branch below always passes
                // false.
                requestUSBData(scanPath, "CONTENT-VIDEO", thumbnailDefaultBase, partialUpdate);
            }
            else if (LaunchParamters.GetInstance().DeviceType == Device.DEVICE_TYPE_DLNA)
            {
                thumbnailDefaultBase = MyContents.Common.ThumbFolderUtil.GetThumbnailNoneCachePath();
                requestDLNAData(scanPath, "CONTENT-VIDEO", thumbnailDefaultBase);
            }
            else if (LaunchParamters.GetInstance().DeviceType == Device.DEVICE_TYPE_PTP)
            {
                MyContents.Common.Logger.E("VideoContentView MakeDataSource request PTP data");
                // PTP ignores scanPath and uses the All subfolder of the non-cache base.
                thumbnailDefaultBase = MyContents.Common.ThumbFolderUtil.GetThumbnailNoneCachePath() + "All/";
                requestPTPData("CONTENT-VIDEO", thumbnailDefaultBase);
            }
            else if (LaunchParamters.GetInstance().DeviceType == Device.DEVICE_TYPE_MOBILE_SMARTVIEW || LaunchParamters.GetInstance().DeviceType == Device.DEVICE_TYPE_PC_SMARTVIEW)
            {
                // SmartView is passed the empty base, since no thumbnail folder is set for it.
                requestSmartViewData(scanPath, "CONTENT-VIDEO", thumbnailDefaultBase);
            }
            else if (LaunchParamters.GetInstance().DeviceType == Device.DEVICE_TYPE_BD_DISC)
            {
                thumbnailDefaultBase = MyContents.Common.ThumbFolderUtil.GetThumbnailBasePath();
                requestUSBData(scanPath, "CONTENT-VIDEO", thumbnailDefaultBase, false);
            }
        }
    }
}
