/*
 * Builds the grid tile for one entry of a recording browser: a folder, an "up" folder or a PVR
 * recording, chosen by the item's MediaItemType. The constructor fills a new tile through
 * LoadItem, which hands off to createFolder, createUpFolder or createRecord. UpdateItem repeats
 * the same choices inline for a tile that is being reused for another grid position, so it first
 * removes the child image layers the previous item may have added. Thumbnails that are not ready
 * are requested by raising "RequstThumbnail" or "RequstFolderThumbnail" with the item's list
 * index. Both paths finish by setting the edit check box from editMode and the item's IsSelected
 * flag.
 */
using System;
using MyContents.Common;

using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.NUI;

using Tizen.Multimedia;
using Tizen.TV.Service.SAF;
using Tizen.Applications;

using Tizen.TV.Service.SourceList;

namespace MyContents.Browser
{
    /// <summary>
    /// Shares TopLayerImage, FolderThumbnailImage and inforIconURLArray with its base class, so
    /// whatever one item leaves in them is still there when the tile is refilled.
    /// </summary>
    class RecordContentThumbnailView : ThumbnailView
    {
        /// <summary>
        /// o must be a ContentBaseModel; anything else is logged and leaves the tile empty, with no
        /// check box set.
        /// </summary>
        public RecordContentThumbnailView(object o, int editModeType, string type, bool editMode) : base(type)
        {
            Common.Logger.I("RecordContentThumbnailView construction");
            // The tile starts fully transparent, and nothing in this class changes Opacity
            // afterwards.
            Opacity = 0f;
            this.editMode = editMode;
            this.editModeType = editModeType;
            // The "as" cast yields null for any other type, so a wrong argument takes the same
            // early return as a null one.
            ContentBaseModel itemData = o as ContentBaseModel;
            if (itemData == null)
            {
                Logger.E("[ListView]ItemView, item is null");
                return;
            }

            LoadItem(itemData);
            // Runs even when LoadItem returned early because ItemData was null.
            showCheckBox(editMode, itemData.IsSelected);
        }

        /// <summary>
        /// Draws a folder as a frame image in TopLayerImage, with an optional inset thumbnail in
        /// FolderThumbnailImage, and leaves MainImageURL empty. Returns without drawing anything if
        /// the model or its ItemData is null.
        /// </summary>
        private void createFolder(ContentBaseModel itemBase)
        {
            Common.Logger.E("Recordcontentthumbnail createFolder ");
            if (itemBase == null)
            {
                Common.Logger.E("[RecordContentThumbnailView] createFolder itemBase is null, return");
                return;
            }

            ContentModel item = itemBase.ItemData;
            if (item == null)
            {
                Common.Logger.E("[RecordContentThumbnailView] createFolder item is null, return");
                return;
            }

            // Kept only on the last branch below, where the folder matches no BRAVATRA type.
            string defaultIcon = Common.ResourceController.GetBrowserImagePath() + "Folder/mc_folder.png";
            // Left empty because the folder art comes from the child image views, not from the
            // main image.
            MainImageURL = "";
            MainText = item.DisplayName;
            Common.ControlVoiceText.SetVoiceText(this, MainText);
            // Folders cannot be focused or selected while the view is in edit mode.
            StateEnabled = !editMode;
            Logger.E("Recordcontentthumbnail createFolder FolderType= " + item.FolderType);
            Logger.E("Recordcontentthumbnail createFolder defaultIcon =  " + defaultIcon);

            // FolderType 0 and -1 produce the same frame and preview. Any other type not listed
            // falls through to the BRAVATRA name check.
            if (item.FolderType == 0)
            {
                defaultIcon = Common.ResourceController.GetBrowserImagePath() + "Folder/mc_folder_preview.png";
                Logger.E("Recordcontentthumbnail createFolder Addimage 0 defaultIcon =  " + defaultIcon);
                TopLayerImage.SetImage(defaultIcon);
                FolderThumbnailImage.SetImage(item.ThumbnailPath);
                // The inset size and offset appear four times in this class (types 0 and -1 here
                // and in UpdateItem), so a layout change has to be made in all of them.
                FolderThumbnailImage.Size2D = new Size2D(109, 79);
                FolderThumbnailImage.Position = new Position(55f, 85f, 0f);
                // The inset is added before TopLayerImage, which is added at the end of the
                // method.
                Add(FolderThumbnailImage);

            }
            else if (item.FolderType == 1)
            {
                defaultIcon = Common.ResourceController.GetBrowserImagePath() + "Folder/mc_folder_folder.png";
                Common.Logger.E("Recordcontentthumbnail createFolder Addimage 1 defaultIcon =  " + defaultIcon);
                TopLayerImage.SetImage(defaultIcon);
            }
            else if (item.FolderType == 2)
            {
                defaultIcon = Common.ResourceController.GetBrowserImagePath() + "Folder/mc_folder_nocont.png";
                TopLayerImage.SetImage(defaultIcon);

                Common.Logger.E("Recordcontentthumbnail createFolder Addimage 2 defaultIcon =  " + defaultIcon);
            }
            else if (item.FolderType == -1) {
                Common.Logger.E("Recordcontentthumbnail createFolder Addimage failed defaultIcon =  begin");
                Common.Logger.E("Recordcontentthumbnail createFolder FolderType= " + item.FolderType);
                defaultIcon = Common.ResourceController.GetBrowserImagePath() + "Folder/mc_folder_preview.png";
                FolderThumbnailImage.SetImage(item.ThumbnailPath);
                FolderThumbnailImage.Size2D = new Size2D(109, 79);
                FolderThumbnailImage.Position = new Position(55f, 85f, 0f);
                Add(FolderThumbnailImage);
                TopLayerImage.SetImage(defaultIcon);
                Common.Logger.E("Recordcontentthumbnail createFolder Addimage failed defaultIcon =  end");
            }
            else
            {
                // Only a plain folder, one not matching any BRAVATRA type, asks for a folder thumbnail
                // asynchronously by its list index.
                int checkType = MyContentsUtility.GetInstance().IsBRAVATRAFolder(item.DisplayName, LaunchParamters.GetInstance().DeviceType);
                // checkType depends on both the folder name and the device type; any value other
                // than 1, 2 or 3 is handled as a plain folder.
                if (checkType == 1)
                {//bravatra file
                    defaultIcon = Common.ResourceController.GetBrowserImagePath() + "BRAVATRAFolder/bravatra_mc_folder.png";
                    TopLayerImage.SetImage(defaultIcon);
                }
                else if (checkType == 2)
                {//bravatra lock file
                    defaultIcon = Common.ResourceController.GetBrowserImagePath() + "BRAVATRAFolder/bravatra_locked_mc_folder.png";
                    TopLayerImage.SetImage(defaultIcon);
                }
                else if (checkType == 3)
                {//bravatra showcase file
                    defaultIcon = Common.ResourceController.GetBrowserImagePath() + "BRAVATRAFolder/bravatra_mc_folder_showcase.png";
                    TopLayerImage.SetImage(defaultIcon);
                }
                else
                {
                    TopLayerImage.SetImage(defaultIcon);
                    EventMediator.Trigger("RequstFolderThumbnail", itemBase.IndexInList);
                }
            }
            // Every branch reaches this point, so each folder that passes the null checks gets a
            // frame image.
            Add(TopLayerImage);
            Common.Logger.E("Recordcontentthumbnail createFolder Addimage  TopLayerImage =  end");
            // Folders never show information icons.
            InformationIconURLArray = null;
        }

        /// <summary>
        /// Shows the fixed "up" icon. When ItemData is null the icon is still drawn, but MainText
        /// and the voice text keep the tile's previous label.
        /// </summary>
        private void createUpFolder(ContentBaseModel itemBase)
        {
            if (itemBase == null)
            {
                Common.Logger.E("[RecordContentThumbnailView] createUpFolder itemBase is null, return");
                return;
            }

            ContentModel item = itemBase.ItemData;
            string defaultIcon = Common.ResourceController.GetBrowserImagePath() + "Folder/mc_upper_folder_n.png";
            MainImageURL = "";

            TopLayerImage.SetImage(defaultIcon);
            Add(TopLayerImage);

            if (item != null)
            {
                MainText = item.DisplayName;
                Common.Logger.E("[RecordContentThumbnailView] createUpFolder item is not null, this.MainText: " + this.MainText);
            }
            Common.ControlVoiceText.SetVoiceText(this, MainText);
            StateEnabled = !editMode;

            // Slot 0 is cleared in the shared array, and that same array is handed back, so the
            // "up" entry shows no information icon.
            inforIconURLArray[0] = "";
            InformationIconURLArray = inforIconURLArray;
        }

        /// <summary>
        /// Fills a recording tile. It chooses the warning icon in inforIconURLArray[0], the main
        /// image, a recording badge and whether the tile can be focused in the current edit mode.
        /// </summary>
        private void createRecord(ContentBaseModel itemBase)
        {
            Common.Logger.E("RecordContentThumbnailView  createRecord");
            if (itemBase == null)
            {
                Common.Logger.E("[RecordContentThumbnailView] createRecord itemBase is null, return");
                return;
            }

            ContentModel item = itemBase.ItemData;
            if (item == null)
            {
                Common.Logger.E("[RecordContentThumbnailView] createRecord item is null, return");
                return;
            }

            string defaultIcon = Common.ResourceController.GetBrowserImagePath() + "DefaultThumb/mc_f_default_video.png";

            // editModeType 1 disables every recording; editModeType 2 disables only recordings
            // still in progress (see below).
            if (editModeType == 1)
            {
                StateEnabled = false;
            }
            else
            {
                StateEnabled = true;
            }

            // The unsupported icon wins over the incomplete icon. When neither condition holds,
            // slot 0 is not written here and keeps whatever the shared array already held.
            if (!item.Available || !item.IsLocalRecord || item.IsCIThumb == 2 || item.IsExpiredRecord)
            {
                Common.Logger.E("[RecordContentThumbnailView@createRecord] item.Available = " + item.Available.ToString() 
                    + "item.IsLocalRecord = " + item.IsLocalRecord.ToString());
                Common.Logger.E("[RecordContentThumbnailView@createRecord] item.IsExpiredRecord = " + item.IsExpiredRecord.ToString());
                inforIconURLArray[0] = Common.ResourceController.GetBrowserImagePath() + "Contents_icon/mc_icon_unsupported_video.png";
            }
            else if (item.IncompleteReason.Equals(IncompleteReasonEnum.InsufficientMemory) ||
                item.IncompleteReason.Equals(IncompleteReasonEnum.WeakNoSignal) ||
                item.IncompleteReason.Equals(IncompleteReasonEnum.LackOfAvailableScrambleResource))
            {
                Common.Logger.E("[RecordContentThumbnailView@createRecord]item.IncompleteReason = " + item.IncompleteReason);
                inforIconURLArray[0] = Common.ResourceController.GetBrowserImagePath() + "Contents_icon/r_icon_thumbnailinfo_incomplete.png";
            }

            // A finished thumbnail is read from the cache by ContentId. Otherwise a request is
            // raised with the list index, and the default video image stays in place for now.
            if (item.ThumbDone)
            {
                defaultIcon = ThumbFolderUtil.GetTumbnailFile(item.ContentId);
            }
            else
            {
                EventMediator.Trigger("RequstThumbnail", itemBase.IndexInList);
            }

            // This check uses IsCIThumb > 0, while the warning check uses == 2. So a record with
            // IsCIThumb 1 shows the default video image but gets no unsupported icon.
            if (!item.Available || !item.IsLocalRecord || item.IsCIThumb > 0 || item.IsExpiredRecord)
            {
                defaultIcon = Common.ResourceController.GetBrowserImagePath() + "DefaultThumb/mc_f_default_video.png";
            }
            else if (item.IsLocked)
            {
                // Reached only for an available, local, unexpired record without a CI thumb; a
                // locked one shows the blocked image even when its cached thumbnail exists.
                defaultIcon = Common.ResourceController.GetBrowserImagePath() + "DefaultThumb/mc_f_blocked_content.png";
            }
            else if (item.IsAudioOnly)
            {
                defaultIcon = Common.ResourceController.GetBrowserImagePath() + "DefaultThumb/mc_f_audio_record.png";
            }

            if (item.IsRecording)
            {
                if (editModeType == 2)
                {
                    StateEnabled = false;
                }
                // An in-progress recording gets the recording badge as its sub image; every other
                // record has the sub image cleared.
                SubImageURL = Common.ResourceController.GetBrowserImagePath() + "Contents_icon/r_icon_xs_recording.png";
            }
            else
            {
                SubImageURL = null;
            }

            // Assigns the same array instance the class keeps, not a copy made here.
            InformationIconURLArray = inforIconURLArray;
            MainImageURL = defaultIcon;
            MainText = item.DisplayName;
            Common.ControlVoiceText.SetVoiceText(this, MainText);
        }

        /// <summary>
        /// Reads MediaItemType and hands off to the matching builder. Null data, null ItemData and
        /// unknown item types leave the tile unchanged.
        /// </summary>
        public void LoadItem(object data)
        {
            ContentBaseModel itemBase = data as ContentBaseModel;
            if (itemBase == null)
            {
                Common.Logger.E("[RecordContentThumbnailView] LoadItem itemBase is null, return");
                return;
            }

            ContentModel item = itemBase.ItemData;
            if (item == null)
            {
                Common.Logger.E("[RecordContentThumbnailView] LoadItem item is null, return");
                return;
            }
            int eItemType = item.MediaItemType;
            switch (eItemType)
            {
                case ContentItemType.eItemFolder:
                    createFolder(itemBase);
                    break;
                case ContentItemType.eItemUpFolder:
                    createUpFolder(itemBase);
                    break;
                case ContentItemType.eItemPvr:
                    createRecord(itemBase);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Refills a reused tile from the bridge's data at (itemIndex, groupIndex); note that
        /// GetData takes the item index first. editModeType follows the same rules as in
        /// createRecord.
        /// </summary>
        public override void UpdateItem(GridBridge bridge, int groupIndex, int itemIndex, int editModeType, bool editMode = false)
        {
            Common.Logger.E("[RecordContentThumbnailView] UpdateItem  groupIndex:" + groupIndex + " itemIndex:" + itemIndex);
            if (bridge == null)
            {
                Common.Logger.E("Thumbnail UpdateItem  bridge == null:");
                return;
            }

            ContentBaseModel itemBase = bridge.GetData(itemIndex, groupIndex) as ContentBaseModel;
            if (itemBase == null)
            {
                Common.Logger.E("Thumbnail UpdateItem  itemData == null:");
                return ;
            }

            // An unloaded model triggers a "GetItem" request, but the update goes on with whatever
            // ItemData is present now and stops below if that is null.
            if (!itemBase.DataFlag)
            {
                Common.Logger.E("AllContentThumbnailView construction item.DataFlag == false");
                EventMediator.Trigger("GetItem", itemBase.IndexInList);
            }
            ContentModel itemData = itemBase.ItemData;
            if (itemData == null)
            {
                Common.Logger.E("Thumbnail UpdateItem  itemBase.ItemData == null:");
                return;
            }
            int eItemType = itemData.MediaItemType;

            // Any exception from the switch or from showCheckBox is logged and swallowed, which
            // can leave the tile partly updated.
            try{
                switch (eItemType)
                {
                    case ContentItemType.eItemFolder:
                    // Removes an inset that a previous folder on this tile may have added; only
                    // types 0 and -1 add it back.
                    Remove(FolderThumbnailImage);
                    Common.Logger.E("RecorderContentThumbnail UpdateItem  eItemFolder ");
                    MainImageURL = "";
                    MainText = itemData.DisplayName;
                // Label and voice text are set before the branch, so they are updated even if a
                // later step throws.
                Common.ControlVoiceText.SetVoiceText(this, MainText);

                    Logger.E("PhotoContentThumbnail UpdateItem  itemData.FolderType = " + itemData.FolderType);
                    string defaultIcon = Common.ResourceController.GetBrowserImagePath() + "Folder/mc_folder.png";
                    if (itemData.FolderType == 0)
                    {
                        defaultIcon = Common.ResourceController.GetBrowserImagePath() + "Folder/mc_folder_preview.png";
                        Logger.E("RecorderContentThumbnail updateItem eItemFolder Addimage  0  defaultIcon =  " + defaultIcon);
                        Logger.E("RecorderContentThumbnail updateItem eItemFolder Addimage  0  itemData.ThumbnailPath =  " + itemData.ThumbnailPath);

                        FolderThumbnailImage.SetImage(itemData.ThumbnailPath);
                        FolderThumbnailImage.Size2D = new Size2D(109, 79);
                        FolderThumbnailImage.Position = new Position(55f, 85f, 0f);
                        Add(FolderThumbnailImage);

                        TopLayerImage.SetImage(defaultIcon);
                    }
                    else if (itemData.FolderType == 1)
                    {
                        defaultIcon = Common.ResourceController.GetBrowserImagePath() + "Folder/mc_folder_folder.png";
                        Common.Logger.E("RecorderContentThumbnail createFolder Addimage 1 defaultIcon =  " + defaultIcon);
                        TopLayerImage.SetImage(defaultIcon);
                        Remove(FolderThumbnailImage);
                    }
                    else if (itemData.FolderType == 2)
                    {
                        defaultIcon = Common.ResourceController.GetBrowserImagePath() + "Folder/mc_folder_nocont.png";
                        TopLayerImage.SetImage(defaultIcon);

                        Common.Logger.E("RecorderContentThumbnail createFolder Addimage 2 defaultIcon =  " + defaultIcon);
                        Remove(FolderThumbnailImage);
                    }
                    else if(itemData.FolderType == -1) {
                        Remove(FolderThumbnailImage);
                        defaultIcon = Common.ResourceController.GetBrowserImagePath() + "Folder/mc_folder_preview.png";
                        Common.Logger.E("RecorderContentThumbnail createFolder Addimage failed   itemData.ThumbnailPath =  " + itemData.ThumbnailPath);
                        FolderThumbnailImage.SetImage(itemData.ThumbnailPath);
                        FolderThumbnailImage.Size2D = new Size2D(109, 79);
                        FolderThumbnailImage.Position = new Position(55f, 85f, 0f);
                        Add(FolderThumbnailImage);
                        TopLayerImage.SetImage(defaultIcon);
                    }
                    else
                    {
                        // Same name and device check as in createFolder; only the unmatched case
                        // requests a folder thumbnail by list index.
                        int checkType = MyContentsUtility.GetInstance().IsBRAVATRAFolder(itemData.DisplayName, LaunchParamters.GetInstance().DeviceType);
                        if (checkType == 1)
                        {//bravatra file
                            defaultIcon = Common.ResourceController.GetBrowserImagePath() + "BRAVATRAFolder/bravatra_mc_folder.png";
                            TopLayerImage.SetImage(defaultIcon);
                        }
                        else if (checkType == 2)
                        {//bravatra lock file
                            defaultIcon = Common.ResourceController.GetBrowserImagePath() + "BRAVATRAFolder/bravatra_locked_mc_folder.png";
                            TopLayerImage.SetImage(defaultIcon);
                        }
                        else if (checkType == 3)
                        {//bravatra showcase file
                            defaultIcon = Common.ResourceController.GetBrowserImagePath() + "BRAVATRAFolder/bravatra_mc_folder_showcase.png";
                            TopLayerImage.SetImage(defaultIcon);
                        }
                        else
                        {
                            TopLayerImage.SetImage(defaultIcon);
                            EventMediator.Trigger("RequstFolderThumbnail", itemBase.IndexInList);
                        }
                    }
                    Add(TopLayerImage);
                    // Keeps the frame above the inset thumbnail, which may have been added again
                    // in this call.
                    TopLayerImage.RaiseToTop();

                    // Resets fields that a record previously shown on this tile may have set, such
                    // as the recording badge and information icons.
                    StateEnabled = !editMode;
                    InformationIconURLArray = null;
                    SubImageURL = null;
                    break;

                case ContentItemType.eItemUpFolder:
                    // Both layers are removed so a reused folder tile shows only the "up" icon.
                    // ItemData is known to be non-null here, so the label is always set.
                    Remove(TopLayerImage);
                    Remove(FolderThumbnailImage);

                    MainImageURL = "";
                    TopLayerImage.SetImage(Common.ResourceController.GetBrowserImagePath() + "Folder/mc_upper_folder_n.png");
                    Add(TopLayerImage);

                    MainText = itemData.DisplayName;
                Common.ControlVoiceText.SetVoiceText(this, MainText);

                    StateEnabled = !editMode;

                    inforIconURLArray[0] = "";
                    InformationIconURLArray = inforIconURLArray;
                    SubImageURL = null;
                       break;

                case ContentItemType.eItemPvr:
                    // Record tiles use no child image layers; the picture comes only from
                    // MainImageURL.
                    Remove(TopLayerImage);
                    Remove(FolderThumbnailImage);

                    string defaultRecordIcon = "";

                    // Cleared first, so a reused tile does not keep the warning icon of the item
                    // it showed before.
                    inforIconURLArray[0] = "";
                    if (!itemData.Available || !itemData.IsLocalRecord || itemData.IsCIThumb == 2 || itemData.IsExpiredRecord)
                    {
                            Common.Logger.E("[RecordContentThumbnailView]@UpdateItem itemData.Available = " + itemData.Available.ToString());
                            inforIconURLArray[0] = Common.ResourceController.GetBrowserImagePath() + "Contents_icon/mc_icon_unsupported_video.png";
                    }
                    else if (itemData.IncompleteReason.Equals(IncompleteReasonEnum.InsufficientMemory) ||
                        itemData.IncompleteReason.Equals(IncompleteReasonEnum.WeakNoSignal) ||
                        itemData.IncompleteReason.Equals(IncompleteReasonEnum.LackOfAvailableScrambleResource))
                    {
                            Common.Logger.I("[RecordContentThumbnailView@UpdateItem]itemData.IncompleteReason = " + itemData.IncompleteReason);
                            inforIconURLArray[0] = Common.ResourceController.GetBrowserImagePath() + "Contents_icon/r_icon_thumbnailinfo_incomplete.png";
                    }

                    if (editModeType == 1)
                    {
                        StateEnabled = false;
                    }
                    else
                    {
                        StateEnabled = true;
                    }

                    if (itemData.ThumbDone) {
                        defaultRecordIcon = ThumbFolderUtil.GetTumbnailFile(itemData.ContentId);
                    }
                    else {
                        // The default image is set here explicitly because defaultRecordIcon
                        // starts as an empty string.
                        defaultRecordIcon = Common.ResourceController.GetBrowserImagePath() + "DefaultThumb/mc_f_default_video.png";
                        EventMediator.Trigger("RequstThumbnail", itemBase.IndexInList);
                    }

                    // Same override rules as in createRecord; for example, IsCIThumb 1 forces the
                    // default image without the unsupported icon.
                    if (!itemData.Available || !itemData.IsLocalRecord || itemData.IsCIThumb > 0 || itemData.IsExpiredRecord)
                    {
                        defaultRecordIcon = Common.ResourceController.GetBrowserImagePath() + "DefaultThumb/mc_f_default_video.png";
                        Common.Logger.E("----------[RecordContentThumbnailView]@UpdateItem use default thumb image");
                    }
                    else if (itemData.IsLocked)
                    {
                        defaultRecordIcon = Common.ResourceController.GetBrowserImagePath() + "DefaultThumb/mc_f_blocked_content.png";
                    }
                    else if (itemData.IsAudioOnly) {
                        defaultRecordIcon = Common.ResourceController.GetBrowserImagePath() + "DefaultThumb/mc_f_audio_record.png";
                    }

                    if (itemData.IsRecording)
                    {
                        if (editModeType == 2)
                        {
                            StateEnabled = false;
                        }
                        SubImageURL = Common.ResourceController.GetBrowserImagePath() + "Contents_icon/r_icon_xs_recording.png";
                    }
                    else
                    {
                        SubImageURL = null;
                    }

                    MainImageURL = defaultRecordIcon;
                    InformationIconURLArray = inforIconURLArray;

                    MainText = itemData.DisplayName;
                Common.ControlVoiceText.SetVoiceText(this, MainText);

                    break;

                default:
                    break;
                }
                Common.Logger.E(" Thumbnail UpdateItem  itemData ThumbnailPath:" + itemData.ThumbnailPath);
                // The check box is updated only when the switch above finishes without throwing.
                showCheckBox(editMode, itemBase.IsSelected);

            }catch(Exception e){
                Common.Logger.E(" Thumbnail UpdateItem error: " + e.Message);
            }


        }
    }
}
