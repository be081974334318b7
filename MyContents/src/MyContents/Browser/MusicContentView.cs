/*
 * Supplies the music-specific parts of a content browser view: where music thumbnails are stored,
 * how the grid is rebuilt, and which data request is issued for the current device type.
 * MakeDataSource picks one request by LaunchParamters' device type and hands it a thumbnail
 * directory. getThumbnailSavePath builds per-item thumbnail file paths and creates the needed
 * folder first. createGridlist builds a new GridListView from the view model's lists, applies
 * focus and edit-mode button state, and only then destroys the previous grid.
 */
using System;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.Service.SAF;

namespace MyContents.Browser
{
    internal class MusicContentView : ContentViewBase
    {
        /// <summary>
        /// construct function
        /// </summary>
        public MusicContentView()
        {
            Common.Logger.E("Create music content view");


            contentType = "CONTENT-MUSIC";

            // Reaches the footer through the shared main view, so MainViewInstance must already
            // exist when this view is constructed.
            Common.Global.GetInstance().MainViewInstance.GetFootView().FilterByLastIndex = 3;

        }


        private void Update(object sender, PropertyChangedEventArgs e)
        {

        }

        /// <summary>
        /// Source 102 goes to the cache tree: on a BD disc the file sits directly under the base
        /// path, otherwise under a storageId subfolder. For example, storageId 5 and mediaId "m1"
        /// give base + "5/m1.jpg". Any other source gives base + "nonecache/Music/m1.jpg".
        /// </summary>
        protected override string getThumbnailSavePath(int source, string mediaId)
        {
            //save path
            string thumbnailSavePath = "";
            if (source == 102)
            {
                if (LaunchParamters.GetInstance().DeviceType == Common.Device.DEVICE_TYPE_BD_DISC)
                {
                    Common.ThumbFolderUtil.CreateThumbCacheFolder(storageId);
                    // The storage cache folder is still created, but the file name has no
                    // storageId segment.
                    thumbnailSavePath = Common.ThumbFolderUtil.GetThumbnailBasePath() + mediaId + ".jpg";
                }
                else
                {
                    Common.ThumbFolderUtil.CreateThumbCacheFolder(storageId);
                    thumbnailSavePath = Common.ThumbFolderUtil.GetThumbnailBasePath() + storageId + "/" + mediaId + ".jpg";
                }
            }
            else
            {
                Common.ThumbFolderUtil.CreateThumbNoneCacheFolder("nonecache/Music/");
                thumbnailSavePath = Common.ThumbFolderUtil.GetThumbnailBasePath() + "nonecache/Music/" + mediaId + ".jpg";
            }
            return thumbnailSavePath;
        }

        protected override void createGridlist()
        {
            Common.Logger.E("MusicContentView createGridlist: ");
            //remove the old grid
            GridListView oldGrid = gridListView;

            //create grid
            gridListView = new GridListView(parentView, Common.ContentViewType.MUSIC, editType, isInEdit, "CATEGORY-FOLDER-DATE");

            gridListView.SetFocusChangeEvent(new GridViewFocusChage(gridViewFocusChange));

            // Both lists are read from the view model at this moment, so the grid shows whatever
            // the model currently holds.
            gridListView.CreateList(contentViewModel.GetDataList(),
                contentViewModel.GetGropList());
            setGridListFocus(isInEdit);

            //update list view focus ID
            setFocusRule(LaunchParamters.GetInstance().DeviceType);

            //need update edit mode string, because all item canot select edit mode disable or unDimm item
            if (isInEdit)
            {
                Common.Logger.E("[MusicContentView.cs] isInEdit = " + isInEdit);
                // With nothing selectable, both Select All and the operation button are disabled;
                // otherwise only Select All is re-enabled and the operation button is left as it
                // was.
                if (checkAllItemIsUnableToselect())
                {
                    Common.Logger.E("[MusicContentView.cs] enterEditMode disable selectAll button!");
                    EventMediator.Trigger("EditSetButtonDisable", "EditModeView_SelectAll");
                    EventMediator.Trigger("EditSetButtonDisable", "EditModeView_Operation");
                    Common.Logger.E("[MusicContentView.cs] disable selectAll and operation!");
                }
                else
                {
                    Common.Logger.E("[MusicContentView.cs] items could be selected exist, enable selectAll button!");
                    EventMediator.Trigger("EditSetButtonEnable", "EditModeView_SelectAll");
                }
            }

            // The old grid is destroyed only after the new one is built and focused, so
            // gridListView never refers to a destroyed grid.
            if (oldGrid != null)
            {
                oldGrid.Destroy();
                oldGrid = null;
            }

        }

        public override void MakeDataSource(string scanPath, bool partialUpdate = false)
        {
            //get navi and info out data here
            string thumbnailSavePath = "";

            hideNoContent();
            EventMediator.Trigger("HidePartialLoading", null);
            // Key input is blocked before the request goes out; this method does not release it.
            Common.Global.GetInstance().KeyBlock = true;

            // An empty scanPath is only logged and the request still goes ahead. A null scanPath
            // on device types 1 or 2 leaves the folder name empty.
            if (string.IsNullOrEmpty(scanPath) == true)
            {
                Common.Logger.I("MusicContentView MakeDataSource scanPath is null");
            }

            currentFolderName = "";

            if (LaunchParamters.GetInstance().DeviceType == Common.Device.DEVICE_TYPE_USB || LaunchParamters.GetInstance().DeviceType == Common.Device.DEVICE_TYPE_USB_PVR)
            {
                thumbnailSavePath = Common.ThumbFolderUtil.GetThumbnailBasePath() + storageId.ToString() + "/";

                // The folder name is the text after the last '/': "/mnt/usb/Music" gives "Music",
                // and a path ending in '/' gives an empty name.
                int indexCount = scanPath?.LastIndexOf("/") ?? -1;
                if (indexCount >= 0)
                {
                    currentFolderName = scanPath.Substring(indexCount + 1);
                }

                requestUSBData(scanPath, "CONTENT-MUSIC", thumbnailSavePath, partialUpdate);
            }
            else if (LaunchParamters.GetInstance().DeviceType == Common.Device.DEVICE_TYPE_DLNA)
            {
                thumbnailSavePath = Common.ThumbFolderUtil.GetThumbnailNoneCachePath() + "Music/";
                requestDLNAData(scanPath, "CONTENT-MUSIC", thumbnailSavePath);
            }
            else if (LaunchParamters.GetInstance().DeviceType == Common.Device.DEVICE_TYPE_MOBILE_SMARTVIEW ||
                LaunchParamters.GetInstance().DeviceType == Common.Device.DEVICE_TYPE_PC_SMARTVIEW)
            {
                // Smart view requests pass an empty thumbnail path.
                requestSmartViewData(scanPath, "CONTENT-MUSIC", thumbnailSavePath);
            }
            else if (LaunchParamters.GetInstance().DeviceType == Common.Device.DEVICE_TYPE_BD_DISC)
            {
                thumbnailSavePath = Common.ThumbFolderUtil.GetThumbnailBasePath();

                // BD disc reuses the USB request with the bare base path and always asks for a
                // full update, ignoring partialUpdate.
                requestUSBData(scanPath, "CONTENT-MUSIC", thumbnailSavePath, false);
            }
        }
    }
}
