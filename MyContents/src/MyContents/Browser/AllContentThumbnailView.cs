using Tizen.NUI;
using Tizen.TV.NUI;
using Tizen.TV.Service.SAF;
using MyContents.Common;

namespace MyContents.Browser
{
    /// <summary>
    /// The tile of the all-contents grid, which holds every kind of item: a folder or the parent
    /// folder shows its icon on the top layer; a photo, video, music or recorded item shows its
    /// cached thumbnail once it is made (asked for by IndexInList until then) or its kind's default
    /// picture. Folder tiles are disabled in edit mode.
    /// </summary>
    class AllContentThumbnailView : ThumbnailView
    {
        public AllContentThumbnailView(object o, int editModeType, string type, bool editMode) : base(type)
        {
            this.editMode = editMode;
            this.editModeType = editModeType;
            ContentBaseModel itemBase = o as ContentBaseModel;
            if (itemBase == null)
            {
                Logger.E("[AllContentThumbnailView] item is null");
                return;
            }
            LoadItem(itemBase);
            showCheckBox(editMode, itemBase.IsSelected);
        }

        private void LoadItem(ContentBaseModel itemBase)
        {
            ContentModel item = itemBase.ItemData;
            if (item == null)
            {
                Logger.E("[AllContentThumbnailView] LoadItem item is null, return");
                return;
            }
            string imagePath = ResourceController.GetBrowserImagePath();
            MainText = item.DisplayName;
            ControlVoiceText.SetVoiceText(this, MainText);
            if (item.MediaItemType == ContentItemType.eItemFolder || item.MediaItemType == ContentItemType.eItemUpFolder)
            {
                MainImageURL = "";
                InformationIconURLArray = null;
                TopLayerImage.SetImage(imagePath + (item.MediaItemType == ContentItemType.eItemFolder ? "Folder/mc_folder.png" : "Folder/mc_upper_folder_n.png"));
                if (TopLayerImage.GetParent() != this)
                {
                    Add(TopLayerImage);
                }
                StateEnabled = !editMode;
                return;
            }
            if (TopLayerImage.GetParent() == this)
            {
                Remove(TopLayerImage);
            }
            string thumbnailPath;
            switch (item.MediaItemType)
            {
                case ContentItemType.eItemMusic:
                    thumbnailPath = imagePath + "DefaultThumb/mc_f_default_music.png";
                    break;
                case ContentItemType.eItemPhoto:
                case ContentItemType.eItem360Photo:
                    thumbnailPath = imagePath + "DefaultThumb/mc_f_default_photo.png";
                    break;
                default:
                    thumbnailPath = imagePath + "DefaultThumb/mc_f_default_video.png";
                    break;
            }
            inforIconURLArray[0] = "";
            if (item.ThumbDone)
            {
                thumbnailPath = ThumbFolderUtil.GetTumbnailFile(item.ContentId);
            }
            else
            {
                EventMediator.Trigger("RequstThumbnail", itemBase.IndexInList);
            }
            StateEnabled = true;
            InformationIconURLArray = inforIconURLArray;
            MainImageURL = thumbnailPath;
        }

        public override void UpdateItem(GridBridge bridge, int groupIndex, int itemIndex, int editModeType, bool editMode = false)
        {
            if (bridge == null)
            {
                return;
            }
            ContentBaseModel itemBase = bridge.GetData(itemIndex, groupIndex) as ContentBaseModel;
            if (itemBase == null)
            {
                return;
            }
            if (itemBase.DataFlag == false)
            {
                EventMediator.Trigger("GetItem", itemBase.IndexInList);
            }
            this.editMode = editMode;
            this.editModeType = editModeType;
            LoadItem(itemBase);
            showCheckBox(editMode, itemBase.IsSelected);
        }
    }
}
