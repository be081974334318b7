/*
 * Shows a device's content as a folder grid, filling it by the launch device type. The constructor
 * sets the content type and resets the footer filter. MakeDataSource picks a USB, DLNA, PTP or
 * SmartView request and the thumbnail folder for it. createGridlist builds a new grid from the
 * view model's data and group lists, then destroys the one it replaces. getThumbnailSavePath turns
 * an item's source and media id into a thumbnail file path. These methods share gridListView,
 * storageId and isInEdit with the base view.
 */
using Tizen.TV.Service.SAF;
using Tizen.TV.NUI;
using Tizen.TV.Logger;
using Tizen.TV.System;
using Tizen.TV.Service.Settings;
using EventMediator = Tizen.TV.Service.SAF.EventMediator;
using Interop;

namespace org.tizen.mycontents
{
    class AllContentView : ContentViewBase
    {

        public AllContentView() {
            Logger.E("Create All content view");
            // Same type string that MakeDataSource passes for USB, DLNA, PTP and phone requests.
            contentType = "CONTENT-FOLDER";
            // The filter index is set before BixbyUpdateBtnText, so the button text is refreshed
            // after the reset to index 0.
            Global.GetInstance().MainViewInstance.GetFootView().FilterByLastIndex = 0;
            Global.GetInstance().MainViewInstance.GetFootView().BixbyUpdateBtnText();
        }

        private void Update(object sender, Tizen.TV.Service.SAF.PropertyChangedEventArgs e)
        {
        }
        /// <summary>
        /// PSS items on a phone go flat under the base path. Other PSS items go under a storageId
        /// subfolder. Other sources go under "nonecache/All/". For example, storageId "usb1" and
        /// mediaId "42" on a non-phone PSS item gives base + "usb1/42.jpg".
        /// </summary>
        protected override string getThumbnailSavePath(int source, string mediaId)
        {
            string savePath = "";
            Logger.E("[AllContentView] getThumbnailSavePath storageId" + storageId);
            if (source == (int)MyContentInfo.SourceType.SourceTypeIsPSS)
            {
                if (LaunchParamters.GetInstance().DeviceType == (int)MyContentInfo.DeviceType.DeviceType_Phone)
                {
                    // Creating the folder is a side effect of each call, even though this branch's
                    // path leaves storageId out.
                    ThumbFolderUtil.CreateThumbCacheFolder(storageId);
                    savePath = ThumbFolderUtil.GetThumbnailBasePath() + mediaId + ".jpg";
                }
                else
                {
                    ThumbFolderUtil.CreateThumbCacheFolder(storageId);
                    savePath = ThumbFolderUtil.GetThumbnailBasePath() + storageId + "/"+mediaId + ".jpg";
                    // An empty storageId would give base + "/42.jpg", so the id goes straight
                    // under the base path instead.
                    if (storageId == "")
                    {
                        savePath = ThumbFolderUtil.GetThumbnailBasePath() + mediaId + ".jpg";
                        Logger.E("[AllContentView]getThumbnailSavePath savePath = " + savePath);
                    }
                    else
                    {
                        savePath = ThumbFolderUtil.GetThumbnailBasePath() + storageId + "/" + mediaId + ".jpg";
                        Logger.E("[AllContentView]getThumbnailSavePath savePath = " + savePath); 
                    }
                }
            }
            else
            {
                // Non-PSS thumbnails share one "All" folder, whatever the storage.
                ThumbFolderUtil.CreateThumbNoneCacheFolder("nonecache/All/");
                savePath = ThumbFolderUtil.GetThumbnailBasePath() + "nonecache/All/" + mediaId + ".jpg";
            }
            return savePath;
        }
        protected override void createGridlist()
        {
            StreamLineLog.Start((int)StreamLineOutputItemID.ALLCONTENTVIEW_CREATEGRIDLIST, Interop.Streamline.AnnotateColor.Red, "AllContentView.createGridlist");
            // The old grid is kept in temp so it can be destroyed only after its replacement is
            // created, focused and given focus rules.
            GridListView temp = gridListView;
            gridListView = new GridListView(parentView, 0, editType, isInEdit, "CATEGORY-FOLDER-DATE");
            gridListView.SetFocusChangeEvent(new GridViewFocusChage(gridViewFocusChange));
            gridListView.CreateList(contentViewModel.GetDataList(), contentViewModel.GetGropList());
            setGridListFocus(isInEdit);
            Logger.E("AllContentView createGridlist setGridListFocus");
            setFocusRule(LaunchParamters.GetInstance().DeviceType);
            if (isInEdit)
            {
                Logger.E("[AllContentView.cs] isInEdit = " + isInEdit);
                // When no item can be selected, both SelectAll and Operation are disabled.
                // Otherwise only SelectAll is enabled, and Operation keeps its current state.
                if (checkAllItemIsUnableToselect())
                {
                    Logger.E("[AllContentView.cs] enterEditMode, disable selectAll button!");
                    EventMediator.Trigger("EditSetButtonDisable", "EditModeView_SelectAll");
                    EventMediator.Trigger("EditSetButtonDisable", "EditModeView_Operation");
                    Logger.E("[AllContentView.cs] disable selectAll and operation button!");
                }
                else
                {
                    Logger.E("[AllContentView.cs] items could be selected exist, enable selectAll button!");
                    EventMediator.Trigger("EditSetButtonEnable", "EditModeView_SelectAll");
                }
            }
            if (temp != null)
            {
                temp.Destroy();
                temp = null;
            }
            StreamLineLog.End((int)StreamLineOutputItemID.ALLCONTENTVIEW_CREATEGRIDLIST);
        }

        /// <summary>
        /// An empty or null scanPath is only logged, and the request still goes out. A device type
        /// matching no branch sends no request.
        /// </summary>
        public override void MakeDataSource(string scanPath, bool partialUpdate = false)
        {
            StreamLineLog.Start((int)StreamLineOutputItemID.ALLCONTENTVIEW_MAKEDATASOURCE, Interop.Streamline.AnnotateColor.Red, "AllContentView.MakeDataSource");
            Logger.E("AllContentView MakeDataSource scanPath:"+scanPath);
            hideNoContent();
            // Key input is blocked here and not released in this method.
            Global.GetInstance().KeyBlock = true;
            string thumbSavePaht = "";
            if (string.IsNullOrEmpty(scanPath))
            {
                Logger.I("AllContentView MakeDataSource scanPath is null");                
            }
            if (LaunchParamters.GetInstance().DeviceType == (int)MyContentInfo.DeviceType.DeviceType_Usb || LaunchParamters.GetInstance().DeviceType == (int)MyContentInfo.DeviceType.DeviceType_UsbForExt)
            {
                // USB thumbnails are split per storage, e.g. base + "usb1/".
                thumbSavePaht = ThumbFolderUtil.GetThumbnailBasePath()+ storageId+"/";
                requestUSBData(scanPath, "CONTENT-FOLDER", thumbSavePaht, partialUpdate);
            }
            else if (LaunchParamters.GetInstance().DeviceType == (int)MyContentInfo.DeviceType.DeviceType_Dlna)
            {
                thumbSavePaht = ThumbFolderUtil.GetThumbnailNoneCachePath() + "All/";
                requestDLNAData(scanPath, "CONTENT-FOLDER", thumbSavePaht);
            }
            else if (LaunchParamters.GetInstance().DeviceType == (int)MyContentInfo.DeviceType.DeviceType_PTP)
            {
                Logger.E("AllContentView MakeDataSource request PTP data");
                thumbSavePaht = ThumbFolderUtil.GetThumbnailNoneCachePath() + "All/";
                requestPTPData("CONTENT-FOLDER", thumbSavePaht);
            }
            else if(LaunchParamters.GetInstance().DeviceType == (int)MyContentInfo.DeviceType.DeviceType_SmartView)
            {                
                thumbSavePaht = ThumbFolderUtil.GetThumbnailNoneCachePath() + "All/";
                // This request gets no thumbnail folder and asks for "CATEGORY-TITLE" with
                // "Photos", not the view's content type.
                requestSmartViewData(scanPath, "CATEGORY-TITLE", "Photos");
            }
            else if(LaunchParamters.GetInstance().DeviceType == (int)MyContentInfo.DeviceType.DeviceType_Phone)
            {
                thumbSavePaht = ThumbFolderUtil.GetThumbnailBasePath();
                // Phone data goes through the USB request with the flat base path, and
                // partialUpdate is always false.
                requestUSBData(scanPath, "CONTENT-FOLDER", thumbSavePaht, false);
            }
            Logger.E("AllContentView MakeDataSource end");
            StreamLineLog.End((int)StreamLineOutputItemID.ALLCONTENTVIEW_MAKEDATASOURCE);
        }
    }
}
