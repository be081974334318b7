/*
 * Video category of the content browser: it turns the launch device type into a data request,
 * decides where video thumbnails are cached, and rebuilds the grid list from the view model's
 * data. MakeDataSource picks a cache folder and a request path for USB, PVR, DLNA, PTP, Smart View
 * or disc sources. getThumbnailSavePath gives a thumbnail's file location using the same folder
 * layout. createGridlist swaps in a new GridListView and, in edit mode, enables or disables the
 * edit buttons depending on whether any item can be selected.
 */
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.NUI.Component;
using Tizen.TV.NUI;
using Tizen.TV.Service.SAF;
using Tizen.TV.Service.Settings;
using org.tizen.musicplayer;

namespace org.tizen.mycontents
{
    class VideoContentView : ContentViewBase
    {
        /// <summary>
        /// Tags this view as CONTENT-VIDEO and sets the footer's filter index to 1 before
        /// refreshing its Bixby button text.
        /// </summary>
        public VideoContentView()
        {
            Logger.E("Create video content view");
            contentType = "CONTENT-VIDEO";
            Global.GetInstance().MainViewInstance.GetFootView().FilterByLastIndex = 1;
            Global.GetInstance().MainViewInstance.GetFootView().BixbyUpdateBtnText();
        }

        private void Update(object sender, PropertyChangedEventArgs e)
        {
        }//end of Update

        /// <summary>
        /// USB sources cache per storage, with discs using the flat base folder; other sources
        /// share nonecache/Video/. Example: storageId "s1" and mediaId "m7" give base + "s1/m7.jpg"
        /// on USB, base + "m7.jpg" for a disc.
        /// </summary>
        override protected string getThumbnailSavePath(int source, string mediaId)
        {
            string path = "";

            if (source == CSFSourceType.CSF_EX_USB_ID)
            {
                if (LaunchParamters.GetInstance().DeviceType == DeviceType.DEVICE_TYPE_BD_DISC)
                {
                    // The cache folder is created before the path is returned, so the thumbnail
                    // writer can save into it directly.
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
                ThumbFolderUtil.CreateThumbNoneCacheFolder("nonecache/Video/");
                path = ThumbFolderUtil.GetThumbnailBasePath() + "nonecache/Video/" + mediaId + ".jpg";
            }

            return path;
        }

        override protected void createGridlist()
        {
            Logger.E("VideoContentView createGridlist: ");

            // The old list is kept until the new one is built and focused, and is destroyed only
            // at the end.
            var oldGridList = gridListView;
            gridListView = new GridListView(parentView, 1, editType, isInEdit, "CATEGORY-FOLDER-DATE");


            gridListView.SetFocusChangeEvent(gridViewFocusChange);
            gridListView.CreateList(contentViewModel.GetDataList(), contentViewModel.GetGropList());
            setGridListFocus(isInEdit);
            setFocusRule(LaunchParamters.GetInstance().DeviceType);

            
            if (isInEdit)
            {
                Logger.E("[VideoContentView.cs] isInEdit = " + isInEdit.ToString());
                // If no item can be selected, for example only folders or an empty list, Select
                // All and the operation button are disabled. Otherwise only Select All is enabled.
                if (checkAllItemIsUnableToselect())
                {
                    Logger.E("[VideoContentView.cs] enterEditMode item type is folder or no item!");
                    EventMediator.Trigger("EditSetButtonDisable", "EditModeView_SelectAll");
                    EventMediator.Trigger("EditSetButtonDisable", "EditModeView_Operation");
                    Logger.E("[VideoContentView.cs] disable selectAll and operation!");
                }
                else
                {
                    Logger.E("[VideoContentView.cs] item exist!");
                    EventMediator.Trigger("EditSetButtonEnable", "EditModeView_SelectAll");
                    
                }
             }
            
            if (oldGridList != null)
            {
                oldGridList.Destroy();
                oldGridList = null;
            }
        }//end of createGridlist

        /// <summary>
        /// Requests video data for the current device type; device types outside the five branches
        /// send no request. partialUpdate reaches only the USB and PVR request.
        /// </summary>
        override public void MakeDataSource(string scanPath, bool partialUpdate = false)
        {
            string cachePath = "";
            Logger.E("VideoContentView MakeDataSource scanPath:" + scanPath);
            hideNoContent();
            //lock press key to aovid  crash
            Global.GetInstance().KeyBlock = true;

            // An empty scanPath is only logged; the request still goes out with it.
            if (string.IsNullOrEmpty(scanPath))
            {
                Logger.I("MusicContentView MakeDataSource scanPath is null");
            }
            if(LaunchParamters.GetInstance().DeviceType == DeviceType.DEVICE_TYPE_USB || LaunchParamters.GetInstance().DeviceType == DeviceType.DEVICE_TYPE_USB_PVR)//csfsource usb
            {
                // USB and PVR thumbnails are cached under the storage folder, which matches
                // getThumbnailSavePath for USB sources on a non-disc device.
                cachePath = ThumbFolderUtil.GetThumbnailBasePath() + storageId + "/";
                requestUSBData(scanPath, "CONTENT-VIDEO", cachePath, partialUpdate);
            }//end csfsource usb

            else if(LaunchParamters.GetInstance().DeviceType == DeviceType.DEVICE_TYPE_DLNA)
            {
                cachePath = ThumbFolderUtil.GetThumbnailNoneCachePath();
                requestDLNAData(scanPath, "CONTENT-VIDEO", cachePath);
            }
            else if (LaunchParamters.GetInstance().DeviceType == DeviceType.DEVICE_TYPE_PTP)
            {
                Logger.E("VideoContentView MakeDataSource request PTP data");
                cachePath = ThumbFolderUtil.GetThumbnailNoneCachePath() + "All/";
                requestPTPData("CONTENT-VIDEO", cachePath);
            }
            else if(LaunchParamters.GetInstance().DeviceType == DeviceType.DEVICE_TYPE_MOBILE_SMARTVIEW || LaunchParamters.GetInstance().DeviceType == DeviceType.DEVICE_TYPE_PC_SMARTVIEW)
            {
                // Smart View passes an empty cache path.
                requestSmartViewData(scanPath, "CONTENT-VIDEO", cachePath);
            }

            else if(LaunchParamters.GetInstance().DeviceType == DeviceType.DEVICE_TYPE_BD_DISC)//disc
            {
                // Discs use the flat base folder without storageId, as getThumbnailSavePath does
                // for BD discs.
                cachePath = ThumbFolderUtil.GetThumbnailBasePath();
                requestUSBData(scanPath, "CONTENT-VIDEO", cachePath);
            }//end disc
        }//end of MakeDataSource
    }//end of class VideoContentView
}
