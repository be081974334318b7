/*
 * Draws one grid cell of the video browser as a folder, an up-folder entry or a video, picking its
 * images, icons and voice text from the item's ContentModel. The constructor draws the first item
 * through LoadItem, which dispatches on MediaItemType to createFolder, createUpFolder or
 * createVideo. UpdateItem later reuses the same cell for whatever item the GridBridge returns,
 * first detaching any layered images a previous item added. When a thumbnail is not ready, the
 * cell shows a default image and raises a RequstThumbnail or RequstFolderThumbnail event carrying
 * the item's list index. Slot 0 of inforIconURLArray and the TopLayerImage and
 * FolderThumbnailImage children are state carried from one item to the next.
 */
using System;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.Service.SAF;
using Tizen.TV.Service.Settings;
using Tizen.TV.NUI.Component;
using Tizen.TV.NUI;
using Tizen.Applications;

namespace org.tizen.mycontents
{
    /// <summary>
    /// Grid cell for video-category content, built on the "C_ImageItem_WhiteSingleline01"
    /// ThumbnailView style.
    /// </summary>
    class VideoContentThumbnailView : ThumbnailView
    {
        /// <summary>
        /// Accepts any object; only a ContentBaseModel is drawn, and editMode is stored before
        /// LoadItem because the folder builders read it to decide StateEnabled.
        /// </summary>
        public VideoContentThumbnailView(object o, int editModeType, bool editMode)
              : base("C_ImageItem_WhiteSingleline01")
        {

            Logger.I("VideoContentThumbnailView construction");
            // The cell starts fully transparent; no shown code here changes Opacity again.
            Opacity = 0;
            this.editMode = editMode;

            ContentBaseModel item = o as ContentBaseModel;

            // A non-ContentBaseModel argument leaves the cell empty and also skips the check box
            // setup below.
            if (item == null)
            {
                Logger.E("[ListView]ItemView, item is null");
                return;
            }

            LoadItem(item);
            // The check box is set only after the content is drawn, using the item's current
            // selection state.
            showCheckBox(editMode, item.IsSelected);
        }

        /// <summary>
        /// Builds a folder cell: the folder name as text, no main image, and a top-layer icon
        /// chosen by FolderType, with a preview image for non-empty folders.
        /// </summary>
        private void createFolder(ContentBaseModel itemBase)
        {
            Logger.E("VideoContentThumbnailView createFolder");
            if(itemBase == null)
            {
                Logger.E("[VideoContentThumbnailView] createFolder itemBase is null, return");
                return;
            }
            ContentModel item = itemBase.ItemData;
            if(item == null)
            {
                Logger.E("[VideoContentThumbnailView] createFolder item is null, return");
                return;
            }
            Logger.E("Videocontentthumbnail createFolder ");
            // mc_folder.png is the fallback used when FolderType matches none of the four known
            // values.
            string defaultIcon = ResourceController.GetBrowserImagePath() + "Folder/mc_folder.png";

            // The folder look comes from TopLayerImage and FolderThumbnailImage, so the main image
            // is cleared.
            MainImageURL = "";
            MainText = item.DisplayName;

            ControlVoiceText.SetVoiceText(this, MainText);
            // Folders cannot be picked in edit mode, so the cell is disabled while editMode is
            // true.
            StateEnabled = !editMode;

            Logger.E("Videocontentthumbnail createFolder FolderType= " + item.FolderType);
            Logger.E("Videocontentthumbnail createFolder defaultIcon =  " + defaultIcon);

            // Non-empty folder: the item's ThumbnailPath is shown as a 109 by 79 preview at
            // position (55, 85), and mc_folder_preview.png goes on the top layer.
            if (item.FolderType == eFolderThumbnailType.eFolderNonEmpty)
            {
                defaultIcon = ResourceController.GetBrowserImagePath() + "Folder/mc_folder_preview.png";
                Logger.E("Videocontentthumbnail createFolder Addimage 0 defaultIcon =  " + defaultIcon);

                TopLayerImage.SetImage(defaultIcon);

                FolderThumbnailImage.SetImage(item.ThumbnailPath);
                FolderThumbnailImage.Size2D = new Size2D(109, 79);
                FolderThumbnailImage.Position = new Position(55, 85, 0);
                // FolderThumbnailImage is added before TopLayerImage, which is added at the end of
                // this method.
                Add(FolderThumbnailImage);
            }

            else if (item.FolderType == eFolderThumbnailType.eFolderInnerFolder)
            {
                defaultIcon = ResourceController.GetBrowserImagePath() + "Folder/mc_folder_folder.png";
                Logger.E("Videocontentthumbnail createFolder Addimage 1 defaultIcon =  " + defaultIcon);
                TopLayerImage.SetImage(defaultIcon);
            }
            else if (item.FolderType == eFolderThumbnailType.eFolderEmpty)
            {
                defaultIcon = ResourceController.GetBrowserImagePath() + "Folder/mc_folder_nocont.png";
                TopLayerImage.SetImage(defaultIcon);
                Logger.E("Videocontentthumbnail createFolder Addimage 2 defaultIcon =  " + defaultIcon);
            }
            else if(item.FolderType == eFolderThumbnailType.eFolderNonEmptyDefault)
            {
                Logger.E("Videocontentthumbnail createFolder Addimage failed defaultIcon =  begin");
                Logger.E("Videocontentthumbnail createFolder FolderType= " + item.FolderType);
                defaultIcon = ResourceController.GetBrowserImagePath() + "Folder/mc_folder_preview.png";
                FolderThumbnailImage.SetImage(item.ThumbnailPath);
                FolderThumbnailImage.Size2D = new Size2D(109, 79);
                FolderThumbnailImage.Position = new Position(55, 85, 0);
                Add(FolderThumbnailImage);
                TopLayerImage.SetImage(defaultIcon);
                Logger.E("Videocontentthumbnail createFolder Addimage failed defaultIcon =  end");
            }
            else
            {
                TopLayerImage.SetImage(defaultIcon);
                EventMediator.Trigger("RequstFolderThumbnail", itemBase.IndexInList);
            }
            // Every branch ends here, so TopLayerImage is always attached, whatever the folder
            // type.
            this.Add(TopLayerImage);
            Logger.E("Videocontentthumbnail createFolder Addimage  TopLayerImage =  end");
            // Folders show no information icons.
            InformationIconURLArray = null;
        }

        /// <summary>
        /// Builds the "go to parent folder" entry: a fixed up-folder icon on the top layer and the
        /// item's display name, disabled in edit mode like folders.
        /// </summary>
        private void createUpFolder(ContentBaseModel itemBase)
        {
            Logger.E("VideoContentThumbnailView createUpFolder");
            if (itemBase == null)
            {
                Logger.E("[VideoContentThumbnailView] createUpFolder itemBase is null, return");
                return;
            }
            ContentModel item = itemBase.ItemData;

            if (item == null)
            {
                Logger.E("[VideoContentThumbnailView] createUpFolder item is null, return");
                return;
            }
            string defaultIcon = ResourceController.GetBrowserImagePath() + "Folder/mc_upper_folder_n.png";
            MainImageURL = "";
            TopLayerImage.SetImage(defaultIcon);
            this.Add(TopLayerImage);
            MainText = item.DisplayName;

            ControlVoiceText.SetVoiceText(this, MainText);
            StateEnabled = !editMode;
        }

        /// <summary>
        /// Builds a video cell: the main image is the thumbnail when ready, otherwise a default
        /// picture, and information icon slot 0 marks 360 or unsupported videos.
        /// </summary>
        private void createVideo(ContentBaseModel itemBase)
        {
            Logger.E("VideoContentThumbnailView createVideo");
            if(itemBase == null)
            {
                Logger.E("[VideoContentThumbnailView] createVideo itemBase is null, return");
                return;
            }
            ContentModel item = itemBase.ItemData;

            if (item == null)
            {
                Logger.E("[VideoContentThumbnailView] createVideo item is null, return");
                return;
            }

            string defaultIcon = ResourceController.GetBrowserImagePath() + "DefaultThumb/mc_f_default_video.png";
            // Video cells stay enabled in edit mode, unlike folders, so they can be selected.
            StateEnabled = true;
            // Slot 0 is cleared first because the array is reused between items; otherwise a stale
            // 360 or unsupported icon would remain.
            inforIconURLArray[0] = "";
            if(item.MediaItemType == MediaItemType.eItem360Video)
            {
                Logger.E("VideoContentThumbnailView createVideo---> eItem360Video");
                inforIconURLArray[0] = ResourceController.GetBrowserImagePath() + "Contents_icon/mc_icon_360video.png";
                defaultIcon = ResourceController.GetBrowserImagePath() + "DefaultThumb/mc_default_i_video_360_n.png";
            }

            // Once ThumbDone is set, the generated thumbnail replaces the default, except that UHD
            // items keep the generic default video picture. Example: a 360 video with ThumbDone
            // shows its ThumbnailPath, and one without it shows mc_default_i_video_360_n.png.
            if (item.ThumbDone)
            {
                if (item.MediaItemType == MediaItemType.eItemUHD)
                {
                    Logger.E("[VideoContentThumbnalView] set MainImageURL for UHDVideo with default picture");
                    defaultIcon = ResourceController.GetBrowserImagePath() + "DefaultThumb/mc_f_default_video.png";
                }
                else
                {
                    defaultIcon = item.ThumbnailPath;
                }
            }
            else
            {
                // The default stays on screen and a thumbnail is requested for this list index.
                EventMediator.Trigger("RequstThumbnail", itemBase.IndexInList);
            }

            // The unsupported icon is checked last, so it overrides the 360 icon. Example: an
            // unavailable 360 video shows mc_icon_unsupported_video.png in slot 0.
            if (!item.Available)
            {
                inforIconURLArray[0] = ResourceController.GetBrowserImagePath() + "Contents_icon/mc_icon_unsupported_video.png";
            }
            InformationIconURLArray = inforIconURLArray;
            MainImageURL = defaultIcon;
            MainText = item.DisplayName;

            ControlVoiceText.SetVoiceText(this, MainText);
        }



        /// <summary>
        /// Entry point for the first draw. It unwraps the ContentBaseModel and its ItemData and
        /// dispatches on MediaItemType. Types outside folder, up-folder, UHD, 360 and plain video
        /// leave the cell undrawn.
        /// </summary>
        public void LoadItem(Object data)
        {
            ContentBaseModel itemBase = data as ContentBaseModel;
            if(itemBase == null)
            {
                Logger.E("[VideoContentThumbnailView] LoadItem itemBase is null, return");
                return;
            }
            ContentModel item = itemBase.ItemData;

            if (item == null)
            {
                Logger.E("[VideoContentThumbnailView] LoadItem item is null, return");
                return;
            }

            switch (item.MediaItemType)
            {
                case MediaItemType.eItemFolder:
                    {
                        createFolder(itemBase);
                    }//end of Folder
                    break;
                case MediaItemType.eItemDarUpFolder:
                    {
                        createUpFolder(itemBase);
                    }//end of dar UpFolder
                    break;
                // UHD and 360 items fall through to the common video builder, which applies their
                // special images itself.
                case MediaItemType.eItemUHD:
                case MediaItemType.eItem360Video:

                case MediaItemType.eItemVideo:
                    {
                        createVideo(itemBase);
                    }//end of Video
                    break;
            }//end of switch

        }//end LoadItem

        /// <summary>
        /// Redraws this cell for the item at (itemIndex, groupIndex) in the bridge. This repeats
        /// the LoadItem logic inline, but it first detaches the previous item's layered images, and
        /// it also refreshes the check box.
        /// </summary>
        override public void UpdateItem(GridBridge bridge, int groupIndex, int itemIndex, int editModeType, bool editMode = false)
        {
            Logger.E("[VideoContentThumbnailView] UpdateItem  groupIndex:" + groupIndex + " itemIndex:" + itemIndex );
            if (bridge == null)
            {
                Logger.E("Thumbnail UpdateItem  bridge == null:");
                return;
            }
            ContentBaseModel itemBase = bridge.GetData(itemIndex, groupIndex) as ContentBaseModel;
            if (itemBase == null)
            {
                Logger.E("Thumbnail UpdateItem  itemData == null:");
                return;
            }
            // DataFlag false means the item's data is not loaded yet. A GetItem event is raised
            // for its list index, but drawing still goes ahead with the current ItemData.
            if(!itemBase.DataFlag)
            {
                Logger.E("AllContentThumbnailView construction item.DataFlag == false");
                EventMediator.Trigger("GetItem",itemBase.IndexInList);
            }
            ContentModel itemData = itemBase.ItemData;
            // itemData is dereferenced here, outside the try block.
            int contentMediaItemType = itemData.MediaItemType;

            try
            {
                switch (contentMediaItemType)
                {
                    case MediaItemType.eItemFolder:
                        {
                            // Removing both layers first lets a cell that showed a folder preview
                            // be reused for another folder type without leftover images.
                            Remove(TopLayerImage);
                            Remove(FolderThumbnailImage);
                            Logger.E("VideoContentThumbnail UpdateItem  eItemFolder ");
                            MainImageURL = "";
                            MainText = itemData.DisplayName;
                            ControlVoiceText.SetVoiceText(this, MainText);

                            Logger.E("PhotoContentThumbnail UpdateItem  itemData.FolderType = " + itemData.FolderType);
                            string defaultIcon = ResourceController.GetBrowserImagePath() + "Folder/mc_folder.png";
                            if (itemData.FolderType == eFolderThumbnailType.eFolderNonEmpty)
                            {
                                defaultIcon = ResourceController.GetBrowserImagePath() + "Folder/mc_folder_preview.png";
                                Logger.E("VideoContentThumbnail updateItem eItemFolder Addimage  0  defaultIcon =  " + defaultIcon);
                                Logger.E("VideoContentThumbnail updateItem eItemFolder Addimage  0  itemData.ThumbnailPath =  " + itemData.ThumbnailPath);

                                // Same 109 by 79 preview at (55, 85) as createFolder, re-added
                                // after the removal above.
                                FolderThumbnailImage.SetImage(itemData.ThumbnailPath);
                                FolderThumbnailImage.Size2D = new Size2D(109, 79);
                                FolderThumbnailImage.Position = new Position(55, 85, 0);
                                Add(FolderThumbnailImage);
                                TopLayerImage.SetImage(defaultIcon);
                            }
                            else if (itemData.FolderType == eFolderThumbnailType.eFolderInnerFolder)
                            {
                                defaultIcon = ResourceController.GetBrowserImagePath() + "Folder/mc_folder_folder.png";
                                Logger.E("VideoContentThumbnail createFolder Addimage 1 defaultIcon =  " + defaultIcon);
                                TopLayerImage.SetImage(defaultIcon);
                                Remove(FolderThumbnailImage);
                            }
                            else if (itemData.FolderType == eFolderThumbnailType.eFolderEmpty)
                            {
                                defaultIcon = ResourceController.GetBrowserImagePath() + "Folder/mc_folder_nocont.png";
                                TopLayerImage.SetImage(defaultIcon);
                                Logger.E("VideoContentThumbnail createFolder Addimage 2 defaultIcon =  " + defaultIcon);
                                Remove(FolderThumbnailImage);
                            }
                            else if (itemData.FolderType == eFolderThumbnailType.eFolderNonEmptyDefault)
                            {
                                // A second Remove is harmless here because the image was already
                                // detached above; it is added again after its source and layout
                                // are reset.
                                Remove(FolderThumbnailImage);
                                defaultIcon = ResourceController.GetBrowserImagePath() + "Folder/mc_folder_preview.png";
                                Logger.E("VideoContentThumbnail createFolder Addimage failed   itemData.ThumbnailPath =  " + itemData.ThumbnailPath);
                                FolderThumbnailImage.SetImage(itemData.ThumbnailPath);
                                FolderThumbnailImage.Size2D = new Size2D(109, 79);
                                FolderThumbnailImage.Position = new Position(55, 85, 0);
                                Add(FolderThumbnailImage);
                                TopLayerImage.SetImage(defaultIcon);
                            }
                            else
                            {
                                TopLayerImage.SetImage(defaultIcon);
                                EventMediator.Trigger("RequstFolderThumbnail", itemBase.IndexInList);
                            }
                            this.Add(TopLayerImage);
                            // TopLayerImage is raised explicitly so the folder frame stays above
                            // the preview image whatever order the children were added in.
                            TopLayerImage.RaiseToTop();
                            StateEnabled = !editMode;
                            InformationIconURLArray = null;

                        }//end of Folder
                        break;
                    case MediaItemType.eItemDarUpFolder:
                        {
                            Remove(TopLayerImage);
                            Remove(FolderThumbnailImage);
                            MainImageURL = "";
                            TopLayerImage.SetImage(ResourceController.GetBrowserImagePath() + "Folder/mc_upper_folder_n.png");
                            this.Add(TopLayerImage);
                            MainText = itemData.DisplayName;

                            ControlVoiceText.SetVoiceText(this, MainText);
                            // The up-folder entry clears icon slot 0 and still assigns the array,
                            // so no icon left over from a reused video cell remains.
                            inforIconURLArray[0] = "";
                            InformationIconURLArray = inforIconURLArray;

                            StateEnabled = !editMode;
                        }//end of dar UpFolder
                        break;
                    case MediaItemType.eItemUHD:
                    case MediaItemType.eItem360Video:

                    case MediaItemType.eItemVideo:
                        {
                            string defaultIcon = "";
                            // A video cell must not keep folder layers from a previous item.
                            Remove(TopLayerImage);
                            Remove(FolderThumbnailImage);
                            StateEnabled = true;
                            // Same rules as createVideo: clear slot 0, then the 360 icon, then
                            // ThumbDone picks the image, then the unsupported icon overrides slot
                            // 0.
                            inforIconURLArray[0] = "";
                            defaultIcon = ResourceController.GetBrowserImagePath() + "DefaultThumb/mc_f_default_video.png";
                            if(contentMediaItemType == MediaItemType.eItem360Video)
                            {
                                inforIconURLArray[0] = ResourceController.GetBrowserImagePath() + "Contents_icon/mc_icon_360video.png";
                                defaultIcon = ResourceController.GetBrowserImagePath() + "DefaultThumb/mc_default_i_video_360_n.png";
                                
                            }
                            
                            if (itemData.ThumbDone)
                            {
                                if (contentMediaItemType == MediaItemType.eItemUHD)
                                {
                                    Logger.E("[VideoContentThumbnailView] Update eItemUHDVideo thumbnail picture with default picture");
                                    defaultIcon = ResourceController.GetBrowserImagePath() + "DefaultThumb/mc_f_default_video.png";
                                }
                                else
                                {
                                    defaultIcon = itemData.ThumbnailPath;
                                }
                            }
                            else
                            {
                                EventMediator.Trigger("RequstThumbnail", itemBase.IndexInList);
                            }

                            if (!itemData.Available)
                            {
                                inforIconURLArray[0] = ResourceController.GetBrowserImagePath() + "Contents_icon/mc_icon_unsupported_video.png";
                            }
                            MainImageURL = defaultIcon;
                            InformationIconURLArray = inforIconURLArray;
                            MainText = itemData.DisplayName;
                            ControlVoiceText.SetVoiceText(this, MainText);
                        }//end of Video
                        break;
                }//end of switch
                Logger.E(" Thumbnail UpdateItem  itemData ThumbnailPath:" + itemData.ThumbnailPath);

                // Edit-mode check box visibility and checked state are refreshed for every reused
                // cell.
                showCheckBox(editMode, itemBase.IsSelected);

            }//end of try
            catch (Exception e)
            {
                Logger.E(" Thumbnail UpdateItem error: " + e.Message);
            }//end of catch

        }//end of UpdateItem
    }//end VideoContentThumbnailView 
}
