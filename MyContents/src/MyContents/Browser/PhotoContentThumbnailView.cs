/*
 * Renders one grid tile of the photo browser from a ContentBaseModel, as a folder, a Back entry or
 * a photo. The constructor runs LoadItem once, which dispatches on MediaItemType to createFolder,
 * createUpFolder or createPhoto. UpdateItem later repaints the same view for whatever item the
 * GridBridge now holds at the given position, so it first removes overlay images a previous item
 * may have added. Both paths share TopLayerImage, FolderThumbnailImage and the inforIconURLArray
 * buffer. Both show a default image and fire RequstThumbnail or RequstFolderThumbnail through
 * EventMediator when no ready thumbnail is known.
 */
using System;
using Tizen.NUI;
using Tizen.TV.NUI;
using Tizen.TV.Service.SAF;
using Tizen.TV.Service.Seal;
using Tizen.NUI.Binding;
using MyContents.Common;
using Tizen.Multimedia;
using MyContents.Common;


namespace MyContents.Browser
{
    /// <summary>
    /// class PhotoContentThumbnailView.
    /// </summary>
    class PhotoContentThumbnailView : ThumbnailView
    {
        /// <summary>
        /// o is cast to ContentBaseModel. Anything else, including null, only logs and leaves the
        /// tile unfilled, with no checkbox update. editModeType is not used here.
        /// </summary>
        public PhotoContentThumbnailView(object o, int editModeType, string type, bool editMode) : base(type)
        {
            Logger.I("PhotoContentThumbnailView construction");
            // The tile is created fully transparent.
            Opacity = 0.0f;
            // Stored before LoadItem runs because createFolder and createUpFolder read this field
            // to set StateEnabled.
            this.editMode = editMode;
            ContentBaseModel itemData = o as ContentBaseModel;
            if (itemData == null)
            {
                Logger.E("[ListView]ItemView, item is null");
            }
            else
            {
                LoadItem(itemData);
                // Runs only after LoadItem, so the checkbox shows IsSelected of the item just
                // loaded.
                showCheckBox(editMode, itemData.IsSelected);
            }
        }

        /// <summary>
        /// Builds a folder tile, choosing the top icon by FolderType. Types 0 and -1 also show the
        /// folder's own thumbnail in a 109x79 inset at (55,85). Types 1 and 2 show only an icon.
        /// Any other value is passed to IsBRAVATRAFolder, and a folder thumbnail is requested only when
        /// that returns something other than 1, 2 or 3.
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
            string defaultIcon = ResourceController.GetBrowserImagePath() + "Folder/mc_folder.png";
            // Clearing MainImageURL leaves the icon in TopLayerImage, plus the inset for some
            // types, as the only artwork. The label and the voice text both come from DisplayName.
            MainImageURL = "";
            MainText = item.DisplayName;
            ControlVoiceText.SetVoiceText(this, MainText);
            // Folder tiles are disabled while the stored editMode is set and enabled otherwise.
            StateEnabled = !editMode;
            Logger.E("photocontent thumbnail createFolder FolderType= " + item.FolderType);
            Logger.I("photocontent thumbnail createFolder Addimage 0 defaultIcon =  " + defaultIcon);
            if (item.FolderType == 0)
            {
                defaultIcon = ResourceController.GetBrowserImagePath() + "Folder/mc_folder_preview.png";
                Logger.I("photocontent thumbnail createFolder Addimage 0 defaultIcon =  " + defaultIcon);
                TopLayerImage.SetImage(defaultIcon);
                Logger.I("photocontent thumbnail createFolder Addimage 0 defaultIcon end");
                // The folder's own ThumbnailPath fills a fixed 109x79 inset at (55,85). The
                // preview icon is raised above it at the end of the method.
                FolderThumbnailImage.SetImage(item.ThumbnailPath);
                FolderThumbnailImage.Size2D = new Size2D(109, 79);
                FolderThumbnailImage.Position = new Position(55, 85);
                Add(FolderThumbnailImage);
                Logger.I("photocontent thumbnail createFolder Addimage 0 FolderThumbnailImage end");
            }
            else if (item.FolderType == 1)
            {
                defaultIcon = ResourceController.GetBrowserImagePath() + "Folder/mc_folder_folder.png";
                Logger.I("photocontent thumbnail createFolder Addimage 1 defaultIcon =  " + defaultIcon);
                TopLayerImage.SetImage(defaultIcon);
            }
            else if (item.FolderType == 2)
            {
                defaultIcon = ResourceController.GetBrowserImagePath() + "Folder/mc_folder_nocont.png";
                TopLayerImage.SetImage(defaultIcon);
                Logger.I("photocontent thumbnail createFolder Addimage  defaultIcon =  " + defaultIcon);
            }
            else if (item.FolderType == -1)
            {
                Logger.I("photocontent thumbnail createFolder Addimage -1 defaultIcon =  begin");
                defaultIcon = ResourceController.GetBrowserImagePath() + "Folder/mc_folder_preview.png";
                FolderThumbnailImage.SetImage(item.ThumbnailPath);
                FolderThumbnailImage.Size2D = new Size2D(109, 79);
                FolderThumbnailImage.Position = new Position(55, 85);
                Add(FolderThumbnailImage);
                TopLayerImage.SetImage(defaultIcon);
                Logger.I("photocontent thumbnail createFolder Addimage -1 defaultIcon =  end");
            }
            else
            {
                // The result depends on the display name and the launch DeviceType. Results 1, 2
                // and 3 each select their own icon from the BRAVATRAFolder set.
                int bravatra_folder = MyContents.Common.MyContentsUtility.GetInstance().IsBRAVATRAFolder(item.DisplayName, LaunchParamters.GetInstance().DeviceType);
                if (bravatra_folder == 1)
                {
                    defaultIcon = ResourceController.GetBrowserImagePath() + "BRAVATRAFolder/bravatra_mc_folder.png";
                    TopLayerImage.SetImage(defaultIcon);
                }
                else if (bravatra_folder == 2)
                {
                    defaultIcon = ResourceController.GetBrowserImagePath() + "BRAVATRAFolder/bravatra_locked_mc_folder.png";
                    TopLayerImage.SetImage(defaultIcon);
                }
                else if (bravatra_folder == 3)
                {
                    defaultIcon = ResourceController.GetBrowserImagePath() + "BRAVATRAFolder/bravatra_mc_folder_showcase.png";
                    TopLayerImage.SetImage(defaultIcon);
                }
                else
                {
                    // Any other result keeps the plain mc_folder icon and asks through
                    // EventMediator for a folder thumbnail for this IndexInList.
                    TopLayerImage.SetImage(defaultIcon);
                    EventMediator.Trigger("RequstFolderThumbnail", itemBase.IndexInList);
                }
            }

            // TopLayerImage is added in every branch and raised to the top so that the icon draws
            // over the inset added for types 0 and -1.
            Add(TopLayerImage);
            Logger.E("allcontent thumbnail createFolder Addimage -1 TopLayerImage =  end");
            TopLayerImage.RaiseToTop();
            // Folder tiles carry no information icons.
            InformationIconURLArray = null;
        }

        /// <summary>
        /// Builds the tile for a MediaType.Back entry. It uses a fixed mc_upper_folder_n icon in
        /// TopLayerImage, no main image, and DisplayName as label and voice text. Like folders, it
        /// is disabled while the stored editMode is set. InformationIconURLArray is not touched
        /// here.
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

            string defaultIcon = ResourceController.GetBrowserImagePath() + @"Folder/mc_upper_folder_n.png";
            MainImageURL = "";
            TopLayerImage.SetImage(defaultIcon);
            Add(TopLayerImage);
            MainText = item.DisplayName;
            ControlVoiceText.SetVoiceText(this, MainText);
            StateEnabled = !editMode;
        }

        /// <summary>
        /// Builds a photo tile. The default image depends on whether the item is a 360 photo. When
        /// ThumbDone is set, the cached file for ContentId replaces it. Otherwise a RequstThumbnail
        /// event for IndexInList is fired and the default stays. Photo tiles are enabled regardless
        /// of edit mode.
        /// </summary>
        private void createPhoto(ContentBaseModel itemBase)
        {
            string thumbnailPath = "";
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
            // Slot 0 of the shared icon array is cleared first, so the previous item's icon is not
            // carried over.
            inforIconURLArray[0] = "";
            if (item.MediaItemType == MediaType.Content360Photo)
            {
                thumbnailPath = ResourceController.GetBrowserImagePath() + "DefaultThumb/mc_default_i_photo_360_n.png";
                inforIconURLArray[0] = ResourceController.GetBrowserImagePath() + "Contents_icon/mc_icon_360photo.png";
            } else
            {
                thumbnailPath = ResourceController.GetBrowserImagePath() + "DefaultThumb/mc_f_default_photo.png";
            }

            // Unavailability overrides the 360 marker. A 360 photo that is not Available shows
            // only the unsupported icon.
            if (!item.Available)
            {
                inforIconURLArray[0] = ResourceController.GetBrowserImagePath() + "Contents_icon/mc_icon_unsupported_photo.png";
            }

            if (item.ThumbDone)
            {
                // The cached path comes from ThumbFolderUtil for ContentId and replaces the
                // default chosen above.
                thumbnailPath = ThumbFolderUtil.GetTumbnailFile(item.ContentId);
            }
            else
            {
                EventMediator.Trigger("RequstThumbnail", itemBase.IndexInList);
            }

            StateEnabled = true;
            InformationIconURLArray = inforIconURLArray;
            MainImageURL = thumbnailPath;
            MainText = item.DisplayName;
            ControlVoiceText.SetVoiceText(this, MainText);
            
        }

        /// <summary>
        /// LoadItem.
        /// </summary>
        /// <param name="data"></param>
        public void LoadItem(object data)
        {
            // Dispatches on MediaItemType. Any other type, such as Video, leaves the tile
            // unchanged. Null data or a null ItemData only logs.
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

            int mediaType = item.MediaItemType;
            if (mediaType == MediaType.Folder)
            {
                createFolder(itemBase);
            }
            else if (mediaType == MediaType.Back)
            {
                createUpFolder(itemBase);
            }
            else if (mediaType == MediaType.Photo || mediaType == MediaType.Content360Photo)
            {
                createPhoto(itemBase);
            }
        }

        /// <summary>
        /// Item's UpdateItem when the item is added/removed/scrollaway or something like that
        /// </summary>
        /// <param name="bridge"></param>
        /// <param name="groupIndex"></param>
        /// <param name="itemIndex"></param>
        /// <param name="editModeType"></param>
        public override void UpdateItem(GridBridge bridge, int groupIndex, int itemIndex, int editModeType, bool editMode = false)
        {
            // editMode here is the parameter, which defaults to false, not the field set by the
            // constructor. The folder and Back cases and showCheckBox use this parameter.
            Logger.E("[PhotoContentThumbnailView] UpdateItem  groupIndex:" + groupIndex + " itemIndex:" + itemIndex);
            if (bridge == null)
            {
                Logger.E("[PhotoContentThumbnailView] UpdateItem  bridge == null:");
                return;
            }

            // GetData takes itemIndex before groupIndex. A result that is not a ContentBaseModel
            // ends the update the same way as null.
            ContentBaseModel itemBase = bridge.GetData(itemIndex, groupIndex) as ContentBaseModel;

            if (itemBase == null)
            {
                Logger.E("[PhotoContentThumbnailView] UpdateItem  itemData == null:");
                return;
            }
           

            // When DataFlag is false, GetItem is triggered for IndexInList, but the update
            // continues with the ItemData present now. It stops below only if that is null.
            if (itemBase.DataFlag == false)
            {
                Logger.E("[PhotoContentThumbnailView] construction item.DataFlag == false");
                EventMediator.Trigger("GetItem", itemBase.IndexInList);
            }
            ContentModel item = itemBase.ItemData;
            if (item == null)
            {
                Logger.E("[PhotoContentThumbnailView] UpdateItem  itemBase.ItemData == null:");
                return;
            }
            int mediaType = item.MediaItemType;
            try
            {
                switch (mediaType)
                {
                    case MediaType.Folder:
                        // The view is reused across items, so the inset is removed first. Only
                        // folder types 0 and -1 add it back.
                        Remove(FolderThumbnailImage);
                        Logger.E("PhotoContentThumbnail UpdateItem  eItemFolder ");
                        MainImageURL = "";
                        MainText = item.DisplayName;
                        ControlVoiceText.SetVoiceText(this, MainText);
                        Logger.E("PhotoContentThumbnail UpdateItem  itemData.FolderType = " + item.FolderType);
                        string defaultIcon = ResourceController.GetBrowserImagePath() + "Folder/mc_folder.png";
                        if (item.FolderType == 0)
                        {
                            defaultIcon = ResourceController.GetBrowserImagePath() + "Folder/mc_folder_preview.png";
                            Logger.E("PhotoContentThumbnail updateItem eItemFolder Addimage  0  defaultIcon =  " + defaultIcon);
                            Logger.E("PhotoContentThumbnail updateItem eItemFolder Addimage  0  itemData.ThumbnailPath =  " + item.ThumbnailPath);
                            FolderThumbnailImage.SetImage(item.ThumbnailPath);
                            FolderThumbnailImage.Size2D = new Size2D(109, 79);
                            FolderThumbnailImage.Position = new Position(55, 85);
                            Add(FolderThumbnailImage);

                            TopLayerImage.SetImage(defaultIcon);
                        }
                        else if (item.FolderType == 1)
                        {
                            defaultIcon = ResourceController.GetBrowserImagePath() + "Folder/mc_folder_folder.png";
                            Logger.E("PhotoContentThumbnail createFolder Addimage 1 defaultIcon =  " + defaultIcon);
                            TopLayerImage.SetImage(defaultIcon);
                            Remove(FolderThumbnailImage);
                        }
                        else if (item.FolderType == 2)
                        {
                            defaultIcon = ResourceController.GetBrowserImagePath() + "Folder/mc_folder_nocont.png";
                            TopLayerImage.SetImage(defaultIcon);
                            Logger.E("PhotoContentThumbnail createFolder Addimage 2 defaultIcon =  " + defaultIcon);
                            Remove(FolderThumbnailImage);
                        }
                        else if (item.FolderType == -1)
                        {
                            Remove(FolderThumbnailImage);
                            defaultIcon = ResourceController.GetBrowserImagePath() + "Folder/mc_folder_preview.png";
                            Logger.E("PhotoContentThumbnail createFolder Addimage failed   itemData.ThumbnailPath =  " + item.ThumbnailPath);
                            FolderThumbnailImage.SetImage(item.ThumbnailPath);
                            FolderThumbnailImage.Size2D = new Size2D(109, 79);
                            FolderThumbnailImage.Position = new Position(55, 85);
                            Add(FolderThumbnailImage);
                            TopLayerImage.SetImage(defaultIcon);
                        }
                        else
                        {
                            // Same icon choice as in createFolder, including the
                            // RequstFolderThumbnail request when the result is not 1, 2 or 3.
                            int bravatra_folder = MyContents.Common.MyContentsUtility.GetInstance().IsBRAVATRAFolder(item.DisplayName, LaunchParamters.GetInstance().DeviceType);
                            if (bravatra_folder == 1)
                            {
                                defaultIcon = ResourceController.GetBrowserImagePath() + "BRAVATRAFolder/bravatra_mc_folder.png";
                                TopLayerImage.SetImage(defaultIcon);
                            }
                            else if (bravatra_folder == 2)
                            {
                                defaultIcon = ResourceController.GetBrowserImagePath() + "BRAVATRAFolder/bravatra_locked_mc_folder.png";
                                TopLayerImage.SetImage(defaultIcon);
                            }
                            else if (bravatra_folder == 3)
                            {
                                defaultIcon = ResourceController.GetBrowserImagePath() + "BRAVATRAFolder/bravatra_mc_folder_showcase.png";
                                TopLayerImage.SetImage(defaultIcon);
                            }
                            else
                            {
                                TopLayerImage.SetImage(defaultIcon);
                                EventMediator.Trigger("RequstFolderThumbnail", itemBase.IndexInList);
                            }
                        }
                        // TopLayerImage is added on every folder update and raised so it draws
                        // above the inset.
                        Add(TopLayerImage);
                        TopLayerImage.RaiseToTop();
                        StateEnabled = !editMode;
                        InformationIconURLArray = null;
                        break;
                    case MediaType.Back:
                        // Both overlays are removed before TopLayerImage is re-added with the
                        // up-folder icon. Slot 0 is cleared, so the tile gets an empty information
                        // icon array.
                        Remove(TopLayerImage);
                        Remove(FolderThumbnailImage);
                        MainImageURL = "";
                        TopLayerImage.SetImage(ResourceController.GetBrowserImagePath() + @"Folder/mc_upper_folder_n.png");
                        Add(TopLayerImage);
                        MainText = item.DisplayName;
                        ControlVoiceText.SetVoiceText(this, MainText);
                        StateEnabled = !editMode;
                        inforIconURLArray[0] = "";
                        InformationIconURLArray = inforIconURLArray;
                        break;
                    case MediaType.Photo:
                    case MediaType.Content360Photo:
                        // Photos use MainImageURL only, so overlays left from a folder or Back
                        // item are removed.
                        Remove(TopLayerImage);
                        Remove(FolderThumbnailImage);

                        StateEnabled = true;
                        inforIconURLArray[0] = "";
                        // The cached file is assigned here only when ThumbDone is set. Otherwise a
                        // thumbnail request is sent for IndexInList and the default image is used.
                        if (item.ThumbDone)
                        {
                            // A ready cached file is set here. The default chosen below is applied
                            // only when ThumbDone is false, so this value is kept.
                            MainImageURL = ThumbFolderUtil.GetTumbnailFile(item.ContentId);
                        }
                        else
                        {
                            EventMediator.Trigger("RequstThumbnail", itemBase.IndexInList);
                        }

                        // Example: a 360 photo with ThumbDone false and Available false gets the
                        // 360 default image, and its slot 0 ends as the unsupported icon.
                        string thumbnailPath;
                        if (mediaType == MediaType.Content360Photo)
                        {
                            inforIconURLArray[0] = ResourceController.GetBrowserImagePath() + "Contents_icon/mc_icon_360photo.png";
                            thumbnailPath = ResourceController.GetBrowserImagePath() + "DefaultThumb/mc_default_i_photo_360_n.png";
                        }
                        else
                        {
                            thumbnailPath = ResourceController.GetBrowserImagePath() + "DefaultThumb/mc_f_default_photo.png";
                        }

                        if (!item.Available)
                        {
                            inforIconURLArray[0] = ResourceController.GetBrowserImagePath() + "Contents_icon/mc_icon_unsupported_photo.png";
                        }
                        InformationIconURLArray = inforIconURLArray;
                        if (!item.ThumbDone)
                        {
                            MainImageURL = thumbnailPath;
                        }
                        MainText = item.DisplayName;
                        ControlVoiceText.SetVoiceText(this, MainText);
                        break;
                    // Video items leave the tile as it was; only the checkbox is refreshed below.
                    case MediaType.Video:
                        break;
                }
                Logger.E("[PhotoContentThumbnailView] Thumbnail UpdateItem  itemData ThumbnailPath:" + item.ThumbnailPath);
                // Skipped when any step above throws, because the exception is only logged.
                showCheckBox(editMode, itemBase.IsSelected);
            }
            catch (System.Exception e)
            {
                Logger.E("[PhotoContentThumbnailView] Thumbnail UpdateItem  error: " + e.Message);
            }

        }

    }
}
