/*
 * Supplies the photo category of the content browser. It fixes the content type to CONTENT-IMAGE,
 * builds the photo grid from contentViewModel, decides where photo thumbnails are saved, and
 * starts the data request that matches the launch DeviceType. MakeDataSource starts a scan.
 * createGridlist and getThumbnailSavePath override ContentViewBase members.
 */
using System;
using Tizen.NUI;
using Tizen.TV.NUI;
using Tizen.TV.Service.SAF;
using Tizen.TV.Service.Seal;
using LitJson;
using MyContents.Common;
using Tizen.Multimedia;
using MyContents.Common;

namespace MyContents.Browser
{
    /// <summary>
    /// class PhotoContentView.
    /// </summary>
    class PhotoContentView : ContentViewBase
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public PhotoContentView()
        {
            MyContents.Common.Logger.E("Create photo content view");
            contentType = "CONTENT-IMAGE";
            Global.GetInstance().MainViewInstance.GetFootView().FilterByLastIndex = 2;

        }

        private void Update(object sender, PropertyChangedEventArgs e)
        {

        }

        /// <summary>
        /// Returns the jpg path for a thumbnail and creates its folder first. For source 102 the
        /// file goes in the cache under storageId: storageId s1 and mediaId m9 give the base path
        /// plus s1/m9.jpg. On DMP the file sits directly in the base path, though the storageId
        /// folder is still created. Any other source writes to nonecache/Photo/.
        /// </summary>
        protected override string getThumbnailSavePath(int source, string mediaId)
        {
            string saveFilePath = "";
            if (source == 102)
            {
                if (LaunchParamters.GetInstance().DeviceType == (int)DEVICETYPE.DMP)
                {
                    ThumbFolderUtil.CreateThumbCacheFolder(storageId);
                    saveFilePath = ThumbFolderUtil.GetThumbnailBasePath() + mediaId + ".jpg";
                }
                else
                {
                    ThumbFolderUtil.CreateThumbCacheFolder(storageId);
                    saveFilePath = ThumbFolderUtil.GetThumbnailBasePath() + storageId + "/" + mediaId + ".jpg";
                }
            }
            else
            {
                ThumbFolderUtil.CreateThumbNoneCacheFolder("nonecache/Photo/");
                saveFilePath = ThumbFolderUtil.GetThumbnailBasePath() + "nonecache/Photo/" + mediaId + ".jpg";
            }
            return saveFilePath;
        }


        /// <summary>
        /// create Gridlist
        /// </summary>
        protected override void createGridlist()
        {
            
            Logger.E("PhotoContentView createGridlist: ");
            // The current list is kept in gridListLive. It is destroyed only after the new list is
            // created, focused and given its focus rules.
            GridListView gridListLive = gridListView;
            gridListView = new GridListView(parentView, 2, editType, isInEdit, "CATEGORY-FOLDER-DATE");
            gridListView.SetFocusChangeEvent(gridViewFocusChange);
            gridListView.CreateList(contentViewModel.GetDataList(), contentViewModel.GetGropList());
            setGridListFocus(isInEdit);
            setFocusRule(LaunchParamters.GetInstance().DeviceType);
            // In edit mode, SelectAll and Operation are both disabled when
            // checkAllItemIsUnableToselect reports true. Otherwise only SelectAll is enabled here.
            if (isInEdit)
            {
                Logger.E("[PhotoContentView.js] isInEdit = " + isInEdit);
                if (checkAllItemIsUnableToselect())
                {
                    Logger.E("[PhotoContentView.js] enterEditMode item type is folder or no item!");
                    EventMediator.Trigger("EditSetButtonDisable", "EditModeView_SelectAll");
                    EventMediator.Trigger("EditSetButtonDisable", "EditModeView_Operation");
                    Logger.E("[PhotoContentView.js] disable selectAll and operation!");
                }
                else
                {
                    Logger.E("[PhotoContentView.js] item exist!");
                    EventMediator.Trigger("EditSetButtonEnable", "EditModeView_SelectAll");
                }
            }
         
            if (gridListLive != null)
            {
                gridListLive.Destroy();
                gridListLive = null;
            }
        }


        public override void MakeDataSource(string scanPath,bool partialUpdate = false)
        {
            string thumbPath = "";
            
            Logger.E("PhotoContentView MakeDataSource scanPath:" + scanPath);
            // Hide NoContent
            hideNoContent();
            
            EventMediator.Trigger("HidePartialLoading",null);
            // Key input is blocked as the load starts. This method does not clear KeyBlock again.
            Global.GetInstance().KeyBlock = true;
            if (string.IsNullOrEmpty(scanPath))
            {
                Logger.I("PhotoContentView MakeDataSource scanPath is null");
            }
            // Reset for every device type, but set again only for USB and internal USB.
            currentFolderName = "";

            if (LaunchParamters.GetInstance().DeviceType == (int)DEVICETYPE.USB || LaunchParamters.GetInstance().DeviceType == (int)DEVICETYPE.INTERNAL_USB)
            {
                thumbPath = ThumbFolderUtil.GetThumbnailBasePath() + storageId + "/";

                // The folder name is the text after the last slash. /a/Pictures gives Pictures, a
                // trailing slash gives an empty name, and a null scanPath leaves it empty.
                int strLen = scanPath?.LastIndexOf("/") ?? -1;
                if (strLen >= 0)
                {
                    currentFolderName = scanPath.Substring(strLen + 1);
                }

                // USB thumbnails are cached per storageId, while DLNA and PTP below use the
                // none-cache Photo/ folder.
                requestUSBData(scanPath, "CONTENT-IMAGE", thumbPath, partialUpdate);
            }
            else if (LaunchParamters.GetInstance().DeviceType == (int)DEVICETYPE.DLNA)
            {
                thumbPath = ThumbFolderUtil.GetThumbnailNoneCachePath() + "Photo/";
                requestDLNAData(scanPath, "CONTENT-IMAGE", thumbPath);
            }
            else if (LaunchParamters.GetInstance().DeviceType == (int)DEVICETYPE.PTP)
            {
                Logger.E("PhotoContentView MakeDataSource request PTP data");
                thumbPath = ThumbFolderUtil.GetThumbnailNoneCachePath() + "Photo/";
                requestPTPData("CONTENT-IMAGE",thumbPath);
            }
            else if (LaunchParamters.GetInstance().DeviceType == (int)DEVICETYPE.SEF || LaunchParamters.GetInstance().DeviceType == (int)DEVICETYPE.SSM_MCAST)
            {
                // SEF and SSM_MCAST pass an empty thumbPath.
                requestSmartViewData(scanPath, "CONTENT-IMAGE", thumbPath);
            }
            else if(LaunchParamters.GetInstance().DeviceType == (int)DEVICETYPE.DMP)
            {
                // DMP uses the base path without storageId and always passes false for
                // partialUpdate. Device types not listed here start no request.
                thumbPath = ThumbFolderUtil.GetThumbnailBasePath();
                requestUSBData(scanPath, "CONTENT-IMAGE", thumbPath,false);
            }
        }
    }
}
