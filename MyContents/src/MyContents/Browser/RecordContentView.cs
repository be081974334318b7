/*
 * Provides the recordings screen, which fixes its content type to "CONTENT-PVR". It chooses where
 * record thumbnails are saved, rebuilds the grid list from the view model and starts a scan
 * request for USB and network devices. Key input stays blocked from the start of a scan.
 */
using System;
using Tizen.TV.Service.SAF;
using Tizen.TV.Service.SourceList;
using MyContents.Common;

namespace MyContents.Browser
{
    class RecordContentView : ContentViewBase
    {
        public RecordContentView()
        {
            Common.Logger.E("Create record content view");
            contentType = "CONTENT-PVR";
            Common.Global.GetInstance().MainViewInstance.GetFootView().FilterByLastIndex = 4;
        }

        private void Update(object sender, Tizen.TV.Service.SAF.PropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// Source 102 saves into a per-storage cache folder; every other source shares one folder.
        /// Example: storageId "s1" and mediaId "m7" give base + "s1/m7.jpg" for source 102, and
        /// base + "nonecache/Record/m7.jpg" otherwise. The target folder is created before the path
        /// is returned.
        /// </summary>
        protected override string getThumbnailSavePath(int source, string mediaId)
        {
            string savePath = "";
            Common.Logger.E("[RecordContentView]getThumbnailSavePath source = " + source);
            if (source == 102)
            {
                ThumbFolderUtil.CreateThumbCacheFolder(storageId);
                savePath = ThumbFolderUtil.GetThumbnailBasePath() + storageId + "/" + mediaId + ".jpg";
            }
            else
            {
                ThumbFolderUtil.CreateThumbNoneCacheFolder("nonecache/Record/");
                savePath = ThumbFolderUtil.GetThumbnailBasePath() + "nonecache/Record/" + mediaId + ".jpg";
            }
            Common.Logger.E("[RecordContentView]getThumbnailSavePath savePath = " + savePath);
            return savePath;
        }

        protected override void createGridlist()
        {
            Common.Logger.E("RecordContentView  createGridlist: ");
            // The old grid is kept until the new one is built and focused, and is destroyed last.
            GridListView oldGridListView = gridListView;

            string sortType = contentViewModel.GetSortType();
            gridListView = new GridListView(parentView, ContentViewType.RECORD, editType, isInEdit, sortType);
            gridListView.SetFocusChangeEvent(gridViewFocusChange);
            gridListView.CreateList(contentViewModel.GetDataList(), contentViewModel.GetGropList());

            setGridListFocus(isInEdit);
            setFocusRule(LaunchParamters.GetInstance().DeviceType);

            if (isInEdit)
            {
                Common.Logger.E("[RecordContentView.js] isInEdit = " + isInEdit);
                // When no item can be selected, Select All and Operation are both disabled.
                // Otherwise only Select All is enabled, and Operation keeps its current state.
                if (checkAllItemIsUnableToselect())
                {
                    Common.Logger.E("[RecordContentView.js] enterEditMode item type is folder or no item!");
                    EventMediator.Trigger("EditSetButtonDisable", "EditModeView_SelectAll");
                    EventMediator.Trigger("EditSetButtonDisable", "EditModeView_Operation");
                    Common.Logger.E("[RecordContentView.js] disable selectAll and operation!");
                }
                else
                {
                    Common.Logger.E("[RecordContentView.js] item exist!");
                    EventMediator.Trigger("EditSetButtonEnable", "EditModeView_SelectAll");
                }
            }

            if (oldGridListView != null)
            {
                oldGridListView.Destroy();
                oldGridListView = null;
            }
        }

        public override void MakeDataSource(string scanPath, bool partialUpdate = false)
        {
            Common.Logger.E("[RecordContentView]MakeDataSource");
            string parentFolderThumbPath = "";
            hideNoContent();
            // Key input is blocked here and is released in this method only when a USB or
            // network device has no scan path to request.
            Common.Global.GetInstance().KeyBlock = true;

            // An empty path is only logged. A null path stops later, for USB and network devices
            // only, while an empty string is still passed on to requestUSBData.
            if (String.IsNullOrEmpty(scanPath))
            {
                Common.Logger.I("RecordContentView MakeDataSource scanPath is null");
            }
            currentFolderName = "";
            
            if (LaunchParamters.GetInstance().DeviceType == (int)DeviceTypeEnum.eUSBDevice || LaunchParamters.GetInstance().DeviceType == (int)DeviceTypeEnum.eNetworkDevice)
            {
                parentFolderThumbPath = ThumbFolderUtil.GetThumbnailBasePath() + storageId + "/";
                if (scanPath == null)
                {
                    Common.Global.GetInstance().KeyBlock = false;
                    return;
                }
                // Example: "/media/usb/Rec" gives "Rec". A path with no slash, or one ending in
                // "/", leaves or sets currentFolderName to "".
                int lastIndex = scanPath.LastIndexOf("/");
                if (lastIndex >= 0)
                {
                    currentFolderName = scanPath.Substring(lastIndex + 1);
                }
                requestUSBData(scanPath, "CONTENT-PVR", parentFolderThumbPath, partialUpdate);
            }
        }


    }
}
