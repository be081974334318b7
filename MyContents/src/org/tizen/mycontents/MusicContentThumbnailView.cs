/*
 * Builds and refreshes one grid tile in the music browser. A tile shows a folder, an "up one
 * level" entry or a music track. The constructor routes a ContentBaseModel through LoadItem, which
 * picks createFolder, createUpFolder or createMusic by MediaItemType. UpdateItem does the same
 * work again when the grid reuses the tile for another index, taking the model from a GridBridge.
 * Folder artwork comes from two inherited image views, TopLayerImage and FolderThumbnailImage.
 * When a thumbnail is not ready, the code raises "RequstThumbnail" or "RequstFolderThumbnail"
 * through EventMediator with the item's list index and shows a default image meanwhile.
 */
using System;
using System.Collections.Generic;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.NUI.GUIComponents;
using ChooserCommon;
using Tizen.TV.Service.SAF;
using Log = Tizen.TV.Logger;
using Tizen.Applications;
using Tizen.TV.NUI;
using Tizen.TV.NUI.Component;

namespace org.tizen.mycontents
{
    class MusicContentThumbnailView : ThumbnailView
    {
        public MusicContentThumbnailView(object o, int editModeType, bool editMode) : base("C_ImageItem_WhiteSingleline01")
        {
            Log.Logger.I("MusicContentThumbnailView construction");
            // The tile starts fully transparent (Opacity 0.0) whatever content is loaded.
            base.Opacity = 0.0f;
            // Stored before LoadItem runs because createFolder and createUpFolder read this field
            // to decide StateEnabled.
            this.editMode = editMode;

            // parse
            ContentBaseModel data = o as ContentBaseModel;
            // A null or non-ContentBaseModel argument leaves the tile with only the base defaults,
            // and no checkbox state is applied.
            if (data == null)
            {
                Log.Logger.E("[ListView]ItemView, item is null");
                return;
            }
            LoadItem(data);
            // Runs after the content is built so the checkbox reflects both edit mode and the
            // item's current selection.
            showCheckBox(editMode, data.IsSelected);
        }
        /// <summary>
        /// Chooses the folder overlay by FolderType. Image_Folder and No_Validate_IMAGE_Folder get
        /// the preview frame with a 109x79 thumbnail at (55,85). Empty_Folder and
        /// No_Validate_Folder get their own icon with no thumbnail. Any other type keeps
        /// mc_folder.png and asks for a folder thumbnail to be generated.
        /// </summary>
        private void createFolder(ContentBaseModel itemBase)
        {
            
            Log.Logger.I("Musiccontentthumbnail createFolder ");
            if (itemBase == null)
            {
                Log.Logger.E("[MusicContentThumbnailView] createFolder itemBase is null, return");
                return ;
            }
            // parse
            ContentModel item = itemBase.ItemData;
            if (item == null)
            {
                Log.Logger.E("[MusicContentThumbnailView] createFolder item is null, return");
                return ;
            }

            string defaultIcon = ResourceController.GetBrowserImagePath() + "Folder/mc_folder.png";
            // Folders show no main image; their picture comes only from TopLayerImage and, for
            // image folders, FolderThumbnailImage.
            base.MainImageURL = "";
            base.MainText = item.DisplayName;
            ControlVoiceText.SetVoiceText(this as Tizen.TV.NUI.Control, base.MainText);
            // Folder tiles cannot be activated while in edit mode.
            base.StateEnabled = !editMode;
            Log.Logger.E("Musiccontentthumbnail createFolder FolderType= " + item.FolderType);
            Log.Logger.E("Musiccontentthumbnail createFolder defaultIcon =  " + defaultIcon);
            // The preview thumbnail is added before TopLayerImage, so the frame icon ends up as
            // the later child.
            if (item.FolderType == (int)FolderType.Image_Folder)
            {
                defaultIcon = ResourceController.GetBrowserImagePath() + "Folder/mc_folder_preview.png";
                
                Log.Logger.E("Musiccontentthumbnail createFolder Addimage 0 defaultIcon =  " + defaultIcon);
                TopLayerImage.SetImage(defaultIcon);

                FolderThumbnailImage.Size2D = new Size2D(109, 79);
                FolderThumbnailImage.Position = new Position(55.0f, 85.0f, 0);
                FolderThumbnailImage.SetImage(item.ThumbnailPath);
                this.Add(FolderThumbnailImage);
            }
            else if (item.FolderType == (int)FolderType.Empty_Folder)
            {
                defaultIcon = ResourceController.GetBrowserImagePath() +
                           "Folder/mc_folder_folder.png";
                Log.Logger.E("Musiccontentthumbnail createFolder Addimage 1 defaultIcon =  " + defaultIcon);
                TopLayerImage.SetImage(defaultIcon);
            }

            else if (item.FolderType == (int)FolderType.No_Validate_Folder)
            {
                defaultIcon = ResourceController.GetBrowserImagePath() +
                          "Folder/mc_folder_nocont.png";
                TopLayerImage.SetImage(defaultIcon);
                Log.Logger.E("Musiccontentthumbnail createFolder Addimage 2 defaultIcon =  " + defaultIcon);
            }
            else if (item.FolderType == (int)FolderType.No_Validate_IMAGE_Folder)
            {
                Log.Logger.E("Musiccontentthumbnail createFolder Addimage failed defaultIcon =  begin");
                defaultIcon = ResourceController.GetBrowserImagePath() + "Folder/mc_folder_preview.png";
                FolderThumbnailImage.SetImage(item.ThumbnailPath);
                FolderThumbnailImage.Size2D = new Size2D(109, 79);
                FolderThumbnailImage.Position = new Position(55.0f, 85.0f, 0);

                this.Add(FolderThumbnailImage);
                TopLayerImage.SetImage(defaultIcon);
                Log.Logger.E("Musiccontentthumbnail createFolder Addimage failed defaultIcon =  end");
            }
            else
            {
                TopLayerImage.SetImage(defaultIcon);
                // Unknown folder state: show the plain folder icon now and request a thumbnail for
                // this list index.
                EventMediator.Trigger("RequstFolderThumbnail", itemBase.IndexInList);
            }
            // Added in every branch, after any FolderThumbnailImage, so the overlay sits above the
            // preview.
            this.Add(TopLayerImage);
            Log.Logger.E("Musiccontentthumbnail createFolder Addimage  TopLayerImage =  end");
            // Folders carry no information icons.
            base.InformationIconURLArray = null;
        }

        private void createUpFolder(ContentBaseModel itemBase)
        {
            if (itemBase == null)
            {
                Log.Logger.E("[MusicContentThumbnailView] createUpFolder itemBase is null, return");
                return ;
            }
            // parse
            ContentModel item = itemBase.ItemData;
            if (item == null)
            {
                Log.Logger.E("[MusicContentThumbnailView] createUpFolder item is null, return");
                return;
            }
            string defaultIcon = ResourceController.GetBrowserImagePath() + "Folder/mc_upper_folder_n.png";
            base.MainImageURL = "";
            TopLayerImage.SetImage(defaultIcon);
            this.Add(TopLayerImage);
            base.MainText = item.DisplayName;
            ControlVoiceText.SetVoiceText(this as Tizen.TV.NUI.Control, base.MainText);
            base.StateEnabled = !editMode;
        }

        private void createMusic(ContentBaseModel itemBase)
        {
            Log.Logger.E("[MusicContentThumbnailView] createMusic");
            if (itemBase == null)
            {
                Log.Logger.E("[MusicContentThumbnailView] createMusic itemBase is null, return");
                return;
            }
            // parse
            ContentModel item = itemBase.ItemData;
            if (item == null)
            {
                Log.Logger.E("[MusicContentThumbnailView] createMusic item is null, return");
                return ;
            }
            string music_default_Thumb = ResourceController.GetBrowserImagePath() + "DefaultThumb/mc_f_default_music.png";
            // ThumbDone means ThumbnailPath is ready to display. Otherwise the default music art
            // is shown and a thumbnail request is raised with the item's list index.
            if (item.ThumbDone)
            {
                music_default_Thumb = item.ThumbnailPath;
            }
            else
            {
                EventMediator.Trigger("RequstThumbnail", itemBase.IndexInList);
            }
            // Slot 0 is cleared first so an earlier "unsupported" icon does not remain on the
            // shared array. It is set only when the item is not Available.
            inforIconURLArray[0] = "";
            if (!item.Available)
            {
                inforIconURLArray[0] = ResourceController.GetBrowserImagePath() + "Contents_icon/mc_icon_unsupported_music.png";
            }
            // to show additional info when focused
            base.InformationIconURLArray = inforIconURLArray;
            base.MainImageURL = music_default_Thumb;
            // to show item name
            base.MainText = item.DisplayName;
            ControlVoiceText.SetVoiceText(this as Tizen.TV.NUI.Control, base.MainText);
            Log.Logger.E("[MusicContentThumbnailView] createMusic end");
        }

        /// <summary>
        /// Dispatches on MediaItemType. Types other than Folder, UpFolder and Music build nothing,
        /// and null models are logged and ignored.
        /// </summary>
        public void LoadItem(object data)
        {
            Log.Logger.E("[MusicContentThumbnailView] LoadItem");
            ContentBaseModel itemBase = data as ContentBaseModel;
            if (itemBase == null)
            {
                Log.Logger.E("[MusicContentThumbnailView] LoadItem itemBase is null, return");
                return ;
            }
            // parse
            ContentModel item = itemBase.ItemData;
            if (item == null)
            {
                Log.Logger.E("[MusicContentThumbnailView] LoadItem item is null, return");
                return ;
            }
            int mediaItemType = item.MediaItemType;
            if (mediaItemType == (int)ExplorerItemType.Folder)
            {
                this.createFolder(itemBase);
            }
            else if (mediaItemType == (int)ExplorerItemType.UpFolder)
            {
                this.createUpFolder(itemBase);
            }
            else if (mediaItemType == (int)ExplorerItemType.Music)
            {
                this.createMusic(itemBase);
            }
        }

        /// <summary>
        /// Refills a reused tile with the item at (groupIndex, itemIndex). The editMode parameter,
        /// not the field set by the constructor, decides StateEnabled and the checkbox here.
        /// </summary>
        public override void UpdateItem(GridBridge bridge, int groupIndex, int itemIndex, int editModeType, bool editMode = false)
        {
            Log.Logger.E("[MusicContentthumbnail] UpdateItem  groupIndex:" + groupIndex + " itemIndex:" + itemIndex );
            if (bridge == null)
            {
                Log.Logger.E("Thumbnail UpdateItem  bridge == null:");
                return ;
            }
            ContentBaseModel data = bridge.GetData(itemIndex, groupIndex) as ContentBaseModel;
            if (data == null)
            {
                Log.Logger.E("Thumbnail UpdateItem  itemData == null:");
                return ;
            }
            // When DataFlag is false, a "GetItem" request is raised, but the tile is still drawn
            // from whatever ItemData is present now.
            if (!data.DataFlag)
            {
                Log.Logger.E("MusicContentthumbnail construction item.DataFlag == false");
                Tizen.TV.Service.SAF.EventMediator.Trigger("GetItem", data.IndexInList);
            }

            // parse
            ContentModel itemData = data.ItemData;
            if (itemData == null)
            {
                Log.Logger.E("Thumbnail UpdateItem  data.ItemData == null:");
                return ;
            }
            int mediaItemType = itemData.MediaItemType;

            // Any exception is only logged. The tile may then be left partly updated, and
            // showCheckBox is skipped.
            try
            {
                switch (mediaItemType)
                {
                    case (int)ExplorerItemType.Folder:
                        {
                            // Both overlays are detached first so a tile that previously showed a
                            // folder or music item starts clean before the new overlays are added.
                            this.Remove(TopLayerImage);
                            this.Remove(FolderThumbnailImage);
                            Log.Logger.E("MusicContentThumbnail UpdateItem  eItemFolder ");

                            base.MainImageURL = "";
                            base.MainText = itemData.DisplayName;
                            ControlVoiceText.SetVoiceText(this as Tizen.TV.NUI.Control, base.MainText);
                            Log.Logger.E("MusicContentThumbnail UpdateItem  itemData.FolderType = " + itemData.FolderType);

                            string defaultIcon = ResourceController.GetBrowserImagePath() + "Folder/mc_folder.png";
                            // Mirrors createFolder. Example: Empty_Folder shows
                            // mc_folder_folder.png with no preview, and Image_Folder shows
                            // mc_folder_preview.png over the item's ThumbnailPath.
                            if (itemData.FolderType == (int)FolderType.Image_Folder)
                            {
                                defaultIcon = ResourceController.GetBrowserImagePath() + "Folder/mc_folder_preview.png";
                                Log.Logger.E("MusicContentThumbnail updateItem eItemFolder Addimage  0  defaultIcon =  " + defaultIcon);
                                Log.Logger.E("MusicContentThumbnail updateItem eItemFolder Addimage  0  itemData.ThumbnailPath =  " + itemData.ThumbnailPath);
                                FolderThumbnailImage.SetImage(itemData.ThumbnailPath);
                                FolderThumbnailImage.Size2D = new Size2D(109, 79);
                                FolderThumbnailImage.Position = new Position(55.0f, 85.0f, 0);
                                this.Add(FolderThumbnailImage);
                                TopLayerImage.SetImage(defaultIcon);
                            }
                            else if (itemData.FolderType == (int)FolderType.Empty_Folder)
                            {
                                defaultIcon = ResourceController.GetBrowserImagePath()
                                    + "Folder/mc_folder_folder.png";
                                Log.Logger.E("MusicContentThumbnail createFolder Addimage 1 defaultIcon =  " + defaultIcon);
                                TopLayerImage.SetImage(defaultIcon);
                                this.Remove(FolderThumbnailImage);
                            }
                            else if (itemData.FolderType == (int)FolderType.No_Validate_Folder)
                            {
                                defaultIcon = ResourceController.GetBrowserImagePath() + "Folder/mc_folder_nocont.png";
                                TopLayerImage.SetImage(defaultIcon);
                                Log.Logger.E("MusicContentThumbnail createFolder Addimage 2 defaultIcon =  " + defaultIcon);
                                this.Remove(FolderThumbnailImage);
                            }
                            else if (itemData.FolderType == (int)FolderType.No_Validate_IMAGE_Folder)
                            {
                                this.Remove(FolderThumbnailImage);
                                defaultIcon = ResourceController.GetBrowserImagePath() + "Folder/mc_folder_preview.png";
                                Log.Logger.E("MusicContentThumbnai createFolder Addimage failed   itemData.ThumbnailPath =  " + itemData.ThumbnailPath);
                                FolderThumbnailImage.SetImage(itemData.ThumbnailPath);
                                FolderThumbnailImage.Size2D = new Size2D(109, 79);
                                FolderThumbnailImage.Position = new Position(55.0f, 85.0f, 0);
                                this.Add(FolderThumbnailImage);
                                TopLayerImage.SetImage(defaultIcon);
                            }
                            else
                            {
                                TopLayerImage.SetImage(defaultIcon);
                                Tizen.TV.Service.SAF.EventMediator.Trigger("RequstFolderThumbnail", data.IndexInList);
                            }
                            this.Add(TopLayerImage);
                            // Puts the frame icon explicitly above FolderThumbnailImage and any
                            // other child.
                            TopLayerImage.RaiseToTop();
                            base.StateEnabled = !editMode;
                            base.InformationIconURLArray = null;
                        }
                        break;

                    case (int)ExplorerItemType.UpFolder:
                        {
                            this.Remove(TopLayerImage);
                            this.Remove(FolderThumbnailImage);
                            base.MainImageURL = "";
                            TopLayerImage.SetImage(ResourceController.GetBrowserImagePath() + "Folder/mc_upper_folder_n.png");
                            this.Add(TopLayerImage);
                            base.MainText = itemData.DisplayName;
                            ControlVoiceText.SetVoiceText(this as Tizen.TV.NUI.Control, base.MainText);
                            base.StateEnabled = !editMode;
                            // Up-folder entries get an info array with an empty slot instead of
                            // null.
                            inforIconURLArray[0] = "";
                            // to show additional info when focused
                            base.InformationIconURLArray = inforIconURLArray;
                        }
                        break;

                    case (int)ExplorerItemType.Music:
                        {
                            // Music tiles never keep folder overlays from a previous use of this
                            // view.
                            this.Remove(TopLayerImage);
                            this.Remove(FolderThumbnailImage);
                            // Music items are enabled regardless of edit mode.
                            base.StateEnabled = true;
                            if (itemData.ThumbDone)
                            {
                                base.MainImageURL = itemData.ThumbnailPath;
                            }
                            else
                            {
                                base.MainImageURL = ResourceController.GetBrowserImagePath() + "DefaultThumb/mc_f_default_music.png";
                                EventMediator.Trigger("RequstThumbnail", data.IndexInList);
                            }
                            inforIconURLArray[0] = "";
                            if (!itemData.Available)
                            {
                                inforIconURLArray[0] = ResourceController.GetBrowserImagePath() + "Contents_icon/mc_icon_unsupported_music.png";
                            }
                            // to show additional info when focused
                            base.InformationIconURLArray = inforIconURLArray;
                            base.MainText = itemData.DisplayName;
                            ControlVoiceText.SetVoiceText(this as Tizen.TV.NUI.Control, base.MainText);
                        }
                        break;
                }
                Log.Logger.E(" Thumbnail UpdateItem  itemData ThumbnailPath:" + itemData.ThumbnailPath);
                // Applied after the switch for every item type, including unmatched ones, using
                // the current selection from the model.
                showCheckBox(editMode, data.IsSelected);
            }
            catch (Exception e)
            {
                Log.Logger.E(" Thumbnail UpdateItem  error: " + e.Message);
            }
        }
    }
}
